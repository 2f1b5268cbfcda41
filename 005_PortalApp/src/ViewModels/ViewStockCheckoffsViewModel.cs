/*
 * Guides a cascading choice of shipping run, then store, then date, and loads the stock order
 * checkoff rows that match. InitializeAsync clears the choices and fills the run list from the
 * local table of visible runs. Each generated change hook starts the next step. A new run clears
 * the store and results, then loads that run's stores. A new store or date runs the Warehouse
 * query once all three values are set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels
{
    public partial class ViewStockCheckoffsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;

        [ObservableProperty]
        private ObservableCollection<ComboboxItem> runsList;

        [ObservableProperty]
        private string selectedRun;

        [ObservableProperty]
        private ObservableCollection<ComboboxItem> storesList;

        [ObservableProperty]
        private bool storeSelectorEnabled;

        [ObservableProperty]
        private string selectedStore;

        [ObservableProperty]
        private DateTime? selectedDate;

        [ObservableProperty]
        private ObservableCollection<StockOrderCheckoff> stockData;

        private string User => Microsoft.Maui.Storage.Preferences.Get("User", string.Empty);

        public ViewStockCheckoffsViewModel(IDataService dataservice)
        {
            _dataService = dataservice;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // The toolkit calls OnSelectedRunChanged only when the value really changes, so this
            // clears the store and stock data only if a run was selected.
            SelectedRun = null;
            StoresList = new ObservableCollection<ComboboxItem>();
            StoreSelectorEnabled = false;
            SelectedStore = null;
            SelectedDate = null;


            // Hands control back to the caller before the run list loads, so the command's
            // synchronous part ends with the cleared state.
            await Task.Yield();

            await GetRunsList();
        }


        private async Task GetRunsList()
        {
            var runsList = await _dataService.GetLocalTableAsync<ShippingRun>(r => r.RunVisible);

            // The runs are sorted as numbers, so "2" comes before "10". A RunId that is not
            // numeric makes int.Parse throw.
            RunsList = new ObservableCollection<ComboboxItem>(
                runsList
                    .OrderBy(r => int.Parse(r.RunId))
                    .Select(r => new ComboboxItem { DisplayText = r.RunId, Value = r.RunId })
                    .ToList()
            );
        }


        private async Task GetRunStoresList()
        {
            // Run "2" matches every run id that starts with "2" and leaves out store "100s", which
            // the numeric sort below could not parse. Other runs must match exactly.
            var storesList = SelectedRun != "2" 
                ? await _dataService.GetLocalTableAsync<ShippingRunStore>(s => s.WhsShipRunId == SelectedRun)
                : await _dataService.GetLocalTableAsync<ShippingRunStore>(s => s.WhsShipRunId.StartsWith(SelectedRun) && s.WhsShipStoreId != "100s");

            StoresList = new ObservableCollection<ComboboxItem>(
                storesList
                    .OrderBy(s => int.Parse(s.WhsShipStoreId))
                    .Select(s => new ComboboxItem { DisplayText = s.WhsShipStoreId, Value = s.WhsShipStoreId })
                    .ToList()
            );

            // The store picker stays disabled when the run has no stores.
            StoreSelectorEnabled = StoresList.Count > 0;
        }


        private async Task GetOrderedStockData()
        {
            if (string.IsNullOrEmpty(SelectedStore) || SelectedDate == null) return;

            // The store is matched as a prefix, so "12" also matches "120". Casting pickDate to a
            // date drops the time of day before it is compared with the yyyyMMdd parameter.
            var query = "USE warehouse; SELECT * FROM stockOrderCheckoff WHERE storeId LIKE @store+'%' AND CAST(pickDate AS DATE) = @date";
            var parameters = new[]
            {
                new Microsoft.Data.SqlClient.SqlParameter("@store", SelectedStore),
                new Microsoft.Data.SqlClient.SqlParameter("@date", SelectedDate?.ToString("yyyyMMdd"))
            };

            var data = await SqlDataProvider.GetListFromQueryStringAsync<StockOrderCheckoff>(query, "Warehouse", parameters);

            StockData = new ObservableCollection<StockOrderCheckoff>(data);
        }


        async partial void OnSelectedRunChanged(string oldValue, string newValue)
        {
            SelectedStore = null;
            StockData = new ObservableCollection<StockOrderCheckoff>();

            if (string.IsNullOrEmpty(newValue)) return;

            await GetRunStoresList();
        }


        async partial void OnSelectedStoreChanged(string oldValue, string newValue)
        {
            // A store only triggers the query when a run and a date are already chosen. Clearing
            // the store in OnSelectedRunChanged therefore ends here.
            if (string.IsNullOrEmpty(newValue) || string.IsNullOrEmpty(SelectedRun)) return;
            if (!SelectedDate.HasValue) return; 

            await GetOrderedStockData();
        }


        async partial void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            // The date handler checks newValue because it holds the date just chosen.
            if (string.IsNullOrEmpty(SelectedStore) || string.IsNullOrEmpty(SelectedRun)) return;
            if (!newValue.HasValue) return;

            await GetOrderedStockData();
        }
    }
}
