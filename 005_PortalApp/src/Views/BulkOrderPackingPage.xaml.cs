using DevExpress.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class BulkOrderPackingPage : ContentPage
{

    private readonly BulkOrderPackingViewModel viewModel;
    /// <summary>
    /// Kept only so logout can build a fresh AppShell.
    /// </summary>
    private readonly IDataService dataService;


    public BulkOrderPackingPage( BulkOrderPackingViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();

        this.viewModel = viewModel;
        this.BindingContext = this.viewModel;

        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        //get current user from Preferences memory
        var user = Preferences.Get("User", defaultValue: string.Empty);

        //get favorite image path to display
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // First requires a saved user whose name matches the current one ignoring case; with no
        // match it throws.
        var currentUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        //set logged in user name and favorite image
        ((MenuItem)this.ToolbarItems[0]).IconImageSource = currentUser.ImagePath;
        ((MenuItem)this.ToolbarItems[1]).Text = user;

        //setup navigation buttons based on user preference
        PageManager.FormatPageNavigation(this);
        if (PageManager.GetPreference() == "Side Nav")
        {
            //reset the side menu, close it and show the back arrow
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
            // Only closes the flyout when it is open, so an already closed menu is left alone.
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior
            {
                IsVisible = true
            });
        }
    }

    private void OrderGrid_CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        //if the item's pick is confirmed, highlight the item in green.
        if(e.Item is StockOrderCheckoffView r)
        {
            // Unconfirmed rows get no background set here and keep the grid's default.
            if (r.PickConfirmed)
            {
                e.BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0, 200, 0, .3);
            }
        }
    }

    /// <summary>
    /// Both toolbar items, the user image and the user name, share this handler, so tapping either
    /// opens the options popup.
    /// </summary>
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        this.OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {

        //confirm logout
        var logout = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        // Replacing MainPage with a new AppShell drops the current shell and its whole navigation
        // stack.
        if (logout)
        {
            //reset the app shell
            Application.Current.MainPage = new AppShell(this.dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        //confirm exit
        var exit = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (exit)
        {
            //close the app
            Application.Current.Quit();
        }
    }
}
