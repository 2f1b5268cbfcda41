/*
 * Supplies the page with a static factory for a data template that yields a bold, centered,
 * 20-point label reading "#".
 */
#pragma warning disable

namespace PortalApp.Views {
    public partial class TowerReturnsPage : global::Microsoft.Maui.Controls.ContentPage {
        
        private static global::Microsoft.Maui.Controls.DataTemplate CreateNumberHeaderTemplate() {
            // The lambda runs on every instantiation of the template, so each use gets its own
            // label instead of sharing one.
            return new global::Microsoft.Maui.Controls.DataTemplate(() => new global::Microsoft.Maui.Controls.Label {
                Text = "#",
                FontSize = 20d,
                FontAttributes = global::Microsoft.Maui.Controls.FontAttributes.Bold,
                HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center
            });
        }
    }
}
