/*
 * Pushes batches of queued local changes to the server, with one private method per record type
 * and each following the same path. A method turns its batch of SyncQueue entries into a distinct
 * list of sync ids, loads the matching local records still flagged dirty, and sends them to a
 * stored procedure through SqlDataProvider as one table-valued parameter, with the device name as
 * @userId. Once the procedure returns at least one row, the records' dirty flags are cleared and
 * saved back through _dataService, and then the batch's queue entries are removed. A batch with no
 * dirty records is removed without calling the server. An exception inside the try ends the method
 * silently, so entries not yet removed stay queued for a later pass.
 */
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Extensions;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace PortalApp.Services
{
    public partial class DataSyncService : IDataSyncService, IDisposable
    {
        /// <summary>
        /// Pushes the dirty TireStockOrderCheckoff records named by the batch to
        /// app_updateTireStockOrderCheckoff. For example, entries with sync ids "a", "a" and "b"
        /// give the id list ["a", "b"]. If only record "a" is still dirty, one row is sent, and
        /// once the server answers, all three entries are removed.
        /// </summary>
        private async Task TireStockOrderCheckoff_SyncToServerAsync(List<SyncQueue> items)
        {
            // Distinct collapses several queue entries for the same record into one id, so each
            // record is looked up and sent once.
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

            // Each record's SyncId is turned into a string to compare with the queue's ids.
            // Records already clean are left out even when they are queued.
            var dirty = await _dataService.GetLocalTableAsync<TireStockOrderCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    // The device name fills @userId for every row sent in this call.
                    var userId = DeviceManager.DeviceName;

                    var parms = new SqlParameter[]
                    {
                new SqlParameter("@orders", dirty.ToDataTable())
                {
                    // Structured plus TypeName sends the DataTable as a table-valued parameter, so
                    // the columns produced by ToDataTable must line up with the server type
                    // dbo.tireStockOrderCheckoff_Tvp.
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.tireStockOrderCheckoff_Tvp"
                },
                new SqlParameter("@userId", userId)
                    };

                    // Only whether any row comes back is checked; the contents of the returned
                    // rows are not read.
                    var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<TireStockOrderCheckoff>("app_updateTireStockOrderCheckoff", parms);
                    if (!result.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    // Flags are cleared only after the procedure returns rows, so a server
                    // failure leaves the rows dirty.
                    foreach (var item in dirty)
                    {
                        item.IsDirty = false;
                    }

                    // Saves the cleared flags locally before the queue entries go. If this save
                    // throws, the entries stay queued and the still-dirty local records are sent
                    // again on the next pass.
                    var recordsProcessed = await _dataService.UpdateLocalAsync(dirty, shouldAddToQueue: false);

                    var outcome = $"Process TireStockOrderCheckoff = {recordsProcessed}/{dirty.Count}";

                    // Removes every entry in the batch, including entries whose records were not
                    // dirty and so were not sent.
                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // No dirty record matches the batch, so nothing is sent and the entries are
                // dropped. This also covers an empty batch, which gives an empty id list.
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Same push as the TireStockOrderCheckoff method, here for ZoneCompleteCheckoff records
        /// through app_updateZoneCompleteCheckoff and the dbo.zoneCompleteCheckoff_Tvp type.
        /// </summary>
        private async Task ZoneCompleteCheckoff_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

            var dirty = await _dataService.GetLocalTableAsync<ZoneCompleteCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var userId = DeviceManager.DeviceName;

                    var parms = new SqlParameter[]
                    {
                new SqlParameter("@orders", dirty.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.zoneCompleteCheckoff_Tvp"
                },
                new SqlParameter("@userId", userId)
                    };

                    var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ZoneCompleteCheckoff>("app_updateZoneCompleteCheckoff", parms);
                    if (!result.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    // The flags are only changed in memory here; they reach the local table
                    // through the save below.
                    foreach (var item in dirty)
                    {
                        item.IsDirty = false;
                    }

                    var recordsProcessed = await _dataService.UpdateLocalAsync(dirty, shouldAddToQueue: false);

                    var outcome = $"Process ZoneCompleteCheckoff = {recordsProcessed}/{dirty.Count}";

                    // Entries are removed last, so an exception in any earlier step leaves the
                    // whole batch queued.
                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);
            }
        }

        private async Task TireOrderCompleteCheckoff_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

            var dirty = await _dataService.GetLocalTableAsync<TireOrderCompleteCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var userId = DeviceManager.DeviceName;

                    var parms = new SqlParameter[]
                    {
                new SqlParameter("@order", dirty.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.tireOrderCompleteCheckoff_Tvp"
                },
                new SqlParameter("@userId", userId)
                    };

                    // As in the other checkoff pushes, only a non-empty answer lets the flags be
                    // cleared and the entries removed.
                    var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<TireOrderCompleteCheckoff>("app_updateTireOrderCompleteCheckoff", parms);
                    if (!result.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirty)
                    {
                        item.IsDirty = false;
                    }

                    var recordsProcessed = await _dataService.UpdateLocalAsync(dirty, shouldAddToQueue: false);

                    var outcome = $"Process TireOrderCompleteCheckoff = {recordsProcessed}/{dirty.Count}";

                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Same push for PackingCompleteCheckoff records through app_updatePackingCompleteCheckoff
        /// and the dbo.packingCompleteCheckoff_Tvp type.
        /// </summary>
        private async Task PackingCompleteCheckoff_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

            var dirty = await _dataService.GetLocalTableAsync<PackingCompleteCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var userId = DeviceManager.DeviceName;

                    var parms = new SqlParameter[]
                    {
                new SqlParameter("@orders", dirty.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.packingCompleteCheckoff_Tvp"
                },
                new SqlParameter("@userId", userId)
                    };

                    var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<PackingCompleteCheckoff>("app_updatePackingCompleteCheckoff", parms);
                    if (!result.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirty)
                    {
                        item.IsDirty = false;
                    }

                    // Clean records are not reloaded by a later pass, because the query selects
                    // only records with IsDirty set.
                    var recordsProcessed = await _dataService.UpdateLocalAsync(dirty, shouldAddToQueue: false);
                    var outcome = $"Process PackingCompleteCheckoff = {recordsProcessed}/{dirty.Count}";

                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Same push for BUOverStockOrderCheckoff records through
        /// app_updateBUOverStockOrderCheckoff and the dbo.buoverStockOrderCheckoff_Tvp type.
        /// </summary>
        private async Task BUOverStockOrderCheckoff_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

            var dirty = await _dataService.GetLocalTableAsync<BUOverStockOrderCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var userId = DeviceManager.DeviceName;

                    var parms = new SqlParameter[]
                    {
                new SqlParameter("@orders", dirty.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.buoverStockOrderCheckoff_Tvp"
                },
                new SqlParameter("@userId", userId)
                    };

                    var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<BUOverStockOrderCheckoff>("app_updateBUOverStockOrderCheckoff", parms);
                    if (!result.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirty)
                    {
                        item.IsDirty = false;
                    }

                    // The save runs after every flag in the list has been cleared, so the local
                    // table gets the whole batch as clean in one call.
                    var recordsProcessed = await _dataService.UpdateLocalAsync(dirty, shouldAddToQueue: false);
                    var outcome = $"Process BUOverStockOrderCheckoff = {recordsProcessed}/{dirty.Count}";

                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Same push for PaintStockOrder records through app_updatePaintStockOrders and the
        /// dbo.paintStockOrder_Tvp type.
        /// </summary>
        private async Task PaintStockOrder_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

            var dirty = await _dataService.GetLocalTableAsync<PaintStockOrder>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var userId = DeviceManager.DeviceName;

                    var parms = new SqlParameter[]
                    {
                new SqlParameter("@orders", dirty.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.paintStockOrder_Tvp"
                },
                new SqlParameter("@userId", userId)
                    };

                    var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<PaintStockOrder>("app_updatePaintStockOrders", parms);
                    if (!result.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirty)
                    {
                        item.IsDirty = false;
                    }

                    // The pushed records are written back with the same list that was sent, so the
                    // rows sent and the rows marked clean are the same set.
                    var recordsProcessed = await _dataService.UpdateLocalAsync(dirty, shouldAddToQueue: false);

                    var outcome = $"Process PaintStockOrder = {recordsProcessed}/{dirty.Count}";

                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Pushes PaintOrderCheckoff records through app_updatePaintOrderCheckoffs. It selects
        /// every dirty PaintOrderCheckoff in the local table whether or not the batch names it, so
        /// one pass can send and clear records whose entries sit in other batches.
        /// </summary>
        private async Task PaintOrderCheckoff_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

            // The filter checks only IsDirty, so the batch is dropped without a server call only
            // when the whole table holds no dirty PaintOrderCheckoff.
            var dirty = await _dataService.GetLocalTableAsync<PaintOrderCheckoff>(o => o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    var userId = DeviceManager.DeviceName;

                    var parms = new SqlParameter[]
                    {
                new SqlParameter("@orders", dirty.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.paintOrderCheckoff_Tvp"
                },
                new SqlParameter("@userId", userId)
                    };

                    var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<PaintOrderCheckoff>("app_updatePaintOrderCheckoffs", parms);
                    if (!result.Any()) return;    //No answer from the server: the records stay dirty and their entries queued

                    foreach (var item in dirty)
                    {
                        item.IsDirty = false;
                    }

                    var recordsProcessed = await _dataService.UpdateLocalAsync(dirty, shouldAddToQueue: false);
                    var outcome = $"Process PaintOrderCheckoff = {recordsProcessed}/{dirty.Count}";

                    // Only this batch's entries are removed, even when the push also cleared
                    // records queued elsewhere.
                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Pushes TowerOrderRequest records that have update entries to
        /// app_updateTowerOrderRequests. For example, a batch of ("a", "I") and ("b", "U") with
        /// both records dirty sends only b; after the answer both entries are removed and a stays
        /// dirty locally. A batch with no "U" entries is removed without calling the server.
        /// </summary>
        private async Task TowerOrderRequest_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            // The dirty check covers every operation in the batch, even though only updates are
            // sent below.
            var dirty = await _dataService.GetLocalTableAsync<TowerOrderRequest>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

            if (dirty.Any())
            {
                try
                {
                    // Update entries alone select what is sent; the dirty list still decides
                    // whether the batch is dropped straight away.
                    var updateItems = items.Where(i => i.Operation == "U").ToList();
                    if (updateItems.Any())
                    {
                        var updateIds = updateItems.Select(i => i.SyncId).Distinct().ToList();
                        // A record is sent when any of its entries is an update, even if the same
                        // record also has other entries in the batch.
                        var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                        var parms = new SqlParameter[]
                        {
                    new SqlParameter("@request", dirtyUpdates.ToDataTable())
                    {
                        SqlDbType = SqlDbType.Structured,
                        TypeName = "dbo.towerOrderRequest_Tvp"
                    },
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                        };

                        // Answer rows are typed as ServerSyncDto, and only whether any come back
                        // is checked.
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateTowerOrderRequests", parms);
                        if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued
                        // Only the records that were sent are cleared; dirty records reached
                        // through other operations keep their flag.
                        foreach (var item in dirtyUpdates) item.IsDirty = false;

                        // Saves the cleared flags before the queue entries are removed below.
                        await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                    }

                    // Removes every entry in the batch, including those that were not pushed, once
                    // the server has answered the update step.
                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Pushes OverstockRequest records that have update entries to app_updateOverstockRequests,
        /// with the same steps and removal rules as the TowerOrderRequest method.
        /// </summary>
        private async Task OverstockRequest_SyncToServerAsync(List<SyncQueue> items)
        {
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            var dirty = await _dataService.GetLocalTableAsync<OverstockRequest>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

            if (dirty.Any())
            {
                try
                {
                    var insertItems = items.Where(i => i.Operation == "I").ToList();
                    // Update entries alone decide which records go into @request.
                    var updateItems = items.Where(i => i.Operation == "U").ToList();

                    if (updateItems.Any())
                    {
                        var updateIds = updateItems.Select(i => i.SyncId).Distinct().ToList();
                        // Matches by string sync id, as in the initial query, so a record counts
                        // as an update when any of its queue entries has Operation "U".
                        var dirtyUpdates = dirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

                        var parms = new SqlParameter[]
                        {
                    new SqlParameter("@request", dirtyUpdates.ToDataTable()),
                    new SqlParameter("@userId", DeviceManager.DeviceName)
                        };
                        // An empty answer returns before any flag or entry changes, so the next
                        // pass sends the same updates again.
                        var resp = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateOverstockRequests", parms);
                        if (!resp.Any()) return;    //No answer from the server: the records stay dirty and their entries queued
                        foreach (var item in dirtyUpdates) item.IsDirty = false;
                        await _dataService.UpdateLocalAsync(dirtyUpdates, false);
                    }

                    // Reached after a non-empty answer or when the batch has no update entries;
                    // either way every entry in the batch is removed.
                    await _dataService.RemoveLocalAsync(items);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // No dirty record matches the batch, so its entries are dropped unsent.
                await _dataService.RemoveLocalAsync(items);
            }
        }
    }
}
