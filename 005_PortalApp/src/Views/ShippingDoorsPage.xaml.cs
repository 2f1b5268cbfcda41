/*
 * Shows the signed-in user in the toolbar and handles logout and exit for a page bound to its view
 * model. Each time the page appears, it matches the stored user name against a saved JSON user
 * list to set the toolbar icon and label. Its handlers open an options popup, or ask for
 * confirmation before resetting or quitting the app.
 */
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class ShippingDoorsPage : ContentPage
{
    private readonly ShippingDoorsViewModel viewModel;
    private readonly IDataService dataService;

    public ShippingDoorsPage(ShippingDoorsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var savedUnformattedUser = Preferences.Get("User", string.Empty);
        // First throws if no saved user matches; both names are upper-cased so case is ignored.
        SavedUser currentUserform = System.Text.Json.JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty))!
            .First(au => au.UserName!.ToUpper() == savedUnformattedUser.ToUpper());

        // Needs at least two toolbar items: the image goes on the first and the name on the
        // second.
        ToolbarItems[0].IconImageSource = currentUserform.ImagePath;
        ToolbarItems[1].Text = savedUnformattedUser;
    }

    void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        bool confirm = await Application.Current!.MainPage!.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

        if (confirm)
        {
            // A new shell, given the same data service, replaces the whole navigation stack.
            Application.Current!.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        bool result = await Application.Current!.MainPage!.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");

        if (result)
        {
            Application.Current.Quit();
        }
    }
}
