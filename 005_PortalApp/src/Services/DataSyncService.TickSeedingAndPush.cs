/*
 * Keeps a local device database in step with the warehouse SQL Server. SyncData is the timer tick:
 * it prunes stale rows when due, then, when online, reseeds the order and tire tables and pulls
 * each table's server changes in a fixed order. The running and pushing flags stop overlapping
 * ticks and overlapping pushes. Outgoing edits are queued as SyncQueue rows, grouped by table name
 * and handed to the per-table delegates in SyncTasks; the stock-order handler sends them as a
 * table-valued parameter. Preferences keys record when each seeding or pruning step last
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Storage;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using Microsoft.Maui.Devices;

namespace PortalApp.Services
{
    public partial class DataSyncService : IDataSyncService, IDisposable
    {
        // TIMER
        async Task SyncData(CancellationToken ct)
        {
            // Prevent multiple simultaneous syncs
            if (running)
                return;

            // The flag is set before any await, so a second tick that starts while this one is
            // suspended sees it and returns at once.
            running = true;

            try
            {
                // Stopwatch
                var sw = Stopwatch.StartNew();

                // Cancellation is checked between the long steps rather than inside them, so a
                // step that has begun always runs to its end.
                ct.ThrowIfCancellationRequested();

                // Prune old records at the beginning of the day (midnight)
                if (ShouldPrune())
                    await PruneOldRecords();

                // check if there is internet connection
                if (HasInternetConnection())
                {
                    // seed db with todays data if needed
                    ct.ThrowIfCancellationRequested();

                    // Order tables are reseeded before the pull from the server, so the pull then
                    // works against today's freshly seeded rows.
                    if (ShouldReseedOrderTables())
                        await ReseedOrderTablesAsync();

                    ct.ThrowIfCancellationRequested();

                    // ReseedTireOrderTables has no catch of its own, so a failure there lands in
                    // the catch below and skips SyncFromServer for this tick.
                    if (ShouldSeedTireOrderTables())
                        await ReseedTireOrderTables();

                    ct.ThrowIfCancellationRequested();

                    // sync data on server with local data
                    await SyncFromServer();
                }

                sw.Stop();
                // This is written after every tick that finishes without an exception, including
                // offline ticks where nothing was fetched, and it is stored as a tick count rather
                // than a DateTime.
                Preferences.Set("LastSyncTime", DateTime.Now.Ticks);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // The whole exception text, stack trace included, is logged; cancellation is
                // excluded by the empty catch above.
                WriteToLog($"Sync Tick Error: {ex.ToString()}");
            }
            finally
            {
                // Clearing the flag in finally means one failed or cancelled tick cannot block
                // every later tick.
                running = false;
            }
        }

        // on workload change, per couple days, and on app load once
        async Task ReseedOrderTablesAsync(bool removeOld = true)
        {
            try
            {
                // DateTime.Today is local midnight, so the `<=` deletes below remove everything
                // dated before today plus any row stamped exactly at midnight today.
                var todayTicks = DateTime.Today.Ticks;
                await WriteToLog("Order Table Seeding started: " + DateTime.Now.ToString("MM dd, yyyy hh:mm:ss tt"));

                // remove outdated data
                if (removeOld)
                {
                    // Queued local edits are pushed first so they reach the server before the
                    // local rows they belong to are deleted. PushPendingChanges returns at once
                    // when a push is already in progress, and the deletes then go ahead without
                    // waiting for it.
                    await PushPendingChanges();
                    // DailyStockOrders is emptied completely; the other four tables are only
                    // cleared up to today's date.
                    await _dataService.ExecuteLocalQueryAsync("DELETE FROM DailyStockOrders");
                    await _dataService.ExecuteLocalQueryAsync($"DELETE FROM BUOverStockOrderCheckoffs WHERE OrderDate <= {todayTicks}");
                    await _dataService.ExecuteLocalQueryAsync($"DELETE FROM PackingCompleteCheckoff WHERE OrderDate <= {todayTicks}");
                    await _dataService.ExecuteLocalQueryAsync($"DELETE FROM StockOrderCheckoffs WHERE PickDate <= {todayTicks}");
                    await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ZoneCompleteCheckoff WHERE OrderDate <= {todayTicks}");
                }

                // fetch data from payroll
                var stockOrderCheckoffs = await SqlDataProvider.GetListFromQueryStringAsync<StockOrderCheckoff>(SqlQueryProvider.GetQuery("StockOrderCheckoff"));

                // no stock orders are printed, dont reseed tables
                if (!stockOrderCheckoffs.Any())
                    return;

                // These four fetches run only after stockOrderCheckoffs proved non-empty. When it
                // is empty, the method returns early: the old rows are already gone when removeOld
                // is true, OrderSyncKey keeps its previous value, and finally still logs the
                // finish.
                var dailyStockOrders = await SqlDataProvider.GetListFromQueryStringAsync<DailyStockOrder>(SqlQueryProvider.GetQuery("DailyStockOrder"));
                var zoneCompleteCheckoffs = await SqlDataProvider.GetListFromQueryStringAsync<ZoneCompleteCheckoff>(SqlQueryProvider.GetQuery("ZoneCompleteCheckoff"));
                var packingCompleteCheckoffs = await SqlDataProvider.GetListFromQueryStringAsync<PackingCompleteCheckoff>(SqlQueryProvider.GetQuery("PackingCompleteCheckoff"));
                var buoverCheckoffs = await SqlDataProvider.GetListFromQueryStringAsync<BUOverStockOrderCheckoff>(SqlQueryProvider.GetQuery("BUOverStockOrderCheckoff"));

                // insert into local db
                await _dataService.InsertLocalAsync(dailyStockOrders);
                // If any insert throws, the tables inserted before it keep their rows, and the
                // catch removes OrderSyncKey.
                await _dataService.InsertLocalAsync(stockOrderCheckoffs);
                await _dataService.InsertLocalAsync(zoneCompleteCheckoffs);
                await _dataService.InsertLocalAsync(packingCompleteCheckoffs);
                await _dataService.InsertLocalAsync(buoverCheckoffs);

                // save time that they were last seeded,
                Preferences.Set(OrderSyncKey, DateTime.Now);
            }
            catch (Exception ex)
            {
                // Removing the key on failure leaves no success time, so the last-seeded time
                // never reflects a partial seed.
                Preferences.Remove(OrderSyncKey);
                await WriteToLog("Error Seeding Order Tables: " + ex.Message);
            }
            finally {
                // Runs on success, on early return and on failure alike, so every start line in
                // the log gets a matching finish line.
                await WriteToLog("Order Table Seeding finished: " + DateTime.Now.ToString("MM dd, yyyy hh:mm:ss tt"));
            }
        }

        // run on work load change
        async Task ReseedDailyTablesAsync()
        {
            try
            {
                // Each table is cleared right before its own fetch. A failed fetch therefore
                // leaves that table empty, while the tables before it are already refilled.
                await _dataService.ClearLocalTableAsync<DailyPaintOrder>();

                var dailyPaintOrders = await SqlDataProvider.GetListFromQueryStringAsync<DailyPaintOrder>(SqlQueryProvider.GetQuery("DailyPaintOrder"));
                await _dataService.InsertLocalAsync(dailyPaintOrders);

                await _dataService.ClearLocalTableAsync<PaintStockOrder>();

                var dailyPaintStockOrders = await SqlDataProvider.GetListFromQueryStringAsync<PaintStockOrder>(SqlQueryProvider.GetQuery("PaintStockOrder"));
                await _dataService.InsertLocalAsync(dailyPaintStockOrders);

                await _dataService.ClearLocalTableAsync<PaintOrderCheckoff>();

                var dailyRhsOrderCheckoffs = await SqlDataProvider.GetListFromQueryStringAsync<PaintOrderCheckoff>(SqlQueryProvider.GetQuery("PaintOrderCheckoff"));
                await _dataService.InsertLocalAsync(dailyRhsOrderCheckoffs);
                
                // Set only when all three tables are refilled. The catch below only removes this
                // key and writes nothing to the log.
                Preferences.Set(DailySyncKey, DateTime.Now);
            }
            catch (Exception)
            {
                Preferences.Remove(DailySyncKey);
            }
        }

        // run on work load change
        async Task ReseedTireOrderTables()
        {
            // Each of the three tables is cleared and then refilled in turn. An exception stops
            // the sequence and leaves the current table empty.
            await _dataService.ClearLocalTableAsync<DailyTireStockOrders>();

            var dailyTireOrders = await SqlDataProvider.GetListFromQueryStringAsync<DailyTireStockOrders>(SqlQueryProvider.GetQuery("DailyTireStockOrders"));
            await _dataService.InsertLocalAsync(dailyTireOrders);

            await _dataService.ClearLocalTableAsync<TireStockOrderCheckoff>();

            var tireStockOrderCheckoffs = await SqlDataProvider.GetListFromQueryStringAsync<TireStockOrderCheckoff>(SqlQueryProvider.GetQuery("TireStockOrderCheckoff"));
            await _dataService.InsertLocalAsync(tireStockOrderCheckoffs);

            await _dataService.ClearLocalTableAsync<TireOrderCompleteCheckoff>();

            var tireOrderCompleteCheckoffs = await SqlDataProvider.GetListFromQueryStringAsync<TireOrderCompleteCheckoff>(SqlQueryProvider.GetQuery("TireOrderCompleteCheckoff"));
            await _dataService.InsertLocalAsync(tireOrderCompleteCheckoffs);

            // TireOrderSyncKey is set only after all three tables have been refilled.
            Preferences.Set(TireOrderSyncKey, DateTime.Now);
        }

        // remove records older than today
        async Task PruneOldRecords()
        {
            DateTime today = DateTime.Today;
            long todayTicks = today.Ticks;

            // get monday of last week
            int daysSinceMonday = ((int)today.DayOfWeek + 6) % 7;
            DateTime monday = today.AddDays(-daysSinceMonday);
            // The cutoff is the Monday of the week before this one. On a Wednesday, monday is
            // today minus 2 days and the cutoff is today minus 9 days, so ExpressProductivity
            // keeps this week and last week.
            long lastMondayTicks = monday.AddDays(-7).Ticks;

            // Dates are stored as .NET ticks, so comparing with today's midnight ticks with `<`
            // keeps only rows dated today or later.
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM BUOverStockOrderCheckoffs WHERE OrderDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM PackingCompleteCheckoff WHERE OrderDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM StockOrderCheckoffs WHERE PickDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ZoneCompleteCheckoff WHERE OrderDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM TireStockOrderCheckoffs WHERE PickDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM TireOrderCompleteCheckoffs WHERE OrderDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM PaintOrderCheckoff WHERE OrderDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM PaintStockOrders WHERE OrderDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM TowerOrderRequests WHERE RequestDateTime < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM OverstockRequests WHERE DateRequested < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM InternalTransfers WHERE DateCreated < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ShippingRecords WHERE WhsShipDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ShippingPlackards WHERE ShipDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ExpressLeftBehind WHERE DateLeft < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM StockLeftBehind WHERE DateLeft < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM TiresLeftBehind WHERE DateLeft < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM TWLeftBehind WHERE DateLeft < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM NapaLeftBehind WHERE DateLeft < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM DailyMailPouches WHERE Date < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ForkliftInspections WHERE InspectDate < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM TireDeliveries WHERE DateDelivered < {todayTicks}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ExpressProductivity WHERE StartDate < {lastMondayTicks}");

            // keep only current month for monthly inspection tables 
            int currentMonth = DateTime.Today.Month;
            int currentYear = DateTime.Today.Year;
            // InspectionDate / 10000000 turns ticks into seconds since year 1. Subtracting
            // 62135596800, the seconds from year 1 to 1970, gives Unix seconds for SQLite's
            // 'unixepoch' modifier. strftime('%m') then yields "01" to "12", and the cast makes it
            // comparable to currentMonth. Only the month is compared here, not the year.
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM ExtinguisherCheckoffs WHERE CAST(strftime('%m', datetime(InspectionDate / 10000000 - 62135596800, 'unixepoch')) AS INTEGER) != {currentMonth}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM CompletedExtinguisherInspections WHERE CAST(strftime('%m', datetime(StartDate / 10000000 - 62135596800, 'unixepoch')) AS INTEGER) != {currentMonth}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM WarehouseInspections WHERE CAST(strftime('%m', datetime(InspectionDate / 10000000 - 62135596800, 'unixepoch')) AS INTEGER) != {currentMonth}");
            // These tables store the month (and, in the next two, the year) as plain columns, so
            // no tick conversion is needed.
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM WarehouseInspectionCheckoffs WHERE InspectionMonth != {currentMonth}");
            // Both month and year must match for a row to survive, so the same month of an earlier
            // year is removed as well.
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM SafetyInspectionCheckoffs WHERE InspectionMonth != {currentMonth} OR InspectionYear != {currentYear}");
            await _dataService.ExecuteLocalQueryAsync($"DELETE FROM CompletedSafetyInspections WHERE InspectionMonth != {currentMonth} OR InspectionYear != {currentYear}");

            // delete items (children) first because they dont cascade delete
            await _dataService.ExecuteLocalQueryAsync(@"
                DELETE FROM CoreDefectItems 
                WHERE SkidId IN (SELECT Id FROM CoreDefectSkids WHERE Closed = 1)
            ");
            // Only closed skids are removed. Their items went in the statement above, and open
            // skids keep theirs.
            await _dataService.ExecuteLocalQueryAsync("DELETE FROM CoreDefectSkids WHERE Closed = 1");

            // Recorded only when every delete above has succeeded; an exception leaves the
            // previous prune time in place.
            Preferences.Set(PruneKey, DateTime.Now);
        }

        // seed static tables with all records that exist on server
        async Task SeedStaticTables()
        {
            // ShippingDoors
            var shippingDoors = await _dataService.GetLocalTableAsync<ShippingDoor>();
            // Each static table is fetched only while its local copy is empty. Once a table has
            // rows, server-side changes to it are not picked up by this method.
            if (!shippingDoors.Any())
            {
                var serverShippingDoors = await SqlDataProvider.GetListFromQueryStringAsync<ShippingDoor>("SELECT * FROM whsShipDoor", "Warehouse");
                await _dataService.InsertLocalAsync(serverShippingDoors);
            }


            // ShippingRuns
            var shippingRuns = await _dataService.GetLocalTableAsync<ShippingRun>();
            if (!shippingRuns.Any())
            {
                var serverShippingRuns = await SqlDataProvider.GetListFromQueryStringAsync<ShippingRun>("SELECT * FROM whsShipRun", "Warehouse");
                await _dataService.InsertLocalAsync(serverShippingRuns);
            }

            // ShippingRunStores
            var shippingRunStores = await _dataService.GetLocalTableAsync<ShippingRunStore>();
            if (!shippingRunStores.Any())
            {
                var serverShippingRunStores = await SqlDataProvider.GetListFromQueryStringAsync<ShippingRunStore>("SELECT * FROM whsStoreShipRun", "Warehouse");
                await _dataService.InsertLocalAsync(serverShippingRunStores);
            }

            // shippingDrivers
            var shippingDrivers = await _dataService.GetLocalTableAsync<ShippingDriver>();
            if (!shippingDrivers.Any())
            {
                // The aliases rename the server's driver columns to the model's property names so
                // the mapping fills DriverFirstName and DriverLastName.
                var serverShippingDrivers = await SqlDataProvider.GetListFromQueryStringAsync<ShippingDriver>("SELECT driverId, driverCode, driverFName AS driverFirstName, driverLName AS driverLastName, driverEmail FROM whsShipRunDriver", "Warehouse");
                // The server's ids are kept (a plain insert numbers the drivers anew): the runs name their drivers by them.
                foreach (var driver in serverShippingDrivers)
                    await _dataService.RunLocalQueryAsync<ShippingDriver>("INSERT INTO ShippingDrivers (DriverId, DriverCode, DriverFirstName, DriverLastName, DriverEmail) VALUES (?, ?, ?, ?, ?)",
                        new object[] { driver.DriverId, driver.DriverCode, driver.DriverFirstName, driver.DriverLastName, driver.DriverEmail });
            }
        }

        // TABLE LEVEL
        public async Task SyncChangesAsync()
        {
            // The whole queue is read before the pushing flag is checked. This method only reads
            // that flag and never sets it.
            var pendingSyncs = await _dataService.GetLocalTableAsync<SyncQueue>();
            if (!pendingSyncs.Any() || pushing)
                return;

            // With 2500 queued entries this gives chunks of 1000, 1000 and 500. Grouping happens
            // inside each chunk, so a table whose entries span two chunks gets two delegate calls.
            var chunks = pendingSyncs.Chunk(1000);

            foreach (var list in chunks)
            {
                var groupedList = list.ToList().GroupBy(i => i.TableName);
                foreach (var group in groupedList)
                {
                    var table = group.Key;
                    // Table names with no entry in SyncTasks are skipped, and their queue rows are
                    // not removed here.
                    if (SyncTasks.TryGetValue(table, out var syncTask))
                        await syncTask(group.ToList());
                }
            }
        }

        /// <summary>
        /// An empty or null table name pushes every queued table; a name limits the push to that
        /// table's entries.
        /// </summary>
        public async Task PushPendingChanges(string table = "")
        {
            try
            {
                if (pushing)
                    return;

                pushing = true;

                // Capture a snapshot of the queue to process
                IEnumerable<IGrouping<string, SyncQueue>> groupedList;

                List<SyncQueue> pendingSyncs;
                // The queue is read once up front, so entries added while the delegates run wait
                // for a later push.
                if (!string.IsNullOrEmpty(table))
                    pendingSyncs = await _dataService.GetLocalTableAsync<SyncQueue>(s => s.TableName == table);
                else
                    pendingSyncs = await _dataService.GetLocalTableAsync<SyncQueue>();

                groupedList = pendingSyncs.GroupBy(s => s.TableName);

                // run task for every table with changes in sync queue
                foreach (var group in groupedList) 
                { 
                    var tableName = group.Key;
                    if (SyncTasks.TryGetValue(tableName, out var syncTask))
                    {
                        await syncTask(group.ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                // The log write is not awaited, so the finally block below runs without waiting
                // for it.
                _ = WriteToLog("Push Changes Error:" + ex.Message);
            }
            finally
            {
                pushing = false;
            }
        }

        /// <summary>
        /// Dispatches a given list of queue entries, not the stored queue, by table name. It
        /// neither checks nor sets the pushing flag, and exceptions from a delegate go to the
        /// caller.
        /// </summary>
        async Task SyncToServer(List<SyncQueue> syncQueue)
        {
            var groupedList = syncQueue.GroupBy(s => s.TableName);
            foreach (var group in groupedList) {
                var tableName = group.Key; 

                if (SyncTasks.TryGetValue(tableName, out var syncTask)) {
                    await syncTask(group.ToList());
                }
            }
        }


        /// <summary>
        /// The pulls run one after another in this fixed order, with core defect skids pulled
        /// before their items. An exception in any pull skips all later ones and reaches SyncData's
        /// catch.
        /// </summary>
        async Task SyncFromServer()
        {
            await StockOrderCheckoff_SyncFromServerAsync();
            await TireStockOrderCheckoff_SyncFromServerAsync();
            await ZoneCompleteCheckoff_SyncFromServerAsync();
            await TireOrderCompleteCheckoff_SyncFromServerAsync();
            await PackingCompleteCheckoff_SyncFromServerAsync();
            await PaintStockOrders_SyncFromServerAsync();
            await PaintStockCheckoffs_SyncFromServerAsync();
            await BUOverStockOrderCheckoff_SyncFromServerAsync();

            await TowerOrderRequest_SyncFromServer();
            await OverstockRequest_SyncFromServer();
            await TowerOverstock_SyncFromServer();
            await CoreDefectSkid_SyncFromServer();
            await CoreDefectItem_SyncFromServer();
            await ReturnSkidPutaway_SyncFromServer();
            await InternalTransfer_SyncFromServer();
            await ShippingRecord_SyncFromServer();
            await ShippingPlackard_SyncFromServer();

            await ExpressLeftBehind_SyncFromServer();
            await StockLeftBehind_SyncFromServer();
            await TiresLeftBehind_SyncFromServer();
            await TwLeftBehind_SyncFromServer();
            await NapaLeftBehind_SyncFromServer();
            await ExpressProductivity_SyncFromServer();
            await MailPouch_SyncFromServer();

            await ExtinguisherCheckoff_SyncFromServer();
            await CompletedExtinguisherInspection_SyncFromServer();
            await WarehouseInspection_SyncFromServer();
            await WarehouseInspectionCheckoff_SyncFromServer();
        }

        // RECORD LEVEL
        // STOCKORDERCHECKOFFS
        async Task StockOrderCheckoff_SyncToServerAsync(List<SyncQueue> items)
        {
            // SyncId is compared as a string on the local rows, so the queue's SyncId values and
            // the local row ids must share the same text form.
            var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
            // Only rows that are still dirty are sent. Queue entries whose rows are already clean
            // fall through to the else branch and are simply dropped.
            List<StockOrderCheckoff> dirty = await _dataService.GetLocalTableAsync<StockOrderCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);
            if (dirty.Any())
            {
                try
                {
                    // Build TVP from dirty rows
                    var table = dirty.ToDataTable();

                    // The device name is sent as @userId, so server-side changes are attributed to
                    // the device, not to a person.
                    var id = DeviceManager.DeviceName;

                    SqlParameter[] parameters = new[]
                    {
                        new SqlParameter("@orders", table)
                        {
                            // A structured parameter needs TypeName to match the server's table
                            // type, and the DataTable's columns must line up with that type's
                            // columns.
                            SqlDbType = SqlDbType.Structured,
                            TypeName = "dbo.stockOrderCheckoff_Tvp"
                        },
                        new SqlParameter("@userId", id),
                    };

                    // The procedure returns the rows it actually updated, and the number returned
                    // decides which local rows count as synced.
                    var results = await SqlDataProvider.RunUpdateProcedureAsync_Prod<StockOrderCheckoff>("app_updateStockOrderCheckoff", parameters);

                    if (!results.Any())
                    {
                        // Nothing local is changed on this path, so the rows stay dirty and their
                        // queue entries stay for the next push.
                        await WriteToLog($"[{DateTime.Now:MM-dd-yyyy}] Error updating server Stock Orders: all updates failed, expected: {dirty.Count}");
                        return;
                    }
                    else if (results.Count != dirty.Count)
                    {
                        // Partial success: with 5 dirty rows and 3 returned, only those 3 are
                        // marked clean and only their queue entries are removed, so the other 2
                        // are retried later.
                        var resultIds = results.Select(r => r.Id).ToHashSet();
                        var resultUids = results.Select(r => r.SyncId.ToString()).ToHashSet();
                        dirty = dirty.Where(d => resultIds.Contains(d.Id)).ToList();
                        items = items.Where(i => resultUids.Contains(i.SyncId)).ToList();
                    }

                    // only returns records if rows were updated - no errors thrown otherwise:(
                    foreach (var row in dirty)
                        row.IsDirty = false;

                    // Rows are saved as clean before their queue entries are removed. If the
                    // removal then fails, the entries stay but the next run finds no dirty rows
                    // for them and drops them through the else branch.
                    await _dataService.UpdateLocalAsync<StockOrderCheckoff>(dirty);

                    await _dataService.RemoveLocalAsync<SyncQueue>(items);
                }
                catch (Exception ex)
                {
                    // An exception leaves the local rows and the queue unchanged, so everything is
                    // retried on the next push.
                    await WriteToLog($"[{DateTime.Now:MM-dd-yyyy}] Error syncing Stock Orders to Server: {ex.Message}");
                }
            }
            else
            {
                // With no dirty rows to send, the matching queue entries carry nothing to push and
                // are cleared.
                await _dataService.RemoveLocalAsync<SyncQueue>(items);
            }
        }
    }
}
