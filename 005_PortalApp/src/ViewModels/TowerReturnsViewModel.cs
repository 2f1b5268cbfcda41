/*
 * Drives a warehouse screen where users claim, complete, release, move and delete Tower return
 * skids, which are stored as rows of whsReturnSkids with a date, zone, assigned employee and
 * completed flag. Every row command asks for confirmation, runs one SQL statement, and then
 * reloads three views in this order: the user's own open skids, the unclaimed open skids grouped
 * by date and zone, and the summary for the selected date. InitializeAsync must run first. It sets
 * the team leader flag, loads the lists and starts a 30-second timer that keeps refreshing the
 * unclaimed list, and the claimed list for team leaders, until UnloadTimers stops it. Picking a
 * date fills the summary, and that summary decides whether StartTowerReturn can be used.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using PortalApp.Interfaces;
using PortalApp.Services;
using PortalApp.Views;
using System.Collections.ObjectModel;
using System.Data;

namespace PortalApp.ViewModels
{
    public partial class TowerReturnsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;
        private readonly Plugin.Maui.Audio.IAudioManager _audioManager;

        /// <summary>
        /// Login name read once from preferences when the object is built, or an empty string if
        /// none is stored. It is written into returnEmployee on claim and start and used to filter
        /// the user's own skids.
        /// </summary>
        public string User { get; }

        /// <summary>
        /// Only sets starting state; no data is loaded until InitializeAsync runs. The manage
        /// column starts at 155 and is widened later for team leaders.
        /// </summary>
        public TowerReturnsViewModel(IDataService dataService, IDataSyncService syncService, Plugin.Maui.Audio.IAudioManager audioManager)
        {
            User = Preferences.Get("User", string.Empty);
            Zones = new [] { "TA", "TB", "TC", "TD", "TE", "TF", "TG", "TH", "TJ", "TK", "TM", "TN", "TP" }.ToList();
            employeeReturnsData = new ObservableCollection<ReturnDto>();
            unprocessedReturnsData = new ObservableCollection<ReturnDto>();
            unprocessedReturnsVisible = true;
            claimedReturnsData = new ObservableCollection<EmployeeReturnDto>();
            manageColumnWidth = 155;
            _dataService = dataService;
            _syncService = syncService;
            _audioManager = audioManager;
        }

        /// <summary>
        /// Fixed set of zone codes offered when moving a skid; TransferTowerReturnZone works on a
        /// copy, so this list itself is never changed.
        /// </summary>
        private List<string> Zones;

        [ObservableProperty]
        private DateTime? selectedReturnDate;

        [ObservableProperty]
        private bool availableReturnsVisible;

        [ObservableProperty]
        private string startReturnText;

        [ObservableProperty]
        private bool startButtonEnabled;

        [ObservableProperty]
        private ObservableCollection<ReturnDto> employeeReturnsData;

        [ObservableProperty]
        private bool employeeReturnsVisible;

        [ObservableProperty]
        private ObservableCollection<ReturnDto> unprocessedReturnsData;

        [ObservableProperty]
        private bool unprocessedReturnsVisible;

        [ObservableProperty]
        private bool isTeamLeader;

        [ObservableProperty]
        private ObservableCollection<EmployeeReturnDto> claimedReturnsData;

        [ObservableProperty]
        private int manageColumnWidth;

        [RelayCommand]
        public async Task InitializeAsync()
        {
            var roles = Preferences.Get("UserRoles", string.Empty).Split(", ").ToList();
            IsTeamLeader = roles.Contains("Team Leader");
            if (IsTeamLeader == true)
            {
                // Only team leaders get the list of skids claimed by all employees; for others
                // ClaimedReturnsData stays the empty collection made in the constructor.
                await LoadReturnClaims();
            }
            ManageColumnWidth = IsTeamLeader == true ? 310 : 155;
            // Hides the date summary until a date is picked, since LoadAvailableTowerReturns is
            // the only place that shows it.
            AvailableReturnsVisible = false;
            await LoadEmployeeReturns();
            await LoadUnprocessedReturns();
            // A new token source is made on every call, and UnloadTimers cancels whichever one is
            // current.
            _cts = new CancellationTokenSource();
            StartTimer(_cts.Token);
            await Task.Yield();
        }

        [RelayCommand]
        private void UnloadTimers()
        {
            _cts?.Cancel();
            _timer?.Dispose();
        }

        [RelayCommand]
        private async Task StartTowerReturn()
        {
            // Without a real date there is no day to assign skids from, so nothing happens.
            if (SelectedReturnDate == null || SelectedReturnDate == DateTime.MinValue)
            {
                return;
            }
            // The prompt starts at "1" and accepts at most two characters, so the largest count
            // that can be entered is 99. A null result means Cancel was pressed.
            var prompt = await Application.Current.Windows[0].Page.DisplayPromptAsync("Start new Tower returns", "How many skids?", "Ok", "Cancel", "1", 2, null, "1");
            if (prompt == null)
            {
                return;
            }
            // Text that is not a number parses to 0 and the method ends without changes. A
            // negative number also ends the method without changes.
            var count = int.TryParse(prompt, out var n) ? n : 0;
            if (count <= 0)
            {
                return;
            }
            // Assigns up to count skids of the selected date that are open and unclaimed. For
            // example, asking for 5 when only 3 are free claims those 3 and reports no error.
            var assignDataQuery = @"
                UPDATE TOP (@count) whsReturnSkids
                SET returnEmployee = @emp
                WHERE returnDate = @date
                    AND completed = 0
                    AND returnType = 'Tower'
                    AND returnEmployee IS NULL;
            ";
            var parameters = new[]
            {
                new SqlParameter("@emp", User),
                new SqlParameter("@date", SelectedReturnDate),
                new SqlParameter("@count", count)
            };
            await SqlDataProvider.RunQueryAsync(assignDataQuery, parameters);
            await LoadEmployeeReturns();
            await LoadUnprocessedReturns();
            await LoadAvailableTowerReturns();
        }

        [RelayCommand]
        private async Task CompleteTowerReturn(CellData cell)
        {
            if (cell.Item is ReturnDto dto)
            {
                // Marks one of this user's open Tower skids for the row's date as completed. If
                // the row has no zone, any zone matches; otherwise the zone clause added below
                // narrows the match.
                var completeDataQuery = "UPDATE TOP(1) whsReturnSkids SET completed = 1 WHERE returnDate = @date AND returnType = 'Tower' AND completed = 0 AND returnEmployee = @emp";
                var parameters = new[]
                {
                    new SqlParameter("@emp", User),
                    new SqlParameter("@date", dto.ReturnDate),
                    new SqlParameter("@zone", string.IsNullOrEmpty(dto.ReturnZone) ? DBNull.Value : dto.ReturnZone)
                };
                if (!string.IsNullOrEmpty(dto.ReturnZone))
                {
                    completeDataQuery += " AND returnZone = @zone";
                }
                var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm return completion", $"Complete return for {dto.ReturnDate.ToString("MM-dd-yyyy")}?", "Confirm", "Cancel");
                if (confirm)
                {
                    await SqlDataProvider.RunQueryAsync(completeDataQuery, parameters);
                    await LoadEmployeeReturns();
                    await LoadUnprocessedReturns();
                    await LoadAvailableTowerReturns();
                }
            }
        }

        [RelayCommand]
        private async Task ClaimTowerReturn(CellData cell)
        {
            if (cell.Item is ReturnDto dto)
            {
                var zone = dto.ReturnZone;
                var date = dto.ReturnDate;
                var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm return claim", $"Claim return for {date.ToString("MM-dd-yyyy")}?", "Confirm", "Cancel");
                if (confirm)
                {
                    var parameters = new[]
                    {
                        new SqlParameter("@emp", User),
                        new SqlParameter("@date", date.Date),
                        new SqlParameter("@zone", zone ?? string.Empty)
                    };
                    // Rows with a null zone are sent as an empty string, which also matches
                    // skids whose zone is NULL.
                    await SqlDataProvider.RunQueryAsync("UPDATE TOP(1) whsReturnSkids SET returnEmployee = @emp WHERE returnType = 'Tower' AND returnDate = @date AND returnEmployee IS NULL AND (returnZone = @zone OR (@zone = '' AND returnZone IS NULL))", parameters);
                    await LoadEmployeeReturns();
                    await LoadUnprocessedReturns();
                    await LoadAvailableTowerReturns();
                    ((AppShell)Shell.Current).StartReminders();
                }
            }
        }

        [RelayCommand]
        private async Task UnclaimTowerReturn(CellData cell)
        {
            if (cell.Item is ReturnDto dto)
            {
                var id = dto.Id;
                var date = dto.ReturnDate;
                var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm return release", $"Release return for {date.ToString("MM-dd-yyyy")}?", "Confirm", "Cancel");
                if (confirm)
                {
                    await SqlDataProvider.RunQueryAsync($"UPDATE whsReturnSkids SET returnEmployee = NULL WHERE id = {id}");
                    await LoadEmployeeReturns();
                    await LoadUnprocessedReturns();
                    await LoadAvailableTowerReturns();
                }
            }
        }

        [RelayCommand]
        private async Task TransferTowerReturnZone(CellData cell)
        {
            if (cell.Item is ReturnDto dto)
            {
                var id = dto.Id;
                var oldZone = dto.ReturnZone;
                var availableZones = new List<string>(Zones);
                if (!string.IsNullOrEmpty(oldZone))
                {
                    availableZones.Remove(oldZone);
                }
                var selectedZone = await Application.Current.Windows[0].Page.DisplayActionSheet("Select a zone", "Cancel", null, availableZones.ToArray());
                // The action sheet returns the cancel text, or null when it is dismissed, and both
                // end the method without changes.
                if (selectedZone == null || selectedZone == "Cancel")
                {
                    return;
                }
                var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm return transfer", $"Transfer return to zone {selectedZone}?", "Confirm", "Cancel");
                if (confirm)
                {
                    var parameters = new[]
                    {
                        new SqlParameter("@zone", selectedZone),
                        new SqlParameter("@id", id)
                    };
                    await SqlDataProvider.RunQueryAsync("UPDATE whsReturnSkids SET returnZone = @zone WHERE id = @id", parameters);
                    await LoadEmployeeReturns();
                    await LoadUnprocessedReturns();
                    await LoadAvailableTowerReturns();
                }
            }
        }

        [RelayCommand]
        private async Task DeleteReturn(CellData cell)
        {
            if (cell.Item is ReturnDto dto)
            {
                var zone = dto.ReturnZone;
                var date = dto.ReturnDate;
                // A null zone is shown as blank in this message, while the query below treats it
                // as an empty string.
                var confirm = await Application.Current.Windows[0].Page.DisplayAlert("Confirm return delete", $"Delete return from zone {zone} for {date.ToString("MM-dd-yyyy")}?", "Confirm", "Cancel");
                if (confirm)
                {
                    var parameters = new[]
                    {
                        new SqlParameter("@date", date.Date),
                        new SqlParameter("@zone", zone ?? string.Empty)
                    };
                    // Deletes one unclaimed Tower skid of that date and zone, whether or not it is
                    // completed. The NULL zone case matches NULL zones, the same as in the claim.
                    await SqlDataProvider.RunQueryAsync("DELETE TOP(1) FROM whsReturnSkids WHERE returnDate = @date AND returnType = 'Tower' AND (returnZone = @zone OR (@zone = '' AND returnZone IS NULL)) AND returnEmployee IS NULL;", parameters);
                    await LoadEmployeeReturns();
                    await LoadUnprocessedReturns();
                    await LoadAvailableTowerReturns();
                }
            }
        }

        /// <summary>
        /// Row shape for the employee and unprocessed lists. Returns holds the COUNT(*) column
        /// named returns. Id is selected only by LoadEmployeeReturns, so that is the only list
        /// whose rows carry it.
        /// </summary>
        public class ReturnDto
        {
            public int Id { get; set; }
            public DateTime ReturnDate { get; set; }
            public string? ReturnType { get; set; }
            public string? ReturnZone { get; set; }
            public int Returns { get; set; }
        }

        /// <summary>
        /// Row shape for the team leader's list of claimed open skids, with one entry for each
        /// employee, date and zone.
        /// </summary>
        public class EmployeeReturnDto
        {
            public DateTime ReturnDate { get; set; }
            public string? ReturnType { get; set; }
            public string? ReturnZone { get; set; }
            public string? ReturnEmployee { get; set; }
        }

        /// <summary>
        /// Groups the open claimed Tower skids by date, type, zone and employee, so several skids
        /// claimed by the same person for the same date and zone appear as one row.
        /// </summary>
        private async Task LoadReturnClaims()
        {
            var dataTable = await SqlDataProvider.GetListFromQueryStringAsync<EmployeeReturnDto>(@"
                SELECT 
                    returnDate,
                    returnType,
                    returnZone,
                    returnEmployee
                FROM whsReturnSkids
                WHERE completed = 0 AND returnType = 'Tower' AND returnEmployee IS NOT NULL
                GROUP BY returnDate, returnType, returnZone, returnEmployee
                ORDER BY returnDate;
            ", "Warehouse");
            // The collection is always replaced, so an empty result clears the grid rather than
            // leaving stale rows.
            if (dataTable.Any())
            {
                ClaimedReturnsData = new ObservableCollection<EmployeeReturnDto>(dataTable);
            }
            else
            {
                ClaimedReturnsData = new ObservableCollection<EmployeeReturnDto>();
            }
        }

        private async Task LoadEmployeeReturns()
        {
            // Grouping includes id, so each result row is keyed by its skid id, which the release
            // and transfer commands need.
            var dataTable = await SqlDataProvider.GetListFromQueryStringAsync<ReturnDto>(@"
                SELECT 
                    id,
                    returnDate,
                    returnType,
                    returnZone,
                    COUNT(*) AS returns
                FROM whsReturnSkids
                WHERE completed = 0 AND returnType = 'Tower' AND returnEmployee = @emp
                GROUP BY id, returnDate, returnType, returnZone
                ORDER BY returnDate;
            ", "Warehouse", new SqlParameter("@emp", User));
            // When nothing is found, only the visibility flag changes, and the previous collection
            // is left as it was.
            if (dataTable.Any())
            {
                EmployeeReturnsData = new ObservableCollection<ReturnDto>(dataTable);
                EmployeeReturnsVisible = true;
            }
            else
            {
                EmployeeReturnsVisible = false;
            }
        }

        private async Task LoadUnprocessedReturns()
        {
            // One row per date and zone with the number of open unclaimed skids. For example, four
            // free skids for one date in TA give a single row with Returns 4.
            var dataTable = await SqlDataProvider.GetListFromQueryStringAsync<ReturnDto>(@"
                SELECT 
                    returnDate,
                    returnType,
                    returnZone,
                    COUNT(*) AS returns
                FROM whsReturnSkids
                WHERE completed = 0 AND returnType = 'Tower' AND returnEmployee IS NULL
                GROUP BY returnDate, returnType, returnZone
                ORDER BY returnDate;
            ", "Warehouse");
            // As with the employee list, an empty result hides the grid but keeps the previous
            // collection.
            if (dataTable.Any())
            {
                UnprocessedReturnsData = new ObservableCollection<ReturnDto>(dataTable);
                UnprocessedReturnsVisible = true;
            }
            else
            {
                UnprocessedReturnsVisible = false;
            }
        }

        /// <summary>
        /// Builds the summary for the selected date from all Tower skids of that day, completed or
        /// not. For example, 3 unclaimed open skids out of 10 give "Tower Returns: 3/10" and enable
        /// the start button. A day with no skids at all hides the summary and disables the button.
        /// </summary>
        private async Task LoadAvailableTowerReturns()
        {
            // Without a date the summary is left untouched rather than cleared.
            if (!SelectedReturnDate.HasValue) { return; }
            var availableDataQuery = @"
                SELECT 
                    returnDate,
                    SUM(CASE WHEN completed = 0 AND returnEmployee IS NULL THEN 1 ELSE 0 END) AS unprocessed,
                    COUNT(*) AS total
                FROM whsReturnSkids
                WHERE returnType = 'Tower' AND returnDate = @date
                GROUP BY returnDate
                ORDER BY returnDate;
            ";
            var parameters = new[]
            {
                new SqlParameter("@date", SelectedReturnDate),
            };
            var dataTable = await SqlDataProvider.GetDataTableFromQueryStringAsync(availableDataQuery, "Warehouse", parameters);
            if (dataTable.Rows.Count > 0)
            {
                var row = dataTable.Rows[0];
                var unprocessed = row.Field<int>("unprocessed");
                var total = row.Field<int>("total");
                StartReturnText = $"Tower Returns: {unprocessed}/{total}";
                AvailableReturnsVisible = true;
                StartButtonEnabled = unprocessed > 0;
            }
            else
            {
                AvailableReturnsVisible = false;
                StartButtonEnabled = false;
            }
        }

        /// <summary>
        /// Being async void, this returns to InitializeAsync at the first await, so the loop runs
        /// without blocking setup. Each tick posts the refresh to the main thread so that
        /// collection and property changes happen on the UI thread. The user's own list and the
        /// date summary are not part of the timed refresh.
        /// </summary>
        private async void StartTimer(CancellationToken token)
        {
            _timer = new PeriodicTimer(TimeSpan.FromSeconds(30));

            try
            {
                // The loop runs every 30 seconds until the token is cancelled or the timer is
                // disposed.
                while (await _timer.WaitForNextTickAsync(token))
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await LoadUnprocessedReturns();
                        if (IsTeamLeader == true)
                        {
                            await LoadReturnClaims();
                        }
                    });
                }
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Called by the generated SelectedReturnDate setter whenever the value changes. A cleared
        /// date or DateTime.MinValue leaves the summary showing the previous result.
        /// </summary>
        async partial void OnSelectedReturnDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            if (newValue == null || newValue == DateTime.MinValue)
            {
                return;
            }
            await LoadAvailableTowerReturns();
        }

        private PeriodicTimer? _timer;
        private CancellationTokenSource? _cts;
    }
}
