using PortalApp.Models;

namespace PortalApp.Interfaces;

/// <summary>
/// Sync operations for the local store; the sync timer runs only between Resume and Stop.
/// </summary>
public interface IDataSyncService
{
    void Resume();
    void Stop();
    Task ForceReseedOrderTablesAsync();
    Task ForceReseedDailyTablesAsync();
    SyncStatus GetSyncStatus();
    Task<bool> VerifyStockOrderTables();
}
