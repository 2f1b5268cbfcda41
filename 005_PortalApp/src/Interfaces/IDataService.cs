/*
 * Declares local data access over table types with a parameterless constructor: reading with an
 * optional filter, inserting, updating, removing, clearing and raw queries. It also declares
 * progress-reporting initialization and an OverstockUpdated event paired with
 * NotifyOverstockUpdated.
 */
namespace PortalApp.Interfaces
{
    public interface IDataService
    {
        event EventHandler OverstockUpdated;
        
        void NotifyOverstockUpdated();
        
        Task<double> InitializeAsync(IProgress<(double percentComplete, string message, string color)> progress, double current, double contribution);

        List<Type> GetLocalTableSnapshot();

        Task<List<T>> GetLocalTableAsync<T>(Func<T, bool> filter = null) where T : class, new();

        /// <summary>
        /// The shouldAddToQueue flag marks whether the change came from this device or from sync.
        /// </summary>
        Task<int> UpdateLocalAsync<T>(IEnumerable<T> items, bool shouldAddToQueue = true) where T : class, new();

        /// <summary>
        /// This is the single-item overload, and shouldAddToQueue defaults to true here as in the
        /// list overload.
        /// </summary>
        Task<int> UpdateLocalAsync<T>(T items, bool shouldAddToQueue = true) where T : class, new();

        Task<int> InsertLocalAsync<T>(IEnumerable<T> items) where T : class, new();

        Task<int> InsertLocalAsync<T>(T items) where T : class, new();

        Task<int> RemoveLocalAsync<T>(IEnumerable<T> items) where T : class, new();

        Task<int> RemoveLocalAsync<T>(T item) where T : class, new();

        Task ClearLocalTableAsync<T>() where T : class, new();

        /// <summary>
        /// Parameters default to null here, whereas ISqliteService takes a params array.
        /// </summary>
        Task<List<T>> RunLocalQueryAsync<T>(string query, object[] parameters = null) where T : class, new();

        Task ExecuteLocalQueryAsync(string query);
    }
}
