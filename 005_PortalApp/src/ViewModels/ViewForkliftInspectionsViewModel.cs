/*
 * Lets a user browse forklift inspections by date, then by lift, then by operator. Picking a date
 * loads that day's inspections from the Warehouse database and fills the lift list. Picking a lift
 * narrows them and either shows the single inspection directly or offers an operator list when
 * there are several. Each time an inspection is chosen, the operator's full name is looked up in
 * Payroll. The date must be set before a lift, and a lift before an operator, because each step
 * reads the list the previous step built.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Collections.ObjectModel;
using System.Data;

namespace PortalApp.ViewModels
{
    public partial class ViewForkliftInspectionsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private string User => Preferences.Get("User", string.Empty);
        [ObservableProperty] private DateTime? selectedDate;
        [ObservableProperty] private bool liftListEnabled;
        [ObservableProperty] private bool operatorSelectorVisible;
        [ObservableProperty] private ObservableCollection<string> liftList;
        [ObservableProperty] private string selectedLift;
        [ObservableProperty] private ObservableCollection<string> operatorList;
        [ObservableProperty] private string selectedOperator;
        [ObservableProperty] private ForkliftInspection selectedInspection;
        [ObservableProperty] private string operatorName;
        [ObservableProperty] private bool inspectionVisible;
        /// <summary>
        /// Inspections holds every row for the selected date; OperatorFiltered holds the subset for
        /// the selected lift, rebuilt on each lift change.
        /// </summary>
        private List<ForkliftInspection> Inspections { get; set; }
        private List<ForkliftInspection> OperatorFiltered { get; set; }

        public ViewForkliftInspectionsViewModel(IDataService dataService)
        {
            _dataService = dataService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Loads nothing up front; data arrives only once a date is picked.
            await Task.Yield();
        }

        private async Task GetLiftList()
        {
            string queryString = "USE warehouse; SELECT * FROM whsForkliftInspections WHERE inspectDate = @date";
            // The date is sent as an eight-digit year-month-day string to match the inspectDate
            // column.
            Inspections = await Services.SqlDataProvider.GetListFromQueryStringAsync<ForkliftInspection>(queryString, "Warehouse",
                [new SqlParameter("@date", SelectedDate?.ToString("yyyyMMdd"))]);
            // Equipment values must parse as integers; sorting by the parsed number puts "10"
            // after "9" rather than after "1".
            LiftList = new ObservableCollection<string>(Inspections.Select(ins => ins.Equipment).Distinct().ToList().OrderBy(int.Parse));
            // Keeps the lift picker disabled on a day with no inspections.
            LiftListEnabled = LiftList.Count > 0;
        }

        async partial void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            // Clears all downstream state first; setting SelectedLift to null reaches
            // OnSelectedLiftChanged, which returns early on an empty value.
            SelectedLift = null;
            OperatorSelectorVisible = false;
            LiftList = null;
            OperatorList = null;
            SelectedInspection = null;
            InspectionVisible = false;
            OperatorName = string.Empty;

            if (newValue != null)
                await GetLiftList();
        }

        async partial void OnSelectedLiftChanged(string? oldValue, string newValue)
        {
            try
            {
                if (string.IsNullOrEmpty(newValue)) return;

                OperatorFiltered = [.. Inspections.Where(ins => ins.Equipment == newValue)];

                // With several inspections on one lift the user must choose an operator, so the
                // shown inspection is cleared until then.
                if (OperatorFiltered.Count > 1)
                {
                    OperatorList = new ObservableCollection<string>([.. OperatorFiltered.Select(ins => ins.Operator).Distinct()]);
                    SelectedInspection = null;
                }
                else if (OperatorFiltered.Count == 1)
                {
                    SelectedInspection = OperatorFiltered.First();
                    var nameTable = await Services.SqlDataProvider.GetDataTableFromQueryStringAsync(
                        "USE Payroll; SELECT TOP(1) FIRSTNAME + ' ' + LASTNAME AS fullName FROM EMPLOYEES WHERE EMPLOYEE = @employee", "Payroll",
                        new SqlParameter("@employee", SelectedInspection.Operator ?? string.Empty));
                    // Falls back to a fixed label when no employee row matches the operator code.
                    OperatorName = nameTable.Rows.Count > 0 ? nameTable.Rows[0].Field<string>("fullName") : "Unknown operator";
                }

                // Visibility follows the count, so a lift with a single inspection hides the
                // operator picker.
                OperatorSelectorVisible = OperatorFiltered.Count > 1;
                InspectionVisible = SelectedInspection != null;
            }
            catch (Exception)
            {
            }
        }

        async partial void OnSelectedOperatorChanged(string? oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(newValue)) return;

            // If one operator has several inspections on this lift, the first one found is shown.
            SelectedInspection = OperatorFiltered.First(ins => ins.Operator == newValue);
            var nameTable = await Services.SqlDataProvider.GetDataTableFromQueryStringAsync(
                "SELECT TOP(1) FIRSTNAME + ' ' + LASTNAME AS fullName FROM EMPLOYEES WHERE EMPLOYEE = @employee", "Payroll",
                new SqlParameter("@employee", SelectedInspection.Operator ?? string.Empty));
            OperatorName = nameTable.Rows.Count > 0 ? nameTable.Rows[0].Field<string>("fullName") : "Unknown operator";

            InspectionVisible = SelectedInspection != null;
        }
    }
}
