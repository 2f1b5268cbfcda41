/*
 * Backs a forklift inspection page where an operator picks a lift, fills each check item, flags
 * items for repair and signs the result. InitializeAsync clears the selection and calls
 * GetLiftList, which loads the user's local inspections, every lift number and the operator's full
 * name from the Payroll database. Changing SelectedEquipment either opens the new-inspection popup
 * or loads the matching inspection into SelectedInspection. That inspection is the shared state:
 * CellTapped, SaveComments and CompleteInspection each change it, store it locally with IsDirty
 * set and push pending changes to the sync service. AddInspection creates an inspection on the
 * server first and only then stores it locally.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Threading.Tasks;
using PortalApp.Extensions;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.ViewModels
{
    public partial class ForkliftInspectionViewModel : ObservableObject, IViewModel
    {
        public string User => Preferences.Get("User", string.Empty);
        /// <summary>
        /// Formats today as a three-letter month, a two-digit day and a four-digit year.
        /// </summary>
        public string Date => DateTime.Today.ToString("MMM dd, yyyy");

        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;

        /// <summary>
        /// Property names HasMissingInspectionValues reads by reflection; a name that
        /// ForkliftInspection lacks is skipped rather than reported.
        /// </summary>
        private static readonly string[] InspectionFieldsToCheck =
        [
            "Gouges", "BondFailure", "Tread",
            "BatteryConnector", "BatteryInstalled", "BatteryGates",
            "Cylinder", "CylinderSecure", "CylinderLeaks",
            "Chains", "Forks", "LoadRest", "Movement",
            "Deadman", "Guards", "DecalsWarning", "Dents",
            "Seatbelt", "Horn", "Steering", "Speed", "Plugging",
            "Neutral", "LiftFunction", "LiftLevers", "HourMeter",
            "Brakes", "Circuit", "HandlePedal", "EBrake",
            "EmergencyShutdown", "WarningLights", "Extinguisher"
        ];

        /// <summary>
        /// Filled by GetLiftList and searched by LoadInspection, so it stays null until
        /// InitializeAsync has run.
        /// </summary>
        private List<ForkliftInspection> UserInspections { get; set; }

        [ObservableProperty]
        private string operatorName;

        [ObservableProperty]
        private string department;
        public List<string> DepartmentList { get; set; } = new()
        {
            "Bulk", "Returns", "Shipping", "Tires", "Tower", "Warehouse"
        };

        /// <summary>
        /// Equipment from the user's inspections with "new" at index 0, which opens the popup
        /// instead of loading an inspection.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> equipmentList;

        [ObservableProperty]
        private string selectedEquipment;

        /// <summary>
        /// Every known lift number sorted ascending, offered in the new-inspection popup.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<int> allEquipmentList;

        // Controls the visibility of the new equipment popup
        [ObservableProperty]
        private bool newPopupOpen = false;

        [ObservableProperty]
        private bool inspectionVisible = false;

        [ObservableProperty]
        private ForkliftInspection selectedInspection;

        /// <summary>
        /// Popup inputs; AddInspection needs non-empty equipment and department and a meter start
        /// of zero or more.
        /// </summary>
        [ObservableProperty]
        private string selectedEquipmentNew;

        [ObservableProperty]
        private string selectedDepartmentNew;

        [ObservableProperty]
        private decimal meterStartNew;

        public ForkliftInspectionViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Setting SelectedEquipment to empty fires OnSelectedEquipmentChanged, which returns
            // on empty, so the reset neither loads an inspection nor opens the popup.
            SelectedInspection = null;
            InspectionVisible = false;
            SelectedEquipment = string.Empty;
            Department = string.Empty;

            await Task.Yield(); // Allow UI paint before async continuation

            try
            {
                await GetLiftList();
            }
            catch (Exception)
            {

                throw;
            }

        }

        // Add a new forklift inspection with validation and popup closing
        [RelayCommand]
        private async Task AddInspection()
        {
            // Ensure new equipment values are set
            if (string.IsNullOrEmpty(SelectedEquipmentNew) || string.IsNullOrEmpty(SelectedDepartmentNew) || MeterStartNew < 0)
            {
                // Invalid input returns without any message and leaves the popup open.
                return;
            }

            // Create new inspection object
            var newInspection = new ForkliftInspection()
            {
                Operator = User,
                InspectDate = DateTime.Today,
                Equipment = SelectedEquipmentNew,
                Department = SelectedDepartmentNew,
                MeterHourStart = MeterStartNew
            };

            // Prepare parameters for stored procedure execution
            var selectedInspection = new List<ForkliftInspection>() { newInspection };
            // ToDataTable turns the one-item list into a table-valued parameter whose columns must
            // line up with the named table type.
            var inspectionParam = new SqlParameter("@inspection", selectedInspection.ToDataTable())
            {
                SqlDbType = SqlDbType.Structured,
                TypeName = "dbo.forkliftInspection_Tvp"
            };

            var parameters = new SqlParameter[] { inspectionParam };

            // The procedure's first result row carries the server Id, which the local copy must
            // share so later syncs match the same row.
            var serverSync = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertForkliftInspection", parameters);
            // An empty result saves nothing locally and leaves the popup open.
            if (serverSync.Any())
            {
                newInspection.Id = serverSync.First().Id;
                await _dataService.InsertLocalAsync<ForkliftInspection>(newInspection);
                _syncService.PushPendingChanges(string.Empty);
                NewPopupOpen = false;

                // New Foreign Key Should Auto Set To Proper Lift Number
                await GetLiftList();
                // SelectedEquipment was "new" while the popup was open, so this assignment fires
                // OnSelectedEquipmentChanged, and LoadInspection finds the new inspection in the
                // list just reloaded.
                SelectedEquipment = SelectedEquipmentNew;
            }

        }

        // Close the new popup without saving
        [RelayCommand]
        private void ClosePopup()
        {
            NewPopupOpen = false;
        }

        // Called when a cell is tapped; sets the corresponding property to the tapped value

        [RelayCommand]
        private async Task CellTapped(string parameter)
        {
            // The parameter is "PropertyName:Value", for example "Horn:R" gives property Horn and
            // value "R"; any text with no colon or with more than one is ignored.
            var parts = parameter.Split(':');
            if (parts.Length != 2)
                return;

            var propertyName = parts[0];
            var currentValue = parts[1];

            // Ask for confirmation before marking as Repair, only flip if Yes
            if (currentValue == "R")
            {
                bool confirmed = await Application.Current.MainPage.DisplayAlert(
                    "Mark for Repair",
                    "Are you sure you want to mark this inspection for repair?",
                    "Yes", "No");
                if (!confirmed)
                    return;
            }

            // Get the property info
            var prop = SelectedInspection.GetType().GetProperty(propertyName);
            // Names that are not writable properties of the inspection are ignored.
            if (prop == null || !prop.CanWrite) return;

            // Convert the value to the property type if needed
            object newValue = currentValue;

            // Convert.ChangeType turns the text into the property type, for example "1" into an
            // int, and throws when the text does not convert.
            if (prop.PropertyType != typeof(string))
            {
                // Convert string to required type
                newValue = Convert.ChangeType(currentValue, prop.PropertyType);
            }

            // Set property
            prop.SetValue(SelectedInspection, newValue);
            SelectedInspection.IsDirty = true;
            await _dataService.UpdateLocalAsync<ForkliftInspection>(SelectedInspection, true);
            // Changing a property inside the inspection does not go through the SelectedInspection
            // setter, so the change is raised by hand to refresh bindings.
            OnPropertyChanged(nameof(SelectedInspection));

            if (currentValue == "R")
            {
                //check if lift has any issues
                var issues = await _dataService.GetLocalTableAsync<WarehouseForkliftIssue>();
                // int.Parse throws when SelectedEquipment is not numeric; only an issue for this
                // lift reported today counts as a match.
                var issue = issues.FirstOrDefault(i => i.LiftNumber == int.Parse(SelectedEquipment) && i.DateReported.Date == DateTime.Today.Date);

                if (issue == null)
                {
                    issue = new WarehouseForkliftIssue()
                    {
                        LiftNumber = int.Parse(SelectedEquipment),
                        DateReported = DateTime.Today
                    };

                    // The server row takes the database clock through GETDATE, while the local
                    // copy uses today's local date with no time.
                    var statement = "INSERT INTO whsForkliftIssues(liftNumber, dateReported) VALUES(@liftNumber, GETDATE());";

                    await SqlDataProvider.RunQueryAsync(statement, new SqlParameter("@liftNumber", issue.LiftNumber));
                    await _dataService.InsertLocalAsync(issue);
                }

                //send email notification
                if (!issues.Any(i => i.LiftNumber == issue.LiftNumber && i.DateReported.Date == DateTime.Today.Date))
                {
                    string to = "maintenance@company.example";
                    // The link carries the inspection Id so the mail leads to this inspection.
                    var link = string.Format("http://portal.example/portal/Warehouse/ViewForkliftInspections.aspx?inspectionId={0}", SelectedInspection.Id);

                    MailMessage msg = new MailMessage("no_reply@company.example", to)
                    {
                        Subject = $"Lift Repair: ",
                        Body = $@"
                            Good day,<br/><br/>
                            An issue has been reported:<br/>
                            <b>Date:</b> {DateTime.Now.ToString("MMMM dd, yyyy, hh:mm tt")}
                            <b>Operator:</b> {User}<br/>
                            <b>Lift Number:</b> {SelectedEquipment}<br/>
                            <b>Issue:</b> {propertyName}<br/><br/> 
                            Plase click the link to review the inspection.<br/>
                            <a href='{link}'>Inspection Review</a>
                        ",
                        IsBodyHtml = true
                    };

                    // Both the message and the client are disposed once sending ends, including
                    // when it throws.
                    using (msg)
                    using (var client = new SmtpClient("mail.company.example", 25))
                    {
                        client.Credentials = new NetworkCredential("itteam@company.example", "<SMTP_PASSWORD>");
                        client.EnableSsl = true;
                        await client.SendMailAsync(msg);
                    }
                }
            }

            // Runs for every accepted tap, not only repairs, because the local update above always
            // marks the inspection dirty.
            _syncService.PushPendingChanges(string.Empty);

        }

        [RelayCommand]
        private async Task CompleteInspection()
        {
            // Returns when no inspection is loaded, so the reflection check below always has an
            // object to read.
            if (SelectedInspection == null)
                return;

            // Already signed? Exit early
            if (SelectedInspection.Signed)
                return;

            // Signing is refused while any listed item is empty.
            if (HasMissingInspectionValues())
            {
                await Application.Current.MainPage.DisplayAlert(
                    "Incomplete Inspection",
                    "Some inspection items do not have values.",
                    "OK");
                return;
            }

            // Prompt for full name confirmation
            string enteredName = await Application.Current.MainPage.DisplayPromptAsync(
                "Sign Inspection",
                "Enter your full name as it appears under the signature line:",
                "OK",
                "Cancel",
                placeholder: "Full Name");

            if (string.IsNullOrWhiteSpace(enteredName))
                return; // user cancelled

            // Leading and trailing spaces and letter case are ignored; when the name lookup
            // failed, OperatorName is "Unknown operator" and only that text matches.
            if (!string.Equals(enteredName.Trim(), OperatorName?.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                await Application.Current.MainPage.DisplayAlert(
                    "Name Mismatch",
                    "The name you entered does not match the operator.",
                    "OK");
                return;
            }

            // Signature is valid; mark inspection as signed
            SelectedInspection.Signed = true;
            // Signed is set before the local update so it is included in the pushed change.
            SelectedInspection.IsDirty = true;
            await _dataService.UpdateLocalAsync<ForkliftInspection>(SelectedInspection, true);
            _syncService.PushPendingChanges(string.Empty);
            OnPropertyChanged(nameof(SelectedInspection));
        }

        private bool HasMissingInspectionValues()
        {
            var type = SelectedInspection.GetType();

            foreach (var propName in InspectionFieldsToCheck)
            {
                var prop = type.GetProperty(propName);
                if (prop == null) continue;

                // A property that is not a string reads as null through the as cast, so it counts
                // as missing just like an empty or blank value.
                var value = prop.GetValue(SelectedInspection) as string;

                if (string.IsNullOrWhiteSpace(value))
                    return true;
            }

            return false;
        }

        private async Task GetLiftList()
        {
            // The user's inspections must be loaded before EquipmentList is built from them.
            UserInspections = await _dataService.GetLocalTableAsync<ForkliftInspection>(f => f.Operator == User);

            var lifts = await _dataService.GetLocalTableAsync<WarehouseLiftNumber>();

            //List containing all lift numbers for add new option
            AllEquipmentList = new ObservableCollection<int>(lifts.Select(l => l.LiftNumber).OrderBy(x => x));

            // One entry per inspection, so a lift with several inspections appears several times.
            EquipmentList = new ObservableCollection<string>(UserInspections.Select(i => i.Equipment).ToList());
            EquipmentList.Insert(0, "new");

            // The query switches to the Payroll database and joins first and last name with a
            // space, taking at most one row.
            var statement = "USE Payroll; SELECT TOP(1) FIRSTNAME + ' ' + LASTNAME AS fullName FROM EMPLOYEES WHERE EMPLOYEE = @user";
            var query = await SqlDataProvider.GetDataTableFromQueryStringAsync(statement, "Payroll", new SqlParameter("@user", User));
            // No matching employee gives the fallback text, which CompleteInspection then compares
            // against.
            OperatorName = query.Rows.Count > 0 ? query.Rows[0].Field<string>("fullName") : "Unknown operator";

        }

        private void LoadInspection()
        {
            // First takes the earliest inspection in list order for this equipment and throws
            // InvalidOperationException when none matches.
            SelectedInspection = UserInspections.First(i => i.Equipment == SelectedEquipment);
            InspectionVisible = true;
        }

        /// <summary>
        /// Being async void, callers cannot await the save or catch its exceptions; it repeats the
        /// mark-dirty, store and push steps the other edits use.
        /// </summary>
        public async void SaveComments()
        {
            SelectedInspection.IsDirty = true;
            await _dataService.UpdateLocalAsync<ForkliftInspection>(SelectedInspection, true);
            _syncService.PushPendingChanges(string.Empty);
            OnPropertyChanged(nameof(SelectedInspection));
        }

        // Handles SelectedEquipment changes and triggers popup or data load
        async partial void OnSelectedEquipmentChanged(string oldValue, string newValue)
        {
            // An empty value comes from the reset in InitializeAsync and is ignored.
            if (string.IsNullOrEmpty(newValue))
                return;

            // The "new" entry inserted at index 0 of EquipmentList opens the popup instead of
            // loading an inspection.
            if (newValue == "new")
            {
                NewPopupOpen = true;
                
            }
            else
            {
                LoadInspection();
            }
        }

    }
}
