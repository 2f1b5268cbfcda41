/*
 * Pulls server-side changes for several order and checkoff tables into the local store, one
 * private method per table. Each method reads the table's last change id from _syncState and sends
 * it with the device name to a named pull query. The returned DataSet must have an exact number of
 * tables, and its last table carries MaxChangeId. Rows are merged locally through _dataService,
 * with local SyncIds copied onto matching server rows. The stored change id is then advanced, in
 * some methods only when every row was applied.
 */
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using Plugin.Maui.Audio;

namespace PortalApp.Services;

public partial class DataSyncService : IDataSyncService, IDisposable
{
    /// <summary>
    /// Only this method catches exceptions, logging the message instead of throwing. In the other
    /// methods a failed query, mapping or write propagates to the caller.
    /// </summary>
    private async Task TireOrderCompleteCheckoff_SyncFromServerAsync()
    {
        try
        {
            // The change id tells the pull query where the previous successful pull for this table
            // stopped.
            var parameters = new[]
            {
                new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
                new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("TireOrderCompleteCheckoffs"))
            };

            var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("TireOrderCompleteCheckoff_Pull"), parameters);

            // A missing MaxChangeId row, an empty change set or an unexpected table count leaves
            // both the local data and the stored change id unchanged.
            if (data != null && data.Tables.Count == 2 &&
                data.Tables[0].Rows.Count > 0 &&
                data.Tables[1].Rows.Count > 0)
            {
                // Table 0 holds the changed rows and table 1 holds the single MaxChangeId row read
                // below.
                var serverOrders = data.Tables[0].ToList<TireOrderCompleteCheckoff>();

                if (serverOrders.Any())
                {
                    // Get local data to map SyncIds
                    var allLocal = await _dataService.GetLocalTableAsync<TireOrderCompleteCheckoff>();

                    // Apply SyncIds to server data
                    foreach (var serverOrder in serverOrders)
                    {
                        // Each server row is matched against the full local table by Id, a linear
                        // scan per row. A row without a local match keeps the SyncId it came with
                        // from the server table.
                        var localMatch = allLocal.FirstOrDefault(stock => stock.Id == serverOrder.Id);
                        if (localMatch != null)
                        {
                            serverOrder.SyncId = localMatch.SyncId;
                        }
                        // Unlike the other checkoff pulls, this one also tags every merged row as
                        // coming from the server.
                        serverOrder.SyncSource = "Server";
                    }

                    // The false argument is passed by every UpdateLocalAsync call in this class.
                    // The returned count is compared below with the number of server rows.
                    var updatesApplied = await _dataService.UpdateLocalAsync(serverOrders, false);
                    var newChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");

                    // The change id advances only when every server row was applied. For example,
                    // with a stored id of 40, three rows returned and MaxChangeId 45, an applied
                    // count of 3 stores 45. An applied count of 2 keeps 40, so the next call sends
                    // 40 again. Field<int> throws if MaxChangeId is null, and the exception is
                    // caught below.
                    if (updatesApplied == data.Tables[0].Rows.Count)
                    {
                        await _syncState.Set("TireOrderCompleteCheckoffs", newChangeId);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            WriteToLog($"TireOrderCompleteCheckoff Sync to Server Error: {ex.Message}");
        }
    }

    /// <summary>
    /// Follows the same pull-and-merge steps as the other checkoff pulls, with no exception
    /// handling. It also raises SyncUpdate so listeners can refresh zone checkoff data.
    /// </summary>
    private async Task ZoneCompleteCheckoff_SyncFromServerAsync()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("ZoneCompleteCheckoffs"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("ZoneCompleteCheckoffs_Pull"), parameters);

        if (data != null && data.Tables.Count == 2 &&
            data.Tables[0].Rows.Count > 0 &&
            data.Tables[1].Rows.Count > 0)
        {
            var serverOrders = data.Tables[0].ToList<ZoneCompleteCheckoff>();
            // Unlike the sibling methods, MaxChangeId is read before any local work.
            var newChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");

            if (serverOrders.Any())
            {
                var allLocal = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>();
                foreach (var serverOrder in serverOrders)
                {
                    var localOrder = allLocal.FirstOrDefault(z => z.Id == serverOrder.Id);
                    if (localOrder != null)
                    {
                        serverOrder.SyncId = localOrder.SyncId;
                    }
                }

                var updateResult = await _dataService.UpdateLocalAsync(serverOrders, false);

                // SyncUpdate is raised only when the applied count equals the server row count. It
                // is raised on the calling thread, not posted to the main thread.
                if (updateResult != data.Tables[0].Rows.Count)
                {
                    await _syncState.Set("ZoneCompleteCheckoffs", newChangeId);
                }
                else
                {
                    await _syncState.Set("ZoneCompleteCheckoffs", newChangeId);
                    SyncUpdate?.Invoke(this, new SyncUpdateEventArgs { Data = "ZoneCompleteCheckoff" });
                }
            }
        }
    }

    /// <summary>
    /// Uses the same two-table pull, SyncId mapping by Id and all-rows-applied condition as the
    /// tire checkoff pull, but without catching exceptions.
    /// </summary>
    private async Task PackingCompleteCheckoff_SyncFromServerAsync()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("PackingCompleteCheckoffs"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("PackingCompleteCheckoffs_Pull"), parameters);

        if (data != null && data.Tables.Count == 2 &&
            data.Tables[0].Rows.Count > 0 &&
            data.Tables[1].Rows.Count > 0)
        {
            var serverOrders = data.Tables[0].ToList<PackingCompleteCheckoff>();

            if (serverOrders.Any())
            {
                // Get local data to map SyncIds
                var allLocal = await _dataService.GetLocalTableAsync<PackingCompleteCheckoff>();

                // Apply SyncIds to server data
                foreach (var serverOrder in serverOrders)
                {
                    var localMatch = allLocal.FirstOrDefault(s => s.Id == serverOrder.Id);
                    if (localMatch != null)
                    {
                        serverOrder.SyncId = localMatch.SyncId;
                    }
                }

                var updatesApplied = await _dataService.UpdateLocalAsync(serverOrders, false);
                var newChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");

                // If fewer rows were applied, the stored change id stays put and the next call
                // passes the same id again.
                if (updatesApplied == data.Tables[0].Rows.Count)
                {
                    await _syncState.Set("PackingCompleteCheckoffs", newChangeId);
                }
            }
        }
    }

    /// <summary>
    /// Follows the same two-table pattern for overstock order checkoffs, matching local rows by Id
    /// and advancing only on a full apply.
    /// </summary>
    private async Task BUOverStockOrderCheckoff_SyncFromServerAsync()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("BUOverStockOrderCheckoffs"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("BUOverStockOrderCheckoff_Pull"), parameters);

        if (data != null && data.Tables.Count == 2 &&
            data.Tables[0].Rows.Count > 0 &&
            data.Tables[1].Rows.Count > 0)
        {
            var serverOrders = data.Tables[0].ToList<BUOverStockOrderCheckoff>();

            if (serverOrders.Any())
            {
                // Get local data to map SyncIds
                var allLocal = await _dataService.GetLocalTableAsync<BUOverStockOrderCheckoff>();

                // Apply SyncIds to server data
                foreach (var serverOrder in serverOrders)
                {
                    var localMatch = allLocal.FirstOrDefault(s => s.Id == serverOrder.Id);
                    if (localMatch != null)
                    {
                        serverOrder.SyncId = localMatch.SyncId;
                    }
                }

                var updatesApplied = await _dataService.UpdateLocalAsync(serverOrders, false);
                var newChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");

                // The advance depends on the applied count matching the row count, as in the other
                // checkoff pulls.
                if (updatesApplied == data.Tables[0].Rows.Count)
                {
                    await _syncState.Set("BUOverStockOrderCheckoffs", newChangeId);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the checkoff pulls, the change id here advances regardless of how many rows
    /// UpdateLocalAsync reports.
    /// </summary>
    private async Task PaintStockOrders_SyncFromServerAsync()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("PaintStockOrders"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("PaintStockOrders_Pull"), parameters);

        if (data != null && data.Tables.Count == 2 &&
            data.Tables[0].Rows.Count > 0 &&
            data.Tables[1].Rows.Count > 0)
        {
            // The local table is loaded and SyncIds are mapped before the Any check. Because the
            // guard already requires table 0 to have rows, the check only fails if ToList yields
            // nothing.
            var serverOrders = data.Tables[0].ToList<PaintStockOrder>();

            // Get local data to map SyncIds
            var allLocal = await _dataService.GetLocalTableAsync<PaintStockOrder>();

            // Apply SyncIds to server data
            foreach (var order in serverOrders)
            {
                var localMatch = allLocal.FirstOrDefault(l => l.Id == order.Id);
                if (localMatch != null)
                {
                    order.SyncId = localMatch.SyncId;
                }
            }

            if (serverOrders.Any())
            {
                await _dataService.UpdateLocalAsync(serverOrders, false);

                var newChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");
                // This key is stored even if some rows did not apply, so those changes are not
                // requested again by change id.
                await _syncState.Set("PaintStockOrders", newChangeId);
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as the paint stock order pull, with the unconditional advance. Note
    /// that the method name, the state key PaintOrderCheckoffs and the query name all differ.
    /// </summary>
    private async Task PaintStockCheckoffs_SyncFromServerAsync()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("PaintOrderCheckoffs"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("PaintOrderCheckoffs_Pull"), parameters);

        if (data != null && data.Tables.Count == 2 && 
            data.Tables[0].Rows.Count > 0 && 
            data.Tables[1].Rows.Count > 0)
        {
            var serverOrders = data.Tables[0].ToList<PaintOrderCheckoff>();

            var allLocal = await _dataService.GetLocalTableAsync<PaintOrderCheckoff>();

            foreach (var checkoff in serverOrders)
            {
                var localMatch = allLocal.FirstOrDefault(l => l.Id == checkoff.Id);
                if (localMatch != null)
                {
                    checkoff.SyncId = localMatch.SyncId;
                }
            }

            // Any further local merge of these checkoffs depends on UpdateLocalAsync, whose result
            // is ignored.
            if (serverOrders.Any())
            {
                await _dataService.UpdateLocalAsync(serverOrders, false);

                var newChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");
                await _syncState.Set("PaintOrderCheckoffs", newChangeId);
            }
        }
    }

    /// <summary>
    /// Request pulls use three tables: new rows, changed rows, and the MaxChangeId row. Either
    /// change table may be empty, but not both.
    /// </summary>
    private async Task TowerOrderRequest_SyncFromServer()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("TowerOrderRequests"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("TowerOrderRequests_Pull"), parameters);

        // Table 2 must still hold a row, since its MaxChangeId is read unconditionally inside this
        // block.
        if (data != null && data.Tables.Count == 3
            && (data.Tables[0].Rows.Count > 0 || data.Tables[1].Rows.Count > 0)
            && data.Tables[2].Rows.Count > 0)
        {
            var inserts = data.Tables[0].ToList<TowerOrderRequest>();
            var updates = data.Tables[1].ToList<TowerOrderRequest>();
            int result = 0;
            var newChangeId = data.Tables[2].Rows[0].Field<int>("MaxChangeId");

            if (inserts.Any())
            {
                foreach (var insert in inserts)
                {
                    // Inserted rows are marked as server-originated before insertion, and no
                    // SyncId mapping is done for them.
                    insert.SyncSource = "Server";
                }

                result += await _dataService.InsertLocalAsync(inserts);
            }

            if (updates.Any())
            {
                var allrequests = await _dataService.GetLocalTableAsync<TowerOrderRequest>();

                foreach (var update in updates)
                {
                    // Requests are matched on ReqId rather than Id, as in the overstock request
                    // pull.
                    var localMatch = allrequests.FirstOrDefault(r => r.ReqId == update.ReqId);
                    if (localMatch != null)
                    {
                        update.SyncId = localMatch.SyncId;
                    }
                }

                result += await _dataService.UpdateLocalAsync(updates, false);
            }

            // The change id advances once either change table was present, whatever counts the
            // insert and update calls return.
            await _syncState.Set("TowerOrderRequests", newChangeId);
        }
    }

    /// <summary>
    /// Works like the tower request pull, and also notifies the user. New requests raise
    /// SyncUpdate, and requests fulfilled for the current user play a chime and show a toast.
    /// </summary>
    private async Task OverstockRequest_SyncFromServer()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("OverstockRequests"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("OverstockRequests_Pull"), parameters);

        if (data != null && data.Tables.Count == 3
            && (data.Tables[0].Rows.Count > 0 || data.Tables[1].Rows.Count > 0)
            && data.Tables[2].Rows.Count > 0)
        {
            // The local table is loaded up front, before inserts. It is used only to map SyncIds
            // for updates, so it does not contain the rows inserted just below.
            var allrequests = await _dataService.GetLocalTableAsync<OverstockRequest>();
            var inserts = data.Tables[0].ToList<OverstockRequest>();
            var updates = data.Tables[1].ToList<OverstockRequest>();
            int result = 0;
            var newChangeId = data.Tables[2].Rows[0].Field<int>("MaxChangeId");

            if (inserts.Any())
            {
                foreach (var insert in inserts)
                {
                    insert.SyncSource = "Server";
                }

                result += await _dataService.InsertLocalAsync(inserts);
                
                var args = new SyncUpdateEventArgs { Data = "OverstockRequest" };

                // The event is posted to the main thread, so handlers can touch UI. It may run
                // after this method has already returned.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SyncUpdate?.Invoke(this, args);
                }); 
            }

            if (updates.Any())
            {
                foreach (var update in updates)
                {
                    var localMatch = allrequests.FirstOrDefault(r => r.ReqId == update.ReqId);
                    if (localMatch != null)
                    {
                        update.SyncId = localMatch.SyncId;
                    }
                }

                result += await _dataService.UpdateLocalAsync(updates, false);
                
                // The current user name comes from the User preference, with an empty string when
                // it is unset.
                var me = Preferences.Get("User", string.Empty);

                // The notification fires at most once per pull, however many of this user's
                // requests became fulfilled. It fires for any updated row marked fulfilled, even
                // one that was already fulfilled locally.
                if (updates.Where(u => u.Employee == me && u.IsFulfilled).ToList().Any())
                {
                    // The audio and toast calls are queued on the main thread and are not awaited
                    // by this method. Their failures do not reach this method's caller.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await _audioManager.PlayChimeAsync();
                        var toast = Toast.Make("Overstock Request has been fulfilled.", ToastDuration.Long, 14);
                        await toast.Show();
                    });                    
                }
            }

            await _syncState.Set("OverstockRequests", newChangeId);
        }
    }

    /// <summary>
    /// Uses four tables: inserts, updates, deletes and MaxChangeId. Any one of the three change
    /// tables being non-empty is enough to proceed.
    /// </summary>
    private async Task TowerOverstock_SyncFromServer()
    {
        var parameters = new[]
        {
            new Microsoft.Data.SqlClient.SqlParameter("@userId", DeviceManager.DeviceName),
            new Microsoft.Data.SqlClient.SqlParameter("@changeId", _syncState.Get("TowerOverstock"))
        };

        var data = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("TowerOverstock_Pull"), parameters);

        if (data != null && data.Tables.Count == 4 && 
            (data.Tables[0].Rows.Count > 0 || data.Tables[1].Rows.Count > 0 || data.Tables[2].Rows.Count > 0) && 
            data.Tables[3].Rows.Count > 0)
        {
            var inserts = data.Tables[0].ToList<TowerOverstock>();
            var updates = data.Tables[1].ToList<TowerOverstock>();
            // Delete rows are read only for their Id, as ServerSyncDto rather than full
            // TowerOverstock rows.
            var deletes = data.Tables[2].ToList<ServerSyncDto>();
            int result = 0;
            var newChangeId = data.Tables[3].Rows[0].Field<int>("MaxChangeId");            

            if (inserts.Any())
            {
                foreach (var insert in inserts)
                {
                    insert.SyncSource = "Server";
                }

                result += await _dataService.InsertLocalAsync(inserts);
            }

            // Update rows are matched to local rows by Id to carry over SyncIds.
            if (updates.Any())
            {
                // Get local data to map SyncIds
                var allLocalStock = await _dataService.GetLocalTableAsync<TowerOverstock>();

                // Apply SyncIds to server data
                foreach (var stock in updates)
                {
                    var localMatch = allLocalStock.FirstOrDefault(s => s.Id == stock.Id);
                    if (localMatch != null)
                    {
                        stock.SyncId = localMatch.SyncId;
                    }
                }

                result += await _dataService.UpdateLocalAsync(updates, false);
            }

            if (deletes.Any())
            {
                // The local table is reloaded here, after the inserts and updates above, so
                // removals see the current state.
                var allstock = await _dataService.GetLocalTableAsync<TowerOverstock>();
                
                foreach (var order in deletes)
                {
                    // A delete whose Id is not found locally is skipped silently.
                    var stock = allstock.FirstOrDefault(s => s.Id == order.Id);
                    
                    if (stock != null)
                    {
                        result += await _dataService.RemoveLocalAsync(stock);
                    }
                }
            }

            // The change id advances even if some inserts, updates or removals did not apply.
            await _syncState.Set("TowerOverstock", newChangeId);
        }
    }
}
