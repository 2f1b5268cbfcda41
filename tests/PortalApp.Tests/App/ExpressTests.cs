/*
 * Tests the Express Department pages against a seeded local database: picking stock-order lines
 * and the zone completion this triggers, overstock requests with their once-per-day refusal, mail
 * pouch counts and weekly productivity. SeedOrder writes one store's order as the sync leaves it,
 * and Open signs in as the lead and follows a link on the department page. The badge and
 * SignInAsLead come from DepartmentJobsTests through the static import.
 */
using PortalApp.Models;
using static PortalApp.Tests.App.DepartmentJobsTests;

namespace PortalApp.Tests.App;

[Collection("app")]
public class ExpressTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    // Two express lines and a tower line of one store's order, as the morning's sync leaves them, and the store's express zone.
    void SeedOrder()
    {
        // Overstock requests are cleared too, so the once-per-day refusal in the request test
        // starts from an empty table.
        using var db = start.Db();
        db.DeleteAll<StockOrderCheckoff>();
        db.DeleteAll<ZoneCompleteCheckoff>();
        db.DeleteAll<OverstockRequest>();
        // Each line's Id is also its sequence. P1 and P2 sit in express zones EX1 and EX2, and P3
        // in tower zone TA is there to show it is filtered out.
        foreach (var (id, part, zone) in new[] { (1, "P1", "EX1"), (2, "P2", "EX2"), (3, "P3", "TA") })
            db.Insert(new StockOrderCheckoff { Id = id, PoNumber = "PO71", StoreId = "4501", SequenceId = id, Quantity = 2, Linecode = "ABC", PartNumber = part, Zone = zone, SyncSource = "Server" });
        // A single zone row "EX" for store 4501 and PO71 stands for both express zones; the
        // picking test watches its status change.
        db.Insert(new ZoneCompleteCheckoff { Id = 8, Zone = "EX", StoreId = "4501", PoNumber = "PO71", OrderStatus = "Open", SyncSource = "Server" });
    }

    /// <summary>
    /// Signs in as the lead, whose roles show the Express Department button, and returns the screen
    /// of the chosen link.
    /// </summary>
    string Open(string link)
    {
        SignInAsLead(start);
        app.Run("tap Express Department");
        return app.Run($"tap {link}");
    }

    [Fact]
    public void PickingAnExpressOrdersLinesCompletesItsStoresZone()
    {
        SeedOrder();
        var screen = Open("Express Stock Orders");
        // Rows read PO | Store | Quantity | LineCode | Part | Zone | picker | pick confirmed; the
        // TA line P3 is not listed.
        Assert.Contains(" PO71 | 4501 | 2 | ABC | P2 | EX2 |  | False\n", screen);
        Assert.DoesNotContain("P3", screen);

        // The first picked line claims the store's zone, so the status is checked between the two
        // picks.
        app.Run("tap P1@✔");
        using (var db = start.Db())
            Assert.Equal("Claimed", db.Table<ZoneCompleteCheckoff>().Single().OrderStatus);
        // Picking the last express line sets the zone to Complete with the picker and a finish
        // time.
        screen = app.Run("tap P2@✔");

        Assert.Contains(" PO71 | 4501 | 2 | ABC | P2 | EX2 |  | True\n", screen);
        using var check = start.Db();
        var zone = check.Table<ZoneCompleteCheckoff>().Single();
        Assert.Equal(("Complete", Lead), (zone.OrderStatus, zone.PickerId));
        Assert.NotNull(zone.FinishTime);
        // The two picked lines record the lead as picker, and the unpicked tower line maps to
        // null.
        Assert.Equal(new[] { Lead, Lead, null }, check.Table<StockOrderCheckoff>().OrderBy(c => c.Id).Select(c => c.PickConfirmed ? c.PickedBy : null));
    }

    [Fact]
    public void AnOverstockRequestByLongPressIsSavedOnceAndItsRepeatRefused()
    {
        SeedOrder();
        using (var db = start.Db())
        {
            db.DeleteAll<NapaStore>();
            db.DeleteAll<WarehouseLineCode>();
            // The store is listed on the request form by both its numbers, as "4501 (Z45)".
            db.Insert(new NapaStore { Id = 1, NapaStoreId = 4501, CaltelioStoreId = "Z45" });
            db.Insert(new WarehouseLineCode { lcId = 1, LineCode = "ABC" });
        }
        Open("Express Stock Orders");
        // A long press on P1 opens a numeric editor holding the line's quantity, 2; the request is
        // for 1.
        Assert.Contains("NumericEdit #NumberEdit Value=2", app.Run("longpress P1"));
        app.Run("type NumberEdit 1");
        app.Run("tap Request");
        // The refusal shows only as a toast written to the console, so output is captured for the
        // repeat. The finally block puts the previous writer back even if a command throws.
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        try
        {
            app.Run("longpress P1");
            app.Run("tap Request");
        }
        finally { Console.SetOut(console); }

        Assert.Contains("[toast] Request has already been submitted today", printed.ToString());
        using (var db = start.Db())
        {
            var request = db.Table<OverstockRequest>().Single();
            // One request row is saved with the line quantity 2, the requested 1 and priority set;
            // the repeat added none.
            Assert.Equal((Lead, "4501", "ABC", "P1", 2, 1, true), (request.Employee, request.Store, request.LineCode, request.Part, request.Quantity, request.RequestQuantity, request.Priority));
        }
        // The request form lists the store by its NAPA and portal numbers, and knows the request by its number alone.
        app.Run("back");
        app.Run("tap Request Overstock");
        app.Run("pick StoreSelector 4501 (Z45)");
        app.Run("pick LineCodeSelector ABC");
        // The part is typed in lower case and still matches the saved P1 request, so Submit is
        // refused.
        app.Run("type PartSelector p1");
        Assert.Contains("ALERT \"Notice\": Part has already been requested for this store", app.Run("tap Submit"));
        app.Run("tap Cancel");
    }

    [Fact]
    public void AMailPouchIsAddedAndAnotherOfTheSameStoreRaisesItsQuantity()
    {
        using (var db = start.Db())
        {
            // Seeds one portal store 101, one other-numbered store 4501 and an existing pouch of 2
            // for 101B dated today.
            db.DeleteAll<MailPouch>();
            db.DeleteAll<PortalStore>();
            db.DeleteAll<NapaStore>();
            db.Insert(new PortalStore { StoreId = "101" });
            db.Insert(new NapaStore { Id = 1, NapaStoreId = 4501, CaltelioStoreId = "Z45" });
            db.Insert(new MailPouch { Id = 5, StoreId = "101B", Quantity = 2, Date = DateTime.Today, SyncSource = "Server" });
        }
        Assert.StartsWith("== MailPouchCheckoffPage", Open("Mail Pouch Checkoff"));

        // The store box lists 4501 with an N suffix before the portal store 101 with a B suffix.
        Assert.Contains("ComboBoxEdit [Store]\n  - 4501N\n  - 101B\n", app.Run("tap New"));
        app.Run("pick Store 4501N");
        app.Run("tap Add");
        app.Run("tap New");
        app.Run("pick Store 101B");
        // Adding 101B again raises today's existing pouch from 2 to 3 instead of adding a second
        // row; 4501N is a new row with quantity 1.
        var screen = app.Run("tap Add");

        Assert.Contains(" 101B | 3 | [Delete]\n", screen);
        Assert.Contains(" 4501N | 1 | [Delete]\n", screen);
        using var check = start.Db();
        Assert.Equal(new[] { ("101B", 3), ("4501N", 1) }, check.Table<MailPouch>().OrderBy(p => p.StoreId).ToList().Select(p => (p.StoreId, p.Quantity)));
    }

    [Fact]
    public void TheProductivityPageShowsThisWeeksRowsAndLastWeeksOnPrevious()
    {
        // Monday of the current week: DayOfWeek counts Sunday as 0, so (0 + 6) % 7 goes back 6
        // days from a Sunday, and a Wednesday (3) goes back 2.
        var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        using (var db = start.Db())
        {
            db.DeleteAll<ExpressProductivity>();
            db.Insert(new ExpressProductivity { Id = 1, Employee = "EMPX1", FirstName = "Ann", StartDate = monday, Monday = 12, Total = 12, MondayHours = 4, TotalHours = 4, SyncSource = "Server" });
            // Bob's row starts the previous Monday, so it belongs only to the previous week's
            // view.
            db.Insert(new ExpressProductivity { Id = 2, Employee = "EMPX2", FirstName = "Bob", StartDate = monday.AddDays(-7), Monday = 7, Total = 7, SyncSource = "Server" });
        }

        var screen = Open("Express Productivity");

        // Rows read name | Monday count | Monday hours, then blank count and hours pairs for the
        // other days, and end with Total | TotalHours.
        Assert.Contains(" Ann | 12 | 4 |  |  |  |  |  |  |  |  |  |  |  |  |  | 12 | 4\n", screen);
        Assert.DoesNotContain("Bob", screen);
        screen = app.Run("tap Previous Week");
        Assert.Contains(" Bob | 7 |  |", screen);
        Assert.DoesNotContain("Ann", screen);
    }
}
