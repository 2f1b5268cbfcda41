/*
 * Code-behind for a page whose DevExpress grid shows stock order check-off rows bound to
 * ExpressOrdersViewModel. When the page appears, the current user is looked up in the saved users
 * in Preferences to set the toolbar icon and name. Grid gestures hand rows to the view model,
 * either directly or through a quantity popup, and the toolbar handlers open options, log out or
 * quit.
 */
using System.Text.Json;
using PortalApp.ViewModels;
using PortalApp.Behaviors;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Views;

public partial class ExpressOrdersPage : ContentPage
{
    private readonly ExpressOrdersViewModel viewModel;
    private readonly IDataService dataService;

    public ExpressOrdersPage(ExpressOrdersViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        var user = Preferences.Get("User", string.Empty);
        var jsonUsers = Preferences.Get("SavedUsers", string.Empty);
        var users = JsonSerializer.Deserialize<List<SavedUser>>(jsonUsers);
        // Upper-casing both sides makes the user name match case-insensitive.
        var myUser = users!.First(au => au.UserName.ToUpper() == user.ToUpper());
        ((MenuItem)this.ToolbarItems[0]).IconImageSource = myUser.ImagePath;
        ((MenuItem)this.ToolbarItems[1]).Text = user;
    }

    private void CustomCellAppearance(object? sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        if (e.Item is StockOrderCheckoffView item)
        {
            var confirmed = item.PickConfirmed;
            var qty = item.Quantity;
            // Confirmed rows tint every cell's background, not just one column.
            if (confirmed)
            {
                e.BackgroundColor = Color.FromRgba(0.0, 200.0, 0.0, 0.3);
            }
            // Only the Quantity cell turns red, and only when more than one unit is ordered.
            if (qty > 1 && e.FieldName == "Quantity")
            {
                e.FontColor = Colors.Red;
            }
        }
    }

    private void OrderGrid_Tap(object? sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        var item = e.Item as StockOrderCheckoffView;
        // Taps on any other column are ignored, so only the PickConfirmed cell reaches the view
        // model.
        if (item != null && e.FieldName == nameof(item.PickConfirmed))
        {
            viewModel.HandleTap(item);
        }
    }

    private void OrderGrid_LongPress(object? sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        var item = e.Item as StockOrderCheckoffView;
        if (item != null)
        {
            var qty = item.Quantity;
            // The editor starts at the ordered quantity and cannot go above it, so a row of 3
            // offers at most 3.
            NumberEdit.MaxValue = qty;
            NumberEdit.Value = qty;
            // The row's SyncId travels as text and is parsed back to a Guid in
            // RequestButton_Clicked. If parsing fails, the popup stays open.
            RequestButton.CommandParameter = $"{item.SyncId}";
            MyPopup.IsOpen = true;
        }
    }

    private void RequestButton_Clicked(object? sender, EventArgs e)
    {
        if (sender is DevExpress.Maui.Core.DXButton button && Guid.TryParse(button.CommandParameter.ToString(), out Guid syncId))
        {
            viewModel.RequestOverstock(syncId);
            MyPopup.IsOpen = false;
        }
    }

    private void ToolbarItem_Clicked(object? sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object? sender, EventArgs e)
    {
        bool answer = await Application.Current!.MainPage!.DisplayAlert("Confirm Logout",
                                                                    "are you sure you want to log out?",
                                                                            "Yes", "No");
        if (answer)
        {
            // A new AppShell replaces the whole page stack, which leaves the current user's pages
            // behind.
            Application.Current!.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object? sender, EventArgs e)
    {
        bool answer = await Application.Current!.MainPage!.DisplayAlert("Exit", 
                                                        "Do you really want to exit the app?", 
                                                        "Yes", "No");
        if (answer)
        {
            Application.Current.Quit();
        }
    }
}
