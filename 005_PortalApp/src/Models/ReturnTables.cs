using SQLite;

namespace PortalApp.Models
{
    /// <summary>
    /// A skid of returned cores or defects, open until it is closed and shipped.
    /// </summary>
    [Table("CoreDefectSkids")]
    public class CoreDefectSkid : SyncObject
    {
        public int Id { get; set; }
        public string LineCode { get; set; }
        public string ReturnType { get; set; }
        public int SkidNumber { get; set; }
        public bool SameSize { get; set; }
        public DateTime DateOpened { get; set; }
        public bool Closed { get; set; }
        public DateTime? DateClosed { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// One part on a core or defect skid.
    /// </summary>
    [Table("CoreDefectItems")]
    public class CoreDefectItem : SyncObject
    {
        public int Id { get; set; }
        public int SkidId { get; set; }
        public string LineCode { get; set; }
        public string PartNumber { get; set; }
        public string BendixLineCode { get; set; }
        public string Store { get; set; }
        public int Quantity { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// A returns skid put up or taken down from its location.
    /// </summary>
    [Table("ReturnSkidPutaways")]
    public class ReturnSkidPutaway : SyncObject
    {
        public int ReturnId { get; set; }
        public string LineCode { get; set; }
        public string PalletNumber { get; set; }
        /// <summary>"UP" or "DOWN".</summary>
        public string Direction { get; set; }
        public DateTime ReturnDate { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Parts or tires moved between the warehouse's locations.
    /// </summary>
    [Table("InternalTransfers")]
    public class InternalTransfer : SyncObject
    {
        public int Id { get; set; }
        /// <summary>"Tires" or "Parts".</summary>
        public string TransferType { get; set; }
        public string TransferFrom { get; set; }
        public string TransferTo { get; set; }
        public string InvoiceNumber { get; set; }
        public string Description { get; set; }
        public int Quantity { get; set; }
        public DateTime DateCreated { get; set; }
        public string ReceivedBy { get; set; }
        public bool Completed { get; set; }
        public string CompletedBy { get; set; }
        public DateTime? DateCompleted { get; set; }
    }

    [Table("WhsTransferFroms")]
    public class WhsTransferFrom
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string TransferFrom { get; set; }
    }

    [Table("WhsTransferTos")]
    public class WhsTransferTo
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string TransferTo { get; set; }
    }
}
