/*
 * Builds the action cell for rows of the unprocessed returns grid: a Claim button and a Delete
 * button that run commands on the grid's BindingContext and receive the row item as their
 * parameter. Delete shows only while IsTeamLeader is true.
 */
using DevExpress.Maui.Core;
using DevExpress.Maui.DataForm;
using DevExpress.Maui.Editors;
using DevExpress.Maui.CollectionView;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.Helpers;
using PortalApp.ViewModels;
using PortalApp.Behaviors;

namespace PortalApp.Views;

public partial class TowerReturnsPage : ContentPage
{
    private DataTemplate CreateUnprocessedActionsTemplate()
    {
        // The factory runs each time the template creates content, so every cell gets its own
        // buttons.
        return new DataTemplate(() =>
        {
            var actions = new DXStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(2),
                ItemSpacing = 4,
                HorizontalOptions = LayoutOptions.Start
            };

            var claimButton = new DXButton
            {
                Content = "Claim",
                CornerRadius = new CornerRadius(0),
                WidthRequest = 150
            };
            // Inside the template the binding context is the row item, so the command comes from
            // UnprocessedGrid's context instead.
            claimButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.ClaimTowerReturnCommand", source: UnprocessedGrid));
            // The path "." passes the whole row item.
            claimButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
            actions.Children.Add(claimButton);

            var deleteButton = new DXButton
            {
                Content = "Delete",
                CornerRadius = new CornerRadius(0),
                WidthRequest = 150
            };
            // The binding keeps visibility in step with IsTeamLeader as it changes.
            deleteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsTeamLeader", source: UnprocessedGrid));
            deleteButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.DeleteReturnCommand", source: UnprocessedGrid));
            deleteButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
            actions.Children.Add(deleteButton);

            return actions;
        });
    }
}
