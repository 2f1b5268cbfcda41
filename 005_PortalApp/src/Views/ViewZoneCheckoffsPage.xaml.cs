/*
 * Hosts a page bound to the injected view model and refreshes its chrome each time it appears. The
 * current user is looked up from stored preferences to fill the toolbar icon and name, then shared
 * navigation formatting is applied. In side-nav mode the flyout is scrolled to the top and closed,
 * and a back button is shown. The remaining handlers open an options popup, log out by replacing
 * the main page, or quit the app after confirmation.
 */
using PortalApp.ViewModels;
using PortalApp.Interfaces;
using PortalApp.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ViewZoneCheckoffsPage : ContentPage

{
    private readonly ViewZoneCheckoffsViewModel viewModel;
    private readonly IDataService dataService;
    

    public ViewZoneCheckoffsPage(ViewZoneCheckoffsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        string user = Preferences.Get("User", string.Empty);
        // Saved users are stored as JSON, and First needs one whose name matches the stored user,
        // compared case-insensitively by upper-casing both names.
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        var currentUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        ((ToolbarItem)ToolbarItems[0]).IconImageSource = currentUser.ImagePath;
        ((ToolbarItem)ToolbarItems[1]).Text = user;

        Helpers.PageManager.FormatPageNavigation(this);

        if (Helpers.PageManager.GetPreference() == "Side Nav")
        {
            (Microsoft.Maui.Controls.Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);

            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }

            Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsVisible = true });
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        if (await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // Logging out installs a new AppShell that reuses the same data service, which
            // discards the current navigation stack.
            Microsoft.Maui.Controls.Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
        {
            Microsoft.Maui.Controls.Application.Current.Quit();
        }
    }
}
