/*
 * Backs a screen that lists run-to-store pairings kept in local storage, lets the user add one
 * through a popup and delete one after confirming. InitializeAsync loads the pairings first and
 * then fills the run and store pick lists. After every insert or delete, the whole local table is
 * reloaded and the grid collection is rebuilt rather than edited in place. Run choices come from
 * the local ShippingRun table, and store choices come from a SQL query.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels
{
    public partial class ShippingStoresViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        /// <summary>
        /// Unsorted copy of the table from the last load; each call to GetRunStores replaces it.
        /// </summary>
        private List<ShippingRunStore> AllStores { get; set; }

        private string User => Preferences.Get("User", string.Empty);

        [ObservableProperty]
        private ObservableCollection<ShippingRunStore> shippingStores = new ObservableCollection<ShippingRunStore>();

        [ObservableProperty]
        private ObservableCollection<string> runList = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> storeList = new ObservableCollection<string>();

        [ObservableProperty]
        private bool newPopupOpen = false;

        [ObservableProperty]
        private string newRunId = string.Empty;

        [ObservableProperty]
        private string newRunStore = string.Empty;

        public ShippingStoresViewModel(IDataService dataService)
        {
            _dataService = dataService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            await GetRunStores();
            await BindSelectorData();
            await Task.Yield();
        }

        [RelayCommand]
        private async Task OpenNewPopup()
        {
            NewPopupOpen = true;
        }

        [RelayCommand]
        private async Task AddNewStore()
        {
            // Both fields must be non-empty, otherwise the command does nothing and the popup
            // stays open.
            if (string.IsNullOrEmpty(NewRunId) || string.IsNullOrEmpty(NewRunStore)) return;

            var newRecord = new ShippingRunStore
            {
                WhsShipRunId = NewRunId,
                WhsShipStoreId = NewRunStore
            };

            await _dataService.InsertLocalAsync(newRecord);

            await GetRunStores();

            // Runs only after a successful insert and reload, and clears the fields so the next
            // add starts blank.
            await CloseNewPopup();
        }

        [RelayCommand]
        private async Task CloseNewPopup()
        {
            NewRunId = string.Empty;
            NewRunStore = string.Empty;
            NewPopupOpen = false;
        }

        [RelayCommand]
        private async Task DeleteRunStore(CellData cell)
        {
            // The grid row's bound object; rows that are not ShippingRunStore are ignored.
            var item = cell.Item;
            if (item is ShippingRunStore store)
            {
                var confirm = await Application.Current.MainPage.DisplayAlert("Confirm Deletion",
                    "Are you sure you want to delete this run store?", "Okay", "Cancel");

                if (confirm)
                {
                    await _dataService.RemoveLocalAsync(store);
                    await GetRunStores();
                }
            }
        }

        private async Task BindSelectorData()
        {
            var allRunsList = await _dataService.GetLocalTableAsync<ShippingRun>();
            // Stripping A, B and C lets ids sort by number, so "10A", "2C" and "3B" come out as
            // 2C, 3B, 10A instead of in string order. Any other non-digit character makes
            // int.Parse throw.
            RunList = new ObservableCollection<string>(allRunsList
                .Where(r => r.RunId != "2")
                .OrderBy(r => int.Parse(r.RunId.Replace("A", string.Empty).Replace("B", string.Empty).Replace("C", string.Empty)))
                .Select(r => r.RunId));

            // Only DisplayText is kept, so stores appear in the query's storeID order.
            var storesList = await SqlDataProvider.GetListFromQueryStringAsync<ComboboxItem>("USE Portal; SELECT storeID AS DisplayText, storeID AS Value FROM storeInfo ORDER BY storeID;", "Payroll");
            StoreList = new ObservableCollection<string>(storesList.Select(s => s.DisplayText));
        }

        private async Task GetRunStores()
        {
            AllStores = await _dataService.GetLocalTableAsync<ShippingRunStore>();
            // Uses the same numeric run ordering as the run list; ties within a run are ordered by
            // store id as a string.
            ShippingStores = new ObservableCollection<ShippingRunStore>(AllStores
                .OrderBy(r => int.Parse(r.WhsShipRunId.Replace("A", string.Empty).Replace("B", string.Empty).Replace("C", string.Empty)))
                .ThenBy(r => r.WhsShipStoreId));
        }
    }
}
