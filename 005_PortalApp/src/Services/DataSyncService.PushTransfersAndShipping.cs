/*
 * Pushes locally queued changes for six record types to SQL Server through stored procedures, then
 * clears the local dirty flags and the queue entries. Each method takes a batch of queue entries
 * and loads the matching local rows that are still dirty; if none are left, it deletes the entries
 * without any server call. Otherwise the dirty rows go to the server in one call, as a structured
 * table-valued parameter together with the device name. A non-empty result counts as success: the
 * rows are then marked clean, written back locally and the entries removed. An empty result, or an
 * exception caught by the empty catch, leaves the rows dirty and the entries queued for a later
 * pass.
 */
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services;

public partial class DataSyncService : IDataSyncService, IDisposable
{
    /// <summary>
    /// Pushes queued InternalTransfer changes. "I" entries go to the insert procedure, and "U"
    /// entries go to the update procedure. The queue batch is cleared only when both calls finish
    /// and the update is answered.
    /// </summary>
    private async Task InternalTransfer_SyncToServer(List<SyncQueue> items)
    {
        // Queue entries hold SyncId as a string and local rows hold a typed one, hence the
        // ToString in the filter. Distinct collapses several entries for the same row, so that row
        // is sent once and all of its entries are cleared together.
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        // Only rows still flagged dirty come back. A row that an earlier pass already pushed drops
        // out here, even if its queue entry survived that pass.
        var dirty = await _dataService.GetLocalTableAsync<InternalTransfer>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
        if (dirty.Any())
        {
            try
            {
                // Entries with any other operation code fall into neither list. They are sent
                // nowhere, but they are removed with the batch at the end.
                var inserts = items.Where(i => i.Operation == "I").ToList();
                var updates = items.Where(i => i.Operation == "U").ToList();

                var unsentInsertIds = new List<string>();
                if (inserts.Any())
                {
                    var insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();
                    var dirtyInserts = dirty.Where(d => insertIds.Contains(d.SyncId.ToString())).ToList();

                    // The device name is what the procedures receive as @userId.
                    var userId = DeviceManager.DeviceName;
                    var parameters = new SqlParameter[]
                    {
                        new("@transfers", dirtyInserts.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.internalTransfer_Tvp" },
                        new("@userId", userId)
                    };

                    // All insert rows go in one call as the named table type, so the columns that
                    // ToDataTable builds have to line up with that server type.
                    var responses = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertInternalTransfer", parameters);

                    if (responses.Any())
                    {
                        // Results are matched to rows by SyncId. Example: inserts A and B, and the
                        // server answers only for A. A takes the server's Id and is marked clean,
                        // while B stays dirty and its entry is kept.
                        foreach (var item in dirtyInserts)
                        {
                            var response = responses.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());
                            if (response != null)
                            {
                                item.Id = response.Id;
                                item.IsDirty = false;
                            }
                        }

                        // Every row of dirtyInserts is written back, including unmatched rows that
                        // are still dirty. This call passes true as the second argument, and the
                        // update steps pass false.
                        await _dataService.UpdateLocalAsync(dirtyInserts, true);
                    }

                    // With an empty response no row was marked clean, so every insert entry is
                    // kept for the next pass.
                    unsentInsertIds = dirtyInserts.Where(d => d.IsDirty).Select(d => d.SyncId.ToString()).ToList();
                }

                if (updates.Any())
                {
                    var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                    var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                    var userId = DeviceManager.DeviceName;
                    var parameters = new SqlParameter[]
                    {
                        new("@transfers", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.internalTransfer_Tvp" },
                        new("@userId", userId)
                    };

                    // Rows count as synced once the call returns rows. With none, or if it
                    // throws, they stay dirty and queued.
                    var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateInternalTransfers", parameters);
                    // This return also skips the removal at the end, so this batch's insert
                    // entries stay queued even if their rows were inserted. On a later pass those
                    // clean rows are not loaded, and once no queued row is dirty the entries are
                    // dropped as dead.
                    if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    // Any non-empty result marks every row that was sent as clean. Unlike inserts,
                    // update results are not matched row by row.
                    foreach (var item in dirtyUpdates)
                        item.IsDirty = false;

                    await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                }

                // This runs only after every server call above has returned. If any step throws,
                // the whole batch of queue entries is left in place. Insert entries whose rows got
                // no server result are kept so they are sent again.
                await _dataService.RemoveLocalAsync(items.Where(i => !(i.Operation == "I" && unsentInsertIds.Contains(i.SyncId))).ToList()); // cleanup
            }
            catch (Exception)
            {
            }
        }
        else
        {
            // No queued SyncId matches a dirty local row, so there is nothing to send. The entries
            // are deleted, and the method makes no server call.
            await _dataService.RemoveLocalAsync(items); // cleanup dead entries
            return;
        }
    }

    /// <summary>
    /// Pushes queued ShippingRecord changes, and acts only on "U" entries. If dirty rows exist but
    /// the batch has no "U" entry, nothing is sent, yet every entry is still removed below.
    /// </summary>
    private async Task ShippingRecord_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<ShippingRecord>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
        if (dirty.Any())
        {
            try
            {
                var updates = items.Where(i => i.Operation == "U").ToList();
                if (updates.Any())
                {
                    var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                    // Dirty rows whose SyncId appears only under another operation code are not
                    // part of this call.
                    var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                    var userId = DeviceManager.DeviceName;
                    // The rows travel as @records of the shippingRecord table type, with the
                    // device name as @userId.
                    var parameters = new SqlParameter[]
                    {
                        new("@records", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.shippingRecord_Tvp" },
                        new("@userId", userId)
                    };

                    // Success means that the call returned rows.
                    var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateShippingRecord", parameters);
                    // The early return skips the removal below, so the whole batch stays queued
                    // for the next pass.
                    if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirtyUpdates)
                        item.IsDirty = false;

                    // Rows are written back with IsDirty false, so a later pass does not load them
                    // again.
                    await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                }

                // This is reached only after a non-empty result, or when the batch had no "U"
                // entries. Entries of every operation are removed.
                await _dataService.RemoveLocalAsync(items); // cleanup
            }
            catch (Exception)
            {
            }
        }
        else
        {
            // No dirty row matches the batch, so the entries are removed without calling the
            // server.
            await _dataService.RemoveLocalAsync(items); // cleanup dead entries
            return;
        }
    }

    private async Task ShippingPlackard_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<ShippingPlackard>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
        if (dirty.Any())
        {
            try
            {
                var updates = items.Where(i => i.Operation == "U").ToList();
                if (updates.Any())
                {
                    var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                    var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                    var userId = DeviceManager.DeviceName;
                    var parameters = new SqlParameter[]
                    {
                        new("@plackards", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.shippingPlackard_Tvp" },
                        new("@userId", userId)
                    };

                    // Rows are marked clean once the call returns rows.
                    var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateShippingPlackard", parameters);
                    // An empty answer returns before any flag or entry changes, so the rows are
                    // retried on a later pass.
                    if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirtyUpdates)
                        item.IsDirty = false;

                    await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                }

                // Removal runs only after the update has been answered or skipped. An exception
                // jumps past it to the empty catch, which leaves the entries queued.
                await _dataService.RemoveLocalAsync(items); // cleanup
            }
            catch (Exception)
            {
            }
        }
        else
        {
            await _dataService.RemoveLocalAsync(items); // cleanup dead entries
            return;
        }
    }

    private async Task ExpressLeftBehind_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<ExpressLeftBehind>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
        if (dirty.Any())
        {
            try
            {
                var updates = items.Where(i => i.Operation == "U").ToList();
                if (updates.Any())
                {
                    var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                    var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                    var userId = DeviceManager.DeviceName;
                    var parameters = new SqlParameter[]
                    {
                        new("@shipments", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.expressLeftBehind_Tvp" },
                        new("@userId", userId)
                    };

                    // Rows are marked clean once the call returns rows.
                    var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateExpressLeftBehind", parameters);
                    // Returning here keeps the rows dirty and their entries queued.
                    if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirtyUpdates)
                        item.IsDirty = false;

                    await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                }

                // Entries whose operation is not "U" are removed too, without being sent.
                await _dataService.RemoveLocalAsync(items); // cleanup
            }
            catch (Exception)
            {
            }
        }
        else
        {
            await _dataService.RemoveLocalAsync(items); // cleanup dead entries
            return;
        }
    }

    private async Task StockLeftBehind_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<StockLeftBehind>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
        if (dirty.Any())
        {
            try
            {
                var updates = items.Where(i => i.Operation == "U").ToList();
                if (updates.Any())
                {
                    var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                    var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                    var userId = DeviceManager.DeviceName;
                    var parameters = new SqlParameter[]
                    {
                        new("@shipments", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.stockLeftBehind_Tvp" },
                        new("@userId", userId)
                    };

                    // Rows are marked clean once the call returns rows.
                    var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateStockLeftBehind", parameters);
                    // With an empty answer nothing is marked clean, and the batch stays queued.
                    if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirtyUpdates)
                        item.IsDirty = false;

                    await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                }

                // Clearing the queue after the local write means that a failure in that write
                // leaves the entries in place for another try.
                await _dataService.RemoveLocalAsync(items); // cleanup
            }
            catch (Exception)
            {
            }
        }
        else
        {
            await _dataService.RemoveLocalAsync(items); // cleanup dead entries
            return;
        }
    }

    private async Task TiresLeftBehind_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<TiresLeftBehind>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
        if (dirty.Any())
        {
            try
            {
                var updates = items.Where(i => i.Operation == "U").ToList();
                if (updates.Any())
                {
                    var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                    var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                    var userId = DeviceManager.DeviceName;
                    var parameters = new SqlParameter[]
                    {
                        new("@shipments", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.tiresLeftBehind_Tvp" },
                        new("@userId", userId)
                    };

                    // Rows are marked clean once the call returns rows.
                    var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateTiresLeftBehind", parameters);
                    // An empty answer returns before any local change, so the next pass sends the
                    // same rows again.
                    if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirtyUpdates)
                        item.IsDirty = false;

                    // The flags are cleared on the loaded objects before the write, which is what
                    // stops these rows from being loaded again.
                    await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                }

                await _dataService.RemoveLocalAsync(items); // cleanup
            }
            catch (Exception)
            {
            }
        }
        else
        {
            // Nothing queued is still dirty locally, so the entries are dead and are dropped
            // without a server call.
            await _dataService.RemoveLocalAsync(items); // cleanup dead entries
            return;
        }
    }
}
