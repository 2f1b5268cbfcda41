/*
 * Shows overstock requests through the injected view model. Each time the page appears, it fills
 * the toolbar with the logged-in user's picture and name from stored preferences. In
 * side-navigation mode it also resets and closes the flyout. Grid rows for fulfilled requests are
 * tinted green. Logout and exit both ask for confirmation first; logout swaps in a new shell built
 * from the kept data service.
 */
using DevExpress.Maui.DataGrid;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ViewRequestedOverstockPage : ContentPage
{
	readonly ViewRequestedOverstockViewModel viewModel;
	private readonly IDataService dataService;

    public ViewRequestedOverstockPage(ViewRequestedOverstockViewModel viewModel,
		IDataService dataService
		)
	{
		InitializeComponent();

		this.viewModel = viewModel;
		BindingContext = this.viewModel;
		this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        string loggedInUser = Preferences.Get("User", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // User names are compared case-insensitively by upper-casing both sides; First throws if
        // no saved user matches the stored name.
        var currentUser = savedUsers.First(au => au.UserName.ToUpper() == loggedInUser.ToUpper());

        // Relies on toolbar order: the first item shows the user's image and the second shows
        // their name.
        ToolbarItems[0].IconImageSource = currentUser.ImagePath;
        ToolbarItems[1].Text = loggedInUser;
        PageManager.FormatPageNavigation(this);

        if (PageManager.GetPreference() == "Side Nav")
        {
            var appShell = Application.Current?.Windows[0].Page as AppShell;
            // Scrolls the flyout back to the top without animation, so it opens at the top next
            // time.
            appShell?.FlyoutScrollView?.ScrollTo(0, 0, animated: false);
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior() { IsVisible = true });
        }
    }

    private void CustomCellAppearance(object sender, CustomCellAppearanceEventArgs e)
    {
        if (e.Item is OverstockRequest request && request.IsFulfilled)
        {
            // Light green with 30% alpha, so the cell text stays readable.
            e.BackgroundColor = Color.FromRgba(0, 200, 0, 0.30);
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e) => OptionsPopup.IsOpen = true;

    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

        if (answer)
        {
            // Replacing the main page drops the current navigation stack, and the new shell starts
            // from its initial page.
            Application.Current.MainPage = new AppShell(dataService);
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
