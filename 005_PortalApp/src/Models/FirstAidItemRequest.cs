/*
 * Keeps a first aid item request, with location, quantities, requester and date, as a row of the
 * FirstAidItemRequests SQLite table keyed by sync identifier text.
 */
using SQLite;
using System;

namespace PortalApp.Models
{
    [Table("FirstAidItemRequests")]
    public class FirstAidItemRequest : SyncObject
    {
        #region Properties
        public int Id { get; set; }
        public string Item { get; set; }
        public string Location { get; set; }
        public int QuantityRequired { get; set; }
        public int Request { get; set; }
        public DateTime DateRequested { get; set; }
        public string RequestedBy { get; set; }
        #endregion // Properties

        #region SQLite

        /// <summary>
        /// Exposes the inherited Guid as text for the key; assigning it parses the value, so null
        /// or malformed text throws.
        /// </summary>
        [SQLite.PrimaryKey]
        public new string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
        #endregion // SQLite
    }
}
