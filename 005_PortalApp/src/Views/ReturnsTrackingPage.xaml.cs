/*
 * Shows the returns-tracking page, sets its view model as binding context and builds each row's
 * action buttons for two data grids in code. The toolbar opens an options popup, from which the
 * user can log out or exit after a confirmation dialog. Each row of the new-returns grid gets
 * Complete and Transfer buttons whose commands come from the page's view model, with the row item
 * passed as the command parameter.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using PortalApp.ViewModels;
using System.Text.Json;
using PortalApp.Interfaces;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Core;
using DevExpress.Data.Filtering;
using System.Net.Sockets;
using System.Net.Mail;
using System.IO.Compression;

namespace PortalApp.Views;


public partial class ReturnsTrackingPage : ContentPage
{
    /// <summary>
    /// Kept only so that logout can build a new AppShell with the same service.
    /// </summary>
    private readonly IDataService dataService;

    public ReturnsTrackingPage(ReturnsTrackingViewModel viewModel, IDataService dataService)
    {
        // Must run first, because the grids referenced below exist only once the markup is loaded.
        InitializeComponent();
        BindingContext = viewModel;
        this.dataService = dataService;
        // The action buttons of each row come from code, bound to the grid's view model.
        ((TemplateColumn)EmployeeNewGrid.Columns[2]).DisplayTemplate = CreateNewReturnActionsTemplate();
        ((TemplateColumn)EmployeeCoreGrid.Columns[2]).DisplayTemplate = new DataTemplate(new km { root = this }.LoadDataTemplate);
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        // On "No", nothing changes; on "Yes", replacing MainPage drops the current page and its
        // navigation.
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
            Application.Current.MainPage = new AppShell(dataService);
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
            Application.Current.Quit();
    }

    private DataTemplate CreateNewReturnActionsTemplate()
    {
        // The factory runs per row, so each row gets its own layout and buttons.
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
            // Inside a row the binding context is the row item, so the command is looked up on the
            // grid's context, the page's view model.
            completeButton.SetBinding(DXButtonBase.CommandProperty, new Binding("BindingContext.CompleteNewReturnCommand", source: EmployeeNewGrid));
            // "." passes the row item itself to the command.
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
