/*
 * Lets the user pick a visible shipping run and a date, and shows that day's shipment records for
 * the run in a grid along with the run's name, door and driver. InitializeAsync fills the run
 * picker from the local run table. After that, changing either SelectedRun or SelectedDate raises
 * a generated change hook, and GetOutgoingShipments runs once both values are set. It queries the
 * Warehouse database and fills ShippingRecords, the header texts and GridVisible.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using Microsoft.Data.SqlClient;

namespace PortalApp.ViewModels;

public partial class ViewOutgoingShipmentsViewModel : ObservableObject, IViewModel
{
    private string User => Preferences.Get("User", string.Empty);
    private readonly IDataService dataService;

    [ObservableProperty]
    private ObservableCollection<ShippingRun> shippingRunsList;
    [ObservableProperty]
    private string selectedRun;
    [ObservableProperty]
    private bool gridVisible;
    [ObservableProperty]
    private ObservableCollection<ShippingRecordDto> shippingRecords;
    [ObservableProperty]
    private string runNameText;
    [ObservableProperty]
    private string doorText;
    [ObservableProperty]
    private string driverNameText;
    /// <summary>
    /// Defaults to yesterday, so choosing a run alone is enough to trigger the first lookup.
    /// </summary>
    [ObservableProperty]
    private DateTime selectedDate = DateTime.Today.AddDays(-1);

    private string oneRunQuery = @"
            USE warehouse; 
            SELECT 
                r.runName AS runName
                ,[whsShipRunId]
                ,[whsShipDriver]
                ,[whsShipLoader]
                ,[whsShipDate]
                ,[whsShipStore]
                ,[whsShipNumBuckhorn]
                ,[whsShipNumTote]
                ,[whsShipNumSkid]
                ,[whsShipNumPipe]
                ,[whsShipNumTire]
                ,[whsShipTireQty]
                ,[whsShipInvoiceNum]
                ,[whsShipWeight]
                ,[whsShipTime]
            FROM whsShipRecord s
            JOIN whsShipRun r ON r.runId = s.whsShipRunId
            WHERE whsShipRunId = @runId AND whsShipDate = @date
        ";

    private string swRunQuery = @"
            USE warehouse; 
            SELECT 
                r.runName AS runName
                ,[whsShipRunId]
                ,[whsShipDriver]
                ,[whsShipLoader]
                ,[whsShipDate]
                ,[whsShipStore]
                ,[whsShipNumBuckhorn]
                ,[whsShipNumTote]
                ,[whsShipNumSkid]
                ,[whsShipNumPipe]
                ,[whsShipNumTire]
                ,[whsShipTireQty]
                ,[whsShipInvoiceNum]
                ,[whsShipWeight]
                ,[whsShipTime]
            FROM whsShipRecord s
            JOIN whsShipRun r ON r.runId = s.whsShipRunId
            WHERE whsShipRunId LIKE @runId + '%' AND whsShipDate = @date
        ";

    public ViewOutgoingShipmentsViewModel(IDataService dataService)
    {
        this.dataService = dataService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        await Task.Yield();
        await GetRunsList();
    }

    /// <summary>
    /// Get list of runs that are allowed to show on the page
    /// </summary>
    private async Task GetRunsList()
    {
        // Only runs flagged RunVisible are offered, sorted by RunId.
        var allRuns = await dataService.GetLocalTableAsync<ShippingRun>(r => r.RunVisible);

        List<ShippingRun> runList = [.. allRuns.OrderBy(r => r.RunId)];

        // The whole collection is replaced rather than edited in place, so the bound picker gets a
        // single property change.
        ShippingRunsList = [.. runList];
    }

    /// <summary>
    /// Gets Shipping Data from db and sets ShippingRecords.
    /// Sets GridVisible as true if data is found
    /// </summary>
    private async Task GetOutgoingShipments()
    {
        // Run "2" uses the LIKE query, which matches every run id starting with "2" (for example
        // "2", "21" or "2B"). Any other id must match exactly.
        string queryString = SelectedRun == "2" ? swRunQuery : oneRunQuery;

        // The date is sent as an eight-digit year-month-day string, the format the whsShipDate
        // comparison in both queries receives.
        SqlParameter[] sqlParameters = [
            new SqlParameter("@runId", SelectedRun),
            new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd"))
        ];

        List<ShippingRecordDto> records = await SqlDataProvider.GetListFromQueryStringAsync<ShippingRecordDto>(queryString, "Warehouse", sqlParameters);
        // The run name and door come from the local row for SelectedRun, not from the returned
        // records. For run "2" the header therefore shows run "2" even when the matched records
        // carry other run ids.
        var run = (await dataService.GetLocalTableAsync<ShippingRun>(r => r.RunId == SelectedRun)).First();

        // When nothing is found, ShippingRecords and the three header texts keep their earlier
        // values, and only GridVisible hides them.
        if (records.Any())
        {
            ShippingRecords = [.. records];
            RunNameText = run.RunName;
            DoorText = run.DoorId.ToString();
            // The driver is read from the first returned record only.
            DriverNameText = records.First().WhsShipDriver;
        }

        GridVisible = records.Count != 0;
    }

    /// <summary>
    /// Both change hooks guard on the other value, so a query runs only when a run is chosen and
    /// the date is not DateTime.MinValue.
    /// </summary>
    async partial void OnSelectedRunChanged(string oldValue, string newValue)
    {
        if (!string.IsNullOrEmpty(newValue) && SelectedDate != DateTime.MinValue)
        {
            await GetOutgoingShipments();
        }
    }

    async partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue)
    {
        if (newValue != DateTime.MinValue && !string.IsNullOrEmpty(SelectedRun))
        {
            await GetOutgoingShipments();
        }
    }

    /// <summary>
    /// Adds RunName to ShippingRecord so the runName column aliased in both queries has a property
    /// to fill.
    /// </summary>
    public class ShippingRecordDto : ShippingRecord
    {
        public string RunName { get; set; }
    }
}
