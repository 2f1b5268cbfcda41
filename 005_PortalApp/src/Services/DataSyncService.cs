/*
 * Keeps the device's local tables in step with server data and routes queued local changes to
 * per-table upload handlers. The constructor builds a map from table names to handlers that each
 * take a list of SyncQueue entries. InitializeAsync creates the cancellation source and reports
 * progress in two equal steps. When the device is online, it refreshes the static reference tables
 * one after another. Most refreshers either seed an empty table from a server query or reconcile
 * it by key: insert new rows, update changed ones, re-read, then delete local rows the server no
 * longer returns.
 */
using Plugin.Maui.Audio;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services
{
    public partial class DataSyncService : IDataSyncService, IDisposable
    {
        private readonly IDataService _dataService;
        private readonly ISyncStateService _syncState;
        private readonly IAudioManager _audioManager;

        private System.Threading.Timer? _syncTimer;
        private PeriodicTimer? _syncTimerP;
        /// <summary>
        /// Created fresh on every InitializeAsync call, so a token taken before a second call
        /// belongs to the replaced source.
        /// </summary>
        private CancellationTokenSource? _cts;
        private Task? _timerTask;
        private bool _started;
        private bool running = false;
        private bool pushing = false;

        public event EventHandler<SyncUpdateEventArgs>? SyncUpdate;

        /// <summary>
        /// Keys are queue table names and lookups use the default case-sensitive string comparer;
        /// each value receives the queued entries for that table.
        /// </summary>
        private Dictionary<string, Func<List<SyncQueue>, Task>> SyncTasks { get; }

        private TimeSpan StockOrderLockoutTime
        {
            // The stored text is parsed back with TimeSpan.Parse; with nothing stored, "9:00:00"
            // parses to nine hours.
            get { return TimeSpan.Parse(Preferences.Get("StockOrderLockoutTime", "9:00:00")); }
            // The hh\:mm\:ss format writes only the hours, minutes and seconds components, so a
            // value of 1.02:00:00 is stored as "02:00:00" and any whole-day part is lost.
            set { Preferences.Set("StockOrderLockoutTime", value.ToString(@"hh\:mm\:ss")); }
        }

        string fileName = "error_log.txt";
        string content = "Something went wrong...";
        /// <summary>
        /// Compared with the stored "TireCustomerVersion" preference; raising this number forces a
        /// one-time rebuild of the local TireCustomer table on the next online initialization.
        /// </summary>
        int tireCustomerVersion = 1;

        public DataSyncService(IDataService dataService,
            ISyncStateService syncState,
            IAudioManager audioManager)
        {
            _dataService = dataService;
            _syncState = syncState;
            // Built once here and never changed afterwards, so each table name maps to exactly one
            // handler for the service's lifetime.
            SyncTasks = new Dictionary<string, Func<List<SyncQueue>, Task>>
            {
                { "StockOrderCheckoffs", StockOrderCheckoff_SyncToServerAsync },
                { "TireStockOrderCheckoffs", TireStockOrderCheckoff_SyncToServerAsync },
                { "ZoneCompleteCheckoff", ZoneCompleteCheckoff_SyncToServerAsync },
                { "TireOrderCompleteCheckoffs", TireOrderCompleteCheckoff_SyncToServerAsync },
                { "PackingCompleteCheckoff", PackingCompleteCheckoff_SyncToServerAsync },
                { "BUOverStockOrderCheckoffs", BUOverStockOrderCheckoff_SyncToServerAsync },
                { "PaintStockOrders", PaintStockOrder_SyncToServerAsync },
                { "PaintOrderCheckoff", PaintOrderCheckoff_SyncToServerAsync },
                { "TowerOrderRequests", TowerOrderRequest_SyncToServerAsync },
                { "OverstockRequests", OverstockRequest_SyncToServerAsync },
                { "TowerOverstock", TowerOverstock_SyncToServerAsync },
                { "CoreDefectItems", CoreDefectItem_SyncToServer },
                { "CoreDefectSkids", CoreDefectSkid_SyncToServer },
                { "ReturnSkidPutaways", ReturnSkidPutaway_SyncToServer },
                { "InternalTransfers", InternalTransfer_SyncToServer },
                { "ShippingRecords", ShippingRecord_SyncToServer },
                { "ShippingPlackards", ShippingPlackard_SyncToServer },
                { "ExpressLeftBehind", ExpressLeftBehind_SyncToServer },
                { "StockLeftBehind", StockLeftBehind_SyncToServer },
                { "TiresLeftBehind", TiresLeftBehind_SyncToServer },
                { "TwLeftBehind", TwLeftBehind_SyncToServer },
                { "NapaLeftBehind", SoldemexLeftBehind_SyncToServer },
                { "ExpressProductivity", ExpressProductivity_SyncToServer },
                { "DailyMailPouches", MailPouch_SyncToServer },
                { "ForkliftInspections", ForkliftInspection_SyncToServer },
                { "ExtinguisherCheckoffs", ExtinguisherCheckoff_SyncToServer },
                { "CompletedExtinguisherInspections", CompletedExtinguisherInspection_SyncToServer },
                { "WarehouseInspections", WarehouseInspection_SyncToServer },
                { "WarehouseInspectionCheckoffs", WarehouseInspectionCheckoff_SyncToServer },
                { "SafetyInspectionCheckoffs", SafetyInspectionCheckoff_SyncToServer },
                { "CompletedSafetyInspections", CompletedSafetyInspection_SyncToServer },
                { "TireDeliveries", TireDeliveries_SyncToServer },
                { "EnterpriseVehicleInspections", EnterpriseVehicleInspections_SyncToServer },
                { "VehicleInspections", VehicleInspections_SyncToServer },
            };
            _audioManager = audioManager;
        }

        #region Initialize Data Sync Services

        /// <summary>
        /// Advances progress from current by contribution and returns the new value. For example,
        /// current 0.5 and contribution 0.2 give step 0.1, reports at 0.5, 0.6 and 0.7, and a
        /// return of 0.7.
        /// </summary>
        public async Task<double> InitializeAsync(IProgress<(double, string, string)> progress, double current, double contribution)
        {
            double step = contribution / 2;
            progress.Report((current, "Initializing Sync Services...", $"Creating Token Source"));
            _cts = new CancellationTokenSource();
            current += step;

            progress.Report((current, "Initializing Sync Services...", $"Initializing data"));
            // Offline, table initialization is skipped entirely, but the second step is still
            // added, so the returned progress value is the same either way.
            if (HasInternetConnection())
            {
                await InitializeStaticTableData();
            }
            current += step;

            progress.Report((current, "Initializing Sync Services...", "Done"));
            return current;
        }

        bool HasInternetConnection()
        {
            // Only full Internet access counts; constrained, local or unknown access all return
            // false.
            return Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
        }

        /// <summary>
        /// The initializers run one at a time in this order. Each one swallows its own errors, so
        /// one failing table does not stop the rest.
        /// </summary>
        private async Task InitializeStaticTableData()
        {
            await InitializeAppUsers();
            await InitializeWarehouseLineCodes();
            await InitializeTowerOverstock();
            await InitializeCoreDefects();
            await InitializeExpressProductivity();
            await InitializeTransferStores();
            await InitializeLiftNumbers();
            await InitializeWarehouseTablets();
            await InitializeExtinguisherInspections();
            await InitializeWarehouseInspectionTables();
            await InitializeShippingPlackards();
            await InitializeZdataLineCodes();
            await InitializeNapaStores();

            // The stored version defaults to 0, so on first run 0 < 1 triggers the rebuild. Once 1
            // is saved, the block is skipped until the field is raised.
            var customerVersion = Preferences.Get("TireCustomerVersion", 0);
            if (customerVersion < tireCustomerVersion)
            {
                // This block has no try block of its own, so an exception here propagates to
                // InitializeAsync's caller. The version preference is written last, so a failed
                // rebuild is retried on the next run.
                await TireCustomerDataCache.Initialize();
                await _dataService.ClearLocalTableAsync<TireCustomer>();
                var customers = TireCustomerDataCache.Customers;
                await _dataService.InsertLocalAsync(customers);
                Preferences.Set("TireCustomerVersion", tireCustomerVersion);
            }
        }

        private async Task InitializeAppUsers()
        {
            try
            {
                // The local table is read before the connectivity check, so offline the method
                // returns with the table unchanged.
                var localUsers = await _dataService.GetLocalTableAsync<AppUser>();
                if (!HasInternetConnection())
                    return;
                var serverUsers = await SqlDataProvider.GetListFromQueryStringAsync<AppUser>(SqlQueryProvider.GetQuery("AppUser"), "Payroll");

                // A bulk insert only happens when local is empty and the server returned rows. If
                // both are empty, the else branch runs and finds nothing to do. If the server
                // returns no rows, every local row is treated as removed.
                if (localUsers.Count == 0 && serverUsers.Count != 0)
                {
                    await _dataService.InsertLocalAsync(serverUsers);
                }
                else
                {
                    // ToDictionary throws on a duplicate UserName; the catch below absorbs it, so
                    // that run leaves the table unchanged.
                    var localDict = localUsers.ToDictionary(u => u.UserName);
                    var newUsers = serverUsers.Where(u => !localDict.ContainsKey(u.UserName)).ToList();
                    // Users are matched by UserName to decide new versus changed, and
                    // ObjectComparer.IsEqual decides whether a matched pair counts as changed.
                    var updatedUsers = serverUsers.Where(u => localDict.TryGetValue(u.UserName, out var localUser) && !ObjectComparer.IsEqual(localUser, u)).ToList();
                    if (newUsers.Any() || updatedUsers.Any())
                    {
                        if (newUsers.Any())
                            await _dataService.InsertLocalAsync(newUsers);
                        if (updatedUsers.Any())
                            await _dataService.UpdateLocalAsync(updatedUsers, true);
                        // The re-read lets the removal pass below see the table as it stands after
                        // the inserts and updates.
                        localUsers = await _dataService.GetLocalTableAsync<AppUser>();
                    }

                    // Removal is keyed by Id, not UserName. A local row whose Id is absent from
                    // the server list is deleted even if a server user shares its UserName.
                    var serverDict = serverUsers.ToDictionary(u => u.Id);
                    var removedUsers = localUsers.Where(u => !serverDict.ContainsKey(u.Id)).ToList();
                    if (removedUsers.Any())
                    {
                        await _dataService.RemoveLocalAsync(removedUsers);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async Task InitializeWarehouseLineCodes()
        {
            try
            {
                // Same insert, update and remove reconciliation as the user table, keyed by lcId.
                // A duplicate lcId in either list throws, and the catch leaves the table as it
                // was.
                var localLines = await _dataService.GetLocalTableAsync<WarehouseLineCode>();
                var serverLines = await SqlDataProvider.GetListFromQueryStringAsync<WarehouseLineCode>(SqlQueryProvider.GetQuery("WarehouseLineCode"), "Payroll");

                // This path queries the server whether or not the device is connected; a failed
                // query ends up in the catch.
                if (localLines.Count == 0 && serverLines.Count != 0)
                {
                    await _dataService.InsertLocalAsync(serverLines);
                }
                else
                {
                    var localDict = localLines.ToDictionary(l => l.lcId);
                    var newItems = serverLines.Where(l => !localDict.ContainsKey(l.lcId)).ToList();
                    var updatedItems = serverLines.Where(l => localDict.TryGetValue(l.lcId, out var localItem) && !ObjectComparer.IsEqual(localItem, l)).ToList();
                    if (newItems.Any() || updatedItems.Any())
                    {
                        if (newItems.Any())
                            await _dataService.InsertLocalAsync(newItems);
                        if (updatedItems.Any())
                            await _dataService.UpdateLocalAsync(updatedItems, true);
                        localLines = await _dataService.GetLocalTableAsync<WarehouseLineCode>();
                    }

                    var serverDict = serverLines.ToDictionary(l => l.lcId);
                    var removedItems = localLines.Where(l => !serverDict.ContainsKey(l.lcId)).ToList();
                    if (removedItems.Any())
                    {
                        await _dataService.RemoveLocalAsync(removedItems);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async Task InitializeTowerOverstock()
        {
            try
            {
                var localOs = await _dataService.GetLocalTableAsync<TowerOverstock>();
                // Only seeds an empty table. Once any rows exist locally, server changes to this
                // table are never pulled here.
                if (!localOs.Any())
                {
                    var serverOs = await SqlDataProvider.GetListFromQueryStringAsync<TowerOverstock>(SqlQueryProvider.GetQuery("TowerOverstock"), "Payroll");
                    if (serverOs.Any())
                    {
                        await _dataService.InsertLocalAsync(serverOs);
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        private async Task InitializeCoreDefects()
        {
            try
            {
                // All three local tables are read before any insert, and each one is seeded
                // independently only if it was empty at that moment.
                var localItems = await _dataService.GetLocalTableAsync<CoreDefectItem>();
                var localSkids = await _dataService.GetLocalTableAsync<CoreDefectSkid>();
                var localPutaways = await _dataService.GetLocalTableAsync<ReturnSkidPutaway>();

                if (!localItems.Any())
                {
                    var serverDefects = await SqlDataProvider.GetListFromQueryStringAsync<CoreDefectItem>(SqlQueryProvider.GetQuery("CoreDefectItem"), "Payroll");
                    if (serverDefects.Any())
                    {
                        await _dataService.InsertLocalAsync(serverDefects);
                    }
                }

                if (!localSkids.Any())
                {
                    var serverSkids = await SqlDataProvider.GetListFromQueryStringAsync<CoreDefectSkid>(SqlQueryProvider.GetQuery("CoreDefectSkid"), "Payroll");
                    if (serverSkids.Any())
                    {
                        await _dataService.InsertLocalAsync(serverSkids);
                    }
                }

                if (!localPutaways.Any())
                {
                    var serverPutaways = await SqlDataProvider.GetListFromQueryStringAsync<ReturnSkidPutaway>(SqlQueryProvider.GetQuery("ReturnSkidPutaway"), "Payroll");
                    if (serverPutaways.Any())
                    {
                        await _dataService.InsertLocalAsync(serverPutaways);
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Like the other initializers, this method swallows its own errors, so the initializers
        /// that follow it still run.
        /// </summary>
        private async Task InitializeExpressProductivity()
        {
            try
            {
                DateTime today = DateTime.Today;
                // Counts the days back to the most recent Monday, with today counting if it is
                // Monday. Wednesday gives (7 + (3 - 1)) % 7 = 2, and Sunday gives (7 + (0 - 1)) %
                // 7 = 6.
                int diff = (7 + (today.DayOfWeek - DayOfWeek.Monday)) % 7;
                DateTime monday = today.AddDays(-diff);
                DateTime lastMonday = monday.AddDays(-7);

                var localProductivity = await _dataService.GetLocalTableAsync<ExpressProductivity>();

                // The server rows come from a stored procedure on the "WarehouseProd" connection
                // rather than a query string, and they are fetched even when local rows exist.
                var serverProductivity = await SqlDataProvider.ExecuteStoredProcedureToList<ExpressProductivity>("sp_whs_createExpressProductivityTable", "WarehouseProd");

                // If both sides are empty, the else branch runs, removes nothing and inserts
                // nothing.
                if (!localProductivity.Any() && serverProductivity.Any())
                {
                    await _dataService.InsertLocalAsync(serverProductivity);
                }
                else
                {
                    // --- THIS WEEK ---
                    var localThisWeek = localProductivity
                        .Where(p => p.StartDate.Date == monday.Date)
                        .ToList();

                    // Only the current and previous weeks are reconciled; local rows with any
                    // other StartDate are left untouched.
                    var serverThisWeek = serverProductivity
                        .Where(p => p.StartDate.Date == monday.Date)
                        .ToList();

                    // If either the local or server signals a change, just
                    // drop local for week and re-insert, as no way to know consistency
                    if (!localThisWeek.Any() || localThisWeek.Count != serverThisWeek.Count)
                    {
                        // Example: three local rows and five server rows for this week trigger a
                        // remove of the three and an insert of the five. Equal non-zero counts
                        // keep local rows even if their contents differ.
                        await _dataService.RemoveLocalAsync(localThisWeek);
                        await _dataService.InsertLocalAsync(serverThisWeek);
                    }

                    // --- LAST WEEK ---
                    var localLastWeek = localProductivity
                        .Where(p => p.StartDate.Date == lastMonday.Date)
                        .ToList();

                    var serverLastWeek = serverProductivity
                        .Where(p => p.StartDate.Date == lastMonday.Date)
                        .ToList();

                    // Same rule as this week: last week's rows are replaced when local has none or
                    // the counts differ. With no local rows and no server rows, the calls below
                    // receive empty lists.
                    if (!localLastWeek.Any() || localLastWeek.Count != serverLastWeek.Count)
                    {
                        await _dataService.RemoveLocalAsync(localLastWeek);
                        await _dataService.InsertLocalAsync(serverLastWeek);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }

    #endregion
}
