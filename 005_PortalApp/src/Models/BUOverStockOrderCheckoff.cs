/*
 * A SQLite-mapped row in the BUOverStockOrderCheckoffs table for one line of an order, keyed by PO
 * number, store and sequence. It records the part, quantity and zone, whether the pick was
 * confirmed and by whom, and an IsDirty flag that marks a local edit.
 */
using SQLite;
using PortalApp.Models;

namespace PortalApp.Models
{
    [Table("BUOverStockOrderCheckoffs")]
    public class BUOverStockOrderCheckoff : SyncObject
    {
        /// <summary>
        /// Local key generated by SQLite, separate from SyncId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Column("Id")]
        public int Id { get; set; }

        [Column("SyncId")]
        public string SyncId { get; set; }

        [Column("OrderDate")]
        public DateTime OrderDate { get; set; }

        [Column("PoNumber")]
        public string PoNumber { get; set; }

        [Column("StoreId")]
        public int StoreId { get; set; }

        [Column("SequenceId")]
        public int SequenceId { get; set; }

        [Column("Quantity")]
        public int Quantity { get; set; }

        [Column("Linecode")]
        public string Linecode { get; set; }

        [Column("PartNumber")]
        public string PartNumber { get; set; }

        [Column("Zone")]
        public string Zone { get; set; }

        [Column("PickConfirmed")]
        public bool PickConfirmed { get; set; }

        [Column("PickedBy")]
        public string PickedBy { get; set; }

        /// <summary>
        /// The view model sets this to true whenever it changes the pick state locally.
        /// </summary>
        [Column("IsDirty")]
        public bool IsDirty { get; set; }
    }
}
