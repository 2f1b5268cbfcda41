/*
 * Declares the sync service contract: startup methods report progress tuples and return a double,
 * and the rest push changes, force order and daily reseeds, check stock orders, start, stop or
 * resume syncing and report health.
 */
using PortalApp.Models;

namespace PortalApp.Interfaces
{
    public interface IDataSyncService
    {
        event EventHandler<SyncUpdateEventArgs> SyncUpdate;

        Task<double> InitializeAsync(IProgress<(double percentComplete, string message, string color)> progress, double current, double contribution);
        Task<double> StartSyncServices(IProgress<(double percentComplete, string message, string color)> progress, double current, double contribution);

        Task PushPendingChanges(string table = "");
        
        Task ForceReseedOrderTablesAsync();
        
        Task ForceReseedDailyTablesAsync();

        Task<bool> VerifyStockOrderTables();

        Task Start(CancellationToken ct);

        void Stop();

        void Resume();

        SyncStatus GetSyncStatus();
    }
}
