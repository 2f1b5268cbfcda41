/*
 * Lets a user pick a first aid kit location, month and year, then lists the first aid item
 * requests recorded for that combination. The three selections are observable properties, and each
 * one's change handler reloads the list only when a location is chosen and month and year are
 * non-zero. Loading queries the requests table through SqlDataProvider, replaces InspectionItems
 * with a new collection and sets DataVisible from its count. InitializeAsync, exposed as a
 * command, resets the selections and hides the results.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels
{
    public partial class ViewFirstAidInspectionsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;
        private string User { get; }
        public List<string> KitLocations { get; }
        public List<ComboboxItem> MonthList { get; }
        /// <summary>
        /// Rebuilt on every read, running from a fixed start year to the current year inclusive, so
        /// it grows on its own as the calendar year advances.
        /// </summary>
        public List<int> YearList
        {
            get
            {
                var startYear = 2026; // Start of the range
                var endYear = DateTime.Now.Year;
                return Enumerable.Range(startYear, endYear - startYear + 1).ToList(); // Generate years from 2026 to the current year
            }
        }
        [ObservableProperty]
        private string selectedLocation;
        [ObservableProperty]
        private int selectedMonth;
        [ObservableProperty]
        private int selectedYear;
        [ObservableProperty]
        private ObservableCollection<FirstAidItemRequest> inspectionItems;
        [ObservableProperty]
        private bool dataVisible;
        public ViewFirstAidInspectionsViewModel(IDataService dataService, IDataSyncService syncService)
        {
            User = Preferences.Get("User", string.Empty);
            // The chosen entry is passed unchanged as the @location query parameter.
            KitLocations = ["Bulk", "Returns", "Express", "Cafeteria", "T1 Down", "T1 Up", "T2 Down", "T2 Up", "Penthouse"];            
            // Each entry pairs a display name with its month number; SelectedMonth holds the
            // number, and 0 counts as no month chosen.
            MonthList = new()
            {
                new("January", 1),
                new("February", 2),
                new("March", 3),
                new("April", 4),
                new("May", 5),
                new("June", 6),
                new("July", 7),
                new("August", 8),
                new("September", 9),
                new("October", 10),
                new("November", 11),
                new("December", 12),
            };
            inspectionItems = [];
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Location is cleared first so the month and year assignments below fail the handlers'
            // location check and run no query with the old location.
            SelectedLocation = null;
            SelectedMonth = DateTime.Now.Month;
            SelectedYear = DateTime.Now.Year;
            DataVisible = false;
            await Task.Yield();
        }
        private async Task LoadInspectionData()
        {
            await Task.Yield();
            // Location is bound as a parameter while month and year, both ints, are written into
            // the text; rows match when dateRequested falls in the selected month of the selected
            // year, read through the Warehouse connection.
            var firstAidItems = await SqlDataProvider.GetListFromQueryStringAsync<FirstAidItemRequest>($"SELECT * FROM firstAidItemRequests WHERE [location] = @location AND MONTH(dateRequested) = {SelectedMonth} AND YEAR(dateRequested) = {SelectedYear};", "Warehouse", new[] { new SqlParameter("@location", SelectedLocation) });
            // A new collection is assigned instead of changing the old one, so the generated
            // setter raises a change notification for the whole list.
            InspectionItems = new ObservableCollection<FirstAidItemRequest>(firstAidItems);
            // Results show only when at least one row came back.
            DataVisible = InspectionItems.Count > 0;
        }
        async partial void OnSelectedLocationChanged(string oldValue, string newValue)
        {
            // An empty location or a zero month or year means the selection is incomplete, so
            // nothing loads.
            if (!string.IsNullOrEmpty(SelectedLocation) && SelectedMonth != 0 && SelectedYear != 0)
            {
                await LoadInspectionData();
            }
        }

        async partial void OnSelectedMonthChanged(int oldValue, int newValue)
        {
            if (!string.IsNullOrEmpty(SelectedLocation) && SelectedMonth != 0 && SelectedYear != 0)
            {
                await LoadInspectionData();
            }
        }

        /// <summary>
        /// Same guard as the other handlers; with a location already chosen, changing the year
        /// reloads at once.
        /// </summary>
        async partial void OnSelectedYearChanged(int oldValue, int newValue)
        {
            if (!string.IsNullOrEmpty(SelectedLocation) && SelectedMonth != 0 && SelectedYear != 0)
            {
                await LoadInspectionData();
            }
        }
    }
}
