/*
 * Maps the device's local SQLite tables: each class becomes the table its [Table] attribute names,
 * and [PrimaryKey] marks the key where one is declared. The view models read these tables with
 * GetLocalTableAsync and write them back with UpdateLocalAsync. Classes derived from SyncObject
 * are the ones edited on the device, and the view models set IsDirty on such rows before saving
 * them. SqlQueryProvider holds seed queries under the names of some of these classes, such as
 * AppUser and WarehouseTablet.
 */
using SQLite;

namespace PortalApp.Models
{
    /// <summary>
    /// A user who can sign in on the tablets, with the hash of the password and the roles
    /// (comma-separated) that open each department's screens.
    /// </summary>
    [Table("AppUsers")]
    public class AppUser
    {
        /// <summary>
        /// Holds the server's user Id as text; the AppUser seed query reads it from AspNetUsers and
        /// groups the role names per user.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }
        public string UserName { get; set; }
        public string PasswordHash { get; set; }
        /// <summary>
        /// Read by splitting on commas and trimming, so the seed query's "Towers,Bulk" and the
        /// admin screen's "Towers, Bulk" give the same two roles. A user with no role comes back
        /// from the seed query with null here, and the admin screen treats that as no roles.
        /// </summary>
        public string Roles { get; set; }
    }

    [Table("WarehouseLineCodes")]
    public class WarehouseLineCode
    {
        [PrimaryKey]
        public int lcId { get; set; }
        public string LineCode { get; set; }
        public string Description { get; set; }
    }

    [Table("ZdataLineCodes")]
    public class ZdataLineCode
    {
        /// <summary>
        /// No key is declared, so the table itself does not stop the same line code being stored
        /// twice.
        /// </summary>
        public string LineCode { get; set; }
    }

    [Table("PortalStores")]
    public class PortalStore
    {
        /// <summary>
        /// Like ZdataLineCode, one column and no declared key.
        /// </summary>
        public string StoreId { get; set; }
    }

    [Table("NapaStores")]
    public class NapaStore
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int NapaStoreId { get; set; }
        public string CaltelioStoreId { get; set; }
    }

    [Table("WarehouseLiftNumbers")]
    public class WarehouseLiftNumber
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int LiftNumber { get; set; }
    }

    [Table("WarehouseTablets")]
    public class WarehouseTablet : SyncObject
    {
        /// <summary>
        /// No [PrimaryKey] is declared on this class; the seed query returns tablets ordered by
        /// tabNumber.
        /// </summary>
        public int Id { get; set; }
        public string Model { get; set; }
        public string Serial { get; set; }
        public int TabNumber { get; set; }
        public string Department { get; set; }
        public string Employee { get; set; }
        public string Alogin { get; set; }
        /// <summary>
        /// Nullable, so a tablet row can be stored without an activation date whatever IsActive
        /// holds.
        /// </summary>
        public DateTime? DateActive { get; set; }
        public bool IsActive { get; set; }
    }

    [Table("ForkliftInspections")]
    public class ForkliftInspection : SyncObject
    {
        public int Id { get; set; }
        public string Operator { get; set; }
        public DateTime InspectDate { get; set; }
        public string Equipment { get; set; }
        public string Department { get; set; }
        /// <summary>
        /// The start reading is required; the end reading is nullable, so an inspection can be
        /// stored with only the start reading.
        /// </summary>
        public decimal MeterHourStart { get; set; }
        public decimal? MeterHourEnd { get; set; }
        /// <summary>Each checklist item: "OK", or "R" for repair; empty until checked.</summary>
        public string Gouges { get; set; }
        public string BondFailure { get; set; }
        public string Tread { get; set; }
        public string BatteryConnector { get; set; }
        public string BatteryInstalled { get; set; }
        public string BatteryGates { get; set; }
        public string Cylinder { get; set; }
        public string CylinderSecure { get; set; }
        public string CylinderLeaks { get; set; }
        public string Chains { get; set; }
        public string Forks { get; set; }
        public string LoadRest { get; set; }
        public string Movement { get; set; }
        public string Deadman { get; set; }
        public string Guards { get; set; }
        public string DecalsWarning { get; set; }
        public string Dents { get; set; }
        public string Seatbelt { get; set; }
        public string Horn { get; set; }
        public string Steering { get; set; }
        public string Speed { get; set; }
        public string Plugging { get; set; }
        public string Neutral { get; set; }
        public string LiftFunction { get; set; }
        public string LiftLevers { get; set; }
        public string HourMeter { get; set; }
        public string Brakes { get; set; }
        public string Circuit { get; set; }
        public string HandlePedal { get; set; }
        public string EBrake { get; set; }
        public string EmergencyShutdown { get; set; }
        public string WarningLights { get; set; }
        public string Extinguisher { get; set; }
        public string Comments { get; set; }
        public bool Signed { get; set; }
    }

    /// <summary>
    /// The month's extinguisher inspection as a whole.
    /// </summary>
    [Table("CompletedExtinguisherInspections")]
    public class CompletedExtinguisherInspection : SyncObject
    {
        public int Id { get; set; }
        /// <summary>
        /// The extinguisher screen finds this month's row by matching StartDate's year and month to
        /// today's and expects one to exist. On save it copies Completed, CompletionDate and
        /// InspectedBy from the shared safety inspection state.
        /// </summary>
        public DateTime StartDate { get; set; }
        public bool IssueReported { get; set; }
        public bool Completed { get; set; }
        public DateTime? CompletionDate { get; set; }
        public string InspectedBy { get; set; }
    }

    /// <summary>
    /// One extinguisher checked in the month.
    /// </summary>
    [Table("ExtinguisherCheckoffs")]
    public class ExtinguisherCheckoff : SyncObject
    {
        public int Id { get; set; }
        /// <summary>
        /// Picks the month: the extinguisher screen loads only rows whose year and month match
        /// today's.
        /// </summary>
        public DateTime InspectionDate { get; set; }
        /// <summary>
        /// Becomes the map item's FloorId on the extinguisher screen, which places the extinguisher
        /// on the floor map.
        /// </summary>
        public int ExtinguisherId { get; set; }
        public string Location { get; set; }
        public bool Inspected { get; set; }
    }

    [Table("InspectionZones")]
    public class InspectionZone
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Zone { get; set; }
    }

    [Table("InspectionDescriptions")]
    public class InspectionDescription
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int ZoneId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// The month's warehouse inspection: the warehouse's part and the office's sign-off.
    /// </summary>
    [Table("WarehouseInspectionCheckoffs")]
    public class WarehouseInspectionCheckoff : SyncObject
    {
        public int Id { get; set; }
        /// <summary>
        /// The month is stored as separate month and year numbers rather than a date, so a lookup
        /// must match both.
        /// </summary>
        public int InspectionMonth { get; set; }
        public int InspectionYear { get; set; }
        public bool IssueReported { get; set; }
        /// <summary>
        /// The warehouse and office parts each have their own completion flag, date and employee,
        /// so one can be done while the other is still open.
        /// </summary>
        public bool WarehouseComplete { get; set; }
        public DateTime? WarehouseDate { get; set; }
        public string WarehouseEmployee { get; set; }
        public bool OfficeComplete { get; set; }
        public DateTime? OfficeDate { get; set; }
        public string OfficeEmployee { get; set; }
    }

    /// <summary>
    /// A tire customer of a delivery run, as the packaged customer sheet lists it.
    /// </summary>
    [Table("TireCustomers")]
    public class TireCustomer
    {
        /// <summary>
        /// No key is declared; each row carries the account, the Via fields and the RunName
        /// together.
        /// </summary>
        public string TireAccount { get; set; }
        public string Via { get; set; }
        public int ViaCode { get; set; }
        public int QtyTires { get; set; }
        public string Name { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string City { get; set; }
        public string Prov { get; set; }
        public string PC { get; set; }
        public string RunName { get; set; }
    }
}
