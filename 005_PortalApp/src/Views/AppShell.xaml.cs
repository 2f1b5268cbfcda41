/*
 * Hosts the app's flyout shell. It turns the signed-in user's stored id and comma-separated roles
 * into bindable visibility flags, and sends flyout commands and buttons to pages through
 * PageManager. UpdateRoles is the step that drives the rest: it reads Preferences, then sets and
 * announces all nineteen flags. For users with the Towers role, it then checks the warehouse for
 * incomplete tower return skids. When some exist, it plays a chime and shows a toast, unless
 * TowerReturnsPage is already showing, and it starts a ten-minute PeriodicTimer loop that repeats
 * the check until none remain. The timer and its cancellation source are shared state, and while a
 * loop is running no second one can start.
 */
using PortalApp.Extensions;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using DevExpress.Maui.Core;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.DependencyInjection;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Services;
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;
using System.Threading;
using Plugin.Maui.Audio;
using Microsoft.Maui.Storage;
using System.Linq;

namespace PortalApp.Views
{
    public partial class AppShell : Shell
    {
        readonly IDataService _dataService;
        /// <summary>
        /// Resolved in the constructor rather than injected, so it is null if the application, its
        /// handler or its MauiContext is not yet available when the shell is built.
        /// </summary>
        private readonly IAudioManager _audioManager;
        /// <summary>
        /// A non-null timer means a reminder loop is running, and StartReturnReminder uses this as
        /// its guard. The loop's finally block resets this field and the cancellation source
        /// together, so a later call can start a new loop.
        /// </summary>
        private PeriodicTimer _returnReminderTimer;
        private CancellationTokenSource _returnReminderCts;

        // These lists are static and read-only, so they are built once and shared by every
        // AppShell instance. An id may appear in more than one of them.
        private static IReadOnlyList<string> Admins = ["USRADM001"];
        private static IReadOnlyList<string> TeamLeads = ["USRAAA002", "USRBBB001", "USRCCC003", "USRDDD001", "USREEE001", "USRFFF001", "USRGGG001", "USRHHH001"];
        /// <summary>
        /// Read by UpdateRoles for IsTowerOverstock, which matches the raw "User" preference
        /// exactly and case-sensitively.
        /// </summary>
        private static IReadOnlyList<string> OverstockUsers = ["USRAAA002", "USRBBB001", "USRDDD001", "USRFFF001", "USRJJJ001", "USRKKK001", "USRLLL001"];
        private static IReadOnlyList<string> OrderPages = ["TowerOrdersPage", "BulkOrdersPage", "BUOverOrdersPage", "BulkOrderPackingPage", "ExpressOrdersPage"];

        // --- User Checks 

        readonly IReadOnlyList<string> ExpressUsers = new[] { "EMPAAA001", "EMPBBB001", "EMPCCC001", "EMPDDD001" }; // To add Employee names to Express list
        /// <summary>
        /// Flyout keys, not page type names, that are blocked before 9:00 local time by
        /// FlyoutNavigation. TireOrderPicking is left out because it has its own 8:30 gate.
        /// </summary>
        readonly List<string> OrderPickingPages = new List<string>
        {
            "TowerOrderPicking", "BulkOrderPicking", "BUOverOrderPicking", "BulkOrderPacking", "ExpressOrderPicking", "PickProgress", "PaintOrderPicking"
        };

        // --- Bindable roles for the flyout ---
        public bool IsTeamLeader
        {
            get; set;
        }
        /// <summary>
        /// Like IsTeamLeader above, this flag and each one below is a plain auto-property that
        /// raises no change notification. Bindings pick up new values only because UpdateRoles
        /// calls OnPropertyChanged for each one, so any other code that sets a flag must do the
        /// same.
        /// </summary>
        public bool IsAdmin
        {
            get; set;
        }
        public bool IsTowers
        {
            get; set;
        }
        public bool IsBulk
        {
            get; set;
        }
        public bool IsTires
        {
            get; set;
        }
        public bool IsExpress
        {
            get; set;
        }
        public bool IsShipping
        {
            get; set;
        }
        public bool IsReturns
        {
            get; set;
        }
        public bool IsTransfers
        {
            get; set;
        }
        public bool IsTowerOverstock
        {
            get; set;
        }
        public bool IsBUOverUser
        {
            get; set;
        }
        public bool IsBulkOrderPacker
        {
            get; set;
        }
        public bool IsBulkOverstockUser
        {
            get; set;
        }
        public bool IsExpressUser
        {
            get; set;
        }
        public bool IsReturnsReceiver
        {
            get; set;
        }
        public bool IsReturnsTransfer
        {
            get; set;
        }
        public bool IsTowerReturns
        {
            get; set;
        }
        public bool IsBulkReturns
        {
            get; set;
        }
        public bool DashVisible
        {
            get; set;
        }

        /// <summary>
        /// Exposes the scroll view named FlyoutScroll in the XAML to code outside the shell.
        /// </summary>
        public DXScrollView FlyoutScrollView => FlyoutScroll;
        public AppShell(IDataService dataService)
        {
            InitializeComponent();
            // The shell is its own binding context, so the XAML can bind directly to the role
            // flags and to the generated FlyoutNavigationCommand.
            BindingContext = this;
            _dataService = dataService;
            // The null-conditional chain gives null, not an exception, when any link is missing.
            _audioManager = Application.Current?.Handler?.MauiContext?.Services.GetService<IAudioManager>();
        }

        /// <summary>
        /// Maps each flyout key to a lambda that navigates only when invoked, so building the map
        /// creates no pages. The collection initializer calls Add, so a repeated key would throw
        /// when AppShell is constructed. Department landing pages omit the second NavigateTo
        /// argument, while sub-pages pass true.
        /// </summary>
        readonly Dictionary<string, Func<Task>> _navigationMap = new()
        {
            // General 
            { "Dashboard", () => PageManager.NavigateTo<DashboardPage>("//dashboardPage") },
            { "TeamLeader", () => PageManager.NavigateTo<TeamLeaderPage>("//teamLeaderPage") },
            { "WarehouseProductivity", () => PageManager.NavigateTo<WarehouseProductivityPage>("//whsProductivityPage", true) },
            { "PickProgress", () => PageManager.NavigateTo<PickProgressPage>("//whsPickProgress", true) },
            { "Tablets", () => PageManager.NavigateTo<WarehouseTabletsPage>("//tablets", true) },
            { "MTDReport", () => PageManager.NavigateTo<StockOrderReportPage>("//mtdReport", true) },
            { "ViewStock", () => PageManager.NavigateTo<ViewStockCheckoffsPage>("//viewStock", true) },
            { "ViewZoneOrders", () => PageManager.NavigateTo<ViewZoneCheckoffsPage>("//viewZoneOrders", true) },
            { "ViewPackingOrders", () => PageManager.NavigateTo<ViewPackingCheckoffsPage>("//viewPackingOrders", true) },
            { "ViewTransfers", () => PageManager.NavigateTo<ViewPartTransfersPage>("//viewTransfers", true) },
            { "Swipes", () => PageManager.NavigateTo<ModifySwipesPage>("//swipes", true) },
            { "ViewLiftInspections", () => PageManager.NavigateTo<ViewForkliftinspectionsPage>("//viewLiftInspections", true) },
            { "ViewLiftUsage", () => PageManager.NavigateTo<ViewLiftUsagePage>("//viewLiftUsage", true) },

            // Towers 
            { "TowersDepartment", () => PageManager.NavigateTo<TowersDepartmentPage>("//towersDepartment") },
            { "TowerOrderPicking", () => PageManager.NavigateTo<TowerOrdersPage>("//towerOrderPicking", true) },
            { "PaintOrderPicking", () => PageManager.NavigateTo<PaintOrdersPage>("//paintOrderPicking", true) },
            { "RushOrders", () => PageManager.NavigateTo<RushOrderRequestsPage>("//rushOrders", true) },
            { "TowerOverstock", () => PageManager.NavigateTo<TowerOverstockPage>("//towerOverstock", true) },

            // Bulk 
            { "BulkDepartment", () => PageManager.NavigateTo<BulkDepartmentPage>("//bulkDepartment") },
            { "BulkOrderPicking", () => PageManager.NavigateTo<BulkOrdersPage>("//bulkOrderPicking", true) },
            { "BUOverOrderPicking", () => PageManager.NavigateTo<BUOverOrdersPage>("//buoverOrders", true) },
            { "BulkOrderPacking", () => PageManager.NavigateTo<BulkOrderPackingPage>("//bulkOrderPacking", true) },
            { "RequestOverstock", () => PageManager.NavigateTo<RequestOverstockPage>("//requestOverstock", true) },
            { "ViewOverstockRequests", () => PageManager.NavigateTo<ViewRequestedOverstockPage>("//viewRequests", true) },
            { "BulkOverstockRequests", () => PageManager.NavigateTo<OverstockRequestsPage>("//bulkOverstockReuests", true) },

            // Tires 
            { "TireWarehouse", () => PageManager.NavigateTo<TiresDepartment>("//tiresDepartment") },
            { "TireOrderPicking", () => PageManager.NavigateTo<TireStockOrdersPage>("//tireOrderPicking", true) },
            { "OutgoingTires", () => PageManager.NavigateTo<EnterOutgoingTireShipmentsPage>("//outgoingTires", true) },

            // Express
            { "ExpressDepartment", () => PageManager.NavigateTo<ExpressPage>("//expressDepartment") },
            { "ExpressOrderPicking", () => PageManager.NavigateTo<ExpressOrdersPage>("//expressOrderPicking", true) },
            { "ExpressProductivity", () => PageManager.NavigateTo<ExpressProductivityPage>("//expressProductivity", true) },
            { "MailPouches", () => PageManager.NavigateTo<MailPouchCheckoffPage>("//mailPouches", true) },

            // Shipping 
            { "ShippingDepartment", () => PageManager.NavigateTo<ShippingPage>("//shippingDepartment") },
            { "OrderPacking", () => PageManager.NavigateTo<OrderPackingPage>("//orderPacking", true) },
            { "OutgoingShipments", () => PageManager.NavigateTo<EnterOutgoingShipmentsPage>("//outgoingShipments", true) },
            { "LeftBehind", () => PageManager.NavigateTo<EnterStockLeftBehindPage>("//leftBehind", true) },
            { "ShippingReport", () => PageManager.NavigateTo<NightlyShippingReportPage>("//shippingReport", true) },
            { "ViewShipments", () => PageManager.NavigateTo<ViewOutgoingShipmentsPage>("//viewOutgoingShipments", true) },
            { "ViewLeftBehind", () => PageManager.NavigateTo<ViewLeftBehindShipmentsPage>("//viewLeftBehind", true) },
            { "ViewShippingReport", () => PageManager.NavigateTo<ViewShippingReportsPage>("//viewShippingReport", true) },
            { "ShippingRuns", () => PageManager.NavigateTo<ShippingRunsPage>("//shippingRuns", true) },
            { "ShippingStores", () => PageManager.NavigateTo<ShippingStoresPage>("//shippingStores", true) },
            { "ShippingDoors", () => PageManager.NavigateTo<ShippingDoorsPage>("//shippingDoors", true) },
            { "ShippingDrivers", () => PageManager.NavigateTo<ShippingDriversPage>("//shippingDrivers", true) },

            // Returns 
            { "CoresDefectDepartment", () => PageManager.NavigateTo<ReturnsPage>("//returnsDepartment") },
            { "EnterCores", () => PageManager.NavigateTo<EnterCoresAndDefectsPage>("//enterCores", true) },
            { "SkidPutaways", () => PageManager.NavigateTo<EnterSkidPutawaysPage>("//skidPutaways", true) },
            { "ReturnsTracker", () => PageManager.NavigateTo<ReturnsTrackingPage>("//returnsTracker", true) },
            { "ReturnsReceiving", () => PageManager.NavigateTo<ReturnsReceivingPage>("//returnsReceiving", true) },
            { "AirTransfers", () => PageManager.NavigateTo<AirReturnTransferPage>("//airTransfers", true) },
            { "TowerReturns", () => PageManager.NavigateTo<TowerReturnsPage>("//towerReturns", true) },
            { "BulkReturns", () => PageManager.NavigateTo<BulkReturnsPage>("//bulkReturns", true) },
            { "ViewCores", () => PageManager.NavigateTo<ViewCoresAndDefectsPage>("//viewCores", true) },
            { "ViewPutaways", () => PageManager.NavigateTo<ViewSkidPutawaysPage>("//viewPutaways", true) },

            // Transfers 
            { "TransfersDepartment", () => PageManager.NavigateTo<TransfersPage>("//transfersDepartment") },
            { "EnterTransfers", () => PageManager.NavigateTo<InternalTransfersPage>("//enterTransfers", true) },
            { "TransferCheckoff", () => PageManager.NavigateTo<TransferCheckoffPage>("//transferCheckoff", true) },
            { "ViewParts", () => PageManager.NavigateTo<ViewPartTransfersPage>("//viewParts", true) },
            { "ViewTires", () => PageManager.NavigateTo<ViewTireTransfersPage>("//viewTires", true) },

            { "ForkliftInspection", () => PageManager.NavigateTo<ForkliftInspectionPage>("//forkliftInspection", true) }

        };

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Runs the check once. If returns are found, it plays an immediate alert and then awaits
        /// the reminder loop, so this task, and UpdateRoles which awaits it, completes only when
        /// the loop ends.
        /// </summary>
        private async Task CheckForClaimedTowerReturns()
        {
            var hasReturns = await UserHasReturns();
            if (hasReturns)
            {
                await PlayNotification();
                await StartReturnReminder();
            }
        }

        /// <summary>
        /// Reads the user id and roles straight from Preferences on every call, so each timer tick
        /// sees the current sign-in. Users without the Towers role, including IT-only users, always
        /// get false without a query.
        /// </summary>
        private async Task<bool> UserHasReturns()
        {
            var user = Preferences.Get("User", string.Empty);
            // An empty preference splits into a single empty string, which matches no role.
            var roles = Preferences.Get("UserRoles", string.Empty).Split(", ").ToList();

            if (roles.Contains("Towers"))
            {
                string returnQuery = @"
                    SELECT 
                        returnDate,
                        returnType,
                        returnZone,
                        returnEmployee
                    FROM whsReturnSkids
                    WHERE completed = 0 AND returnType = 'Tower' AND returnEmployee = @returnEmployee
                    GROUP BY returnDate, returnType, returnZone, returnEmployee
                    ORDER BY returnDate;
                ";
                // The user id is passed as a SQL parameter, not concatenated into the query.
                // Because the query groups by date, zone and employee, any one row means at least
                // one incomplete tower return for this user.
                DataTable warehouseResults = await SqlDataProvider.GetDataTableFromQueryStringAsync(returnQuery, "Warehouse", new[] { new SqlParameter("@returnEmployee", user) });
                if (warehouseResults.Rows.Count > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a fresh token source and a ten-minute timer, then loops until cancellation. On
        /// each tick it chimes again while returns remain, or cancels itself once they are gone.
        /// </summary>
        private async Task StartReturnReminder()
        {
            // This check happens before any await, so a second caller returns at once instead of
            // starting a parallel loop.
            if (_returnReminderTimer is not null)
                return;

            _returnReminderCts = new CancellationTokenSource();

            // The first tick arrives ten minutes after start, not immediately. The immediate alert
            // comes from CheckForClaimedTowerReturns.
            _returnReminderTimer = new PeriodicTimer(TimeSpan.FromMinutes(10));

            try
            {
                // Once the token is cancelled, this wait throws OperationCanceledException instead
                // of returning false, so the loop always exits through the catch.
                while (await _returnReminderTimer.WaitForNextTickAsync(_returnReminderCts.Token))
                {
                    bool stillHasReturns = await UserHasReturns();
                    if (stillHasReturns)
                    {
                        await PlayNotification();
                    }
                    else
                    {
                        // Cancelling here ends the loop at the next wait, and the finally block
                        // then clears the fields.
                        _returnReminderCts?.Cancel();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Expected when timer is stopped
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after cancellation and after any other exception, leaving both fields null
                // so StartReturnReminder can run again later.
                _returnReminderTimer?.Dispose();
                _returnReminderTimer = null;
                _returnReminderCts?.Dispose();
                _returnReminderCts = null;
            }
        }

        private async Task PlayNotification()
        {
            // Shell.Current, the audio call and the toast all run on the UI thread, whichever
            // thread the timer continuation resumed on.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // The alert is skipped while the user is already on TowerReturnsPage, but the
                // timer keeps running and checks again at the next tick.
                if (Shell.Current.CurrentPage is not TowerReturnsPage)
                {
                    // The toast uses a long duration and text size 14, the same style as the
                    // time-gate messages in FlyoutNavigation.
                    await _audioManager.PlayChimeAsync();

                    // Show on-screen alert
                    await Toast.Make("You have incomplete tower returns.", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show();
                }
            });
        }

        /// <summary>
        /// Starts the loop without the initial check or alert. If the user has no returns, the loop
        /// stops at its first tick ten minutes later. If a loop is already running, the call does
        /// nothing.
        /// </summary>
        public async void StartReminders()
        {
            await StartReturnReminder();
        }

        /// <summary>
        /// Call this after the "User" and "UserRoles" preferences are stored. Every flag is
        /// recomputed from scratch, so calling it again after a role change also clears flags that
        /// no longer apply.
        /// </summary>
        public async Task UpdateRoles()
        {
            var user = Preferences.Get("User", string.Empty);
            // Roles must be separated by exactly a comma and a space. For example, "Towers,
            // Returns" splits into ["Towers", "Returns"], which sets IsTowers, IsReturns and
            // IsTowerReturns. "Towers,Returns" stays one element and matches nothing.
            var roles = Preferences.Get("UserRoles", string.Empty).Split(", ").ToList();
            
            DashVisible = true;
            IsTeamLeader = roles.Contains("Team Leader");
            IsAdmin = roles.Contains("IT");
            // The "IT" role turns on every department flag from here through IsTransfers, but not
            // IsTeamLeader or the two combined returns flags below.
            IsTowers = roles.Contains("Towers") || roles.Contains("IT");
            IsBulk = roles.Contains("Bulk") || roles.Contains("IT");
            IsTires = roles.Contains("Tires") || roles.Contains("IT");
            IsExpress = roles.Contains("Express") || roles.Contains("IT");
            IsShipping = roles.Contains("Shipping") || roles.Contains("IT");
            IsReturns = roles.Contains("Returns") || roles.Contains("IT");
            IsTransfers = roles.Contains("Transfers") || roles.Contains("IT");
            // These per-user flags compare the raw id exactly, so an id stored with different
            // casing or spacing gets none of them.
            IsTowerOverstock = OverstockUsers.Contains(user) || user == "EMPDDD001";
            IsBUOverUser = user == "EMPEEE001" || user == "EMPDDD001";
            IsBulkOrderPacker = user == "EMPFFF003" || user == "EMPDDD001";
            IsBulkOverstockUser = user == "EMPEEE001" || user == "EMPGGG003" || user == "EMPDDD001";
            IsExpressUser = ExpressUsers.Contains(user);
            // Team leaders get the receiving and transfer returns flags regardless of their user
            // id.
            IsReturnsReceiver = user == "EMPFFF003" || user == "EMPHHH001" || roles.Contains("Team Leader");
            IsReturnsTransfer = user == "EMPEEE001" || roles.Contains("Team Leader");
            // These flags need both roles, so a user with only "IT" and "Returns" gets neither.
            IsTowerReturns = roles.Contains("Towers") && roles.Contains("Returns");
            IsBulkReturns = roles.Contains("Bulk") && roles.Contains("Returns");

            // Notify UI updates
            OnPropertyChanged(nameof(DashVisible));
            // Each flag is announced separately, and bindings update only for the names raised
            // here.
            OnPropertyChanged(nameof(IsTeamLeader));
            OnPropertyChanged(nameof(IsAdmin));
            OnPropertyChanged(nameof(IsTowers));
            OnPropertyChanged(nameof(IsBulk));
            OnPropertyChanged(nameof(IsTires));
            OnPropertyChanged(nameof(IsExpress));
            OnPropertyChanged(nameof(IsShipping));
            OnPropertyChanged(nameof(IsReturns));
            OnPropertyChanged(nameof(IsTransfers));
            OnPropertyChanged(nameof(IsTowerOverstock));
            OnPropertyChanged(nameof(IsBUOverUser));
            OnPropertyChanged(nameof(IsBulkOrderPacker));
            OnPropertyChanged(nameof(IsBulkOverstockUser));
            OnPropertyChanged(nameof(IsExpressUser));
            OnPropertyChanged(nameof(IsReturnsReceiver));
            OnPropertyChanged(nameof(IsReturnsTransfer));
            OnPropertyChanged(nameof(IsTowerReturns));
            OnPropertyChanged(nameof(IsBulkReturns));

            // The Towers-only returns check runs after the flags are announced, so the flyout
            // updates before any query or reminder starts.
            await CheckForClaimedTowerReturns();
        }

        /// <summary>
        /// The CommunityToolkit source generator turns this method into a FlyoutNavigationCommand
        /// that takes the page key as its parameter.
        /// </summary>
        [RelayCommand]
        private async Task FlyoutNavigation(string pagename)
        {
            // Order picking gate – stop if it's too early
            if (OrderPickingPages.Contains(pagename) && DateTime.Now.TimeOfDay < new TimeSpan(9, 0, 0))
            {
                // The check uses local device time. For example, at 08:45 the time of day is less
                // than 09:00, so this toast shows and no navigation happens.
                await Toast.Make("Stock orders are only available after 9:00 am", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show();
                return;
            }

            // Tire picking gate – stop if it's too early
            if (pagename == "TireOrderPicking" && DateTime.Now.TimeOfDay < new TimeSpan(8, 30, 0))
            {
                // At 08:45 a TireOrderPicking request passes, because only this 8:30 gate applies
                // to it. At 08:15 it is stopped here.
                await Toast.Make("Stock orders are only available after 8:30 am", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show();
                return;
            }

            // Perform navigation
            if (_navigationMap.TryGetValue(pagename, out var action))
            {
                await action(); // Navigate to  page
            }
        }

        // Navigation for every flyout dept
        private async void DashboardButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<DashboardPage>("//dashboardPage");
        }

        /// <summary>
        /// These click handlers, like the Dashboard one above, go straight to PageManager with the
        /// same routes as the matching map entries, without the time gates or the map.
        /// </summary>
        private async void TLDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<TeamLeaderPage>("//teamLeaderPage");
        }

        private async void TowersDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<TowersDepartmentPage>("//towersDepartment");
        }

        private async void BulkDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<BulkDepartmentPage>("//bulkDepartment");
        }

        private async void TiresDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<TiresDepartment>("//tiresDepartment");
        }

        private async void ExpressDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<ExpressPage>("//expressDepartment");
        }

        private async void ShippingDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<ShippingPage>("//shippingDepartment");
        }

        private async void ReturnsDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<ReturnsPage>("//returnsDepartment");
        }

        private async void TransfersDeptButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<TransfersPage>("//transfersDepartment");
        }

        private async void SettingsButton_Clicked(object sender, EventArgs e)
        {
            // Settings is reached only through this handler, because it has no entry in the
            // navigation map.
            await PageManager.NavigateTo<SettingsPage>("//settingsPage");
        }
    }
}
