/*
 * Code-behind for a page that binds to its injected view model, shows the current user's icon and
 * name on the toolbar each time it appears, and opens an options popup whose handlers confirm
 * logout or exit through alerts. The data service is kept only to build a new shell on logout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DevExpress.Maui.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class EnterStockLeftBehindPage : ContentPage
{
	private readonly EnterStockLeftBehindViewModel viewModel;
    private readonly IDataService dataService;

	public EnterStockLeftBehindPage(
		EnterStockLeftBehindViewModel viewModel,
		IDataService dataService)
	{  
        InitializeComponent();

        this.viewModel = viewModel;
        BindingContext = this.viewModel;

        this.dataService = dataService;
    }

     protected override void OnAppearing()
    {
        base.OnAppearing();

        var userName = Preferences.Get("User", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", String.Empty));
        // Matching is case-insensitive through ToUpper, so a stored "abc" matches a saved user
        // named "ABC"; the saved list must contain the current user.
        var user = savedUsers.First(au => au.UserName.ToUpper() == userName.ToUpper());

        ((MenuItem)ToolbarItems[0]).IconImageSource = user.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = userName;
    }

    void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

        if (answer == true)
        {
            // Replacing the main page drops the current navigation, and the new shell receives the
            // same data service.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");

        if (answer == true)
        {
            Application.Current.Quit();
        }
    }
}
