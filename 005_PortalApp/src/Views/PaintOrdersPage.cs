/*
 * Builds a DevExpress CheckEdit for each templated item, binding its label to the item's
 * DisplayText and its checked state to IsChecked.
 */
using global::Microsoft.Maui.Controls;
using global::DevExpress.Maui.Editors;

namespace PortalApp.Views
{
	public partial class PaintOrdersPage : global::Microsoft.Maui.Controls.ContentPage
	{
		private sealed partial class iy
		{
			internal object LoadDataTemplate() {
				global::DevExpress.Maui.Editors.CheckEdit checkEdit = new global::DevExpress.Maui.Editors.CheckEdit();
				checkEdit.SetBinding(global::DevExpress.Maui.Editors.CheckEdit.LabelProperty, new global::Microsoft.Maui.Controls.Binding("DisplayText"));
				// With OneWay, user taps change only the editor; they are never written back to
				// the item's IsChecked.
				checkEdit.SetBinding(global::DevExpress.Maui.Editors.CheckEdit.IsCheckedProperty, new global::Microsoft.Maui.Controls.Binding("IsChecked", global::Microsoft.Maui.Controls.BindingMode.OneWay));
				return checkEdit;
			}
		}
	}
}
