/*
 * Drives a returns-tracking screen over the whsReturnSkids table, where each row is one skid with
 * a date, a type, an assigned employee and a completed flag. Picking a date loads that date's
 * per-type counts and enables the start buttons. Starting claims one unassigned skid for the user.
 * Completing marks one of the user's skids done, and transferring gives one of them another type
 * and releases it. After each such update, both the user's open skids and the date's counts are
 * reloaded. A 30-second timer, started by InitializeAsync and stopped by UnloadTimers, refreshes
 * only the user's own list.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
namespace PortalApp.ViewModels;
public partial class ReturnsTrackingViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    /// <summary>
    /// Both stay null until InitializeAsync runs, which is why UnloadTimers uses null-conditional
    /// calls; each InitializeAsync call replaces them with a new source and timer.
    /// </summary>
    private PeriodicTimer _timer;
    private CancellationTokenSource _cts;
    /// <summary>
    /// Read once at construction, so this instance never sees a later change to the stored
    /// preference; every query that claims, completes, transfers or lists skids filters on it.
    /// </summary>
    public string User { get; } = Preferences.Get("User", string.Empty);
    /// <summary>
    /// Setting this runs OnSelectedDateChanged, which loads the date's counts; both start commands
    /// also claim against this date.
    /// </summary>
    [ObservableProperty] private DateTime? selectedDate;
    [ObservableProperty] private bool employeeNewVisible;
    [ObservableProperty] private bool employeeCoreVisible;
    [ObservableProperty] private bool availableReturnPanelVisible;
    [ObservableProperty] private ObservableCollection<EmployeeReturnDto> empNewReturnData = new();
    [ObservableProperty] private ObservableCollection<EmployeeReturnDto> empCoreReturnData = new();
    [ObservableProperty] private string newAvailableLabel = "";
    [ObservableProperty] private string coreAvailableLabel = "";
    [ObservableProperty] private bool startNewButtonEnabled;
    [ObservableProperty] private bool startCoreButtonEnabled;
    public ReturnsTrackingViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }
    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Own skids load before the timer starts, so the first tick refreshes an already filled
        // list; available counts are not loaded here but when SelectedDate is set.
        await LoadEmployeeReturns();
        await Task.Yield();
        _cts = new CancellationTokenSource();
        StartTimer(_cts.Token);
    }
    [RelayCommand]
    private void UnloadTimers()
    {
        // Cancelling makes the pending WaitForNextTickAsync throw OperationCanceledException,
        // which StartTimer catches to end its loop.
        _cts?.Cancel();
        _timer?.Dispose();
    }
    [RelayCommand]
    private async Task StartNewReturn()
    {
        var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Start", "Start a new return?", "Okay", "Cancel");
        if (confirm)
        {
            // TOP(1) claims a single unassigned, uncompleted New skid for the selected date, so
            // each confirmation takes one skid even when several are free; if none remain, no row
            // changes and the reloads just show the current state.
            string query = "UPDATE TOP(1) whsReturnSkids SET returnEmployee = @emp WHERE returnDate = @date AND completed = 0 AND returnType = 'New' AND returnEmployee IS NULL;";
            SqlParameter[] parameters =
            [
                new("@emp", User),
                new("@date", SelectedDate)
            ];
            await SqlDataProvider.RunQueryAsync(query, parameters);
            // After the claim, the user's list gains the skid and newAvailable drops by one; when
            // it reaches 0 the start button is disabled.
            await LoadEmployeeReturns();
            await LoadAvailableReturns();
        }
    }
    [RelayCommand]
    private async Task CompleteNewReturn(DevExpress.Maui.DataGrid.CellData cell)
    {
        // The grid cell's row item supplies the date to act on; any other item type is ignored
        // without prompting.
        if (cell.Item is EmployeeReturnDto selectedRet)
        {
            var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Completion", "Complete new return?", "Okay", "Cancel");
            if (confirm)
            {
                // Marks one of the user's open New skids for that date as done; a grid row showing
                // 3 drops to 2 after the reload, and the date's row leaves the list once no open
                // skids remain, since only completed = 0 rows are grouped.
                string query = "UPDATE TOP(1) whsReturnSkids SET completed = 1 WHERE returnDate = @date AND returnEmployee = @emp AND returnType = 'New' AND completed = 0";
                SqlParameter[] parameters =
                [
                    new("@emp", User),
                    new("@date", selectedRet.ReturnDate)
                ];
                await SqlDataProvider.RunQueryAsync(query, parameters);
                await LoadEmployeeReturns();
                await LoadAvailableReturns();
            }
        }
    }
    [RelayCommand]
    private async Task TransferNewReturn(DevExpress.Maui.DataGrid.CellData cell)
    {
        if (cell.Item is EmployeeReturnDto selectedRet)
        {
            // Offers Tower or Bulk as the new type; Cancel or Clear returns without touching the
            // skid.
            var action = await Application.Current.Windows[0].Page.DisplayActionSheet("Inspection Hazard Classification", "Clear", "Cancel", ["Tower", "Bulk"]);
            if (action == "Cancel" || action == "Clear") return;
            else
            {
                // Sets the chosen type and clears returnEmployee, so the skid leaves this user's
                // list and no longer counts as New. For example, a date showing New Returns: 2/5
                // shows 2/4 after transferring a skid the user had claimed.
                string query = "UPDATE TOP(1) whsReturnSkids SET returnType = @type, returnEmployee = NULL WHERE returnDate = @date AND returnEmployee = @emp AND returnType = 'New' AND completed = 0";
                SqlParameter[] parameters =
                [
                    new("@type", action ?? string.Empty),
                    new("@date", selectedRet.ReturnDate.Date),
                    new("@emp", User)
                ];
                await SqlDataProvider.RunQueryAsync(query, parameters);
                await LoadEmployeeReturns();
                await LoadAvailableReturns();
            }
        }
    }
    [RelayCommand]
    private async Task StartCoreReturn()
    {
        var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Start", "Start a core return?", "Okay", "Cancel");
        if (confirm)
        {
            // Same single-skid claim as StartNewReturn, but for Core skids; coresAvailable then
            // drives StartCoreButtonEnabled.
            string query = "UPDATE TOP(1) whsReturnSkids SET returnEmployee = @emp WHERE returnDate = @date AND completed = 0 AND returnType = 'Core' AND returnEmployee IS NULL;";
            SqlParameter[] parameters =
            [
                new("@emp", User),
                new("@date", SelectedDate)
            ];
            await SqlDataProvider.RunQueryAsync(query, parameters);
            await LoadEmployeeReturns();
            await LoadAvailableReturns();
        }
    }
    [RelayCommand]
    private async Task CompleteCoreReturn(DevExpress.Maui.DataGrid.CellData cell)
    {
        if (cell.Item is EmployeeReturnDto selectedRet)
        {
            var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Completion", "Complete core return?", "Okay", "Cancel");
            if (confirm)
            {
                // Core counterpart of CompleteNewReturn: one open Core skid of the user for that
                // date is marked done.
                string query = "UPDATE TOP(1) whsReturnSkids SET completed = 1 WHERE returnDate = @date AND returnEmployee = @emp AND returnType = 'Core' AND completed = 0";
                SqlParameter[] parameters =
                 [
                     new("@emp", User),
                    new("@date", selectedRet.ReturnDate)
                 ];
                await SqlDataProvider.RunQueryAsync(query, parameters);
                await LoadEmployeeReturns();
                await LoadAvailableReturns();
            }
        }
    }
    [RelayCommand]
    private async Task TransferCoreReturn(DevExpress.Maui.DataGrid.CellData cell)
    {
        if (cell.Item is EmployeeReturnDto selectedRet)
        {
            var action = await Application.Current.Windows[0].Page.DisplayActionSheet("Inspection Hazard Classification", "Clear", "Cancel", ["Tower", "Bulk"]);
            if (action == "Cancel" || action == "Clear") return;
            else
            {
                // Core counterpart of TransferNewReturn: the skid is retyped as Tower or Bulk and
                // released.
                string query = "UPDATE TOP(1) whsReturnSkids SET returnType = @type, returnEmployee = NULL WHERE returnDate = @date AND returnEmployee = @emp AND returnType = 'Core' AND completed = 0";
                SqlParameter[] parameters =
                [
                    new("@type", action ?? string.Empty),
                    new("@date", selectedRet.ReturnDate.Date),
                    new("@emp", User)
                ];
                await SqlDataProvider.RunQueryAsync(query, parameters);
                await LoadEmployeeReturns();
                await LoadAvailableReturns();
            }
        }
    }
    /// <summary>
    /// Groups the user's uncompleted skids by date and type, giving one row per group; only the
    /// column matching that row's type is nonzero. For example, two open New skids on one date and
    /// one Core on another give a New row with newReturns 2 and a Core row with coreReturns 1.
    /// </summary>
    private async Task LoadEmployeeReturns()
    {
        string query = @"
                SELECT 
                    returnDate,
                    returnType,
                    ISNULL(SUM(CASE WHEN returnType = 'New' AND completed = 0 THEN 1 ELSE 0 END), 0) AS newReturns, 
                    ISNULL(SUM(CASE WHEN returnType = 'Core' AND completed = 0 THEN 1 ELSE 0 END), 0) AS coreReturns
                FROM whsReturnSkids
                WHERE returnEmployee = @emp AND completed = 0
                GROUP BY returnDate, returnType
                ORDER BY returnDate;
            ";
        SqlParameter[] parameters =
        [
            new("@emp", User)
        ];
        DataTable dt = await SqlDataProvider.GetDataTableFromQueryStringAsync(query, "Warehouse", parameters);
        // With no rows both grids are hidden; the collections are not reassigned in that case.
        if (dt.Rows.Count > 0)
        {
            // Only rows typed New or Core are picked up; a row of any other type falls into
            // neither collection.
            var newReturn = dt.AsEnumerable().Where(r => r.Field<string>("returnType") == "New");
            if (newReturn.Any())
            {
                // The collection is replaced rather than changed in place, so the generated
                // property setter raises one change notification for the whole grid source.
                EmpNewReturnData = new ObservableCollection<EmployeeReturnDto>(newReturn.AsEnumerable().Select(row => new EmployeeReturnDto
                {
                    ReturnDate = row.Field<DateTime>("returnDate"),
                    Returns = row.Field<int>("newReturns")
                }).ToList());
                EmployeeNewVisible = true;
            }
            else EmployeeNewVisible = false;
            var coreReturn = dt.AsEnumerable().Where(r => r.Field<string>("returnType") == "Core");
            if (coreReturn.Any())
            {
                EmpCoreReturnData = new ObservableCollection<EmployeeReturnDto>(coreReturn.AsEnumerable().Select(row => new EmployeeReturnDto
                {
                    ReturnDate = row.Field<DateTime>("returnDate"),
                    Returns = row.Field<int>("coreReturns")
                }).ToList());
                EmployeeCoreVisible = true;
            }
            else EmployeeCoreVisible = false;
        }
        else
        {
            EmployeeCoreVisible = false;
            EmployeeNewVisible = false;
        }
    }
    private async Task LoadAvailableReturns()
    {
        // Without a real date no query runs; null or DateTime.MinValue leaves the labels and
        // buttons as they were.
        if (SelectedDate is null || SelectedDate == DateTime.MinValue) return;
        // Per type: available counts unassigned skids whatever their completed flag, and the total
        // counts all skids of that type on the date. CAST to DATE compares only the day part of
        // the parameter.
        string query = @"
                SELECT
	                returnDate,
	                SUM(CASE WHEN returnType = 'New' AND returnEmployee IS NULL THEN 1 ELSE 0 END) AS newAvailable,
	                SUM(CASE WHEN returnType = 'New' AND completed = 1 THEN 1 ELSE 0 END) AS newCompleted,
	                SUM(CASE WHEN returnType = 'New' THEN 1 ELSE 0 END) AS newReturns,
	                SUM(CASE WHEN returnType = 'Core' AND returnEmployee IS NULL THEN 1 ELSE 0 END) AS coresAvailable,
	                SUM(CASE WHEN returnType = 'Core' AND completed = 1 THEN 1 ELSE 0 END) AS coresCompleted,
	                SUM(CASE WHEN returnType = 'Core' THEN 1 ELSE 0 END) AS coreReturns
                FROM whsReturnSkids
                WHERE returnDate = CAST(@date AS DATE)
                GROUP BY returnDate
                ORDER BY returnDate
            ";
        SqlParameter[] parameters =
        [
            new("@date", SelectedDate)
        ];
        DataTable dt = await SqlDataProvider.GetDataTableFromQueryStringAsync(query, "Warehouse", parameters);
        if (dt.Rows.Count > 0)
        {
            AvailableReturnPanelVisible = true;
            var row = dt.Rows[0];
            // GROUP BY yields a row only when the date has skids, so each SUM here has a value to
            // read.
            var newAvailable = row.Field<int>("newAvailable");
            var newReturn = row.Field<int>("newReturns");
            var coresAvailable = row.Field<int>("coresAvailable");
            var coreReturn = row.Field<int>("coreReturns");
            // For example, 3 unassigned out of 10 New skids gives "New Returns: 3/10"; 0
            // unassigned gives the no-return message, and the button below is disabled.
            NewAvailableLabel = newAvailable == 0 ? "No new return to process" : $"New Returns: {newAvailable}/{newReturn}";
            CoreAvailableLabel = coresAvailable == 0 ? "No core return to process" : $"Core Returns: {coresAvailable}/{coreReturn}";
            StartNewButtonEnabled = newAvailable > 0;
            StartCoreButtonEnabled = coresAvailable > 0;
        }
        else AvailableReturnPanelVisible = false;
    }
    /// <summary>
    /// async void lets InitializeAsync start the loop without awaiting it; the loop runs until the
    /// token is cancelled, and the catch ends it quietly instead of letting the cancellation leave
    /// the method.
    /// </summary>
    private async void StartTimer(CancellationToken token)
    {
        _timer = new PeriodicTimer(TimeSpan.FromSeconds(30)); // Runs every 30 seconds
        try
        {
            while (await _timer.WaitForNextTickAsync(token))
            {
                // Each tick hands the reload to the main thread because it reassigns bound
                // collections and visibility flags; BeginInvokeOnMainThread does not wait for the
                // reload to finish before the loop awaits the next tick.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await LoadEmployeeReturns();
                });
            }
        }
        catch (OperationCanceledException)
        {
        }
    }
    /// <summary>
    /// Generated hook for the selectedDate property; it repeats the null and MinValue guard, so
    /// clearing the date triggers no query.
    /// </summary>
    async partial void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
    {
        if (newValue is not null && newValue != DateTime.MinValue)
            await LoadAvailableReturns();
    }
    /// <summary>
    /// One grid row: a date and the count of the user's open skids of one type on that date.
    /// </summary>
    public class EmployeeReturnDto
    {
        public DateTime ReturnDate { get; set; }
        public int Returns { get; set; }
    }
}
