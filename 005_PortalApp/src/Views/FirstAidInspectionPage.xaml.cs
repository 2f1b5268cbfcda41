/*
 * Code-behind for the first-aid inspection page. It binds the injected view model and puts the
 * current user's image and name in the toolbar when the page appears. It asks for confirmation
 * before logging out or exiting. Taps on the grid's Request column go to the view model, and then
 * the grid is refreshed.
 */
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using DevExpress.Maui.DataGrid;
using System.Linq;
using System.Text.Json;
using Microsoft.Maui.Devices;


namespace PortalApp.Views;

public partial class FirstAidInspectionPage : ContentPage
{
    private readonly FirstAidInspectionViewModel viewModel;
    private readonly IDataService dataService;
    public FirstAidInspectionPage(FirstAidInspectionViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }
#pragma warning disable CA1422
    protected override void OnAppearing()
    {
        base.OnAppearing();

        var user = Preferences.Get("User", string.Empty);
        var userJson = Preferences.Get("SavedUsers", string.Empty);
        var savedUsers = System.Text.Json.JsonSerializer.Deserialize<List<SavedUser>>(userJson);

        // Both names are upper-cased before comparing, so "admin" matches "ADMIN". First throws if
        // no saved user matches the stored name.
        var selectedUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        ((MenuItem)ToolbarItems[0]).IconImageSource = selectedUser.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = user;
    }
#pragma warning restore CA1422
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
#pragma warning disable CA1422
    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (answer)
        {
            // A new AppShell built with the same data service replaces the whole main page, which
            // discards the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
#pragma warning restore CA1422

#pragma warning disable CA1422
    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (answer)
        {
            Application.Current.Quit();
        }
    }
#pragma warning restore CA1422

#pragma warning disable CS1998
    private async void DataGridView_Tap(object sender, DataGridGestureEventArgs e)
    {
        if (e.FieldName == "Request")
        {
            if (e.Item is FirstAidItem item)
            {
                if (sender is DataGridView grid)
                {
                    // The grid is refreshed only after HandleTap finishes, so the redrawn cells
                    // show the item's updated values.
                    await viewModel.HandleTap(item);
                    grid.RefreshData();
                }
            }
        }
    }
#pragma warning restore CS1998
    private void DataGridView_CustomCellAppearance(object sender, CustomCellAppearanceEventArgs e)
    {
        if (e.Item is FirstAidItem item)
        {
            // Only Request cells with a count above zero get red text. A count of zero or less
            // keeps the default colour.
            if(e.FieldName == "Request" && item.Request > 0)
            {
                e.FontColor = Colors.Red;
            }
        }
    }
}
