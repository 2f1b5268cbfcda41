/*
 * Code-behind for a warehouse tablets page that binds to its view model and, each time the page
 * appears, fills the toolbar with the logged-on user's name and saved image, then adjusts
 * navigation to the current preference. Toolbar handlers open an options popup, log out by
 * replacing the main page with a new AppShell, or quit the app after confirmation.
 */
using System.Text.Json;
using Microsoft.Maui.Storage;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class WarehouseTabletsPage : ContentPage
{
    private readonly WarehouseTabletsViewModel viewModel;
    /// <summary>
    /// Kept only so Logout can build a fresh AppShell.
    /// </summary>
    private readonly IDataService dataService;

    public WarehouseTabletsPage(WarehouseTabletsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Get the stored logged on user
        var user = Preferences.Get("User", string.Empty);

        // get the logged on user from the SavedUsers cache and find thier profile image
        var users = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // The user name match ignores case; First throws if no saved user matches.
        var userInfo = users.First(au => au.UserName.ToUpper() == user.ToUpper());
        // Depends on the page declaring the image item first and the name item second.
        ToolbarItems[0].IconImageSource = userInfo.ImagePath;
        ToolbarItems[1].Text = user;

        PageManager.FormatPageNavigation(this);  // set the navigation type

        // In side-nav mode, scroll the flyout to the top, close it if it is open, and show the
        // back button.
        if (PageManager.GetPreference() == "Side Nav") //page is Side Nav, ensure correctly setup after a runtime change in the options

        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);

            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;

            }

            Shell.SetBackButtonBehavior(this, new BackButtonBehavior
            {

                IsVisible = true,

            });

        }
    }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            this.OptionsPopup.IsOpen = true;
        }

        private async void Logout(object sender, EventArgs e)
        {
            if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
            {
                // Swapping MainPage discards the current navigation stack.
                Application.Current.MainPage = new AppShell(dataService);
            }
        }

        private async void ExitApp(object sender, EventArgs e)
        {
            if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes",
                    "No"))
            {
                Application.Current.Quit();
            }
        }
    }
