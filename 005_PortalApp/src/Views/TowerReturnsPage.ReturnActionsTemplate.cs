/*
 * Builds a horizontal row of three square-cornered buttons (Complete, Unclaim and Transfer) for a
 * tower return. Each button takes its command from the BindingContext of ReturnsGrid and its
 * parameter from its own inherited BindingContext, so one shared command receives whichever item
 * the row is bound to.
 */
namespace PortalApp.Views
{
    /// <summary>
    /// XAML Code-behind class for the <c>TowerReturnsPage</c> XAML type.
    /// </summary>
    public partial class TowerReturnsPage : global::Microsoft.Maui.Controls.ContentPage
    {
        /// <summary>
        /// Each call creates a new layout and new buttons, and the command bindings capture the
        /// ReturnsGrid reference held at that moment.
        /// </summary>
        private object LoadReturnActionsTemplate()
        {
            // Start alignment keeps the row at its requested width: 3 × 150 + 2 × 4 spacing + 2 ×
            // 2 padding = 462 units.
            DevExpress.Maui.Core.DXStackLayout stackLayout = new global::DevExpress.Maui.Core.DXStackLayout
            {
                Orientation = global::Microsoft.Maui.Controls.StackOrientation.Horizontal,
                Padding = new global::Microsoft.Maui.Thickness(2.0),
                ItemSpacing = 4.0,
                HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start
            };
            DevExpress.Maui.Core.DXButton button = new global::DevExpress.Maui.Core.DXButton
            {
                Content = "Complete",
                CornerRadius = new global::Microsoft.Maui.CornerRadius(0.0)
            };
            // The path runs through the grid's BindingContext, so the command comes from the
            // grid's context object, not from the row item.
            button.SetBinding(global::DevExpress.Maui.Core.DXButtonBase.CommandProperty, new global::Microsoft.Maui.Controls.Binding("BindingContext.CompleteTowerReturnCommand", source: ReturnsGrid));
            // The "." path with no source passes the button's whole BindingContext object as the
            // parameter.
            button.SetBinding(global::DevExpress.Maui.Core.DXButtonBase.CommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("."));
            button.WidthRequest = 150.0;
            stackLayout.Children.Add(button);
            DevExpress.Maui.Core.DXButton button1 = new global::DevExpress.Maui.Core.DXButton
            {
                Content = "Unclaim",
                CornerRadius = new global::Microsoft.Maui.CornerRadius(0.0)
            };
            button1.SetBinding(global::DevExpress.Maui.Core.DXButtonBase.CommandProperty, new global::Microsoft.Maui.Controls.Binding("BindingContext.UnclaimTowerReturnCommand", source: ReturnsGrid));
            button1.SetBinding(global::DevExpress.Maui.Core.DXButtonBase.CommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("."));
            button1.WidthRequest = 150.0;
            stackLayout.Children.Add(button1);
            DevExpress.Maui.Core.DXButton button2 = new global::DevExpress.Maui.Core.DXButton
            {
                Content = "Transfer",
                CornerRadius = new global::Microsoft.Maui.CornerRadius(0.0)
            };
            button2.SetBinding(global::DevExpress.Maui.Core.DXButtonBase.CommandProperty, new global::Microsoft.Maui.Controls.Binding("BindingContext.TransferTowerReturnZoneCommand", source: ReturnsGrid));
            button2.SetBinding(global::DevExpress.Maui.Core.DXButtonBase.CommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("."));
            button2.WidthRequest = 150.0;
            stackLayout.Children.Add(button2);
            // The caller gets the layout with all three buttons already attached.
            return stackLayout;
        }
    }
}
