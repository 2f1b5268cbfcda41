/*
 * Backs a warehouse productivity dashboard for one date. It shows a header of order, line, time
 * and staffing figures from a stored procedure, plus a carousel of seven report views built for
 * that date. Both are loaded by InitializeAsync and again whenever SelectedDate changes, except
 * for today before 9 AM. Swipe commands move ActivePage around the list with wraparound and set
 * ActiveReport to the matching view.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Scheduler;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.ReportViews;
using PortalApp.Services;

namespace PortalApp.ViewModels
{
    public partial class WarehouseProductivityViewModel : ObservableObject, IViewModel
    {
        private IDataService _dataService;

        [ObservableProperty] private int activePage;
        [ObservableProperty] private ContentView activeReport;
        private string User => Preferences.Get("User", string.Empty);


        [ObservableProperty] private bool presenterVisible = true;
        [ObservableProperty] private DateTime selectedDate = DateTime.Today;

        [ObservableProperty] private string totalOrdersText;
        [ObservableProperty] private string zonedOrdersText;
        [ObservableProperty] private string totalLinesText;
        [ObservableProperty] private string statusText;
        [ObservableProperty] private string startTimeText;
        [ObservableProperty] private string finishTimeText;
        [ObservableProperty] private string totalTimeText;
        [ObservableProperty] private int zoneCount;
        [ObservableProperty] private int pickerCount;
        [ObservableProperty] private int packerCount;

        private List<ContentView> ReportViews = new List<ContentView>();


        public WarehouseProductivityViewModel(IDataService dataService)
        {
            _dataService = dataService;


        }

        [RelayCommand]
        public async Task InitializeAsync()
        {

            await Task.Yield();
            // Skips loading when the selected date is today and the time is before 9 AM. Any other
            // date, or today from 9 AM on, loads the header and reports.
            if ((SelectedDate.Date == DateTime.Today && DateTime.Now.Hour < 9) == false)
            {
                GetOrderDataForSelectedDate();
                BindReportViewList();
                BindReportViews();
            }

        }

        [RelayCommand]
        private void ReportSwipedRight()
        {
            if (ReportViews.Count == 0)
            {
                return;
            }
            // Wraps backwards: with seven reports, swiping right from page 0 goes to page 6.
            ActivePage = ActivePage - 1 < 0 ? ReportViews.Count - 1 : ActivePage - 1;
            ActiveReport = ReportViews[ActivePage];
        }
        [RelayCommand]
        private void ReportSwipedLeft()
        {
            if (ReportViews.Count == 0)
            {
                return;
            }
            // Wraps forwards: with seven reports, swiping left from page 6 returns to page 0.
            ActivePage = ActivePage + 1 >= ReportViews.Count ? 0 : ActivePage + 1;
            ActiveReport = ReportViews[ActivePage];
        }

        /// <summary>
        /// Runs as async void, so callers go on to build the report views without waiting for the
        /// header query.
        /// </summary>
        private async void GetOrderDataForSelectedDate()
        {
            var query = "USE warehouse; EXEC getProductivityHeader @date";
            var requestedDate = SelectedDate;
            // Any exception, such as no rows being returned, is caught and ignored, which leaves
            // the header fields at their previous values.
            try
            {
                var table = await SqlDataProvider.GetDataTableFromQueryStringAsync(query, "Warehouse",
                    new SqlParameter("@date", requestedDate.ToString("yyyyMMdd")));
                // Drops the result if SelectedDate changed while the query ran. A slow reply for
                // an earlier date therefore cannot overwrite the header for the newer one.
                if (requestedDate != SelectedDate)
                {
                    return;
                }
                var row = table.Rows[0].ItemArray;

                TotalOrdersText = row[0].ToString();
                ZonedOrdersText = row[1].ToString();
                TotalLinesText = $"{row[2]} / {row[3]}";
                decimal statusDivisor = decimal.Parse(row[3].ToString());
                // Shows lines done as a percentage of total lines. With 45 of 60 lines the text is
                // "75.0%"; a total of zero shows "0.0%" instead of dividing by zero.
                StatusText = (statusDivisor == 0m ? 0m : decimal.Parse(row[2].ToString()) / statusDivisor * 100m).ToString("F1") + "%";

                // A missing or unparseable time counts as zero and is shown as "--:--". A time of
                // 07:30 on the selected date prints as "07:30 AM".
                TimeSpan firstTask = (TimeSpan.TryParse(row[4].ToString(), out TimeSpan parsedFirstTask) ? parsedFirstTask : TimeSpan.Zero);
                StartTimeText = firstTask == TimeSpan.Zero ? "--:--" : (SelectedDate.Add(firstTask)).ToString("hh:mm tt");

                TimeSpan lastTask = (TimeSpan.TryParse(row[5].ToString(), out TimeSpan parsedLastTask) ? parsedLastTask : TimeSpan.Zero);
                FinishTimeText = lastTask == TimeSpan.Zero ? "--:--" : (SelectedDate.Add(lastTask)).ToString("hh:mm tt");


                if (firstTask != TimeSpan.Zero)
                {
                    double taskMinutes;
                    // If row[6] holds no number, total time falls back to the minutes from the
                    // first task until now. A first task at 08:00 with the clock at 10:15 gives
                    // 135 minutes, shown as "2H 15M".
                    if (!double.TryParse(row[6].ToString(), out taskMinutes))
                    {
                        taskMinutes = (DateTime.Now.TimeOfDay - firstTask).TotalMinutes;
                    }
                    TimeSpan totalTime = TimeSpan.FromMinutes(taskMinutes);
                    TotalTimeText = $"{totalTime.Hours}H {totalTime.Minutes}M";
                }
                else
                {
                    TotalTimeText = "0H 0M";
                }



                // Each staffing count defaults to 0 when its column cannot be parsed.
                ZoneCount = (int.TryParse(row[7].ToString(), out int parsedZone) ? parsedZone : 0);
                PickerCount = (int.TryParse(row[8].ToString(), out int parsedPickers) ? parsedPickers : 0);
                PackerCount = (int.TryParse(row[9].ToString(), out int parsedPackers) ? parsedPackers : 0);
            }
            catch (Exception)
            {
            }
        }

        private void BindReportViewList()
        {
            // Builds seven new report views for the current SelectedDate. Their order here is the
            // page order that ActivePage indexes.
            ReportViews = new List<ContentView>()
            {
                new ProductivityOverviewView(SelectedDate),
                new ZoneProductivityView(SelectedDate),
                new OrderRequestProgress(SelectedDate),
                new PickingProductivityView(SelectedDate),
                new DownTimeView(SelectedDate),
                new PackingProductivityView(SelectedDate),
                new StockOrderMetricsView(SelectedDate)
            };

        }

        private void BindReportViews()
        {
            // Needs ActivePage to be within the list; OnSelectedDateChanged resets it to 0 before
            // calling this.
            ActiveReport = ReportViews[ActivePage];

        }

        /// <summary>
        /// Called by the generated SelectedDate setter after the value changes. It returns to the
        /// first page and reloads the header and every report for the new date.
        /// </summary>
        partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue)
        {
            if (newValue.Date == DateTime.Today && DateTime.Now.Hour < 9)
            {
                return;
            }

            // Ignores DateTime.MinValue, so a default date does not trigger a reload.
            if (newValue != DateTime.MinValue)
            {
                ActivePage = 0;
                GetOrderDataForSelectedDate();
                BindReportViewList();
                BindReportViews();
            }
        }

        public class PageIndicator
        {
            public int Index { get; set; }
        }
    }
}
