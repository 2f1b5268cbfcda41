/*
 * Tests two Returns Department pages with the fixture's badge: the skid putaway form, which
 * refuses a submit without a pallet number, and the cores and defects page, which closes a skid
 * with its items. Each test acts through app commands and then reads the local rows to check the
 * flags and dates the pages wrote.
 */
using PortalApp.Models;

namespace PortalApp.Tests.App;

[Collection("app")]
public class ReturnsTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;

    [Fact]
    public void ASkidPutawayWithoutAPalletIsRefusedAndOneWithAPalletIsSavedAndListed()
    {
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run("tap Returns Department");
        app.Run("tap Enter Skid Putaway");
        app.Run("type Line Code R61");
        app.Run("tap Up");

        // Without a pallet number the submit is refused: the line code stays in the form and no
        // R61 row is saved.
        Assert.Contains("TextEdit #LineCodeText [Line Code] \"R61\"", app.Run("tap Submit"));
        using (var db = start.Db())
            Assert.Empty(db.Table<ReturnSkidPutaway>().Where(p => p.LineCode == "R61"));
        app.Run("type Pallet # P-961");
        var screen = app.Run("tap Submit");
        // A saved putaway clears the form: the line code is emptied and the Up box is unticked.
        Assert.Contains("TextEdit #LineCodeText [Line Code] \"\"", screen);
        Assert.Contains("CheckEdit #UpCheck \"Up\" IsChecked=False", screen);

        app.Run("back");
        // The view page lists the new putaway as line code | pallet | direction.
        Assert.Contains(" R61 | P-961 | UP | ", app.Run("tap View Skid Putaway"));
        using var local = start.Db();
        var putaway = local.Table<ReturnSkidPutaway>().Single(p => p.LineCode == "R61");
        // The row keeps today's date, the direction "UP" from the ticked box, and is flagged dirty
        // for sync.
        Assert.Equal(("P-961", "UP", DateTime.Today, true), (putaway.PalletNumber, putaway.Direction, putaway.ReturnDate.Date, putaway.IsDirty));
    }

    [Fact]
    public void ACoresSkidIsClosedWithItsItemsOnConfirmation()
    {
        // The skid is listed as its number and return type followed by its line code, "51C - BEN".
        var skid = new CoreDefectSkid { Id = 951, LineCode = "BEN", ReturnType = "C", SkidNumber = 51, DateOpened = DateTime.Today, SyncSource = "Server" };
        var item = new CoreDefectItem { Id = 9510, SkidId = 951, LineCode = "BEN", PartNumber = "CORE-51", Quantity = 3, Store = "030", SyncSource = "Server" };
        using (var db = start.Db())
        {
            db.Insert(skid);
            db.Insert(item);
        }
        start.SignIn(AppStart.Badge, AppStart.Password);
        app.Run("tap Returns Department");
        app.Run("tap Enter Cores & Defects");

        // Choosing the skid lists its item as line code | part | quantity.
        Assert.Contains(" BEN | CORE-51 | 3 | ", app.Run("pick Select Skid 51C - BEN"));
        Assert.Contains("ALERT \"Close skid confirmation\": Are you sure you want to close this skid?", app.Run("tap Close Return"));
        app.Run("tap Yes");
        app.Run("back");
        app.Run("tap Enter Cores & Defects");
        // The closing e-mail can't be sent here, so the page stays as it was; opened again, it lists no open skid.
        Assert.Contains("[Select Skid]\nDXButton #NewSkidButton", start.WaitFor("[Select Skid]\nDXButton #NewSkidButton"));

        using var local = start.Db();
        var closed = local.Find<CoreDefectSkid>(skid.SyncId);
        // Closing sets Closed and DateClosed and marks both the skid and its item deleted.
        Assert.True(closed.Closed && closed.DateClosed != null && closed.IsDeleted);
        Assert.True(local.Find<CoreDefectItem>(item.SyncId).IsDeleted);
    }
}
