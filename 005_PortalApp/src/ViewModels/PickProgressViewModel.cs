/*
 * Drives a pick-progress dashboard. It loads per-zone picked and not-picked counts from a stored
 * procedure, a pivoted table of order counts per order type, and a picked series with an extra
 * summed bar, then publishes them for binding. InitializeAsync does the first load and starts a
 * timer that reloads on the main thread every ten seconds, and Cleanup stops the timer. Each load
 * in GetProgressData replaces the chart collections wholesale, so bound views see one property
 * change per series rather than item-level changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.Views;
using System;
using System.Data;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using DevExpress.Data.Filtering;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

namespace PortalApp.ViewModels
{
    public partial class PickProgressViewModel : ObservableObject, IViewModel
    {

        private IDataService _dataService;
        /// <summary>
        /// Thread-pool timer created by InitializeAsync and disposed by Cleanup; it is null before
        /// initialization and after cleanup.
        /// </summary>
        private Timer _timer;
        private string User => Microsoft.Maui.Storage.Preferences.Get("User", string.Empty);

        private ObservableCollection<ChartPoint> progressData = new ObservableCollection<ChartPoint>();
        public ObservableCollection<ChartPoint> ProgressData
        {
            get => progressData;
            set
            {
                progressData = value;
                OnPropertyChanged(nameof(ProgressData));
            }
        }
        private ObservableCollection<ChartPoint> unpickedData = new ObservableCollection<ChartPoint>();
        public ObservableCollection<ChartPoint> UnpickedData
        {
            get => unpickedData;
            set
            {
                unpickedData = value;
                OnPropertyChanged(nameof(UnpickedData));
            }
        }

        private ObservableCollection<ChartPoint> pickData = new ObservableCollection<ChartPoint>();
        public ObservableCollection<ChartPoint> PickData
        {
            get => pickData;
            set
            {
                pickData = value;
                OnPropertyChanged(nameof(PickData));
            }
        }
        /// <summary>
        /// Pivoted result of the second query, with one row per order type and one column per
        /// two-character zone prefix plus Total. The column set follows the data, so it is exposed
        /// as a DataTable and its change is raised by hand after each load.
        /// </summary>
        public DataTable CaltelioPickData { get; set; } = new DataTable();
        public DataTable SoldemexPickData { get; set; } = new DataTable();
        private string lastUpdateText = "Last update: just now";
        public string LastUpdateText
        {
            get => lastUpdateText;
            set
            {
                lastUpdateText = value;
                OnPropertyChanged(nameof(LastUpdateText));
            }
        }

        /// <summary>
        /// One bar of a chart series: Label holds the zone text and Value holds the count for that
        /// zone.
        /// </summary>
        public class ChartPoint
        {
            public string Label { get; set; }
            public int Value { get; set; }
        }

        public PickProgressViewModel(IDataService dataService)
        {
            _dataService = dataService;

        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Hands control back to the caller before the first query starts, so the call does not
            // run synchronously up to the database round trip.
            await Task.Yield();
			await GetProgressData();

            // A zero due time makes the first tick fire at once, so data is reloaded right after
            // this initial load and then every ten seconds.
            _timer = new Timer(OnTimerTick, null, TimeSpan.Zero, TimeSpan.FromSeconds(10));
        }

        [RelayCommand]
        public async Task Cleanup()
        {
            // Timer.Dispose does not wait for a callback that is already running, so a reload
            // already posted to the main thread may still complete after this.
            _timer?.Dispose();
            _timer = null;
        }


        private async void OnTimerTick(object? state)
        {
            // Timer callbacks run on a pool thread, so the reload is posted to the main thread and
            // bound properties change there. The catch keeps a failed query from escaping the
            // async void lambda and leaves LastUpdateText at its previous value.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await GetProgressData();
                    LastUpdateText = "Last updated: " + DateTime.Now.ToString("hh:mm:ss tt");
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            });

        }
        private async Task GetProgressData()
        {
            var date = DateTime.Now;
            // Before 09:00 the previous working day is reported. Monday 08:30 queries the prior
            // Friday (minus three days), and Tuesday 08:30 queries Monday; any later time uses
            // today. The date is passed to the procedure as a yyyyMMdd string.
            if(date.TimeOfDay < new TimeSpan(09, 0, 0))
            {
                date = (date.DayOfWeek == DayOfWeek.Monday) ? date.AddDays(-3) : date.AddDays(-1);
            }
            DataTable results = await SqlDataProvider.GetDataTableFromQueryStringAsync("USE warehouse; EXEC getZoneProgression @date", "Warehouse",
                new SqlParameter("@date", date.ToString("yyyyMMdd"))
            );
            var filteredData = results.AsEnumerable()
                .Where(row => !string.IsNullOrWhiteSpace(row.Field<string>("Zone")));

            // CopyToDataTable throws on an empty sequence, so when every row has a blank zone an
            // empty clone with the same columns is used instead.
            results = filteredData.Any() 
                ? filteredData.CopyToDataTable()
                : results.Clone();

            // Field<int> throws on a database null, so picked and notPicked must be non-null in
            // every remaining row.
            ProgressData = new ObservableCollection<ChartPoint>(
                results
                    .AsEnumerable()
                    .Select(row => new ChartPoint
                    {
                        Label = row.Field<string>("zone"),
                        Value = row.Field<int>("picked")
                    })
                    .ToList());

            UnpickedData = new ObservableCollection<ChartPoint>(
                results
                    .AsEnumerable()
                    .Select(row => new ChartPoint
                    {
                        Label = row.Field<string>("zone"),
                        Value = row.Field<int>("notPicked")
                    })
                    .ToList());


            // Groups dailyStockOrders rows of types B and N by the first two characters of zone.
            // It then pivots them into one column per prefix in alphabetical order, shows missing
            // counts as 0, and adds a Total column that sums them.
            CaltelioPickData = await SqlDataProvider.GetDataTableFromQueryStringAsync(@"
                DECLARE @cols NVARCHAR(MAX);
                DECLARE @selectCols NVARCHAR(MAX);
                DECLARE @totalCols NVARCHAR(MAX);
                DECLARE @sql NVARCHAR(MAX);

                -- Build the pivot column list in alphabetical order
                SELECT
                    @cols = STRING_AGG(QUOTENAME(Zone), ',')
                        WITHIN GROUP (ORDER BY Zone),
                    @selectCols = STRING_AGG(
                        'ISNULL(' + QUOTENAME(Zone) + ', 0) AS ' + QUOTENAME(Zone),
                        ','
                    ) WITHIN GROUP (ORDER BY Zone),
                    @totalCols = STRING_AGG(
                        'ISNULL(' + QUOTENAME(Zone) + ', 0)',
                        ' + '
                    ) WITHIN GROUP (ORDER BY Zone)
                FROM (
                    SELECT DISTINCT SUBSTRING([zone], 1, 2) AS Zone
                    FROM dailyStockOrders
                ) z;

                -- Build the dynamic SQL
                SET @sql = '
                WITH src AS (
                    SELECT
                        CASE [type]
                            WHEN ''B'' THEN ''Caltelio''
                            WHEN ''N'' THEN ''Soldemex''
                        END AS Company,
                        SUBSTRING([zone], 1, 2) AS Zone,
                        COUNT(*) AS OrderCount
                    FROM dailyStockOrders
                    WHERE [type] IN (''B'', ''N'')
                    GROUP BY
                        CASE [type]
                            WHEN ''B'' THEN ''Caltelio''
                            WHEN ''N'' THEN ''Soldemex''
                        END,
                        SUBSTRING([zone], 1, 2)
                )
                SELECT
                    Company,
                    ' + @selectCols + ',
                    ' + @totalCols + ' AS Total
                FROM src
                PIVOT (
                    SUM(OrderCount)
                    FOR Zone IN (' + @cols + ')
                ) p
                ORDER BY Company;';

                EXEC sp_executesql @sql;
            ", "Warehouse" );
            OnPropertyChanged(nameof(CaltelioPickData));

            // Adds a "BEN" bar whose picked value is the sum of caltelioStock over all zone rows,
            // with nulls counted as 0; zones giving 5 and 7 give 12.
            var caltelioRow = results.NewRow();
            caltelioRow["zone"] = "BEN";
            caltelioRow["picked"] = results.AsEnumerable().Sum(r => r.Field<int?>("caltelioStock") ?? 0);
            caltelioRow["notPicked"] = 0;

            // Insert at top
            results.Rows.InsertAt(caltelioRow, 0);
            // Built after the extra row is inserted, so the summed bar comes first, followed by
            // the zone bars in query order.
            PickData = new ObservableCollection<ChartPoint>(
                results
                    .AsEnumerable()
                    .Select(row => new ChartPoint
                    {
                        Label = row.Field<string>("zone"),
                        Value = row.Field<int>("picked")
                    })
                    .ToList());
        }
    }
}
