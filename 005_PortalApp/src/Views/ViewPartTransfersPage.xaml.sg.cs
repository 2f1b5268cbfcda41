/*
 * Builds in code the link-style button that a DXCollectionView shows for each page item. The
 * button displays the item's PageNum, and its IsEnabled follows the item's Active flag. Tapping it
 * sends that page number to the GoToPageCommand on the collection view's binding context. Each
 * call to LoadDataTemplate returns a new button.
 */
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace PortalApp.Views {
    public partial class ViewPartTransfersPage : ContentPage {
        private sealed partial class PageButtonTemplate {
            internal object LoadDataTemplate() {
                DXButton pageButton = new DXButton();
                pageButton.SetBinding(DXBorder.ContentProperty, new Binding("PageNum"));
                pageButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("Active"));
                // When Active is false the button is disabled, so this color, not the normal text
                // color, is what those items show.
                pageButton.SetValue(DXButtonBase.DisabledTextColorProperty, Colors.BlueViolet);
                pageButton.SetValue(DXContentPresenterBase.FontSizeProperty, 18d);
                pageButton.SetValue(VisualElement.WidthRequestProperty, 40d);
                pageButton.SetValue(VisualElement.HeightRequestProperty, 40d);
                pageButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                pageButton.SetValue(DXContentPresenterBase.VerticalContentAlignmentProperty, LayoutAlignment.Center);
                pageButton.SetValue(DXContentPresenterBase.HorizontalContentAlignmentProperty, LayoutAlignment.Center);
                pageButton.SetValue(DXButton.ButtonTypeProperty, DXButtonType.Link);
                pageButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                pageButton.SetValue(DXViewBase.PaddingProperty, new Thickness(0d));
                pageButton.SetValue(View.MarginProperty, new Thickness(0d));
                // The button's own BindingContext is the page item, so the command is looked up on
                // the nearest DXCollectionView ancestor instead.
                RelativeBindingSource collectionViewSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DXCollectionView));
                pageButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.GoToPageCommand", source: collectionViewSource));
                // The parameter is the same value the button displays, so an item with PageNum 3
                // calls GoToPageCommand with 3.
                pageButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("PageNum"));
                return pageButton;
            }
        }
    }
}
