/*
 * Exercises DataSyncService, SqlDataProvider and the DataTable mapping extensions over a local
 * database. The connection strings point at a closed local port, so any server call fails. The
 * tests check that clean queued changes are dropped and failed pushes stay queued and dirty. They
 * also show a failed or offline start still running the sync timer, whose tick prunes yesterday's
 * rows. TestPlatform's preferences and network state are process-wide; the offline test puts the
 * network back when it ends.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using Plugin.Maui.Audio;
using PortalApp.Extensions;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.Tests;

/// <summary>
/// DataSyncService over the local database; SQL Server is not here, so every server call takes
/// the code's own error path.
/// </summary>
[Collection("LocalDb")]
public class SyncTests
{
    /// <summary>
    /// Each call opens the local database through LocalDataTests.OpenAsync and gives the sync a
    /// fresh SyncStateService and an AudioManager whose players end playback as soon as they play.
    /// </summary>
    static async Task<(DataService data, DataSyncService sync)> OpenAsync()
    {
        var data = await LocalDataTests.OpenAsync();
        return (data, new DataSyncService(data, new SyncStateService(data), new AudioManager()));
    }

    [Fact]
    public async Task QueuedChangesOfCleanRowsAreDroppedWithoutAServerCall()
    {
        var (data, sync) = await OpenAsync();
        var delivery = new TireDelivery { Id = Guid.NewGuid(), Customer = "C2", Invoice = "INV2" };
        await data.InsertLocalAsync(delivery);
        // Inserting a TireDelivery is expected to queue it, even though the row is not marked
        // dirty.
        Assert.NotEmpty(await data.GetLocalTableAsync<SyncQueue>(q => q.SyncId == delivery.SyncId));

        // The row is not dirty, so its queue entry is expected to go without reaching the server;
        // no TireDeliveries entry may remain.
        await sync.PushPendingChanges("TireDeliveries");

        Assert.Empty(await data.GetLocalTableAsync<SyncQueue>(q => q.TableName == "TireDeliveries"));
    }

    [Fact]
    public async Task AFailedPushKeepsTheRowDirtyAndQueued()
    {
        var (data, sync) = await OpenAsync();
        var checkoff = new StockOrderCheckoff { Id = 7, PoNumber = "PO7", PickDate = DateTime.Today };
        await data.InsertLocalAsync(checkoff);
        // Unlike the delivery, inserting a checkoff queues nothing; only the dirty update below
        // queues an entry.
        Assert.Empty(await data.GetLocalTableAsync<SyncQueue>(q => q.SyncId == checkoff.SyncId));

        checkoff.PickConfirmed = true;
        checkoff.IsDirty = true;
        await data.UpdateLocalAsync(checkoff);
        // The push reaches for the server and fails, so the entry must stay with operation "U" and
        // the row must stay dirty.
        await sync.PushPendingChanges("StockOrderCheckoffs");

        Assert.Equal("U", (await data.GetLocalTableAsync<SyncQueue>(q => q.SyncId == checkoff.SyncId)).Single().Operation);
        Assert.True((await data.GetLocalTableAsync<StockOrderCheckoff>(c => c.SyncId == checkoff.SyncId)).Single().IsDirty);
    }

    [Fact]
    public async Task ChangesTheServerDoesNotAnswerForStayQueued()
    {
        var (data, sync) = await OpenAsync();
        // Clears the queue, so the table names read back below come only from this test's rows.
        await data.ClearLocalTableAsync<SyncQueue>();
        var inspection = new WarehouseInspection { Id = 8, InspectionDate = DateTime.Today, SyncSource = "Server" };
        await data.InsertLocalAsync(inspection);
        inspection.InspectionOkay = true;
        inspection.IsDirty = true;
        await data.UpdateLocalAsync(inspection);
        // These four rows are inserted already dirty and never updated.
        await data.InsertLocalAsync(new VehicleInspection { InspectionId = Guid.NewGuid(), IsDirty = true });
        await data.InsertLocalAsync(new MailPouch { StoreId = "12", Date = DateTime.Today, IsDirty = true });
        await data.InsertLocalAsync(new CoreDefectItem { SkidId = 1, IsDirty = true });
        await data.InsertLocalAsync(new InternalTransfer { TransferType = "Parts", IsDirty = true });
        // Rows a sync left and then changed here go up as updates.
        async Task Change<T>(T row) where T : SyncObject, new()
        {
            row.SyncSource = "Server";
            await data.InsertLocalAsync(row);
            row.IsDirty = true;
            await data.UpdateLocalAsync(row);
        }
        await Change(new ExpressProductivity { Id = 3, StartDate = DateTime.Today });
        await Change(new TWLeftBehind { ShipId = 9, DateLeft = DateTime.Today });
        await Change(new TireStockOrderCheckoff { Id = 5, PoNumber = "PO5" });
        await Change(new ShippingRecord { WhsShipId = 6, WhsShipDate = DateTime.Today });
        await Change(new TowerOverstock { Id = 7 });
        // These are the table names the queue records, which are not always the class names, for
        // example DailyMailPouches for MailPouch and TwLeftBehind for TWLeftBehind.
        string[] tables = ["WarehouseInspections", "VehicleInspections", "DailyMailPouches", "CoreDefectItems", "InternalTransfers",
            "ExpressProductivity", "TwLeftBehind", "TireStockOrderCheckoffs", "ShippingRecords", "TowerOverstock"];

        foreach (var table in tables)
            await sync.PushPendingChanges(table);

        var queued = (await data.GetLocalTableAsync<SyncQueue>()).Select(q => q.TableName).Distinct();
        // Distinct and Order make the comparison ignore entry counts and order, but every table
        // must still be there and no other.
        Assert.Equal(tables.Order(), queued.Order());
    }

    [Fact]
    public async Task AnUnreachableServerEndsTheStartWithItsErrorAndLeavesLocalRows()
    {
        var (data, sync) = await OpenAsync();
        // A unique name keeps rows left by other tests from matching the lookups below.
        var user = new AppUser { Id = Guid.NewGuid().ToString(), UserName = "U" + Guid.NewGuid().ToString("N"), Roles = "Towers" };
        await data.InsertLocalAsync(user);

        // The connection fails within the two-second timeout, and both the start and the stock
        // table check surface the SqlException.
        await Assert.ThrowsAsync<SqlException>(() => sync.InitializeAsync(new LocalDataTests.Reports(), 0, 0.2));
        await Assert.ThrowsAsync<SqlException>(() => sync.VerifyStockOrderTables());

        // The failed calls leave the local user and its role in place.
        Assert.Single(await data.GetLocalTableAsync<AppUser>(u => u.UserName == user.UserName));
        Assert.True(await new UserManager(data).UserHasRole(user.UserName, "Towers"));

        // The start's seeding fails the same way; the sync timer still starts, and its first tick prunes yesterday's rows.
        await data.InsertLocalAsync(new MailPouch { StoreId = "old", Date = DateTime.Today.AddDays(-1) });
        // Without LastPrune the first tick prunes; the seed markers are set to now, as AppStart
        // sets them.
        TestPlatform.Preferences.Remove("LastPrune");
        foreach (var seeded in new[] { "LastOrderSeed", "LastTireOrderSeed" })
            TestPlatform.Preferences.Set(seeded, DateTime.Now);
        await sync.StartSyncServices(new LocalDataTests.Reports(), 0, 0);
        // Polls up to 100 times every 50 ms, about five seconds, then stops the timer before
        // asserting.
        for (var i = 0; i < 100 && (await data.GetLocalTableAsync<MailPouch>(p => p.StoreId == "old")).Any(); i++)
            await Task.Delay(50);
        sync.Stop();
        Assert.Empty(await data.GetLocalTableAsync<MailPouch>(p => p.StoreId == "old"));
    }

    [Fact]
    public async Task AnOfflineStartRunsTheTimerWhoseFirstTickPrunesOldRows()
    {
        var (data, sync) = await OpenAsync();
        // Clears pouches, so exactly these two rows are checked at the end.
        await data.ClearLocalTableAsync<MailPouch>();
        await data.InsertLocalAsync(new List<MailPouch> { new() { StoreId = "old", Date = DateTime.Today.AddDays(-1) }, new() { StoreId = "new", Date = DateTime.Today } });
        TestPlatform.Preferences.Remove("LastSyncTime");
        // The Online connectivity reports this value, so the sync sees no network until finally
        // puts Internet back.
        TestPlatform.NetworkAccess = Microsoft.Maui.Networking.NetworkAccess.None;
        try
        {
            Assert.Equal(SyncStatus.Offline, sync.GetSyncStatus());
            var reports = new LocalDataTests.Reports();
            // Each step adds its share to the progress: 0 + 0.1 = 0.1, then 0.1 + 0.1 = 0.2,
            // compared to six decimals.
            Assert.Equal(0.1, await sync.InitializeAsync(reports, 0, 0.1), 6);
            Assert.Equal(0.2, await sync.StartSyncServices(reports, 0.1, 0.1), 6);
            for (var i = 0; i < 100 && sync.GetSyncStatus() != SyncStatus.Healthy; i++)
                await Task.Delay(50);
            sync.Stop();
        }
        finally
        {
            TestPlatform.NetworkAccess = Microsoft.Maui.Networking.NetworkAccess.Internet;
        }

        Assert.Equal(SyncStatus.Healthy, sync.GetSyncStatus());
        // Yesterday's pouch is pruned and today's is kept.
        Assert.Equal(["new"], (await data.GetLocalTableAsync<MailPouch>()).Select(p => p.StoreId));
    }

    [Fact]
    public async Task SqlDataProviderReportsAnUnreachableServerEachInItsOwnWay()
    {
        // Init runs TestPlatform's static setup, which points the connection strings at the closed
        // port.
        TestPlatform.Init();
        // The three calls fail differently: the query throws, the update procedure returns an
        // empty list and the pull returns a set with no tables.
        await Assert.ThrowsAsync<SqlException>(() => SqlDataProvider.GetListFromQueryStringAsync<AppUser>(SqlQueryProvider.GetQuery("AppUser")));
        Assert.Empty(await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateTowerOverstock"));
        Assert.Empty((await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("TowerOverstock_Pull"))).Tables);
    }

    [Fact]
    public void ServerRowsMapOntoTheModelsByColumnName()
    {
        var syncId = Guid.NewGuid();
        var table = new DataTable();
        table.Columns.Add("whsShipId", typeof(int));
        table.Columns.Add("whsShipRunId", typeof(string));
        table.Columns.Add("whsShipTime", typeof(TimeSpan));
        table.Columns.Add("whsShipInvoiceNum", typeof(string));
        table.Columns.Add("syncId", typeof(Guid));
        table.Columns.Add("notAColumn", typeof(string));
        // The lower-case column names are expected to map onto the properties, DBNull to become
        // null, and notAColumn to be skipped.
        table.Rows.Add(12, "10A", TimeSpan.FromHours(14.5), DBNull.Value, syncId, "x");

        var record = table.ToList<ShippingRecord>().Single();

        Assert.Equal((12, "10A", TimeSpan.FromHours(14.5), null), (record.WhsShipId, record.WhsShipRunId, record.WhsShipTime, record.WhsShipInvoiceNum));
        Assert.Equal(syncId, record.SyncId);

        // ToDataTable goes the other way; SyncId is expected as a single string column.
        var back = new List<ExpressLeftBehind> { new() { ShipId = 3, StoreId = "101" } }.ToDataTable();
        Assert.Equal(3, back.Rows[0]["ShipId"]);
        Assert.Equal(typeof(string), back.Columns["SyncId"]!.DataType);
        Assert.Equal(1, back.Columns.Cast<DataColumn>().Count(c => c.ColumnName == "SyncId"));
    }
}
