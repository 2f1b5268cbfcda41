using Microsoft.Maui;
using Microsoft.Maui.Controls;
using PortalApp.ViewModels;
using System.Text.Json;
using PortalApp.ViewModels.Shared;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Core;
using DevExpress.Maui.Scheduler;
using DevExpress.Data.Filtering;
using System.Net.Sockets;
using System.Net.Mail;
using System.IO.Compression;
using static PortalApp.PortalDataAccessor;

namespace PortalApp.Views;


public partial class ReturnsTrackingPage : ContentPage
{
    private DataTemplate CreateNewReturnActionsTemplate()
    {
        // The factory runs for each row, so every row gets its own layout and buttons.
        return new DataTemplate(() =>
        {
            var layout = new DXStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(2),
                ItemSpacing = 4,
                HorizontalOptions = LayoutOptions.Start
            };

            var completeButton = new DXButton
            {
                Content = "Complete",
                CornerRadius = new CornerRadius(0),
                WidthRequest = 150
            };
            // The command is read from the grid's BindingContext, the list view model, because
            // each row's own context is the return item, which does not have the command.
            completeButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.CompleteNewReturnCommand", source: EmployeeNewGrid));
            // The "." binding passes the row's return item as the command parameter.
            completeButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
            layout.Children.Add(completeButton);

            var transferButton = new DXButton
            {
                Content = "Transfer",
                CornerRadius = new CornerRadius(0),
                WidthRequest = 150
            };
            transferButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.TransferNewReturnCommand", source: EmployeeNewGrid));
            transferButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
            layout.Children.Add(transferButton);

            return layout;
        });
    }
}
