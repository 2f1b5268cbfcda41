/*
 * Keeps one vehicle inspection checklist as a row of the EnterpriseVehicleInspections SQLite
 * table, keyed by the text form of its sync identifier. Each checklist item is a separate pass
 * flag beside driver, vehicle, odometer, inspector and completion fields. No logic ties the fields
 * together, so callers fill and read them directly.
 */
using SQLite;
using System;

namespace PortalApp.Models
{
    [Table("EnterpriseVehicleInspections")]
    public class EnterpriseVehicleInspection : SyncObject
    {
        /// <summary>
        /// A second Guid alongside the inherited SyncId; it is not the table key and stays
        /// Guid.Empty unless a caller sets it.
        /// </summary>
        public Guid InspectionId { get; set; }

        #region Detail
        public string Driver { get; set; }
        public DateTime InspectionDate { get; set; }
        public string VehicleNumber { get; set; }
        /// <summary>
        /// Held as text, so nothing here checks that the start reading is a number.
        /// </summary>
        public string KilometersStart { get; set; }

        /// <summary>
        /// Every checklist flag starts false, so an item never answered reads the same as one
        /// explicitly marked as failing.
        /// </summary>
        public bool TelematicsConnected { get; set; }
        public bool ProvincialInspectionStickersCurrent { get; set; }
        public bool LicensePlatesSecureAndRegistrationValid { get; set; }
        public bool LowAirPressureAlarmFunctionsProperly { get; set; }
        public bool WarningLightsFunctionNormally { get; set; }
        public bool FireExtinguisherAndTriangleKitSecure { get; set; }
        public bool RegistrationInsuranceAndPaperworkValid { get; set; }
        public bool HornVisorAndWindshieldWasherFunctionProperly { get; set; }
        public bool AirConditioningHeaterAndDefrosterFunctionProperly { get; set; }
        public bool ParkingBrakeAndBackupAlarmFunctionProperly { get; set; }
        public bool SeatsSeatBeltsAndBucklesFunctionProperly { get; set; }
        public bool MarkerCabAndBoxLightsOperational { get; set; }
        public bool LiftgateInGoodConditionAndFunctionsProperly { get; set; }
        public bool DockBumperAndStepsIntact { get; set; }
        public bool LiftgateWarningsAndCapacityStickersPresent { get; set; }
        public bool RearDoorInGoodConditionAndFunctionsProperly { get; set; }
        public bool DoorHingesRollersAndTrackIntact { get; set; }
        public bool SideDoorAndStakeGateInGoodCondition { get; set; }
        public bool InteriorBoxComponentsTightAndIntact { get; set; }
        public bool InteriorWallsCeilingAndFloorInGoodCondition { get; set; }
        public bool RoofAndExteriorFreeOfDamageAndLeaks { get; set; }
        public bool BatteriesAndCablesFreeOfCorrosion { get; set; }
        public bool MirrorsIntactSecuredAndAdjusted { get; set; }
        public bool NoVisibleFluidLeaks { get; set; }
        public bool WheelSealAndFrontHubOilCorrect { get; set; }
        public bool WiperBladesInGoodCondition { get; set; }
        public bool EngineOilWasherFluidAndDefFull { get; set; }
        public bool CoolantPowerSteeringAndBrakeFluidFull { get; set; }
        public bool BrakesInGoodCondition { get; set; }
        public bool DefAndFuelTanksLabeledAndFreeOfContamination { get; set; }
        public bool TirePressureCorrect { get; set; }
        public bool TireTreadDepthAcceptableAndTiresUndamaged { get; set; }
        public bool MudFlapsUBoltsAndSignageSecure { get; set; }
        public string InspectedBy { get; set; }
        /// <summary>
        /// Set independently of the checklist flags; nothing here derives it from them, so it can
        /// be true while items are false.
        /// </summary>
        public bool InspectionComplete { get; set; }
        #endregion // Detail

        #region SQLite
        /// <summary>
        /// Hides the inherited Guid SyncId so SQLite can key on its string form rather than on a
        /// Guid column.
        /// </summary>
        [PrimaryKey]
        public new string SyncId
        {
            // Formats with the default hyphenated pattern, for example
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, and setting that same text back parses to the
            // same Guid.
            get => base.SyncId.ToString();
            // Guid.Parse throws on null or malformed text, so a bad key fails at load time instead
            // of being stored.
            set => base.SyncId = Guid.Parse(value);
        }
        #endregion // SQLite
    }
}
