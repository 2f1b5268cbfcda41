/*
 * Code-behind for a page that lists paint stock orders in a DevExpress data grid, bound to a view
 * model supplied through the constructor. Each time the page appears, it fills the toolbar with
 * the current user's image and name from stored preferences and adjusts navigation when the
 * side-nav preference is set. Taps on the Picked column and long presses on any row are passed,
 * with the grid, to the view model, and picked rows are tinted green. The toolbar handlers open an
 * options popup, confirm a logout that replaces the main page with a fresh shell, or quit the app.
 */
using DevExpress.Maui.Editors;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class PaintOrdersPage : ContentPage
{
    private readonly IDataService dataService;

    private readonly PaintOrdersViewModel viewModel;
    public PaintOrdersPage(PaintOrdersViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel= viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        string user = Microsoft.Maui.Storage.Preferences.Get("User", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Microsoft.Maui.Storage.Preferences.Get("SavedUsers", string.Empty));
        // The stored user name is matched against the saved list case-insensitively by
        // upper-casing both sides, and First throws if no entry matches.
        var thisUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = thisUser.ImagePath;

        ((MenuItem)ToolbarItems[1]).Text = user;
        PageManager.FormatPageNavigation(this);
        
        // Only in side navigation does the page scroll the flyout to its top, close it if it is
        // open and show a back button.
        if (PageManager.GetPreference() == "Side Nav")
        {
            var shell = Microsoft.Maui.Controls.Application.Current?.Windows[0].Page as AppShell;
            shell?.FlyoutScrollView?.ScrollTo(0, 0, false);
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }

            Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsVisible = true });
        }
    }

    private void PaintGrid_CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        var row = e.Item as PaintStockOrderView;
        if (row is not null && row.Picked)
        {
            e.BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0.0, 200.0, 0.0, 0.3);
        }
    }

    private void PaintGrid_Tap(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        var row = e.Item as PaintStockOrderView;
        // Taps outside the Picked column are ignored.
        if (row is not null && e.FieldName == "Picked")
        {
            var grid = sender as DevExpress.Maui.DataGrid.DataGridView;
            if (grid is not null)
            {
                viewModel.HandleRowTapped(grid, row);
            }
        }
    }

    private void PaintGrid_LongPress(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        var row = e.Item as PaintStockOrderView;
        if (row is not null)
        {
            var grid = sender as DevExpress.Maui.DataGrid.DataGridView;
            if (grid is not null)
            {
                viewModel.HandleLongPress(grid, row);
            }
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
            // A new shell replaces the whole page hierarchy, discarding the current navigation
            // stack.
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
