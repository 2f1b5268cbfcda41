/*
 * Loads stock-order checkoff metrics from the warehouse database and exposes them as five chart
 * series for the view's bindings. The constructor sets the default date range and view type,
 * starts GetMetrics, then makes the view its own binding context. GetMetrics runs one
 * multi-statement SQL batch and maps each returned table, by position, into a collection of
 * ChartPoint values keyed by pick date. Each series property replaces its whole collection and
 * raises a change notification, so bound charts pick up the data when the query completes.
 */
using PortalApp.Services;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using System.Text.Json;
using System.Linq;
using System.Data;
using System.Collections.ObjectModel;
using DevExpress.Maui.Charts;
using Microsoft.Maui.Graphics;

namespace PortalApp.ReportViews 
{ 
    public partial class StockOrderMetricsView : ContentView
    {
        /// <summary>
        /// Set once from the constructor argument; GetMetrics does not read it.
        /// </summary>
        private readonly DateTime SelectedDate;

        /// <summary>
        /// Filled with every DateTimeMeasureUnit and AggregationType value so pickers can offer all
        /// of them.
        /// </summary>
        public List<DateTimeMeasureUnit> ViewTypeList { get; set; }
        public List<AggregationType> AggregateTypeList { get; set; }


        #region Fields
        DateTime startDate;
        DateTime endDate;
        DateTimeMeasureUnit selectedViewType;
        AggregationType aggregateType;
        /// <summary>
        /// These start empty, so bindings see empty series until GetMetrics assigns the query
        /// results.
        /// </summary>
        private ObservableCollection<ChartPoint> tower1Data = new();
        private ObservableCollection<ChartPoint> tower2Data = new();
        private ObservableCollection<ChartPoint> bulkData = new();
        private ObservableCollection<ChartPoint> totalsData = new();
        private ObservableCollection<ChartPoint> pickTimeData = new();
        #endregion

        #region Properties
        public DateTime StartDate { get => startDate; set { startDate = value; OnPropertyChanged(nameof(StartDate)); } }
        public DateTime EndDate { get => endDate; set { endDate = value; OnPropertyChanged(nameof(EndDate)); } }
        public DateTimeMeasureUnit SelectedViewType { get => selectedViewType; set { selectedViewType = value; OnPropertyChanged(nameof(SelectedViewType)); } }
        public AggregationType AggregateType { get => aggregateType; set { aggregateType = value; OnPropertyChanged(nameof(AggregateType)); } }

        /// <summary>
        /// The setters swap the whole collection rather than editing it in place, so the
        /// OnPropertyChanged call is what tells the charts to redraw.
        /// </summary>
        public ObservableCollection<ChartPoint> Tower1Data
        {
            get => tower1Data;
            set { tower1Data = value; OnPropertyChanged(nameof(Tower1Data)); }
        }
        public ObservableCollection<ChartPoint> Tower2Data
        {
            get => tower2Data;
            set { tower2Data = value; OnPropertyChanged(nameof(Tower2Data)); }
        }
        public ObservableCollection<ChartPoint> BulkData
        {
            get => bulkData;
            set { bulkData = value; OnPropertyChanged(nameof(BulkData)); }
        }
        public ObservableCollection<ChartPoint> TotalsData
        {
            get => totalsData;
            set { totalsData = value; OnPropertyChanged(nameof(TotalsData)); }
        }
        public ObservableCollection<ChartPoint> PickTimeData
        {
            get => pickTimeData;
            set { pickTimeData = value; OnPropertyChanged(nameof(PickTimeData)); }
        }
        #endregion

        public StockOrderMetricsView(DateTime date)
        {
            InitializeComponent();
            SelectedDate = date;
            // The charts open on the month that ends on the selected date, one point a day.
            ViewTypeList = Enum.GetValues<DateTimeMeasureUnit>().ToList();
            AggregateTypeList = Enum.GetValues<AggregationType>().ToList();
            // AddMonths clamps to the last valid day, so 31 March gives a start of 28 or 29
            // February.
            StartDate = date.AddMonths(-1);
            EndDate = date;
            SelectedViewType = DateTimeMeasureUnit.Day;
            // GetMetrics is async void, so the constructor goes on once GetMetrics first awaits.
            // The series may arrive after BindingContext is set, and their change notifications
            // update the charts either way.
            GetMetrics();
            BindingContext = this;
        }

        private async void GetMetrics()
        {
            // The batch returns five result sets in this order: tower zones, other non-bulk zones,
            // bulk zones, pick span, and all orders. In SQL Server, SUBSTRING with start 0 and
            // length 3 yields the first two characters, so zone 'TB07' compares as 'TB'. Pick span
            // is the minutes from the first to the last pickTime on a date, so 08:00 to 14:30
            // gives 390.
            string sql = @"
            USE warehouse;
            SELECT
                pickDate,
                ISNULL(COUNT(*), 0) AS orderCount
            FROM stockOrderCheckoff
            WHERE SUBSTRING([zone], 0, 3) IN ('TA', 'TB', 'TC', 'TD', 'TM')
            GROUP BY pickDate
            ORDER BY pickDate;
            SELECT
                pickDate,
                ISNULL(COUNT(*), 0) AS orderCount
            FROM stockOrderCheckoff
            WHERE SUBSTRING([zone], 0, 3) NOT IN ('TA', 'TB', 'TC', 'TD', 'TM') AND [zone] NOT LIKE 'BU%'
            GROUP BY pickDate
            ORDER BY pickDate;
            SELECT
                pickDate,
                ISNULL(COUNT(*), 0) AS orderCount
            FROM stockOrderCheckoff
            WHERE [zone] LIKE 'BU%'
            GROUP BY pickDate
            ORDER BY pickDate;
            SELECT
                pickDate,
                ISNULL(DATEDIFF(MINUTE, MIN(pickTime), MAX(pickTime)), 0) AS totalTime
            FROM stockOrderCheckoff
            GROUP BY pickDate
            ORDER BY pickDate;
                SELECT
                pickDate,
                ISNULL(COUNT(*), 0) AS orderCount
            FROM stockOrderCheckoff
            GROUP BY pickDate
            ORDER BY pickDate;
        ";
            DataSet resultSet;
            try
            {
                // Any failure from the query is written to debug output and the method returns,
                // leaving the previous series in place.
                resultSet = await SqlDataProvider.GetDataSetFromQueryStringAsync(sql, "Warehouse");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                return;
            }
            // The tables are read by index, so reordering or adding SELECT statements in the batch
            // means changing these indices and the mappings below.
            DataTable dt1 = resultSet.Tables[0];
            DataTable dt2 = resultSet.Tables[1];
            DataTable dt3 = resultSet.Tables[2];
            DataTable dt4 = resultSet.Tables[3];
            DataTable dt5 = resultSet.Tables[4];
            // Field<int> matches the integer produced by COUNT and DATEDIFF, and each row becomes
            // one point labelled by its pickDate.
            Tower1Data = new(dt1.AsEnumerable()
                        .Select(t => new ChartPoint { Label = t.Field<DateTime>("pickDate"), Value = t.Field<int>("orderCount") }).ToList());
            Tower2Data = new(dt2.AsEnumerable()
                        .Select(t => new ChartPoint { Label = t.Field<DateTime>("pickDate"), Value = t.Field<int>("orderCount") }).ToList());
            BulkData = new(dt3.AsEnumerable()
                        .Select(t => new ChartPoint { Label = t.Field<DateTime>("pickDate"), Value = t.Field<int>("orderCount") }).ToList());
            // Value here holds minutes, not an order count.
            PickTimeData = new(dt4.AsEnumerable()
                        .Select(t => new ChartPoint { Label = t.Field<DateTime>("pickDate"), Value = t.Field<int>("totalTime") }).ToList());
            TotalsData = new(dt5.AsEnumerable()
                        .Select(t => new ChartPoint { Label = t.Field<DateTime>("pickDate"), Value = t.Field<int>("orderCount") }).ToList());
        }

        /// <summary>
        /// One chart point holds the pick date for the argument axis and either an order count or a
        /// number of minutes as its value.
        /// </summary>
        public class ChartPoint
        {
            public DateTime Label { get; set; }
            public int Value { get; set; }
        }
    }
}
