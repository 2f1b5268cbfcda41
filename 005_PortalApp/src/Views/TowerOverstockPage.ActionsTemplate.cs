/*
 * Builds the action cell for the overstock grid: a template whose Edit and Delete buttons call
 * commands on the grid's view model, passing the row's item.
 */
using DevExpress.Maui.DataGrid;
using PortalApp.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Maui.Controls;
using DevExpress.Maui.Popup;
using DevExpress.Maui.Core;
using Microsoft.Extensions.DependencyInjection;
using PortalApp.Models;

namespace PortalApp.Views;

public partial class TowerOverstockPage : ContentPage
{
    /// <summary>
    /// The factory lambda runs for each cell the template creates, so every row gets its own
    /// buttons.
    /// </summary>
    private readonly DataTemplate highlightBoundLocalDataTemplate = new DataTemplate(() =>
    {
        var wrap = new DXWrapLayout { Orientation = StackOrientation.Horizontal, ItemAlignment = LayoutItemAlignment.SpaceBetween, VerticalOptions = LayoutOptions.Center };

        var editButton = new DevExpress.Maui.Core.DXButton { ButtonType = DXButtonType.ToolButton, Padding = new Thickness(0), Content = "Edit" };
        Grid.SetColumn(editButton, 0);
        // The cell's BindingContext is the row item, so the command is found on the nearest
        // ancestor DataGridView's BindingContext.
        editButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.EditOverstockCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DataGridView))));
        // The path "." passes the row's bound item itself to the command.
        editButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
        wrap.Children.Add(editButton);

        var deleteButton = new DevExpress.Maui.Core.DXButton { ButtonType = DXButtonType.ToolButton, Padding = new Thickness(0), Content = "Delete" };
        Grid.SetColumn(deleteButton, 1);
        // Resolved the same way as the Edit command.
        deleteButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.DeleteOverstockCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DataGridView))));
        deleteButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
        wrap.Children.Add(deleteButton);

        return wrap;
    });
}
