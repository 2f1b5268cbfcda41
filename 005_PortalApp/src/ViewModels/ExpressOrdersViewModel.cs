/*
 * Backs a screen that lists express-zone stock picks. It loads the store-level zone completion
 * records and the per-item stock checkoffs from the local database, and fills a grid collection
 * with joined view rows. InitializeAsync and Refresh both load zone records first, then stock
 * records. HandleTap and RequestOverstock search the in-memory lists those loads fill, so a load
 * must run before either is used. A tap toggles one item's pick, updates the store's zone record,
 * pushes dirty records and reloads everything. An overstock request is deduplicated per user,
 * store, part and day, then inserted, synced and sent over the socket service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using Debug = System.Diagnostics.Debug;

namespace PortalApp.ViewModels;

public partial class ExpressOrdersViewModel : ObservableObject, IViewModel 
{
    readonly IDataService _dataService;
    readonly ISocketService _socketService;
    readonly IDataSyncService _syncService;
    
    //SourceGenerator
    #region IViewModelProperties
    [ObservableProperty] private ObservableCollection<StockOrderCheckoffView> orderGridData;
    [ObservableProperty] private int requestQuantity;
    
    #endregion

    
    //Model Properties 
    #region ModelProperties
    List<ZoneCompleteCheckoff> ZoneCheckoffs { get; set; }
    
    List<StockOrderCheckoff> StockCheckoffs { get; set; }
    
    /// <summary>
    /// Read once when the view model is built, with an empty string if no "User" preference exists,
    /// so a later change of user is not picked up by this instance.
    /// </summary>
    string User { get; } = Preferences.Default.Get("User", string.Empty);
    #endregion
    
    /// <summary>
    /// The LEFT JOIN adds Description from the daily order and keeps checkoffs that have no
    /// matching order, whose Description is then null. The LIKE 'EX%' filter uses the same prefix
    /// as GetStockCheckoffs, and sorting by PickConfirmed first groups confirmed and unconfirmed
    /// rows.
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
            WHERE s.Zone LIKE 'EX%'
            ORDER BY s.PickConfirmed, s.Zone, s.StoreId, s.LineCode, s.PartNumber
        ";
    
    #region SourceGeneratorProperties
    
    [ObservableProperty]
    private bool isRefreshing;

    #endregion
    
    #region IVM Methods

    /// <summary>
    /// Constructor to handle Dependency Injection
    /// </summary>
    /// <param name="dataService"> DataService Singleton</param>
    public ExpressOrdersViewModel(IDataService dataService, ISocketService socketService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _socketService = socketService;
        _syncService = syncService;
    }

    /// <summary>
    /// Primary asynchronous initialization method for this ViewModel
    /// </summary>
    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Yields so the caller gets control back before the database loads begin.
        await Task.Yield();
        
        await GetOrderCheckoffs();
        
        await GetStockCheckoffs();
        
    }

    #endregion

    #region IVM SourceGenerators

    [RelayCommand]
    private async Task Refresh()
    {
        // Drives the pull-to-refresh indicator and is cleared only after both loads finish.
        IsRefreshing = true;

        await GetOrderCheckoffs();

        await GetStockCheckoffs();
        
        IsRefreshing = false;
    }

    #endregion

    #region PrivateMethods

    /// <summary>
    /// Load the express zone's ZoneCompleteCheckoffs from the local database.
    /// </summary>
    private async Task GetOrderCheckoffs()
    {
        // Matches Zone exactly "EX", unlike the stock load, which matches any zone starting with
        // "EX".
        var zoneCompleteCheckoffs = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(o => o.Zone == "EX");
        
        ZoneCheckoffs = zoneCompleteCheckoffs;
    }

    /// <summary>
    /// Load the express StockOrderCheckoffs from the local database and populate OrderGridData
    /// with their view rows.
    /// </summary>
    /// <returns></returns>
    private async Task GetStockCheckoffs()
    {
        List<StockOrderCheckoffView> resultSet;
        
        // Empty or null zones are excluded before StartsWith is called on them.
        var checkoffs = await _dataService.GetLocalTableAsync<StockOrderCheckoff>(o => !string.IsNullOrEmpty(o.Zone) && o.Zone.StartsWith("EX"));

        StockCheckoffs = checkoffs;

        // With no express checkoffs, the grid is cleared and the joined query is skipped.
        if (StockCheckoffs.Count == 0)
        {
            OrderGridData = new ObservableCollection<StockOrderCheckoffView>();
            return;
        }
        
        // Grid rows come from the SQL query rather than from StockCheckoffs, so they carry the
        // joined Description.
        resultSet = await _dataService.RunLocalQueryAsync<StockOrderCheckoffView>(GetStockQuery);

        OrderGridData = new ObservableCollection<StockOrderCheckoffView>(resultSet);
        
    }

    #endregion
    
    /// <summary>
    /// Handle tap on an order in the ordersGrid.  Toggle the PickConfirmed status of the associated StockOrderCheckoff
    /// and update the store's ZoneCompleteCheckoff accordingly.
    /// </summary>
    /// <param name="orderView"></param>
    public async void HandleTap(StockOrderCheckoffView orderView)
    {
        // A tapped row is tied to its checkoff by SyncId; if none matches, the tap does nothing.
        var checkoff = StockCheckoffs.FirstOrDefault(c => c.SyncId == orderView.SyncId);
            
        if (checkoff != null)
        {
            //Update Database 
            bool checkValue = !checkoff.PickConfirmed;

            // Only assign PickedBy if PickState is checked (Completed) 
            checkoff.PickConfirmed = checkValue;
            // Unchecking clears PickedBy to an empty string and PickTime to null, and PickTime
            // keeps only the time of day.
            checkoff.PickedBy = checkValue ? User : "";
            checkoff.PickTime = checkValue ? DateTime.Now.TimeOfDay : null;
            checkoff.IsDirty = true;
            await _dataService.UpdateLocalAsync(checkoff);
            
            //Check if all the picks for this store are complete. In that case mark the zonecompleteCheckoff as completed.
            bool checkStoreComplete = StockCheckoffs.Where(s => s.StoreId == checkoff.StoreId).All(s => s.PickConfirmed);

            // checkStoreComplete was computed after the toggle, so it counts this tap. For
            // example, a store with three picks and two confirmed becomes Complete when the third
            // is tapped, and goes back to Claimed if any one is unchecked.
            if (ZoneCheckoffs.FirstOrDefault(z => z.StoreId == checkoff.StoreId) is { } zoneCheckoff)
            {
                if (checkValue)
                {
                    // PickerId and StartTime are set only by the store's first confirmation. Later
                    // taps and unchecking leave them as they are.
                    if (zoneCheckoff.StartTime == null)
                    {
                        zoneCheckoff.PickerId = User;
                        zoneCheckoff.StartTime = DateTime.Now.TimeOfDay; //Choose not to override start time background service if store complete later.
                    }
                }
                
                if (checkStoreComplete)
                {
                    // FinishTime is overwritten each time the store becomes complete and is not
                    // cleared when it drops back to Claimed.
                    zoneCheckoff.FinishTime = DateTime.Now.TimeOfDay;
                }
                    
                //Update Order Status
                zoneCheckoff.OrderStatus = checkStoreComplete ? "Complete" : "Claimed";
                    
                //Update Database
                zoneCheckoff.IsDirty = true;
                zoneCheckoff.SyncSource = "Client";
                await _dataService.UpdateLocalAsync(zoneCheckoff);
                
            }
                
            // Runs whether or not a zone record matched, so the stock checkoff change is pushed
            // either way.
            _syncService.PushPendingChanges("");
            
            // Reloads so the grid shows the new state and the new PickConfirmed order.
            await GetOrderCheckoffs();
                
            await GetStockCheckoffs();
        }
    }

    public async void RequestOverstock(Guid stockSyncId)
    {
        // The Guid is compared through its ToString form, which is lowercase and hyphenated, so a
        // match needs SyncId stored in that form.
        var stock = StockCheckoffs.FirstOrDefault(s => s.SyncId == stockSyncId.ToString());
            
        if (stock != null)
        {
            var requests = await _dataService.GetLocalTableAsync<OverstockRequest>();
            
            // A duplicate is the same employee, store, line code and part with a request date of
            // today. The whole request table is loaded to check this.
            if (requests.FirstOrDefault(r => 
                    r.Employee == User &&
                    r.Store == stock.StoreId && 
                    r.DateRequested.Date == DateTime.Today.Date && 
                    r.LineCode == stock.Linecode && 
                    r.Part == stock.PartNumber) is { }) 
            {
                // Shows the notice and returns without inserting or sending anything.
                var toast = Toast.Make("Request has already been submitted today");
                await toast.Show();
                return;
            }
            
            // Quantity is the ordered quantity, while RequestQuantity comes from the bound
            // property. Each request is marked priority and dirty for sync.
            var request = new OverstockRequest()
            {
                Employee = User, 
                Store = stock.StoreId, 
                LineCode = stock.Linecode, 
                Part = stock.PartNumber, 
                Quantity = stock.Quantity,
                RequestQuantity = RequestQuantity,
                DateRequested = DateTime.Now,
                Priority = true,
                IsDirty = true,
                SyncSource = "Client"
            };

            await _dataService.InsertLocalAsync(request);
            _syncService.PushPendingChanges("");
            
            // The full request object is serialized as the payload and sent to a fixed recipient
            // id after the local insert.
            var message = new TcpMessage()
            {
                Type = TcpMessageType.OverstockRequest,
                Payload = JsonSerializer.Serialize(request)
            };
            
            await _socketService.SendMessageToUser("EMPUSER001", message);

        }
    }
}
