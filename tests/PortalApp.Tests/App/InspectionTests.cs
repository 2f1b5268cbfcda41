using PortalApp.Models;

namespace PortalApp.Tests.App;

[Collection("app")]
public class InspectionTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    // Signs in and opens a department page's link.
    string Open(string department, string link)
    {
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run($"tap {department}");
        return app.Run($"tap {link}");
    }

    [Fact]
    public void TheSafetyInspectionIsCompletedOnceItsCheckoffsAreMarked()
    {
        var inspection = new CompletedSafetyInspection { Id = 4, InspectionMonth = DateTime.Today.Month, InspectionYear = DateTime.Today.Year, SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.DeleteAll<SafetyItemCheckoff>();
            db.DeleteAll<CompletedSafetyInspection>();
            db.Insert(inspection);
            db.Insert(new SafetyItemCheckoff { Id = 1, FloorId = 1, Location = "Main", ItemType = "Hose", Inspected = true, SyncSource = "Server" });
            db.Insert(new SafetyItemCheckoff { Id = 2, FloorId = 1, Location = "Upstairs", ItemType = "EyeWash", Inspected = true, SyncSource = "Server" });
        }
        Assert.StartsWith("== SafetyInspectionPage", Open("Express Department", "Safety Inspection"));

        Assert.Contains("ALERT \"Complete Inspection\"", app.Run("tap Complete"));
        app.Run("tap Accept");

        using var check = start.Db();
        var saved = check.Get<CompletedSafetyInspection>(inspection.SyncId);
        Assert.True(saved.Completed);
        Assert.Equal(AppStart.Badge, saved.InspectedBy);
        Assert.True(saved.IsDirty);
        Assert.Equal("Client", saved.SyncSource);
    }

    [Fact]
    public void TheDailyVehicleInspectionIsRefusedWithAMissingItemAndCompletedOnceItIsChecked()
    {
        var inspection = new VehicleInspection { InspectionId = Guid.NewGuid(), Driver = AppStart.Badge, InspectionDate = DateTime.Today, VehicleNumber = "V12", PlateNumber = "ABC123",
            KilometersStart = "120500", InspectedBy = "Jane Doe", SyncSource = "Server" };
        // Every item but the first (ExteriorLights) was checked earlier.
        foreach (var item in "EngineOilLevel TransmissionOilLevel AntifreezeLevel WWAFLevel PowerSteeringFluidLevel TiresInspection ExhaustOperation BrakesOperation EmergencyBrakes HornOperation OwnershipInsurance TirePressure LastOilChangeKM".Split(' '))
            typeof(VehicleInspection).GetProperty(item).SetValue(inspection, "O");
        using (var db = start.Db())
        {
            db.DeleteAll<VehicleInspection>();
            db.Insert(inspection);
        }
        Assert.StartsWith("== DailyVehicleInspectionPage", Open("Tire Warehouse", "Daily Vehicle Inspection"));

        Assert.Contains("ALERT \"Issue Completing\": Some items have not been inspected", app.Run("tap Complete"));
        app.Run("tap Okay");
        Assert.Contains("ACTION SHEET \"Exterior Lights\"", app.Run("tap Check"));
        app.Run("tap Okay");
        var screen = app.Run("tap Complete");

        Assert.DoesNotContain("ALERT", screen);
        using var check = start.Db();
        var saved = check.Get<VehicleInspection>(inspection.SyncId);
        Assert.Equal("O", saved.ExteriorLights);
        Assert.True(saved.InspectionComplete);
        Assert.True(saved.IsDirty);
    }

    [Fact]
    public void ARentalVehicleTickIsSavedOnItsOwn()
    {
        var inspection = new EnterpriseVehicleInspection { InspectionId = Guid.NewGuid(), Driver = AppStart.Badge, InspectionDate = DateTime.Today, SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.DeleteAll<EnterpriseVehicleInspection>();
            db.Insert(inspection);
        }
        Assert.StartsWith("== RentalVehicleInspectionPage", Open("Tire Warehouse", "Daily Rental Vehicle Inspection"));

        var screen = app.Run("tap Dock bumper and steps are intact.");

        Assert.Contains("CheckEdit \"Dock bumper and steps are intact.\" IsChecked=True", screen);
        using var check = start.Db();
        var saved = check.Get<EnterpriseVehicleInspection>(inspection.SyncId);
        Assert.True(saved.DockBumperAndStepsIntact);
        Assert.False(saved.NoVisibleFluidLeaks);
        Assert.True(saved.IsDirty);
        Assert.Equal("Client", saved.SyncSource);
    }
}
