/*
 * Code-behind for the bulk orders page. It binds the view model, refreshes the toolbar user name
 * and navigation style on every appearance, and turns grid gestures into view model calls. The
 * view model's PreviewShowing event sets the preview visibility here. A tap on the Picked cell
 * toggles the line, and a long press requests overstock using the grid's slot. The options popup
 * holds logout and exit, each confirmed before acting.
 */
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class BulkOrdersPage : ContentPage
{
    private readonly IDataService dataService;

    public BulkOrdersPage(BulkOrdersViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Subscribed once for the page's lifetime and not removed here.
        viewModel.PreviewShowing += OnPreviewShowing;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Read on every appearance, so a change of user shows without rebuilding the page.
        ToolbarItems[1].Text = Preferences.Get("User", string.Empty);
        PageManager.FormatPageNavigation(this);
    }

    // A preview that is about to show is made visible.
    private void OnPreviewShowing(object sender, PortalApp.Models.PreviewShowingEventArgs e) =>
        ((BulkOrdersViewModel)BindingContext).PreviewVisible = e.StoreCount > 0;

    // Tapping the Picked cell picks or unpicks the line.
    private void OrderGrid_Tap(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        if (e.Item is PortalApp.Models.StockOrderCheckoffView item && e.FieldName == "PickConfirmed" && sender is DevExpress.Maui.DataGrid.DataGridView grid)
            ((BulkOrdersViewModel)BindingContext).HandleRowTap(grid, item);
    }

    // A long press asks for overstock of the line.
    private void OrderGrid_LongPress(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        // Each grid's AutomationId must hold its slot number, for example "2"; a grid whose id
        // does not parse is ignored.
        if (e.Item is PortalApp.Models.StockOrderCheckoffView item && sender is DevExpress.Maui.DataGrid.DataGridView grid && int.TryParse(grid.AutomationId, out int slot))
            ((BulkOrdersViewModel)BindingContext).RequestOverstock(slot, item.Id);
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
            Application.Current.MainPage = new AppShell(dataService);
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
            Application.Current.Quit();
    }
}
