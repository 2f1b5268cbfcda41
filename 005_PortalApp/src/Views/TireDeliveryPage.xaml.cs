/*
 * Shows the tire delivery page, bound to an injected view model, and handles its toolbar actions.
 * Each time the page appears, it reads the logged-in user and the saved-user list from preferences
 * to set the toolbar icon and name, then applies navigation formatting. Logout and exit each ask
 * for confirmation first.
 */
using DevExpress.Maui.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using PortalApp.Helpers;

namespace PortalApp.Views;

public partial class TireDeliveryPage : ContentPage
{
    TireDeliveryViewModel viewModel;
    private readonly IDataService dataService;

    public TireDeliveryPage(TireDeliveryViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();

        this.viewModel = viewModel;
        this.dataService = dataService;
        // Bindings declared in the XAML resolve against the injected view model.
        BindingContext = this.viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        string user = Preferences.Get("User", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Names are compared case-insensitively by upper-casing both sides, and the current user
        // must be in SavedUsers or First throws.
        SavedUser correctUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        ((MenuItem)this.ToolbarItems[0]).IconImageSource = correctUser.ImagePath;
        ((MenuItem)this.ToolbarItems[1]).Text = user;

        PageManager.FormatPageNavigation(this);

        // In side-navigation mode, the flyout list is scrolled back to the top and closed, and a
        // back button is shown.
        if(PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
            if (Shell.Current.FlyoutIsPresented == true)
                Shell.Current.FlyoutIsPresented = false;
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsVisible = true });
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // Logging out replaces the main page with a new AppShell built with the same data
            // service, which discards the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
            Application.Current.Quit();
    }
}
