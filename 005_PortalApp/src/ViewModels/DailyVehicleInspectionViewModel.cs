/*
 * Runs a daily vehicle-inspection form. Initialization loads today's inspection from local
 * storage, or creates and inserts one, then copies its header fields into bindable properties.
 * Each edit to those properties, and each tapped checklist cell, writes into the shared Inspection
 * object, marks it dirty, saves it locally and asks the sync service to push pending changes.
 * FormIsVisible and CompleteEnabled are recomputed after these edits from the same header checks.
 * Choosing Repair on a cell sends an email alert once per inspection, and completing needs every
 * checklist field filled, after which CanModify locks further completion.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace PortalApp.ViewModels
{
    public partial class DailyVehicleInspectionViewModel : ObservableObject, IViewModel
    {
        private readonly IDataSyncService _syncService;
        private readonly IDataService _dataService;
        /// <summary>
        /// Read from stored preferences on every access under the key "User", with an empty string
        /// when nothing is stored; used as Driver for a newly created inspection.
        /// </summary>
        public string User => Preferences.Get(nameof(User), string.Empty);
        /// <summary>
        /// Evaluated on each access, so a later load after midnight looks up the next day's record.
        /// </summary>
        public DateTime Today => DateTime.Today;
        /// <summary>
        /// These mail settings are read only by the Repair alert in CellTapped.
        /// </summary>
        private string recipient = "fleet-manager@fleet.example";
        private string host = "mail.fleet.example";
        private int PORT = 25;
        private string from = "no_reply@fleet.example";

        private NetworkCredential cred = new NetworkCredential("smtp-user@fleet.example", "<SMTP_PASSWORD>");

        /// <summary>
        /// Shows the checklist part of the form only once vehicle number, plate number and a
        /// decimal-parsable start kilometre value are all present.
        /// </summary>
        [ObservableProperty]
        private bool formIsVisible = false;

        /// <summary>
        /// Shared record that every handler writes into; InitializeAsync must set it before any
        /// handler or command runs, since they all dereference it.
        /// </summary>
        [ObservableProperty]
        private VehicleInspection inspection;

        [ObservableProperty]
        private string vehicleNumber;

        [ObservableProperty]
        private string plateNumber;

        [ObservableProperty]
        private string kilometersStart;

        /// <summary>
        /// The generated setter calls this only when the value changes; the new value is copied
        /// into Inspection, saved and queued for sync before the flags are recomputed.
        /// </summary>
        async partial void OnVehicleNumberChanged(string oldValue, string newValue)
        {
            Inspection.VehicleNumber = newValue;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection);
            _syncService.PushPendingChanges();
            FormIsVisible = !String.IsNullOrEmpty(Inspection.VehicleNumber) &&
                            !String.IsNullOrEmpty(Inspection.PlateNumber) &&
                            !String.IsNullOrEmpty(Inspection.KilometersStart) &&
                            Decimal.TryParse(Inspection.KilometersStart, out _);
            CompleteEnabled = InspectionCanBeCompleted();
        }

        /// <summary>
        /// Same save-then-recompute sequence as OnVehicleNumberChanged, for the plate number.
        /// </summary>
        async partial void OnPlateNumberChanged(string oldValue, string newValue)
        {
            Inspection.PlateNumber = newValue;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection);
            _syncService.PushPendingChanges();
            FormIsVisible = !String.IsNullOrEmpty(Inspection.VehicleNumber) &&
                            !String.IsNullOrEmpty(Inspection.PlateNumber) &&
                            !String.IsNullOrEmpty(Inspection.KilometersStart) &&
                            Decimal.TryParse(Inspection.KilometersStart, out _);
            CompleteEnabled = InspectionCanBeCompleted();
        }

        async partial void OnKilometersStartChanged(string oldValue, string newValue)
        {
            // Example: "12500" shows the form once the other two fields are set, while "12 km"
            // fails Decimal.TryParse and keeps it hidden.
            Inspection.KilometersStart = newValue;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection);
            _syncService.PushPendingChanges();
            FormIsVisible = !String.IsNullOrEmpty(Inspection.VehicleNumber) &&
                            !String.IsNullOrEmpty(Inspection.PlateNumber) &&
                            !String.IsNullOrEmpty(Inspection.KilometersStart) &&
                            Decimal.TryParse(Inspection.KilometersStart, out _);
            CompleteEnabled = InspectionCanBeCompleted();
        }

        [ObservableProperty]
        private string inspectedBy;

        async partial void OnInspectedByChanged(string oldValue, string newValue)
        {
            Inspection.InspectedBy = newValue;
            // Initials are the upper-cased first letter of each space-separated word, with
            // repeated spaces ignored: "first  last" gives "FL".
            InspectorInitials = new string(newValue.ToUpper().Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => x[0]).ToArray());
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection);
            _syncService.PushPendingChanges();
            // The inspector name counts toward InspectionCanBeCompleted but not FormIsVisible, so
            // only the completion flag is recomputed.
            CompleteEnabled = InspectionCanBeCompleted();
        }

        [ObservableProperty]
        private string inspectorInitials;

        [ObservableProperty]
        private bool completeEnabled;

        [ObservableProperty]
        private bool canModify = true;

        public DailyVehicleInspectionViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // The property handlers and commands depend on Inspection being set by this call.
            await GetInspection();
            // Returns control to the caller's context once more before the task completes.
            await Task.Yield();
        }

        [RelayCommand]
        private async Task CellTapped(string property)
        {
            // Inserts a space before every capital except the first to build a title:
            // "EngineOilLevel" becomes "Engine Oil Level", and "WWAFLevel" becomes "W W A F
            // Level".
            string title = Regex.Replace(property, "(?<!^)([A-Z])", " $1");

            // Returns the chosen button text, or null when the sheet is dismissed without a
            // choice.
            string action = await Application.Current.Windows[0].Page.DisplayActionSheet(title, "Cancel", null, "Okay", "Repair");

            if (action == null || action == "Cancel")
                return;

            // The stored value is the first letter of the choice, "O" for Okay or "R" for Repair.
            string actionLetter = action.ToCharArray()[0].ToString(); // First Character of Action


            // The command parameter must exactly name a writable property of the inspection; an
            // unknown name or a read-only property ends the command without saving.
            PropertyInfo pi = Inspection.GetType().GetProperty(property);

            if (pi == null || pi!.CanWrite != true)
                return;

            pi.SetValue(Inspection, actionLetter);
            // Re-announces the whole Inspection so bindings on the field written by reflection
            // refresh.
            OnPropertyChanged(nameof(Inspection));

            if (action == "Repair")
            {
                // Send Alert for Issue

                if (!Inspection.IssueReported)
                {
                    // Only the first successful Repair alert per inspection is mailed;
                    // IssueReported stays false after a failed send, so a later Repair tap tries
                    // again.
                    string messageBody = $"An issue has been reported with vehicle {Inspection.VehicleNumber}.<br/>Issue: {title}";

                    using MailMessage message = new MailMessage(from, recipient);
                    message.Subject = "Vehicle Inspection Issue Reported";
                    message.Body = messageBody;
                    message.IsBodyHtml = true;

                    using (SmtpClient client = new SmtpClient(host, PORT))
                    {
                        client.Credentials = cred;
                        client.EnableSsl = true;
                        
                        try
                        {
                            await client.SendMailAsync(message);
                            // Set only after the send finishes without an exception.
                            Inspection.IssueReported = true;
                        }
                        catch (Exception)
                        {
                            // Any exception from the send is caught and shown as an alert, and the
                            // command continues to the save below.
                            await Application.Current.Windows[0].Page.DisplayAlert("Issue Reporting", "The issue alert could not be sent", "Okay");
                        }
                    }
                }

            }

            // The local save comes after the mail step; a failed send is reported and the tapped
            // value is still saved and pushed.
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection);
            _syncService.PushPendingChanges();

            // Unlike the header-field handlers, this also requires CanModify, so a completed
            // inspection keeps the button disabled after cell taps.
            CompleteEnabled = InspectionCanBeCompleted() && CanModify;
        }

        [RelayCommand]
        private async Task CompleteInspection()
        {
            // All fourteen checklist fields must hold a value; the header fields are gated
            // separately through CompleteEnabled.
            if (!InspectionHasNoMissingValues())
            {
                await Application.Current.Windows[0].Page.DisplayAlert("Issue Completing", "Some items have not been inspected", "Okay");
                return;
            }

            Inspection.InspectionComplete = true;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection);
            _syncService.PushPendingChanges();

            // Turning CanModify off disables CompleteEnabled on the next line and keeps it off on
            // later cell taps.
            CanModify = false;
            CompleteEnabled = InspectionCanBeCompleted() && CanModify;
        }

        private async Task GetInspection()
        {
            // Matches on the calendar date only; if several records share today's date, the first
            // one returned is used.
            List<VehicleInspection> inspections = await _dataService.GetLocalTableAsync<VehicleInspection>(i => i.InspectionDate.Date == Today.Date);

            Inspection = inspections.FirstOrDefault();

            if(Inspection == null)
            {
                Inspection = new VehicleInspection()
                {
                    Driver = User,
                    InspectionDate = Today.Date,
                    IsDirty = true
                };

                // Relies on SyncId holding a GUID string, since Guid.Parse throws otherwise; the
                // record is inserted rather than updated because it is not stored yet.
                Inspection.InspectionId = Guid.Parse(Inspection.SyncId);
                await _dataService.InsertLocalAsync(Inspection);
                _syncService.PushPendingChanges();
            }

            FormIsVisible = !String.IsNullOrEmpty(Inspection.VehicleNumber) &&
                            !String.IsNullOrEmpty(Inspection.PlateNumber) &&
                            !String.IsNullOrEmpty(Inspection.KilometersStart) &&
                            Decimal.TryParse(Inspection.KilometersStart, out _);

            // Each assignment runs its On...Changed handler when the stored value differs from the
            // current property, which writes the same value back, re-saves the record and pushes
            // changes.
            VehicleNumber = Inspection.VehicleNumber;
            PlateNumber = Inspection.PlateNumber;
            KilometersStart = Inspection.KilometersStart;
            InspectedBy = Inspection.InspectedBy;
            OnPropertyChanged(nameof(Inspection));
            // A record already marked complete opens with CanModify off.
            CanModify = !Inspection.InspectionComplete;

            CompleteEnabled = InspectionCanBeCompleted() && CanModify;
        }

        private bool InspectionCanBeCompleted()
        {
            // Header check behind CompleteEnabled: the three FormIsVisible conditions plus a
            // non-empty inspector name.
            return !String.IsNullOrEmpty(Inspection.VehicleNumber) &&
                            !String.IsNullOrEmpty(Inspection.PlateNumber) &&
                            !String.IsNullOrEmpty(Inspection.KilometersStart) &&
                            Decimal.TryParse(Inspection.KilometersStart, out _) &&
                            !String.IsNullOrEmpty(Inspection.InspectedBy);

        }

        private bool InspectionHasNoMissingValues()
        {
            // A cell counts as answered after either choice in CellTapped, since both store a
            // non-empty letter.
            return new string[] { 
                Inspection.ExteriorLights,
                Inspection.EngineOilLevel,
                Inspection.TransmissionOilLevel,
                Inspection.AntifreezeLevel,
                Inspection.WWAFLevel,
                Inspection.PowerSteeringFluidLevel,
                Inspection.TiresInspection,
                Inspection.ExhaustOperation,
                Inspection.BrakesOperation,
                Inspection.EmergencyBrakes,
                Inspection.HornOperation,
                Inspection.OwnershipInsurance,
                Inspection.TirePressure,
                Inspection.LastOilChangeKM
            }.All(x => !String.IsNullOrEmpty(x));
        }
    }
}
