/*
 * Checks the Android back button through the shared started app. On a page opened from the
 * dashboard, back returns to the dashboard with no alert. On the root page, back asks to exit and
 * finishes the activity only after Yes.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

namespace PortalApp.Tests.App;

[Collection("app")]
public class BackPressTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    // Android's back button: the activity's OnBackPressed, on the main thread.
    string Back()
    {
        MainThread.BeginInvokeOnMainThread(app.Activity.OnBackPressed);
        return app.Run("show");
    }

    [Fact]
    public void BackOnADeeperPageGoesBack()
    {
        Preferences.Set("NavPreference", "Side Nav");
        start.SignIn(AppStart.Badge, AppStart.Password);
        Assert.StartsWith("== RequestOverstockPage", app.Run("tap Request Overstock"));

        var screen = Back();

        Assert.StartsWith("== DashboardPage", screen);
        Assert.DoesNotContain("ALERT", screen);
    }

    [Fact]
    public void BackOnTheRootPageAsksExitAndQuitsOnlyOnYes()
    {
        start.SignIn(AppStart.Badge, AppStart.Password);

        Assert.Contains("ALERT \"Exit\"", Back());
        app.Run("tap No");
        Assert.False(app.Activity.IsFinishing);

        // A second back raises the Exit alert again, so Yes answers a fresh prompt.
        Back();
        app.Run("tap Yes");
        Assert.True(app.Activity.IsFinishing);
    }
}
