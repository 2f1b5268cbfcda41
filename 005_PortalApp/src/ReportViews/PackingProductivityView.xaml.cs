/*
 * Shows one day's packing productivity for a packer picked from a row of buttons. The constructor
 * stores the date, binds the view to itself and starts a query for that day's distinct non-empty
 * packer ids, turning each into an ActionButton. Tapping a button runs ShowPackerData. It marks
 * that button active, runs three stored procedures in turn with the date and packer id, fills the
 * text properties from the first metrics row and builds two hourly chart series from the activity
 * rows. Every bindable property raises change notification on set so the XAML refreshes.
 */
using CommunityToolkit.Maui.Alerts;

using System.Collections.ObjectModel;
using System.Data;
using Microsoft.Data.SqlClient;
using DevExpress.Maui.Charts;

using System.Linq;

using Microsoft;
using CommunityToolkit.Maui.Core;
using PortalApp.ReportViews;
using PortalApp.Services;


namespace PortalApp.ReportViews;

public partial class PackingProductivityView : ContentView
{
    /// <summary>
    /// Set once in the constructor; every query sends it as an eight-digit year, month, day string
    /// with no separators.
    /// </summary>
    private readonly DateTime SelectedDate;

    /// <summary>
    /// One per packer id; only IsActive notifies, so Text should be set only when the button is
    /// created.
    /// </summary>
    public class ActionButton : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        private bool isActive;

        public string Text { get; set; }

        public bool IsActive
        {
            get => isActive;
            set { isActive = value; OnPropertyChanged(nameof(IsActive)); }
        }
    }

    /// <summary>
    /// One hourly point taken from an activity row: Label holds the Hour column and Value the count
    /// for that hour.
    /// </summary>
    public class ChartPoint
    {
        public int Label { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// Each read builds a new two-colour array.
    /// </summary>
    public Microsoft.Maui.Graphics.Color[] ColorPalette => new Microsoft.Maui.Graphics.Color[]
    {
        Microsoft.Maui.Graphics.Color.FromRgb(75, 120, 200),
        Microsoft.Maui.Graphics.Color.FromRgb(75, 180, 120)
    };

    private ObservableCollection<ActionButton> packerList;
    public ObservableCollection<ActionButton> PackerList
    {
        get => packerList;
        // OnPropertyChanged() takes the property name from the caller and fires even when the
        // value is unchanged.
        set { packerList = value; OnPropertyChanged(); }
    }

    private ObservableCollection<ChartPoint> packerConfirms;
    public ObservableCollection<ChartPoint> PackerConfirms
    {
        get => packerConfirms;
        set { packerConfirms = value; OnPropertyChanged(); }
    }

    private ObservableCollection<ChartPoint> packerPacked;
    public ObservableCollection<ChartPoint> PackerPacked
    {
        get => packerPacked;
        set { packerPacked = value; OnPropertyChanged(); }
    }

    private string selectedPacker;
    public string SelectedPacker
    {
        get => selectedPacker;
        set { selectedPacker = value; OnPropertyChanged(); }
    }

    private string startTimeText;
    public string StartTimeText
    {
        get => startTimeText;
        set { startTimeText = value; OnPropertyChanged(); }
    }

    private string finishTimeText;
    public string FinishTimeText
    {
        get => finishTimeText;
        set { finishTimeText = value; OnPropertyChanged(); }
    }

    private string confirmedText;
    public string ConfirmedText
    {
        get => confirmedText;
        set { confirmedText = value; OnPropertyChanged(); }
    }

    private string packedText;
    public string PackedText
    {
        get => packedText;
        set { packedText = value; OnPropertyChanged(); }
    }

    private string storesText;
    public string StoresText
    {
        get => storesText;
        set { storesText = value; OnPropertyChanged(); }
    }

    private string timeText;
    public string TimeText
    {
        get => timeText;
        set { timeText = value; OnPropertyChanged(); }
    }

    private string cphText;
    public string CphText
    {
        get => cphText;
        set { cphText = value; OnPropertyChanged(); }
    }

    public PackingProductivityView(DateTime date)
    {
        InitializeComponent();

        SelectedDate = date;
        BindingContext = this;

        GetPackerList();
    }

    /// <summary>
    /// Runs as async void because the constructor cannot await, so PackerList stays null until the
    /// query finishes; if it throws, PackerList is left as it was.
    /// </summary>
    private async void GetPackerList()
    {
        string packerSql = $@"
            SELECT DISTINCT packerId
            FROM warehouse..whsPackingOrders
            WHERE orderDate = @date
            AND packerId != ''";

        try
        {
            SqlParameter[] parameters =
            [
                new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd"))
            ];
            DataTable dtPackers = await SqlDataProvider.GetDataTableFromQueryStringAsync(packerSql, "Warehouse", parameters);

            // Field<string> turns a database null into a null Text.
            PackerList = new ObservableCollection<ActionButton>(dtPackers.AsEnumerable().Select(packer => new ActionButton
            {
                Text = packer.Field<string>("packerId")
            }).ToList());
        }
        catch (Exception ex)
        {

        }

    }

    /// <summary>
    /// The attribute generates ShowPackerDataCommand; its command parameter must be the tapped
    /// ActionButton.
    /// </summary>
    [CommunityToolkit.Mvvm.Input.RelayCommand]
    private async Task ShowPackerData(ActionButton btn)
    {
        try
        {
            // mark the button as active
            foreach (ActionButton tday in PackerList)
            {
                // Clearing every button before setting the chosen one leaves exactly one active.
                tday.IsActive = false;
            }
            btn.IsActive = true;

            //store the selected packer
            SelectedPacker = btn.Text;

            //metrics data
            string packerMetricsSql = @"USE warehouse; EXEC getPackingMetrics @date, @packerId";

            // Each query gets its own parameter array, since a SqlParameter can belong to only one
            // parameter collection at a time.
            SqlParameter[] parameters =
                [
                    new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")),
                    new SqlParameter("@packerId", SelectedPacker)
                ];

            DataTable packerMetrics = await SqlDataProvider.GetDataTableFromQueryStringAsync(packerMetricsSql, "Warehouse", parameters);

            string packerProdSql = @"USE warehouse; EXEC getPackerProductivity @date, @packerId";
            SqlParameter[] productivityParameters =
                [
                    new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")),
                    new SqlParameter("@packerId", SelectedPacker)
                ];
            DataTable packerProductivity = await SqlDataProvider.GetDataTableFromQueryStringAsync(packerProdSql, "Warehouse", productivityParameters);

            //hourly activity data of a packer, used to populate the charts
            string packerActivitySql = @"USE warehouse; EXEC getPackerActivity @date, @packerId";
            SqlParameter[] activityParameters =
                [
                    new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")),
                    new SqlParameter("@packerId", SelectedPacker)
                ];
            DataTable packerActivity = await SqlDataProvider.GetDataTableFromQueryStringAsync(packerActivitySql, "Warehouse", activityParameters);

            // set labels
            StartTimeText = packerMetrics.Rows[0].ItemArray[1].ToString();
            // The labels are read by column position from the first metrics row, skipping column
            // 0; if the procedure returns no rows, Rows[0] throws and the catch clears everything.
            FinishTimeText = packerMetrics.Rows[0].ItemArray[2].ToString();
            ConfirmedText = packerMetrics.Rows[0].ItemArray[3].ToString();
            PackedText = packerMetrics.Rows[0].ItemArray[4].ToString();
            // Counts the comma-separated parts: "12,15,20" gives "3", and an empty or null value
            // still splits into one part, giving "1".
            StoresText = packerMetrics.Rows[0].ItemArray[5].ToString().Split(",").Length.ToString();
            TimeText = packerMetrics.Rows[0].ItemArray[6].ToString();
            CphText = packerMetrics.Rows[0].ItemArray[7].ToString();

            // Field<int> throws on a null or non-int Hour or count column, which sends control to
            // the catch.
            PackerConfirms = new ObservableCollection<ChartPoint>(packerActivity.AsEnumerable().Select(p => new ChartPoint { Label = p.Field<int>("Hour"), Value = p.Field<int>("CompletedCount")}).ToList());
            PackerPacked = new ObservableCollection<ChartPoint>(packerActivity.AsEnumerable().Select(p => new ChartPoint { Label = p.Field<int>("Hour"), Value = p.Field<int>("PackedCount")}).ToList());
        }
        catch(Exception ex)
        {
            // Clearing the labels and replacing both series keeps the previous packer's figures
            // off screen; SelectedPacker and the active button stay on the failed choice.
            StartTimeText = FinishTimeText = ConfirmedText = PackedText = StoresText = TimeText = CphText = string.Empty;
            PackerConfirms = new ObservableCollection<ChartPoint>();
            PackerPacked = new ObservableCollection<ChartPoint>();
            await Toast.Make($"Could not load packer data: {ex.Message}").Show();
        }
    }
}
