/*
 * Builds the header cell for an index column on the returns tracking page: the nested template
 * class's LoadDataTemplate creates a bold, centered, 20-point label reading "#".
 */
#pragma warning disable CS9113 // Parameter is unread.
#nullable disable
namespace PortalApp.Views {
    /// <summary>
    /// ReturnsTrackingPage
    /// </summary>
    public partial class ReturnsTrackingPage : global::Microsoft.Maui.Controls.ContentPage {
        private sealed class IndexHeaderTemplate
        {
            public IndexHeaderTemplate() {
                
            }
            
            /// <summary>
            /// Creates a new label on every call and returns it as object, so each header that uses
            /// the template gets its own control instead of sharing one instance.
            /// </summary>
            internal object LoadDataTemplate()
            {
            var _valueLabel3 = new global::Microsoft.Maui.Controls.Label();
            _valueLabel3.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "#");
            _valueLabel3.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 20D);
            _valueLabel3.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            _valueLabel3.SetValue(global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, global::Microsoft.Maui.TextAlignment.Center);
            return _valueLabel3;
            }
        }
    }
}
#pragma warning restore CS9113 // Parameter is unread.
