/*
 * Shows shipping reports in a grid grouped by its first column, with the signed-in user's picture
 * and name on the toolbar. Each time the page appears, it reads those details from preferences.
 * The toolbar opens a menu whose logout and exit choices each ask for confirmation first.
 */
using PortalApp.Interfaces;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ViewShippingReportsPage : ContentPage
{
    private readonly ViewShippingReportsViewModel viewModel;
    private readonly IDataService dataService;

    public ViewShippingReportsPage(ViewShippingReportsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        // Grouping is applied once, when the page is built, using whichever column comes first in
        // the grid.
        ShippingGrid.GroupBy(ShippingGrid.Columns[0]);
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        
        // show the proper user image
        var savedUser = Preferences.Get("User", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<Models.SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Names are compared case-insensitively by upper-casing both sides; First throws if no
        // saved user matches.
        var user = savedUsers.First(au => au.UserName.ToUpper() == savedUser.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = user.ImagePath;

        // show the user's name on the toolbar
        ((MenuItem)ToolbarItems[1]).Text = savedUser;
    }

    /// <summary>
    /// The popup holds the logout and exit choices handled below.
    /// </summary>
    private void ToolbarItem_Clicked(object sender, EventArgs e) => OptionsPopup.IsOpen = true;

    private async void Logout(object sender, EventArgs e)
    {
        var answer = await Application.Current.MainPage.DisplayAlert(
            "Confirm Logout",
            "are you sure you want to log out?",
            "Yes",
            "No");

        if (answer)
        {
            // A new shell built with the same data service replaces the whole page stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        var answer = await Application.Current.MainPage.DisplayAlert(
            "Exit",
            "Do you really want to exit the app?",
            "Yes",
            "No");

        if (answer)
        {
            // Runs only after the user confirms.
            Application.Current.Quit();
        }
    }


}
