/*
 * Routes app data work to a local SQLite service: each local read, write and delete is handed to
 * `_localDb`, with in-memory filtering and sync tagging added on the way. `InitializeAsync` must
 * run first; it runs each named setup step once, splitting its share of a progress bar evenly
 * across the steps. Single-item overloads unwrap collections so each row is written under its
 * runtime type. A per-type table cache and an overstock-changed event are also kept here.
 */
using System.Collections.Concurrent;
using PortalApp.Models;
using PortalApp.Interfaces;

namespace PortalApp.Services
{
    public class DataService : IDataService
    {
        private readonly ISqliteService _localDb;
        private readonly IDataContextService _dbContext;
        /// <summary>
        /// Maps a progress label to a setup step that takes the reporter, the current progress and
        /// its own share, and returns the new progress value.
        /// </summary>
        private readonly Dictionary<string, Func<IProgress<(double value, string message, string detailMessage)>?, double, double, Task<double>>> TaskDictionary;

        private double StepSize = 0;
        private double CurrentProgress = 0;
        private bool _initialized;
        public event EventHandler? OverstockUpdated;

        /// <summary>
        /// Reads every distinct store ID from `StoreInfo`, in ascending order.
        /// </summary>
        private string storeQuery = $"""
            USE Portal;
            SELECT DISTINCT storeID AS StoreId
            FROM StoreInfo
            ORDER BY storeID;
        """;
        /// <summary>
        /// Reads distinct line codes for items whose second warehouse location starts with BU at
        /// location 030, leaving out the listed line codes.
        /// </summary>
        private string lineCodeQuery = $"""
            USE ZData;
            SELECT DISTINCT iv.[IV-LINE] AS LineCode
            FROM IVFILE iv
            JOIN ILFILE il ON il.[IL-SEQUENCE] = iv.[IV-SEQUENCE]
            WHERE il.[IL-WHSE-LOC2] LIKE 'BU%' AND iv.[IV-LINE] NOT IN ('YOK', 'OPT', 'GOD', 'DUN', 'FLK', 'MIT', 'SAI', 'GTR', 'HAN') AND il.[IL-LOCATION] = '030'
            ORDER BY iv.[IV-LINE];
        """;

        /// <summary>
        /// Holds one `List&lt;object&gt;` snapshot per entity type; it is filled by
        /// `UpdateCacheAsync`.
        /// </summary>
        private readonly ConcurrentDictionary<Type, object> _tableCache = new();

        public DataService(ISqliteService localDb, IDataContextService dbContext)
        {
            _localDb = localDb;
            _dbContext = dbContext;

            TaskDictionary = new()
            {
                { "Initialize Sqlite Service", _localDb.InitializeAsync }
            };
        }

        #region Initialization
        public async Task<double> InitializeAsync(IProgress<(double percentComplete, string message, string color)>? progress, double current, double contribution)
        {
            if (_initialized) return current;

            CurrentProgress = current;
            // With the single constructor step, starting at 0.2 with a contribution of 0.3 gives a
            // step size of 0.3.
            StepSize = contribution / TaskDictionary.Count;

            progress?.Report((CurrentProgress, "Initializing Data Services...", ""));

            foreach (var item in TaskDictionary.Keys)
            {
                // The step's label goes in the third tuple slot.
                progress?.Report((CurrentProgress, "Initializing...", item));
                // Each step gets the running total and returns the next one, so the steps chain in
                // order.
                CurrentProgress = await TaskDictionary[item](progress, CurrentProgress, StepSize);
            }

            _initialized = true;
            return CurrentProgress;
        }
        #endregion

        #region Local Database Methods

        public List<Type> GetLocalTableSnapshot() => _localDb.GetTableSnapshot();

        /// <summary>
        /// The whole table is loaded and then filtered in memory; with no filter, the loaded list
        /// is returned as it is.
        /// </summary>
        public async Task<List<T>> GetLocalTableAsync<T>(Func<T, bool>? filter = null) where T : class, new()
        {
            var result = await _localDb.GetTableAsync<T>();
            return filter != null ? result.Where(filter).ToList() : result;
        }
        public async Task<int> UpdateLocalAsync<T>(IEnumerable<T> items, bool shouldAddToQueue = true) where T : class, new()
        {
            foreach (var item in items)
            {
                // Rows queued for upload are marked as coming from the client; rows not queued are
                // marked as coming from the server.
                if (item is SyncObject syncObj)
                    syncObj.SyncSource = shouldAddToQueue ? "Client" : "Server";
            }
            return await _localDb.UpdateAsync(items);
        }
        public async Task<int> UpdateLocalAsync<T>(T item, bool shouldAddToQueue = true) where T : class, new() =>
            await UpdateLocalAsync(Rows(item), shouldAddToQueue);

        public async Task<int> InsertLocalAsync<T>(IEnumerable<T> items) where T : class, new() =>
            await _localDb.InsertAsync(items);

        /// <summary>
        /// The `new()` constraint rules out `string`, so only real collections take the per-row
        /// branch.
        /// </summary>
        public async Task<int> InsertLocalAsync<T>(T item) where T : class, new() =>
            item is System.Collections.IEnumerable rows ? await _localDb.InsertAsync(rows.Cast<object>()) : await _localDb.InsertAsync(item);

        /// <summary>
        /// Rows are removed one at a time and their counts are summed; an empty sequence returns 0.
        /// </summary>
        public async Task<int> RemoveLocalAsync<T>(IEnumerable<T> items) where T : class, new()
        {
            var totalRows = 0;
            foreach (var item in items)
            {
                totalRows += await RemoveLocalAsync(item);
            }
            return totalRows;
        }

        /// <summary>
        /// A collection goes back through the sequence overload with T = object, so each of its
        /// elements is removed by its own runtime type.
        /// </summary>
        public async Task<int> RemoveLocalAsync<T>(T item) where T : class, new() =>
            item is System.Collections.IEnumerable rows ? await RemoveLocalAsync(rows.Cast<object>()) : await _localDb.RemoveAsync(item);

        /// <summary>
        /// A List&lt;X&gt; argument binds to the one-item overloads (T = List&lt;X&gt;), so they hand
        /// its rows on as a collection; each row is written as its own runtime type.
        /// </summary>
        private static IEnumerable<object> Rows<T>(T item) =>
            item is System.Collections.IEnumerable rows ? rows.Cast<object>() : new object[] { item };

        public async Task ClearLocalTableAsync<T>() where T : class, new() => await _localDb.ClearTableAsync<T>();

        public async Task<List<T>> RunLocalQueryAsync<T>(string query, object[]? parameters = null) where T : class, new() =>
            await _localDb.RunQueryAsync<T>(query, parameters);

        public async Task ExecuteLocalQueryAsync(string query) => await _localDb.ExecuteQueryAsync(query);

        #endregion

        public void NotifyOverstockUpdated()
        {
            // Nothing happens when there are no subscribers.
            OverstockUpdated?.Invoke(this, EventArgs.Empty);
        }

        #region Caching

        private async Task UpdateCacheAsync<T>() where T : class, new()
        {
            var type = typeof(T);
            var dbResult = await _localDb.GetTableAsync<T>();
            // The table is loaded again and any earlier snapshot for this type is replaced, not
            // merged.
            _tableCache[type] = dbResult!.Cast<object>().ToList();
        }

        #endregion
    }
}
