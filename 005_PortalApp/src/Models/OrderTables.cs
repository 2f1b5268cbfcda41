using SQLite;

namespace PortalApp.Models
{
    /// <summary>
    /// The columns every printed order line has.
    /// </summary>
    public class OrderLine
    {
        public string PoNumber { get; set; }
        public string StoreId { get; set; }
        public int SequenceId { get; set; }
        public int Quantity { get; set; }
        public string LineCode { get; set; }
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public DateTime OrderDate { get; set; }
    }

    /// <summary>
    /// Today's printed stock order lines, as the order seeding reads them; the checkoff screens
    /// join them on PoNumber and SequenceId for each line's description.
    /// </summary>
    [Table("DailyStockOrders")]
    public class DailyStockOrder : OrderLine
    {
        public string Zone { get; set; }
        public string Tdg { get; set; }
    }

    [Table("DailyPaintOrders")]
    public class DailyPaintOrder : OrderLine
    {
    }

    /// <summary>
    /// Today's tire stock order lines; the tire checkoff screen joins them for descriptions.
    /// </summary>
    [Table("DailyTireStockOrders")]
    public class DailyTireStockOrders : OrderLine
    {
        public string Zone { get; set; }
        public decimal RimSize { get; set; }
    }

    /// <summary>
    /// Pick and pack state of one stock order line.
    /// </summary>
    [Table("StockOrderCheckoffs")]
    public class StockOrderCheckoff : SyncObject
    {
        public int Id { get; set; }
        public string PoNumber { get; set; }
        public string StoreId { get; set; }
        public int SequenceId { get; set; }
        public int Quantity { get; set; }
        public string Linecode { get; set; }
        public string PartNumber { get; set; }
        public string Zone { get; set; }
        public bool PickConfirmed { get; set; }
        public string PickedBy { get; set; }
        public DateTime PickDate { get; set; }
        public TimeSpan? PickTime { get; set; }
        /// <summary>Packed.</summary>
        public bool Confirmed { get; set; }
        public string ConfirmedBy { get; set; }
        public DateTime? DateConfirmed { get; set; }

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

    [Table("PaintStockOrders")]
    public class PaintStockOrder : SyncObject
    {
        public int Id { get; set; }
        public DateTime OrderDate { get; set; }
        public string PoNumber { get; set; }
        public string StoreId { get; set; }
        public int SequenceId { get; set; }
        public int Quantity { get; set; }
        public string Linecode { get; set; }
        public string PartNumber { get; set; }
        public bool PickConfirmed { get; set; }
        public string PickedBy { get; set; }
        public TimeSpan? PickTime { get; set; }
    }

    /// <summary>
    /// A worker's claim on an order, from start to finish.
    /// </summary>
    public class OrderClaim : SyncObject
    {
        public int Id { get; set; }
        public DateTime OrderDate { get; set; }
        public string StoreId { get; set; }
        public string PoNumber { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? FinishTime { get; set; }
        public int TotalItems { get; set; }
        public string OrderStatus { get; set; }
    }

    /// <summary>
    /// A picker's claim on the lines of one zone of a PO.
    /// </summary>
    [Table("ZoneCompleteCheckoff")]
    public class ZoneCompleteCheckoff : OrderClaim
    {
        public string Zone { get; set; }
        public string Run { get; set; }
        public string PickerId { get; set; }
    }

    /// <summary>
    /// A packer's claim on a whole PO.
    /// </summary>
    [Table("PackingCompleteCheckoff")]
    public class PackingCompleteCheckoff : OrderClaim
    {
        public string PackerId { get; set; }
    }

    [Table("PaintOrderCheckoff")]
    public class PaintOrderCheckoff : OrderClaim
    {
        public string PickerId { get; set; }
    }

    /// <summary>
    /// A request to bring a part down from overstock.
    /// </summary>
    [Table("OverstockRequests")]
    public class OverstockRequest : SyncObject
    {
        public int ReqId { get; set; }
        public string Employee { get; set; }
        public string Store { get; set; }
        public string LineCode { get; set; }
        public string Part { get; set; }
        public int Quantity { get; set; }
        public int RequestQuantity { get; set; }
        public int? SkidNumber { get; set; }
        public DateTime DateRequested { get; set; }
        public bool Priority { get; set; }
        public bool IsFulfilled { get; set; }
        public DateTime? DateFulfilled { get; set; }
    }
}
