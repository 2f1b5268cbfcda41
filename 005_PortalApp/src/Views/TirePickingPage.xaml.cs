/*
 * Tire picking page bound to an injected view model; each time it appears it fills the toolbar
 * with the current user's image and name from stored preferences and formats navigation. In
 * side-navigation mode it also resets and closes the flyout and shows a back button. Toolbar
 * handlers open an options popup, log out, or quit after confirmation.
 */
using PortalApp.Behaviors;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class TirePickingPage : ContentPage
{
    TirePickingViewModel viewModel;
    private readonly IDataService dataService;

    public TirePickingPage(TirePickingViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.dataService = dataService;
        BindingContext = this.viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var user = Preferences.Get("User", string.Empty);
        var saveUserList = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers",string.Empty));
        // Both names are upper-cased so the match ignores case; First throws if no saved user has
        // the stored name.
        var userDetails = saveUserList.First(au => au.UserName.ToUpper() == user.ToUpper());
        ((MenuItem)this.ToolbarItems[0]).IconImageSource = userDetails.ImagePath;
        ((MenuItem)this.ToolbarItems[1]).Text = user;

        PageManager.FormatPageNavigation(this);

        // Only side-navigation mode scrolls the flyout back to its top, closes it if open, and
        // forces the back button visible.
        if(PageManager.GetPreference() == "Side Nav")
        {
            AppShell? appShell = Application.Current?.Windows[0].Page as AppShell;

            appShell?.FlyoutScrollView?.ScrollTo(0, 0, false);

            if (Shell.Current.FlyoutIsPresented)
                Shell.Current.FlyoutIsPresented = false;

            Shell.SetBackButtonBehavior(this, new BackButtonBehavior()
            {
                IsVisible = true
            });
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        // Ask the user to confirm logout
        if (await Application.Current.MainPage.DisplayAlert(
            "Confirm Logout",
            "are you sure you want to log out?",
            "Yes", "No"))
        {
            // Replacing the main page with a new shell built from the same data service discards
            // the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        // Ask the user to confirm exit
        if (await Application.Current.MainPage.DisplayAlert(
            "Exit",
            "Do you really want to exit the app?",
            "Yes", "No"))
        {
            Application.Current.Quit(); // This closes MAUI
        }
    }
}
