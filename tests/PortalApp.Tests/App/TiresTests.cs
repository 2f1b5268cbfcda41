/*
 * Tests the tire warehouse pages end to end: picking claimed stock orders, completing one claim
 * and releasing another, and entering a delivery that is then signed for. Each test seeds its own
 * local rows through start.Db(), signs in, moves between pages by tapping labels and checks the
 * screen text along the way. It then reads the stored rows back to confirm picks, statuses, times
 * and the saved signature file.
 */
using PortalApp.Models;

namespace PortalApp.Tests.App;

[Collection("app")]
public class TiresTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    [Fact]
    public void OneClaimedTireOrderIsPickedAndCompletedAndAnotherReleased()
    {
        // Builds two claims held by the signed-in badge: ids 931 and 932, with start times of 9:00
        // and 10:00 (9 + i hours) and one item each.
        var claims = new[] { ("S931", "TP931", "TR-931"), ("S932", "TP932", "TR-932") }.Select((o, i) => new TireOrderCompleteCheckoff
        {
            Id = 931 + i, StoreId = o.Item1, PoNumber = o.Item2, PickerId = AppStart.Badge, OrderStatus = "Claimed", StartTime = TimeSpan.FromHours(9 + i), TotalItems = 1, SyncSource = "Server",
        }).ToList();
        // Each claim gets one line whose Id is ten times the claim's (9310, 9320) and whose
        // PartNumber is "TR-" plus the claim id, such as TR-931. The daily rows below describe
        // these lines as "Tire 9310" and "Tire 9320".
        var lines = claims.Select(c => new TireStockOrderCheckoff
        {
            Id = c.Id * 10, PoNumber = c.PoNumber, StoreId = c.StoreId, SequenceId = 1, Quantity = 2, Linecode = "TIR", PartNumber = "TR-" + c.Id, Zone = "TZ", RimSize = 16, SyncSource = "Server",
        }).ToList();
        using (var db = start.Db())
        {
            db.InsertAll(claims);
            db.InsertAll(lines);
            db.InsertAll(lines.Select(l => new DailyTireStockOrders { PoNumber = l.PoNumber, SequenceId = 1, PartNumber = l.PartNumber, Description = "Tire " + l.Id }));
        }
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run("tap Tire Warehouse");
        app.Run("tap Tire Stock Orders");

        // S931's claim is shown in the header label, and TP932's line is listed too, still
        // unpicked (False).
        var screen = app.Run("tap Start 2");
        Assert.Contains("Label \"S931 - TP931\"", screen);
        Assert.Contains("TP932 | 2 | TIR | TR-932 | 16 | Tire 9320 | False", screen);
        // Tapping TR-931's Picked cell turns that row's last column to True.
        Assert.Contains("TP931 | 2 | TIR | TR-931 | 16 | Tire 9310 | True", app.Run("tap TR-931@Picked"));
        // Completing asks for confirmation first. After Confirm, TP931 is gone and S932's claim
        // takes over the header.
        Assert.Contains("ALERT \"Confirm Complete\": Are you sure you want to complete this order with PO# TP931?", app.Run("tap Complete"));
        screen = app.Run("tap Confirm");
        Assert.DoesNotContain("TP931", screen);
        Assert.Contains("Label \"S932 - TP932\"", screen);
        // Release also asks first, and after Confirm the order drops out of the header.
        Assert.Contains("ALERT \"Confirm Unclaim\": Are you sure you want to unclaim this order with PO# TP932?", app.Run("tap Release"));
        screen = app.Run("tap Confirm");
        Assert.DoesNotContain("Label \"S932 - TP932\"", screen);
        Assert.Contains("- S932 (1) - TP932", screen); // offered for a claim again

        using var local = start.Db();
        // Rows are found by the SyncId of the seeded objects. The picked line records the
        // confirmation, the picker's badge and a pick time.
        var picked = local.Find<TireStockOrderCheckoff>(lines[0].SyncId);
        Assert.True(picked.PickConfirmed && picked.PickedBy == AppStart.Badge && picked.PickTime != null);
        var (completed, released) = (local.Find<TireOrderCompleteCheckoff>(claims[0].SyncId), local.Find<TireOrderCompleteCheckoff>(claims[1].SyncId));
        Assert.Equal("Complete", completed.OrderStatus);
        Assert.NotNull(completed.FinishTime);
        // A released claim is reset: its status goes back to Incomplete, and its picker and start
        // time are cleared to null.
        Assert.Equal(("Incomplete", (string)null, (TimeSpan?)null), (released.OrderStatus, released.PickerId, released.StartTime));
    }

    [Fact]
    public void ADeliveryIsAddedToItsRunAndSignedForOnItsRow()
    {
        using (var db = start.Db())
            db.Insert(new TireCustomer { TireAccount = "AC941", Name = "Garage 941", RunName = "Lanark AM" });
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run("tap Tire Warehouse");
        app.Run("tap Tire Deliveries");
        app.Run("tap Lanark AM");

        app.Run("tap Add");
        app.Run("pick Customer Garage 941");
        app.Run("type Invoice # INV941");
        app.Run("type Qty 2");
        // The receiver's initials are filled in from the typed name: John Smith gives JS.
        Assert.Contains("TextEdit [Receiver Initials] \"JS\"", app.Run("type Received By John Smith"));
        var screen = app.Run("tap Accept");
        Assert.DoesNotContain("DXPopup (open)", screen);
        Assert.Contains("AC941 | Garage 941 | INV941 | 2 | John Smith | ", screen);
        // Before signing, the row ends with a zero time received and False for signed.
        Assert.EndsWith(" | 00:00:00 | False", screen.Split('\n').First(l => l.Contains("INV941")));
        // Tapping the invoice starts signing through an alert. Ready shows the Save button, and
        // Save hides it and marks the row True.
        Assert.Contains("ALERT \"Sign for delivery\": Please click ready to begin signing for INV941.", app.Run("tap INV941"));
        Assert.Contains("DXButton \"Save\"", app.Run("tap Ready"));
        screen = app.Run("tap Save");
        Assert.DoesNotContain("DXButton \"Save\"", screen);
        Assert.EndsWith(" | True", screen.Split('\n').First(l => l.Contains("INV941")));

        using var local = start.Db();
        var delivery = local.Table<TireDelivery>().Single(d => d.Invoice == "INV941");
        // The delivery is stored with the tapped run, the signed-in badge as driver and today's
        // date.
        Assert.Equal(("AC941", "Lanark AM", AppStart.Badge, 2, "John Smith", DateTime.Today), (delivery.Customer, delivery.Run, delivery.Driver, delivery.Qty, delivery.Receiver, delivery.DateDelivered));
        Assert.True(delivery.IsSigned && delivery.Completed && delivery.TimeReceived > TimeSpan.Zero);
        // The file is named after the invoice and sits in a folder called Signatures- followed by
        // today's date in yyyy-MM-dd form, under DataDir/storage/Pictures.
        Assert.True(File.Exists(Path.Combine(start.DataDir, "storage", "Pictures", $"Signatures-{DateTime.Now:yyyy-MM-dd}", "INV941.png"))); // the signature, in shared storage
    }
}
