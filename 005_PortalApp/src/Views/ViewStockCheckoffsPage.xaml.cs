/*
 * Shows a stock check-off screen bound to its view model, and on each appearance fills the toolbar
 * with the current user's image and name from values kept in Preferences. A toolbar button opens
 * an options popup that offers logout or exit, each confirmed through an alert first.
 */
using PortalApp.Helpers;
using PortalApp.Models;
using PortalApp.ViewModels;
using PortalApp.Interfaces;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ViewStockCheckoffsPage : ContentPage
{
    private readonly ViewStockCheckoffsViewModel viewModel;
    /// <summary>
    /// Kept only to pass on to the new AppShell built at logout.
    /// </summary>
    private readonly IDataService dataService;

    public ViewStockCheckoffsPage(ViewStockCheckoffsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var user = Preferences.Get("User", string.Empty);
        var users = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Names match regardless of case; First throws if no saved user has the stored name.
        var savedUser = users.First(au => au.UserName.ToUpper() == user.ToUpper());
        // Needs at least two toolbar items: the first shows the image, the second the name.
        ToolbarItems[0].IconImageSource = savedUser.ImagePath;
        ToolbarItems[1].Text = user;

        PageManager.FormatPageNavigation(this);
        // In side navigation, the flyout is scrolled to the top and closed, and a back button is
        // shown.
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsVisible = true });
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (answer)
        {
            // Replacing MainPage with a new AppShell drops the current navigation stack.
            Application.Current.MainPage = new AppShell(this.dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (answer)
        {
            Application.Current.Quit();
        }
    }
}
