/*
 * Shows up to five open paint orders as pick grids built from local tables. Each pick, completion
 * and request is written locally before the sync service is asked to push. InitializeAsync is the
 * single rebuild step: every tap, completion and pull-to-refresh ends by calling it, so the grid
 * order, the Complete buttons and the slots follow the saved rows. Grid rows are view copies, so a
 * tap finds the stored line by Id in Lines and changes that line. A long press stores the row in
 * SelectedRow, which the rush and overstock requests then read.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

/// <summary>
/// Paint zone picking: today's open paint orders, one grid per store order (up to five), a tap
/// on the Picked cell picks a line, Complete closes the order once every line is picked, and a
/// long press offers a rush or overstock request for the line.
/// </summary>
public partial class PaintOrdersViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    private string User => Preferences.Get("User", string.Empty);
    /// <summary>
    /// Open orders, sorted by store and capped at five; the list index is the grid slot number that
    /// CompleteOrder receives.
    /// </summary>
    private List<PaintOrderCheckoff> Orders { get; set; } = new();
    /// <summary>
    /// Every stored paint line, kept so a tapped view row can be matched back to the record that is
    /// saved.
    /// </summary>
    private List<PaintStockOrder> Lines { get; set; } = new();
    private PaintStockOrderView SelectedRow { get; set; }

    [ObservableProperty] private ObservableCollection<CheckListItem> paintStores = new();
    [ObservableProperty] private string selectedStoresText;
    [ObservableProperty] private bool storeCheckListVisible;
    [ObservableProperty] private bool paintDropdownOpen;
    [ObservableProperty] private bool isRefreshing;
    [ObservableProperty] private bool contextMenuOpen;
    /// <summary>
    /// Per-slot flags indexed 0 to 4, changed item by item by InitializeAsync rather than replaced.
    /// </summary>
    [ObservableProperty] private ObservableCollection<bool> orderGridVisible = [false, false, false, false, false];
    [ObservableProperty] private ObservableCollection<bool> completeButtonEnabled = [false, false, false, false, false];
    [ObservableProperty] private ObservableCollection<PaintStockOrderView> orderData1 = new();
    [ObservableProperty] private ObservableCollection<PaintStockOrderView> orderData2 = new();
    [ObservableProperty] private ObservableCollection<PaintStockOrderView> orderData3 = new();
    [ObservableProperty] private ObservableCollection<PaintStockOrderView> orderData4 = new();
    [ObservableProperty] private ObservableCollection<PaintStockOrderView> orderData5 = new();

    public PaintOrdersViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Completed orders are excluded here, so a completed order leaves the screen on the next
        // rebuild and the later orders move up one slot; a sixth open order, if there is one, then
        // fills the last slot.
        Orders = (await _dataService.GetLocalTableAsync<PaintOrderCheckoff>(o => o.OrderStatus != "Complete"))
            .OrderBy(o => o.StoreId).Take(5).ToList();
        Lines = await _dataService.GetLocalTableAsync<PaintStockOrder>();
        // Grouping before ToDictionary keeps the first description when several daily rows share a
        // PO and sequence, where a plain ToDictionary would throw on the duplicate key.
        var descriptions = (await _dataService.GetLocalTableAsync<DailyPaintOrder>())
            .GroupBy(d => (d.PoNumber, d.SequenceId)).ToDictionary(g => g.Key, g => g.First().Description);

        PaintStores = new(Orders.Select(o => new CheckListItem { DisplayText = $"{o.StoreId} ({o.TotalItems})", Value = o.PoNumber, Checked = true }));
        StoreCheckListVisible = Orders.Any();
        SelectedStoresText = Orders.Any() ? "Stores: " + string.Join(", ", Orders.Select(o => o.StoreId)) : "No paint orders";

        var grids = new List<ObservableCollection<PaintStockOrderView>>();
        for (int i = 0; i < 5; i++)
        {
            // Slots past the order count get no PO and are hidden below.
            var po = i < Orders.Count ? Orders[i].PoNumber : null;
            // Unpicked lines (false) sort before picked ones and then by sequence, so a line drops
            // to the bottom of its grid once it is picked.
            var rows = Lines.Where(l => l.PoNumber == po).OrderBy(l => l.PickConfirmed).ThenBy(l => l.SequenceId)
                .Select(l => new PaintStockOrderView { Id = l.Id, PoNumber = l.PoNumber, StoreId = l.StoreId, Qty = l.Quantity, LineCode = l.Linecode,
                    PartNumber = l.PartNumber, Picked = l.PickConfirmed, Description = descriptions.GetValueOrDefault((l.PoNumber, l.SequenceId)) });
            grids.Add(new(rows));
            OrderGridVisible[i] = po is not null;
            // All is true for an empty grid, so an order with no lines can be completed at once;
            // an order with three lines and two picked stays disabled until the third line is
            // tapped.
            CompleteButtonEnabled[i] = po is not null && grids[i].All(r => r.Picked);
        }
        (OrderData1, OrderData2, OrderData3, OrderData4, OrderData5) = (grids[0], grids[1], grids[2], grids[3], grids[4]);
        // The flag collections were edited item by item, so the whole properties are raised again
        // to make the bindings re-read them.
        OnPropertyChanged(nameof(OrderGridVisible));
        OnPropertyChanged(nameof(CompleteButtonEnabled));
    }

    [RelayCommand]
    private async Task Refresh()
    {
        await InitializeAsync();
        // Clears the pull-to-refresh spinner only after the reload has finished.
        IsRefreshing = false;
    }

    /// <summary>
    /// Picks or unpicks the tapped line and saves it for the sync push.
    /// </summary>
    public async void HandleRowTapped(object grid, PaintStockOrderView row)
    {
        var line = Lines.FirstOrDefault(l => l.Id == row.Id);
        if (line is null)
            return;
        // A second tap on the same cell undoes the pick and clears who picked it and when.
        line.PickConfirmed = !line.PickConfirmed;
        line.PickedBy = line.PickConfirmed ? User : null;
        line.PickTime = line.PickConfirmed ? DateTime.Now.TimeOfDay : null;
        line.IsDirty = true;
        await _dataService.UpdateLocalAsync(line, true);
        _syncService.PushPendingChanges();
        // The rebuild moves the row to its sorted place and recalculates the Complete button for
        // its order.
        await InitializeAsync();
    }

    public void HandleLongPress(object grid, PaintStockOrderView row) => OpenContextMenu(row);

    [RelayCommand]
    private void OpenContextMenu(PaintStockOrderView row)
    {
        SelectedRow = row;
        // A null row closes the menu instead of opening it.
        ContextMenuOpen = row is not null;
    }

    [RelayCommand]
    private async Task CompleteOrder(string slot)
    {
        // The slot string comes from the command parameter, for example "2" for the third grid; a
        // slot that does not parse, is out of range or is not yet enabled does nothing.
        if (!int.TryParse(slot, out int i) || i >= Orders.Count || !CompleteButtonEnabled[i])
            return;
        var order = Orders[i];
        if (!await Application.Current.Windows[0].Page.DisplayAlert("Confirm Completion", $"Complete paint order with PO# {order.PoNumber}?", "Okay", "Cancel"))
            return;
        order.PickerId = User;
        order.FinishTime = DateTime.Now.TimeOfDay;
        order.OrderStatus = "Complete";
        order.IsDirty = true;
        await _dataService.UpdateLocalAsync(order, true);
        _syncService.PushPendingChanges();
        await InitializeAsync();
    }

    [RelayCommand]
    private async Task RequestRush()
    {
        // The menu closes even when no row is selected.
        ContextMenuOpen = false;
        if (SelectedRow is null)
            return;
        await _dataService.InsertLocalAsync(new TowerOrderRequest { StoreId = SelectedRow.StoreId, PoNumber = SelectedRow.PoNumber, Zone = SelectedRow.Zone,
            LineCode = SelectedRow.LineCode, Part = SelectedRow.PartNumber, Quantity = SelectedRow.Qty, RequestDateTime = DateTime.Now, IsDirty = true });
        _syncService.PushPendingChanges();
        await Toast.Make("Rush request has been submitted.").Show();
    }

    [RelayCommand]
    private async Task RequestOverstock()
    {
        ContextMenuOpen = false;
        if (SelectedRow is null)
            return;
        await _dataService.InsertLocalAsync(new OverstockRequest { Employee = User, Store = SelectedRow.StoreId, LineCode = SelectedRow.LineCode,
            Part = SelectedRow.PartNumber, Quantity = SelectedRow.Qty, DateRequested = DateTime.Now, IsDirty = true });
        _syncService.PushPendingChanges();
        await Toast.Make("Request has been submitted.").Show();
    }
}
