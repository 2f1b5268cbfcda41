/*
 * Drives the shipping pages through text commands (tap, type, pick, show) and checks both the
 * screen text each command returns and the rows left in the local database. Each test works
 * through the shared AppStart fixture: start.Db() seeds or clears rows, app.Run acts on the app,
 * and a final database read confirms what was written. Every test removes the rows it uses, either
 * before or after its steps, so other tests in the "app" collection meet known data.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using PortalApp.Models;
using PortalApp.ViewModels;

namespace PortalApp.Tests.App;

[Collection("app")]
public class ShippingTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    // The shipping department's management page, from the dashboard.
    string Open(string button)
    {
        // Signs in again on every call, so the button taps always begin from the sign-in landing
        // screen and not from wherever an earlier test left the app.
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run("tap ShippingButton");
        // Returns the text of the page that opened, so callers can check which page they reached.
        return app.Run($"tap {button}");
    }

    [Fact]
    public void ADoorIsAddedOnlyWithADescriptionAndDeleted()
    {
        Assert.StartsWith("== ShippingDoorsPage", Open("ShippingDoorsButton"));
        app.Run("tap New");
        app.Run("type Door Id 92");

        // Accepting with only a Door Id is refused: the popup stays open with "92" still typed in,
        // and no row 92 is written.
        var refused = app.Run("tap Accept");
        Assert.Contains("DXPopup (open)", refused);
        Assert.Contains("TextEdit [Door Id] \"92\"", refused);
        using (var db = start.Db())
            Assert.Null(db.Find<ShippingDoor>(92));

        // The description is typed into the same open popup, so the second Accept succeeds, closes
        // the popup and lists door 92.
        app.Run("type Description South dock");
        var added = app.Run("tap Accept");
        Assert.DoesNotContain("DXPopup (open)", added);
        Assert.Contains("92 | South dock | [Delete]", added);
        using (var db = start.Db())
            Assert.Equal("South dock", db.Find<ShippingDoor>(92).DoorDescription);

        // Delete only asks for confirmation; the row goes after Okay, and this is checked both on
        // screen and in the database.
        Assert.Contains("ALERT \"Confirm Deletion\": Are you sure you want to delete this door?", app.Run("tap 92@Delete"));
        Assert.DoesNotContain("South dock", app.Run("tap Okay"));
        using (var db = start.Db())
            Assert.Null(db.Find<ShippingDoor>(92));
    }

    [Fact]
    public void ARunIsAddedEditedAndDeleted()
    {
        using (var db = start.Db())
        {
            // InsertOrReplace lets the seeding succeed even when these ids are already in the
            // table.
            db.InsertOrReplace(new ShippingDoor { DoorId = 93, DoorDescription = "East dock" });
            db.InsertOrReplace(new ShippingDriver { DriverId = 9501, DriverFirstName = "Ann", DriverLastName = "Lee" });
            db.InsertOrReplace(new ShippingDriver { DriverId = 9502, DriverFirstName = "Bob", DriverLastName = "Ray" });
            db.InsertOrReplace(new ShippingRun { RunId = "950", RunName = "Valley", DoorId = 93, DriverId = 9501, RunVisible = true });
        }
        // Drivers are shown as "Last, First", so Ann Lee appears as "Lee, Ann".
        Assert.Contains("950 | Valley | 93 | Lee, Ann | [Edit] [Delete]", Open("ShippingRunsButton"));

        app.Run("tap New");
        app.Run("type Run # 951");
        app.Run("type Run Name Hilltop");
        app.Run("pick Door 93");
        app.Run("pick Driver Bob Ray");
        Assert.Contains("951 | Hilltop | 93 | Ray, Bob | [Edit] [Delete]", app.Run("tap Add"));

        // The edit changes only the name and the driver, and door 93 is kept; the database check
        // below expects (Valley East, 93, 9502).
        Assert.Contains("Label \"Edit Run 950\"", app.Run("tap 950@Edit"));
        app.Run("type Run Name Valley East");
        app.Run("pick Driver Bob Ray");
        Assert.Contains("950 | Valley East | 93 | Ray, Bob | [Edit] [Delete]", app.Run("tap Save"));

        Assert.Contains("ALERT \"Confirm Deletion\": Are you sure you want to delete run 951", app.Run("tap 951@Delete"));
        Assert.DoesNotContain("Hilltop", app.Run("tap Okay"));
        // Besides the checks, this block removes run 950, both drivers and door 93 so that no
        // seeded rows are left behind.
        using (var db = start.Db())
        {
            Assert.Null(db.Find<ShippingRun>("951"));
            var edited = db.Find<ShippingRun>("950");
            Assert.Equal(("Valley East", 93, 9502), (edited.RunName, edited.DoorId, edited.DriverId));
            db.Delete(edited);
            db.Delete<ShippingDriver>(9501);
            db.Delete<ShippingDriver>(9502);
            db.Delete<ShippingDoor>(93);
        }
    }

    [Fact]
    public void TwoDriversAreAdded()
    {
        // Clearing every driver first lets the final check expect exactly E1 and E2.
        using (var db = start.Db())
            db.DeleteAll<ShippingDriver>();
        Open("ShippingDriversButton");
        // The employees come from the payroll server, which can't be reached here: its answer is handed to the page's list.
        var vm = app.Services.GetRequiredService<ShippingDriverViewModel>();
        // The list is assigned on the main thread, where the page's bindings read it. The picks
        // below choose by DisplayText, and the stored DriverCode is the Value, E1 or E2.
        MainThread.BeginInvokeOnMainThread(() => vm.EmployeeList = new() { new() { DisplayText = "Ann Lee", Value = "E1" }, new() { DisplayText = "Bob Ray", Value = "E2" } });
        foreach (var name in new[] { "Ann Lee", "Bob Ray" })
        {
            app.Run("tap New");
            app.Run($"pick Employee {name}");
            app.Run("tap Add");
        }

        // Picking "Bob Ray" stores code E2 with the first and last names split apart.
        Assert.Contains("E2 | Bob | Ray", app.Run("show"));
        using var check = start.Db();
        Assert.Equal(new[] { "E1", "E2" }, check.Table<ShippingDriver>().OrderBy(d => d.DriverId).Select(d => d.DriverCode));
    }

    [Fact]
    public void TheTwArrivalIsSavedAsATimeOfDay()
    {
        // Existing TW rows are deleted before this one is inserted, and tw.SyncId is used at the
        // end to read the same row back.
        var tw = new TWLeftBehind { ShipId = 7, NumSkids = 3, SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.DeleteAll<TWLeftBehind>();
            db.Insert(tw);
        }
        Open("EnterStockLeftBehindButton");
        app.Run("tap TW Left Behind");
        app.Run("type # Skids 4");
        // Typing 14:30 into the Arrival editor sets its Time value.
        Assert.Contains("TimeEdit [Arrival] Time=", app.Run("type Arrival 14:30"));
        app.Run("tap Save");

        // The arrival is stored in DateLeft as today's date plus the time of day: 14:30 is 14.5
        // hours, so the expected value is DateTime.Today.AddHours(14.5).
        var saved = start.Db().Get<TWLeftBehind>(tw.SyncId);
        Assert.Equal((4, DateTime.Today.AddHours(14.5)), (saved.NumSkids, saved.DateLeft));
    }
}
