/*
 * Shows a DevExpress grid bound to the injected view model and grouped by its first column. The
 * toolbar shows the signed-in user's image and name, taken from saved preferences. Its popup
 * offers logout and exit, and each asks for confirmation first.
 */
using DevExpress.Maui.DataGrid;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class NightlyShippingReportPage : ContentPage
{
    private readonly NightlyShippingReportViewModel viewModel;
    private readonly IDataService dataService;

    public NightlyShippingReportPage(NightlyShippingReportViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        // Runs after InitializeComponent so that the grid's columns from the XAML already exist.
        ShippingGrid.GroupBy(ShippingGrid.Columns[0]);
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        string userName = Preferences.Get("User", "");
        // Needs SavedUsers to hold a JSON list with an entry matching the User name ignoring case;
        // otherwise this throws.
        var currentUser = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", ""))!.First(au => au.UserName.ToUpper() == userName.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = currentUser.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = userName;
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e) => OptionsPopup.IsOpen = true;

    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current!.MainPage!.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // Logging out replaces the whole page stack with a new shell, which reuses the same
            // data service.
            App.Current!.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current!.MainPage!.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
        {
            Application.Current.Quit();
        };
    }
}
