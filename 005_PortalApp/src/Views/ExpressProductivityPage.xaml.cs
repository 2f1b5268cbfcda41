/*
 * Code-behind for a data-grid page that shows express productivity entries and lets the user edit
 * them and log out or exit. When the page appears, it reads the current user name and a JSON list
 * of saved users from Preferences, finds that user and puts their image and name on the toolbar.
 * Tapping a grid cell sends the row to the view model edit method chosen by the column's field
 * name. The toolbar opens an options popup, whose handlers confirm logout or exit through alerts
 * on the current main page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using PortalApp.Models;
using PortalApp.ViewModels;
using PortalApp.Interfaces;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace PortalApp.Views
{
    public partial class ExpressProductivityPage : ContentPage
    {
        /// <summary>
        /// Bound to the page as its BindingContext and used for every per-cell edit.
        /// </summary>
        private readonly ExpressProductivityViewModel viewModel;
        /// <summary>
        /// Kept only so a new AppShell can be built with it on logout.
        /// </summary>
        private readonly IDataService dataService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressProductivityPage"/> class.
        /// </summary>
        /// <param name="viewModel">The view model for the page.</param>
        /// <param name="dataService">The data service passed on to the shell after logout.</param>
        public ExpressProductivityPage(ExpressProductivityViewModel viewModel, IDataService dataService)
        {
            // Builds the XAML controls, including ToolbarItems and OptionsPopup, which later code
            // indexes and opens.
            InitializeComponent();
            this.viewModel = viewModel;
            this.BindingContext = this.viewModel;
            this.dataService = dataService;
        }

        /// <summary>
        /// Called when the page appears on the screen.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The stored user name, defaulting to empty when none is saved.
            string user = Preferences.Get("User", String.Empty);

            // Deserialize the JSON string into a list of SavedUser objects
            List<SavedUser> savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
            // Matching ignores case, so "anna" matches "ANNA". First requires at least one match,
            // so the stored user must be in the saved list.
            SavedUser userLoggedIn = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

            (ToolbarItems[0] as MenuItem).IconImageSource = userLoggedIn.ImagePath;
            (ToolbarItems[1] as MenuItem).Text = user;
        }

        /// <summary>
        /// Handles the CustomCellAppearance event of the DataGridView control.
        /// </summary>
        private void DataGridView_CustomCellAppearance(object sender, CustomCellAppearanceEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Tap event of the DataGridView control.
        /// </summary>
        private async void DataGridView_Tap(object sender, DataGridGestureEventArgs e)
        {
            // Rows that are not ExpressProductivity, or that have an empty FirstName, are ignored,
            // so no edit starts for them.
            ExpressProductivity epr = e.Item as ExpressProductivity;
            if (epr != null && !string.IsNullOrEmpty(epr.FirstName))
            {
                // Each case must equal a grid column's field name exactly. Taps on any other
                // column fall through and do nothing.
                switch (e.FieldName)
                {
                    case "Monday":
                        await viewModel.EditMonday(epr);
                        break;
                    case "MondayHours":
                        await viewModel.EditMondayHours(epr);
                        break;
                    case "MondayDesk":
                        await viewModel.EditMondayDesk(epr);
                        break;
                    case "Tuesday":
                        await viewModel.EditTuesday(epr);
                        break;
                    case "TuesdayHours":
                        await viewModel.EditTuesdayHours(epr);
                        break;
                    case "TuesdayDesk":
                        await viewModel.EditTuesdayDesk(epr);
                        break;
                    case "Wednesday":
                        await viewModel.EditWednesday(epr);
                        break;
                    case "WednesdayHours":
                        await viewModel.EditWednesdayHours(epr);
                        break;
                    case "WednesdayDesk":
                        await viewModel.EditWednesdayDesk(epr);
                        break;
                    case "Thursday":
                        await viewModel.EditThursday(epr);
                        break;
                    case "ThursdayHours":
                        await viewModel.EditThursdayHours(epr);
                        break;
                    case "ThursdayDesk":
                        await viewModel.EditThursdayDesk(epr);
                        break;
                    case "Friday":
                        await viewModel.EditFriday(epr);
                        break;
                    case "FridayHours":
                        await viewModel.EditFridayHours(epr);
                        break;
                    case "FridayDesk":
                        await viewModel.EditFridayDesk(epr);
                        break;
                    
                }
            }
        }

        /// <summary>
        /// Opens the popup options menu.
        /// </summary>
        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Only shows the popup. Its logout and exit choices are wired to the handlers below.
            OptionsPopup.IsOpen = true;
        }

        /// <summary>
        /// Logs out the user after confirmation.
        /// </summary>
        private async void Logout(object sender, EventArgs e)
        {
            // The confirmation is shown on whatever page is currently the main page.
            bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
            if (answer)
            {
                // Replacing MainPage discards the current navigation stack and starts a fresh
                // shell with the same data service.
                Application.Current.MainPage = new AppShell(dataService);
            }
        }

        /// <summary>
        /// Exits the app after confirmation.
        /// </summary>
        private async void ExitApp(object sender, EventArgs e)
        {
            // Quits the app only after the user chooses "Yes".
            bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
            if (answer)
                Application.Current.Quit();
        }

    }
}
