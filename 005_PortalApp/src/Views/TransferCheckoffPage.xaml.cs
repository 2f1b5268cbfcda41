/*
 * Backs a page that lists internal transfers in a DevExpress data grid bound to
 * TransferCheckoffViewModel. Each time the page appears, the toolbar shows the current user's
 * saved image and name. Completed transfers get a tinted background, and tapped rows are passed to
 * the view model. Toolbar actions open an options popup, log out by installing a new AppShell, or
 * quit the app, each after a confirmation.
 */
using DevExpress.Maui.Editors;
using PortalApp.Behaviors;
using PortalApp.Interfaces;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class TransferCheckoffPage : ContentPage
{
    private readonly TransferCheckoffViewModel viewModel;
    /// <summary>
    /// Kept only to build the new AppShell on logout.
    /// </summary>
    private readonly IDataService dataService;

    public TransferCheckoffPage(TransferCheckoffViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();

        this.viewModel = viewModel;
        BindingContext = viewModel;

        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var user = Preferences.Get("User", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<Models.SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // The name match ignores case through ToUpper, and First requires a saved user with that
        // name to exist.
        var su = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        ((MenuItem)ToolbarItems[0]).IconImageSource = su.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = user;
    }

    private void CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        if (e.Item is Models.InternalTransfer transfer && transfer.Completed)
        {
            // Only completed transfers get this translucent tint; other rows keep the grid's
            // default look.
            e.BackgroundColor = Color.FromRgba(0d, 200d, 0d, .3);
        }
    }

    private void TransfersGrid_Tap(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        // Taps that do not land on an InternalTransfer are ignored.
        if (e.Item is Models.InternalTransfer transfer)
        {
            viewModel.HandleRowTap(transfer);
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // Swapping MainPage for a fresh AppShell drops the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    
    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
        {
            Application.Current.Quit();
        }
    }
}
