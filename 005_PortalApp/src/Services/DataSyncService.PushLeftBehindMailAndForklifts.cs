using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PortalApp.Services
{
    public partial class DataSyncService : IDataSyncService, IDisposable
    {
        private async Task TwLeftBehind_SyncToServer(List<SyncQueue> items)
        {
            // Queue SyncIds are strings while record SyncIds are converted with ToString, so both
            // sides must format the same way for a match. Distinct lets a record queued more than
            // once be sent only once.
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            var dirty = await _dataService.GetLocalTableAsync<TWLeftBehind>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            // With no dirty match, the queue entries point at records already clean or gone, so
            // they are dropped without calling the server.
            if (dirty.Any())
            {
                try
                {
                    // Only "U" entries lead to a server call for this table. Entries with any
                    // other operation are still removed with the rest at the end.
                    var updates = items.Where(i => i.Operation == "U").ToList();
                    if (updates.Any())
                    {
                        var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                        var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();
                        // The device name, not a person, is passed as @userId.
                        var user = DeviceManager.DeviceName;
                        // The DataTable columns must line up with the server table type named in
                        // TypeName, because SqlClient maps structured parameters by column
                        // position.
                        var parameters = new[] {
                        new SqlParameter("@shipments", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.twLeftBehind_Tvp" }
                        ,new SqlParameter("@userId", user)
                    };
                        // Success is judged by the rows the call returns. With none, or if it throws,
                        // the clean-marking and queue removal below are skipped.
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateTwLeftBehind", parameters);
                        if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued
                        foreach (var item in dirtyUpdates)
                            item.IsDirty = false;  //Mark the item as clean
                        await _dataService.UpdateLocalAsync(dirtyUpdates, false);   //Update all records that are part of the update
                    }
                    await _dataService.RemoveLocalAsync(items);    //Remove all processed sync items on success
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);    //No item to update, just remove it
            }
        }
       
        private async Task SoldemexLeftBehind_SyncToServer(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            var dirty = await _dataService.GetLocalTableAsync<NapaLeftBehind>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var updates = items.Where(i => i.Operation == "U").ToList();
                    if (updates.Any())
                    {
                        var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                        var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();
                        var user = DeviceManager.DeviceName;
                        var parameters = new[] {
                        new SqlParameter("@shipments", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.soldemexLeftBehind_Tvp" }
                        ,new SqlParameter("@userId", user)
                    };
                        // As with the other left-behind table, success is judged by the rows the
                        // call returns.
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateSoldemexLeftBehind", parameters);
                        if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued
                        foreach (var item in dirtyUpdates)
                            item.IsDirty = false;  //Mark the item as clean
                        await _dataService.UpdateLocalAsync(dirtyUpdates, false);   //Update all records that are part of the update
                    }
                    await _dataService.RemoveLocalAsync(items);    //Remove all processed sync items on success
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);    //No item to update, just remove it
            }
        }

        private async Task ExpressProductivity_SyncToServer(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            var dirty = await _dataService.GetLocalTableAsync<ExpressProductivity>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    // A record with both an "I" and a "U" entry appears in both lists.
                    var inserts = items.Where(i => i.Operation == "I").ToList();
                    var updates = items.Where(i => i.Operation == "U").ToList();
                    if (inserts.Any())
                    {
                        var insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();
                        var user = DeviceManager.DeviceName;
                        var dirtyInserts = dirty.Where(d => insertIds.Contains(d.SyncId.ToString())).ToList();
                        var parameters = new[] {
                        new SqlParameter("@productivity", dirtyInserts.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.expressProductivity_Tvp" }
                        ,new SqlParameter("@userId", user)
                         };
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertExpressProductivity", parameters);
                        // An empty response leaves every inserted record untouched and dirty.
                        if (resp.Any())
                        {
                            foreach (var item in dirtyInserts)
                            {
                                // Server rows are matched to local records by SyncId string, not
                                // by position. A record missing from the response keeps its local
                                // Id and stays dirty.
                                var _resp = resp.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());
                                if (_resp != null)
                                {
                                    // The local Id is replaced by the server Id, so later updates
                                    // refer to the server row.
                                    item.Id = _resp.Id;    //server id
                                    item.IsDirty = false;  //Mark the item as clean
                                }
                            }
                            await _dataService.UpdateLocalAsync(dirtyInserts, true);   //Update all records that are part of the insert
                        }
                        if (dirtyInserts.Any(d => d.IsDirty)) return;    //Records the server did not take keep their entries for the next sync
                    }
                    // This runs after the insert so that a record inserted above carries its new
                    // server Id here. It stays in the in-memory dirty list even after being marked
                    // clean, so it is sent again.
                    if (updates.Any())
                    {
                        var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                        var user = DeviceManager.DeviceName;
                        var dirtyInserts = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();
                        var parameters = new[] {
                        new SqlParameter("@productivity", dirtyInserts.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.expressProductivity_Tvp" }
                        ,new SqlParameter("@userId", user)
                    };
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateExpressProductivity", parameters);
                        if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued
                        foreach (var item in dirtyInserts) 
                            item.IsDirty = false;  //Mark the item as clean
                        await _dataService.UpdateLocalAsync(dirtyInserts, false);   //Update all records that are part of the update
                    }
                    await _dataService.RemoveLocalAsync(items);    //Remove all processed sync items on success
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);    //No item to update, just remove it
            }
        }

        private async Task MailPouch_SyncToServer(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            var dirty = await _dataService.GetLocalTableAsync<MailPouch>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var inserts = items.Where(i => i.Operation == "I").ToList();
                    var updates = items.Where(i => i.Operation == "U").ToList();
                    if (inserts.Any())
                    {
                        var insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();
                        var user = DeviceManager.DeviceName;
                        var dirtyInserts = dirty.Where(d => insertIds.Contains(d.SyncId.ToString())).ToList();
                        var parameters = new[] {
                        new SqlParameter("@pouch", dirtyInserts.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.mailPouch_Tvp" }
                        ,new SqlParameter("@userId", user)
                        };
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertMailPouch", parameters);
                        // Example: 3 pouches sent need 3 rows back. On any other count, nothing is
                        // marked clean here and the insert entries are not removed at this point.
                        if (resp.Any() && resp.Count == dirtyInserts.Count)  //Make sure response count matches the records sent
                        {
                            foreach (var item in dirtyInserts)
                            {
                                var _resp = resp.FirstOrDefault(r => r.SyncId == item.SyncId.ToString());
                                if (_resp != null)
                                {
                                    item.Id = _resp.Id;    //server id
                                    item.IsDirty = false;  //Mark the item as clean
                                }
                            }
                            await _dataService.UpdateLocalAsync(dirtyInserts, true);   //Update all records that are part of the insert
                            await _dataService.RemoveLocalAsync(inserts);    //Remove all processed sync items on success
                        }
                    }
                    if (updates.Any())
                    {
                        var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                        var user = DeviceManager.DeviceName;
                        var dirtyInserts = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();
                        var parameters = new[] {
                        new SqlParameter("@pouch", dirtyInserts.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.mailPouch_Tvp" }
                        ,new SqlParameter("@userId", user)
                    };
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateMailPouch", parameters);
                        // An update response must also return one row per record sent. On a
                        // mismatch, the records stay dirty.
                        if (resp.Count == dirtyInserts.Count)  //Make sure response count matches the records sent
                        {
                            foreach (var item in dirtyInserts)
                                item.IsDirty = false;  //Mark the item as clean
                            await _dataService.UpdateLocalAsync(dirtyInserts, false);   //Update all records that are part of the update
                            await _dataService.RemoveLocalAsync(updates);    //Remove all processed sync items on success
                        }
                    }
                    await _dataService.RemoveLocalAsync(items.Except(inserts).Except(updates).ToList());    //Remove remaining sync items that have no server call
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);    //No item to update, just remove it
            }
        }
       
        private async Task ForkliftInspection_SyncToServer(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            var dirty = await _dataService.GetLocalTableAsync<ForkliftInspection>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var updates = items.Where(i => i.Operation == "U").ToList();
                    if (updates.Any())
                    {
                        var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
                        var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();
                        var user = DeviceManager.DeviceName;
                        // Unlike the other tables, this procedure is given only the inspection
                        // table and no @userId.
                        var parameters = new[] {
                        new SqlParameter("@inspection", dirtyUpdates.ToDataTable()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.forkliftInspection_Tvp" }
                    };
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateForkliftInspection", parameters);
                        // Example: 2 inspections sent need 2 rows back before they are marked
                        // clean and their "U" entries removed.
                        if (resp.Count == dirtyUpdates.Count)  //Make sure response count matches the records sent
                        {
                            foreach (var item in dirtyUpdates)
                                item.IsDirty = false;  //Mark the item as clean                        
                            await _dataService.UpdateLocalAsync(dirtyUpdates, false);   //Update all records that are part of the update
                            await _dataService.RemoveLocalAsync(updates);    //Remove all processed sync items on success
                        }
                    }
                    await _dataService.RemoveLocalAsync(items.Except(updates).ToList());    //Remove remaining sync items that have no server call
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);    //No item to update, just remove it
            }
        }       
    }
}
