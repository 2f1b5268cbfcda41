/*
 * Drives the app host through text commands ("tap", "pick", "type", "show", "longpress") that
 * return a text rendering of the current screen, covering four department jobs: tower overstock,
 * shipping order packing, returns corrections and outgoing tire shipments. Every test in the "app"
 * collection shares one AppStart fixture and its local database. So each test first clears the
 * tables it reads and seeds its own rows through start.Db(), then signs in, navigates and acts.
 * Afterwards it opens a fresh connection and checks the saved rows against what the screen showed.
 * SignInAsLead and Lead are also used by the other test classes.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using PortalApp.Models;
using PortalApp.ViewModels;

namespace PortalApp.Tests.App;

/// <summary>Tower overstock, order packing, returns management and outgoing tires, through their pages.</summary>
[Collection("app")]
public class DepartmentJobsTests(AppStart start)
{
    /// <summary>
    /// The host from the shared fixture; each Run returns the rendered screen after the command,
    /// which the asserts search as plain text.
    /// </summary>
    readonly PortalApp.Host.AppHost app = start.App;

    // A badge that the department pages list for their buttons (tower overstock, express orders, the
    // extinguisher and warehouse inspections), with the roles that show its department buttons.
    internal const string Lead = "EMPCCC001";

    /// <summary>
    /// Passes the lead badge with a comma-separated role list, so the Towers, Shipping, Returns and
    /// Express department buttons are shown; returns whatever SignInAs returns.
    /// </summary>
    internal static string SignInAsLead(AppStart start) => start.SignInAs(Lead, "Towers, Tires, Express, Shipping, Returns, Team Leader");

    // The server takes new and deleted entries; it can't be reached here, and its refusal takes a moment.
    static void WaitForTheServer() => Thread.Sleep(3000);

    /// <summary>
    /// Seeds two line codes for the Line Code picker and two server-synced overstock rows, then
    /// checks that adds and deletes wait on the server while edits are saved locally.
    /// </summary>
    [Fact]
    public void TowerOverstockIsAddedEditedAndDeletedFromItsGrid()
    {
        using (var db = start.Db())
        {
            // The fixture's database outlives a single test, so both tables are emptied before the
            // fixed Ids 71 and 72 and the line codes are inserted.
            db.DeleteAll<TowerOverstock>();
            db.DeleteAll<WarehouseLineCode>();
            db.InsertAll(new[] { new WarehouseLineCode { lcId = 1, LineCode = "ABC" }, new WarehouseLineCode { lcId = 2, LineCode = "XYZ" } });
            db.InsertAll(new[] { new TowerOverstock { Id = 71, LineCode = "ABC", OSLocation = "N", TowerLocation = "TA", RecBay = "5", SyncSource = "Server" },
                new TowerOverstock { Id = 72, LineCode = "XYZ", OSLocation = "P", TowerLocation = "TB", RecBay = "7", SyncSource = "Server" } });
        }
        SignInAsLead(start);
        app.Run("tap Tower Department");
        // Grid rows read LineCode | OSLocation | TowerLocation | RecBay, followed by the row's
        // buttons.
        Assert.Contains("XYZ | P | TB | 7 | [Edit] [Delete]\n", app.Run("tap Manage Tower Overstock"));

        // New and deleted entries go to the server first: unreachable here, the new form stays open and the row stays.
        Assert.Contains("DXPopup #NewForm (open)", app.Run("tap New"));
        app.Run("pick Line Code XYZ");
        app.Run("pick Tower Location TC");
        app.Run("tap Accept");
        // The pause lets the refused server call finish, so the check below sees the form as it
        // stays after the failure rather than mid-request.
        WaitForTheServer();
        Assert.Contains("DXPopup #NewForm (open)", app.Run("show"));
        app.Run("tap Cancel");

        // "ABC@Edit" taps the Edit button in the row labelled ABC; the edit form preselects that
        // row's saved overstock location, N.
        Assert.Contains("ComboBoxEdit #LocationSelector [Overstock Location] SelectedItem=N", app.Run("tap ABC@Edit"));
        app.Run("pick Overstock Location Q");
        app.Run("type Rec Bay 9");
        // Unlike add and delete, Update is applied without the server, so the grid at once shows Q
        // and 9 for row 71.
        Assert.Contains("ABC | Q | TA | 9 | [Edit] [Delete]\n", app.Run("tap Update"));

        Assert.Contains("ALERT \"Confirm Deletion\"", app.Run("tap XYZ@Delete"));
        app.Run("tap Okay");
        WaitForTheServer();

        // Both Ids remain: the add created no row and the refused delete kept 72, while row 71
        // carries the local edit.
        using var check = start.Db();
        var rows = check.Table<TowerOverstock>().OrderBy(o => o.Id).ToList();
        Assert.Equal(new[] { 71, 72 }, rows.Select(o => o.Id));
        Assert.Equal(("Q", "9"), (rows[0].OSLocation, rows[0].RecBay));
    }

    /// <summary>
    /// Seeds three orders claimed by the lead and one open order, each with a TA, an EX1 and a BU1
    /// line, then completes, packs, releases and previews them.
    /// </summary>
    [Fact]
    public void AShippingOrdersLinesArePackedCompletedReleasedAndPreviewed()
    {
        using (var db = start.Db())
        {
            db.DeleteAll<PackingCompleteCheckoff>();
            db.DeleteAll<StockOrderCheckoff>();
            db.DeleteAll<DailyStockOrder>();
            // Three orders this packer claimed (the latest first on the page) and one still open.
            foreach (var (po, minute) in new[] { ("PO81", 3), ("PO82", 2), ("PO83", 1), ("PO84", 0) })
            {
                // Store ids come from the PO digits: "PO81"[2..] is "81", giving "181B". Minutes
                // 3, 2 and 1 claim PO81 to PO83 for the lead at 10:03, 10:02 and 10:01. Minute 0
                // leaves PO84 unclaimed, "Incomplete" and with no start time.
                db.Insert(new PackingCompleteCheckoff { PoNumber = po, StoreId = "1" + po[2..] + "B", TotalItems = 2, PackerId = minute > 0 ? Lead : "",
                    StartTime = minute > 0 ? new TimeSpan(10, minute, 0) : null, OrderStatus = minute > 0 ? "Claimed" : "Incomplete", SyncSource = "Server" });
                foreach (var (seq, zone) in new[] { (1, "TA"), (2, "EX1"), (3, "BU1") })
                {
                    // Line Ids are the PO number times ten plus the sequence, e.g. PO82 sequence 3
                    // gives 823; the asserts below order on these Ids.
                    db.Insert(new StockOrderCheckoff { Id = int.Parse(po[2..]) * 10 + seq, PoNumber = po, StoreId = "1" + po[2..] + "B", SequenceId = seq, Quantity = 1, Linecode = "ABC", PartNumber = $"{po}-{seq}", Zone = zone, SyncSource = "Server" });
                    db.Insert(new DailyStockOrder { PoNumber = po, StoreId = "1" + po[2..] + "B", SequenceId = seq, Quantity = 1, LineCode = "ABC", PartNumber = $"{po}-{seq}", Zone = zone, Description = "Part " + seq });
                }
            }
        }
        SignInAsLead(start);
        app.Run("tap Shipping Department");
        app.Run("tap Tower Order Packing");
        // The Start button carries the count of the three claimed orders; the latest claim, PO81
        // at 10:03, opens first.
        var screen = app.Run("tap Start (3)");
        Assert.Contains("Label \"181B - PO81\"", screen);
        // The page lists PO81's TA and EX1 lines but not its BU1 line, PO81-3.
        Assert.DoesNotContain("PO81-3", screen);

        app.Run("tap PO81-1@PackConfirmed");
        app.Run("tap PO81-2@PackConfirmed");
        // With both listed lines confirmed, Complete asks for PO81; the Pack prompt that follows
        // names the next claimed order, PO82.
        Assert.Contains("ALERT \"Confirm Completion\": Complete order with PO# PO81?", app.Run("tap Complete"));
        app.Run("tap Okay");
        Assert.Contains("ALERT \"Confirm Completion\": Pack order with PO# PO82?", app.Run("tap Pack"));
        app.Run("tap Okay");
        // Release gives up the claim on the remaining order, PO83.
        Assert.Contains("ALERT \"Release Order Claim\"", app.Run("tap Release"));
        screen = app.Run("tap Okay");
        Assert.Contains("DXButton \"Start\"", screen);
        // With no claimed order left, the Start button returns and the released PO83 is listed
        // among the open orders as 183B with its two items.
        Assert.Contains("  - 183B (2)\n", screen);

        app.Run("pick Orders 184B (2)");
        screen = app.Run("tap Preview");
        // Preview rows read Zone | blank | PO | Store | Sequence | Quantity | LineCode |
        // PartNumber; as on the packing page, the BU1 line is left out.
        Assert.Contains(" TA |  | PO84 | 184B | 1 | 1 | ABC | PO84-1 |", screen);
        Assert.Contains(" EX1 |  | PO84 | 184B | 2 | 1 | ABC | PO84-2 |", screen);
        Assert.DoesNotContain("PO84-3", screen);
        using var check = start.Db();
        // Ordered by PO: PO81 completed, PO82 packed, and both the released PO83 and the
        // never-claimed PO84 are Incomplete.
        Assert.Equal(new[] { "Complete", "Packed", "Incomplete", "Incomplete" }, check.Table<PackingCompleteCheckoff>().OrderBy(c => c.PoNumber).Select(c => c.OrderStatus));
        // PO81's two lines were confirmed by tap, while packing PO82 confirmed all three of its
        // lines, BU1 included; Ids 811, 812, 821, 822 and 823 give this order.
        Assert.Equal(new[] { "PO81-1", "PO81-2", "PO82-1", "PO82-2", "PO82-3" }, check.Table<StockOrderCheckoff>().Where(c => c.Confirmed && c.ConfirmedBy == Lead).OrderBy(c => c.Id).Select(c => c.PartNumber));
    }

    [Fact]
    public void CancelClosesTheReturnsCorrectionPopup()
    {
        SignInAsLead(start);
        app.Run("tap Returns Department");
        Assert.StartsWith("== ReturnsManagementPage", app.Run("tap Manage Return Skids"));
        // The day rows come from the server's return skids, which can't be reached here: its answer is handed to the page's list.
        var vm = app.Services.GetRequiredService<ReturnsManagementViewModel>();
        MainThread.BeginInvokeOnMainThread(() => vm.ReturnSkids = new() { new() { ReturnDate = DateTime.Today, NewReturns = 2, NewCompleted = "1/2", CoreCompleted = "0/0" } });
        app.Run("show");

        // "1/2@Correct" targets the Correct button in the row whose new-returns cell reads 1/2.
        Assert.Contains("(open)", app.Run("tap 1/2@Correct"));
        var screen = app.Run("tap Cancel");

        Assert.DoesNotContain("(open)", screen);
        // Cancel closes the popup and removes its form, whose Return Type field no longer appears.
        Assert.DoesNotContain("Return Type", screen);
    }

    /// <summary>
    /// Changes an outgoing tire shipment's store and loose count, and checks that its run and
    /// driver follow the new store.
    /// </summary>
    [Fact]
    public void AnOutgoingTireShipmentIsEditedAndUpdated()
    {
        using (var db = start.Db())
        {
            db.DeleteAll<ShippingRecord>();
            db.DeleteAll<PortalStore>();
            db.DeleteAll<NapaStore>();
            db.DeleteAll<ShippingRun>();
            db.DeleteAll<ShippingRunStore>();
            db.DeleteAll<ShippingDriver>();
            // Portal stores are seeded as "12" and "40", while the run-store links name them "12B"
            // and "40B", the form the store selector lists.
            db.InsertAll(new[] { new PortalStore { StoreId = "12" }, new PortalStore { StoreId = "40" } });
            db.InsertAll(new[] { new ShippingRun { RunId = "R1", DriverId = 1 }, new ShippingRun { RunId = "R2", DriverId = 2 } });
            db.InsertAll(new[] { new ShippingRunStore { WhsShipRunId = "R1", WhsShipStoreId = "12B" }, new ShippingRunStore { WhsShipRunId = "R2", WhsShipStoreId = "40B" } });
            // A plain insert lets SQLite number the drivers; the runs name theirs.
            db.InsertAll(new[] { new ShippingDriver { DriverId = 1, DriverCode = "D1" }, new ShippingDriver { DriverId = 2, DriverCode = "D2" } }, "OR REPLACE");
            // The one shipment starts on run R1 with driver D1 and store 12B, so a change to 40B
            // can be traced to R2 and D2.
            db.Insert(new ShippingRecord { WhsShipId = 9, WhsShipRunId = "R1", WhsShipDriver = "D1", WhsShipDate = DateTime.Today, WhsShipStore = "12B", WhsShipNumTire = 2, WhsShipTireQty = 3, WhsShipInvoiceNum = "INV9", SyncSource = "Server" });
        }
        SignInAsLead(start);
        app.Run("tap Tire Warehouse");
        app.Run("tap Outgoing Tire Shipments");
        // A long press on the row showing invoice INV9 opens its options, from which Edit opens
        // the form preloaded with store 12B.
        app.Run("longpress INV9");
        Assert.Contains("ComboBoxEdit [Store Selector] SelectedItem=12B", app.Run("tap Edit"));

        app.Run("pick Store Selector 40B");
        app.Run("type # Loose 5");
        var screen = app.Run("tap Update");

        Assert.DoesNotContain("error", screen);
        // The row shows the new store 40B, the unchanged tire count 2 and the loose quantity 5
        // typed into "# Loose".
        Assert.Contains(" 40B | 0 | 0 | 0 | 0 | 2 | 5 | INV9 | 0\n", screen);
        using var check = start.Db();
        var saved = check.Table<ShippingRecord>().Single();
        // Run R2 is found through its link to store 40B; its DriverId 2 then gives driver code D2.
        Assert.Equal(("40B", "R2", "D2", 5), (saved.WhsShipStore, saved.WhsShipRunId, saved.WhsShipDriver, saved.WhsShipTireQty));
    }
}
