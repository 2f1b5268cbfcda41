/*
 * Shows the current user in a page bound to the injected view model, and lets them open an options
 * popup, log out or exit. On appearing, it reads the logged-in name and the JSON list of saved
 * users from preferences. It then puts the matching user's image on the first toolbar item and the
 * name on the second. Logout and exit each ask for confirmation before acting.
 */
using PortalApp.Behaviors;
using PortalApp.Converters;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Views;
using PortalApp.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using DevExpress.Maui.Editors;
using System.Net.NetworkInformation;
using System.Net.Mail;
using System.ComponentModel.DataAnnotations;

namespace PortalApp.Views;

public partial class ViewCoresAndDefectsPage : ContentPage
{
    private readonly ViewCoresAndDefectsViewModel viewModel;
    private readonly IDataService dataService;
    public ViewCoresAndDefectsPage(ViewCoresAndDefectsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();

        this.viewModel = viewModel;

        BindingContext = this.viewModel;

        // Kept only so Logout can hand it to the replacement shell.
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        var User = Preferences.Get("User", string.Empty);
        var SavedUsers = Preferences.Get("SavedUsers", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(SavedUsers);
        // The match ignores case by upper-casing both names, and First throws if no saved user
        // matches.
        var user = savedUsers.First(au => au.UserName.ToUpper() == User.ToUpper());
        (ToolbarItems[0] as MenuItem).IconImageSource = user.ImagePath;
        (ToolbarItems[1] as MenuItem).Text = User;
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        var confirmation = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

        if (confirmation)
        {
            // Setting a new shell as MainPage replaces the whole current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        var result = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (result)
        {
            Application.Current.Quit(); // Closes the app
        }
    }
}
