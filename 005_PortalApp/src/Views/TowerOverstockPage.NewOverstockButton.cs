/*
 * Builds a shared template for a flat "New" tool button that invokes the overstock insert command.
 */
using DevExpress.Maui.Core;

namespace PortalApp.Views;

public partial class TowerOverstockPage : ContentPage
{
	private static readonly DataTemplate NewOverstockButtonTemplate = new DataTemplate(CreateNewOverstockButton);

	private static object CreateNewOverstockButton()
	{
		var button = new DXButton
		{
			ButtonType = DXButtonType.ToolButton,
			Padding = new Thickness(0),
			Content = "New"
		};
		// The path starts at the button's inherited BindingContext, which must itself expose a
		// BindingContext holding the command.
		button.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.InsertNewOverstockCommand"));
		return button;
	}
}
