/*
 * Drives a mail pouch check-off screen: it loads store choices and non-deleted pouch rows from
 * local tables, and lets the user add a pouch for a chosen store or delete a row. Adding either
 * raises an existing row's quantity or inserts a new row, then asks the sync service to push
 * pending changes and reloads the list. Deleting asks for confirmation, runs a server stored
 * procedure, removes the local row and reloads. InitializeAsync must run before AddMailPouch,
 * because AllPouches stays null until GetMailPouches fills it.
 */
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Linq;

namespace PortalApp.ViewModels {
	public partial class MailPouchCheckoffViewModel : ObservableObject, IViewModel {
		readonly IDataService _dataService;
		readonly IDataSyncService _syncService;

		[ObservableProperty]
		private bool popupOpen;
		[ObservableProperty]
		private ObservableCollection<MailPouch> mailPouches = new();
		private string User => Preferences.Get(nameof(User), string.Empty);
		[ObservableProperty]
		private ObservableCollection<ComboboxItem> storeList = new();
		private List<MailPouch> AllPouches { get; set; }
		[ObservableProperty]
		private ComboboxItem selectedStore;

		public MailPouchCheckoffViewModel(IDataService dataService, IDataSyncService syncService) {
			_dataService = dataService;
			_syncService = syncService;
		}
		[RelayCommand]
		public async Task InitializeAsync() {
			await GetStoreList();
			await GetMailPouches();
			await Task.Yield();
		}
		[RelayCommand]
		async Task OpenPopup() {
			PopupOpen = true;
		}
		[RelayCommand]
		async Task AddMailPouch() {
			if (SelectedStore == null) return;

			// Matches on the suffixed store string, so selecting "101N" finds a pouch whose
			// StoreId is "101N".
			MailPouch pouch = AllPouches.FirstOrDefault(p => p.StoreId == SelectedStore.Value.ToString());
			if (pouch != null) {
				// An Id of 0 means the local row has no key yet, so the table is reloaded once and
				// the add is abandoned if the Id is still 0.
				if (pouch.Id == 0) {
					await GetMailPouches();
					pouch = AllPouches.FirstOrDefault(p => p.StoreId == SelectedStore.Value.ToString());
					if (pouch.Id == 0) return;
				}
				pouch.Quantity += 1;
				pouch.IsDirty = true;
				await _dataService.UpdateLocalAsync(pouch, true);
			} else {
				pouch = new MailPouch() { StoreId = SelectedStore.Value.ToString(), Quantity = 1, Date = DateTime.Today, IsDirty = true };
				await _dataService.InsertLocalAsync(pouch);
			}

			_syncService.PushPendingChanges("DailyMailPouches");
			await GetMailPouches();
			await ClosePopup();
		}
		[RelayCommand]
		async Task DeleteMailPouch(CellData cell) {
			var item = cell.Item;
			if (item is MailPouch pouch) {
				// A row without a key is not deleted; the list is only refreshed.
				if (pouch.Id == 0) {
					await GetMailPouches();
					return;
				}
				bool delete = await Application.Current.MainPage.DisplayAlert("Confirm Deletion", "Are you sure you want to delete this entry?", "Okay", "Cancel");
				if (delete) {
					var t = new List<MailPouch> { pouch };
					string device = DeviceManager.DeviceName;

					// The single row goes to the server as a structured table parameter of type
					// dbo.mailPouch_Tvp, with the device name passed as @userId.
					var p = new[]
					{
						new SqlParameter("@pouch", t.ToDataTable()) { SqlDbType = SqlDbType.Structured, TypeName = "dbo.mailPouch_Tvp" },
						new SqlParameter("@userId", device)
				};

					await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteMailPouch", p);
					_syncService.PushPendingChanges("");
					await _dataService.RemoveLocalAsync(pouch);
					await GetMailPouches();
				}
			}
		}
		[RelayCommand]
		async Task ClosePopup() {
			// Clearing the selection means the next popup opens with no store chosen.
			SelectedStore = null;
			PopupOpen = false;
		}
		async Task GetStoreList() {
			var stores = await _dataService.GetLocalTableAsync<PortalStore>();
			var nStores = await _dataService.GetLocalTableAsync<NapaStore>();

			// NAPA stores come first, ordered by id, and get an "N" suffix; portal stores follow
			// in table order with a "B" suffix, so store 101 becomes "101N" or "101B".
			var nList = nStores.OrderBy(n => n.NapaStoreId).Select(s =>
						new ComboboxItem() {
							DisplayText = s.NapaStoreId + "N",
							Value = s.NapaStoreId + "N"
						});
			var bList = stores.Select(s =>
						new ComboboxItem() {
							DisplayText = s.StoreId + "B",
							Value = s.StoreId + "B"
						});

			StoreList = new ObservableCollection<ComboboxItem>([.. nList, .. bList]);
		}
		async Task GetMailPouches() {
			var pouches = await _dataService.GetLocalTableAsync<MailPouch>(m => !m.IsDeleted);
			AllPouches = pouches;
			// Sorts by the number in the first three characters of StoreId, so "101B" sorts as
			// 101.
			MailPouches = [.. AllPouches.OrderBy(x => int.Parse(x.StoreId.Substring(0, 3)))];
		}
	}
}
