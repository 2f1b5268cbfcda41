/*
 * Loads and shows one day's order-request productivity figures. The constructor stores the date,
 * binds the view to itself and starts the load. The load runs a stored procedure with the date as
 * yyyyMMdd text and reads three result tables: a one-row summary, hourly counts for the bulk
 * series and hourly counts for the tower series. Summary figures become two-line caption strings.
 * Each hourly table becomes a list of time-of-day chart points, with a flat average series added.
 * Change notices are raised only after every value has been replaced.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Data.SqlClient;
using DevExpress.Data.Filtering;
using PortalApp.Services;

namespace PortalApp.ReportViews;

public partial class OrderRequestProgress : ContentView
{
    private DateTime SelectedDate;
    public string TowerRequests { get; set; }
    public string BulkRequests { get; set; }
    public string RequestsPerHour { get; set; }
    public string AvgCompletionTime { get; set; }

    public ObservableCollection<ChartPoint> TowerData { get; set; } = new ObservableCollection<ChartPoint>();
    public ObservableCollection<ChartPoint> BulkData { get; set; } = new ObservableCollection<ChartPoint>();
    public ObservableCollection<ChartPoint> AvgData { get; set; } = new ObservableCollection<ChartPoint>();


    public OrderRequestProgress(DateTime date)
    {
        InitializeComponent();
        SelectedDate = date;
        BindingContext = this;
        // GetData is async void, so the constructor returns before any data arrives, and bindings
        // show empty values until the change notices fire.
        GetData();
    }

    private async void GetData()
    {
        try
        {
            var socketQuery = $"USE warehouse; " +
                              $"EXEC getOrderRequestProductivity @date";
            
            var dt = await SqlDataProvider.GetDataSetFromQueryStringAsync(socketQuery, "Warehouse",
                new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")));

            DataTable summaryTable = dt.Tables[0];
            // A null column value shows as 0, so a null towerReqs gives "Tower Requests\n0".
            TowerRequests = $"Tower Requests\n{summaryTable.Rows[0].Field<int?>("towerReqs") ?? 0}";
            BulkRequests = $"Bulk Requests\n{summaryTable.Rows[0].Field<int?>("bulkReqs") ?? 0}";
            RequestsPerHour = $"Requests Per Hour\n{summaryTable.Rows[0].Field<int?>("reqsPerHour") ?? 0}";
            AvgCompletionTime = $"Avg. Completion Time\n{summaryTable.Rows[0].Field<int?>("avgTimeToComplete") ?? 0}";

            int avgPerHour = summaryTable.Rows[0].Field<int?>("reqsPerHour") ?? 0;

            DataTable allDayTable = new DataTable();
            allDayTable.Columns.Add("hour", typeof(DateTime));
            allDayTable.Columns.Add("requests", typeof(int));

            // The average series reuses the hour stamps of table 1, so it covers the same hours as
            // the bulk series. Every row gets the same reqsPerHour value: 12 at each hour draws a
            // flat line at 12.
            foreach (DataRow row in dt.Tables[1].Rows)
            {
                var dr = allDayTable.NewRow();
                dr["hour"] = row.Field<DateTime>("hour");
                dr["requests"] = avgPerHour;
                allDayTable.Rows.Add(dr);
            }

            // Tower points come from table 2 and bulk points from table 1, so the order of the
            // procedure's result sets matters. TimeOfDay drops the date part of each hour.
            TowerData = new ObservableCollection<ChartPoint>(
                dt.Tables[2].AsEnumerable()
                    .Select(row => new ChartPoint
                    {
                        Label = row.Field<DateTime>("hour").TimeOfDay,
                        Value = row.Field<int>("requests")
                    }).ToList()
            );
            BulkData = new ObservableCollection<ChartPoint>(
                dt.Tables[1].AsEnumerable()
                    .Select(row => new ChartPoint
                    {
                        Label = row.Field<DateTime>("hour").TimeOfDay,
                        Value = row.Field<int>("requests")
                    }).ToList()
            );

            AvgData = new ObservableCollection<ChartPoint>(
                allDayTable.AsEnumerable()
                    .Select(row => new ChartPoint
                    {
                        Label = row.Field<DateTime>("hour").TimeOfDay,
                        Value = row.Field<int>("requests")
                    }).ToList()
            );

            // The setters raise no notifications, and the collections are replaced rather than
            // filled, so these calls are what make the bound captions and charts refresh.
            OnPropertyChanged(nameof(TowerRequests));
            OnPropertyChanged(nameof(BulkRequests));
            OnPropertyChanged(nameof(RequestsPerHour));
            OnPropertyChanged(nameof(AvgCompletionTime));
            OnPropertyChanged(nameof(TowerData));   // tell chart TowerData changed
            OnPropertyChanged(nameof(BulkData));
            OnPropertyChanged(nameof(AvgData));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// One chart sample: the hour of day as the label and the request count as the value.
    /// </summary>
    public class ChartPoint
    {
        public TimeSpan Label { get; set; }
        public int Value { get; set; }
    }
}
