namespace PortalApp.Models;

/// <summary>
/// Represents the health/connectivity state of the sync service
/// </summary>
public enum SyncStatus
{
    /// <summary>
    /// Connected and syncing normally
    /// </summary>
    Healthy,
    
    /// <summary>
    /// Connection is delayed
    /// </summary>
    Delayed,
    
    /// <summary>
    /// Disconnected from server
    /// </summary>
    Offline
}
