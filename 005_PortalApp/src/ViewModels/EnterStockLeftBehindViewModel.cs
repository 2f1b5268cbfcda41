/*
 * Backs a page where a user records goods left behind for stores: express items, stock items and
 * tire counts. It also handles shipping placard flags and single TW and Napa skid records.
 * InitializeAsync loads the store list, seeds and binds placards, reads the TW and Napa values,
 * then loads the three item lists. A new item, or a first TW or Napa record, is sent to a stored
 * procedure as a one-row table-valued parameter. It is kept locally only when the server echoes
 * its SyncId back. Deletes call the server, then remove the local row; later TW, Napa and placard
 * edits are stored locally as dirty and handed to the sync service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Input;

namespace PortalApp.ViewModels
{
    public partial class EnterStockLeftBehindViewModel : ObservableObject, IViewModel
    {
        /// <summary>
        /// Every local read, insert, update and remove in this class goes through this service;
        /// server calls go through SqlDataProvider instead.
        /// </summary>
        private readonly IDataService _dataService;
        /// <summary>
        /// Only PushPendingChanges is called, right after a local row is marked dirty, and the call
        /// is never awaited.
        /// </summary>
        private readonly IDataSyncService _syncService;
        /// <summary>
        /// Set by GetData. Until then OnCheckboxChanged drops every event, so checkbox changes
        /// raised during the first load are not saved.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Read from Preferences on each access, giving an empty string when no value is stored.
        /// </summary>
        private string User => Preferences.Get("User", String.Empty);

        /// <summary>
        /// GetData replaces this and the two lists below with new collections after each add or
        /// delete, so bindings see a whole new list rather than item-level changes.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ExpressLeftBehind> expressLeftBehind;

        [ObservableProperty]
        private ObservableCollection<StockLeftBehind> stockLeftBehind;

        [ObservableProperty]
        private ObservableCollection<TiresLeftBehind> tiresLeftBehind;
        
        /// <summary>
        /// Store ids sorted by storeId, loaded by GetStoresData and shared by the three entry
        /// popups.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> storesList;

        /// <summary>
        /// Each group of popup flag, store, text and invoice fields is the input of one Add
        /// command; none of these fields are cleared after a successful add.
        /// </summary>
        [ObservableProperty]
        private bool expressPopupOpen;

        [ObservableProperty]
        private string selectedExpressStore;

        [ObservableProperty]
        private string expressItemText;

        [ObservableProperty]
        private string expressInvoiceNumber;

        [ObservableProperty]
        private bool stockPopupOpen;

        [ObservableProperty]
        private string selectedStockStore;

        [ObservableProperty]
        private string stockItemText;

        [ObservableProperty]
        private string stockInvoiceNumber;

        [ObservableProperty]
        private bool tiresPopupOpen;

        [ObservableProperty]
        private string selectedTiresStore;

        /// <summary>
        /// AddItemToTires treats 0 as missing; any other value, including a negative one, passes
        /// the check.
        /// </summary>
        [ObservableProperty]
        private int tireQuantity;

        [ObservableProperty]
        private string tiresInvoiceNumber;

        /// <summary>
        /// Filled and subscribed in GetStoresData; both OnCheckboxChanged and
        /// Plackard_PropertyChanged save from this collection.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ShippingPlackard> shippingPlackards;

        [ObservableProperty]
        private bool twPopupOpen;

        /// <summary>
        /// Loaded from the stored TW row by GetStoresData, and reset to it by CloseTwPopup.
        /// </summary>
        [ObservableProperty]
        private int twNumSkids;

        /// <summary>
        /// Must hold a value before SaveTw runs, because SaveTw reads .Value, which throws
        /// InvalidOperationException when the time is null.
        /// </summary>
        [ObservableProperty]
        private DateTime? twArrivalTime;

        [ObservableProperty]
        private bool napaPopupOpen;

        [ObservableProperty]
        private int napaNumBeds;

        [ObservableProperty]
        private int napaNumSkids;

        /// <summary>
        /// Same rule as TwArrivalTime: SaveNapa reads .Value, so a null time throws.
        /// </summary>
        [ObservableProperty]
        private DateTime? napaArrivalTime;

        /// <summary>
        /// The getter builds a new Command on every read; its int argument is a placard Id passed
        /// to OnCheckboxChanged.
        /// </summary>
        public ICommand CheckboxCheckChangedCommand => new Command<int>(async (id) => await OnCheckboxChanged(id));

        public EnterStockLeftBehindViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        /// <summary>
        /// GetStoresData runs before GetData. Because GetData sets initialized, checkbox changes
        /// are saved only after both loads finish.
        /// </summary>
        [RelayCommand]
        public async Task InitializeAsync()
        {
            await GetStoresData();
            await GetData();
            await Task.Yield();
        }

        /// <summary>
        /// The open and close commands only flip the flags the view binds to; closing keeps
        /// whatever the user typed.
        /// </summary>
        [RelayCommand]
        private async Task OpenExpressPopup() => ExpressPopupOpen = true;

        [RelayCommand]
        private async Task CloseExpressPopup() => ExpressPopupOpen = false;

        [RelayCommand]
        private async Task OpenStockPopup() => StockPopupOpen = true;

        [RelayCommand]
        private async Task CloseStockPopup() => StockPopupOpen = false;

        [RelayCommand]
        private async Task OpenTiresPopup() => TiresPopupOpen = true;

        [RelayCommand]
        private async Task CloseTiresPopup() => TiresPopupOpen = false;

        [RelayCommand]
        private async Task AddItemToExpress()
        {
            // Returns without sending anything when the store, description or invoice is null or
            // empty.
            if (string.IsNullOrEmpty(SelectedExpressStore) || 
                string.IsNullOrEmpty(ExpressItemText) ||
                string.IsNullOrEmpty(ExpressInvoiceNumber)) return;

            // IsDirty starts true and is cleared only once the server confirms the row.
            var item = new ExpressLeftBehind
            {
                StoreId = SelectedExpressStore,
                ItemDescription = ExpressItemText,
                InvoiceNumber = ExpressInvoiceNumber,
                DateLeft = DateTime.Today,
                IsDirty = true
            };

            // The device name, not the User preference, is sent as @userId.
            string device = DeviceManager.DeviceName;

            // The one item becomes a one-row DataTable sent as a structured parameter, so its
            // columns must line up with the server table type named in TypeName.
            SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<ExpressLeftBehind> { item }.ToDataTable()) 
                    {
                      SqlDbType = System.Data.SqlDbType.Structured,
                      TypeName = "dbo.expressLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

            var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertExpressLeftBehind", @params);

            // The match is by SyncId string. For example, a returned row whose SyncId equals
            // item.SyncId and whose Id is 17 sets ShipId to 17, clears IsDirty and stores the item
            // locally. With no matching row the item is not stored, but the lists are still
            // reloaded and the popup closes.
            if (serverSync.Any())
            {
                var syncItem = serverSync.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());

                if (syncItem != null)
                {
                    item.ShipId = syncItem.Id;
                    item.IsDirty = false;
                    await _dataService.InsertLocalAsync(item);
                }
            }

            // The list is rebuilt from the local store, so the new item shows only if the insert
            // above happened.
            await GetData();
            ExpressPopupOpen = false;
        }

        [RelayCommand]
        private async Task AddItemToStock()
        {
            // Same flow as AddItemToExpress, using the stock table type and procedure.
            if (string.IsNullOrEmpty(SelectedStockStore) ||
                string.IsNullOrEmpty(StockItemText) ||
                string.IsNullOrEmpty(StockInvoiceNumber)) return;

            var item = new StockLeftBehind
            {
                StoreId = SelectedStockStore,
                ItemDescription = StockItemText,
                InvoiceNumber = StockInvoiceNumber,
                DateLeft = DateTime.Today,
                IsDirty = true
            };

            string device = DeviceManager.DeviceName;

            SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<StockLeftBehind> { item }.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.stockLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

            var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertStockLeftBehind", @params);

            if (serverSync.Any())
            {
                var syncItem = serverSync.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());

                if (syncItem != null)
                {
                    item.ShipId = syncItem.Id;
                    item.IsDirty = false;
                    await _dataService.InsertLocalAsync(item);
                }
            }

            await GetData();
            StockPopupOpen = false;
        }

        [RelayCommand]
        private async Task AddItemToTires()
        {
            // Same flow as AddItemToExpress, except a count replaces the description; for example,
            // 4 tires with a store and invoice pass, while 0 tires are rejected.
            if (string.IsNullOrEmpty(SelectedTiresStore) ||
                TireQuantity == 0 ||
                string.IsNullOrEmpty(TiresInvoiceNumber)) return;

            var item = new TiresLeftBehind
            {
                StoreId = SelectedTiresStore,
                TireQty = TireQuantity,
                InvoiceNumber = TiresInvoiceNumber,
                DateLeft = DateTime.Today,
                IsDirty = true
            };

            string device = DeviceManager.DeviceName;

            SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<TiresLeftBehind> { item }.ToDataTable()) 
                    {
                      SqlDbType = System.Data.SqlDbType.Structured,
                      TypeName = "dbo.tiresLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

            var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertTiresLeftBehind", @params);

            if (serverSync.Any())
            {
                var syncItem = serverSync.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());

                if (syncItem != null)
                {
                    item.ShipId = syncItem.Id;
                    item.IsDirty = false;
                    await _dataService.InsertLocalAsync(item);
                }
            }

            await GetData();

            TiresPopupOpen = false;
        }

        [RelayCommand]
        private async Task DeleteExpressItem(string syncId)
        {
            // Asks on the current main page; answering No leaves the server and local data
            // untouched.
            var confirmed = await Application.Current.MainPage.DisplayAlert(
                "Confirm Delete",
                "Are you sure you want to delete this item?",
                "Yes",
                "No");

            if (!confirmed)
                return;

            // First throws when no local row has this SyncId, so the id must come from a row shown
            // in the list.
            var lb = await _dataService.GetLocalTableAsync<ExpressLeftBehind>(e => e.SyncId == syncId.ToString());
            var item = lb.First();

            string device = DeviceManager.DeviceName;

            SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<ExpressLeftBehind> { item }.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.expressLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

            // The server reply is not inspected: the local row is removed once the call returns.
            // If the call throws, the local row stays.
            var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteExpressLeftBehind", @params);

            await _dataService.RemoveLocalAsync(item);

            await GetData();
        }

        [RelayCommand]
        private async Task DeleteStockItem(string syncId)
        {
            // Same confirm, server delete and local remove sequence as DeleteExpressItem, for
            // stock rows.
            var confirmed = await Application.Current.MainPage.DisplayAlert(
                "Confirm Delete",
                "Are you sure you want to delete this item?",
                "Yes",
                "No");

            if (!confirmed)
                return;

            var lb = await _dataService.GetLocalTableAsync<StockLeftBehind>(e => e.SyncId == syncId.ToString());
            var item = lb.First();

            string device = DeviceManager.DeviceName;

            SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<StockLeftBehind> { item }.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.stockLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

            var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteStockLeftBehind", @params);

            await _dataService.RemoveLocalAsync(item);

            await GetData();
        }

        [RelayCommand]
        private async Task DeleteTiresItem(string syncId)
        {
            // Same sequence as DeleteExpressItem, for tire rows.
            var confirmed = await Application.Current.MainPage.DisplayAlert(
                "Confirm Delete",
                "Are you sure you want to delete this item?",
                "Yes",
                "No");

            if (!confirmed)
                return;

            var lb = await _dataService.GetLocalTableAsync<TiresLeftBehind>(e => e.SyncId == syncId.ToString());
            var item = lb.First();

            string device = DeviceManager.DeviceName;

            SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<TiresLeftBehind> { item }.ToDataTable()) 
                    {
                      SqlDbType = System.Data.SqlDbType.Structured,
                      TypeName = "dbo.tiresLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

            var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteTiresLeftBehind", @params);

            await _dataService.RemoveLocalAsync(item);

            await GetData();
        }

        private async Task OnCheckboxChanged(int id)
        {
            // Drops events until GetData has finished once.
            if (!initialized) return;

            var plackard = ShippingPlackards.FirstOrDefault(p => p.Id == id);

            // An id that matches no placard in the current collection is ignored.
            if (plackard == null) return;

            plackard.IsDirty = true;

            // Saved locally as dirty; the upload is left to the sync service, which is triggered
            // without waiting for it.
            await _dataService.UpdateLocalAsync(plackard);

            _syncService.PushPendingChanges(String.Empty);
        }

        [RelayCommand]
        private async Task OpenTwPopup() => TwPopupOpen = true;

        [RelayCommand]
        private async Task CloseTwPopup()
        {
            // Cancel path that drops unsaved popup edits. It reloads the skid count and time from
            // the first stored TWLeftBehind, or from a new default instance when none exists.
            var lb = await _dataService.GetLocalTableAsync<TWLeftBehind>();
            var item = lb.FirstOrDefault();

            if (item == null)
                item = new TWLeftBehind();

            TwNumSkids = item.NumSkids;
            TwArrivalTime = item.DateLeft;

            TwPopupOpen = false;
        }

        [RelayCommand]
        private async Task SaveTw()
        {
            // Only the first stored row is used, so at most one TW record is edited here.
            var tws = await _dataService.GetLocalTableAsync<TWLeftBehind>();
            var tw = tws.FirstOrDefault();
            
            string device = DeviceManager.DeviceName;

            // With no local row yet, the record is inserted through the server procedure. It is
            // stored locally only when a returned SyncId matches, as in AddItemToExpress.
            if (tw == null)
            {
                tw = new TWLeftBehind
                {
                    NumSkids = TwNumSkids,
                    DateLeft = TwArrivalTime.Value
                };

                SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<TWLeftBehind> { tw }.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.twLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

                var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertTwLeftBehind", @params);

                if (serverSync.Any())
                {
                    var syncItem = serverSync.FirstOrDefault(r => r.SyncId == tw.SyncId.ToString());

                    if (syncItem != null)
                    {
                        tw.ShipId = syncItem.Id;
                        tw.IsDirty = false;
                        await _dataService.InsertLocalAsync(tw);
                    }
                }
            }
            else
            {
                // With an existing row, the change is kept locally as dirty and pushed by the sync
                // service instead of calling a procedure.
                tw.NumSkids = TwNumSkids;
                tw.DateLeft = TwArrivalTime.Value;
                tw.IsDirty = true;

                await _dataService.UpdateLocalAsync(tw);

                _syncService.PushPendingChanges(String.Empty);
            }

            // The popup closes on both paths, even when the server returned no matching row.
            TwPopupOpen = false;
        }

        [RelayCommand]
        private async Task OpenNapaPopup() => NapaPopupOpen = true;

        [RelayCommand]
        private async Task CloseNapaPopup()
        {
            // Same cancel behaviour as CloseTwPopup, also restoring the bed count.
            var lb = await _dataService.GetLocalTableAsync<NapaLeftBehind>();
            var item = lb.FirstOrDefault();

            if (item == null)
                item = new NapaLeftBehind();

            NapaNumBeds = item.NumBeds;
            NapaNumSkids = item.NumSkids;
            NapaArrivalTime = item.DateLeft;

            NapaPopupOpen = false;
        }

        [RelayCommand]
        private async Task SaveNapa()
        {
            // Same two paths as SaveTw, with the bed count added and the Napa table type and
            // procedure.
            var naps = await _dataService.GetLocalTableAsync<NapaLeftBehind>();
            var napa = naps.FirstOrDefault();

            string device = DeviceManager.DeviceName;

            if (napa == null)
            {
                napa = new NapaLeftBehind
                {
                    NumBeds = NapaNumBeds,
                    NumSkids = NapaNumSkids,
                    DateLeft = NapaArrivalTime.Value
                };

                SqlParameter[] @params =
                [
                    new SqlParameter("@shipments", new List<NapaLeftBehind> { napa }.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.napaLeftBehind_Tvp"
                    },
                    new SqlParameter("@userId", device)
                ];

                var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertNapaLeftBehind", @params);

                if (serverSync.Any())
                {
                    var syncItem = serverSync.FirstOrDefault(r => r.SyncId == napa.SyncId.ToString());

                    if (syncItem != null)
                    {
                        napa.ShipId = syncItem.Id;
                        napa.IsDirty = false;
                        await _dataService.InsertLocalAsync(napa);
                    }
                }
            }
            else
            {
                napa.NumBeds = NapaNumBeds;
                napa.NumSkids = NapaNumSkids;
                napa.DateLeft = NapaArrivalTime.Value;
                napa.IsDirty = true;

                await _dataService.UpdateLocalAsync(napa);

                _syncService.PushPendingChanges(String.Empty);
            }

            NapaPopupOpen = false;
        }

        private async Task GetStoresData()
        {
            // Store ids come from the server through the connection named Payroll, not from the
            // local store.
            var sql = "SELECT storeId FROM Portal..storeInfo ORDER BY storeId";

            var table = await SqlDataProvider.GetDataTableFromQueryStringAsync(sql, "Payroll");
            // Field<string> yields null for a DBNull storeId, so such a row adds a null entry to
            // the list.
            var stores = table.AsEnumerable().Select(row => row.Field<string>("storeId")).ToList();

            StoresList = new ObservableCollection<string>(stores);

            var plackards = await _dataService.GetLocalTableAsync<ShippingPlackard>();

            // Seeds placards only when the local table is empty. It makes one per visible run, not
            // required, dated today and marked dirty.
            if (plackards.Count == 0)
            {
                var runs = await _dataService.GetLocalTableAsync<ShippingRun>(r => r.RunVisible);

                foreach (var run in runs)
                {
                    var plackard = new ShippingPlackard
                    {
                        SyncId = Guid.NewGuid().ToString(),
                        RunId = run.RunId,
                        RunName = run.RunName,
                        PlackardRequired = false,
                        ShipDate = DateTime.Today.Date,
                        IsDirty = true
                    };

                    plackards.Add(plackard);
                }

                // The whole seeded list is inserted in a single call.
                await _dataService.InsertLocalAsync(plackards);
            }

            ShippingPlackards = new ObservableCollection<ShippingPlackard>(plackards);

            // Detaching before attaching keeps this handler on each instance at most once, even if
            // GetStoresData runs again over the same objects.
            foreach (var p in ShippingPlackards)
            {
                p.PropertyChanged -= Plackard_PropertyChanged;
                p.PropertyChanged += Plackard_PropertyChanged;
            }

            // The TW and Napa fields start from the first stored row, or from a default instance's
            // values when none exists.
            var tw = await _dataService.GetLocalTableAsync<TWLeftBehind>();
            var twXfer = tw.FirstOrDefault();

            if (twXfer == null)
                twXfer = new TWLeftBehind();

            TwNumSkids = twXfer.NumSkids;
            TwArrivalTime = twXfer.DateLeft;

            var nap = await _dataService.GetLocalTableAsync<NapaLeftBehind>();
            var napaXfer = nap.FirstOrDefault();

            if (napaXfer == null)
                napaXfer = new NapaLeftBehind();

            NapaNumBeds = napaXfer.NumBeds;
            NapaNumSkids = napaXfer.NumSkids;
            NapaArrivalTime = napaXfer.DateLeft;
        }

        private async Task GetData()
        {
            // Rows flagged IsDeleted are hidden from the three lists.
            var elb = await _dataService.GetLocalTableAsync<ExpressLeftBehind>(e => e.IsDeleted == false);
            var slb = await _dataService.GetLocalTableAsync<StockLeftBehind>(s => s.IsDeleted == false);
            var tyb = await _dataService.GetLocalTableAsync<TiresLeftBehind>(t => t.IsDeleted == false);

            ExpressLeftBehind = new ObservableCollection<ExpressLeftBehind>(elb);
            StockLeftBehind = new ObservableCollection<StockLeftBehind>(slb);
            TiresLeftBehind = new ObservableCollection<TiresLeftBehind>(tyb);

            // Opens the gate checked by OnCheckboxChanged.
            initialized = true;
        }

        /// <summary>
        /// async void event handler, so any exception thrown here reaches no caller. It fires on
        /// every placard property change but acts only on PlackardRequired, and it does not check
        /// initialized.
        /// </summary>
        private async void Plackard_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PlackardRequired")
            {
                if (sender is ShippingPlackard item)
                {
                    // Saves only placards still in the current collection; a placard from an
                    // earlier collection is skipped.
                    var match = ShippingPlackards.FirstOrDefault(p => p.SyncId == item.SyncId);

                    if (match != null)
                    {
                        item.IsDirty = true;

                        await _dataService.UpdateLocalAsync(item);

                        _syncService.PushPendingChanges(String.Empty);
                    }

                    // The three item lists are reloaded even when no save happened.
                    await GetData();
                }
            }
        }
    }
}
