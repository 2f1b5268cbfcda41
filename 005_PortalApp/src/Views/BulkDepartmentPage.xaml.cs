/*
 * Shows a hub page of buttons that lead to the bulk warehouse pages. Each time the page appears,
 * it reads the signed-in user name, the role list and the saved users from Preferences. From these
 * it decides which buttons and headers to show, then fills in the toolbar avatar and name. Click
 * handlers go to other pages through the injected navigation service, and some of them only open
 * from 9:00 local time onward. The toolbar opens an options popup with logout and exit.
 */
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Text.Json;
using Microsoft.Maui.Controls.Shapes;
using DevExpress.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using PortalApp.Views;
using PortalApp.Helpers;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

namespace PortalApp.Views;

public partial class BulkDepartmentPage : ContentPage
{
    private readonly IDataService dataService;
    private readonly INavigationService navService;
    /// <summary>
    /// Reads the device's local clock anew on every access, so each time check uses the moment of
    /// the click.
    /// </summary>
    private DateTime Now => DateTime.Now;
    /// <summary>
    /// User names matched exactly and case-sensitively against the stored "User" preference when
    /// deciding whether ViewRequestsButton is shown.
    /// </summary>
    List<string> BulkList = new() { "USRAAA001", "USRBBB003", "USRCCC002", "USRDDD002" };
    /// <summary>
    /// Users who see HeaderLabel2, and who, if they also have the "Bulk" role, see
    /// OverstockRequestsButton.
    /// </summary>
    List<string> OverstockUsers = new() { "USRAAA001", "USRBBB003", "USRCCC002", "USRGGG001", "USRHHH001", "USRIII001", "USRFFF001", "USRJJJ001", "USRKKK001", "USREEE001", "USRLLL002", "USRDDD002" };

    public BulkDepartmentPage(INavigationService navService, IDataService dataService)
    {
        InitializeComponent();
        this.navService = navService;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        string User = Preferences.Get("User", string.Empty);
        // Roles are stored as one string separated by ", ". An empty preference becomes a list
        // holding one empty string, so every role check below is false.
        List<string> UserRoles = Preferences.Get("UserRoles", string.Empty).Split(", ").ToList();
        BUOverOrdersButton.IsVisible = User == "USRBBB003" || User == "USRAAA001" || User == "USRMMM001";
        BulkPackingOrdersButton.IsVisible = User == "USRBBB003" || User == "USRNNN003" || User == "USRMMM001" || User == "USROOO001";
        HeaderLabel1.IsVisible = UserRoles.Contains("Whs Picker") || UserRoles.Contains("Bulk");
        ViewRequestsButton.IsVisible = UserRoles.Contains("Bulk") || BulkList.Contains(User) || User == "USRMMM001";
        // && binds tighter than ||, so this is (Bulk role and listed in OverstockUsers) or
        // USRMMM001. For example, USRGGG001 without the Bulk role gets false, while USRMMM001 gets
        // true with no roles at all.
        OverstockRequestsButton.IsVisible = UserRoles.Contains("Bulk") && OverstockUsers.Contains(User) || User == "USRMMM001";
        HeaderLabel2.IsVisible = OverstockUsers.Contains(User);
        // Team Leader is the only condition for the third header and its two productivity buttons.
        // Both branches set the values so a later appearance shows the right state.
        if (!UserRoles.Contains("Team Leader"))
        {
            HeaderLabel3.IsVisible = false;
            WarehouseProductivityButton.IsVisible = false;
            PickProgressButton.IsVisible = false;
        }
        else
        {
            HeaderLabel3.IsVisible = true;
            WarehouseProductivityButton.IsVisible = true;
            PickProgressButton.IsVisible = true;
        }
        // Needs "SavedUsers" to hold a JSON array. An empty or invalid string makes JsonSerializer
        // throw.
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Matches by name case-insensitively. First throws if no saved user matches the current
        // name.
        var savedUser = savedUsers.First(au => au.UserName.ToUpper() == User.ToUpper());
        // Toolbar item 0 gets the user's image and item 1 gets the user name.
        ToolbarItems[0].IconImageSource = savedUser.ImagePath;
        ToolbarItems[1].Text = User;
        PageManager.FormatPageNavigation(this);
        // In side-nav mode, scrolls the shell flyout back to the top and closes it if it is open,
        // so the page is not left behind an open menu.
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Microsoft.Maui.Controls.Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
            if (Microsoft.Maui.Controls.Shell.Current.FlyoutIsPresented)
            {
                Microsoft.Maui.Controls.Shell.Current.FlyoutIsPresented = false;
            }
        }
    }

    private async void BulkOrdersButton_Clicked(object sender, EventArgs e)
    {
        // The boundary is inclusive: 09:00:00 opens the page, while 08:59:59 shows a long toast
        // instead.
        if (Now.TimeOfDay >= new TimeSpan(9, 0, 0))
        {
            await this.navService.GoToPageAsync<BulkOrdersPage>();
        }
        else
        {
            await Toast.Make("Bulk orders are only available after 9:00 am", ToastDuration.Long, 14).Show();
        }
    }

    private async void BUOverOrdersButton_Clicked(object sender, EventArgs e)
    {
        if (Now.TimeOfDay >= new TimeSpan(9, 0, 0))
        {
            await this.navService.GoToPageAsync<BUOverOrdersPage>();
        }
        else
        {
            await Toast.Make("BUOver orders are only available after 9:00 am", ToastDuration.Long, 14).Show();
        }
    }

    private async void ViewRequestsButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<ViewRequestedOverstockPage>();
    }

    private async void OverstockRequestsButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<OverstockRequestsPage>();
    }

    /// <summary>
    /// Uses the same 9:00 gate as bulk and BUOver orders.
    /// </summary>
    private async void BulkPackingOrdersButton_Clicked(object sender, EventArgs e)
    {
        if (Now.TimeOfDay >= new TimeSpan(9, 0, 0))
        {
            await this.navService.GoToPageAsync<BulkOrderPackingPage>();
        }
        else
        {
            await Toast.Make("Bulk Packing orders are only available after 9:00 am", ToastDuration.Long, 14).Show();
        }
    }

    private async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<ForkliftInspectionPage>();
    }

    private async void WarehouseProductivityButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<WarehouseProductivityPage>();
    }

    private async void PickProgressButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<PickProgressPage>();
    }

    private async void RequestOverstockButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<RequestOverstockPage>();
    }
    private async void BulkReturnsButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<BulkReturnsPage>();
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        // Navigation happens only when the user taps "Yes".
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // Replacing MainPage with a new AppShell drops the current navigation stack. The shell
            // gets the same data service instance.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
        {
            // Runs only after the user confirms, and closes the whole application.
            Application.Current.Quit();
        }
    }
}
