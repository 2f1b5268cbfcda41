/*
 * Drives the bulk lead's pages against rows seeded into the local database as a sync leaves them,
 * then reads back what each action saved. Each test signs in again as the lead with the single
 * Bulk role. Distinct store numbers (801 to 808) and ids keep one test's rows apart from another's
 * in the shared database. The tests cover previewing a run and starting and releasing a claim,
 * completing bulk packing with its sync-queue entries, toggling overstock requests with a TCP
 * announcement, and listing the user's requests of today.
 */
using System.Net.Sockets;
using System.Text.Json;
using PortalApp.Models;

namespace PortalApp.Tests.App;

[Collection("app")]
public class BulkTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;
    const string Lead = "USRMMM001"; // the badge the bulk department page shows every job to

    // Signs in as the bulk lead, whose only role opens the bulk department page.
    string OpenBulkDepartment() => start.SignInAs(Lead, "Bulk");

    [Fact]
    public void ARunsStoresArePreviewedTheLeadsClaimStartedAndReleased()
    {
        using (var db = start.Db())
        {
            // Three jobs of run 97 in zone BU: 801 and 802 are incomplete, and 803 is already
            // claimed by the lead from 10:00. That claim is what the Start (1) button counts and
            // why 803 is left out of the store list.
            foreach (var (id, store, status) in new[] { (9101, "801", "Incomplete"), (9102, "802", "Incomplete"), (9103, "803", "Claimed") })
                db.Insert(new ZoneCompleteCheckoff { Id = id, StoreId = store, PoNumber = "P" + store, Zone = "BU", Run = "97", TotalItems = 2, OrderStatus = status,
                    PickerId = status == "Claimed" ? Lead : "", StartTime = status == "Claimed" ? TimeSpan.FromHours(10) : null, SyncSource = "Server" });
            // Daily stock order lines for 801 and 802 feed the preview, and the checkoff line for
            // 803 is what the started claim shows.
            foreach (var (store, zone, description) in new[] { ("801", "BU1", "Wiper blade"), ("802", "BU2", "Brake drum") })
                db.Insert(new DailyStockOrder { StoreId = store, PoNumber = "P" + store, SequenceId = 1, Zone = zone, Quantity = 2, LineCode = "WIP", PartNumber = "W-" + store, Description = description });
            db.Insert(new StockOrderCheckoff { Id = 9201, StoreId = "803", PoNumber = "P803", SequenceId = 1, Quantity = 2, Linecode = "WIP", PartNumber = "W-803", Zone = "BU1", SyncSource = "Server" });
        }
        Assert.StartsWith("== BulkDepartmentPage", OpenBulkDepartment());
        Assert.Contains("DXButton \"Start (1)\"", app.Run("tap Bulk Orders"));
        app.Run("pick Run 97");

        var stores = app.Run("tap Show Stores");
        Assert.Contains("CheckEdit \"801 (2)\"", stores);
        Assert.Contains("CheckEdit \"802 (2)\"", stores);
        Assert.DoesNotContain("803 (2)", stores);
        // Only 801 is checked, so the preview lists its line and not 802's Brake drum.
        app.Run("tap 801 (2)");
        var preview = app.Run("tap Preview");
        Assert.Contains("* 801 | P801 | BU1 | Wiper blade", preview);
        Assert.DoesNotContain("Brake drum", preview);

        // Start opens the lead's existing claim on 803, not the previewed 801.
        var started = app.Run("tap Start (1)");
        Assert.Contains("Label \"BU - 803\"", started);
        Assert.Contains("P803 | 803 | 2 | WIP | W-803 | BU1 |  | False", started);
        Assert.DoesNotContain("Wiper blade", started);

        Assert.Contains("ALERT \"Release Order Claim\": Release zone order for location 803?", app.Run("tap Release"));
        var released = app.Run("tap Okay");
        Assert.DoesNotContain("BU - 803", released);
        Assert.Contains("DXButton \"Start\"", released);
        // Release puts the claim row back to Incomplete, with no picker and no start time, and the
        // button loses its count.
        using (var db = start.Db())
        {
            var claim = db.Table<ZoneCompleteCheckoff>().First(z => z.Id == 9103);
            Assert.Equal(("Incomplete", "", (TimeSpan?)null), (claim.OrderStatus, claim.PickerId, claim.StartTime));
        }
    }

    [Fact]
    public void AStoreWhoseBulkLinesArePickedIsPackedOnCompletion()
    {
        // Both of store 804's BU3 lines are pick-confirmed, but 807's one line is not, so only 804
        // is listed as ready for packing.
        using (var db = start.Db())
            foreach (var (id, store, part, picked) in new[] { (9301, "804", "A-1", true), (9302, "804", "A-2", true), (9303, "807", "A-3", false) })
                db.Insert(new StockOrderCheckoff { Id = id, StoreId = store, PoNumber = "P" + store, SequenceId = id, Quantity = 3, Linecode = "ACD", PartNumber = part, Zone = "BU3", PickConfirmed = picked, SyncSource = "Server" });
        OpenBulkDepartment();

        var ready = app.Run("tap Bulk Order Packing");
        Assert.Contains("- 804", ready);
        Assert.DoesNotContain("- 807", ready);
        var lines = app.Run("pick Store 804");
        // 6 items is the sum of the two lines' quantities of 3.
        Assert.Contains("Label \"6 items\"", lines);
        Assert.Contains("P804 | 804 |  | 3 | ACD | A-2 | BU3", lines);

        Assert.Contains("ALERT \"Confirm Completion\": Complete bulk packing for 804?", app.Run("tap Complete"));
        Assert.DoesNotContain("- 804", app.Run("tap Okay"));
        using var check = start.Db();
        var packed = check.Table<StockOrderCheckoff>().Where(c => c.StoreId == "804").ToList();
        // Completion marks each of 804's lines confirmed by the lead, with a date. It also queues
        // an update ("U") for each one under StockOrderCheckoffs in the sync queue.
        Assert.All(packed, c => Assert.Equal((true, Lead, true), (c.Confirmed, c.ConfirmedBy, c.DateConfirmed != null)));
        var queued = check.Table<SyncQueue>().Where(q => q.TableName == "StockOrderCheckoffs" && q.Operation == "U").Select(q => q.SyncId).ToList();
        Assert.All(packed, c => Assert.Contains(c.SyncId, queued));
    }

    [Fact]
    public void AnOverstockRequestIsFulfilledAndUnfulfilledByTappingIt()
    {
        using (var db = start.Db())
            db.Insert(new OverstockRequest { ReqId = 9401, Employee = "EMP806", Store = "806", LineCode = "FIL", Part = "BLK-806", Quantity = 4, RequestQuantity = 2, DateRequested = DateTime.Now, SyncSource = "Server" });
        OpenBulkDepartment();
        // Opens a new connection on each call, so it reads the row as the app last saved it.
        OverstockRequest Saved() { using var db = start.Db(); return db.Table<OverstockRequest>().First(r => r.ReqId == 9401); }

        Assert.Contains("806 | FIL | BLK-806 | EMP806 | 2 | False", app.Run("tap Overstock Requests (Bulk)"));
        // Another tablet's request, once stored here, is announced over TCP: the list reloads at once.
        using (var db = start.Db())
            db.Insert(new OverstockRequest { Employee = "EMP806", Store = "806", LineCode = "FIL", Part = "FLT-806", RequestQuantity = 1, DateRequested = DateTime.Now, SyncSource = "Server" });
        // The message carries only its type with an empty payload, so the new row can reach the
        // list only from the database.
        using (var tablet = new StreamWriter(new TcpClient(PortalApp.AppConfig.LocalAddress, 47401).GetStream()))
            tablet.WriteLine(JsonSerializer.Serialize(new TcpMessage { Type = TcpMessageType.OverstockRequest, Payload = "{}" }));
        // Polls the screen for up to 5 seconds until the announced request appears.
        Assert.True(SpinWait.SpinUntil(() => app.Show().Contains("806 | FIL | FLT-806 | EMP806 | 1 | False"), 5000));

        // Each tap on a request's part toggles it. The first tap sets it fulfilled with a date,
        // and the second clears both.
        Assert.Contains("806 | FIL | BLK-806 | EMP806 | 2 | True", app.Run("tap BLK-806"));
        Assert.True(Saved() is { IsFulfilled: true, DateFulfilled: not null });

        Assert.Contains("806 | FIL | BLK-806 | EMP806 | 2 | False", app.Run("tap BLK-806"));
        Assert.True(Saved() is { IsFulfilled: false, DateFulfilled: null });
    }

    [Fact]
    public void TheUsersRequestsOfTodayAreListed()
    {
        // Three requests for store 808: the lead's from today, the lead's from yesterday and
        // another employee's from today. Only the first is expected in the list.
        using (var db = start.Db())
            foreach (var (employee, part, day) in new[] { (Lead, "BLK-808A", 0), (Lead, "BLK-808B", -1), ("EMP808", "BLK-808C", 0) })
                db.Insert(new OverstockRequest { Employee = employee, Store = "808", LineCode = "FIL", Part = part, RequestQuantity = 1, DateRequested = DateTime.Now.AddDays(day), SyncSource = "Server" });
        OpenBulkDepartment();

        var screen = app.Run("tap View Overstock Requests");

        Assert.StartsWith("== ViewRequestedOverstockPage", screen);
        Assert.Contains("808 | FIL | BLK-808A | 1 | False", screen);
        Assert.DoesNotContain("BLK-808B", screen);
        Assert.DoesNotContain("BLK-808C", screen);
    }
}
