/*
 * Team leader menu page. When it appears, it fills the toolbar with the signed-in user's picture
 * and name, taken from the saved-user list in preferences. It then applies the page navigation
 * layout, and in side-nav mode it resets and closes the flyout. Each button handler opens one
 * report or management page through the injected navigation service. The options toolbar item
 * opens a popup whose logout and exit actions ask for confirmation before replacing the shell or
 * quitting.
 */
using DevExpress.Maui.Charts;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.ViewModels;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Text.Json;

namespace PortalApp.Views;

public partial class TeamLeaderPage : ContentPage
{
	/// <summary>
	/// Kept only so logout can hand it to the new AppShell.
	/// </summary>
	private readonly IDataService dataService;
	private readonly INavigationService navService;
	public TeamLeaderPage(INavigationService navService, IDataService dataService)
	{
		InitializeComponent();
        this.dataService = dataService;
        this.navService = navService;
	}
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The name is matched ignoring case. First throws if no entry in SavedUsers has this user
        // name, so the user must already be saved under the "User" key.
        var user = Preferences.Get("User", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        var su = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());
        // Index 0 holds the picture and index 1 the name, so this relies on the toolbar item order
        // set in markup.
        ToolbarItems[0].IconImageSource = su.ImagePath;
        ToolbarItems[1].Text = user;
        PageManager.FormatPageNavigation(this);
        if (PageManager.GetPreference() == "Side Nav")
        {
            // Scrolls the flyout menu back to the top and hides it if still open, so the page is
            // not covered after being chosen from the side menu.
            if (Application.Current?.Windows[0].Page is AppShell shell)
                shell.FlyoutScrollView?.ScrollTo(0, 0);
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }

        }
    }
    private async void PickProgressButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<PickProgressPage>();
    }
    private async void WarehouseTabletsButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<WarehouseTabletsPage>();
    }
    private async void WarehouseProductivityButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<WarehouseProductivityPage>();
    }
    private async void ViewStockOrdersButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ViewStockCheckoffsPage>();
    }
    private async void ViewZonedOrdersButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ViewZoneCheckoffsPage>();
    }
    private async void ViewPackingOrdersButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ViewPackingCheckoffsPage>();
    }
    private async void ViewInternalTransfersButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ViewPartTransfersPage>();
    }
    private async void PunchclockSwipesButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ModifySwipesPage>();
    }
    private async void ViewLiftInspectionsButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ViewForkliftinspectionsPage>();
    }
    private async void ViewLiftUsageButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ViewLiftUsagePage>();
    }
    private async void StockOrderReportButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<StockOrderReportPage>();
    }
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (answer == true)
        {
            // A new shell replaces the whole navigation stack, returning to the shell's start page
            // with the same data service.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    
    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (answer == true)
        {
            // Runs only after the user confirms with "Yes".
            Application.Current.Quit();
        }

    }

}
