/*
 * Shows per-date counts of warehouse return skids by transfer type and lets the user change how
 * many skids of one type exist on a date. BindReturnsData runs a grouped query over whsReturnSkids
 * and replaces ReturnSkids. MakeCorrections stores the tapped grid row in SelectedSkid and opens
 * the popup. AcceptCorrections compares that row's cached count with the entered number, inserts
 * or deletes rows one at a time, then clears the form and reloads. SelectedSkid links these steps,
 * so a row must be picked before corrections are accepted.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PortalApp.Interfaces;
using PortalApp.Services;
using Microsoft.Data.SqlClient;

namespace PortalApp.ViewModels
{
    public partial class ReturnsManagementViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;

        [ObservableProperty]
        private ObservableCollection<ReturnSkidDto> returnSkids = [];

        [ObservableProperty]
        private bool popupIsOpen;

        [ObservableProperty]
        private string selectedTransferType;

        [ObservableProperty]
        private int editSkidNum;

        /// <summary>
        /// Read once when the view model is built, with an empty string if no user is stored. It is
        /// written as receivedBy on inserted rows.
        /// </summary>
        public string User { get; } = Preferences.Get("User", string.Empty);
        /// <summary>
        /// These strings must match the switch cases in GetReturnCount and the returnType labels in
        /// the SQL. A new type needs all three changed, plus a DTO property.
        /// </summary>
        public List<string> TransferTypes { get; } = ["New", "Core", "Air", "Tower", "Bulk"];
        /// <summary>
        /// Set by MakeCorrections, read by AcceptCorrections and GetReturnCount, and reset to null
        /// by ClearEditForm.
        /// </summary>
        ReturnSkidDto SelectedSkid { get; set; }

        public ReturnsManagementViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            await BindReturnsData();
            await Task.Yield();
        }

        [RelayCommand]
        private async Task MakeCorrections(CellData cell)
        {
            // Cells whose item is not a ReturnSkidDto are ignored, and the popup stays closed.
            if (cell.Item is ReturnSkidDto skid)
            {
                SelectedSkid = skid;
                PopupIsOpen = true;
            }
        }

        [RelayCommand]
        private async Task AcceptCorrections()
        {
            // invalid entry checks
            if (SelectedTransferType is null || EditSkidNum < 0)
                return;

            // get existing number of skids of selected transfer type
            var oldNum = GetReturnCount(SelectedTransferType);
            // -1 means no row is selected or the type has no matching case, so nothing is changed.
            if (oldNum is -1)
                return;

            // if new number is larger, add skids,
            // if its smaller, remove skids
            if (oldNum > EditSkidNum)
            {
                // Example: oldNum 5 and EditSkidNum 2 give three deletes (i = 5, 4, 3). Each
                // delete removes at most one eligible row, so if fewer rows are eligible, the
                // reloaded count stays above 2.
                for (var i = oldNum; i > EditSkidNum; i--)
                    await RemoveReturn(SelectedTransferType, SelectedSkid.ReturnDate);
            }
            else
            {
                // Example: oldNum 2 and EditSkidNum 4 give two inserts. Equal values run neither
                // loop.
                for (var i = oldNum; i < EditSkidNum; i++)
                    await AddReturn(SelectedTransferType, SelectedSkid.ReturnDate);
            }

            // close and clear popup
            PopupIsOpen = false;
            // Also resets the type, the number and SelectedSkid, so the next correction starts
            // from an empty form.
            ClearEditForm();

            // refresh parent table
            await BindReturnsData();
        }

        [RelayCommand]
        private void ClearEditForm()
        {
            PopupIsOpen = false;
            SelectedTransferType = null;
            EditSkidNum = 0;
            SelectedSkid = null;
        }

        private async Task BindReturnsData()
        {
            // Returns one row per returnDate, with a conditional SUM per type. Only New and Core
            // get a completed/total string, such as "3/5" when 3 of 5 New skids are completed.
            var sql =
            @"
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
            ";
            var results = await SqlDataProvider.GetListFromQueryStringAsync<ReturnSkidDto>(sql, "Warehouse");
            // A new collection is assigned, not refilled, so the generated property raises its
            // change notification. Rows arrive in date order.
            ReturnSkids = new ObservableCollection<ReturnSkidDto>(results);
        }

        private async Task RemoveReturn(string field, DateTime date)
        {
            // TOP(1) deletes one arbitrary row per call. Only skids that are not completed and
            // have no returnEmployee can be removed. The date is sent as an MM-dd-yyyy string.
            var sql = "DELETE TOP(1) FROM whsReturnSkids WHERE returnType = @returnType AND returnDate = @returnDate AND completed = 0 AND returnEmployee IS NULL;";
            await SqlDataProvider.RunQueryAsync(sql,
                new SqlParameter("@returnType", (object)field ?? DBNull.Value),
                new SqlParameter("@returnDate", date.ToString("MM-dd-yyyy")));
        }

        private async Task AddReturn(string field, DateTime date)
        {
            // The new skid starts uncompleted, with no returnEmployee, so RemoveReturn can delete
            // it later.
            var sql =
            @"
                INSERT INTO whsReturnSkids(returnDate, returnType, receivedBy, completed) 
                VALUES(@returnDate, @returnType, @receivedBy, 0)
            ";
            await SqlDataProvider.RunQueryAsync(sql,
                new SqlParameter("@returnDate", date.ToString("MM-dd-yyyy")),
                new SqlParameter("@returnType", (object)field ?? DBNull.Value),
                new SqlParameter("@receivedBy", (object)User ?? DBNull.Value));
        }

        /// <summary>
        /// Counts come from the cached grid row, not the database, so they reflect the last
        /// BindReturnsData call.
        /// </summary>
        private int GetReturnCount(string field)
        {
            if (SelectedSkid is null)
                return -1;

            int count = -1;

            switch (field)
            {
                case "New":
                    count = SelectedSkid.NewReturns;
                    break;
                case "Core":
                    count = SelectedSkid.CoreReturns;
                    break;
                case "Air":
                    count = SelectedSkid.AirReturns;
                    break;
                case "Tower":
                    count = SelectedSkid.TowerReturns;
                    break;
                case "Bulk":
                    count = SelectedSkid.BulkReturns;
                    break;
                default:
                    break;
            }

            return count;
        }

        /// <summary>
        /// One aggregated row per return date, filled from the BindReturnsData query.
        /// </summary>
        public class ReturnSkidDto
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
    }
}
