/*
 * Binds the injected view model to the page and shows the logged-in user's image and name in the
 * toolbar each time the page appears; it also opens the options popup and handles logout and exit
 * after asking the user to confirm. The user is found by matching the "User" preference, ignoring
 * case, against a JSON list stored under "SavedUsers".
 */
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;
public partial class AirReturnTransferPage : ContentPage
{
    readonly AirReturnTransferViewModel viewModel;
    readonly IDataService dataService;
    public AirReturnTransferPage(AirReturnTransferViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        var username = Preferences.Get("User", string.Empty);
        // First throws when no saved entry matches, and deserializing an empty stored string
        // throws too, so both preferences must be set before this page shows.
        SavedUser user = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty)).First(au => au.UserName.ToUpper() == username.ToUpper());
        // Relies on the toolbar declaring the image item first and the name item second.
        ToolbarItems[0].IconImageSource = user.ImagePath;
        ToolbarItems[1].Text = username;
    }
    void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    async void Logout(object sender, EventArgs e)
    {
        bool confirm = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (confirm)
        {
            // Replacing MainPage with a fresh shell drops the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    async void ExitApp(object sender, EventArgs e)
    {
        bool confirm = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (confirm)
        {
            Application.Current.Quit();
        }
    }
}
