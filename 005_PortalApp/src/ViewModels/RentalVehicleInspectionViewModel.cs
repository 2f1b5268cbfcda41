/*
 * Loads today's vehicle inspection from local storage, or creates and stores one if none exists,
 * and copies a few of its fields into bindable properties. Each edit to those properties is
 * written back to the record, saved locally and followed by a sync push, and the same edit
 * recomputes whether completion is allowed. InitializeAsync must run before any edit, because
 * every handler dereferences Inspection, which stays null until GetDailyInspection sets it.
 * CompleteInspection asks for confirmation when checklist items are unchecked, then marks the
 * record complete and turns off editing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels
{
    public partial class RentalVehicleInspectionViewModel : ObservableObject, IViewModel
    {
        #region Dependencies
        readonly IDataSyncService _syncService;
        readonly IDataService _dataService;
        #endregion

        #region Local Observable Properties
        [ObservableProperty]
        EnterpriseVehicleInspection inspection;
        [ObservableProperty]
        string unitNumber;
        [ObservableProperty]
        string kilometersStart;
        [ObservableProperty]
        bool telematicsConnected;
        [ObservableProperty]
        string inspectedBy;
        [ObservableProperty]
        bool completeEnabled;
        #endregion

        #region Models and variables

        public string User
        {
            // Returns an empty string when no "User" preference is stored; a newly created
            // inspection takes this value as its driver.
            get { return Preferences.Get("User", string.Empty); }
        }

        public DateTime Today
        { 
            // Read afresh on each access, so a view model kept past midnight looks up the new
            // day's record on the next load.
            get { return DateTime.Today; }
        }

        /// <summary>
        /// Starts true, then GetDailyInspection sets it from the stored record and
        /// CompleteInspection clears it.
        /// </summary>
        [ObservableProperty]
        bool canModify = true;
        #endregion

        #region Constructor
        public RentalVehicleInspectionViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;

        }
        #endregion

        #region Commands

        [RelayCommand]
        public async Task InitializeAsync()
        {
            await GetDailyInspection();

            // Computed only after the record is loaded, because the check reads fields of
            // Inspection.
            CompleteEnabled = InspectionCanBeCompleted();
            await Task.Yield();
        }

        [RelayCommand]
        private async Task CompleteInspection()
        {
            // Cancel in the dialog returns before anything is changed; Okay, or a fully checked
            // list, goes on to close the inspection.
            if (!InspectionHasNoMissingChecks())
            {
                if (!await Application.Current.Windows[0].Page.DisplayAlert("Missing checks", "Some items have not been checked, okay to continue?", "Okay", "Cancel"))
                {
                    return;
                }
            }

            // Update inspection: close in database
            Inspection.InspectionComplete = true;
            // IsDirty marks the record for the sync service; the local save comes before
            // PushPendingChanges so the push can find the change.
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection, true);
            _syncService.PushPendingChanges();

            CanModify = false;
        }
        #endregion

        #region Private methods
        private async Task GetDailyInspection()
        {
            // Compares only the date part, so a stored date with any time of day still matches; if
            // several records match, the first one returned is used.
            var inspections = await _dataService.GetLocalTableAsync<EnterpriseVehicleInspection>(i => i.InspectionDate.Date == Today.Date);
            Inspection = inspections.FirstOrDefault();
            
            if (Inspection == null)
            {
                Inspection = new EnterpriseVehicleInspection();
                Inspection.Driver = User;
                Inspection.InspectionDate = Today.Date;
                // Guid.Parse throws unless the new record's SyncId is already a GUID string, so
                // that value must be set before this line runs.
                Inspection.InspectionId = Guid.Parse(Inspection.SyncId);
                Inspection.IsDirty = true;
                await _dataService.InsertLocalAsync(Inspection);
                _syncService.PushPendingChanges();
            }

            // Inspection is set before these assignments because an assignment that changes a
            // value runs its change handler. That handler writes the value back to Inspection,
            // saves the record and pushes.
            UnitNumber = Inspection.VehicleNumber;
            KilometersStart = Inspection.KilometersStart;
            TelematicsConnected = Inspection.TelematicsConnected;
            InspectedBy = Inspection.InspectedBy;
            CanModify = !Inspection.InspectionComplete;

            // Raised explicitly so that bindings to nested fields of Inspection refresh, even when
            // the generated setter saw no change.
            OnPropertyChanged(nameof(Inspection));
        }

        private bool InspectionCanBeCompleted()
        {
            // All conditions must hold. For example, with a unit number, KilometersStart "1250",
            // telematics connected and an inspector name, the result is true; changing
            // KilometersStart to "abc" makes the result false.
            return !string.IsNullOrEmpty(Inspection.VehicleNumber) && 
                    !string.IsNullOrEmpty(Inspection.KilometersStart) &&
                    decimal.TryParse(Inspection.KilometersStart, out _) &&
                    Inspection.TelematicsConnected &&
                    !string.IsNullOrEmpty(Inspection.InspectedBy);
        }

        private bool InspectionHasNoMissingChecks()
        {
            // Any of these 32 items that is not exactly true counts as missing, and that makes
            // CompleteInspection show the confirmation dialog.
            return new[]
            {
                Inspection.ProvincialInspectionStickersCurrent,
                Inspection.LicensePlatesSecureAndRegistrationValid,
                Inspection.LowAirPressureAlarmFunctionsProperly,
                Inspection.WarningLightsFunctionNormally,
                Inspection.FireExtinguisherAndTriangleKitSecure,
                Inspection.RegistrationInsuranceAndPaperworkValid,
                Inspection.HornVisorAndWindshieldWasherFunctionProperly,
                Inspection.AirConditioningHeaterAndDefrosterFunctionProperly,
                Inspection.ParkingBrakeAndBackupAlarmFunctionProperly,
                Inspection.SeatsSeatBeltsAndBucklesFunctionProperly,
                Inspection.MarkerCabAndBoxLightsOperational,
                Inspection.LiftgateInGoodConditionAndFunctionsProperly,
                Inspection.DockBumperAndStepsIntact,
                Inspection.LiftgateWarningsAndCapacityStickersPresent,
                Inspection.RearDoorInGoodConditionAndFunctionsProperly,
                Inspection.DoorHingesRollersAndTrackIntact,
                Inspection.SideDoorAndStakeGateInGoodCondition,
                Inspection.InteriorBoxComponentsTightAndIntact,
                Inspection.InteriorWallsCeilingAndFloorInGoodCondition,
                Inspection.RoofAndExteriorFreeOfDamageAndLeaks,
                Inspection.BatteriesAndCablesFreeOfCorrosion,
                Inspection.MirrorsIntactSecuredAndAdjusted,
                Inspection.NoVisibleFluidLeaks,
                Inspection.WheelSealAndFrontHubOilCorrect,
                Inspection.WiperBladesInGoodCondition,
                Inspection.EngineOilWasherFluidAndDefFull,
                Inspection.CoolantPowerSteeringAndBrakeFluidFull,
                Inspection.BrakesInGoodCondition,
                Inspection.DefAndFuelTanksLabeledAndFreeOfContamination,
                Inspection.TirePressureCorrect,
                Inspection.TireTreadDepthAcceptableAndTiresUndamaged,
                Inspection.MudFlapsUBoltsAndSignageSecure
            }.All(x => x == true);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Saves the record as Inspection currently holds it and then pushes it; the checkbox value
        /// must already be on Inspection when this runs.
        /// </summary>
        public async Task HandleCheckChange(string property, bool check)
        {
            // Save results to inspection
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection, true);
            _syncService.PushPendingChanges();
        }
        #endregion

        #region Change handlers
        /// <summary>
        /// These handlers are async void, so the code that changes the property does not wait for
        /// the save, and it cannot catch errors from the save or the push.
        /// </summary>
        async partial void OnUnitNumberChanged(string? oldValue, string newValue)
        {
            Inspection.VehicleNumber = newValue;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection, true);
            _syncService.PushPendingChanges();

            CompleteEnabled = InspectionCanBeCompleted();
        }

        /// <summary>
        /// KilometersStart is stored as the raw text typed; it is checked as a number only in
        /// InspectionCanBeCompleted.
        /// </summary>
        async partial void OnKilometersStartChanged(string? oldValue, string newValue)
        {
            Inspection.KilometersStart = newValue;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection, true);
            _syncService.PushPendingChanges();

            CompleteEnabled = InspectionCanBeCompleted();
        }

        /// <summary>
        /// Turning telematics off disables completion at once, because InspectionCanBeCompleted
        /// requires it to be true.
        /// </summary>
        async partial void OnTelematicsConnectedChanged(bool oldValue, bool newValue)
        {
            Inspection.TelematicsConnected = newValue;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection, true);
            _syncService.PushPendingChanges();

            CompleteEnabled = InspectionCanBeCompleted();
        }

        async partial void OnInspectedByChanged(string? oldValue, string newValue)
        {
            Inspection.InspectedBy = newValue;
            Inspection.IsDirty = true;
            await _dataService.UpdateLocalAsync(Inspection, true);
            _syncService.PushPendingChanges();

            CompleteEnabled = InspectionCanBeCompleted();
        }
        #endregion
    }
}
