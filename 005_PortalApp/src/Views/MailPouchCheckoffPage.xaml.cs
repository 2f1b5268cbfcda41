/*
 * Shows the signed-in user and handles the toolbar actions for the mail pouch check-off page, with
 * its bindings served by the injected view model. Each time the page appears, it reads the stored
 * user name and the JSON list of saved users from preferences, then puts that user's image and
 * name on the first two toolbar items. The toolbar actions open an options popup, confirm logout,
 * or confirm exit.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

/// <summary>
/// Page for managing shipping mail pouches.
/// </summary>
public partial class MailPouchCheckoffPage : ContentPage
{
    #region Fields
    private readonly MailPouchCheckoffViewModel viewModel;
    private readonly IDataService dataService;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="MailPouchCheckoffPage"/> class.
    /// </summary>
    /// <param name="viewModel">The associated view model.</param>
    /// <param name="dataService">The data service.</param>
    public MailPouchCheckoffPage(MailPouchCheckoffViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.BindingContext = this.viewModel;
        this.dataService = dataService;
    }
    #endregion

    #region Methods
    protected override void OnAppearing()
    {
        base.OnAppearing();
        string userName = Preferences.Get("User", string.Empty);
        List<SavedUser> savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers",
            string.Empty)) ?? [];
        // The match ignores case by upper-casing both names, and First throws if no saved user
        // matches the stored name.
        SavedUser userToSelect = savedUsers.First(au => au.UserName.ToUpper() == userName.ToUpper());
        (this.ToolbarItems[0] as ToolbarItem)!.IconImageSource = userToSelect.ImagePath;
        (this.ToolbarItems[1] as MenuItem)!.Text = userName;
    }

    private void ToolbarItem_Clicked(object? sender, EventArgs? e)
    {
        this.OptionsPopup.IsOpen = true;
    }

    private async void Logout(object? sender, EventArgs? e)
    {
        // Only a confirmed "Yes" logs out; "No" leaves the page unchanged.
        bool logout = await Application.Current!.MainPage!.DisplayAlert("Confirm Logout",
            "are you sure you want to log out?", "Yes", "No");
        if (logout)
        {
            // Replacing the whole main page drops the current navigation stack, and the new shell
            // reuses the same data service.
            Application.Current!.MainPage = new AppShell(this.dataService);
        }
    }

    private async void ExitApp(object? sender, EventArgs? e)
    {
        // If there is no current application or main page, the fallback result of false keeps the
        // app open instead of throwing.
        bool exit = await (Application.Current?.MainPage?.DisplayAlert("Exit", "Do you really want to exit the app?",
            "Yes", "No") ?? Task.FromResult(false));
        if (exit)
        {
            Application.Current?.Quit();
        }
    }
    #endregion
}
