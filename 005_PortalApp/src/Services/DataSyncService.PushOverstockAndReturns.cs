using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Data;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace PortalApp.Services;

public partial class DataSyncService : IDataSyncService, IDisposable
{
    /// <summary>
    /// Pushes queued tower overstock changes to the server. Only updates are sent, as one
    /// table-valued batch.
    /// </summary>
    private async Task TowerOverstock_SyncToServerAsync(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        // Queue SyncIds are strings, so each record's SyncId is converted with ToString before
        // matching. Only records still marked dirty are loaded.
        var dirty = await _dataService.GetLocalTableAsync<TowerOverstock>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

        // With nothing dirty, the queue entries are dropped without any server call. This sits
        // outside the try, so a failure here reaches the caller.
        if (!dirty.Any()) { await _dataService.RemoveLocalAsync(items); return; }

        try
        {
            // SCENARIO B: Local Updates
            // We ignore "I" (Inserts) entirely. We only care about "U" (Updates).
            // Because "I" IDs are temporary (Negative), they cannot exist on the server yet.
            // Any local edits to those records are "hoisted" into the initial Insert's check-in.
            var updates = items.Where(i => i.Operation == "U").ToList();

            if (updates.Any())
            {
                var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                // Only dirty records that have a "U" entry are sent. Records with only "I" entries
                // are left dirty.
                var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                var parameters = new[]
                {
                    new SqlParameter("@overstock", dirtyUpdates.ToDataTable()),
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                };

                var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
                    "app_updateTowerOverstock", parameters
                );
                if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                foreach (var item in dirtyUpdates)
                {
                    // Cleared only after the server call succeeds, so a failed call leaves the
                    // records dirty.
                    item.IsDirty = false;
                }
                await _dataService.UpdateLocalAsync(dirtyUpdates, false);
            }

            // Only reached when every server call above has returned. Any exception skips it, so
            // the whole batch stays queued for the next sync.
            await _dataService.RemoveLocalAsync(items);
        }
        catch (Exception)
        {
            //leave the records in the queue and retry...
        }
    }

    /// <summary>
    /// Sends queued defect item inserts, then updates, each as one batch. Inserted records take
    /// their server Id from the procedure's result.
    /// </summary>
    private async Task CoreDefectItem_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<CoreDefectItem>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

        if (!dirty.Any()) { await _dataService.RemoveLocalAsync(items); return; }

        try
        {
            var inserts = items.Where(i => i.Operation == "I").ToList();
            var updates = items.Where(i => i.Operation == "U").ToList();

            if (inserts.Any())
            {
                var insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();
                var dirtyInserts = dirty.Where(d => insertIds.Contains(d.SyncId.ToString())).ToList();

                var parameters = new[]
                {
                    new SqlParameter("@items", dirtyInserts.ToDataTable())
                    {
                        // A table-valued parameter needs Structured plus the server type name. The
                        // DataTable columns from ToDataTable must line up with that type's
                        // columns.
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.coreDefectItem_Tvp" // matches your SQL TVP
                    },
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                };

                var toUpdate = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
                    "app_insertCoreDefectItems", parameters
                );

                // If the procedure returns no rows, every record keeps its local Id and stays
                // dirty.
                if (toUpdate.Any())
                {
                    foreach (var item in dirtyInserts)
                    {
                        // Server rows are matched by SyncId string. A record with no match keeps
                        // its Id and stays dirty. If a SyncId is returned twice, the first row
                        // wins.
                        var main = toUpdate.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());
                        if (main != null)
                        {
                            item.Id = main.Id;
                            item.IsDirty = false;
                        }
                    }
                    await _dataService.UpdateLocalAsync(dirtyInserts, true);
                }
                // Records still dirty keep their queue entries for the next sync.
                if (dirtyInserts.Any(d => d.IsDirty)) return;
            }

            // Inserts run first. A record queued as both "I" and "U" appears in both lists as the
            // same object, so this update sends the Id the insert just copied in from the server.
            if (updates.Any())
            {
                var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                var dirtyInserts = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                var parameters = new[]
                {
                    new SqlParameter("@items", dirtyInserts.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.coreDefectItem_Tvp" // matches your SQL TVP
                    },
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                };

                var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
                    "app_updateCoreDefectItems", parameters
                );
                if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                // IsDirty is cleared only after the procedure returns rows. With none, or if it
                // throws, the records stay dirty along with their queue entries.
                foreach (var item in dirtyInserts) { item.IsDirty = false; }
                await _dataService.UpdateLocalAsync(dirtyInserts, false);
            }

            await _dataService.RemoveLocalAsync(items);
        }
        catch (Exception)
        {
            //leave the records in the queue and retry...
        }
    }

    /// <summary>
    /// Pushes queued defect skid changes. Only updates are sent, as one table-valued batch.
    /// </summary>
    private async Task CoreDefectSkid_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<CoreDefectSkid>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

        if (!dirty.Any()) { await _dataService.RemoveLocalAsync(items); return; }

        try
        {
            // SCENARIO B: Local Updates
            // We ignore "I" (Inserts) entirely. We only care about "U" (Updates).
            // Because "I" IDs are temporary (Negative), they cannot exist on the server yet.
            // Any local edits to those records are "hoisted" into the initial Insert's check-in.

            var updates = items.Where(i => i.Operation == "U").ToList();

            if (updates.Any())
            {
                var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                var parameters = new[]
                {
                    new SqlParameter("@skids", dirtyUpdates.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.coreDefectSkid_Tvp" // matches your SQL TVP
                    },
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                };

                var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
                    "app_updateCoreDefectSkids", parameters
                );
                if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                foreach (var item in dirtyUpdates) { item.IsDirty = false; }
                await _dataService.UpdateLocalAsync(dirtyUpdates, false);
            }

            await _dataService.RemoveLocalAsync(items);
        }
        catch (Exception)
        {
            //leave the records in the queue and retry...
        }
    }

    /// <summary>
    /// Sends queued return-skid putaway inserts, then updates, each as one batch. Inserted records
    /// take their server Id from the procedure's result.
    /// </summary>
    private async Task ReturnSkidPutaway_SyncToServer(List<SyncQueue> items)
    {
        var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
        var dirty = await _dataService.GetLocalTableAsync<ReturnSkidPutaway>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

        if (!dirty.Any()) { await _dataService.RemoveLocalAsync(items); return; }

        try
        {
            var inserts = items.Where(i => i.Operation == "I").ToList();
            var updates = items.Where(i => i.Operation == "U").ToList();

            if (inserts.Any())
            {
                var insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();
                var dirtyInserts = dirty.Where(d => insertIds.Contains(d.SyncId.ToString())).ToList();

                var parameters = new[]
                {
                    new SqlParameter("@skids", dirtyInserts.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.returnSkidPutaway_Tvp" // matches your SQL TVP
                    },
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                };

                var toUpdate = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
                    "app_insertReturnSkidPutaways", parameters
                );

                if (toUpdate.Any())
                {
                    foreach (var item in dirtyInserts)
                    {
                        var main = toUpdate.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());
                        if (main != null)
                        {
                            // The server Id goes into ReturnId here, not Id.
                            item.ReturnId = main.Id;
                            item.IsDirty = false;
                        }
                    }
                    await _dataService.UpdateLocalAsync(dirtyInserts, true);
                }
                // Records still dirty keep their queue entries for the next sync.
                if (dirtyInserts.Any(d => d.IsDirty)) return;
            }

            if (updates.Any())
            {
                var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                var dirtyInserts = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                var parameters = new[]
                {
                    new SqlParameter("@skids", dirtyInserts.ToDataTable())
                    {
                        SqlDbType = System.Data.SqlDbType.Structured,
                        TypeName = "dbo.returnSkidPutaway_Tvp" // matches your SQL TVP
                    },
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                };

                var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
                    "app_updateReturnSkidPutaways", parameters
                );
                if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                foreach (var item in dirtyInserts) { item.IsDirty = false; }
                await _dataService.UpdateLocalAsync(dirtyInserts, false);
            }

            await _dataService.RemoveLocalAsync(items);
        }
        catch (Exception)
        {
            //leave the records in the queue and retry...
        }
    }
}
