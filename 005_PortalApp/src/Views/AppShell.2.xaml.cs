/*
 * Turns a route tag string from the shell's flyout into navigation to the matching page through
 * PageManager, and holds static lists of user IDs and page-type names on the shell. The lists are
 * static, so every AppShell instance shares them. Since the lists are not used in this part of the
 * class, any checks that rely on them have to be done by other code in the class.
 */
using CommunityToolkit.Mvvm.Input;
using PortalApp.Helpers;

namespace PortalApp.Views;

public partial class AppShell : Shell
{
    /// <summary>
    /// Holds a single ID. The field is static but not readonly, so code can swap the whole list.
    /// Through IReadOnlyList, callers cannot change its entries.
    /// </summary>
    private static IReadOnlyList<string> Admins = ["USRADM001"];
    /// <summary>
    /// Holds eight IDs. Four of them also appear in OverstockUsers, so one user can be in both
    /// lists.
    /// </summary>
    private static IReadOnlyList<string> TeamLeads = ["USRAAA002", "USRBBB001", "USRCCC003", "USRDDD001", "USREEE001", "USRFFF001", "USRGGG001", "USRHHH001"];
    /// <summary>
    /// Holds seven IDs, some shared with TeamLeads. A check against this list is independent of
    /// TeamLeads, so membership in one does not imply the other.
    /// </summary>
    private static IReadOnlyList<string> OverstockUsers = ["USRAAA002", "USRBBB001", "USRDDD001", "USRFFF001", "USRJJJ001", "USRKKK001", "USRLLL001"];
    /// <summary>
    /// The entries are plain strings that match page class names used in FlyoutNavigation, such as
    /// TowerOrdersPage and ExpressOrdersPage. Renaming one of those classes will not update this
    /// list.
    /// </summary>
    private static IReadOnlyList<string> OrderPages = ["TowerOrdersPage", "BulkOrdersPage", "BUOverOrdersPage", "BulkOrderPackingPage", "ExpressOrdersPage"];

    /// <summary>
    /// The toolkit's source generator turns this Task-returning method into an async
    /// FlyoutNavigationCommand, which the flyout binds to with the tag as its parameter. Tags must
    /// match exactly, since string constant patterns are ordinal and case-sensitive:
    /// "//bulkOverstockReuests" only fires for that exact spelling. A null or unknown tag falls to
    /// the discard and returns a completed task, so nothing happens. Department landing pages pass
    /// only the tag, while every other page also passes true. Two tags, "//viewTransfers" and
    /// "//viewParts", both open ViewPartTransfersPage.
    /// </summary>
    [RelayCommand]
    private Task FlyoutNavigation(string tag) => tag switch
    {
        "//dashboardPage" => PageManager.NavigateTo<DashboardPage>(tag),
        "//teamLeaderPage" => PageManager.NavigateTo<TeamLeaderPage>(tag),

        "//whsProductivityPage" => PageManager.NavigateTo<WarehouseProductivityPage>(tag, true),
        "//whsPickProgress" => PageManager.NavigateTo<PickProgressPage>(tag, true),
        "//tablets" => PageManager.NavigateTo<WarehouseTabletsPage>(tag, true),
        "//mtdReport" => PageManager.NavigateTo<StockOrderReportPage>(tag, true),
        "//viewStock" => PageManager.NavigateTo<ViewStockCheckoffsPage>(tag, true),
        "//viewZoneOrders" => PageManager.NavigateTo<ViewZoneCheckoffsPage>(tag, true),
        "//viewPackingOrders" => PageManager.NavigateTo<ViewPackingCheckoffsPage>(tag, true),
        "//viewTransfers" => PageManager.NavigateTo<ViewPartTransfersPage>(tag, true),
        "//swipes" => PageManager.NavigateTo<ModifySwipesPage>(tag, true),
        "//viewLiftInspections" => PageManager.NavigateTo<ViewForkliftinspectionsPage>(tag, true),
        "//viewLiftUsage" => PageManager.NavigateTo<ViewLiftUsagePage>(tag, true),

        "//towersDepartment" => PageManager.NavigateTo<TowersDepartmentPage>(tag),
        "//towerOrderPicking" => PageManager.NavigateTo<TowerOrdersPage>(tag, true),
        "//paintOrderPicking" => PageManager.NavigateTo<PaintOrdersPage>(tag, true),
        "//rushOrders" => PageManager.NavigateTo<RushOrderRequestsPage>(tag, true),
        "//towerOverstock" => PageManager.NavigateTo<TowerOverstockPage>(tag, true),

        "//bulkDepartment" => PageManager.NavigateTo<BulkDepartmentPage>(tag),
        "//bulkOrderPicking" => PageManager.NavigateTo<BulkOrdersPage>(tag, true),
        "//buoverOrders" => PageManager.NavigateTo<BUOverOrdersPage>(tag, true),
        "//bulkOrderPacking" => PageManager.NavigateTo<BulkOrderPackingPage>(tag, true),
        "//requestOverstock" => PageManager.NavigateTo<RequestOverstockPage>(tag, true),
        "//viewRequests" => PageManager.NavigateTo<ViewRequestedOverstockPage>(tag, true),
        "//bulkOverstockReuests" => PageManager.NavigateTo<OverstockRequestsPage>(tag, true),

        "//tiresDepartment" => PageManager.NavigateTo<TiresDepartment>(tag),
        "//tireOrderPicking" => PageManager.NavigateTo<TireStockOrdersPage>(tag, true),
        "//outgoingTires" => PageManager.NavigateTo<EnterOutgoingTireShipmentsPage>(tag, true),

        "//expressDepartment" => PageManager.NavigateTo<ExpressPage>(tag),
        "//expressOrderPicking" => PageManager.NavigateTo<ExpressOrdersPage>(tag, true),
        "//expressProductivity" => PageManager.NavigateTo<ExpressProductivityPage>(tag, true),
        "//mailPouches" => PageManager.NavigateTo<MailPouchCheckoffPage>(tag, true),
        
        "//shippingDepartment" => PageManager.NavigateTo<ShippingPage>(tag),
        "//orderPacking" => PageManager.NavigateTo<OrderPackingPage>(tag, true),
        "//outgoingShipments" => PageManager.NavigateTo<EnterOutgoingShipmentsPage>(tag, true),
        "//leftBehind" => PageManager.NavigateTo<EnterStockLeftBehindPage>(tag, true),
        "//shippingReport" => PageManager.NavigateTo<NightlyShippingReportPage>(tag, true),

        "//viewOutgoingShipments" => PageManager.NavigateTo<ViewOutgoingShipmentsPage>(tag, true),
        "//viewLeftBehind" => PageManager.NavigateTo<ViewLeftBehindShipmentsPage>(tag, true),
        "//viewShippingReport" => PageManager.NavigateTo<ViewShippingReportsPage>(tag, true),

        "//shippingRuns" => PageManager.NavigateTo<ShippingRunsPage>(tag, true),
        "//shippingStores" => PageManager.NavigateTo<ShippingStoresPage>(tag, true),
        "//shippingDoors" => PageManager.NavigateTo<ShippingDoorsPage>(tag, true),
        "//shippingDrivers" => PageManager.NavigateTo<ShippingDriversPage>(tag, true),

        "//returnsDepartment" => PageManager.NavigateTo<ReturnsPage>(tag),
        "//enterCores" => PageManager.NavigateTo<EnterCoresAndDefectsPage>(tag, true),
        "//skidPutaways" => PageManager.NavigateTo<EnterSkidPutawaysPage>(tag, true),
        "//returnsTracker" => PageManager.NavigateTo<ReturnsTrackingPage>(tag, true),
        "//returnsReceiving" => PageManager.NavigateTo<ReturnsReceivingPage>(tag, true),
        "//airTransfers" => PageManager.NavigateTo<AirReturnTransferPage>(tag, true),
        "//towerReturns" => PageManager.NavigateTo<TowerReturnsPage>(tag, true),
        "//bulkReturns" => PageManager.NavigateTo<BulkReturnsPage>(tag, true),

        "//viewCores" => PageManager.NavigateTo<ViewCoresAndDefectsPage>(tag, true),
        "//viewPutaways" => PageManager.NavigateTo<ViewSkidPutawaysPage>(tag, true),

        "//transfersDepartment" => PageManager.NavigateTo<TransfersPage>(tag),
        "//enterTransfers" => PageManager.NavigateTo<InternalTransfersPage>(tag, true),
        "//transferCheckoff" => PageManager.NavigateTo<TransferCheckoffPage>(tag, true),
        "//viewParts" => PageManager.NavigateTo<ViewPartTransfersPage>(tag, true),
        "//viewTires" => PageManager.NavigateTo<ViewTireTransfersPage>(tag, true),

        "//forkliftInspection" => PageManager.NavigateTo<ForkliftInspectionPage>(tag, true),

        _ => Task.CompletedTask
    };
}
