using SQLite;

namespace PortalApp.Models
{
    /// <summary>
    /// Base of every synced table. SyncId is the device's own key for a row; SyncSource tells the
    /// table triggers whether a change came from this device ("Client") or from the server
    /// ("Server"); IsDirty marks a row whose change is not yet on the server.
    /// </summary>
    public class SyncObject
    {
        [PrimaryKey]
        public Guid SyncId { get; set; } = Guid.NewGuid();
        public string SyncSource { get; set; } = "Client";
        public bool IsDirty { get; set; }
    }

    /// <summary>
    /// One local change waiting to go to the server, written by the table triggers.
    /// </summary>
    [Table("SyncQueue")]
    public class SyncQueue
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string TableName { get; set; }
        public string SyncId { get; set; }
        /// <summary>"I" insert, "U" update.</summary>
        public string Operation { get; set; }
        public long ChangedAt { get; set; }
    }

    /// <summary>
    /// The last server change number pulled for one table.
    /// </summary>
    [Table("SyncStates")]
    public class SyncState
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Unique]
        public string TableName { get; set; }
        public int LastChangeId { get; set; }
    }

    public class SyncUpdateEventArgs : EventArgs
    {
        /// <summary>The table whose rows changed.</summary>
        public string Data { get; set; }
    }

    /// <summary>
    /// A row the server hands back after a push: the device's SyncId and the server's Id.
    /// </summary>
    public class ServerSyncDto
    {
        public string SyncId { get; set; }
        public int Id { get; set; }
    }
}
