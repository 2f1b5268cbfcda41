/*
 * Declares SQLite table operations over class types with a parameterless constructor. They match
 * the local data methods of IDataService but have no read filter, no sync-queue flag and no list
 * removal overload.
 */
using System.Collections.Generic;

namespace PortalApp.Interfaces
{
    public interface ISqliteService
    {
        Task<double> InitializeAsync(IProgress<(double percentComplete, string message, string color)> progress, double currentProgress, double contribution);

        List<Type> GetTableSnapshot();

        Task<List<T>> GetTableAsync<T>() where T : class, new();

        Task<int> UpdateAsync<T>(IEnumerable<T> items) where T : class, new();

        Task<int> UpdateAsync<T>(T items) where T : class, new();

        Task<int> InsertAsync<T>(IEnumerable<T> items) where T : class, new();

        Task<int> InsertAsync<T>(T items) where T : class, new();

        Task<int> RemoveAsync<T>(T item) where T : class, new();

        Task ClearTableAsync<T>() where T : class, new();

        /// <summary>
        /// Parameters are a params array, so callers may list values directly.
        /// </summary>
        Task<List<T>> RunQueryAsync<T>(string query, params object[] parameters) where T : class, new();

        Task ExecuteQueryAsync(string query);
    }
}
