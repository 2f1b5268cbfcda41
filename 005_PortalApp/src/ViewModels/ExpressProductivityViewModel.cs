/*
 * Shows a weekly grid of ExpressProductivity rows from the local store and lets the user change
 * one day's line count, hours or desk value at a time. InitializeAsync works out the Monday of the
 * current week and of the week before, and the two week commands switch ViewDate between just
 * those two dates. Every load goes through GetProductivity, which refreshes AllProductivity,
 * queries the rows whose StartDate equals ViewDate's ticks, replaces AllData and sets the two
 * navigation flags. Each Edit method prompts, parses, writes the new value onto the row it was
 * handed, marks it dirty, saves it locally, asks the sync service to push and reloads the grid.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.Views;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels
{
    public partial class ExpressProductivityViewModel : ObservableObject, IViewModel
    {
        #region Service References
        /// <summary>
        /// Local store used both for reading the whole table and for the custom week query, and the
        /// target of every edit's UpdateLocalAsync.
        /// </summary>
        private readonly IDataService _dataService;
        /// <summary>
        /// Sync service asked to push after each local save; every edit passes it the same empty
        /// string argument.
        /// </summary>
        private readonly IDataSyncService _syncService;
        #endregion

        #region Observable Properties
        [ObservableProperty]
        private string labelText;

        [ObservableProperty]
        private bool nextButtonEnabled;

        /// <summary>
        /// The CommunityToolkit generator turns this into an AllData property that raises change
        /// notification; GetProductivity assigns a new collection on every load rather than editing
        /// this one, so bindings see the whole set swapped.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ExpressProductivity> allData;

        [ObservableProperty]
        private ObservableCollection<ExpressProductivity> viewData;

        [ObservableProperty]
        private ObservableCollection<ExpressProductivity> memberData;

        [ObservableProperty]
        private ObservableCollection<ExpressProductivity> deskData;

        [ObservableProperty]
        private ObservableCollection<ExpressProductivity> totalsData;
        #endregion

        #region Private Properties
        /// <summary>
        /// Full local ExpressProductivity table from the last GetProductivity call, across all
        /// weeks; EditMonday searches it by Id, so it holds nothing until the first load has run.
        /// </summary>
        private List<ExpressProductivity> AllProductivity { get; set; }
        private List<ExpressProductivity> ThisWeekProductivity { get; set; }
        private List<ExpressProductivity> LastWeekProductivity { get; set; }
        /// <summary>
        /// Monday whose rows are shown; the commands set it only to ThisMonday or PreviousMonday,
        /// and its Ticks value is the query parameter.
        /// </summary>
        private DateTime ViewDate { get; set; }
        /// <summary>
        /// Both Monday values are midnight dates because they come from DateTime.Today; they are
        /// fixed when InitializeAsync runs and do not move if the app stays open past a week
        /// boundary.
        /// </summary>
        private DateTime ThisMonday { get; set; }
        private DateTime PreviousMonday { get; set; }
        private string User => Preferences.Get("User", string.Empty);

        /// <summary>
        /// Starts true so the back button is usable before the first load; GetProductivity sets it
        /// from ViewDate afterwards.
        /// </summary>
        [ObservableProperty]
        private bool previousButtonEnabled = true;
        #endregion

        #region Constructors
        /// <summary>
        /// Only stores the services; no data is loaded until InitializeAsync, exposed by the
        /// generator as InitializeCommand, runs.
        /// </summary>
        public ExpressProductivityViewModel(IDataService dataService, IDataSyncService syncService)
        { 
            _dataService = dataService;
            _syncService = syncService;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Has to run before either week command or any edit, since it sets the Monday fields that
        /// the commands and the query compare against.
        /// </summary>
        [RelayCommand]
        public async Task InitializeAsync()
        {
            // DayOfWeek counts Sunday as 0 and Monday as 1, so the offset below is the number of
            // days back to the latest Monday: Wednesday gives (7 + 2) % 7 = 2, Monday gives 0, and
            // Sunday gives (7 - 1) % 7 = 6, putting Sunday at the end of the week that began six
            // days earlier. Adding 7 keeps the left operand from going negative for Sunday.
            DateTime today = DateTime.Today;

            // Calculate this Monday
            int daysSinceMonday = (7 + ((int)today.DayOfWeek - (int)DayOfWeek.Monday)) % 7;
            // The time part is already midnight, so this is the exact Monday value that the
            // equality checks in GetProductivity test ViewDate against.
            ThisMonday = today.AddDays(-daysSinceMonday);

            // Calculate last Monday
            PreviousMonday = ThisMonday.AddDays(-7);

            // Set view date to this Monday
            ViewDate = ThisMonday;

            // The first load shows the current week, which turns the back button on and the next
            // button off.
            await GetProductivity();
            await Task.Yield();
        }

        /// <summary>
        /// Jumps straight to the fixed PreviousMonday rather than stepping back seven days from
        /// ViewDate, so pressing it twice stays on the same week.
        /// </summary>
        [RelayCommand]
        private async Task PreviousWeek()
        {
            ViewDate = PreviousMonday;
            await GetProductivity();
        }

        /// <summary>
        /// Likewise returns to ThisMonday, not ViewDate plus seven, so the view never moves past
        /// the current week.
        /// </summary>
        [RelayCommand]
        private async Task NextWeek()
        {
            ViewDate = ThisMonday;
            await GetProductivity();
        }

        [RelayCommand]
        private async Task HandleRowTap(RowData row)
        {
        }
        #endregion

        #region Other
        /// <summary>
        /// The Monday to Friday line-count edits share one pattern: prompt with the current value,
        /// drop any decimal part, parse as int, recompute Total from the five day counts, mark
        /// dirty, save locally, push and reload. They differ in the order of push and reload and in
        /// whether SyncSource is set.
        /// </summary>
        public async Task EditMonday(ExpressProductivity prod)
        {
            // A null row ends the edit before any prompt appears.
            if (prod == null)
                return;

            // Find the record
            var item = AllProductivity
                .FirstOrDefault(p => p.Id == prod.Id);
            // Of the day-count edits, just this one checks that the row's Id exists in the loaded
            // table; the row that is then changed and saved is still prod, not item.
            if (item is null)
                return;

            // Kept so a value that fails to parse leaves the field as it was; a null Monday shows
            // as an empty initial value in the prompt, since ToString on an empty nullable returns
            // an empty string.
            int? oldValue = prod.Monday;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Monday Value",
                "Enter a new line value for Monday:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Default,
                initialValue: prod.Monday.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            // Cancel returns null and an empty entry returns an empty string, both stopped above
            // so nothing is saved. Everything after the first dot is dropped, so "12.7" becomes
            // "12" and is stored as 12 without rounding, while ".5" becomes an empty string and
            // fails to parse.
            if (result.IndexOf('.') >= 0)
                result = result.Split('.')[0];

            // A non-number such as "abc" fails TryParse and the old value is put back, yet the row
            // is still marked dirty, saved and pushed below.
            if (int.TryParse(result, out int newVal))
                prod.Monday = newVal;
            else
                prod.Monday = oldValue;

            // Nullable addition: if any day count is null the Total becomes null, so 10 + null + 5
            // + 0 + 0 gives null rather than 15.
            prod.Total = prod.Monday + prod.Tuesday + prod.Wednesday + prod.Thursday + prod.Friday;

            // Set before the save so the stored row carries the flag into the push that follows.
            prod.IsDirty = true;

            // Saves the edited object itself; the reload afterwards replaces AllData with fresh
            // query results, so the grid shows what was stored rather than this instance.
            await _dataService.UpdateLocalAsync(prod);
            // Here the reload runs before the push; the Tuesday and Thursday edits push first.
            await GetProductivity();
            _syncService.PushPendingChanges("");
        }

        /// <summary>
        /// Same steps as EditMonday without the Id lookup in AllProductivity.
        /// </summary>
        public async Task EditTuesday(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            int? oldValue = prod.Tuesday;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Tuesday Value",
                "Enter a new line value for Tuesday:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Default,
                initialValue: prod.Tuesday.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (result.IndexOf('.') >= 0)
                result = result.Split('.')[0];

            if (int.TryParse(result, out int newVal))
                prod.Tuesday = newVal;
            else
                prod.Tuesday = oldValue;

            prod.Total = prod.Monday + prod.Tuesday + prod.Wednesday + prod.Thursday + prod.Friday;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            // In this method the push is requested before the reload.
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        public async Task EditWednesday(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            int? oldValue = prod.Wednesday;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Wednesday Value",
                "Enter a new line value for Wednesday:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Default,
                initialValue: prod.Wednesday.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (result.IndexOf('.') >= 0)
                result = result.Split('.')[0];

            if (int.TryParse(result, out int newVal))
                prod.Wednesday = newVal;
            else
                prod.Wednesday = oldValue;

            prod.Total = prod.Monday + prod.Tuesday + prod.Wednesday + prod.Thursday + prod.Friday;

            prod.IsDirty = true;

            // Marks the row's SyncSource as "Client" before saving; among the day-count edits,
            // Wednesday is the one that does this.
            prod.SyncSource = "Client";

            await _dataService.UpdateLocalAsync(prod);
            await GetProductivity();
            _syncService.PushPendingChanges("");
        }

        /// <summary>
        /// Same steps as EditTuesday, pushing before the reload.
        /// </summary>
        public async Task EditThursday(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            int? oldValue = prod.Thursday;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Thursday Value",
                "Enter a new line value for Thursday:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Default,
                initialValue: prod.Thursday.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (result.IndexOf('.') >= 0)
                result = result.Split('.')[0];

            if (int.TryParse(result, out int newVal))
                prod.Thursday = newVal;
            else
                prod.Thursday = oldValue;

            prod.Total = prod.Monday + prod.Tuesday + prod.Wednesday + prod.Thursday + prod.Friday;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        /// <summary>
        /// Same steps as EditMonday without the Id lookup, reloading before the push.
        /// </summary>
        public async Task EditFriday(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            int? oldValue = prod.Friday;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Friday Value",
                "Enter a new line value for Friday:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Default,
                initialValue: prod.Friday.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (result.IndexOf('.') >= 0)
                result = result.Split('.')[0];

            if (int.TryParse(result, out int newVal))
                prod.Friday = newVal;
            else
                prod.Friday = oldValue;

            prod.Total = prod.Monday + prod.Tuesday + prod.Wednesday + prod.Thursday + prod.Friday;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            await GetProductivity();
            _syncService.PushPendingChanges("");
        }

        /// <summary>
        /// The hours edits differ from the line counts: the numeric keyboard is shown, the text is
        /// parsed as a double with no truncation, so "7.5" stays 7.5, and TotalHours is recomputed
        /// instead of Total.
        /// </summary>
        public async Task EditMondayHours(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.MondayHours;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Monday Hours",
                "Enter a new value for Monday hours:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.MondayHours.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            // double.TryParse uses the current culture, so which decimal separator is accepted
            // follows the device settings; a failed parse puts the old value back but the row is
            // still saved.
            if (double.TryParse(result, out double newVal))
                prod.MondayHours = newVal;
            else
                prod.MondayHours = oldValue;

            // As with Total, a null hour on any day makes TotalHours null.
            prod.TotalHours = prod.MondayHours + prod.TuesdayHours + prod.WednesdayHours + prod.ThursdayHours + prod.FridayHours;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        /// <summary>
        /// Same steps as EditMondayHours for the Tuesday field.
        /// </summary>
        public async Task EditTuesdayHours(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.TuesdayHours;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Tuesday Hours",
                "Enter a new value for Tuesday hours:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.TuesdayHours.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.TuesdayHours = newVal;
            else
                prod.TuesdayHours = oldValue;

            prod.TotalHours = prod.MondayHours + prod.TuesdayHours + prod.WednesdayHours + prod.ThursdayHours + prod.FridayHours;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        public async Task EditWednesdayHours(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.WednesdayHours;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Wednesday Hours",
                "Enter a new value for Wednesday hours:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.WednesdayHours.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.WednesdayHours = newVal;
            else
                prod.WednesdayHours = oldValue;

            prod.TotalHours = prod.MondayHours + prod.TuesdayHours + prod.WednesdayHours + prod.ThursdayHours + prod.FridayHours;

            // Among the hours edits, Wednesday is the one that sets SyncSource to "Client", and it
            // reloads before pushing.
            prod.SyncSource = "Client";

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            await GetProductivity();
            _syncService.PushPendingChanges("");
        }

        /// <summary>
        /// Same steps as EditMondayHours for the Thursday field, pushing before the reload.
        /// </summary>
        public async Task EditThursdayHours(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.ThursdayHours;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Thursday Hours",
                "Enter a new value for Thursday hours:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.ThursdayHours.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.ThursdayHours = newVal;
            else
                prod.ThursdayHours = oldValue;

            prod.TotalHours = prod.MondayHours + prod.TuesdayHours + prod.WednesdayHours + prod.ThursdayHours + prod.FridayHours;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        public async Task EditFridayHours(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.FridayHours;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Friday Hours",
                "Enter a new value for Friday hours:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.FridayHours.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.FridayHours = newVal;
            else
                prod.FridayHours = oldValue;

            prod.TotalHours = prod.MondayHours + prod.TuesdayHours + prod.WednesdayHours + prod.ThursdayHours + prod.FridayHours;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        /// <summary>
        /// The desk edits parse a double like the hours edits but recompute no total, so apart from
        /// IsDirty only the one desk field changes.
        /// </summary>
        public async Task EditMondayDesk(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.MondayDesk;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Monday Desk",
                "Enter a new value for Monday Desk:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.MondayDesk.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.MondayDesk = newVal;
            else
                prod.MondayDesk = oldValue;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        /// <summary>
        /// Same steps as EditMondayDesk for the Tuesday field.
        /// </summary>
        public async Task EditTuesdayDesk(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.TuesdayDesk;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Tuesday Desk",
                "Enter a new value for Tuesday Desk:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.TuesdayDesk.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.TuesdayDesk = newVal;
            else
                prod.TuesdayDesk = oldValue;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        public async Task EditWednesdayDesk(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.WednesdayDesk;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Wednesday Desk",
                "Enter a new value for Wednesday Desk:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.WednesdayDesk.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.WednesdayDesk = newVal;
            else
                prod.WednesdayDesk = oldValue;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        public async Task EditThursdayDesk(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.ThursdayDesk;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Thursday Desk",
                "Enter a new value for Thursday Desk:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.ThursdayDesk.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.ThursdayDesk = newVal;
            else
                prod.ThursdayDesk = oldValue;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }

        /// <summary>
        /// Same steps as EditMondayDesk for the Friday field; all five desk edits push before
        /// reloading.
        /// </summary>
        public async Task EditFridayDesk(ExpressProductivity prod)
        {
            if (prod == null)
                return;

            double? oldValue = prod.FridayDesk;

            // Prompt the user
            string result = await Application.Current.MainPage.DisplayPromptAsync(
                "Edit Friday Desk",
                "Enter a new value for Friday Desk:",
                "OK",
                "Cancel",
                "Enter value...",
                maxLength: 20,
                keyboard: Keyboard.Numeric,
                initialValue: prod.FridayDesk.ToString());

            // If user pressed OK and entered something
            if (string.IsNullOrEmpty(result))
                return;

            if (double.TryParse(result, out double newVal))
                prod.FridayDesk = newVal;
            else
                prod.FridayDesk = oldValue;

            prod.IsDirty = true;

            await _dataService.UpdateLocalAsync(prod);
            _syncService.PushPendingChanges("");
            await GetProductivity();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Reloads the full local table, runs the week query for ViewDate, swaps AllData and sets
        /// the navigation flags; every command and every edit ends up here.
        /// </summary>
        private async Task GetProductivity()
        {
            // Read before the week query so EditMonday's Id lookup sees the latest saved rows,
            // including one just written by UpdateLocalAsync.
            AllProductivity = await _dataService.GetLocalTableAsync<ExpressProductivity>();
            // The second SELECT appends one extra row with '' in its third column and NULL
            // everywhere else, so the grid always gets one row more than the week holds, even for
            // an empty week. UNION ALL needs both sides to have the same column count, so this
            // list of 29 literal values has to change whenever the ExpressProductivity table gains
            // or loses a column.
            string query = @"
                SELECT *
                FROM (
                    SELECT * 
                    FROM ExpressProductivity
                    WHERE StartDate = @ticks

                    UNION ALL

                    SELECT 
                        NULL, NULL, '', NULL,
		                NULL, NULL, NULL,
		                NULL, NULL, NULL,
		                NULL, NULL, NULL,
		                NULL, NULL, NULL,
		                NULL, NULL, NULL,
		                NULL, NULL, NULL,
		                NULL, NULL, NULL, NULL, NULL, NULL, NULL
                )
                ORDER BY
                    CASE 
                        WHEN FirstName = '' THEN 1
                        WHEN FirstName = 'DESK' THEN 2
                        WHEN FirstName = 'HELP' THEN 3
                        ELSE 0
                    END,
                    FirstName;  
            ";
            // StartDate is matched against ViewDate.Ticks, so a stored row appears only if it
            // holds that Monday at midnight in ticks; a StartDate with any time of day, or another
            // weekday, never matches.
            object[] args = { ViewDate.Ticks };

            // Rows come back already sorted by the query's CASE: ordinary names first, then rows
            // with FirstName '', then DESK, then HELP, each group by FirstName. A NULL FirstName
            // matches no WHEN, because NULL = '' is not true, so it falls into the first group.
            var data = await _dataService.RunLocalQueryAsync<ExpressProductivity>(query, args);
            // A new collection on each call, so rows the grid held before an edit are replaced by
            // freshly queried ones.
            AllData = new ObservableCollection<ExpressProductivity>(data);

            // On the current week the back button is on and on the earlier week it is off, so the
            // user can only move between these two weeks.
            if (ViewDate == ThisMonday)
                PreviousButtonEnabled = true;
            else
                PreviousButtonEnabled = false;

            // Next is on only while viewing the previous week, since ThisMonday is the latest week
            // reachable.
            if (ViewDate == PreviousMonday)
                NextButtonEnabled = true;
            else
                NextButtonEnabled = false;
        }
        #endregion
    }
}
