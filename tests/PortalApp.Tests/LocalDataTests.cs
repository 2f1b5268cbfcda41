/*
 * Tests initialization with progress reports, local inserts and updates that feed the sync queue,
 * list operations, and sync state kept across service instances. OpenAsync gives most tests a
 * DataService that is already initialized, and QueueFor reads the queue entries recorded for a
 * single SyncId. Tests that share tables clear them first, and the sync state test uses a table
 * name built from a new Guid so its rows cannot collide with others.
 */
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.Tests;

/// <summary>
/// DataService over SqliteService over a real SQLite file, as the app joins them.
/// </summary>
[Collection("LocalDb")]
public class LocalDataTests
{
    /// <summary>
    /// Keeps every progress report in order, so tests can check which steps were reported and count
    /// them. The third item, reported as color, is read back as detail.
    /// </summary>
    internal sealed class Reports : IProgress<(double percentComplete, string message, string color)>
    {
        public readonly List<(double value, string message, string detail)> Items = new();
        public void Report((double percentComplete, string message, string color) value) => Items.Add(value);
    }

    internal static async Task<DataService> OpenAsync()
    {
        TestPlatform.Init();
        var data = new DataService(new SqliteService(), new DataContextService());
        // 0 is the starting progress and 1 the share given to initialization; the returned end
        // point isn't needed here.
        await data.InitializeAsync(new Reports(), 0, 1);
        return data;
    }

    static Task<List<SyncQueue>> QueueFor(DataService data, string syncId) =>
        data.GetLocalTableAsync<SyncQueue>(q => q.SyncId == syncId);

    [Fact]
    public async Task InitializeReportsItsShareOnceAndNotAgain()
    {
        TestPlatform.Init();
        var data = new DataService(new SqliteService(), new DataContextService());
        var reports = new Reports();

        // Initialization returns its start plus its share, 0.1 + 0.4 = 0.5, compared to six
        // decimal places to absorb floating-point error.
        Assert.Equal(0.5, await data.InitializeAsync(reports, 0.1, 0.4), 6);
        Assert.Contains(reports.Items, r => r.detail == "Initialize Sqlite Service");
        Assert.Contains(reports.Items, r => r.detail == "Checking Triggers...");
        Assert.Contains(typeof(SyncQueue), data.GetLocalTableSnapshot());

        var count = reports.Items.Count;
        // A second call on the same instance just returns its start, 0.7, and adds no reports, so
        // initialization runs only once.
        Assert.Equal(0.7, await data.InitializeAsync(reports, 0.7, 0.4));
        Assert.Equal(count, reports.Items.Count);
    }

    [Fact]
    public async Task LocalChangesAreQueuedAndServerRowsAreNot()
    {
        var data = await OpenAsync();
        // The delivery is marked dirty; inserting it queues one "I" entry for its SyncId.
        var delivery = new TireDelivery { Id = Guid.NewGuid(), Customer = "C1", Invoice = "INV1", Qty = 2, IsDirty = true };

        await data.InsertLocalAsync(delivery);
        Assert.Equal(["I"], (await QueueFor(data, delivery.SyncId)).Select(q => q.Operation));

        delivery.Qty = 3;
        // A queued update tags the row as coming from Client and adds a second queue entry.
        await data.UpdateLocalAsync(delivery);
        Assert.Equal("Client", delivery.SyncSource);
        Assert.Equal(2, (await QueueFor(data, delivery.SyncId)).Count);

        delivery.Qty = 4;
        // With shouldAddToQueue false, the row is tagged Server and no entry is added, yet the new
        // Qty still reaches the table.
        await data.UpdateLocalAsync(delivery, shouldAddToQueue: false);
        Assert.Equal("Server", delivery.SyncSource);
        Assert.Equal(2, (await QueueFor(data, delivery.SyncId)).Count);
        Assert.Equal(4, (await data.GetLocalTableAsync<TireDelivery>(d => d.SyncId == delivery.SyncId)).Single().Qty);
    }

    [Fact]
    public async Task ListsAreInsertedUpdatedQueriedAndRemoved()
    {
        var data = await OpenAsync();
        // Clearing first means the counts and the Empty checks below see only these two pouches.
        await data.ClearLocalTableAsync<MailPouch>();
        var pouches = new List<MailPouch>
        {
            new() { StoreId = "101", Quantity = 1, Date = DateTime.Today },
            new() { StoreId = "102", Quantity = 1, Date = DateTime.Today },
        };

        Assert.Equal(2, await data.InsertLocalAsync(pouches));
        pouches.ForEach(p => p.Quantity = 5);
        Assert.Equal(2, await data.UpdateLocalAsync(pouches, false));
        Assert.All(await data.GetLocalTableAsync<MailPouch>(), p => Assert.Equal(5, p.Quantity));
        // MailPouch rows live in the DailyMailPouches table, which is why the raw query names that
        // table.
        Assert.Equal("102", (await data.RunLocalQueryAsync<MailPouch>("SELECT * FROM DailyMailPouches WHERE StoreId = ?", ["102"])).Single().StoreId);

        // Removing one pouch returns 1, and removing the whole list then also returns 1, because
        // only the second pouch is still there.
        Assert.Equal(1, await data.RemoveLocalAsync(pouches[0]));
        Assert.Equal(1, await data.RemoveLocalAsync(pouches));
        Assert.Empty(await data.GetLocalTableAsync<MailPouch>());

        await data.InsertLocalAsync(pouches);
        await data.ClearLocalTableAsync<MailPouch>();
        Assert.Empty(await data.GetLocalTableAsync<MailPouch>());
    }

    [Fact]
    public async Task SyncStateIsStoredAndReadBackOnTheNextStart()
    {
        var data = await OpenAsync();
        var state = new SyncStateService(data);
        var table = "Test" + Guid.NewGuid().ToString("N");

        // A table with no stored state reads as 0.
        Assert.Equal(0, state.Get(table));
        await state.Set(table, 5);
        await state.Set(table, 9);

        // A fresh instance loads the stored state during initialization and reads 9, the last
        // value set. The second Set replaced the first row rather than adding one.
        var next = new SyncStateService(data);
        await next.InitializeAsync(new Reports(), 0, 0.1);
        Assert.Equal(9, next.Get(table));
        Assert.Single(await data.GetLocalTableAsync<SyncState>(s => s.TableName == table));
    }
}
