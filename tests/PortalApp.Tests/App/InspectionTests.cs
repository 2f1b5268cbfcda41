/*
 * Runs the inspection pages (safety, daily vehicle, rental vehicle, forklift, extinguisher and
 * warehouse) against seeded rows, marking items through the UI and checking the saved records.
 * Most tests seed an inspection with SyncSource "Server" and then expect it saved back with
 * IsDirty set and SyncSource "Client". Records are read back by SyncId, the key the shown code
 * looks rows up by. Open signs in either as the fixture badge or, for pages shown only to some, as
 * the lead.
 */
using PortalApp.Models;

namespace PortalApp.Tests.App;

[Collection("app")]
public class InspectionTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    // Signs in (as the badge the page's button shows for, where it shows for some only) and opens a department page's link.
    string Open(string department, string link, bool lead = false)
    {
        if (lead)
            DepartmentJobsTests.SignInAsLead(start);
        else
            start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run($"tap {department}");
        return app.Run($"tap {link}");
    }

    [Fact]
    public void TheSafetyInspectionIsCompletedOnceItsCheckoffsAreMarked()
    {
        // The inspection is dated to the current month and year, so it is the one the page loads;
        // the object is kept for its SyncId.
        var inspection = new CompletedSafetyInspection { Id = 4, InspectionMonth = DateTime.Today.Month, InspectionYear = DateTime.Today.Year, SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.DeleteAll<SafetyItemCheckoff>();
            db.DeleteAll<CompletedSafetyInspection>();
            db.Insert(inspection);
            db.Insert(new SafetyItemCheckoff { Id = 1, FloorId = 1, Location = "Main", ItemType = "Hose", SyncSource = "Server" });
            db.Insert(new SafetyItemCheckoff { Id = 2, FloorId = 1, Location = "Upstairs", ItemType = "EyeWash", SyncSource = "Server" });
        }
        Assert.StartsWith("== SafetyInspectionPage", Open("Express Department", "Safety Inspection"));

        // Tapping a red item icon marks it inspected, and the screen then shows its green image.
        Assert.Contains("ImageButton Image=\"hosegreen.png\"", app.Run("tap hosered"));
        // The swipe moves to the next floor map, where the upstairs eyewash item is shown.
        app.Run("swipe left");
        Assert.Contains("ImageButton Image=\"eyewashgreen.png\"", app.Run("tap eyewashred"));
        Assert.Contains("ALERT \"Complete Inspection\"", app.Run("tap Complete"));
        app.Run("tap Accept");

        using var check = start.Db();
        // Both checkoffs are inspected, and the completed inspection records the signed-in badge
        // and is flagged dirty with source Client for sync.
        Assert.All(check.Table<SafetyItemCheckoff>(), c => Assert.True(c.Inspected));
        var saved = check.Get<CompletedSafetyInspection>(inspection.SyncId);
        Assert.True(saved.Completed);
        Assert.Equal(AppStart.Badge, saved.InspectedBy);
        Assert.True(saved.IsDirty);
        Assert.Equal("Client", saved.SyncSource);
    }

    [Fact]
    public void TheDailyVehicleInspectionIsRefusedWithAMissingItemAndCompletedOnceEachIsChecked()
    {
        using (var db = start.Db())
            db.DeleteAll<VehicleInspection>();
        // The Check buttons are missing until the vehicle's fields are filled in.
        Assert.DoesNotContain("DXButton \"Check\"", Open("Tire Warehouse", "Daily Vehicle Inspection"));
        // The checklist shows once the vehicle's fields are filled in.
        foreach (var field in new[] { "Vehicle # V12", "Plate # ABC123", "Kilometers 120500", "Inspected By Jane Doe" })
            app.Run($"type {field}");

        // Complete is refused while any checklist item is unmarked.
        Assert.Contains("ALERT \"Issue Completing\": Some items have not been inspected", app.Run("tap Complete"));
        app.Run("tap Okay");
        // Check#1 opens an action sheet for Exterior Lights; choosing Okay saves "O" for that
        // item.
        Assert.Contains("ACTION SHEET \"Exterior Lights\"", app.Run("tap Check#1"));
        app.Run("tap Okay");
        // Items 2 to 13 are marked Okay the same way; item 14 is the one marked for repair.
        for (var item = 2; item <= 13; item++)
        {
            app.Run($"tap Check#{item}");
            app.Run("tap Okay");
        }
        // The repair alert's mail can't be sent here; the page says so and keeps the mark.
        app.Run("tap Check#14");
        // Choosing Repair for item 14 saves "R" to LastOilChangeKM even though the alert mail
        // fails.
        Assert.Contains("ALERT \"Issue Reporting\": The issue alert could not be sent", app.Run("tap Repair"));
        app.Run("tap Okay");
        // With all fourteen items marked, Complete shows no alert and the inspection is saved as
        // complete.
        var screen = app.Run("tap Complete");

        Assert.DoesNotContain("ALERT", screen);
        using var check = start.Db();
        var saved = check.Table<VehicleInspection>().Single();
        Assert.Equal(("V12", "ABC123", "120500", "Jane Doe", "O", "R"), (saved.VehicleNumber, saved.PlateNumber, saved.KilometersStart, saved.InspectedBy, saved.ExteriorLights, saved.LastOilChangeKM));
        Assert.True(saved.InspectionComplete);
        Assert.True(saved.IsDirty);
    }

    [Fact]
    public void ARentalVehicleTickIsSavedOnItsOwnAndTheInspectionCompleted()
    {
        // The inspection is keyed by a fresh Guid and dated today for the fixture badge, so the
        // page opens it for the signed-in driver.
        var inspection = new EnterpriseVehicleInspection { InspectionId = Guid.NewGuid(), Driver = AppStart.Badge, InspectionDate = DateTime.Today, SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.DeleteAll<EnterpriseVehicleInspection>();
            db.Insert(inspection);
        }
        Assert.StartsWith("== RentalVehicleInspectionPage", Open("Tire Warehouse", "Daily Rental Vehicle Inspection"));

        // Each checkbox is saved when tapped, without Complete; the asserts read the row straight
        // after the tap.
        var screen = app.Run("tap Dock bumper and steps are intact.");

        Assert.Contains("CheckEdit \"Dock bumper and steps are intact.\" IsChecked=True", screen);
        using var check = start.Db();
        var saved = check.Get<EnterpriseVehicleInspection>(inspection.SyncId);
        Assert.True(saved.DockBumperAndStepsIntact);
        // Only the tapped check is set; untouched checks stay false.
        Assert.False(saved.NoVisibleFluidLeaks);
        Assert.True(saved.IsDirty);
        Assert.Equal("Client", saved.SyncSource);

        foreach (var command in new[] { "type Unit# 44", "type Kilometers 300", "type Inspected By: Jane Doe", "tap Telematics Device Connected" })
            app.Run(command);
        // With checks still unticked, Complete shows a "Missing checks" alert; after Okay the row
        // holds the typed inspector and is marked complete.
        Assert.Contains("ALERT \"Missing checks\"", app.Run("tap Complete"));
        app.Run("tap Okay");
        saved = check.Get<EnterpriseVehicleInspection>(inspection.SyncId);
        Assert.Equal(("Jane Doe", true), (saved.InspectedBy, saved.InspectionComplete));
    }

    [Fact]
    public void AForkliftItemIsSavedOkThenRepair()
    {
        // Equipment "7" matches the LiftNumber of the issue seeded below.
        var inspection = new ForkliftInspection { Id = 3, Operator = AppStart.Badge, InspectDate = DateTime.Today, Equipment = "7", Department = "Tower", SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.DeleteAll<ForkliftInspection>();
            db.DeleteAll<WarehouseForkliftIssue>();
            db.Insert(inspection);
            // The lift's issue of today is already reported, so a repair mark adds none (and sends no mail).
            db.Insert(new WarehouseForkliftIssue { Id = 1, LiftNumber = 7, DateReported = DateTime.Today, SyncSource = "Server" });
        }
        Open("Tire Warehouse", "Daily Forklift Inspection");
        // Picking equipment 7 loads that lift's checklist, starting with the Gouges item.
        Assert.Contains("Label \"Gouges\"", app.Run("pick Equipment 7"));

        // Marking OK changes the item's label at once, and the typed comment is saved without any
        // further action, as the read below shows.
        Assert.Contains("Label \"Gouges\"\nLabel \"OK\"", app.Run("tap OK"));
        app.Run("type Comments Forks bent");
        using (var db = start.Db())
            Assert.Equal(("OK", "Forks bent"), (db.Get<ForkliftInspection>(inspection.SyncId).Gouges, db.Get<ForkliftInspection>(inspection.SyncId).Comments));
        Assert.Contains("ALERT \"Mark for Repair\"", app.Run("tap Repair"));
        // Confirming the repair changes Gouges from OK to R; BondFailure was never touched and
        // stays null.
        var screen = app.Run("tap Yes");

        Assert.Contains("Label \"Gouges\"\nLabel \"R\"", screen);
        using var check = start.Db();
        var saved = check.Get<ForkliftInspection>(inspection.SyncId);
        Assert.Equal(("R", null), (saved.Gouges, saved.BondFailure));
        Assert.Single(check.Table<WarehouseForkliftIssue>());
    }

    [Fact]
    public void TheExtinguisherInspectionIsCompletedOnItsOwnTables()
    {
        // Extinguisher checkoffs and the inspection are keyed to the first day of the current
        // month.
        var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        var inspection = new CompletedExtinguisherInspection { Id = 5, StartDate = month, SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.DeleteAll<ExtinguisherCheckoff>();
            db.DeleteAll<CompletedExtinguisherInspection>();
            db.DeleteAll<SafetyItemCheckoff>();
            db.DeleteAll<CompletedSafetyInspection>();
            db.Insert(inspection);
            // Two extinguishers fall in this month; Id 3 belongs to last month and must stay
            // uninspected.
            db.InsertAll(new[] { new ExtinguisherCheckoff { Id = 1, InspectionDate = month, ExtinguisherId = 3, Location = "Main", SyncSource = "Server" },
                new ExtinguisherCheckoff { Id = 2, InspectionDate = month, ExtinguisherId = 2, Location = "Upstairs", SyncSource = "Server" },
                new ExtinguisherCheckoff { Id = 3, InspectionDate = month.AddMonths(-1), ExtinguisherId = 4, Location = "Main", SyncSource = "Server" } });
            // A safety inspection and checkoff for the same month are seeded so the test can show
            // the extinguisher page leaves them alone.
            db.Insert(new CompletedSafetyInspection { Id = 4, InspectionMonth = month.Month, InspectionYear = month.Year, SyncSource = "Server" });
            db.Insert(new SafetyItemCheckoff { Id = 1, FloorId = 1, Location = "Main", ItemType = "Hose", SyncSource = "Server" });
        }
        var screen = Open("Express Department", "Warehouse Extinguisher Inspection", lead: true);
        // The main floor map holds exactly one red extinguisher before the toolbar, which is this
        // month's Main row; the previous month's Main extinguisher is not drawn.
        Assert.Contains("ScrollView #MainFloorMap\nImageButton Image=\"extinguisherred.png\"\ntoolbar", screen);

        // One tap on the main floor, then a swipe to the upstairs map and a tap on its
        // extinguisher.
        app.Run("tap extinguisherred");
        app.Run("swipe left");
        app.Run("tap extinguisherred");
        Assert.Contains("ALERT \"Complete Inspection\"", app.Run("tap Complete"));
        app.Run("tap Accept");

        using var check = start.Db();
        Assert.Equal(new[] { true, true, false }, check.Table<ExtinguisherCheckoff>().OrderBy(c => c.Id).Select(c => c.Inspected));
        var saved = check.Get<CompletedExtinguisherInspection>(inspection.SyncId);
        // The inspection is completed by the lead, and its completion date is compared by day
        // only.
        Assert.Equal((true, DepartmentJobsTests.Lead, DateTime.Today), (saved.Completed, saved.InspectedBy, saved.CompletionDate?.Date));
        // The safety inspection and its checkoff keep their unfinished state.
        Assert.False(check.Table<CompletedSafetyInspection>().Single().Completed);
        Assert.False(check.Table<SafetyItemCheckoff>().Single().Inspected);
    }

    [Fact]
    public void TheWarehouseInspectionShowsTheFirstZoneOfTheChosenAreaAndIsCompletedOnceItsIssueHasAHazardClass()
    {
        using (var db = start.Db())
        {
            db.DeleteAll<WarehouseInspectionCheckoff>();
            db.DeleteAll<InspectionZone>();
            db.DeleteAll<InspectionDescription>();
            db.DeleteAll<WarehouseInspection>();
            db.Insert(new WarehouseInspectionCheckoff { Id = 6, InspectionMonth = DateTime.Today.Month, InspectionYear = DateTime.Today.Year, SyncSource = "Server" });
            // Zones 1 and 2 both hold descriptions, while zone 11 is seeded for the checks below
            // that it stays off the first screen.
            db.InsertAll(new[] { new InspectionZone { Id = 1, Zone = "Dock" }, new InspectionZone { Id = 2, Zone = "Racking" }, new InspectionZone { Id = 11, Zone = "Lobby" } });
            // Each description gets a matching inspection row dated today with the same Id.
            foreach (var (id, zone, description) in new[] { (1, 1, "Dock doors close"), (2, 1, "Dock plates clear"), (3, 2, "Racks upright"), (4, 11, "Exit signs lit") })
            {
                db.Insert(new InspectionDescription { Id = id, ZoneId = zone, Description = description });
                db.Insert(new WarehouseInspection { Id = id, ZoneId = zone, DescriptionId = id, InspectionDate = DateTime.Today, SyncSource = "Server" });
            }
        }
        Assert.StartsWith("== WarehouseInspectionPage", Open("Express Department", "Warehouse Inspection", lead: true));

        // Picking the Warehouse area shows the Dock zone first, listing only its two descriptions.
        var screen = app.Run("pick Area Warehouse");

        Assert.Contains("Label \"Dock\"", screen);
        // Rows read description | okay | issue | a blank column | hazard class, all empty at the
        // start.
        Assert.Contains(" Dock doors close | False | False |  | \n", screen);
        Assert.Contains(" Dock plates clear | False | False |  | \n", screen);
        Assert.DoesNotContain("Racks upright", screen);
        Assert.DoesNotContain("Exit signs lit", screen);

        app.Run("tap Dock doors close@InspectionIssue");
        app.Run("tap Dock plates clear@InspectionOkay");
        app.Run("tap Dock doors close@IssueHazardClass");
        // Marking an issue and then choosing hazard class B fills the row's class column.
        Assert.Contains(" Dock doors close | False | True |  | B\n", app.Run("tap B"));
        // The swipe moves to the Racking zone, whose one item is marked okay before Complete.
        app.Run("swipe left");
        app.Run("tap Racks upright@InspectionOkay");
        Assert.Contains("Label \"Status: \"\nLabel \"Complete\"", app.Run("tap Complete"));
        using var check = start.Db();
        var checkoff = check.Table<WarehouseInspectionCheckoff>().Single();
        // Completing sets the warehouse complete flag and, because of the Dock issue, also records
        // that an issue was reported.
        Assert.True(checkoff.WarehouseComplete);
        Assert.True(checkoff.IssueReported);
    }
}
