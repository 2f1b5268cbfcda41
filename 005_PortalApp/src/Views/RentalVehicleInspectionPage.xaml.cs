/*
 * Code-behind for an inspection page that binds to an injected view model and, each time it
 * appears, shows the current user's saved image and name in the toolbar. Logout and exit each ask
 * for confirmation first, and checkbox changes are passed to the view model, keyed by the
 * control's AutomationId.
 */
using PortalApp.ViewModels;
using PortalApp.Models;
using Microsoft.Maui.Controls;
using System.Text.Json;
using PortalApp.Interfaces;
using DevExpress.Maui.Editors;
using PortalApp.Helpers;

namespace PortalApp.Views;

public partial class RentalVehicleInspectionPage : ContentPage
{
    RentalVehicleInspectionViewModel viewModel;
    private readonly IDataService dataService;
    public RentalVehicleInspectionPage(RentalVehicleInspectionViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.dataService = dataService;
        BindingContext = this.viewModel;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        var user = Preferences.Get("User", string.Empty);
        // Usernames are matched case-insensitively by upper-casing both sides; First throws if no
        // saved user matches.
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty)).Where(au => au.UserName.ToUpper() == user.ToUpper()).First();
        // Relies on the toolbar's item order: item 0 holds the avatar and item 1 the user name.
        ToolbarItems[0].IconImageSource = savedUsers.ImagePath;
        ToolbarItems[1].Text = user;

        PageManager.FormatPageNavigation(this);
        // In side navigation, the flyout is scrolled to the top and closed so the page opens
        // uncovered, and a back button is shown.
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0);
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior() { IsVisible = true });
        }
    }
    void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (answer == true)
        {
            // Replacing MainPage with a fresh shell discards the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (answer == true)
        {
            Application.Current.Quit();
        }
    }
    private void CheckEdit_CheckedChanged(object sender , EventArgs e)
    {
        var checkbox = sender as CheckEdit;
        if(checkbox != null)
        {
            // AutomationId tells the view model which inspection item was toggled.
            viewModel.HandleCheckChange(checkbox.AutomationId, checkbox.IsChecked.Value);
        }
    }
}
