/*
 * Shows one day's picking figures for each picker, with this view as its own binding context. The
 * constructor starts loading the pickers for the date from a stored procedure and turns each one
 * into a button, flagged when its down time is 30 or more. Choosing a button runs ShowPickerData.
 * It marks that button active and resets the view to productivity. It then runs three procedures
 * for the date and picker, fills eight text boxes from the metrics row and rebuilds two chart
 * series. The two tab commands only swap the pair of booleans the view binds to.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.Data;

namespace PortalApp.ReportViews;

public partial class PickingProductivityView : ContentView
{
    /// <summary>
    /// Set once in the constructor. Every procedure gets it as a yyyyMMdd string, and the start and
    /// end times from the metrics row are added to it.
    /// </summary>
    private readonly DateTime SelectedDate;
    private string pickTimeText;
    private string pickedText;
    private string lphText;
    private string requestsText;
    private string zonesText;
    private string storesText;
    private string claimsText;
    private string downtimeText;
    /// <summary>
    /// GetPickerList clears and refills this collection in place, so the instance the view is bound
    /// to stays the same.
    /// </summary>
    private ObservableCollection<ActionButton> pickerList = new ObservableCollection<ActionButton>();
    /// <summary>
    /// The productivity view is shown first. Each command in this class sets this flag and
    /// ActivityButtonSelected as an opposite pair.
    /// </summary>
    private bool productivityButtonSelected = true;
    private string selectedPicker;
    private bool activityButtonSelected = false;
    /// <summary>
    /// ShowPickerData replaces both series with new collections instead of clearing them, and the
    /// setters raise the change so bound charts pick up the new instance.
    /// </summary>
    private ObservableCollection<ChartPoint> pickerProductivity = new ObservableCollection<ChartPoint>();
    private ObservableCollection<ChartPoint> pickerActivity = new ObservableCollection<ChartPoint>();




    /// <summary>
    /// Each setter raises a change notification even when the new value equals the old one.
    /// </summary>
    public string PickTimeText
    {
        get => pickTimeText;
        set { pickTimeText = value; OnPropertyChanged(); }
    }

    public string PickedText
    {
        get => pickedText;
        set { pickedText = value; OnPropertyChanged(); }
    }

    public string LphText
    {
        get => lphText;
        set { lphText = value; OnPropertyChanged(); }
    }

    public string RequestsText
    {
        get => requestsText;
        set { requestsText = value; OnPropertyChanged(); }
    }

    public string ZonesText
    {
        get => zonesText;
        set { zonesText = value; OnPropertyChanged(); }
    }

    public string StoresText
    {
        get => storesText;
        set { storesText = value; OnPropertyChanged(); }
    }

    public string ClaimsText
    {
        get => claimsText;
        set { claimsText = value; OnPropertyChanged(); }
    }

    public string DowntimeText
    {
        get => downtimeText;
        set { downtimeText = value; OnPropertyChanged(); }
    }

    public ObservableCollection<ActionButton> PickerList
    {
        get => pickerList;
        set { pickerList = value; OnPropertyChanged(); }
    }

    public string SelectedPicker
    {
        get => selectedPicker;
        set { selectedPicker = value; OnPropertyChanged(); }
    }

    public bool ProductivityButtonSelected
    {
        get => productivityButtonSelected;
        set { productivityButtonSelected = value; OnPropertyChanged(); }
    }

    public bool ActivityButtonSelected
    {
        get => activityButtonSelected;
        set { activityButtonSelected = value; OnPropertyChanged(); }
    }

    public ObservableCollection<ChartPoint> PickerProductivity
    {
        get => pickerProductivity;
        set { pickerProductivity = value; OnPropertyChanged(); }
    }
    public ObservableCollection<ChartPoint> PickerActivity
    {
        get => pickerActivity;
        set { pickerActivity = value; OnPropertyChanged(); }
    }

    public class ChartPoint
    {
        public string Label { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// BindingContext is set after InitializeComponent so the bindings resolve against this view.
    /// GetPickerList is async void and is not awaited, so the constructor returns before the
    /// buttons exist.
    /// </summary>
    public PickingProductivityView(DateTime date)
    {
        InitializeComponent();
        SelectedDate = date;
        BindingContext = this;
        GetPickerList();
    }

    /// <summary>
    /// Any exception, including a failed query, is swallowed. If the query throws, Clear is never
    /// reached and the list keeps its previous contents, which are empty on first load.
    /// </summary>
    private async void GetPickerList()
    {
        try
        {
            var pickerListResult = await SqlDataProvider.GetListFromQueryStringAsync<PickerWithDownTimeDto>(
                "USE warehouse; EXEC getPickersWithDownTime @date",
                "Warehouse",
                new[] { new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")) });

            PickerList.Clear();
            foreach (var picker in pickerListResult)
            {
                // Down time of exactly 30 sets DownFlag, and 29 leaves it false.
                PickerList.Add(new ActionButton
                {
                    Text = picker.PickerId,
                    DownFlag = picker.DownTime >= 30
                });
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The generated command takes the clicked ActionButton as its parameter. A null parameter
    /// throws at picker.IsActive, and the catch then blanks the boxes and charts.
    /// </summary>
    [RelayCommand]
    private async void ShowPickerData(ActionButton picker)
    {
        try
        {
            // All buttons are reset before the chosen one is set, so only one stays active.
            foreach (var b in PickerList)
            {
                b.IsActive = false;
            }
            ProductivityButtonSelected = true;
            ActivityButtonSelected = false;
            picker.IsActive = true;
            SelectedPicker = picker.Text;

            // The three procedures run one after another, each awaited, with the same date and
            // picker. A failure in any of them skips all the updates that follow.
            var pickerMetrics = await SqlDataProvider.GetDataTableFromQueryStringAsync(
                "USE warehouse; EXEC getPickerMetrics @date, @picker",
                "Warehouse",
                new[] {
                    new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")),
                    new SqlParameter("@picker", SelectedPicker)
                });

            var claimProductivity = await SqlDataProvider.GetDataTableFromQueryStringAsync(
                "USE warehouse; EXEC getPickerclaimProductivity @date, @picker",
                "Warehouse",
                new[] {
                    new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")),
                    new SqlParameter("@picker", SelectedPicker)
                });

            var activity = await SqlDataProvider.GetDataTableFromQueryStringAsync(
                "USE warehouse; EXEC getPickerDailyActivity @date, @picker",
                "Warehouse",
                new[] {
                    new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")),
                    new SqlParameter("@picker", SelectedPicker)
                });

            // The metrics row is read by column position, with column 0 unused, so reordering the
            // procedure's result columns silently shifts every box. Both times must parse as
            // TimeSpan. If no row comes back, Rows[0] throws and the catch clears the boxes and
            // charts.
            DateTime startTime = SelectedDate.Add(TimeSpan.Parse(pickerMetrics.Rows[0].ItemArray[1].ToString()));
            DateTime endTime = SelectedDate.Add(TimeSpan.Parse(pickerMetrics.Rows[0].ItemArray[2].ToString()));
            DateTime downTime = SelectedDate.Add(TimeSpan.FromMinutes(Convert.ToInt32(pickerMetrics.Rows[0].ItemArray[3])));
            // With a start of 07:30:00 and an end of 15:05:00, the box reads "7:30 AM - 3:05 PM".
            // The AM/PM designator follows the current culture.
            PickTimeText = $"{startTime.ToString("h:mm tt")} - {endTime.ToString("h:mm tt")}";
            // Columns 4 to 10 are shown as text as they come. A database null becomes an empty
            // string through DBNull.ToString.
            PickedText = pickerMetrics.Rows[0].ItemArray[4].ToString();
            LphText = pickerMetrics.Rows[0].ItemArray[5].ToString();
            RequestsText = pickerMetrics.Rows[0].ItemArray[6].ToString();
            ZonesText = pickerMetrics.Rows[0].ItemArray[7].ToString();
            StoresText = pickerMetrics.Rows[0].ItemArray[8].ToString();
            ClaimsText = pickerMetrics.Rows[0].ItemArray[9].ToString();
            DowntimeText = pickerMetrics.Rows[0].ItemArray[10].ToString();

            // Field<int> throws if differenceInMinutes is null or is not an int column. That throw
            // sends control to the catch, which also wipes the boxes already filled above.
            PickerProductivity = new ObservableCollection<ChartPoint>(
                claimProductivity.AsEnumerable()
                    .Select(x => new ChartPoint
                    {
                        Label = x.Field<string>("claimRange"),
                        Value = x.Field<int>("differenceInMinutes")
                    })
                    .ToList());

            // Each activity bar is a time interval with the number picked in it. The same null and
            // type rules as the productivity series apply.
            PickerActivity = new ObservableCollection<ChartPoint>(
                activity.AsEnumerable()
                    .Select(x => new ChartPoint
                    {
                        Label = x.Field<string>("timeInterval"),
                        Value = x.Field<int>("totalPicked")
                    })
                    .ToList());

        }
        catch (Exception)
        {
            // Only the boxes and charts are reset. The active button and SelectedPicker keep the
            // values set before the queries ran.
            PickTimeText = string.Empty;
            PickedText = string.Empty;
            LphText = string.Empty;
            RequestsText = string.Empty;
            ZonesText = string.Empty;
            StoresText = string.Empty;
            ClaimsText = string.Empty;
            DowntimeText = string.Empty;
            PickerProductivity = new ObservableCollection<ChartPoint>();
            PickerActivity = new ObservableCollection<ChartPoint>();
        }
    }

    

    /// <summary>
    /// Only switches which series is visible. No data is reloaded.
    /// </summary>
    [RelayCommand]
    private void ShowPickerProductivity()
    {
        ProductivityButtonSelected = true;
        ActivityButtonSelected = false;
    }

    /// <summary>
    /// Mirrors ShowPickerProductivity, with the two flags swapped.
    /// </summary>
    [RelayCommand]
    private void ShowPickerActivity()
    {
        ActivityButtonSelected = true;
        ProductivityButtonSelected = false;
    }

    /// <summary>
    /// Each row returned by getPickersWithDownTime is read into this shape before it becomes a
    /// button.
    /// </summary>
    public class PickerWithDownTimeDto
    {
        public string PickerId { get; set; }
        public int DownTime { get; set; }
    }

    /// <summary>
    /// IsActive and DownFlag raise changes so a button's look updates when selection moves. Text
    /// raises none, because it is only set when the button is created.
    /// </summary>
    public class ActionButton : ObservableObject
    {
        private bool isActive;

        private bool downFlag;

        public string Text { get; set; }

        public bool IsActive
        {
            get => isActive;
            set { isActive = value; OnPropertyChanged(); }
        }

        public bool DownFlag
        {
            get => downFlag;
            set { downFlag = value; OnPropertyChanged(); }
        }
    }
}
