/*
 * Shows rush tower order requests from local tables, adds each part's description from the daily
 * stock orders, and lets the user mark requests complete or raise priority overstock requests.
 * InitializeAsync loads the list, which also fills AllRequests, and then starts a 30-second timer;
 * UnloadListeners stops that timer. Each timer tick reloads the list on the main thread and plays
 * a chime while any request is still open. Changes are written to the local store with IsDirty
 * set, and then PushPendingChanges is called to sync them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using Plugin.Maui.Audio;

namespace PortalApp.ViewModels
{
    public partial class RushOrderRequestsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly ISocketService _socketService;
        private readonly IDataSyncService _syncService;
        private readonly IAudioManager _audioManager;

        /// <summary>
        /// The bound list is replaced with a new collection on each reload, not changed in place.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<TowerOrderRequestView> requestData;

        /// <summary>
        /// SkidNumber and Quantity are copied as they stand into each overstock request that
        /// RequestOverstock builds.
        /// </summary>
        [ObservableProperty]
        private int skidNumber;
        [ObservableProperty]
        private int quantity;

        /// <summary>
        /// Callback skips a tick when fewer than 20 seconds have passed since this time.
        /// </summary>
        private DateTime LastNotified { get; set; }
        /// <summary>
        /// Read from preferences on every access; it is empty when no user is stored.
        /// </summary>
        private string User => Preferences.Get("User", string.Empty);
        /// <summary>
        /// Filled by GetRushOrders; RequestOverstock searches this cached list, so the list must be
        /// loaded first.
        /// </summary>
        private List<TowerOrderRequest> AllRequests { get; set; }

        private System.Threading.Timer _backgroundTimer;

        public RushOrderRequestsViewModel(IDataService dataService, ISocketService socketService, IDataSyncService syncService, IAudioManager audioManager)
        {
            _dataService = dataService;
            _socketService = socketService;
            _syncService = syncService;
            _audioManager = audioManager;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Yields so the loading below runs as a continuation instead of finishing
            // synchronously inside the caller.
            await Task.Yield();
            await GetRushOrders();

            // With a zero due time the first tick fires right away, so a second load follows the
            // one above. Ticks run on a thread-pool thread, which is why Callback marshals to the
            // main thread.
            _backgroundTimer = new System.Threading.Timer(
                 callback: Callback,
                 state: null,
                 dueTime: TimeSpan.Zero,   // start immediately
                 period: TimeSpan.FromSeconds(30)); // repeat every 30 seconds
        }

        [RelayCommand]
        private void UnloadListeners()
        {
            // The null-conditional lets the view unload before initialization without throwing.
            _backgroundTimer?.Dispose();
        }

        private async Task GetRushOrders()
        {
            AllRequests = await _dataService.GetLocalTableAsync<TowerOrderRequest>(null);

            var drvStock = await _dataService.GetLocalTableAsync<DailyStockOrder>(null);

            // Keys look like "ABC|123" for line ABC and part 123. Grouping first and keeping the
            // first description stops ToDictionary from throwing on duplicate line/part pairs.
            var orderLookup = drvStock
                .GroupBy(o => $"{o.LineCode}|{o.PartNumber}")
                .ToDictionary(
                    g => g.Key,
                    g => g.First().Description
                );

            // Complete is false for open requests, which sort before completed ones; within each
            // group the oldest requests come first.
            RequestData = new ObservableCollection<TowerOrderRequestView>(
                AllRequests
                    .Select(r =>
                    {
                        string? key = $"{r.LineCode}|{r.Part}";
                        // A request with no matching stock row gets a null Description.
                        orderLookup.TryGetValue(key, out string? desc);

                        return new TowerOrderRequestView
                        {
                            ReqId = r.ReqId,
                            SyncId = r.SyncId,
                            StoreId = r.StoreId,
                            PoNumber = r.PoNumber,
                            Zone = r.Zone,
                            LineCode = r.LineCode,
                            Part = r.Part,
                            Quantity = r.Quantity,
                            RequestDateTime = r.RequestDateTime,
                            Complete = r.Complete,
                            CompleteDateTime = r.CompleteDateTime,
                            Description = desc
                        };
                    })
                    .OrderBy(o => o.Complete)
                    .ThenBy(o => o.RequestDateTime)
            );
        }

        public async void HandleTap(TowerOrderRequestView req)
        {
            var allReqs = (await _dataService.GetLocalTableAsync<TowerOrderRequest>(null));
            // The row is reloaded from the local table by SyncId so the toggle is saved on the
            // stored entity, not on the view copy.
            var selectedReq = allReqs.FirstOrDefault(r => r.SyncId == req.SyncId);
            // When no stored row has this SyncId, nothing changes.
            if (selectedReq != null)
            {
                selectedReq.Complete = !selectedReq.Complete;
                // Toggling back to open clears the completion time.
                selectedReq.CompleteDateTime = selectedReq.Complete ? DateTime.Now : null;
                selectedReq.IsDirty = true;
                await _dataService.UpdateLocalAsync(selectedReq);
                // Reloading re-sorts the list, so a newly completed request moves below the open
                // ones.
                await GetRushOrders();
                _syncService.PushPendingChanges();
            }
        }

        public async void RequestOverstock(string syncId)
        {
            // SyncId is compared in its string form, to match the syncId argument.
            var whsReq = AllRequests.FirstOrDefault(r => r.SyncId.ToString() == syncId);
            if (whsReq != null)
            {
                // A duplicate is a request from the same employee, store, line code and part on
                // today's date; any earlier time today counts.
                var existing = (await _dataService.GetLocalTableAsync<OverstockRequest>(null)).FirstOrDefault(r => r.Employee == User && r.Store == whsReq.StoreId &&
                    r.DateRequested.Date == DateTime.Today.Date && r.LineCode == whsReq.LineCode && r.Part == whsReq.Part);
                if (existing != null)
                {
                    await Toast.Make("Request has already been submitted today").Show();
                    return;
                }

                var overstock = new OverstockRequest
                {
                    Employee = User,
                    Store = whsReq.StoreId,
                    LineCode = whsReq.LineCode,
                    Part = whsReq.Part,
                    Quantity = this.Quantity,
                    DateRequested = DateTime.Now,
                    IsFulfilled = false,
                    Priority = true,
                    SkidNumber = this.SkidNumber,
                    IsDirty = true
                };

                List<OverstockRequest> overstockList = new List<OverstockRequest> { overstock };
                // The single request is sent as a table-valued parameter, together with the device
                // name.
                SqlParameter[] parameters =
                {
                        new SqlParameter("@overstock", overstockList.ToDataTable()),
                        new SqlParameter("@userId", DeviceManager.DeviceName)
                };
                List<OverstockRequest> returnedReq = await SqlDataProvider.RunUpdateProcedureAsync_Prod<OverstockRequest>("app_insertOverstockRequest", parameters);
                // An empty result counts as a failure, and nothing is stored locally.
                if (!returnedReq.Any())
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Request could not be processed, please try again.", "okay");
                }
                else
                {
                    // The row returned by the procedure replaces the local object, so the saved
                    // copy holds the values the procedure sent back.
                    overstock = returnedReq.First();
                    await _dataService.InsertLocalAsync(overstock);
                    _syncService.PushPendingChanges();

                }
            }
        }
    

        /// <summary>
        /// Runs on the timer thread; the list and the chime are handled inside the main-thread
        /// delegate below.
        /// </summary>
        private void Callback(object? state)
        {
            // Stuff I want to do every 30 seconds

            if ((DateTime.Now - LastNotified).TotalSeconds < 20)
            {
                return;
            }

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await GetRushOrders();

                // The chime sounds on each qualifying tick for as long as at least one request is
                // still open.
                if (RequestData.Any(r => !r.Complete))
                {
                    await _audioManager.PlayChimeAsync();
                }
            });
        }
    }
}
