/*
 * Runs the app started once by AppStart and drives it with text commands through the host's Run,
 * asserting on the screen text each command returns. The tests cover the first two screens,
 * signing in by badge, refused badges and passwords, the flyout's department pages and the hour
 * gate on order picking. The app, Preferences and the clock are shared by every test in the
 * collection, so a test first goes to the page it needs.
 */
using Microsoft.Maui.Storage;

namespace PortalApp.Tests.App;

[Collection("app")]
public class AppStartTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    [Fact]
    public void TheStartShowsTheStartupPageWhoseInitialisationOpensTheLogin()
    {
        // FirstScreen is what Start returned; LoginScreen is the screen WaitFor saw once the login
        // page's card showed up.
        Assert.StartsWith("== StartupPage", start.FirstScreen);
        Assert.Contains("ProgressBar #LoadingBar", start.FirstScreen);
        Assert.Contains("== LoginPage", start.LoginScreen);
        Assert.Contains("UserName=Add User", start.LoginScreen);
    }

    [Fact]
    public void ABadgeTheLocalDatabaseHoldsSignsInToTheDashboard()
    {
        // Clears any cards saved by earlier tests, so the saved card can be compared exactly.
        Preferences.Remove("SavedUsers");
        // The badge is typed in lower case, yet the dashboard shows it and the card saves it as
        // EMP001.
        var screen = start.SignIn(AppStart.Badge.ToLower(), AppStart.Password);

        Assert.StartsWith("== DashboardPage", screen);
        Assert.Contains("Button #TowersDepartmentButton", screen);
        Assert.Contains($"[{AppStart.Badge}]", screen);
        // The first card saved, not remembered, keeps no password; the badge typed again finds that card.
        var card = $$"""[{"UserName":"{{AppStart.Badge}}","Password":"","Remembered":false,"ImagePath":null}]""";
        Assert.Equal(card, Preferences.Get("SavedUsers", ""));
        // Signing in again with the same badge must leave exactly one card, unchanged.
        start.SignIn(AppStart.Badge.ToLower(), AppStart.Password);
        Assert.Equal(card, Preferences.Get("SavedUsers", ""));

        // Remembered, the password goes to the tablet's secure storage and the card still keeps none; a tap of the card signs in.
        app.Run("go //login");
        app.Run("tap Add User");
        app.Run($"type UserName {AppStart.Badge}");
        app.Run($"type Password {AppStart.Password}");
        app.Run("tap Remember Password");
        app.Run("tap Login");
        // The only change from the first card is Remembered becoming true; Password stays empty.
        Assert.Equal(card.Replace("false", "true"), Preferences.Get("SavedUsers", ""));
        app.Run("go //login");
        // This tap opens the card; the next tap is the one expected to reach the dashboard.
        app.Run($"tap {AppStart.Badge}");
        Assert.StartsWith("== DashboardPage", app.Run($"tap {AppStart.Badge}"));
    }

    [Fact]
    public void ABadgeTheLocalDatabaseDoesNotHoldIsRefused()
    {
        var screen = start.SignIn("EMP999", AppStart.Password);

        Assert.StartsWith("== LoginPage", screen);
        Assert.Contains("ALERT \"Login Error\": User could not be found.", screen);
        // Dismisses the alert so the shared app is left on a plain login page.
        app.Run("tap Okay");
    }

    [Fact]
    public void AWrongPasswordIsRefused()
    {
        var screen = start.SignIn(AppStart.Badge, "wrong");

        Assert.StartsWith("== LoginPage", screen);
        Assert.Contains("ALERT \"Login Error\": Password does not match", screen);
        app.Run("tap Okay");
        // A built-in account holds no hash, so no password signs it in.
        Assert.Contains("ALERT \"Login Error\": Password does not match", start.SignIn("TOWERS1", "wrong"));
        app.Run("tap Okay");
    }

    [Fact]
    public void TheFlyoutOpensAPageOfEachDepartment()
    {
        // The navigation preference is set before signing in, so the dashboard is built with it.
        Preferences.Set("NavPreference", "Side Nav");
        start.SignIn(AppStart.Badge, AppStart.Password);

        foreach (var (button, page) in new[] {
            ("Rush Requests", "RushOrderRequestsPage"), ("Request Overstock", "RequestOverstockPage"),
            ("Outgoing Tires", "EnterOutgoingTireShipmentsPage"), ("Mail Pouches", "MailPouchCheckoffPage"),
            ("Outgoing Shipments", "EnterOutgoingShipmentsPage"), ("Skid Putaways", "EnterSkidPutawaysPage"),
            ("View Tire Tranfers", "ViewTireTransfersPage"), ("Towers Department", "TowersDepartmentPage") })
        {
            // Each tap starts from the dashboard, since the previous tap left a department page
            // open.
            app.Run("go //dashboard");
            // The trailing space stops a page whose name merely begins with the expected one from
            // matching.
            Assert.StartsWith($"== {page} ", app.Run($"tap {button}"));
        }
    }

    [Fact]
    public void OrderPickingOpensOnlyFromNineOClock()
    {
        Preferences.Set("NavPreference", "Side Nav");
        start.SignIn(AppStart.Badge, AppStart.Password);
        // The refusal is written to the console rather than the screen, so standard output is
        // captured and checked below.
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        string early;
        try
        {
            AppStart.SetClock(8);
            early = app.Run("tap Enter Orders");
        }
        finally
        {
            // Restored in finally, even when Run throws, because the other tests expect hour 14
            // and the real console.
            AppStart.SetClock(14);
            Console.SetOut(console);
        }

        Assert.StartsWith("== DashboardPage", early);
        Assert.Contains("Stock orders are only available after 9:00 am", printed.ToString());
        // At hour 14 the same tap opens the orders page.
        Assert.StartsWith("== TowerOrdersPage", app.Run("tap Enter Orders"));
    }
}
