/*
 * Lists tower zone orders (zones starting with T) from the local table and lets the user claim one
 * through a server stored procedure. Up to five of the user's claims are shown as pick grids. Grid
 * rows come from a local SQL query that joins stock lines to their descriptions, while a tap
 * changes the matching StockOrderCheckoff record, found by Id. A claim, a pick and a completion
 * each save locally and then call InitializeAsync, which rebuilds every slot from the stored rows.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

/// <summary>
/// Tower order picking: claim an open tower zone order through the server, pick its lines in one
/// of five grids and complete it, as bulk order picking does for the bulk zone.
/// </summary>
public partial class TowerOrdersViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    private string User => Preferences.Get("User", string.Empty);
    /// <summary>
    /// The user's claims ordered by start time, up to five; the list index is the slot number that
    /// CompleteOrder receives.
    /// </summary>
    private List<ZoneCompleteCheckoff> Claims { get; set; } = new();
    private List<StockOrderCheckoff> StockOrders { get; set; } = new();
    private List<StockOrderCheckoffView> StockViews { get; set; } = new();

    /// <summary>
    /// The left join keeps lines that have no daily description, giving them a null Description;
    /// unpicked lines come first.
    /// </summary>
    private const string GetStockQuery = @"
            SELECT s.Id, s.SyncId, s.PoNumber, s.StoreId, s.SequenceId, s.Quantity, s.Linecode, s.PartNumber, s.Zone, d.Description, s.PickConfirmed
            FROM StockOrderCheckoffs s
            LEFT JOIN DailyStockOrders d ON d.PoNumber = s.PoNumber AND d.SequenceId = s.SequenceId
            WHERE s.Zone LIKE 'T%'
            ORDER BY s.PickConfirmed, s.Zone, s.StoreId, s.LineCode, s.PartNumber";

    /// <summary>
    /// Each item's Value is the order's Id; SelectedOrder holds that value once a choice is made,
    /// and ClaimOrder compares against it.
    /// </summary>
    [ObservableProperty] private ObservableCollection<ComboboxItem> availableOrders = new();
    [ObservableProperty] private object selectedOrder;
    [ObservableProperty] private ObservableCollection<bool> orderGridVisibility = [false, false, false, false, false];
    [ObservableProperty] private ObservableCollection<string> orderGridLabels = ["", "", "", "", ""];
    [ObservableProperty] private ObservableCollection<bool> orderComplete = [false, false, false, false, false];
    [ObservableProperty] private ObservableCollection<ObservableCollection<StockOrderCheckoffView>> orderGridData = [[], [], [], [], []];

    public TowerOrdersViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        var zoned = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(z => z.Zone != null && z.Zone.StartsWith("T"));
        AvailableOrders = new(zoned.Where(z => z.OrderStatus == "Incomplete").OrderBy(z => z.StoreId)
            .Select(z => new ComboboxItem { DisplayText = $"{z.StoreId} {z.Zone} ({z.TotalItems})", Value = z.Id }));
        // Claims are matched on a PickerId equal to the current user.
        Claims = zoned.Where(z => z.OrderStatus == "Claimed" && z.PickerId == User).OrderBy(z => z.StartTime).Take(5).ToList();
        StockOrders = await _dataService.GetLocalTableAsync<StockOrderCheckoff>();
        StockViews = await _dataService.RunLocalQueryAsync<StockOrderCheckoffView>(GetStockQuery);
        for (int i = 0; i < 5; i++)
        {
            var claim = i < Claims.Count ? Claims[i] : null;
            // Zones are matched by prefix, so a claim for zone T1 also takes a line in zone T1A
            // for the same store.
            var rows = claim is null ? [] : StockViews.Where(v => v.StoreId == claim.StoreId && v.Zone.StartsWith(claim.Zone)).ToList();
            OrderGridData[i] = new(rows);
            OrderGridVisibility[i] = claim is not null;
            OrderGridLabels[i] = claim is null ? "" : $"{claim.StoreId} - {claim.Zone}";
            // An empty grid counts as fully picked, so a claim with no lines can be completed.
            OrderComplete[i] = claim is not null && rows.All(r => r.PickConfirmed);
        }
        // Slot items were replaced in place, so the collection properties are raised again for the
        // bindings.
        OnPropertyChanged(nameof(OrderGridData));
        OnPropertyChanged(nameof(OrderGridVisibility));
        OnPropertyChanged(nameof(OrderGridLabels));
        OnPropertyChanged(nameof(OrderComplete));
    }

    /// <summary>
    /// The claim goes through the server first, so two tablets cannot claim the same order.
    /// </summary>
    [RelayCommand]
    private async Task ClaimOrder()
    {
        var order = (await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(z => Equals(z.Id, SelectedOrder))).FirstOrDefault();
        if (order is null)
            return;
        // The claim fields are set before the call because the order itself is sent as the
        // table-valued parameter.
        order.PickerId = User;
        order.StartTime = DateTime.Now.TimeOfDay;
        order.OrderStatus = "Claimed";
        var claims = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ZoneCompleteCheckoff>("app_claimZonedOrders", [
            new SqlParameter("@orders", new List<ZoneCompleteCheckoff> { order }.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.zoneCompleteCheckoff_Tvp" },
            new SqlParameter("@userId", DeviceManager.DeviceName)]);
        // The procedure returns the rows it claimed. An empty result means another device claimed
        // the order first, and the local record is then left as it was.
        if (!claims.Any())
            await Application.Current.Windows[0].Page.DisplayAlert("Order Claim Issue", "Order claim unsuccessful, already claimed.", "Ok");
        else
            await _dataService.UpdateLocalAsync(order);
        // Clearing the selection resets the dropdown; the rebuild then shows the new grid and
        // drops the order from the list.
        SelectedOrder = null;
        await InitializeAsync();
    }

    /// <summary>
    /// Picks or unpicks the tapped line and saves it for the sync push.
    /// </summary>
    public async void HandleRowTap(StockOrderCheckoffView stock)
    {
        var order = StockOrders.FirstOrDefault(s => s.Id == stock.Id);
        if (order is null)
            return;
        order.PickConfirmed = !order.PickConfirmed;
        // Unpicking sets PickedBy to an empty string and the time to null.
        order.PickedBy = order.PickConfirmed ? User : string.Empty;
        order.PickTime = order.PickConfirmed ? DateTime.Now.TimeOfDay : null;
        order.IsDirty = true;
        await _dataService.UpdateLocalAsync(order);
        _syncService.PushPendingChanges("");
        await InitializeAsync();
    }

    [RelayCommand]
    private async Task CompleteOrder(string slot)
    {
        // The slot string, for example "0" for the first grid, must parse, name an existing claim
        // and have every line picked. Completion here asks for no confirmation.
        if (!int.TryParse(slot, out int i) || i >= Claims.Count || !OrderComplete[i])
            return;
        var claim = Claims[i];
        claim.FinishTime = DateTime.Now.TimeOfDay;
        claim.OrderStatus = "Complete";
        claim.IsDirty = true;
        await _dataService.UpdateLocalAsync(claim);
        _syncService.PushPendingChanges("");
        // After the rebuild the completed claim no longer matches the Claimed filter, so the later
        // claims move up one slot.
        await InitializeAsync();
    }
}
