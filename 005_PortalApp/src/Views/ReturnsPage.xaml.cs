using System.Text.Json;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Views;
public partial class ReturnsPage : ContentPage
{
    private readonly INavigationService _navService;
    private readonly IDataService dataService;
    /// <summary>
    /// User names that get the management header and button even without the Team Leader role; the
    /// check against the stored user is an exact, case-sensitive match.
    /// </summary>
    private List<string> ReturnManagers = ["USERAA001", "USERBB001"];
    public ReturnsPage(INavigationService navService, IDataService dataService)
    {
        InitializeComponent();
        _navService = navService;
        this.dataService = dataService;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        var user = Preferences.Get("User", string.Empty);
        // Roles are stored as one string and split on exactly ", ", so an empty preference gives a
        // list holding one empty string, which matches no role.
        var roleNames = Preferences.Get("UserRoles", string.Empty).Split(", ").ToList();
        // This method only hides these two controls and never sets them visible again, unlike the
        // receiving and air transfer buttons below.
        if (!roleNames.Contains("Team Leader") && !ReturnManagers.Contains(user))
        {
            HeaderLabel3.IsVisible = false;
            ReturnsManagementButton.IsVisible = false;
        }
        // The saved user is matched case-insensitively by upper-casing both names; First throws if
        // no entry matches, and deserializing an empty string throws a JsonException.
        var currentUser = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty)).First(au => au.UserName.ToUpper() == user.ToUpper());
        // Relies on the toolbar item order: the first item shows the user's image and the second
        // shows the user name.
        ToolbarItems[0].IconImageSource = currentUser.ImagePath;
        ToolbarItems[1].Text = user;
        PageManager.FormatPageNavigation(this);
        // In side-navigation mode the flyout is scrolled to the top and closed, so this page
        // appears with the menu shut.
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
        }

        // Unlike the management controls, these two visibilities are recomputed both ways on every
        // appearance; a Team Leader sees both buttons whatever the user name.
        ReturnsReceivingButton.IsVisible = user == "USERAA001" || user == "USERCC001" || roleNames.Contains("Team Leader");
        ReturnsAirTransferButton.IsVisible = user == "USERBB001" || roleNames.Contains("Team Leader");
    }
    private async void EnterCoresAndDefectsButton_Clicked(object sender, EventArgs e)
    {
        // Each button handler is async void because it is an event handler, and it just awaits the
        // navigation service for its target page.
        await _navService.GoToPageAsync<EnterCoresAndDefectsPage>();
    }
    private async void EnterSkidPutawayButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<EnterSkidPutawaysPage>();
    }
    private async void ViewCoresAndDefectsButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<ViewCoresAndDefectsPage>();
    }
    private async void ViewSkidPutawayButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<ViewSkidPutawaysPage>();
    }
    private async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<ForkliftInspectionPage>();
    }
    private async void ReturnsReceivingButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<ReturnsReceivingPage>();
    }
    private async void ReturnsTrackerButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<ReturnsTrackingPage>();
    }
    private async void ReturnsAirTransferButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<AirReturnTransferPage>();
    }
    private async void ReturnsManagementButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<ReturnsManagementPage>();
    }
    private async void TowerReturnsButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<TowerReturnsPage>();
    }
    private async void BulkReturnsButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<BulkReturnsPage>();
    }
    private async void ReturnsZoningButton_Clicked(object sender, EventArgs e)
    {
        await _navService.GoToPageAsync<ReturnsZoningPage>();
    }
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    private async void Logout(object sender, EventArgs e)
    {
        // DisplayAlert returns true only when "Yes" is chosen; "No" leaves the session unchanged.
        var result = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (result)
            Application.Current.MainPage = new AppShell(dataService);
    }
    private async void ExitApp(object sender, EventArgs e)
    {
        // The exit path asks for the same Yes/No confirmation as logout before quitting.
        var result = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (result)
            Application.Current.Quit();
    }
}
