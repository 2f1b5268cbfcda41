/*
 * Runs SQL text or stored procedures against connection strings looked up by name in
 * AppConfig.ConnectionStrings. Results come back as a DataTable, a DataSet, a list mapped by the
 * ToList extension, or nothing. All methods share one semaphore of 15 slots, so at most 15 calls
 * from this class touch the database at once; later callers wait, and each slot is released in
 * finally even when the call throws. Each call opens and disposes its own connection and sets a
 * 60-second command timeout. RunUpdateProcedureAsync_Prod and ExecutePullQueryAsync catch errors
 * and return an empty or partial result instead of throwing.
 */
using System.Data;

using Microsoft.Data.SqlClient;

using PortalApp.Extensions;

namespace PortalApp.Services;

public static class SqlDataProvider
{
    /// <summary>
    /// Shared by every method. No method here calls another while holding a slot, and
    /// GetListFromQueryStringAsync leaves the wait to the method it delegates to.
    /// </summary>
    private static readonly SemaphoreSlim _dbSemaphore = new(15);
    public static async Task<DataTable> GetDataTableFromQueryStringAsync(
        string query,
        string connection,
        params SqlParameter[] parameters
        )
    {
        // No cancellation token is passed, so a caller waits until a slot frees up.
        await _dbSemaphore.WaitAsync();
        try
        {
            DataTable dt = new DataTable();
            // connection is a key into AppConfig.ConnectionStrings, not a connection string.
            string connstr = AppConfig.ConnectionStrings[connection];

            using (SqlConnection connect = new SqlConnection(connstr))
            {
                await connect.OpenAsync();
                using (SqlCommand cmd = new SqlCommand(query, connect))
                {
                    cmd.CommandType = CommandType.Text;
                    // The timeout is in seconds; a longer-running command throws a SqlException.
                    cmd.CommandTimeout = 60;

                    // A null or empty params array skips AddRange, so the query runs without
                    // parameters.
                    if (parameters != null && parameters.Length > 0)
                        cmd.Parameters.AddRange(parameters);

                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // DataTable.Load reads the reader's first result set.
                        dt.Load(reader);
                    }
                }
            }
            return dt;
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }

    /// <summary>
    /// Delegates to GetDataTableFromQueryStringAsync, defaulting to the "Payroll" connection name,
    /// and then maps the rows to T.
    /// </summary>
    public static async Task<List<T>> GetListFromQueryStringAsync<T>(
        string query,
        string databaseName = "Payroll",
        params SqlParameter[] parameters)
        where T : class, new()
    {
        var dt = await GetDataTableFromQueryStringAsync(query, databaseName, parameters);
        return dt.ToList<T>();
    }

    /// <summary>
    /// Same flow as the text query, but with CommandType.StoredProcedure, so sp must be a procedure
    /// name.
    /// </summary>
    public static async Task<List<T>> ExecuteStoredProcedureToList<T>(
        string sp,
        string connection,
        params SqlParameter[] parameters)
        where T : class, new()
    {
        await _dbSemaphore.WaitAsync();
        try
        {
            DataTable dt = new DataTable();
            string connstr = AppConfig.ConnectionStrings[connection];

            using (SqlConnection conndb = new SqlConnection(connstr))
            {
                await conndb.OpenAsync();

                using (SqlCommand cmd = new SqlCommand(sp, conndb))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 60;

                    if (parameters != null && parameters.Length > 0)
                        cmd.Parameters.AddRange(parameters);

                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        dt.Load(reader);
                    }
                }
            }
            return dt.ToList<T>();
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }

    /// <summary>
    /// Always uses the "Warehouse" connection and returns whatever rows the procedure selects,
    /// mapped to T.
    /// </summary>
    public static async Task<List<T>> RunUpdateProcedureAsync<T>(
        string spName,
        params SqlParameter[] parameters)
        where T : class, new()
    {
        await _dbSemaphore.WaitAsync();
        try
        {
            string connstr = AppConfig.ConnectionStrings["Warehouse"];
            DataTable dt = new DataTable();

            using (SqlConnection conndb = new SqlConnection(connstr))
            {
                await conndb.OpenAsync();

                using (SqlCommand cmd = new SqlCommand(spName, conndb))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 60;
                    // Only null is checked; adding an empty array has no effect.
                    if (parameters != null) cmd.Parameters.AddRange(parameters);

                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        // The connection is already open, so Fill uses it and leaves closing to
                        // the using block.
                        adapter.Fill(dt);
                    }
                }
            }
            return dt.ToList<T>();
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }

    /// <summary>
    /// Same as RunUpdateProcedureAsync but against "WarehouseProd". Any exception yields an empty
    /// list, so callers cannot tell a failure from a procedure that returned no rows.
    /// </summary>
    public static async Task<List<T>> RunUpdateProcedureAsync_Prod<T>(
    string storedProcedure,
    params SqlParameter[] param)
    where T : class, new()
    {
        await _dbSemaphore.WaitAsync();
        try
        {
            string connstr = AppConfig.ConnectionStrings["WarehouseProd"];
            DataTable dt = new DataTable();
            using (SqlConnection conndb = new SqlConnection(connstr))
            {
                await conndb.OpenAsync();

                using (SqlCommand cmd = new SqlCommand(storedProcedure, conndb))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 60;
                    if (param != null) cmd.Parameters.AddRange(param);

                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        adapter.Fill(dt);
                    }
                }
            }
            return dt.ToList<T>();
        }
        catch (Exception ex)
        {
            return new List<T>();
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }
    /// <summary>
    /// Runs SQL text against "Warehouse" for its side effects; the affected-row count is discarded.
    /// </summary>
    public static async Task RunQueryAsync(string query, params SqlParameter[] parameters)
    {
        await _dbSemaphore.WaitAsync();
        try
        {
            string connstr = AppConfig.ConnectionStrings["Warehouse"];

            using (SqlConnection connect = new SqlConnection(connstr))
            {
                await connect.OpenAsync();
                using (SqlCommand cmd = new SqlCommand(query, connect))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = 60;

                    cmd.Parameters.AddRange(parameters);

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }

    /// <summary>
    /// The DataSet is created before the try, so on error the caller gets whatever tables were
    /// filled before the failure, possibly none.
    /// </summary>
    public static async Task<DataSet> ExecutePullQueryAsync(string query, params SqlParameter[] parameters)
    {
        await _dbSemaphore.WaitAsync();
        DataSet dataSet = new DataSet();
        try
        {
            string connstr = AppConfig.ConnectionStrings["Warehouse"];

            using (SqlConnection conndb = new SqlConnection(connstr))
            {
                await conndb.OpenAsync();
                using (SqlCommand cmd = new SqlCommand(query, conndb))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = 60;
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }

                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        // Each result set becomes its own table, named "Table", "Table1", and so
                        // on by the adapter.
                        adapter.Fill(dataSet);
                    }
                }
            }
            return dataSet;
        }
        catch (Exception ex)
        {
            return dataSet;
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }

    /// <summary>
    /// connstr is a name looked up in AppConfig.ConnectionStrings. Fill is synchronous, so it runs
    /// inside Task.Run to keep the calling thread free; the semaphore slot stays held until it
    /// finishes.
    /// </summary>
    public static async Task<DataSet> GetDataSetFromQueryStringAsync(
    string query,
    string connstr,
    params SqlParameter[] parameters)
    {
        await _dbSemaphore.WaitAsync();
        try
        {
            DataSet dataSet = new DataSet();
            string connectionString = AppConfig.ConnectionStrings[connstr];

            using (SqlConnection conndb = new SqlConnection(connectionString))
            {
                await conndb.OpenAsync();

                using (SqlCommand cmd = new SqlCommand(query, conndb))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = 60;

                    if (parameters != null && parameters.Length > 0)
                        cmd.Parameters.AddRange(parameters);

                    await Task.Run(() =>
                    {
                        using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                        {
                            adapter.Fill(dataSet);
                        }
                    });

                    // The connection and command are disposed as this return leaves the using
                    // blocks; the filled DataSet stays usable.
                    return dataSet;
                }
            }
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }

    /// <summary>
    /// Runs the stored procedure spName on the named connection. Any rows it returns are ignored.
    /// </summary>
    public static async Task ExecuteNonQueryAsync(
        string spName,
        string connstr,
        params SqlParameter[] parameters)
    {
        await _dbSemaphore.WaitAsync();
        try
        {
            string connection = AppConfig.ConnectionStrings[connstr];

            using (SqlConnection conndb = new SqlConnection(connection))
            {
                await conndb.OpenAsync();
                using (SqlCommand cmd = new SqlCommand(spName, conndb))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 60;

                    if (parameters != null && parameters.Length > 0)
                        cmd.Parameters.AddRange(parameters);

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        finally
        {
            _dbSemaphore.Release();
        }
    }
}
