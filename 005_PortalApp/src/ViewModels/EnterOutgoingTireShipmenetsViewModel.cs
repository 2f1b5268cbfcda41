/*
 * Records outgoing tire shipments to stores and lets the user edit or delete the ones already
 * saved. InitializeAsync fills both store selectors from the local NAPA and portal store tables,
 * then loads the grid from local shipping records. Adding a record resolves the store's run and
 * driver from local tables and sends the record to the server procedure. The record is stored
 * locally only when the server echoes its SyncId back. Edit and delete both work on
 * SelectedRecord, which OpenContextMenu sets, so the context menu must be opened first.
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
using System.Data;

namespace PortalApp.ViewModels
{
    public partial class EnterOutgoingTireShipmenetsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;

        [ObservableProperty] private ObservableCollection<ComboboxItem> storeList = new ObservableCollection<ComboboxItem>();
        [ObservableProperty] private string selectedStore;
        [ObservableProperty] private ComboboxItem selectedItem;
        [ObservableProperty] private string invoiceNumber;
        /// <summary>
        /// The generated NumSkids property fills WhsShipNumTire and NumLoose fills WhsShipTireQty
        /// on a record.
        /// </summary>
        [ObservableProperty] public int numSkids;
        [ObservableProperty] public int numLoose;
        [ObservableProperty] private ObservableCollection<ShippingRecord> tireShipments = new ObservableCollection<ShippingRecord>();
        [ObservableProperty] private bool tireGridVisible;
        [ObservableProperty] private bool contextMenuOpen;
        [ObservableProperty] private bool editPopupOpen;
        [ObservableProperty] private bool editPopupOpened;
        [ObservableProperty] private ObservableCollection<ComboboxItem> editStoreList;
        [ObservableProperty] private ComboboxItem editSelectedItem;
        [ObservableProperty] private string editInvoiceNumber;
        [ObservableProperty] public int editNumSkids;
        [ObservableProperty] public int editNumLoose;

        /// <summary>
        /// Read from preferences once, when the view model is built, and stamped on new records as
        /// the loader.
        /// </summary>
        public string User { get; } = Preferences.Get("User", string.Empty);
        private ShippingRecord SelectedRecord { get; set; }

        public EnterOutgoingTireShipmenetsViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            await BindStoreSelector();
            await BindShippingGrid();
            await Task.Yield();
        }

        [RelayCommand]
        private async Task AddItem()
		{
            // A record needs a store, an invoice number and at least one nonzero count; otherwise
            // the command returns without doing anything.
            if (SelectedItem == null) return;
            if (string.IsNullOrEmpty(InvoiceNumber)) return;
            if (NumSkids == 0 && NumLoose == 0) return;

            var storeValue = SelectedItem.Value.ToString();

			var AllRuns = await _dataService.GetLocalTableAsync<ShippingRun>();
			var AllStores = await _dataService.GetLocalTableAsync<ShippingRunStore>();
			// First throws if the store has no run assignment, or if the run or its driver is
			// missing from the local tables below.
			var runId = AllStores.First(s => s.WhsShipStoreId == storeValue).WhsShipRunId;

			var selectedRun = AllRuns.First(r => r.RunId == runId);
			var AllDrivers = await _dataService.GetLocalTableAsync<ShippingDriver>();
			var driverCode = AllDrivers.First(d => d.DriverId == selectedRun.DriverId).DriverCode;


			var rec = new ShippingRecord
			{
                WhsShipRunId = runId,
				WhsShipDriver = driverCode,
				WhsShipLoader = User,
				WhsShipDate = DateTime.Today,
				WhsShipStore = storeValue,
				WhsShipNumBuckhorn = 0,
				WhsShipNumTote = 0,
				WhsShipNumSkid = 0,
				WhsShipNumPipe = 0,
				WhsShipNumTire = NumSkids,
				WhsShipTireQty = NumLoose,
				WhsShipInvoiceNum = InvoiceNumber,
				WhsShipWeight = 0,
				WhsShipTime = DateTime.Now.TimeOfDay
			}; 

			// The device name, not User, is passed to the procedure as @userId.
			string deviceId = DeviceManager.DeviceName;
			// The single record is sent as a table-valued parameter whose columns come from
			// ToDataTable, matching the dbo.shippingRecord_Tvp type.
			SqlParameter[] parameters = {
				new SqlParameter("@records", new List<ShippingRecord> { rec }.ToDataTable()) { SqlDbType = SqlDbType.Structured, TypeName = "dbo.shippingRecord_Tvp" },
				new SqlParameter("@userId", deviceId)
			};
			List<ServerSyncDto>? syncResults = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertShippingRecord", parameters);

			if (syncResults.Any())
			{
				// Server rows are matched to this record by its SyncId, compared as a string.
				var found = syncResults.FirstOrDefault(r => r.SyncId == rec.SyncId.ToString());
                if (found != null) 
				{
                    // The server-assigned Id is copied and the record is marked not dirty before
                    // it is inserted locally.
                    rec.WhsShipId = found.Id;
                    rec.IsDirty = false;
                    await _dataService.InsertLocalAsync<ShippingRecord>(rec);
				}
			}

			// The form is cleared and the grid reloaded even when no server row matched, in which
			// case the new record is not stored locally.
			ClearForm();
			await BindShippingGrid();
		}

		[RelayCommand]
		private async Task OpenContextMenu(ShippingRecord rec)
		{
			SelectedRecord = rec;
			ContextMenuOpen = true;
		}

		[RelayCommand]
		private async Task OpenEditPopup()
		{
			if (SelectedRecord == null) return;
			ContextMenuOpen = false;

			// EditStoreList is null until BindStoreSelector runs, so InitializeAsync must have
			// finished first. Stores are matched by prefix, e.g. record store "12N" matches
			// display text "12N".
			EditSelectedItem = EditStoreList.First(s => s.DisplayText.StartsWith(SelectedRecord.WhsShipStore));
			EditInvoiceNumber = SelectedRecord.WhsShipInvoiceNum;
			EditNumSkids = SelectedRecord.WhsShipNumTire;
			EditNumLoose = SelectedRecord.WhsShipTireQty;

			EditPopupOpen = true;
		}

		[RelayCommand]
		private async Task UpdateItem()
		{
			if (SelectedRecord == null) return; 

			// The store code is the first space-separated token of the display text.
			var editStore = EditSelectedItem.DisplayText.Split(" ")[0];
			// The run and driver are looked up again only when the store changed, using the same
			// local-table chain as AddItem.
			if (editStore != SelectedRecord.WhsShipStore)
			{
                var AllRuns = await _dataService.GetLocalTableAsync<ShippingRun>();
                var AllStores = await _dataService.GetLocalTableAsync<ShippingRunStore>();
                var runId = AllStores.First(s => s.WhsShipStoreId == editStore).WhsShipRunId;
				var selectedRun = AllRuns.First(r => r.RunId == runId);
                var AllDrivers = await _dataService.GetLocalTableAsync<ShippingDriver>();
                var driverCode = AllDrivers.First(d => d.DriverId == selectedRun.DriverId).DriverCode;

                SelectedRecord.WhsShipRunId = runId;
                SelectedRecord.WhsShipDriver = driverCode;
                SelectedRecord.WhsShipStore = EditSelectedItem.DisplayText.Split(" ")[0];
            }
			SelectedRecord.WhsShipNumTire = EditNumSkids;
			SelectedRecord.WhsShipTireQty = EditNumLoose;
			SelectedRecord.WhsShipInvoiceNum = EditInvoiceNumber;
			// The edit is saved locally with IsDirty set. PushPendingChanges is called without
			// being awaited, so the grid refresh does not wait on it.
			SelectedRecord.IsDirty = true;

			await _dataService.UpdateLocalAsync<ShippingRecord>(SelectedRecord);
			_syncService.PushPendingChanges();

			await BindShippingGrid();
			EditPopupOpen = false;
		}

		[RelayCommand]
		private async Task DeleteItem()
		{
            if (SelectedRecord == null) return;
			ContextMenuOpen = false;

            // The alert is shown on the first window's page, and answer is true only when "Okay"
            // is chosen.
            bool answer = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Deletion", "Are you sure you want to delete this item: " + SelectedRecord.WhsShipStore + ":" + SelectedRecord.WhsShipInvoiceNum, "Okay", "Cancel");
			if (answer == true)
			{
				//Call sproc to delete on db
				{
					string deviceId = DeviceManager.DeviceName;
					SqlParameter[] deleteParas = {
						new SqlParameter("@records", new List<ShippingRecord> { SelectedRecord }.ToDataTable()) { SqlDbType = SqlDbType.Structured, TypeName = "dbo.shippingRecord_Tvp" },
						new SqlParameter("@userId", deviceId)
					};
					// The result returned by the delete procedure is not read. The local row is
					// removed only after this call returns.
					await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteShippingRecord", deleteParas);

				}
				await _dataService.RemoveLocalAsync<ShippingRecord>(SelectedRecord);
				await BindShippingGrid();
			}
		}

		[RelayCommand]
		private void ClosePopup() 
		{
			ClearForm();
			EditPopupOpen = false;
		}

		[RelayCommand]
		private void ClearForm()
		{
			// Both the add form and the edit popup fields are reset, which is why ClosePopup uses
			// this method.
			SelectedItem = null;
			InvoiceNumber = null;
			NumSkids = 0;
			NumLoose = 0;

			EditSelectedItem = null;
			EditInvoiceNumber = null;
			EditNumSkids = 0;
			EditNumLoose = 0;
		}

		private async Task BindShippingGrid()
		{
            // Only records with a tire count are listed, so rows in the shared shipping table
            // without tire counts stay out of this grid.
            var results = await _dataService.GetLocalTableAsync<ShippingRecord>(r => r.WhsShipNumTire > 0 || r.WhsShipTireQty > 0);
            TireShipments = new ObservableCollection<ShippingRecord>(results);
            // The grid is hidden when no tire records exist.
            TireGridVisible = TireShipments.Any();
        }

        private async Task BindStoreSelector()
        {
            var stores = await _dataService.GetLocalTableAsync<PortalStore>();
            var nRetailStores = await _dataService.GetLocalTableAsync<NapaStore>();

            //build store display text
            var nPortalStores = nRetailStores.OrderBy(n => n.NapaStoreId).Select(s => new ComboboxItem() { DisplayText = $"{s.NapaStoreId}N", Value = $"{s.NapaStoreId}N" });
            var bPortalStores = stores.Select(s => new ComboboxItem() { DisplayText = $"{s.StoreId}B", Value = $"{s.StoreId}B" });
            StoreList = new ObservableCollection<ComboboxItem>(nPortalStores.Concat(bPortalStores));
            // A separate collection instance backs the edit popup's selector.
            EditStoreList = new ObservableCollection<ComboboxItem>(nPortalStores.Concat(bPortalStores));
        }
    }
}
