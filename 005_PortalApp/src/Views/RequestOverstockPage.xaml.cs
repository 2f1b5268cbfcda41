/*
 * Code-behind for the overstock request form: it binds the injected view model, drops keyboard
 * focus when the page is tapped or the view model raises ResetForm, and on each appearance shows
 * the current user's picture and name in the toolbar. Its logout and exit handlers ask for
 * confirmation first.
 */
using DevExpress.Maui.Controls;
using PortalApp.Behaviors;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.ViewModels;
using PortalApp.Models;
using System.Linq;
using System.Text.Json;

namespace PortalApp.Views;

public partial class RequestOverstockPage : ContentPage
{
    private readonly RequestOverstockViewModel viewModel;
    private readonly IDataService dataService;
    public RequestOverstockPage(RequestOverstockViewModel viewModel, IDataService dataService)
	{
		InitializeComponent();

        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        // Subscribing here means every form reset from the view model also unfocuses the four
        // input editors.
        this.viewModel.ResetForm += ResetForm;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var savedUser = Preferences.Get("User", String.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Both names are upper-cased so matching ignores case, and First needs a saved user whose
        // name equals the stored User value.
        var user = savedUsers.First(au => au.UserName.ToUpper() == savedUser.ToUpper());
        // Index 0 takes the image and index 1 the name, so the toolbar must declare its items in
        // that order.
        ToolbarItems[0].IconImageSource = user.ImagePath;
        ToolbarItems[1].Text = savedUser;

        PageManager.FormatPageNavigation(this);

        // In side-navigation mode the flyout scrolls back to the top and closes, and the back
        // button is shown.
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

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        ClearFocus();
    }

    private void ResetForm(object? sender, EventArgs e)
    {
        ClearFocus();
    }

    private void ClearFocus()
    {
        KeyboardHelper.HideKeyboard();
        StoreSelector?.Unfocus();
        LineCodeSelector?.Unfocus();
        PartSelector?.Unfocus();
        QuantityEdit?.Unfocus();
    }

    private void ToolbarItem_Clicked(object? sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object? sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if(answer)
        {
            // A new AppShell replaces the main page, using the same data service.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object? sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if(answer)
        {
            Application.Current.Quit();
        }
    }
}
