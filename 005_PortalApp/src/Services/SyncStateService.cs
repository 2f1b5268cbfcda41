/*
 * Keeps each table's LastChangeId in memory, keyed by table name and backed by SyncState rows in
 * the local database. InitializeAsync loads those rows into the cache, and until it has run, Get
 * returns 0 for every table. Set changes the cache and persists the change: it updates the stored
 * row when the table is known and inserts a new row otherwise. Snapshot hands out copies, so
 * callers cannot change cached entries.
 */
using System.Collections.Concurrent;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services
{
    /// <summary>
    /// Tracks each synced tables LastChangeId
    /// 
    /// This is the single source of truth that tells the client where
    /// it left off syncing data from the server.  
    /// 
    /// This table never syncs up.  LastChangeId's
    /// are table specific so at any given time, each client could have a
    /// different LastChangeId number.
    /// </summary>
    public sealed class SyncStateService : ISyncStateService
    {
        private readonly ConcurrentDictionary<string, SyncState> _state;
        private readonly IDataService _dataService;

        public SyncStateService(IDataService dataService)
        {
            this._dataService = dataService;
            this._state = new ConcurrentDictionary<string, SyncState>();
        }

        public async Task<double> InitializeAsync(IProgress<(double, string, string color)> progress, double current, double contribution)
        {
            progress?.Report((current, "Initializing Sync States", "Caching Sync State"));
            
            var states = await this._dataService.GetLocalTableAsync<SyncState>();

            // With no rows this divides by zero, but the loop then does not run, and the return
            // below adds the whole contribution instead.
            double stepSize = contribution / states.Count;

            foreach(var (state, i) in states.Select((state, i) => (state, i)))
            {
                progress?.Report((current, "Initializing Sync States", $"Caching Sync State {i}/{states.Count}"));
                // A later row with the same TableName overwrites an earlier one.
                this._state[state.TableName] = state;
                current += stepSize;
            }

            return states.Count == 0 ? current + contribution : current;
        }

        public int Get(string tableName) =>
            this._state.TryGetValue(tableName, out var v) ? v.LastChangeId : 0;

        public async Task Set(string tableName, int value)
        {
            if (this._state.TryGetValue(tableName, out var v))
            {
                // Replaces the cached entry with a new object instead of changing the old one, and
                // keeps its Id so the update reaches the same stored row.
                var updated = new SyncState { Id = v.Id, TableName = v.TableName, LastChangeId = value };
                this._state[tableName] = updated;
                
                await this._dataService.UpdateLocalAsync<SyncState>(updated, true);
            }
            else
            {
                // The insert runs before caching, so if it throws the cache stays unchanged.
                var created = new SyncState { TableName = tableName, LastChangeId = value };
                await this._dataService.InsertLocalAsync(created);
                this._state[tableName] = created;
            }
        }

        public IReadOnlyDictionary<string, SyncState> Snapshot() =>
            this._state.ToDictionary(kvp => kvp.Key, kvp => new SyncState { Id = kvp.Value.Id, TableName = kvp.Value.TableName, LastChangeId = kvp.Value.LastChangeId });
    }
}
