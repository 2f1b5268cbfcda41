/*
 * Shows the outgoing tire shipment entry screen bound to its injected view model, and puts the
 * signed-in user's picture and name on the toolbar each time the page appears. Logout and exit
 * each ask for confirmation first.
 */
using System.Text.Json;
using PortalApp.Interfaces;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class EnterOutgoingTireShipmentsPage : ContentPage
{
    private readonly EnterOutgoingTireShipmenetsViewModel viewModel;
    /// <summary>
    /// Held only to pass into the new AppShell on logout.
    /// </summary>
    private readonly IDataService dataService;
    public EnterOutgoingTireShipmentsPage(EnterOutgoingTireShipmenetsViewModel viewModel, IDataService dataService)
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
        var savedUsersJson = Preferences.Get("SavedUsers", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<PortalApp.Models.SavedUser>>(savedUsersJson);
        // Names are compared upper-cased, so case is ignored; First throws if no saved user
        // matches, so SavedUsers must already hold the current user.
        var user = savedUsers.First(au => au.UserName.ToUpper() == userName.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = user.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = userName;
    }
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    private async void Logout(object sender, EventArgs e)
    {
        // Replacing MainPage with a fresh AppShell drops the current page stack.
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
            Application.Current.MainPage = new AppShell(dataService);

    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
            Application.Current.Quit();
    }
}
