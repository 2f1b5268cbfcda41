/*
 * Defines the row classes for warehouse checking records: tire order and per-line check-offs,
 * tires and shipments left behind, tower order requests and overstock, forklift issues and
 * warehouse inspections. There are also view classes that carry the same fields plus descriptive
 * text and are not mapped to a table. Most table classes inherit SyncObject and redeclare its Guid
 * SyncId as a string primary key for SQLite, converting in both directions. Properties flagged
 * with UpdateableAttribute mark a subset of columns as changeable, and each class chooses its own
 * subset.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.DependencyInjection;
using SQLite;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using TableAttribute = SQLite.TableAttribute;

namespace PortalApp.Models
{
    /// <summary>
    /// Check-off status data of tire stock for a given PO
    /// </summary>
    [Table("TireOrderCompleteCheckoffs")]
    public class TireOrderCompleteCheckoff : SyncObject
    {
        /// <summary>
        /// StartTime and FinishTime are nullable times of day with no date part, so they are read
        /// against OrderDate. Unlike the left-behind classes, this class does not redeclare SyncId
        /// as a string primary key.
        /// </summary>
        public int Id { get; set; }
        public DateTime OrderDate { get; set; }
        public string StoreId { get; set; }
        public string PoNumber { get; set; }
        public string PickerId { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? FinishTime { get; set; }
        public int TotalItems { get; set; }
        public string OrderStatus { get; set; }
    }

    /// <summary>
    /// Left at store data for tire stock for a given ship id
    /// </summary>
    [Table("TiresLeftBehind")]
    public class TiresLeftBehind : SyncObject
    {
        public int ShipId { get; set; }
        public string StoreId { get; set; }
        public int TireQty { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime DateLeft { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// SQLite sees only this string key. The getter formats the inherited Guid in the default
        /// hyphenated form. The setter uses Guid.Parse, so a null value throws
        /// ArgumentNullException and malformed text throws FormatException.
        /// </summary>
        [PrimaryKey]
        public string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
    }

    /// <summary>
    /// Check-off status data of tire stock per order from a PO
    /// </summary>
    [Table("TireStockOrderCheckoffs")]
    public class TireStockOrderCheckoff : SyncObject
    {
        public int Id { get; set; }
        public string PoNumber { get; set; }
        public string StoreId { get; set; }
        public int SequenceId { get; set; }
        public int Quantity { get; set; }
        public string Linecode { get; set; }
        public string PartNumber { get; set; }
        public string Zone { get; set; }
        public decimal RimSize { get; set; }

        /// <summary>
        /// Only PickConfirmed, PickedBy and PickTime are flagged Updateable. The other columns
        /// describe the ordered item and stay as they were loaded.
        /// </summary>
        [Updateable]
        public bool PickConfirmed { get; set; }

        [Updateable]
        public string PickedBy { get; set; }
        public DateTime PickDate { get; set; }

        [Updateable]
        public TimeSpan? PickTime { get; set; }
    }
    public partial class TireStockOrderView : ObservableObject
    {
        /// <summary>
        /// Mirrors TireStockOrderCheckoff's item columns plus Description. It keeps SyncId as a
        /// Guid rather than the string form used by the keyed table classes.
        /// </summary>
        public int Id { get; set; }
        public Guid SyncId { get; set; }
        public string PoNumber { get; set; }
        public string StoreId { get; set; }
        public int SequenceId { get; set; }
        public int Quantity { get; set; }
        public string Linecode { get; set; }
        public string PartNumber { get; set; }
        public string Zone { get; set; }
        public decimal RimSize { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The MVVM toolkit generator turns this field into a PickConfirmed property that raises
        /// change notifications, which is why the class must be partial. Bindings should use
        /// PickConfirmed, since writing the field directly skips the notification.
        /// </summary>
        [ObservableProperty]
        public bool pickConfirmed;
    }

    [Table("TowerOrderRequests")]
    public class TowerOrderRequest : SyncObject
    {
        public int ReqId { get; set; }
        public string StoreId { get; set; }
        public string PoNumber { get; set; }
        public string Zone { get; set; }
        public string LineCode { get; set; }
        public string Part { get; set; }
        public int Quantity { get; set; }
        public DateTime RequestDateTime { get; set; }

        /// <summary>
        /// A new request starts incomplete. CompleteDateTime stays null until completion is
        /// recorded.
        /// </summary>
        [Updateable]
        public bool Complete { get; set; } = false;

        [Updateable]
        public DateTime? CompleteDateTime { get; set; }

        [PrimaryKey]
        public string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
    }

    public class TowerOrderRequestView
    {
        /// <summary>
        /// This is not a table class. SyncId is held as the same string form that TowerOrderRequest
        /// exposes, and the Updateable flags are repeated on Complete and CompleteDateTime.
        /// </summary>
        public int ReqId { get; set; }
        public string SyncId { get; set; }
        public string StoreId { get; set; }
        public string PoNumber { get; set; }
        public string Zone { get; set; }
        public string LineCode { get; set; }
        public string Part { get; set; }
        public int Quantity { get; set; }
        public DateTime RequestDateTime { get; set; }
        public string Description { get; set; }

        [Updateable]
        public bool Complete { get; set; } = false;

        [Updateable]
        public DateTime? CompleteDateTime { get; set; }
    }

    [Table("TowerOverstock")]
    public class TowerOverstock : SyncObject
    {
        /// <summary>
        /// Every column here except SyncId is flagged Updateable, so, unlike the other classes, a
        /// whole overstock row counts as editable.
        /// </summary>
        [Updateable]
        public int Id { get; set; }

        [Updateable]
        public string LineCode { get; set; }

        [Updateable]
        public string OSLocation { get; set; }

        [Updateable]
        public string TowerLocation { get; set; }

        [Updateable]
        public string RecBay { get; set; }

        [Updateable]
        public bool HighLift { get; set; }

        [PrimaryKey]
        public string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
    }

    [Table("TwLeftBehind")]
    public class TWLeftBehind : SyncObject
    {
        public int ShipId { get; set; }
        public int NumSkids { get; set; }
        public DateTime DateLeft { get; set; }

        /// <summary>
        /// Derived from DateLeft and excluded from both the SQLite mapping (Ignore) and the
        /// DataAnnotations mapping (NotMapped). For example, a DateLeft of 14:30 gives 14:30:00.
        /// </summary>
        [NotMapped]
        [Ignore]
        public TimeSpan ArrivalTime => DateLeft.TimeOfDay;

        /// <summary>
        /// DateLeft has no initializer, so it is always MinValue here and every new instance starts
        /// at today's midnight with Unspecified kind. A later assignment by a caller or loader
        /// overwrites it.
        /// </summary>
        public TWLeftBehind()
        {
            if (DateLeft == DateTime.MinValue)
                DateLeft = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
        }

        [PrimaryKey]
        public string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
    }

    [Table("NapaLeftBehind")]
    public class NapaLeftBehind : SyncObject
    {
        /// <summary>
        /// Follows the same pattern as TWLeftBehind, adding NumBeds. A new instance likewise
        /// defaults to midnight today, giving an ArrivalTime of 00:00:00.
        /// </summary>
        public int ShipId { get; set; }
        public int NumBeds { get; set; }
        public int NumSkids { get; set; }
        public DateTime DateLeft { get; set; }

        [NotMapped]
        [Ignore]
        public TimeSpan ArrivalTime => DateLeft.TimeOfDay;

        public NapaLeftBehind()
        {
            if (DateLeft == DateTime.MinValue)
                DateLeft = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
        }

        [PrimaryKey]
        public string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
    }

    [Table("ForkliftIssues")]
    public class WarehouseForkliftIssue : SyncObject
    {
        /// <summary>
        /// Id carries the DataAnnotations Key attribute rather than SQLite's PrimaryKey used
        /// elsewhere in this file. This class also declares no string SyncId key.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public int Id { get; set; }
        public int LiftNumber { get; set; }
        public DateTime DateReported { get; set; }
    }

    /// <summary>
    /// Warehouse inspection issues
    /// </summary>
    [Table("WarehouseInspections")]
    public class WarehouseInspection : SyncObject
    {
        /// <summary>
        /// ZoneId and DescriptionId store ids whose text appears in WarehouseInspectionView.
        /// InspectionOkay and InspectionIssue are independent flags, and nothing here stops both
        /// from being set. IssueResolveDate stays null while an issue is open.
        /// </summary>
        public int Id { get; set; }
        public int ZoneId { get; set; }
        public int DescriptionId { get; set; }
        public DateTime InspectionDate { get; set; }
        public bool InspectionOkay { get; set; }
        public bool InspectionIssue { get; set; }
        public string InspectionComment { get; set; }
        public string IssueHazardClass { get; set; }
        public DateTime? IssueResolveDate { get; set; }

        [PrimaryKey]
        public string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
    }

    /// <summary>
    /// View for WarehouseInspections
    /// </summary>
    public class WarehouseInspectionView
    {
        /// <summary>
        /// This view has no SyncId or DescriptionId. It carries the resolved ZoneName and
        /// DescriptionText alongside a separate Description string.
        /// </summary>
        public int Id { get; set; }
        public int ZoneId { get; set; }
        public string Description { get; set; }
        public string ZoneName { get; set; }
        public string DescriptionText { get; set; }
        public bool InspectionOkay { get; set; }
        public bool InspectionIssue { get; set; }
        public string InspectionComment { get; set; }
        public DateTime InspectionDate { get; set; }
        public string IssueHazardClass { get; set; }
        public DateTime? IssueResolveDate { get; set; }
    }
}
