/*
 * Drives a picking screen for orders in the bulk zone ("BU"). InitializeAsync clears the five grid
 * slots, caches the stock checkoff rows and a joined view of them, builds the run picker and loads
 * the current user's claims. Choosing a run lists stores with incomplete orders. Checked stores
 * can be previewed, or claimed through a server stored procedure, and StartPicking then binds up
 * to five claimed orders into the grid slots. Row taps toggle pick confirmation, save it locally,
 * push pending changes and rebuild that slot. Unclaim and complete change the claim's status and
 * rebind every slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

public partial class BulkOrdersViewModel : ObservableObject, IViewModel
{
    /// <summary>
    /// _dataService reads and writes the local tables; _syncService pushes rows marked IsDirty to
    /// the server after each local change.
    /// </summary>
    private readonly IDataService _dataService;
    private readonly ISocketService _socketService;
    private readonly IDataSyncService _syncService;

    [ObservableProperty]
    ObservableCollection<string> runList;

    [ObservableProperty]
    string selectedRun;

    [ObservableProperty]
    bool storeCheckListVisible;

    [ObservableProperty]
    ObservableCollection<CheckListItem> availableStores;

    [ObservableProperty]
    string startText = "Start";

    [ObservableProperty]
    bool startButtonEnabled;

    /// <summary>
    /// The five slot collections are parallel: index i of OrderGridVisibility, OrderGridLabels,
    /// CommandParams, OrderGridData and OrderComplete all describe the same grid. ResetView and
    /// BindOrderGrids both loop over exactly these five indexes.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<bool> orderGridVisibility = [false, false, false, false, false];

    [ObservableProperty]
    ObservableCollection<string> orderGridLabels = ["", "", "", "", ""];

    /// <summary>
    /// Each entry is "zone|store", for example "BU|123", which UnclaimOrder and CompleteOrder split
    /// on '|'.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<string> commandParams = ["", "", "", "", ""];

    [ObservableProperty]
    ObservableCollection<ObservableCollection<StockOrderCheckoffView>> orderGridData =
    [
        [],[],[],[],[]
    ];

    [ObservableProperty]
    ObservableCollection<bool> orderComplete = [false, false, false, false, false];

    /// <summary>
    /// Raised by PreviewOrders with the number of selected stores, before the preview list is
    /// assigned.
    /// </summary>
    public event EventHandler<PreviewShowingEventArgs> PreviewShowing;

    [ObservableProperty]
    bool previewVisible;

    [ObservableProperty]
    ObservableCollection<DailyStockOrder> orderPreview;

    /// <summary>
    /// Copied as RequestQuantity into each overstock request that RequestOverstock creates.
    /// </summary>
    [ObservableProperty]
    int requestQuantity;

    [ObservableProperty]
    string selectText = "select all";

    [ObservableProperty]
    bool compactGridCheck;

    /// <summary>
    /// Raised first in StartPicking, before the checklist and preview are cleared.
    /// </summary>
    public event EventHandler PickStarted;


    /// <summary>
    /// Holds the current user's claimed BU rows and is refreshed by GetOrderClaims. UnclaimOrder
    /// and CompleteOrder search only this list.
    /// </summary>
    private List<ZoneCompleteCheckoff> OrderClaims { get; set; }

    /// <summary>
    /// Rows from GetStockQuery. BindOrderGrids and HandleRowTap filter them in memory, and
    /// CacheDailyOrders reloads them only when the list is null or empty, so pick flags set by taps
    /// are kept in memory.
    /// </summary>
    private List<StockOrderCheckoffView> StockViews { get; set; }

    /// <summary>
    /// Table rows that HandleRowTap finds by Id, edits and writes back.
    /// </summary>
    private List<StockOrderCheckoff> StockOrders { get; set; }

    /// <summary>
    /// Read once per instance and empty when unset. It filters claims and stamps PickedBy and
    /// overstock requests.
    /// </summary>
    private string User { get; } = Preferences.Get("User", string.Empty);

    /// <summary>
    /// The LEFT JOIN adds Description from the matching daily order by PoNumber and SequenceId, and
    /// keeps checkoffs that have no match. Only zones starting with "BU" are returned, with
    /// unconfirmed rows (false) sorted before confirmed ones.
    /// </summary>
    string GetStockQuery = @"
            SELECT 
                s.Id,
                s.SyncId,
                s.PoNumber,
                s.StoreId,
                s.Quantity,
                s.Linecode,
                s.PartNumber,
                s.Zone,
                d.Description,
                s.PickConfirmed
            FROM StockOrderCheckoffs s
            LEFT JOIN DailyStockOrders d ON d.PoNumber = s.PoNumber AND d.SequenceId = s.SequenceId
            WHERE s.Zone LIKE 'BU%'
            ORDER BY s.PickConfirmed, s.Zone, s.StoreId, s.LineCode, s.PartNumber
        ";


    public BulkOrdersViewModel(IDataService dataService, ISocketService socketService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _socketService = socketService;
        _syncService = syncService;
    }

    /// <summary>
    /// Initializes the view model by resetting the view, retrieving user preferences for compact view,
    /// caching daily orders, selector data, and order claims asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous initialization process.</returns>
    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Clears the grid slots first, so grids from an earlier visit are not shown while the
        // loads run.
        ResetView();

        // Returns control to the caller before the loads start.
        await Task.Yield();

        var compact = Preferences.Get("CompactView", false);
        this.CompactGridCheck = compact;

        // The caches must exist before anything filters StockViews. Claims load last because they
        // set the Start button.
        await CacheDailyOrders();

        await GetSelectorData();

        await GetOrderClaims();
    }

    /// <summary>
    /// Asynchronously displays a list of stores based on the selected run and updates the UI accordingly.
    /// </summary>
    [RelayCommand]
    private async Task ShowStores()
    {
        // With no run chosen, the current store list is left as it is.
        if (string.IsNullOrEmpty(SelectedRun)) return;

        List<ZoneCompleteCheckoff> incompleteOrders;

        // "All" is the entry that GetSelectorData appends to the run list; it drops the run
        // filter.
        if (SelectedRun == "All")
        {
            incompleteOrders = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(o => o.OrderStatus == "Incomplete" && o.Zone == "BU");
        }
        else
        {
            incompleteOrders = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(o => o.OrderStatus == "Incomplete" && o.Zone == "BU" && o.Run == SelectedRun);
        }

        // A store 123 with 14 items shows as "123 (14)". Value keeps the plain StoreId that
        // ClaimOrders matches against.
        this.AvailableStores = [.. incompleteOrders.Select(a => new CheckListItem() { DisplayText = $"{a.StoreId} ({a.TotalItems})", Value = a.StoreId })];
        // The checklist stays hidden when the run has no incomplete orders.
        this.StoreCheckListVisible = incompleteOrders.Count > 0;
    }

    /// <summary>
    /// Asynchronously starts the picking process by triggering the PickStarted event,
    /// removing the checkList, binding order grids, and displaying orders to pick. Also, clears preview info.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    [RelayCommand]
    private async Task StartPicking()
    {
        // The event fires before any state is cleared, so handlers still see the previous
        // selection.
        PickStarted?.Invoke(this, System.EventArgs.Empty);
        this.StoreCheckListVisible = false;
        this.SelectedRun = null;
        this.PreviewVisible = false;
        this.OrderPreview = null;

        // BindOrderGrids re-fetches claims itself, so orders just claimed by ClaimOrders appear.
        await BindOrderGrids();
    }

    /// <summary>
    /// Asynchronously previews orders for the selected stores by fetching daily stock orders,
    /// triggering a preview event, and updating the order preview list.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    [RelayCommand]
    private async Task PreviewOrders()
    {
        //  create list of selected store ids
        var selected = AvailableStores.Where(s => s.Checked).Select(s => s.Value.ToString().Substring(0, 3)).ToList();

        // Store values are cut to their first three characters above. The query below compares
        // them with characters 1 to 3 of daily-order store ids longer than three, so a checked
        // "123" matches a daily StoreId "0123". With nothing checked, the preview is left
        // unchanged.
        if (selected.Count == 0) return;

        //  get daily orders associated with those store ids
        var orders = await _dataService.GetLocalTableAsync<DailyStockOrder>(o => !string.IsNullOrEmpty(o.Zone) && o.Zone.StartsWith("BU") && selected.Contains(o.StoreId.Length > 3 ? o.StoreId.Substring(1, 3) : o.StoreId));

        // The count sent is the number of checked stores, not the number of orders found.
        this.PreviewShowing?.Invoke(this, new PreviewShowingEventArgs(selected.Count));

        //  set preview list and sort by store and sequence
        this.OrderPreview = new ObservableCollection<DailyStockOrder>(orders.OrderBy(o => o.StoreId).ThenBy(o => o.SequenceId));

        // The preview list is replaced either way, but shown only when at least one order matched.
        this.PreviewVisible = orders.Count > 0;
    }

    /// <summary>
    /// Marks the checked stores' incomplete BU rows as claimed by User and sends them as a
    /// table-valued parameter to app_claimZonedOrders. The procedure returns the rows it actually
    /// claimed; only those are saved locally before the store list and claims are refreshed. Unlike
    /// PreviewOrders, the full StoreId values are matched here.
    /// </summary>
    [RelayCommand]
    private async Task ClaimOrders()
    {
        //  create list of selected store ids
        var selected = AvailableStores.Where(s => s.Checked).Select(s => s.Value.ToString()).ToList();

        // With no checked stores, nothing is sent to the server.
        if (selected.Count == 0) return;

        //  get zoned orders associated with those store ids
        var zonedOrders = await _dataService
            .GetLocalTableAsync<ZoneCompleteCheckoff>(z => z.Zone == "BU" && z.OrderStatus == "Incomplete" && selected.Contains(z.StoreId));

        //  set order props
        foreach (var zonedOrder in zonedOrders)
        {
            // GetOrderClaims later matches PickerId against User, so these rows become this user's
            // claims.
            zonedOrder.PickerId = this.User;
            // Only the time of day is kept; BindOrderGrids orders its slots by this value.
            zonedOrder.StartTime = DateTime.Now.TimeOfDay;
            zonedOrder.OrderStatus = "Claimed";
        }

        // The device name, not User, is passed as @userId.
        var device = DeviceManager.DeviceName;

        //  run sp passing order list and device name to claim/update orders in server db
        SqlParameter[] parameters = [
            new SqlParameter("@orders", zonedOrders.ToDataTable()) {
                // A structured parameter with a TypeName is how SqlClient sends a table-valued
                // parameter, so the DataTable's columns must fit that server type.
                SqlDbType = System.Data.SqlDbType.Structured,
                TypeName = "dbo.zoneCompleteCheckoff_Tvp" },
            new SqlParameter("@userId", device)
        ];

        //  return claims from sp
        var serverClaims = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ZoneCompleteCheckoff>("app_claimZonedOrders", parameters);

        //  if # of serverClaims doesn't match # of zoned orders then some of the orders weren't claimed
        if (zonedOrders.Count != serverClaims.Count)
        {
            // The alert is awaited before the rejected rows are filtered out.
            await Application.Current.Windows[0].Page.DisplayAlert("Order Claim Issue", "Some orders were not claimed.", "Ok");

            //  update zoned orders by removing orders that weren't claimed
            var serverReqIds = serverClaims.Select(c => c.Id).ToHashSet();

            // If rows 10, 11 and 12 were sent and the server returned 10 and 12, row 11 is dropped
            // here and stays Incomplete locally.
            zonedOrders.RemoveAll(z => !serverReqIds.Contains(z.Id));
        }

        // If the server claimed nothing, no local write is made.
        if (zonedOrders.Any())
        {
            //  update local orders with claims
            await _dataService.UpdateLocalAsync<ZoneCompleteCheckoff>(zonedOrders);
        }

        // Refreshing the store list removes the stores just claimed, and GetOrderClaims updates
        // the Start button count.
        await this.ShowStores();

        await this.GetOrderClaims();
    }

    [RelayCommand]
    private async Task ClaimStartOrders()
    {
        // This counts every listed store whether checked or not, so it returns only when the list
        // is empty. ClaimOrders returns early when none are checked, and StartPicking still runs
        // and binds any existing claims.
        var selected = AvailableStores.Select(s => s.Checked).ToList();

        if (selected.Count == 0) return;

        await ClaimOrders();

        await StartPicking();
    }

    [RelayCommand]
    private async Task UnclaimOrder(string cp)
    {
        // cp comes from CommandParams; "BU|123" gives zone "BU" and store "123".
        var zone = cp.Split('|')[0];
        var store = cp.Split('|')[1];

        // Only the cached OrderClaims are searched, so a claim missing from that list is ignored.
        var claim = OrderClaims.FirstOrDefault(c => c.StoreId == store && c.Zone == zone);

        if (claim == null) return;

        // Choosing Cancel leaves the claim unchanged.
        var response = await Application.Current.MainPage.DisplayAlert("Release Order Claim", $"Release zone order for location {store}?", "Okay", "Cancel");

        if (response)
        {
            // Puts the row back to unclaimed. IsDirty marks it for the sync push below.
            claim.PickerId = "";
            claim.StartTime = null;
            claim.OrderStatus = "Incomplete";
            claim.IsDirty = true;

            //  update local orders with claims
            await _dataService.UpdateLocalAsync<ZoneCompleteCheckoff>(claim);

            //   push to server
            _syncService.PushPendingChanges("");

            // The rebind re-fetches claims, so the released order leaves its slot and the
            // remaining claims shift up.
            await BindOrderGrids();
        }
    }

    [RelayCommand]
    private async Task CompleteOrder(string cp)
    {
        // This uses the same "zone|store" parsing and claim lookup as UnclaimOrder, but asks for
        // no confirmation.
        var zone = cp.Split('|')[0];
        var store = cp.Split('|')[1];

        var claim = OrderClaims.FirstOrDefault(c => c.StoreId == store && c.Zone == zone);

        if (claim == null) return;

        claim.FinishTime = DateTime.Now.TimeOfDay;
        claim.OrderStatus = "Complete";
        claim.IsDirty = true;

        //  update local orders with claims
        await _dataService.UpdateLocalAsync<ZoneCompleteCheckoff>(claim);

        //   push to server
        _syncService.PushPendingChanges("");

        // Once the status is "Complete" the row no longer matches the claims query, so the rebind
        // frees its slot.
        await BindOrderGrids();
    }

    [RelayCommand]
    private void SelectAllStores()
    {
        // If every store is checked, all are unchecked; otherwise all are checked. For example,
        // with 2 of 3 checked, all three become checked and the text reads "unselect all". An
        // empty list counts as all checked.
        bool selected = AvailableStores.All(i => i.Checked);

        foreach (var item in AvailableStores)
        {
            item.Checked = !selected;
        }

        selected = AvailableStores.All(i => i.Checked);

        SelectText = selected ? "unselect all" : "select all";
    }

    /// <summary>
    /// Caches daily stock orders and order views asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous caching operation.</returns>
    private async Task CacheDailyOrders()
    {
        //  cache new checkout items if necessary
        if (StockOrders == null || !this.StockOrders.Any())
        {
            // Loads only when nothing is cached, so later InitializeAsync calls on the same
            // instance keep the in-memory edits.
            this.StockOrders = await _dataService.GetLocalTableAsync<StockOrderCheckoff>();
        }

        //  cache new checkout views if necessary
        if (StockViews == null || !this.StockViews.Any())
        {
            // The same rule applies to the joined view rows built by GetStockQuery.
            this.StockViews = await _dataService.RunLocalQueryAsync<StockOrderCheckoffView>(GetStockQuery);
        }
    }

    /// <summary>
    /// Asynchronously retrieves selector data and updates the RunList collection.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task GetSelectorData()
    {
        // Only BU rows with both a zone and a run are used to build the run list.
        var zoned = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(z => !string.IsNullOrEmpty(z.Zone) && !string.IsNullOrEmpty(z.Run) && z.Zone == "BU");

        // Runs sort numerically, so "2" comes before "10"; every Run must parse as an int or
        // int.Parse throws.
        var runList = zoned.Select(o => o.Run).Distinct().OrderBy(int.Parse).ToList();

        // "All" is added after the sort so it is always last.
        runList.Add("All");

        this.RunList = new ObservableCollection<string>(runList);
    }

    /// <summary>
    /// Retrieves order claims asynchronously and updates the order start button state.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation.</returns>
    private async Task GetOrderClaims()
    {
        // Only claims with status "Claimed", picked by this user, in zone "BU" are loaded.
        this.OrderClaims = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(z => z.OrderStatus == "Claimed" && z.PickerId == User && z.Zone == "BU");

        // Three claims give "Start (3)" and enable the button; zero claims give "Start" and
        // disable it.
        this.StartText = this.OrderClaims.Count == 0 ? "Start" : $"Start ({OrderClaims.Count})";
        this.StartButtonEnabled = this.OrderClaims.Count != 0;
    }

    /// <summary>
    /// Resets the view by clearing order grid visibility, labels, command parameters, and data.
    /// </summary>
    private void ResetView()
    {
        // Each slot is overwritten in place, so the collection instances bound to the page stay
        // the same.
        for (int x = 0; x < 5; x++)
        {
            this.OrderGridVisibility[x] = false;
            this.OrderGridLabels[x] = "";
            this.CommandParams[x] = "";
            this.OrderGridData[x] = [];
            this.OrderComplete[x] = false;
        }

        // Also raises a change for each property as a whole, so bindings that read the collections
        // by index re-read them.
        this.OnPropertyChanged(nameof(OrderGridVisibility));
        this.OnPropertyChanged(nameof(OrderGridLabels));
        this.OnPropertyChanged(nameof(CommandParams));
        this.OnPropertyChanged(nameof(OrderGridData));
        this.OnPropertyChanged(nameof(OrderComplete));
    }

    /// <summary>
    /// Rebuilds all five slots from fresh claims. Stale slots are cleared first, so a slot whose
    /// claim is gone shows nothing.
    /// </summary>
    private async Task BindOrderGrids()
    {
        await this.GetOrderClaims();

        for (int x = 0; x < 5; x++)
        {
            this.OrderGridVisibility[x] = false;
            this.OrderGridLabels[x] = "";
            this.CommandParams[x] = "";
            this.OrderGridData[x] = [];
            this.OrderComplete[x] = false;
        }

        // Claims fill the slots in order of StartTime, and a null StartTime sorts first. With six
        // claims, the latest-started one is not shown until a slot frees up.
        var assignedZones = this.OrderClaims.OrderBy(c => c.StartTime).Take(5).ToList();

        if (assignedZones.Any())
        {
            foreach (var (z, i) in assignedZones.Select((item, i) => (item, i)))
            {
                // The zone is matched as a prefix, so claim zone "BU" takes view rows in "BU1",
                // "BU2" and so on. Unconfirmed lines come first.
                var orders = StockViews.Where(sv => sv.StoreId == z.StoreId && sv.Zone.StartsWith(z.Zone)).OrderBy(sv => sv.PickConfirmed).ThenBy(sv => sv.Zone).ThenBy(sv => sv.Linecode).ThenBy(sv => sv.PartNumber).ToList();

                // All returns true for an empty list, so an order with no matching rows shows as
                // complete.
                var complete = orders.All(d => d.PickConfirmed);

                this.OrderGridVisibility[i] = true;
                this.OrderGridLabels[i] = $"{z.Zone} - {z.StoreId}";
                // The Unclaim and Complete commands for this grid read this value.
                this.CommandParams[i] = $"{z.Zone}|{z.StoreId}";
                this.OrderGridData[i] = new ObservableCollection<StockOrderCheckoffView>(orders);
                this.OrderComplete[i] = complete;
            }
        }

        OnPropertyChanged(nameof(this.OrderGridVisibility));
        OnPropertyChanged(nameof(this.OrderGridLabels));
        OnPropertyChanged(nameof(this.CommandParams));
        OnPropertyChanged(nameof(this.OrderGridData));
        OnPropertyChanged(nameof(this.OrderComplete));
    }

    /// <summary>
    /// The grid's AutomationId holds its slot index; if it is not an integer, the tap does nothing.
    /// </summary>
    public async void HandleRowTap(DataGridView grid, StockOrderCheckoffView stock)
    {
        //  get the grid #
        if (int.TryParse(grid.AutomationId, out var gridNum))
        {
            var id = stock.Id;
            var po = stock.PoNumber;
            var store = stock.StoreId;
            // The first two characters of a zone such as "BU3" give "BU", the claim zone used to
            // refilter the slot below.
            var zone = stock.Zone.Substring(0, 2);

            //  get checkout
            var order = StockOrders.FirstOrDefault(s => s.Id == id);
            // Only rows found in the cached StockOrders can be toggled.
            if (order != null)
            {
                //  set props
                var picked = !order.PickConfirmed;
                // Each tap flips the flag. Unconfirming clears PickedBy and sets PickTime to null.
                order.PickConfirmed = picked;
                order.PickedBy = picked ? User : string.Empty;
                order.PickTime = picked ? DateTime.Now.TimeOfDay : new TimeSpan?();
                order.IsDirty = true;

                //  update local db
                await _dataService.UpdateLocalAsync<StockOrderCheckoff>(order);

                //  push to server
                _syncService.PushPendingChanges("");

                //  update stockviews
                stock.PickConfirmed = picked;

                // The grid collections are built from StockViews items, so setting
                // stock.PickConfirmed above also changed the row seen here. The slot is rebuilt on
                // the UI thread with the same sort, which moves the tapped row past the
                // unconfirmed ones.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var orders = StockViews.Where(sv => sv.StoreId == store && sv.Zone.StartsWith(zone)).OrderBy(sv => sv.PickConfirmed).ThenBy(sv => sv.Zone).ThenBy(sv => sv.Linecode).ThenBy(sv => sv.PartNumber).ToList();

                    var complete = orders.All(d => d.PickConfirmed);

                    OrderGridData[gridNum] = new ObservableCollection<StockOrderCheckoffView>(orders);

                    OrderComplete[gridNum] = complete;

                    OnPropertyChanged(nameof(OrderGridData));
                    OnPropertyChanged(nameof(OrderComplete));
                });
            }
        }
    }

    /// <summary>
    /// gridIndex selects the slot and itemId the view row; First throws if that slot has no row
    /// with the Id.
    /// </summary>
    public async void RequestOverstock(int gridIndex, int itemId)
    {
        //  get stock view
        var stock = OrderGridData[gridIndex].First(i => i.Id == itemId);

        if (stock != null)
        {
            //  check if request exists
            var req = (await _dataService.GetLocalTableAsync<OverstockRequest>())
                .FirstOrDefault(r => r.Employee == User && r.Store == stock.StoreId && r.DateRequested.Date == DateTime.Today.Date && r.LineCode == stock.Linecode && r.Part == stock.PartNumber);

            // A request counts as a duplicate for the same employee, store, line code and part on
            // today's date; the whole local table is loaded and filtered in memory.
            if (req != null)
            {
                await Toast.Make("Request has already been submitted today", duration: CommunityToolkit.Maui.Core.ToastDuration.Short).Show();

                return;
            }

            //  create request
            OverstockRequest request = new()
            {
                Employee = User,
                Store = stock.StoreId,
                LineCode = stock.Linecode,
                Part = stock.PartNumber,
                Quantity = stock.Quantity,
                RequestQuantity = RequestQuantity,
                DateRequested = DateTime.Now,
                IsDirty = true
            };

            // The single request is wrapped in a list so it can be converted to a DataTable, the
            // same way the claim list is.
            List<OverstockRequest> requestList = new()
            {
                request
            };

            //  update db to get req id
            SqlParameter[] parameters = [
                new SqlParameter("@overstock", requestList.ToDataTable()),
                new SqlParameter("@userId", DeviceManager.DeviceName)
            ];

            //  send to server
            var serverReqs = await SqlDataProvider.RunUpdateProcedureAsync_Prod<OverstockRequest>("app_insertOverstockRequest", parameters);

            // When the procedure returns no rows, nothing is saved locally.
            if (!serverReqs.Any())
            {
                await Application.Current.MainPage.DisplayAlert("Error", "Request could not be processed, please try again.", "okay");

                return;
            }

            //  get request from updated list
            var update = serverReqs.First();

            //  update request
            request.ReqId = update.ReqId;

            //  save to local
            await _dataService.InsertLocalAsync<OverstockRequest>(request);

            //  push to server

            _syncService.PushPendingChanges("");

            //  display toast

            await Toast.Make("Request has been submitted.", duration: CommunityToolkit.Maui.Core.ToastDuration.Short).Show();
        }
    }

    /// <summary>
    /// Saves the compact-grid choice to preferences, where InitializeAsync reads it on the next
    /// visit.
    /// </summary>
    partial void OnCompactGridCheckChanged(bool oldValue, bool newValue)
    {
        Preferences.Set("CompactView", newValue);
    }
}
