/*
 * Code-behind for a page that lists order checkoff rows in a grid, bound to the injected view
 * model. When the page appears, it fills the toolbar with the current user's image and name from
 * stored preferences. Grid events tint confirmed rows and highlight quantities. Taps are sent to
 * the view model, and filter typing is debounced before it reaches the view model. Toolbar actions
 * open an options popup, or log out or quit after a confirmation prompt.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Graphics;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class OrderPackingPage : ContentPage
{
    private readonly OrderPackingViewModel viewModel;
    private readonly IDataService dataService;
    /// <summary>
    /// Holds the pending debounce wait; each keystroke cancels and replaces it, so only the last
    /// edit within 500 ms is applied.
    /// </summary>
    private CancellationTokenSource? _filterCts;

    public OrderPackingPage(OrderPackingViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();

        this.viewModel = viewModel;

        BindingContext = this.viewModel;

        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        string user = Preferences.Get("User", string.Empty);

        // This expects SavedUsers to hold a JSON list with an entry whose name matches User.
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));

        // Upper-casing both sides makes the match ignore case.
        var currentUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        ToolbarItems[0].IconImageSource = currentUser.ImagePath;

        ToolbarItems[1].Text = user;
    }

    private void CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        if (e.Item is StockOrderCheckoffView item)
        {
            var flag = item.PackConfirmed;
            var quantity = item.Quantity;

            // Confirmed rows get a translucent green background on every cell. Separately, any
            // Quantity cell above 1 turns red, so a confirmed two-unit row shows both.
            if (flag == true)
            {
                e.BackgroundColor = Color.FromRgba(0, 200, 0, .3);
            }

            if (quantity > 1 && e.FieldName == "Quantity")
            {
                e.FontColor = Colors.Red;
            }
        }
    }

    private void OrderGrid_Tap(object sender, DataGridGestureEventArgs e)
    {
        if (e.Item is StockOrderCheckoffView item)
        {
            if (sender is DataGridView gridView)
            {
                // Only taps on the PackConfirmed and Description columns do anything.
                if (e.FieldName == "PackConfirmed")
                {
                    viewModel.HandleTap(gridView, item);
                }
                if (e.FieldName == "Description")
                {
                    viewModel.PeekDescription(item);
                }
            }
        }
    }

    private void OrderGrid_LoadMore(object sender, EventArgs e)
    {

    }

    private async void FilterTextEdit_TextChanged(object sender, EventArgs e)
    {
        // Cancel previous debounce
        _filterCts?.Cancel();
        _filterCts = new CancellationTokenSource();

        var token = _filterCts.Token;

        try
        {
            // A newer keystroke cancels this wait, which throws TaskCanceledException and drops
            // the stale text. For example, typing "ab" quickly discards the "a" wait and applies
            // only "ab".
            await Task.Delay(500, token); //wait 500ms

            if (token.IsCancellationRequested)
                return;

            if (sender is DevExpress.Maui.Editors.TextEdit textEdit)
                viewModel.ApplyFilter(textEdit.AutomationId, textEdit.Text);
        }
        catch (TaskCanceledException)
        {
            // ignore
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        //show options popup
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        var logout = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (logout)
        {
            // Replaces the whole root page with a fresh AppShell that uses the same data service.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        var exit = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (exit)
        {
            Application.Current.Quit();
        }
    }
}
