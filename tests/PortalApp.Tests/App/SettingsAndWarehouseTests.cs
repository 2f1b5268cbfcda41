/*
 * Tests the settings page, sign-out, the tablet report and the stock checkoff viewer with the
 * fixture's badge. Settings are checked through Preferences and the running Application, not
 * through the database. Each test sets the navigation preference to "Side Nav" before signing in,
 * so the later tests start in the same layout after the first one switches it.
 */
using Microsoft.Maui.Storage;
using PortalApp.Models;

namespace PortalApp.Tests.App;

[Collection("app")]
public class SettingsAndWarehouseTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    [Fact]
    public void TheSettingsPageSavesThemeAndNavigationModeAndSignOutReturnsToTheLogin()
    {
        // Starting in side navigation makes "Tabbed Nav" a change, which brings up the restart
        // prompt below.
        Preferences.Set("NavPreference", "Side Nav");
        start.SignIn(AppStart.Badge, AppStart.Password);
        Assert.StartsWith("== SettingsPage", app.Run("tap Settings"));

        // Each choice is an item of its box (App Theme, Navigation Mode).
        Assert.Contains("ComboBoxEdit [App Theme] SelectedItem=Dark", app.Run("tap Dark"));
        Assert.Contains("ALERT \"Confirm Restart\"", app.Run("tap Tabbed Nav"));
        // Declining the restart still saves the new navigation mode, as the preference check
        // shows.
        app.Run("tap No");

        Assert.Equal("Dark", Preferences.Get("app_theme", ""));
        // The theme is saved under "app_theme" and also applied to the running application.
        Assert.Equal(AppTheme.Dark, Application.Current.UserAppTheme);
        Assert.Equal("Tabbed Nav", Preferences.Get("NavPreference", ""));

        // The user's toolbar item opens the page's options (on the dashboard, where no label shows the badge too).
        app.Run("go //dashboard");
        app.Run($"tap {AppStart.Badge}");
        Assert.Contains("ALERT \"Confirm Logout\"", app.Run("tap Logout"));
        app.Run("tap Yes");
        // Sign-out returns to the login page, which then shows no signed-in user, only the Add
        // User entry.
        Assert.Contains("UserName=Add User", start.WaitFor("== LoginPage"));
    }

    [Fact]
    public void TheTabletReportListsTheLocalTablets()
    {
        using (var db = start.Db())
        {
            db.DeleteAll<WarehouseTablet>();
            db.Insert(new WarehouseTablet { Id = 1, TabNumber = 3, Department = "Towers", Employee = "EMP003", Alogin = "T3", SyncSource = "Server" });
            db.Insert(new WarehouseTablet { Id = 2, TabNumber = 8, Department = "Bulk", Employee = "EMP008", Alogin = "B8", SyncSource = "Server" });
        }
        Preferences.Set("NavPreference", "Side Nav");
        start.SignIn(AppStart.Badge, AppStart.Password);

        var screen = app.Run("tap Whs Tablet Report");

        Assert.StartsWith("== WarehouseTabletsPage", screen);
        // Report rows read tablet number | department | employee | login, followed by a False flag
        // and two empty columns.
        Assert.Contains(" 3 | Towers | EMP003 | T3 | False |  | \n", screen);
        Assert.Contains(" 8 | Bulk | EMP008 | B8 | False |  | \n", screen);
    }

    [Fact]
    public void ViewCheckoffsListsTheStoresOfThePickedRun()
    {
        using (var db = start.Db())
        {
            db.DeleteAll<ShippingRun>();
            db.DeleteAll<ShippingRunStore>();
            // Run 9 is not visible, so the run box lists only 5 and 7.
            db.InsertAll(new[] { new ShippingRun { RunId = "5", RunVisible = true }, new ShippingRun { RunId = "7", RunVisible = true }, new ShippingRun { RunId = "9" } });
            db.InsertAll(new[] { new ShippingRunStore { WhsShipRunId = "5", WhsShipStoreId = "12" }, new ShippingRunStore { WhsShipRunId = "5", WhsShipStoreId = "3" },
                new ShippingRunStore { WhsShipRunId = "7", WhsShipStoreId = "40" } });
        }
        Preferences.Set("NavPreference", "Side Nav");
        start.SignIn(AppStart.Badge, AppStart.Password);
        var screen = app.Run("tap View Checkoffs");
        Assert.StartsWith("== ViewStockCheckoffsPage", screen);
        // The store box stays disabled until a run is picked.
        Assert.Contains("ComboBoxEdit [Run]\n  - 5\n  - 7\nComboBoxEdit [Store] (disabled)\n", screen);

        screen = app.Run("pick Run 5");

        // Run 5's stores are listed as 3 before 12, in numeric order rather than insertion or text
        // order.
        Assert.Contains("ComboBoxEdit [Store]\n  - 3\n  - 12\nDateEdit", screen);
    }
}
