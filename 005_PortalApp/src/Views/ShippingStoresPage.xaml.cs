using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ShippingStoresPage : ContentPage
{
    private readonly ShippingStoresViewModel viewModel;
    private readonly IDataService dataService;

    public ShippingStoresPage(ShippingStoresViewModel viewModel, IDataService dataService)
    {
        // InitializeComponent must run first, because it creates StoreGridView, which is grouped a
        // few lines below; the first column is the Run column, so rows are grouped by run.
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        //Ensure that the grid is Grouped
        StoreGridView.GroupBy(StoreGridView.Columns[0]);
        this.dataService = dataService;
    }

    /// <summary>
    /// The XAML also binds the Appearing event to InitializeCommand, so the view model loads its
    /// data alongside this toolbar setup.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Retrieve the UserName property value from preferences
        string recentUser = Preferences.Get("User", string.Empty);
        // Retrieve the serialized SavedUsers from preferences
        string savedUsersJson = Preferences.Get("SavedUsers", string.Empty);

        // Deserialize the SavedUsers JSON to get the List of SavedUser objects
        List<SavedUser> savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(savedUsersJson);

        // Find the user with the specified UserName ignoring case
        SavedUser user = savedUsers.First(au => au.UserName.ToUpper() == recentUser.ToUpper());

        // Use the value as needed
        (ToolbarItems[0] as ToolbarItem).IconImageSource = user.ImagePath;
        (ToolbarItems[1] as ToolbarItem).Text = recentUser;
    }

    /// <summary>
    /// Both toolbar items, the picture and the name, share this handler, so tapping either one
    /// opens the options menu.
    /// </summary>
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        bool confirm = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

        if (confirm)
        {
            // Replacing MainPage with a new AppShell discards the current navigation stack; the
            // same dataService instance is passed on to it.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    private async void ExitApp(object sender, EventArgs e)
    {
        bool confirm = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");

        if (confirm)
        {
            Application.Current.Quit();
        }
    }
}
