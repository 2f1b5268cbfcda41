using Microsoft.AspNet.Identity;
using PortalApp.Host;
using PortalApp.Models;

namespace PortalApp.Tests.App;

/// <summary>
/// The app started once as host/ starts it, with SQL Server and the tablets' broadcast pointed at
/// this machine, and one user in the local database. Essentials' hooks are process-wide, so these
/// tests run alone, after the others.
/// </summary>
[CollectionDefinition("app", DisableParallelization = true)]
public class AppCollection : ICollectionFixture<AppStart> { }

public sealed class AppStart
{
    public const string Badge = "EMP001", Password = "secret";
    public readonly AppHost App = new();
    public readonly string FirstScreen, LoginScreen, DataDir;

    public AppStart()
    {
        TestPlatform.Init();
        SetClock(14);
        var dataDir = DataDir = Directory.CreateTempSubdirectory("portalapp-app").FullName;
        Directory.CreateDirectory(Path.Combine(dataDir, "files"));
        // The local database as a sync from Payroll leaves it: the user's hash in ASP.NET Identity's V2 format.
        using (var db = Db())
        {
            db.CreateTable<AppUser>();
            db.Insert(new AppUser { Id = "1", UserName = Badge, PasswordHash = new PasswordHasher().HashPassword(Password), Roles = "IT, Towers, Bulk, Tires, Express, Shipping, Returns, Transfers" });
        }
        FirstScreen = App.Start(dataDir);
        // Today's order and tire tables count as seeded, as a sync leaves them, so the sync timer's ticks
        // leave alone the rows that each test seeds.
        foreach (var seeded in new[] { "LastOrderSeed", "LastTireOrderSeed" })
            Microsoft.Maui.Storage.Preferences.Set(seeded, DateTime.Now);
        LoginScreen = WaitFor("UserName=Add User");
    }

    // The app's local database, for seeding rows as a sync leaves them and reading back what a job saved.
    public SQLite.SQLiteConnection Db() => new(Path.Combine(DataDir, "files", "PortalApp.db3"));

    // Puts the app's local clock at that hour today (plus the minutes of now), as the tablet's time zone does.
    public static void SetClock(int hour)
    {
        var offset = hour - DateTime.UtcNow.Hour;
        offset += offset < -12 ? 24 : offset > 14 ? -24 : 0;
        Environment.SetEnvironmentVariable("TZ", offset >= 0 ? $"Etc/GMT-{offset}" : $"Etc/GMT+{-offset}");
        TimeZoneInfo.ClearCachedData();
    }

    public string WaitFor(string text)
    {
        var screen = App.Show();
        for (var i = 0; i < 150 && !screen.Contains(text); i++, screen = App.Show())
            Thread.Sleep(200);
        return screen;
    }

    // The login page's "Add User" card (a second tap of an open card signs in), then the badge and password.
    public string SignIn(string badge, string password)
    {
        if (!App.Run("go //login").Contains("TextEdit [UserName]"))
            App.Run("tap Add User");
        App.Run($"type UserName {badge}");
        App.Run($"type Password {password}");
        return App.Run("tap Login");
    }

    // Signs in as another badge, with its roles, as Payroll's sync leaves its user row. The login page reads
    // its users as it appears, so it is left first.
    public string SignInAs(string badge, string roles)
    {
        using (var db = Db())
            db.InsertOrReplace(new AppUser { Id = badge, UserName = badge, PasswordHash = new PasswordHasher().HashPassword(Password), Roles = roles });
        App.Run("go //dashboard");
        return SignIn(badge, Password);
    }
}
