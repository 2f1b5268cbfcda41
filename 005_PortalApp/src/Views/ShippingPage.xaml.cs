/*
 * Serves as a hub page for shipping and warehouse tasks: each button handler sends the user to one
 * target page through the navigation service. Each time the page appears, it reads the current
 * user name and the saved user list from preferences and puts the matching user's image and name
 * on the toolbar. In "Side Nav" mode it also scrolls the flyout menu back to the top and closes
 * it. The packing-orders link is gated by local time of day, and the options popup leads to
 * logout, which rebuilds the shell, or to quitting the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Helpers;
using CommunityToolkit.Maui.Alerts;

namespace PortalApp.Views
{
    public partial class ShippingPage : ContentPage
    {
        /// <summary>
        /// Every navigation button awaits GoToPageAsync on this service with the target page type.
        /// </summary>
        private readonly INavigationService navService;
        /// <summary>
        /// Used here only to build the new AppShell on logout.
        /// </summary>
        private readonly IDataService dataService;
        /// <summary>
        /// Reads the local device clock on each access, so the packing-order gate below uses the
        /// time of the click.
        /// </summary>
        private DateTime Now => DateTime.Now;

        public ShippingPage(INavigationService navService, IDataService dataService)
        {
            InitializeComponent();
            this.navService = navService;
            this.dataService = dataService;
        }

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var user = Preferences.Get("User", string.Empty);

            // Preferences.Get returns an empty string when the key is absent, and deserializing an
            // empty string throws, so this relies on both keys being stored before this page
            // appears.
            var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(
                Preferences.Get("SavedUsers", string.Empty)
            );

            // Both sides are upper-cased for a case-insensitive match, so "jdoe" matches "JDoe".
            // First throws if no saved user matches. The result fills toolbar item 0 with the
            // user's image and item 1 with the user name.
            var savedUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

            (ToolbarItems[0] as ToolbarItem).IconImageSource = savedUser.ImagePath;
            (ToolbarItems[1] as ToolbarItem).Text = user;

            PageManager.FormatPageNavigation(this);

            //scroll navigation menu to top of page
            if (PageManager.GetPreference() == "Side Nav")
            {
                // The flyout is scrolled without animation and then closed, so the menu starts at
                // the top and does not cover the page.
                var shell = Application.Current?.Windows[0].Page as AppShell;
                shell?.FlyoutScrollView?.ScrollTo(0, 0, false);

                if (Shell.Current.FlyoutIsPresented)
                {
                    Shell.Current.FlyoutIsPresented = false;
                }
            }
        }

        #region outgoing shipments

        private async void EnterOutgoingShipmentsButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<EnterOutgoingShipmentsPage>();
        }

        private async void EnterStockLeftBehindButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<EnterStockLeftBehindPage>();
        }

        private async void NightlyShippingReportButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<NightlyShippingReportPage>();
        }

        private async void ViewOutgoingShipmentsButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ViewOutgoingShipmentsPage>();
        }

        private async void ViewStockLeftBehindButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ViewLeftBehindShipmentsPage>();
        }

        private async void ViewShippingReportButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ViewShippingReportsPage>();
        }

        #endregion

        #region shipping management

        private async void ShippingRunsButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ShippingRunsPage>();
        }

        private async void ShippingStoresButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ShippingStoresPage>();
        }

        private async void ShippingDoorsButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ShippingDoorsPage>();
        }

        private async void ShippingDriversButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ShippingDriversPage>();
        }

        #endregion

        #region warehouse links

        private async void PackingOrdersButton_Clicked(object sender, EventArgs e)
        {
            // The comparison is inclusive. At 08:59:59 the toast is shown, and from exactly
            // 09:00:00 onward the user is sent to the packing page.
            if (Now.TimeOfDay >= new TimeSpan(9, 0, 00))
            {
                await navService.GoToPageAsync<OrderPackingPage>();
            }
            else
            {
                var toast = Toast.Make("Packing orders are only available after 9:00 am", CommunityToolkit.Maui.Core.ToastDuration.Long, 14);
                await toast.Show();
            }
        }

        private async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ForkliftInspectionPage>();
        }

        #endregion

        #endregion

        #region page options

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            OptionsPopup.IsOpen = true;
        }

        private async void Logout(object sender, EventArgs e)
        {
            // Confirming replaces the whole MainPage with a fresh AppShell, which drops the
            // current navigation stack. The stored "User" preference is not cleared here.
            var answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

            if (answer)
                Application.Current.MainPage = new AppShell(this.dataService);
        }

        private async void ExitApp(object sender, EventArgs e)
        {
            // The app quits only on "Yes". "No" leaves everything as it was.
            var answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");

            if (answer)
                Application.Current.Quit();
        }

        #endregion
    }
}
