/*
 * Pushes queued local changes for tire deliveries, enterprise vehicle inspections and vehicle
 * inspections to the server, and pulls stock order checkoffs and tire stock order checkoffs from
 * it. Each push method takes a batch of SyncQueue entries and loads the matching local rows that
 * are still dirty. It sends inserts and then updates to stored procedures as a table-valued
 * parameter, together with DeviceManager.DeviceName. It clears the dirty flag and removes the
 * queue entries only when the procedure returns one row per row sent. Each pull method reads its
 * last change id from _syncState, saves the returned rows through _dataService, and stores the new
 * change id only when every row was saved.
 */
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace PortalApp.Services
{
    public partial class DataSyncService : IDataSyncService, IDisposable
    {
        /// <summary>
        /// Takes one batch of queue entries for tire deliveries. For example, entries A with
        /// Operation "I", B with "U" and C with any other code make A go to
        /// app_insertTireDeliveries, B go to app_updateTireDeliveries, and C get dropped from the
        /// queue without reaching the server.
        /// </summary>
        private async Task TireDeliveries_SyncToServer(List<SyncQueue> items)
        {
            // Several queue entries can name the same SyncId, so each id is kept once; queue ids
            // are strings, which is why the entity's SyncId is compared through ToString below.
            List<string> syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            // Only rows that are both named in this batch and still flagged IsDirty are candidates
            // to send.
            List<TireDelivery> dirty = await _dataService.GetLocalTableAsync(
                (TireDelivery o) => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

            // When no listed row is dirty, for instance because an earlier run already sent it,
            // the whole batch is removed from the queue without any server call.
            if (dirty.Any())
            {
                // An exception in any step skips the steps after it, so queue entries not yet
                // removed stay queued for a later run.
                try
                {
                    // All items in the Queue regardless of Insert or Update
                    List<SyncQueue> inserts = items.Where(i => i.Operation == "I").ToList();
                    // An entity queued as both "I" and "U" falls into both lists and is sent once
                    // by each procedure, inserts first.
                    List<SyncQueue> updates = items.Where(i => i.Operation == "U").ToList();

                    // Start With Inserts
                    if (inserts.Any())
                    {
                        List<string> insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();

                        // Can be empty when the insert entries point at rows that are not dirty;
                        // the procedure is still called with an empty table, and if it returns no
                        // rows the counts match at zero and those entries are removed.
                        List<TireDelivery> dirtyInserts = dirty.Where(d =>
                            insertIds.Contains(d.SyncId.ToString())).ToList();

                        var deviceName = DeviceManager.DeviceName;
                        // A table-valued parameter must be typed Structured and name the server
                        // type, and the DataTable from ToDataTable has to line up with the columns
                        // of dbo.tireDelivery_Tvp.
                        var parameters = new[]
                        {
                            new SqlParameter("@delivery", dirtyInserts.ToDataTable())
                            {
                                SqlDbType = SqlDbType.Structured,
                                TypeName = "dbo.tireDelivery_Tvp"
                            },
                            new SqlParameter("@userId", deviceName)
                        };

                        // Only the number of returned rows is used; their contents are not read.
                        List<GuidServerSyncDto>? rsQueue = await SqlDataProvider
                            .RunUpdateProcedureAsync_Prod<GuidServerSyncDto>("app_insertTireDeliveries", parameters);

                        // Success means one returned row per row sent. If 3 rows go out and 2 come
                        // back, nothing is marked clean and the queue entries stay, so the same 3
                        // rows are sent again on the next run.
                        if (rsQueue.Count == dirtyInserts.Count)
                        {
                            foreach (TireDelivery item in dirtyInserts)
                                item.IsDirty = false;

                            // The cleared IsDirty flags are saved before the queue entries are
                            // removed; if the removal then fails, the next run finds no dirty rows
                            // for these ids and removes the entries through the else branch.
                            await _dataService.UpdateLocalAsync(dirtyInserts, false);
                            await _dataService.RemoveLocalAsync(inserts);
                        }
                    }

                    // then Updates
                    if (updates.Any())
                    {
                        // The update path repeats the insert path, using the "U" entries and the
                        // update procedure.
                        List<string> updateIds = updates.Select(i => i.SyncId).Distinct().ToList();

                        List<TireDelivery> dirtyInserts = dirty.Where(d =>
                            updateIds.Contains(d.SyncId.ToString())).ToList();

                        var deviceName = DeviceManager.DeviceName;
                        var parameters = new[]
                        {
                            new SqlParameter("@delivery", dirtyInserts.ToDataTable())
                            {
                                SqlDbType = SqlDbType.Structured,
                                TypeName = "dbo.tireDelivery_Tvp"
                            },
                            new SqlParameter("@userId", deviceName)
                        };

                        // The update procedure's result is read as TireDelivery rows, but again
                        // only the count is compared.
                        List<TireDelivery>? rsQueue = await SqlDataProvider
                            .RunUpdateProcedureAsync_Prod<TireDelivery>("app_updateTireDeliveries", parameters);

                        if (rsQueue.Count == dirtyInserts.Count)
                        {
                            foreach (TireDelivery item in dirtyInserts)
                                item.IsDirty = false;

                            await _dataService.UpdateLocalAsync(dirtyInserts, false);
                            // Only the "U" entries are removed here; "I" entries were handled
                            // above or remain queued if their count check failed.
                            await _dataService.RemoveLocalAsync(updates);
                        }
                    }

                    // Last Step Remove the entries that are neither Insert nor Update
                    await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "I" && i.Operation != "U").ToList());
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Removes every entry in the batch, including inserts and updates, since there is
                // nothing dirty to send.
                await _dataService.RemoveLocalAsync(items);
            }
        }

        private async Task EnterpriseVehicleInspections_SyncToServer(List<SyncQueue> items)
        {
            List<string> syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            List<EnterpriseVehicleInspection> dirty = await _dataService.GetLocalTableAsync(
                (EnterpriseVehicleInspection o) => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

            if (dirty.Any())
            {
                try
                {
                    // All items in the Queue regardless of Insert or Update
                    List<SyncQueue> inserts = items.Where(i => i.Operation == "I").ToList();
                    List<SyncQueue> updates = items.Where(i => i.Operation == "U").ToList();

                    // Start With Inserts
                    if (inserts.Any())
                    {
                        List<string> insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();

                        List<EnterpriseVehicleInspection> dirtyInserts = dirty.Where(d =>
                            insertIds.Contains(d.SyncId.ToString())).ToList();

                        var deviceName = DeviceManager.DeviceName;
                        var parameters = new[]
                        {
                            new SqlParameter("@inspection", dirtyInserts.ToDataTable())
                            {
                                // Structured type and TypeName are both required for the server to
                                // accept the table as dbo.enterpriseVehicleInspection_Tvp.
                                SqlDbType = SqlDbType.Structured,
                                TypeName = "dbo.enterpriseVehicleInspection_Tvp"
                            },
                            new SqlParameter("@userId", deviceName)
                        };

                        List<GuidServerSyncDto>? rsQueue = await SqlDataProvider
                            .RunUpdateProcedureAsync_Prod<GuidServerSyncDto>("app_insertEnterpriseVehicleInspection", parameters);

                        // One returned row per sent row is the only success test before the rows
                        // are marked clean and the "I" entries removed.
                        if (rsQueue.Count == dirtyInserts.Count)
                        {
                            foreach (EnterpriseVehicleInspection item in dirtyInserts)
                                item.IsDirty = false;

                            await _dataService.UpdateLocalAsync(dirtyInserts, false);
                            await _dataService.RemoveLocalAsync(inserts);
                        }
                    }

                    if (updates.Any())
                    {
                        List<string> updateIds = updates.Select(i => i.SyncId).Distinct().ToList();

                        List<EnterpriseVehicleInspection> dirtyInserts = dirty.Where(d =>
                            updateIds.Contains(d.SyncId.ToString())).ToList();

                        var deviceName = DeviceManager.DeviceName;
                        var parameters = new[]
                        {
                            new SqlParameter("@inspection", dirtyInserts.ToDataTable())
                            {
                                SqlDbType = SqlDbType.Structured,
                                TypeName = "dbo.enterpriseVehicleInspection_Tvp"
                            },
                            new SqlParameter("@userId", deviceName)
                        };

                        List<EnterpriseVehicleInspection>? rsQueue = await SqlDataProvider
                            .RunUpdateProcedureAsync_Prod<EnterpriseVehicleInspection>("app_updateEnterpriseVehicleInspection", parameters);

                        // When the counts differ, the rows stay dirty and the "U" entries stay
                        // queued for a retry.
                        if (rsQueue.Count == dirtyInserts.Count)
                        {
                            foreach (EnterpriseVehicleInspection item in dirtyInserts)
                                item.IsDirty = false;

                            await _dataService.UpdateLocalAsync(dirtyInserts, false);
                            await _dataService.RemoveLocalAsync(updates);
                        }
                    }

                    // Last Step Remove the entries that are neither Insert nor Update
                    await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "I" && i.Operation != "U").ToList());
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Nothing dirty matches this batch, so all its entries are dropped from the queue.
                await _dataService.RemoveLocalAsync(items);
            }
        }

        private async Task VehicleInspections_SyncToServer(List<SyncQueue> items)
        {
            List<string> syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            List<VehicleInspection> dirty = await _dataService.GetLocalTableAsync(
                (VehicleInspection o) => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

            if (dirty.Any())
            {
                try
                {
                    // All items in the Queue regardless of Insert or Update
                    List<SyncQueue> inserts = items.Where(i => i.Operation == "I").ToList();
                    List<SyncQueue> updates = items.Where(i => i.Operation == "U").ToList();

                    // Start With Inserts
                    if (inserts.Any())
                    {
                        List<string> insertIds = inserts.Select(i => i.SyncId).Distinct().ToList();

                        List<VehicleInspection> dirtyInserts = dirty.Where(d =>
                            insertIds.Contains(d.SyncId.ToString())).ToList();

                        var deviceName = DeviceManager.DeviceName;
                        var parameters = new[]
                        {
                            new SqlParameter("@inspection", dirtyInserts.ToDataTable())
                            {
                                SqlDbType = SqlDbType.Structured,
                                TypeName = "dbo.vehicleInspection_Tvp"
                            },
                            new SqlParameter("@userId", deviceName)
                        };

                        List<GuidServerSyncDto>? rsQueue = await SqlDataProvider
                            .RunUpdateProcedureAsync_Prod<GuidServerSyncDto>("app_insertVehicleInspection", parameters);

                        // Rows are marked clean only when the insert procedure returns as many
                        // rows as were sent.
                        if (rsQueue.Count == dirtyInserts.Count)
                        {
                            foreach (VehicleInspection item in dirtyInserts)
                                item.IsDirty = false;

                            await _dataService.UpdateLocalAsync(dirtyInserts, false);
                            await _dataService.RemoveLocalAsync(inserts);
                        }
                    }

                    if (updates.Any())
                    {
                        List<string> updateIds = updates.Select(i => i.SyncId).Distinct().ToList();

                        List<VehicleInspection> dirtyInserts = dirty.Where(d =>
                            updateIds.Contains(d.SyncId.ToString())).ToList();

                        var deviceName = DeviceManager.DeviceName;
                        var parameters = new[]
                        {
                            new SqlParameter("@inspection", dirtyInserts.ToDataTable())
                            {
                                SqlDbType = SqlDbType.Structured,
                                TypeName = "dbo.vehicleInspection_Tvp"
                            },
                            new SqlParameter("@userId", deviceName)
                        };

                        List<VehicleInspection>? rsQueue = await SqlDataProvider
                            .RunUpdateProcedureAsync_Prod<VehicleInspection>("app_updateVehicleInspection", parameters);

                        // Same count check for updates; on a mismatch both the dirty flags and the
                        // "U" entries are left as they were.
                        if (rsQueue.Count == dirtyInserts.Count)
                        {
                            foreach (VehicleInspection item in dirtyInserts)
                                item.IsDirty = false;

                            await _dataService.UpdateLocalAsync(dirtyInserts, false);
                            await _dataService.RemoveLocalAsync(updates);
                        }
                    }

                    // Last Step Remove the entries that are neither Insert nor Update
                    await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "I" && i.Operation != "U").ToList());
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // No dirty rows match, so the batch is cleared from the queue without a server
                // call.
                await _dataService.RemoveLocalAsync(items);
            }
        }

        /// <summary>
        /// Pulls stock order checkoffs changed since the change id stored under
        /// "StockOrderCheckoffs" and writes them to the local table. The query result is expected
        /// to hold two tables: the changed rows, and a single row carrying MaxChangeId.
        /// </summary>
        private async Task StockOrderCheckoff_SyncFromServerAsync()
        {
            try
            {
                // Sends the stored change id so the query can return only rows changed after it.
                var parameters = new[]
                {
                    new SqlParameter("@userId", DeviceManager.DeviceName),
                    new SqlParameter("@changeId", _syncState.Get("StockOrderCheckoffs"))
                };

                var data = await SqlDataProvider
                    .ExecutePullQueryAsync(SqlQueryProvider.GetQuery("StockOrderCheckoffs_Pull"), parameters);

                // Any other shape, or either table being empty, writes nothing and leaves the
                // stored change id as it was.
                if (data is not null && data.Tables.Count == 2 &&
                    data.Tables[0].Rows.Count > 0 && data.Tables[1].Rows.Count > 0)
                {
                    List<StockOrderCheckoff> serverOrders = data.Tables[0].ToList<StockOrderCheckoff>();

                    if (serverOrders.Any())
                    {
                        // The local rows are loaded once before the loop, so each server row is
                        // matched in memory by Id.
                        List<StockOrderCheckoff> localOrders = await _dataService.GetLocalTableAsync<StockOrderCheckoff>(null);

                        foreach (StockOrderCheckoff order in serverOrders)
                        {
                            // Each lookup scans the local list, so 100 server rows against 1,000
                            // local rows can take up to 100,000 Id comparisons.
                            StockOrderCheckoff? localStock = localOrders.FirstOrDefault(stock => stock.Id == order.Id);
                            if (localStock != null)
                            {
                                // Gives the server row the SyncId of the local row with the same
                                // Id; a row with no local match keeps whatever SyncId the mapping
                                // gave it.
                                order.SyncId = localStock.SyncId;
                            }

                            // Tags every pulled row as coming from the server.
                            order.SyncSource = "Server";
                        }

                        int result = await _dataService.UpdateLocalAsync(serverOrders, false);

                        // Field<int> throws if MaxChangeId is null or not an int; the catch then
                        // logs it and the change id is not advanced.
                        int maxChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");

                        // The change id moves forward only when every pulled row was saved. For
                        // example, if 50 rows arrive and 49 are saved, the id stays put and the
                        // same 50 rows are pulled again next time.
                        if (result == data.Tables[0].Rows.Count)
                        {
                            await _syncState.Set("StockOrderCheckoffs", maxChangeId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Log
                WriteToLog("StockOrderCheckoff Sync to Server Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Same pull flow as StockOrderCheckoff_SyncFromServerAsync for tire stock order checkoffs,
        /// keyed in _syncState under "TireStockOrderCheckoffs" and using the
        /// "TireStockOrderCheckoffs_Pull" query.
        /// </summary>
        private async Task TireStockOrderCheckoff_SyncFromServerAsync()
        {
            try
            {
                var parameters = new[]
                {
                    new SqlParameter("@userId", DeviceManager.DeviceName),
                    new SqlParameter("@changeId", _syncState.Get("TireStockOrderCheckoffs"))
                };

                var data = await SqlDataProvider
                    .ExecutePullQueryAsync(SqlQueryProvider.GetQuery("TireStockOrderCheckoffs_Pull"), parameters);

                // Both the row table and the MaxChangeId table must be present and non-empty
                // before anything is written.
                if (data is not null && data.Tables.Count == 2 &&
                    data.Tables[0].Rows.Count > 0 && data.Tables[1].Rows.Count > 0)
                {
                    List<TireStockOrderCheckoff> serverOrders = data.Tables[0].ToList<TireStockOrderCheckoff>();

                    if (serverOrders.Any())
                    {
                        List<TireStockOrderCheckoff> localOrders = await _dataService.GetLocalTableAsync<TireStockOrderCheckoff>(null);

                        foreach (TireStockOrderCheckoff order in serverOrders)
                        {
                            // Matches server and local rows by Id so the local SyncId carries over
                            // to the server copy.
                            TireStockOrderCheckoff? localStock = localOrders.FirstOrDefault(stock => stock.Id == order.Id);
                            if (localStock != null)
                            {
                                order.SyncId = localStock.SyncId;
                            }

                            order.SyncSource = "Server";
                        }

                        int result = await _dataService.UpdateLocalAsync(serverOrders, false);

                        int maxChangeId = data.Tables[1].Rows[0].Field<int>("MaxChangeId");

                        // Compares the saved count to the number of rows returned; a shortfall
                        // leaves the change id unchanged so the rows are fetched again.
                        if (result == data.Tables[0].Rows.Count)
                        {
                            await _syncState.Set("TireStockOrderCheckoffs", maxChangeId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Log
                WriteToLog("TireStockOrderCheckoff Sync to Server Error: " + ex.Message);
            }
        }
    }
}
