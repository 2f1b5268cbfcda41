using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;

namespace PortalApp.Tests.App;

/// <summary>Department jobs on local rows, through the view models the app's services build.</summary>
[Collection("app")]
public class DepartmentJobsTests(AppStart start)
{
    readonly PortalApp.Host.AppHost app = start.App;
    T Get<T>() => app.Services.GetRequiredService<T>();
    IDataService Data => Get<IDataService>();

    [Fact]
    public async Task PackingPreviewShowsTheSelectedOrdersTowerAndExpressLinesInSequence()
    {
        await Data.ClearLocalTableAsync<DailyStockOrder>();
        await Data.InsertLocalAsync(new[] { ("PO7", "TB", 3), ("PO7", "BU1", 1), ("PO7", "EX2", 2), ("PO8", "TA", 1) }
            .Select(l => new DailyStockOrder { PoNumber = l.Item1, Zone = l.Item2, SequenceId = l.Item3, StoreId = "101B" }).ToList());
        var vm = Get<OrderPackingViewModel>();
        vm.SelectedItem = new ComboboxItem("101B (3)", "PO7");

        await vm.PreviewOrderCommand.ExecuteAsync(null);

        Assert.True(vm.PreviewVisible);
        Assert.Equal(new[] { "EX2", "TB" }, vm.OrderPreview.Select(o => o.Zone));
    }

    [Fact]
    public async Task TheExtinguisherInspectionChecksAndCompletesThisMonthsRowsOfItsOwnTables()
    {
        Preferences.Set("User", AppStart.Badge);
        await Data.ClearLocalTableAsync<ExtinguisherCheckoff>();
        await Data.ClearLocalTableAsync<CompletedExtinguisherInspection>();
        var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        await Data.InsertLocalAsync(new List<ExtinguisherCheckoff> {
            new() { Id = 1, InspectionDate = month, ExtinguisherId = 1, Location = "Main" },
            new() { Id = 2, InspectionDate = month, ExtinguisherId = 2, Location = "Main", Inspected = true },
            new() { Id = 3, InspectionDate = month.AddMonths(-1), ExtinguisherId = 3, Location = "Main" } });
        await Data.InsertLocalAsync(new CompletedExtinguisherInspection { Id = 1, StartDate = month });
        var vm = Get<ExtinguisherInspectionViewModel>();
        await vm.InitializeCommand.ExecuteAsync(null);
        Assert.Equal(new[] { 1, 2 }, vm.SafetyItems.Select(i => i.Id));

        await vm.CheckItemCommand.ExecuteAsync(1);
        Assert.True(vm.CompleteButtonEnabled);
        Assert.True((await Data.GetLocalTableAsync<ExtinguisherCheckoff>(c => c.Id == 1)).Single().Inspected);

        var completing = new TaskCompletionSource();
        MainThread.BeginInvokeOnMainThread(async () => { await vm.CompleteInspectionCommand.ExecuteAsync(null); completing.SetResult(); });
        Assert.Contains("ALERT \"Complete Inspection\"", app.Run("show"));
        app.Run("tap Accept");
        await completing.Task.WaitAsync(TimeSpan.FromSeconds(10));

        var inspection = (await Data.GetLocalTableAsync<CompletedExtinguisherInspection>()).Single();
        Assert.True(inspection.Completed);
        Assert.Equal(AppStart.Badge, inspection.InspectedBy);
        Assert.Empty(await Data.GetLocalTableAsync<CompletedSafetyInspection>());
    }

    [Fact]
    public void CancelClosesTheReturnsCorrectionPopup()
    {
        var vm = Get<ReturnsManagementViewModel>();
        vm.PopupIsOpen = true;

        vm.ClearEditFormCommand.Execute(null);

        Assert.False(vm.PopupIsOpen);
    }

    [Fact]
    public async Task ARepeatOverstockRequestForANapaStoreIsCaught()
    {
        Preferences.Set("NavPreference", "Side Nav");
        start.SignIn(AppStart.Badge, AppStart.Password);
        await Data.ClearLocalTableAsync<NapaStore>();
        await Data.InsertLocalAsync(new NapaStore { Id = 1, NapaStoreId = 4501, CaltelioStoreId = "Z45" });
        await Data.ClearLocalTableAsync<WarehouseLineCode>();
        await Data.InsertLocalAsync(new WarehouseLineCode { LineCode = "ABC" });
        await Data.ClearLocalTableAsync<OverstockRequest>();
        await Data.InsertLocalAsync(new OverstockRequest { Employee = AppStart.Badge, Store = "4501", LineCode = "ABC", Part = "P1" });
        app.Run("tap Request Overstock");
        app.Run("pick StoreSelector 4501 (Z45)");
        app.Run("pick LineCodeSelector ABC");
        app.Run("type PartSelector p1");

        Assert.Contains("ALERT \"Notice\": Part has already been requested for this store", app.Run("tap Submit"));
        app.Run("tap Cancel");
    }
}
