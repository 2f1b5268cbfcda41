using System.ComponentModel;
using SQLite;

namespace PortalApp.Models
{
    [Table("ShippingDoors")]
    public class ShippingDoor
    {
        [PrimaryKey]
        public int DoorId { get; set; }
        public string DoorDescription { get; set; }
    }

    [Table("ShippingRuns")]
    public class ShippingRun
    {
        [PrimaryKey]
        public string RunId { get; set; }
        public string RunName { get; set; }
        public int DoorId { get; set; }
        public int DriverId { get; set; }
        public bool RunVisible { get; set; }
    }

    /// <summary>
    /// Which run ships each store.
    /// </summary>
    [Table("ShippingRunStores")]
    public class ShippingRunStore
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string WhsShipRunId { get; set; }
        public string WhsShipStoreId { get; set; }
    }

    [Table("ShippingDrivers")]
    public class ShippingDriver
    {
        [PrimaryKey, AutoIncrement]
        public int DriverId { get; set; }
        public string DriverCode { get; set; }
        public string DriverFirstName { get; set; }
        public string DriverLastName { get; set; }
        public string DriverEmail { get; set; }
    }

    /// <summary>
    /// What one run took to one store.
    /// </summary>
    [Table("ShippingRecords")]
    public class ShippingRecord : SyncObject
    {
        public int WhsShipId { get; set; }
        public string WhsShipRunId { get; set; }
        public string WhsShipDriver { get; set; }
        public string WhsShipLoader { get; set; }
        public DateTime WhsShipDate { get; set; }
        public string WhsShipStore { get; set; }
        public int WhsShipNumBuckhorn { get; set; }
        public int WhsShipNumTote { get; set; }
        public int WhsShipNumSkid { get; set; }
        public int WhsShipNumPipe { get; set; }
        public int WhsShipNumTire { get; set; }
        public int WhsShipTireQty { get; set; }
        public string WhsShipInvoiceNum { get; set; }
        public int WhsShipWeight { get; set; }
        public TimeSpan WhsShipTime { get; set; }
    }

    /// <summary>
    /// Whether a run needs a dangerous goods placard today.
    /// </summary>
    [Table("ShippingPlackards")]
    public class ShippingPlackard : SyncObject, INotifyPropertyChanged
    {
        private bool plackardRequired;

        public int Id { get; set; }
        public string RunId { get; set; }
        public string RunName { get; set; }

        /// <summary>
        /// Raises PropertyChanged when it changes, so the screen saves the tap.
        /// </summary>
        public bool PlackardRequired
        {
            get => plackardRequired;
            set
            {
                if (plackardRequired == value)
                    return;
                plackardRequired = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlackardRequired)));
            }
        }
        public DateTime ShipDate { get; set; }

        /// <summary>
        /// SQLite keys on this text, which wraps the Guid in base.SyncId.
        /// </summary>
        [PrimaryKey]
        public new string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Goods of one store that did not leave on its run.
    /// </summary>
    public class LeftBehind : SyncObject
    {
        public int ShipId { get; set; }
        public string StoreId { get; set; }
        public string ItemDescription { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime DateLeft { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// SQLite keys on this text, which wraps the Guid in base.SyncId.
        /// </summary>
        [PrimaryKey]
        public new string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
    }

    [Table("ExpressLeftBehind")]
    public class ExpressLeftBehind : LeftBehind
    {
    }

    [Table("StockLeftBehind")]
    public class StockLeftBehind : LeftBehind
    {
    }

    /// <summary>
    /// One express picker's counts for a week that starts on StartDate (a Monday). The page's query
    /// adds a blank row of 29 values, in groups of 4, 6 x 3 and 7: TotalDesk completes the sixth
    /// group and the four audit columns stand before the sync columns (their names are inferred).
    /// </summary>
    [Table("ExpressProductivity")]
    public class ExpressProductivity : SyncObject
    {
        public int Id { get; set; }
        public string Employee { get; set; }
        public string FirstName { get; set; }
        public DateTime StartDate { get; set; }
        public int? Monday { get; set; }
        public int? Tuesday { get; set; }
        public int? Wednesday { get; set; }
        public int? Thursday { get; set; }
        public int? Friday { get; set; }
        public int? Total { get; set; }
        public double? MondayHours { get; set; }
        public double? TuesdayHours { get; set; }
        public double? WednesdayHours { get; set; }
        public double? ThursdayHours { get; set; }
        public double? FridayHours { get; set; }
        public double? TotalHours { get; set; }
        public double? MondayDesk { get; set; }
        public double? TuesdayDesk { get; set; }
        public double? WednesdayDesk { get; set; }
        public double? ThursdayDesk { get; set; }
        public double? FridayDesk { get; set; }
        public double? TotalDesk { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? DateCreated { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime? DateModified { get; set; }
    }

    /// <summary>
    /// A store's mail pouch checked off for the day.
    /// </summary>
    [Table("DailyMailPouches")]
    public class MailPouch : SyncObject
    {
        public int Id { get; set; }
        public string StoreId { get; set; }
        public int Quantity { get; set; }
        public DateTime Date { get; set; }
        public bool IsDeleted { get; set; }
    }
}
