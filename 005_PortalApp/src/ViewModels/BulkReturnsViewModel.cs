/*
 * Drives a warehouse screen that tracks bulk skid returns in the whsReturnSkids table.
 * InitializeAsync loads two grids grouped by date: skids claimed by an employee but not yet
 * completed, and skids that nobody has claimed. It then starts a 30-second loop that refreshes
 * only the claimed grid. Picking a date loads an unprocessed/total summary that enables the start
 * button. Starting claims a prompted number of unclaimed skids for the current user, and
 * completing marks a prompted number of claimed skids done; after either action, all three views
 * are reloaded.
 */
using PortalApp.Extensions;
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Services;
using Microsoft.Extensions.DependencyInjection;
using DevExpress.Maui.Editors;
using Plugin.Maui.Audio;
namespace PortalApp.ViewModels;

public partial class BulkReturnsViewModel : ObservableObject, IViewModel
{
    /// <summary>
    /// Read once when the view model is built, and empty if the preference is missing;
    /// StartBulkReturn writes this value into returnEmployee.
    /// </summary>
    public string User { get; } = Preferences.Get("User", string.Empty);

    /// <summary>
    /// Each change runs OnSelectedReturnDateChanged, which reloads the date summary.
    /// </summary>
    [ObservableProperty] private DateTime? selectedReturnDate;

    [ObservableProperty] private bool availableReturnsVisible;

    [ObservableProperty] private string startReturnText;

    [ObservableProperty] private bool startButtonEnabled;

    [ObservableProperty] private ObservableCollection<ReturnDto> employeeReturnsData = [];

    [ObservableProperty] private bool employeeReturnsVisible;

    [ObservableProperty] private ObservableCollection<ReturnDto> unprocessedReturnsData = [];

    [ObservableProperty] private bool unprocessedReturnsVisible = true;


    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    private readonly IAudioManager _audioManager;
    /// <summary>
    /// Both are created in InitializeAsync and are cancelled and disposed by UnloadTimers.
    /// </summary>
    private PeriodicTimer? _timer;
    private CancellationTokenSource? _cts;

    public BulkReturnsViewModel(IDataService dataService, IDataSyncService syncService, IAudioManager audioManager)
    {
        _dataService = dataService;
        _syncService = syncService;
        _audioManager = audioManager;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        AvailableReturnsVisible = false;
        await LoadEmployeeReturns();
        await LoadUnprocessedReturns();

        _cts = new CancellationTokenSource();
        StartTimer(_cts.Token);

        await Task.Yield();
    }


    async partial void OnSelectedReturnDateChanged(DateTime? oldValue, DateTime? newValue)
    {
        // A null or MinValue date counts as no selection, so the summary shown for the previous
        // date stays on screen.
        if (newValue == null || newValue == DateTime.MinValue)
        {
            return;
        }
        await LoadAvailableBulkReturns();
    }

    [RelayCommand]
    private void UnloadTimers()
    {
        // Cancelling ends the pending WaitForNextTickAsync with OperationCanceledException, which
        // StartTimer catches.
        _cts?.Cancel();
        _timer?.Dispose();
    }

    [RelayCommand]
    private async Task StartBulkReturn()
    {
        if (SelectedReturnDate == null || SelectedReturnDate == DateTime.MinValue)
        {
            return;
        }
        var page = Application.Current.Windows[0].Page;
        // Input is capped at two characters, so the largest count is 99.
        var count = await page.DisplayPromptAsync("Start new Tower returns", "How many skids?", "Ok", "Cancel", "1", 2, null, "1");
        if (count == null)
        {
            return;
        }
        // Non-numeric input such as "abc" parses to 0, and the method returns without touching the
        // database.
        int countNumber = int.TryParse(count, out int n) ? n : 0;
        if (countNumber == 0)
        {
            return;
        }
        // TOP without ORDER BY claims an unspecified set of matching rows. If fewer than @count
        // unclaimed skids exist, only those are updated.
        string query = @"
                UPDATE TOP (@count) whsReturnSkids
                SET returnEmployee = @emp
                WHERE returnDate = @date
                    AND completed = 0
                    AND returnType = 'Bulk'
                    AND returnEmployee IS NULL;
            ";
        SqlParameter[] parameters = [
            new("@emp", User),
            new("@date", SelectedReturnDate),
            new("@count", countNumber)
          ];
        await SqlDataProvider.RunQueryAsync(query, parameters);

        // All three loads run so the grids and the summary reflect the new assignment.
        await LoadEmployeeReturns();
        await LoadUnprocessedReturns();
        await LoadAvailableBulkReturns();
    }

    [RelayCommand]
    private async Task CompleteBulkReturn(CellData cell)
    {
        // The command parameter is the tapped grid cell, and rows that are not ReturnDto are
        // ignored.
        var item = cell.Item;

        if (item is not ReturnDto ret)
        {
            return;
        }
        Page page = Application.Current.Windows[0].Page;

        var input = await page.DisplayPromptAsync(
            "Complete Bulk Returns",
            "How many skids?",
            "Ok", "Cancel",
            "1", 2, null, "1");
        if (input == null)
        {
            return;
        }
        int count = int.TryParse(input, out int n) ? n : 0;
        if (count == 0)
        {
            return;
        }

        // The filter is returnEmployee IS NOT NULL, so this completes claimed skids for that date
        // whoever claimed them, not only the current user's.
        string query = @"
                    UPDATE TOP(@count) whsReturnSkids 
                    SET completed = 1 
                    WHERE returnDate = @date 
                        AND returnType = 'Bulk' 
                        AND completed = 0 
                        AND returnEmployee IS NOT NULL;
                ";

        SqlParameter[] parameters = [
                new("@emp", User),
                new("@date", ret.ReturnDate),
                new("@count", count)
            ];

        await SqlDataProvider.RunQueryAsync(query, parameters);

        await LoadEmployeeReturns();
        await LoadUnprocessedReturns();
        await LoadAvailableBulkReturns();
    }

    private async Task LoadEmployeeReturns()
    {
        // Returns one row per returnDate with the number of claimed, incomplete bulk skids.
        var empReturns = await SqlDataProvider.GetListFromQueryStringAsync<ReturnDto>(@"
                SELECT 
                    returnDate,
                    returnType,
                    COUNT(*) AS returns
                FROM whsReturnSkids
                WHERE completed = 0 AND returnType = 'Bulk' AND returnEmployee IS NOT NULL
                GROUP BY returnDate, returnType
                ORDER BY returnDate;
            ", "Warehouse");

        if (empReturns.Any())
        {
            // This compares date rows, not skids. Going from 2 dates to 3 chimes, while more skids
            // on an existing date does not. On the first load the collection is empty, so any
            // result chimes.
            if (empReturns.Count > EmployeeReturnsData.Count)
            {
                await _audioManager.PlayChimeAsync();
            }

            EmployeeReturnsData = new ObservableCollection<ReturnDto>(empReturns);
            EmployeeReturnsVisible = true;
        }
        else
        {
            // The old collection is kept while hidden. A grid that went from 2 rows to empty and
            // back to 2 compares against the stale 2 and does not chime.
            EmployeeReturnsVisible = false;
        }
    }

    private async Task LoadUnprocessedReturns()
    {
        var returns = await SqlDataProvider.GetListFromQueryStringAsync<ReturnDto>(@"
                SELECT 
                    returnDate,
                    returnType,
                    COUNT(*) AS returns
                FROM whsReturnSkids
                WHERE completed = 0 AND returnType = 'Bulk' AND returnEmployee IS NULL
                GROUP BY returnDate, returnType
                ORDER BY returnDate;
            ", "Warehouse");

        if (returns.Any())
        {
            // Assigning a new collection raises the property change so the bound grid rebinds.
            UnprocessedReturnsData = new ObservableCollection<ReturnDto>(returns);
            UnprocessedReturnsVisible = true;
        }
        else // No returns - Hide the grid
        {
            UnprocessedReturnsVisible = false;
        }
    }

    private async Task LoadAvailableBulkReturns() //For starting bulk returns
    {
        if (SelectedReturnDate == null)
        {
            return;
        }
        string query = @"
                SELECT 
                    returnDate,
                    SUM(CASE WHEN completed = 0 AND returnEmployee IS NULL THEN 1 ELSE 0 END) AS unprocessed,
                    COUNT(*) AS total
                FROM whsReturnSkids
                WHERE returnType = 'Bulk' AND returnDate = @date
                GROUP BY returnDate
                ORDER BY returnDate;
            ";
        SqlParameter[] parameters =
        [
            new("@date", SelectedReturnDate),
        ];
        // unprocessed counts incomplete, unclaimed skids, while total counts every bulk skid on
        // the date. For example, 10 skids with 3 completed, 4 claimed and 3 unclaimed give "Bulk
        // Returns: 3/10" and an enabled button.
        var dt = await SqlDataProvider.GetDataTableFromQueryStringAsync(query, "Warehouse", parameters);

        // With no bulk skids on the date, no row comes back and the previous text, visibility and
        // button state are left unchanged.
        if (dt.Rows.Count > 0)
        {
            // GROUP BY only yields a row when a skid exists, so the SUM is not null and Field<int>
            // can read it.
            int unproc = dt.Rows[0].Field<int>("unprocessed");
            int total = dt.Rows[0].Field<int>("total");

            StartReturnText = $"Bulk Returns: {unproc}/{total}";
            AvailableReturnsVisible = true;
            StartButtonEnabled = unproc > 0;
        }
    }

    /// <summary>
    /// Holds the row shape shared by the claimed and unclaimed grids.
    /// </summary>
    public class ReturnDto
    {
        public DateTime ReturnDate { get; set; }
        public string ReturnType { get; set; }
        public int Returns { get; set; }
    }

    /// <summary>
    /// Being async void, the loop is started without being awaited, and InitializeAsync carries on.
    /// Each tick refreshes only the claimed grid, on the main thread because it sets bound
    /// properties and may play audio. The unclaimed grid and the summary change only through
    /// commands and date selection.
    /// </summary>
    private async void StartTimer(CancellationToken token)
    {
        _timer = new PeriodicTimer(TimeSpan.FromSeconds(30));

        try
        {
            // This returns false once the timer is disposed, which ends the loop without an
            // exception.
            while (await _timer.WaitForNextTickAsync(token))
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await LoadEmployeeReturns();
                });
            }
        }
        catch (OperationCanceledException)
        {
            // Timer cancelled gracefully
        }
    }

}
