/*
 * Builds a menu page that shows or hides its buttons for the signed-in user, each button leading
 * to another page. OnAppearing reads the user name, roles and saved-user list from Preferences,
 * then sets visibility from the roles and from fixed ID lists. It also fills the toolbar with the
 * user's image and name and applies the navigation settings. The click handlers route through the
 * injected navigation service, except logout, exit and home, which act on the application or Shell
 * directly.
 */
using DevExpress.Maui.Core;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Text.Json;

namespace PortalApp.Views;

public partial class TowersDepartmentPage : ContentPage
{
    #region Fields
    /// <summary>
    /// Only used here to build a fresh AppShell when the user logs out.
    /// </summary>
    private readonly IDataService dataService;
    private readonly INavigationService navService;
    #endregion

    #region Properties
    /// <summary>
    /// Read on every access, so the time gate in TowerOrdersButton_Clicked always checks the
    /// current local clock.
    /// </summary>
    private DateTime Now => DateTime.Now;
    /// <summary>
    /// Compared with Contains, which is case sensitive, against the stored user name; membership
    /// here shows HeaderLabel2 and the rush-order button.
    /// </summary>
    private List<string> TowerList = new List<string> { "EMPAAA001", "EMPBBB001" };
    private List<string> OverstockUsers = new List<string> { "EMPCCC001", "EMPDDD003", "EMPEEE002", "EMPFFF001", "EMPGGG001", "EMPHHH001", "EMPJJJ001", "EMPBBB001", "EMPKKK001", "EMPLLL001", "EMPAAA001", "EMPMMM002", "EMPNNN001", "EMPPPP001"};
    #endregion

    #region Constructors
    public TowersDepartmentPage(INavigationService navService, IDataService dataService)
    {
        InitializeComponent();
        this.navService = navService;
        this.dataService = dataService;
    }
    #endregion

    #region Overridden Methods
    protected override void OnAppearing()
    {
        base.OnAppearing();

        string user = Preferences.Get("User", string.Empty);
        // Roles are stored as one ", "-separated string; an empty preference gives a list holding
        // one empty string, so no role check passes.
        List<string> userRoles = Preferences.Get("UserRoles", string.Empty).Split(", ").ToList();

        HeaderLabel1.IsVisible = userRoles.Contains("Towers");
        TowerOrdersButton.IsVisible = userRoles.Contains("Towers");
        PaintOrdersButton.IsVisible = userRoles.Contains("Towers") || user == "EMPQQQ001";

        HeaderLabel2.IsVisible = OverstockUsers.Contains(user) || TowerList.Contains(user) || user == "EMPQQQ001";
        RushOrderRequestsButton.IsVisible = TowerList.Contains(user) || user == "EMPQQQ001";
        ManageTowerOverstockButton.IsVisible = OverstockUsers.Contains(user) || user == "EMPQQQ001";

        // This only hides the section; for team leaders the three controls keep the visibility
        // they already had.
        if (!userRoles.Contains("Team Leader"))
        {
            HeaderLabel3.IsVisible = false;
            WarehouseProductivityButton.IsVisible = false;
            PickProgressButton.IsVisible = false;
        }

        // Unlike the checks above, this match ignores case; First throws if no saved entry matches
        // the user, and the toolbar is assumed to hold the image item first and the name item
        // second.
        SavedUser savedUser = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty)).First(au => au.UserName.ToUpper() == user.ToUpper());
        (ToolbarItems[0]).IconImageSource = savedUser.ImagePath;
        (ToolbarItems[1]).Text = user;

        PageManager.FormatPageNavigation(this);

        // In side-nav mode the flyout is scrolled back to the top and closed, so arriving here
        // from the flyout leaves it hidden.
        if (PageManager.GetPreference() == ("Side Nav"))
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);

            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
        }

        // Defaults to true when the preference was never set.
        bool backButtonVisible = Preferences.Get("BackButtonVisible", true);

        Shell.SetBackButtonBehavior(this, new BackButtonBehavior()
        {
            IsVisible = backButtonVisible
        });
    }
    #endregion

    #region Events
    private async void TowerOrdersButton_Clicked(object sender, EventArgs e)
    {
        // Gate is inclusive: at 08:59 the toast is shown, at 09:00:00 the page opens.
        if (Now.TimeOfDay >= new TimeSpan(9, 0, 0))
        {
            await this.navService.GoToPageAsync<TowerOrdersPage>();
        }
        else
        {
            // The last argument is the toast text size.
            await CommunityToolkit.Maui.Alerts.Toast.Make("Tower orders are only available after 9:00 am", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show();
        }
    }

    private async void PaintOrdersButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<PaintOrdersPage>();
    }

    private async void RushOrderRequestsButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<RushOrderRequestsPage>();
    }

    private async void ManageTowerOverstockButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<TowerOverstockPage>();
    }

    private async void PickProgressButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<PickProgressPage>();
    }

    private async void WarehouseProductivityButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<WarehouseProductivityPage>();
    }

    private async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<ForkliftInspectionPage>();
    }

    private async void TowerReturnsButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<TowerReturnsPage>();
    }

    private async void FirstAidInspectionButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<FirstAidInspectionPage>();
    }

    private async void ViewFirstAidInspectionButton_Clicked(object sender, EventArgs e)
    {
        await this.navService.GoToPageAsync<ViewFirstAidInspectionsPage>();
    }

    private async void Logout(object sender, EventArgs e)
    {
        var nav = await App.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

        if (nav == true)
        {
            // Replacing MainPage with a new AppShell drops the whole current navigation stack
            // rather than popping back.
            App.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        var exit = await App.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");

        if (exit == true)
        {
            App.Current.Quit();
        }
    }

    private async void GoToHomePage(object sender, EventArgs e)
    {
        // The "//" prefix makes this an absolute Shell route, so the navigation stack is reset to
        // the dashboard.
        await Shell.Current.GoToAsync("//dashboard");
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    #endregion
}
