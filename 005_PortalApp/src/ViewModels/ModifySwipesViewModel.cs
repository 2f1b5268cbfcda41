/*
 * Reads employees whose group starts with WHS, and their swipes, from the Punchclock database over
 * the "Payroll" connection. The swipes stay in memory and are narrowed by up to four filters, each
 * of which reapplies when it changes. A popup form inserts a new swipe for any listed employee and
 * then reloads the swipes. The filter pickers, the grid and the popup all draw on AllSwipes and
 * Employees, so InitializeAsync must fill these first.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

/// <summary>
/// Badge swipe issues: the warehouse's punch clock swipes, filtered by employee, group, date and
/// error, and a form to add a missing swipe.
/// </summary>
public partial class ModifySwipesViewModel : ObservableObject, IViewModel
{
    public class EmployeeSwipe
    {
        public int Id { get; set; }
        public string Employee { get; set; }
        public string FullName { get; set; }
        public string Group { get; set; }
        public DateTime PunchDate { get; set; }
        public string WeekDay { get; set; }
        public TimeSpan? TimeIn { get; set; }
        public TimeSpan? OriginalTimeIn { get; set; }
        public TimeSpan? RoundedTimeIn { get; set; }
        public TimeSpan? TimeOut { get; set; }
        public TimeSpan? OriginalTimeOut { get; set; }
        public TimeSpan? RoundedTimeOut { get; set; }
        /// <summary>
        /// A swipe missing its in or out time.
        /// </summary>
        public bool ErrorFlag => TimeIn is null || TimeOut is null;
    }

    private class EmployeeDto
    {
        public string Value { get; set; }
        public string DisplayText { get; set; }
        public string Group { get; set; }
    }

    private List<EmployeeSwipe> AllSwipes { get; set; } = new();
    private List<EmployeeDto> Employees { get; set; } = new();

    [ObservableProperty] private ObservableCollection<EmployeeSwipe> swipeData = new();
    [ObservableProperty] private List<ComboboxItem> employeeList = new();
    [ObservableProperty] private List<ComboboxItem> allEmployeesList = new();
    [ObservableProperty] private List<ComboboxItem> groupList = new();
    /// <summary>
    /// The values are boxed bools, which is why the selected error is held as object and tested
    /// with a bool pattern.
    /// </summary>
    public List<ComboboxItem> ErrorList { get; } = [new() { DisplayText = "Errors", Value = true }, new() { DisplayText = "No Errors", Value = false }];
    [ObservableProperty] private string selectedEmployee;
    [ObservableProperty] private string selectedGroup;
    [ObservableProperty] private DateTime? selectedDate;
    /// <summary>
    /// Null, or any value that is not a bool, means no error filter.
    /// </summary>
    [ObservableProperty] private object selectedError;
    [ObservableProperty] private bool popupIsOpen;
    [ObservableProperty] private string newSwipeEmployee;
    [ObservableProperty] private string newSwipeGroup;
    /// <summary>
    /// The form's date and both times start at midnight today.
    /// </summary>
    [ObservableProperty] private DateTime newSwipeDate = DateTime.Today;
    [ObservableProperty] private DateTime? newSwipeTimeIn = DateTime.Today;
    [ObservableProperty] private DateTime? newSwipeTimeOut = DateTime.Today;

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Value is the employee number and DisplayText is "Last, First", for store groups starting
        // with WHS only.
        Employees = await SqlDataProvider.GetListFromQueryStringAsync<EmployeeDto>(
            "USE Punchclock; SELECT EMPLOYEE AS Value, LASTNAME + ', ' + FIRSTNAME AS DisplayText, STOREGROUP AS [Group] FROM EMPLOYEES WHERE STOREGROUP LIKE 'WHS%' ORDER BY LASTNAME;", "Payroll");
        // Lists every such employee for the add-swipe form. EmployeeList, by contrast, holds only
        // employees with swipes in the loaded window.
        AllEmployeesList = Employees.Select(e => new ComboboxItem { DisplayText = e.DisplayText, Value = e.Value }).ToList();
        GroupList = Employees.Select(e => e.Group).Distinct().OrderBy(g => g).Select(g => new ComboboxItem { DisplayText = g, Value = g }).ToList();
        await LoadSwipes();
    }

    private async Task LoadSwipes()
    {
        // Loads swipes from the last 14 days by the server's date, newest first: on the 20th,
        // punches dated the 6th onward.
        AllSwipes = await SqlDataProvider.GetListFromQueryStringAsync<EmployeeSwipe>(@"
                USE Punchclock;
                SELECT p.ID AS Id, p.EMPLOYEE AS Employee, e.LASTNAME + ', ' + e.FIRSTNAME AS FullName, e.STOREGROUP AS [Group],
                    p.PUNCHDATE AS PunchDate, DATENAME(WEEKDAY, p.PUNCHDATE) AS WeekDay,
                    p.TIMEIN AS TimeIn, p.ORIGINALTIMEIN AS OriginalTimeIn, p.ROUNDEDTIMEIN AS RoundedTimeIn,
                    p.TIMEOUT AS TimeOut, p.ORIGINALTIMEOUT AS OriginalTimeOut, p.ROUNDEDTIMEOUT AS RoundedTimeOut
                FROM PUNCHES p JOIN EMPLOYEES e ON e.EMPLOYEE = p.EMPLOYEE
                WHERE e.STOREGROUP LIKE 'WHS%' AND p.PUNCHDATE >= DATEADD(DAY, -14, CAST(GETDATE() AS DATE))
                ORDER BY p.PUNCHDATE DESC, FullName;", "Payroll");
        // Built from the loaded swipes, so an employee with no swipe in the window is not offered
        // as a filter.
        EmployeeList = AllSwipes.GroupBy(s => s.Employee).Select(g => new ComboboxItem { DisplayText = g.First().FullName, Value = g.Key }).OrderBy(c => c.DisplayText).ToList();
        ApplyFilters();
    }

    /// <summary>
    /// The filters combine with AND, an unset filter lets every swipe through, and the date filter
    /// compares date parts only.
    /// </summary>
    private void ApplyFilters() =>
        SwipeData = new(AllSwipes.Where(s =>
            (SelectedEmployee is null || s.Employee == SelectedEmployee) &&
            (SelectedGroup is null || s.Group == SelectedGroup) &&
            (SelectedDate is null || s.PunchDate.Date == SelectedDate.Value.Date) &&
            (SelectedError is not bool error || s.ErrorFlag == error)));

    partial void OnSelectedEmployeeChanged(string value) => ApplyFilters();
    partial void OnSelectedGroupChanged(string value) => ApplyFilters();
    partial void OnSelectedDateChanged(DateTime? value) => ApplyFilters();
    partial void OnSelectedErrorChanged(object value) => ApplyFilters();

    /// <summary>
    /// Shows the chosen employee's group in the form; an unknown or cleared employee gives null.
    /// </summary>
    partial void OnNewSwipeEmployeeChanged(string value) => NewSwipeGroup = Employees.FirstOrDefault(e => e.Value == value)?.Group;

    [RelayCommand]
    private void ClearFilters()
    {
        // Writing the backing fields skips the four change handlers, so the filter runs once below
        // instead of four times. The empty property name tells bindings that every property
        // changed.
        selectedEmployee = selectedGroup = null;
        selectedDate = null;
        selectedError = null;
        OnPropertyChanged(string.Empty);
        ApplyFilters();
    }

    [RelayCommand]
    private void AddNewSwipe() => PopupIsOpen = true;

    [RelayCommand]
    private void ClosePopup()
    {
        PopupIsOpen = false;
        // Clearing the employee also clears the shown group through its change handler; the date
        // and times keep their values.
        NewSwipeEmployee = null;
    }

    [RelayCommand]
    private async Task AddSwipe()
    {
        // Needs an employee and an out time later than the in time: 08:00 to 16:30 passes, but
        // equal times do not.
        if (string.IsNullOrEmpty(NewSwipeEmployee) || NewSwipeTimeOut <= NewSwipeTimeIn)
            return;
        try
        {
            // Runs the insert through the data-table call on the Payroll connection. Only the time
            // of day from each picker is sent, and each time is written both as the swipe time and
            // as its original.
            await SqlDataProvider.GetDataTableFromQueryStringAsync(@"
                    USE Punchclock;
                    INSERT INTO PUNCHES (EMPLOYEE, PUNCHDATE, TIMEIN, ORIGINALTIMEIN, TIMEOUT, ORIGINALTIMEOUT)
                    VALUES (@employee, @date, @in, @in, @out, @out);", "Payroll",
                new SqlParameter("@employee", NewSwipeEmployee), new SqlParameter("@date", NewSwipeDate.Date),
                new SqlParameter("@in", NewSwipeTimeIn.Value.TimeOfDay), new SqlParameter("@out", NewSwipeTimeOut.Value.TimeOfDay));
            // The popup closes and the list reloads only after a successful insert; on failure the
            // popup stays open with its values.
            ClosePopup();
            await LoadSwipes();
        }
        catch (Exception ex)
        {
            await Application.Current.Windows[0].Page.DisplayAlert("Add Swipe", $"The swipe could not be added: {ex.Message}", "OK");
        }
    }
}
