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
    public readonly string FirstScreen, LoginScreen;

    public AppStart()
    {
        TestPlatform.Init();
        var dataDir = Directory.CreateTempSubdirectory("portalapp-app").FullName;
        // The local database as a sync from Payroll leaves it: the user's hash in ASP.NET Identity's V2 format.
        using (var db = new SQLite.SQLiteConnection(Path.Combine(Directory.CreateDirectory(Path.Combine(dataDir, "files")).FullName, "PortalApp.db3")))
        {
            db.CreateTable<AppUser>();
            db.Insert(new AppUser { Id = "1", UserName = Badge, PasswordHash = new PasswordHasher().HashPassword(Password), Roles = "IT, Towers, Bulk, Tires, Express, Shipping, Returns, Transfers" });
        }
        FirstScreen = App.Start(dataDir);
        LoginScreen = WaitFor("UserName=Add User");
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
}
