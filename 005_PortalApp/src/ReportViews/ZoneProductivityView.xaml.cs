/*
 * Shows picker productivity per zone for one date. The constructor stores the date, binds the view
 * to itself and starts an async load that runs a stored procedure and builds one button per
 * distinct zone. Clicking a button makes it the only selected one, filters the loaded rows to that
 * zone, and rebuilds the summary strings and the Productivity list. Those are plain
 * auto-properties, so each change is announced by hand.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ReportViews;

public partial class ZoneProductivityView : ContentView
{
    public class OrderDetails
    {
        public string Zone { get; set; }
    }

    public class ZoneProductivity
    {
        public string Zone { get; set; }
        public string PickerId { get; set; }
        public int TotalLines { get; set; }
        public int TotalTime { get; set; }
        public float LinesPerHour { get; set; }
    }

    /// <summary>
    /// IsSelected goes through SetProperty, so a binding on it is notified when ZoneClicked clears
    /// or sets the selection.
    /// </summary>
    public class ZoneButton : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        public string Name { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                SetProperty(ref isSelected, value);
            }
        }
    }

    private DateTime SelectedDate;

    private List<ZoneProductivity> ProductivityData { get; set; }
    private string selectedZone;
    public string SelectedZone
    {
        get => selectedZone;
        set
        {
            if (selectedZone != value)
            {
                selectedZone = value;
                OnPropertyChanged(nameof(SelectedZone));
            }
        }
    }
    public string ZonePickerCount { get; set; }
    public string ZoneTotalItems { get; set; }
    public string ZoneTotalTime { get; set; }
    public string ZoneAverage { get; set; }
    public string ZoneAverageLph { get; set; }

    public ObservableCollection<ZoneProductivity> Productivity { get; set; } = new();
    public ObservableCollection<ZoneButton> Zones { get; set; } = new();

    [RelayCommand]
    private void ZoneClicked(ZoneButton zone)
    {
        // select just this item
        foreach (var btn in Zones)
            btn.IsSelected = false;

        zone.IsSelected = true;
        SelectedZone = zone.Name;

        // Every zone button comes from ProductivityData, so this filter finds at least one row and
        // the Average below has data.
        var productivity = ProductivityData.Where(p => p.Zone == SelectedZone).ToList();
        var TotalItems = productivity.Sum(p => p.TotalLines);
        var TotalTime = productivity.Sum(p => p.TotalTime);

        ZonePickerCount = $"Pickers\n{productivity.Count}";
        ZoneTotalItems = $"Total Items\n{TotalItems}";
        ZoneTotalTime = $"Total Time\n{TotalTime}";
        // Total lines divided by total time over 60. The 60.0 forces floating-point division of
        // the integer sums. Example: 120 lines and 240 time give 120 / 4.0 = 30.00.
        ZoneAverage = "Zone Avg.\n" + ((TotalItems / (TotalTime / 60.0))).ToString("F2");
        // An unweighted mean of each picker's own LinesPerHour, so it can differ from the zone
        // average above.
        ZoneAverageLph = "Average LPH\n" + productivity.Average(p => p.LinesPerHour).ToString("F2");
        OnPropertyChanged(nameof(ZonePickerCount));
        OnPropertyChanged(nameof(ZoneTotalItems));
        OnPropertyChanged(nameof(ZoneTotalTime));
        OnPropertyChanged(nameof(ZoneAverage));
        OnPropertyChanged(nameof(ZoneAverageLph));
        // The collection is replaced rather than refilled, so the notification on the next line is
        // needed for the list to rebind.
        Productivity = new ObservableCollection<ZoneProductivity>(productivity);
        OnPropertyChanged(nameof(Productivity));
    }

    public ZoneProductivityView(DateTime date)
    {
        InitializeComponent();
        SelectedDate = date;
        BindingContext = this;

        // The constructor does not wait for this async void call. Zones fills in later, and
        // ObservableCollection notifies the UI when it does.
        GetData();
    }

    private async void GetData()
    {
        try
        {
            // The date is sent as a yyyyMMdd string.
            ProductivityData = await SqlDataProvider.GetListFromQueryStringAsync<ZoneProductivity>(
                @"USE warehouse; EXEC getProductivityAllZones @date;", 
                "Warehouse", 
                new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd"))
            );
        }
        catch (Exception ex)
        {
            // On failure the error only goes to debug output, and no zone buttons are created.
            System.Diagnostics.Debug.WriteLine(ex);
            return;
        }

        var zones = ProductivityData.Select(z => z.Zone).Distinct().ToList();
        Zones.Clear();
        foreach( var zone in zones )
        {
            Zones.Add(new ZoneButton { Name = zone });
        }
    }
}
