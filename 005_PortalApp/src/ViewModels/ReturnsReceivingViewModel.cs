/*
 * Records incoming warehouse return skids and shows running totals of them. The form collects a
 * date, a skid count, a transfer type and, for Air or Tower, a store or zone. AcceptReturn checks
 * these values, inserts one row per skid through SqlDataProvider, resets the form with ClearReturn
 * and then reloads both grids. The store list is filled only by InitializeAsync, so that must run
 * before a store can be picked. Changing the transfer type switches which extra selector is shown.
 */
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.ViewModels
{
    public partial class ReturnsReceivingViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;

        /// <summary>
        /// Read once at construction, with an empty string if no "User" preference exists, and
        /// written as receivedBy on every inserted row.
        /// </summary>
        public string User { get; }

        [ObservableProperty]
        private DateTime? selectedDate;

        [ObservableProperty]
        private int numSkids;

        [ObservableProperty]
        private string selectedTransferType;
        public List<string> TransferTypes { get; }

        [ObservableProperty]
        private bool storeSelectorVisible;

        [ObservableProperty]
        private ObservableCollection<ComboboxItem> storeList;

        [ObservableProperty]
        private string selectedStore;

        [ObservableProperty]
        private ObservableCollection<AvailableReturnsDto> returnsData;

        [ObservableProperty]
        private ObservableCollection<UnprocessedReturnsDto> unprocessedData;

        [ObservableProperty]
        private bool zoneSelectorVisible;

        [ObservableProperty]
        private string selectedZone;
        public List<string> ZoneList { get; set; }

        public ReturnsReceivingViewModel(IDataService dataService, IDataSyncService syncService)
        {
            User = Preferences.Get("User", string.Empty);
            // These strings must match the literals in OnSelectedTransferTypeChanged, AcceptReturn
            // and the CASE expressions in BindGridData; a type outside them would be saved but
            // counted in no per-type column.
            TransferTypes = ["New", "Core", "Air", "Tower", "Bulk"];
            ZoneList = new[] { "TA", "TB", "TC", "TD", "TE", "TF", "TG", "TH", "TJ", "TK", "TM", "TN", "TP" }.ToList();
            _dataService = dataService;
            _syncService = syncService;
        }

        partial void OnSelectedTransferTypeChanged(string oldValue, string newValue)
        {
            // ClearReturn sets the type to null, and this early return leaves the visibility flags
            // as ClearReturn set them.
            if (string.IsNullOrEmpty(newValue))
                return;

            // For example, switching from Air to Tower hides the store selector and shows the zone
            // selector, while New, Core or Bulk hide both.
            StoreSelectorVisible = newValue == "Air";
            ZoneSelectorVisible = newValue == "Tower";

            OnPropertyChanged(nameof(StoreSelectorVisible));
            OnPropertyChanged(nameof(ZoneSelectorVisible));
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // The grids load first and the store list second, each awaited in turn, so a failure
            // in the grid query stops the store list from loading.
            await BindGridData();

            await BindStoreSelector();

            await Task.Yield();
        }

        [RelayCommand]
        private async Task AcceptReturn()
        {
            // Each guard returns silently with no message, so an incomplete form just does
            // nothing.
            if (SelectedDate == null || SelectedDate == DateTime.MinValue)
                return;

            if (NumSkids <= 0)
                return;

            if (SelectedTransferType == null)
                return;

            // Tower needs no zone to pass; with none chosen, the zone is stored as NULL.
            if (SelectedTransferType == "Air" && SelectedStore == null)
                return;

            // inserts one row per skid into the warehouse returns table
            var insert = @"
                DECLARE @i INT = 0; 
                WHILE @i < @count 
                BEGIN 
                    INSERT INTO whsReturnSkids(returnDate, returnType, receivedBy, completed, returnStoreId, returnZone) 
                    VALUES(@date, @returnType, @userId, 0, @storeId, @zone)
                    
                    SET @i = @i + 1;
                END
            ";

            // A store goes in only for Air and a zone only for Tower, with DBNull otherwise, so a
            // store or zone left over from an earlier type choice is not saved. For example, 3
            // skids of type Air for store "12" insert three rows, each with returnStoreId 12 and a
            // NULL returnZone.
            SqlParameter[] param =
            [
                new SqlParameter("@date", SelectedDate),
                new SqlParameter("@returnType", SelectedTransferType),
                new SqlParameter("@userId", User),
                new SqlParameter("@count", NumSkids),
                new SqlParameter("@storeId", SelectedTransferType == "Air" ? SelectedStore : DBNull.Value),
                new SqlParameter("@zone", SelectedTransferType == "Tower" ? (!string.IsNullOrEmpty(SelectedZone) ? SelectedZone : DBNull.Value) : DBNull.Value)
            ];

            // The WHILE loop runs as a single batch and inserts @count rows in one round trip.
            await SqlDataProvider.RunQueryAsync(insert, param);

            // The form is cleared only after the insert succeeds; if the query throws, the entries
            // stay for another try.
            ClearReturn();

            await BindGridData();
        }

        [RelayCommand]
        private void ClearReturn()
        {
            SelectedDate = null;
            NumSkids = 0;
            SelectedTransferType = null;
            SelectedStore = null;
            StoreSelectorVisible = false;
            SelectedZone = null;
            ZoneSelectorVisible = false;
        }

        #region private methods

        private async Task BindStoreSelector()
        {
            // The store ids come from Portal.StoreInfo through the connection named "Payroll",
            // sorted by storeId.
            var storeNumbers = (await SqlDataProvider.GetDataTableFromQueryStringAsync(
                "USE Portal; SELECT storeId FROM StoreInfo ORDER BY storeId",
                "Payroll"))
                .AsEnumerable()
                .Select(row => row.Field<string>("storeId"))
                .ToList();

            // Each item uses the storeId as both its text and its value, so SelectedStore ends up
            // holding the storeId string.
            StoreList = new ObservableCollection<ComboboxItem>(
                storeNumbers.Select(s => new ComboboxItem
                {
                    DisplayText = s,
                    Value = s
                }).ToList());
        }

        private async Task BindGridData()
        {
            // One batch returns two result sets. The first has one row per returnDate with the
            // skid count for each type and "completed/total" strings for New and Core; for
            // example, 2 of 5 New skids completed gives "2/5". The second is a single row that
            // counts uncompleted skids.
            var query = @"
                SELECT
	                returnDate,
                    SUM(CASE WHEN returnType = 'New' THEN 1 ELSE 0 END) AS newReturns,
                    SUM(CASE WHEN returnType = 'Core' THEN 1 ELSE 0 END) AS coreReturns,
	                SUM(CASE WHEN returnType = 'Air' THEN 1 ELSE 0 END) AS airReturns,
	                SUM(CASE WHEN returnType = 'Tower' THEN 1 ELSE 0 END) AS towerReturns,
	                SUM(CASE WHEN returnType = 'Bulk' THEN 1 ELSE 0 END) AS bulkReturns,
                    CAST(SUM(CASE WHEN returnType = 'New' AND completed = 1 THEN 1 ELSE 0 END) AS VARCHAR) + '/' + CAST(SUM(CASE WHEN returnType = 'New' THEN 1 ELSE 0 END) AS VARCHAR) as newCompleted,
	                CAST(SUM(CASE WHEN returnType = 'Core' AND completed = 1 THEN 1 ELSE 0 END) AS VARCHAR) + '/' + CAST(SUM(CASE WHEN returnType = 'Core' THEN 1 ELSE 0 END) AS VARCHAR) AS coreCompleted
                FROM whsReturnSkids
                GROUP BY returnDate
                ORDER BY returnDate
                
                SELECT
                    SUM(CASE WHEN returnType = 'New' AND completed = 0 THEN 1 ELSE 0 END) as newUnprocessed,
                    SUM(CASE WHEN returnType = 'Air' AND completed = 0 THEN 1 ELSE 0 END) as airUnprocessed,
                    SUM(CASE WHEN returnType = 'Tower' AND completed = 0 THEN 1 ELSE 0 END) as towerUnprocessed,
                    SUM(CASE WHEN returnType = 'Bulk' AND completed = 0 THEN 1 ELSE 0 END) as bulkUnprocessed,
                    SUM(CASE WHEN completed = 0 THEN 1 ELSE 0 END) as totalUnprocessed
                FROM whsReturnSkids;
            ";

            var dataSet = await SqlDataProvider.GetDataSetFromQueryStringAsync(query, "Warehouse");

            // The table indexes follow the order of the two SELECTs, so reordering the query would
            // hand each DTO the wrong table.
            var gridData = dataSet.Tables[0].ToList<AvailableReturnsDto>();
            var unprocessedData = dataSet.Tables[1].ToList<UnprocessedReturnsDto>();

            // The collections are replaced rather than changed in place, so the property setters
            // raise change notifications for the new lists.
            ReturnsData = new ObservableCollection<AvailableReturnsDto>(gridData);
            UnprocessedData = new ObservableCollection<UnprocessedReturnsDto>(unprocessedData);
        }

        #endregion

        #region internal classes

        /// <summary>
        /// One grid row for each returnDate; NewCompleted and CoreCompleted are preformatted
        /// "completed/total" text, not numbers.
        /// </summary>
        public class AvailableReturnsDto
        {
            public DateTime ReturnDate { get; set; }
            public int NewReturns { get; set; }
            public int CoreReturns { get; set; }
            public int AirReturns { get; set; }
            public int TowerReturns { get; set; }
            public int BulkReturns { get; set; }
            public string NewCompleted { get; set; }
            public string CoreCompleted { get; set; }
        }

        /// <summary>
        /// Filled from the single totals row; TotalUnprocessed counts every type, including Core,
        /// which has no column of its own.
        /// </summary>
        public class UnprocessedReturnsDto
        {
            public int NewUnprocessed { get; set; }
            public int AirUnprocessed { get; set; }
            public int TowerUnprocessed { get; set; }
            public int BulkUnprocessed { get; set; }
            public int TotalUnprocessed { get; set; }
        }

        #endregion
    }
}
