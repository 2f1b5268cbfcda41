/*
 * Shows the view model's data and puts the current user's icon and name on the first two toolbar
 * items each time the page appears, using the saved-user list in preferences. Its handlers open an
 * options popup, or ask for confirmation before logging out or quitting.
 */
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;
using IApplication = Microsoft.Maui.IApplication;

namespace PortalApp.Views;

public partial class ViewFirstAidInspectionsPage : ContentPage
{
    private readonly ViewFirstAidInspectionsViewModel viewModel;
    /// <summary>
    /// Kept only so logout can pass it to the new AppShell.
    /// </summary>
    private readonly IDataService dataService;

    public ViewFirstAidInspectionsPage(ViewFirstAidInspectionsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var user = Preferences.Get("User", string.Empty);
        // An empty stored string makes Deserialize throw.
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Matches case-insensitively, so "admin" finds "ADMIN". First throws if no saved user
        // matches.
        var su = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        ((MenuItem)ToolbarItems[0]).IconImageSource = su.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = user;
    }


    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // Replacing MainPage with a new shell drops the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
        {
            Application.Current.Quit();
        }
    }
}
