/*
 * Backs a screen that lists zone checkoff records filtered by zone, date and status. A change to
 * any of the three observable selections calls GetZoneOrderData. That method builds a
 * parameterised SQL query and runs it through SqlDataProvider on the "Warehouse" connection. It
 * then replaces OrderData with the returned rows. InitializeAsync clears the selections and the
 * grid, setting the zone to null first so the later date and status changes skip the query.
 */
using System.Collections.ObjectModel;
using PortalApp.Interfaces;
using DevExpress.Maui.Charts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Services;

namespace PortalApp.ViewModels
{
    public partial class ViewZoneCheckoffsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataservice;

        #region Properties

        private string User => Preferences.Get("User", string.Empty);
        public List<string> ZonesList { get; }
        public List<string> StatusList { get; }

        [ObservableProperty]
        private string selectedZone;

        [ObservableProperty]
        private Nullable<DateTime> selectedDate;

        [ObservableProperty]
        private string selectedStatus;

        [ObservableProperty]
        private ObservableCollection<ZoneCheckoff> orderData;
        #endregion

        #region Constructor

        public ViewZoneCheckoffsViewModel(IDataService dataservice)
        {
            // "All" is turned into the LIKE wildcard "%" when querying, so it matches every zone.
            ZonesList = [ "All", "BU", "EX", "TA", "TB", "TC", "TD", "TE", "TF", "TG", "TH", "TJ", "TK", "TL", "TM", "TN", "TP" ];
            StatusList = [ "Complete", "Claimed", "Incomplete" ];
            // Writes the backing field directly, so no change handler fires during construction.
            selectedStatus = "Complete";
            _dataservice = dataservice;
        }
        #endregion

        #region Property Changes

        async partial void OnSelectedZoneChanged(string oldValue, string newValue)
        {
            // A null date passes this comparison, but GetZoneOrderData returns early when the date
            // is null.
            if (!string.IsNullOrEmpty(SelectedZone) && SelectedDate != DateTime.MinValue)
                await GetZoneOrderData();
        }

        async partial void OnSelectedDateChanged(Nullable<DateTime> oldValue, Nullable<DateTime> newValue)
        {
            // Uses newValue, which already equals SelectedDate when the generated setter calls
            // this handler.
            if (!string.IsNullOrEmpty(SelectedZone) && newValue != DateTime.MinValue)
                await GetZoneOrderData();
        }

        async partial void OnSelectedStatusChanged(string oldValue, string newValue)
        {
            if (!string.IsNullOrEmpty(SelectedZone) && SelectedDate != DateTime.MinValue)
                await GetZoneOrderData();
        }
        #endregion

        #region Commands

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // The zone is cleared first so that the date and status changes below find an empty
            // zone and do not query.
            SelectedZone = null;
            SelectedDate = null;
            SelectedStatus = "Complete";
            OrderData = new ObservableCollection<ZoneCheckoff>();
            await Task.Yield();
        }

        /// <summary>
        /// The date is sent as text in yyyyMMdd form, so 5 March 2024 becomes "20240305". The LEFT
        /// JOIN keeps checkoffs that have no stock order row for the same store and pick date.
        /// DISTINCT drops duplicate rows that the join can produce.
        /// </summary>
        private async Task GetZoneOrderData()
        {
            if (string.IsNullOrEmpty(SelectedZone)) return;
            if (SelectedDate is null) return;

            // query
            string sqlCommand = @"
                USE warehouse; 
                SELECT DISTINCT 
                      z.[id]
                    , z.[storeId]
                    , s.poNumber
                    , z.[zone]
                    , z.[run]
                    , z.[orderDate]
                    , z.[pickerId]
                    , TRY_CONVERT(TIME(7), z.[startTime])  AS startTime
                    , TRY_CONVERT(TIME(7), z.[finishTime]) AS finishTime
                    , z.[totalItems]
                    , z.[orderStatus]
                FROM warehouse.dbo.whsZoneCompleteCheckoff z
                LEFT JOIN stockOrderCheckoff s
                    ON s.storeId = z.storeId
                    AND s.pickDate = z.orderDate
                WHERE z.orderDate = @date
                  AND z.[zone] LIKE @zone
                  AND z.orderStatus = @status
                ORDER BY z.storeId;
            ";

            // parameters
            SqlParameter[] parameters =
            [
                new("@date",   SelectedDate?.ToString("yyyyMMdd")),
                new("@zone",   SelectedZone == "All" ? "%" : SelectedZone),
                new("@status", SelectedStatus)
            ];

            // get data
            var data = await SqlDataProvider.GetListFromQueryStringAsync<ZoneCheckoff>(sqlCommand, "Warehouse", parameters);
            // Replacing the collection rather than editing it makes the generated property raise a
            // change notification for bound views.
            OrderData = new ObservableCollection<ZoneCheckoff>(data);
        }


        /// <summary>
        /// Holds one result row. StartTime and FinishTime are nullable because TRY_CONVERT yields
        /// NULL for text that is not a valid time. PoNumber is null when the join found no stock
        /// order.
        /// </summary>
        public class ZoneCheckoff
        {
            public int Id { get; set; }
            public string StoreId { get; set; }
            public string PoNumber { get; set; }
            public string Zone { get; set; }
            public string Run { get; set; }
            public string PickerId { get; set; }
            public DateTime OrderDate { get; set; }
            public TimeSpan? StartTime { get; set; }
            public TimeSpan? FinishTime { get; set; }
            public int TotalItems { get; set; }
            public string OrderStatus { get; set; }
        }

        #endregion
    }
}
