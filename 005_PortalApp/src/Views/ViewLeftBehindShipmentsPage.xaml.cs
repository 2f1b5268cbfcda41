/*
 * Shows a page bound to the injected view model, and each time it appears puts the current user's
 * saved image and name into its first two toolbar items. A toolbar click opens a popup whose
 * handlers ask for confirmation before logging out or quitting.
 */
#nullable enable
using PortalApp.Interfaces;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ViewLeftBehindShipmentsPage : ContentPage
{
    private readonly ViewLeftBehindShipmentsViewModel viewModel;
    private readonly IDataService dataService;

    public ViewLeftBehindShipmentsPage(ViewLeftBehindShipmentsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        string user = Preferences.Get("User", string.Empty);
        string savedUsers = Preferences.Get("SavedUsers", string.Empty);
        // With no saved users stored, the toolbar is left unchanged.
        if (!string.IsNullOrEmpty(savedUsers))
        {
            var users = JsonSerializer.Deserialize<List<Models.SavedUser>>(savedUsers);
            // The name match ignores case, and First throws if no saved user matches the stored
            // name.
            var usr = users.First(au => au.UserName.ToUpper() == user.ToUpper());
            // Relies on the page's toolbar holding the image item at index 0 and the name item at
            // index 1.
            var imgToolbarItem = (MenuItem)this.ToolbarItems[0];
            imgToolbarItem.IconImageSource = usr.ImagePath;
            var userToolbarItem = (MenuItem)this.ToolbarItems[1];
            userToolbarItem.Text = user;

        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        bool result = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (result)
        {
            // A new shell, given the same data service, replaces the whole main page along with
            // its navigation.
            var newShell = new AppShell(dataService);
            Application.Current.MainPage = newShell;
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        bool result = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (result)
        {
            Application.Current.Quit();
        }
    }
}
