/*
 * Covers the tower department pages: picking zone stock orders, picking paint orders and
 * completing rush order requests. Each test seeds local rows, including the daily rows that supply
 * descriptions, signs in, and works the pages by tapping labels and cells. It then checks the
 * rendered rows and the stored pick fields, order statuses, finish times and, for stock lines, the
 * sync queue. Line builds the stock order lines that share one PO, store and zone.
 */
using PortalApp.Models;

namespace PortalApp.Tests.App;

[Collection("app")]
public class TowersTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    static StockOrderCheckoff Line(int id, int sequence, string part) => new()
    {
        Id = id, PoNumber = "PO9101", StoreId = "T91", SequenceId = sequence, Quantity = sequence, Linecode = "TWR", PartNumber = part, Zone = "T9A", SyncSource = "Server",
    };

    [Fact]
    public void ATowerOrdersLinesArePickedInThePickedColumnAndThenTheOrderCompletes()
    {
        // The claim's zone is T9 while its lines sit in T9A; the header shows the store and the
        // claim zone as "T91 - T9".
        var claim = new ZoneCompleteCheckoff { Id = 9101, StoreId = "T91", PoNumber = "PO9101", Zone = "T9", PickerId = AppStart.Badge, OrderStatus = "Claimed", StartTime = TimeSpan.FromHours(9), TotalItems = 2, SyncSource = "Server" };
        var lines = new[] { Line(9102, 1, "TW-1"), Line(9103, 2, "TW-2") };
        using (var db = start.Db())
        {
            db.Insert(claim);
            db.InsertAll(lines);
            // Each line gets its description from a daily row: sequence 1 becomes "Bracket 1".
            db.InsertAll(lines.Select(l => new DailyStockOrder { PoNumber = l.PoNumber, SequenceId = l.SequenceId, PartNumber = l.PartNumber, Description = "Bracket " + l.SequenceId }));
        }
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run("tap Tower Department");

        var screen = app.Run("tap Tower Orders");
        Assert.Contains("Label \"T91 - T9\"", screen);
        Assert.Contains("PO9101 | 1 | TWR | TW-1 | T9A | Bracket 1 | False", screen);
        Assert.Contains("Label \"T91 - T9\"", app.Run("tap Complete")); // refused while a line is unpicked
        // Once both lines are picked, the next Complete succeeds and the claim leaves the screen.
        app.Run("tap TW-1@Picked");
        Assert.Contains("PO9101 | 2 | TWR | TW-2 | T9A | Bracket 2 | True", app.Run("tap TW-2@Picked"));
        Assert.DoesNotContain("T91 - T9", app.Run("tap Complete"));

        using (var db = start.Db())
        {
            var picked = db.Table<StockOrderCheckoff>().Where(s => s.PoNumber == "PO9101").ToList();
            Assert.All(picked, s => Assert.True(s.PickConfirmed && s.PickedBy == AppStart.Badge && s.PickTime != null));
            // Each picked line must also be queued as an update ("U") for the StockOrderCheckoffs
            // table, matched by its SyncId.
            var queued = db.Table<SyncQueue>().Where(q => q.TableName == "StockOrderCheckoffs" && q.Operation == "U").Select(q => q.SyncId).ToList();
            Assert.All(lines, l => Assert.Contains(l.SyncId, queued));
            var done = db.Find<ZoneCompleteCheckoff>(claim.SyncId);
            Assert.Equal("Complete", done.OrderStatus);
            Assert.NotNull(done.FinishTime);
            // The order packing page lists tower lines too: these rows go.
            foreach (var table in new[] { "StockOrderCheckoffs", "DailyStockOrders", "ZoneCompleteCheckoff" })
                db.Execute($"DELETE FROM {table} WHERE PoNumber = ?", "PO9101");
        }
    }

    [Fact]
    public void APaintOrderIsPickedAndCompletedOnConfirmation()
    {
        // The paint order starts out Incomplete with no picker; the final check expects the
        // signed-in badge as picker after completion.
        var order = new PaintOrderCheckoff { Id = 9201, StoreId = "P92", PoNumber = "PP9201", TotalItems = 1, OrderStatus = "Incomplete", SyncSource = "Server" };
        var line = new PaintStockOrder { Id = 9202, PoNumber = "PP9201", StoreId = "P92", SequenceId = 1, Quantity = 4, Linecode = "PNT", PartNumber = "RED-92", SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.Insert(order);
            db.Insert(line);
            db.Insert(new DailyPaintOrder { PoNumber = "PP9201", SequenceId = 1, PartNumber = "RED-92", Description = "Red paint" });
        }
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run("tap Tower Department");

        // Paint rows show the PO, store, quantity, line code, part, a Paint label and the daily
        // description, followed by the picked flag.
        Assert.Contains("PP9201 | P92 | 4 | PNT | RED-92 | Paint | Red paint | False", app.Run("tap Paint Orders"));
        Assert.Contains("PP9201 | P92 | 4 | PNT | RED-92 | Paint | Red paint | True", app.Run("tap RED-92@Picked"));
        // Complete asks for confirmation before acting, and after Okay the order leaves the list.
        Assert.Contains("ALERT \"Confirm Completion\": Complete paint order with PO# PP9201?", app.Run("tap Complete"));
        Assert.DoesNotContain("PP9201", app.Run("tap Okay"));

        using var local = start.Db();
        var pickedLine = local.Find<PaintStockOrder>(line.SyncId);
        Assert.True(pickedLine.PickConfirmed && pickedLine.PickedBy == AppStart.Badge && pickedLine.PickTime != null);
        var done = local.Find<PaintOrderCheckoff>(order.SyncId);
        Assert.Equal(("Complete", AppStart.Badge), (done.OrderStatus, done.PickerId));
        Assert.NotNull(done.FinishTime);
    }

    [Fact]
    public void ARushRequestIsCompletedInItsCompleteColumnByAListedTowerUser()
    {
        // Two requests as the paint page makes them, with no ReqId yet.
        var request = new TowerOrderRequest { StoreId = "S93", PoNumber = "PO9301", Zone = "T3", LineCode = "RSH", Part = "R-93", Quantity = 5, RequestDateTime = DateTime.Today.AddHours(8) };
        using (var db = start.Db())
        {
            // A second request on the same PO, for part R-94 and an hour earlier, has no daily
            // description, so its row shows an empty description and stays incomplete.
            db.Insert(new TowerOrderRequest { StoreId = "S93", PoNumber = "PO9301", Zone = "T3", LineCode = "RSH", Part = "R-94", Quantity = 1, RequestDateTime = DateTime.Today.AddHours(7) });
            db.Insert(request);
            db.Insert(new DailyStockOrder { PoNumber = "PO9301", LineCode = "RSH", PartNumber = "R-93", Description = "Rush part" });
        }
        // Signing in with these arguments lands directly on the tower department page, which the
        // check on the screen's first line confirms.
        Assert.StartsWith("== TowersDepartmentPage", start.SignInAs("EMPAAA001", "Towers"));

        Assert.Contains("| S93 | PO9301 | T3 | RSH | R-93 | 5 | Rush part | False", app.Run("tap Rush Order Requests (Tower)"));
        // Tapping R-93's Complete cell marks only that row; R-94 stays False.
        var tapped = app.Run("tap R-93@Complete");
        Assert.Contains("| S93 | PO9301 | T3 | RSH | R-93 | 5 | Rush part | True", tapped);
        Assert.Contains("| S93 | PO9301 | T3 | RSH | R-94 | 1 |  | False", tapped);

        using var local = start.Db();
        // Completion is stored together with a completion time.
        var done = local.Find<TowerOrderRequest>(request.SyncId);
        Assert.True(done.Complete);
        Assert.NotNull(done.CompleteDateTime);
    }
}
