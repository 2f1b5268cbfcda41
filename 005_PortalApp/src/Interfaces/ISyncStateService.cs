/*
 * Declares per-table integer sync values that are read synchronously by table name, written
 * asynchronously and exposed as a read-only snapshot.
 */
using PortalApp.Models;

namespace PortalApp.Interfaces
{
    public interface ISyncStateService
    {
        Task<double> InitializeAsync(IProgress<(double, string, string color)> progress, double current, double contribution);
        
        int Get(string tableName);

        Task Set(string tableName, int value);
        
        IReadOnlyDictionary<string, SyncState> Snapshot();
    }

}
