/*
 * Shows a dashboard of department buttons filtered by the user's stored roles, and fills the
 * toolbar with the current user's icon and login name. OnAppearing runs on every display of the
 * page: it sets button visibility, records whether more than one choice exists, and redirects
 * straight to the department when exactly one mapped button remains. _navigationMap is consulted
 * only for that redirect, while each button's click handler navigates on its own. Logout and exit
 * close the options popup, then ask for confirmation before replacing the shell or quitting.
 */
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.WebSockets;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PortalApp.Views
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Used only to build the replacement AppShell on logout.
        /// </summary>
        private readonly IDataService dataService;
        private readonly INavigationService navService;
        private bool _isRefreshing;

        /// <summary>
        /// Pairs each department button with its navigation action so the single-visible-button
        /// redirect can look up where to go; TeamLeaderButton has no entry.
        /// </summary>
        private Dictionary<Button, Func<Task>> _navigationMap;

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public ICommand? RefreshPageCommand { get; }

        public DashboardPage(INavigationService navService, IDataService dataService)
        {
            // Must run before the map is built, because the button fields are created by the XAML
            // and a null key would make the dictionary initializer throw.
            InitializeComponent();
            this.navService = navService;
            this.dataService = dataService;

            //This dictionary can be used to check all buttons under a wrap layout for visibility and then
            //a specified page
            _navigationMap = new Dictionary<Button, Func<Task>>
            {
                { TowersDepartmentButton, () => PageManager.NavigateTo<TowersDepartmentPage>("//towersDepartment", false) },
                { BulkDepartmentButton, () => PageManager.NavigateTo<BulkDepartmentPage>("//bulkDepartment", false) },
                { TireWarehouseButton, () => PageManager.NavigateTo<TiresDepartment>("//tiresDepartment", false) },
                { ExpressButton, () => PageManager.NavigateTo<ExpressPage>("//expressDepartment", false) },
                { ShippingButton, () => PageManager.NavigateTo<ShippingPage>("//shippingDepartment", false) },
                { CoresDefectButton, () => PageManager.NavigateTo<ReturnsPage>("//returnsDepartment", false) },
                { InternalTransfersButton, () => PageManager.NavigateTo<TransfersPage>("//transfersDepartment", false) }
            };
        }

        protected override async void OnAppearing()
        {
            // Roles below are parsed from the UserRoles preference split on ", "; for example
            // "Towers, Bulk" gives ["Towers", "Bulk"], while a missing preference gives [""], so
            // every Contains check fails and all role buttons are hidden.
            base.OnAppearing();

            //Parse roles
            List<string> UserRoles = Preferences.Get("UserRoles", "").Split(", ").ToList();

            //Apply role based visibility to buttons
            TowersDepartmentButton.IsVisible = UserRoles.Contains("Towers");
            BulkDepartmentButton.IsVisible = UserRoles.Contains("Bulk");
            TireWarehouseButton.IsVisible = UserRoles.Contains("Tires");
            ExpressButton.IsVisible = UserRoles.Contains("Express");
            ShippingButton.IsVisible = UserRoles.Contains("Shipping");
            CoresDefectButton.IsVisible = UserRoles.Contains("Returns");
            InternalTransfersButton.IsVisible = UserRoles.Contains("Transfers");
            // Matching is exact and case-sensitive, so "team leader" or a list joined with ","
            // alone would not show this button.
            TeamLeaderButton.IsVisible =  UserRoles.Contains("Team Leader");
            //Count visible buttons
            List<Button> visibleButtons = Container.Children.OfType<Button>()
                .Where(b => b.IsVisible).ToList();
            // Only visible Button children directly under Container are counted; with one or zero
            // the back button preference is false, since the dashboard offers no real choice.
            Preferences.Set("BackButtonVisible", visibleButtons.Count > 1);
            //Redirect page if only one button is visible
            if (visibleButtons.Count == 1)
            {
                //Navigate to the page of the visible button
                var btn = visibleButtons[0];
                // With only the Shipping role, ShippingButton is the single visible button and the
                // page jumps to shipping; if Team Leader is the only role, the lookup misses and
                // the user stays here.
                if (_navigationMap.TryGetValue(btn, out var navAction))
                {
                    await navAction();
                }
            }
            //Set User Icon from settings
            string SavedUsersString = Preferences.Get("SavedUsers", string.Empty);
            // The null-coalescing fallback covers JSON that deserializes to null, giving an empty
            // list.
            List<SavedUser> SavedUsers = JsonSerializer.Deserialize<List<SavedUser>>
                (SavedUsersString) ?? new List<SavedUser>();
            string Login = Preferences.Get("User", string.Empty);
            // The login is compared in upper case on both sides, so "jdoe" matches a saved "JDOE".
            SavedUser CurrentUser = SavedUsers.First(au => au.UserName.ToUpper() == Login.ToUpper());
            // Relies on the toolbar order defined in XAML: the first item shows the user image and
            // the second shows the login text.
            ToolbarItems[0].IconImageSource = CurrentUser.ImagePath;
            ToolbarItems[1].Text = Login;
            PageManager.FormatPageNavigation(this);
            //Force Shell to refresh and scroll flyout to top for Side Nav users
            if (PageManager.GetPreference() == "Side Nav")
            {
                (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
                // After scrolling the flyout back to the top, it is closed if open so the
                // dashboard is not left covered.
                if (Shell.Current.FlyoutIsPresented)
                {
                    Shell.Current.FlyoutIsPresented = false;
                }
            }
        }

        private async void TeamLeaderButton_Clicked(object sender, EventArgs e)
        {
            // Team Leader is reachable only through this handler, since it has no map entry for
            // the redirect.
            await PageManager.NavigateTo<TeamLeaderPage>("//teamLeaderPage", false);
        }

        private async void TowersDepartmentButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<TowersDepartmentPage>("//towersDepartment", false);
        }

        private async void BulkDepartmentButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<BulkDepartmentPage>("//bulkDepartment", false);
        }

        private async void TireWarehouseButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<TiresDepartment>("//tiresDepartment", false);
        }

        private async void ExpressButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<ExpressPage>("//expressDepartment", false);
        }

        private async void ShippingButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<ShippingPage>("//shippingDepartment", false);
        }

        private async void CoresDefectButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<ReturnsPage>("//returnsDepartment", false);
        }

        private async void InternalTransfersButton_Clicked(object sender, EventArgs e)
        {
            await PageManager.NavigateTo<TransfersPage>("//transfersDepartment", false);
        }

        private async void Logout(object sender, EventArgs e)
        {
            // The popup is closed first so it is not left open behind or after the confirmation
            // alert.
            OptionsPopup.IsOpen = false;
            var LogoutConfirm = await Application.Current?.MainPage?.DisplayAlert
                ("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
            if (LogoutConfirm)
            {
                // A new AppShell replaces the whole main page, which discards the current
                // navigation state.
                Application.Current.MainPage = new AppShell(dataService);
            }
        }

        private async void ExitApp(object sender, EventArgs e)
        {
            OptionsPopup.IsOpen = false;
            var ExitConfirm = await Application.Current?.MainPage?.DisplayAlert
                ("Exit", "Do you really want to exit the app?", "Yes", "No");
            if (ExitConfirm)
            {
                // Runs only after the user answers Yes to the exit prompt.
                Application.Current.Quit();
            }
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Opens the options popup that Logout and ExitApp close again before asking for
            // confirmation.
            OptionsPopup.IsOpen = true;
        }
    }
}
