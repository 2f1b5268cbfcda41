/*
 * Returns management page code-behind: the constructor binds the injected view model, each
 * appearance puts the saved user name on the toolbar, and the handlers open the options popup or
 * confirm logout and app exit.
 */
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class ReturnsManagementPage : ContentPage
{
    private readonly IDataService dataService;

    public ReturnsManagementPage(ReturnsManagementViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        BindingContext = viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Index 1 is the second toolbar item; too few items makes the indexer throw, and an unset
        // preference shows empty text.
        ToolbarItems[1].Text = Preferences.Get("User", string.Empty);
        PageManager.FormatPageNavigation(this);
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        // Only "Yes" proceeds; the new AppShell gets the same data service the page holds.
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
            Application.Current.MainPage = new AppShell(dataService);
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
            Application.Current.Quit();
    }
}
