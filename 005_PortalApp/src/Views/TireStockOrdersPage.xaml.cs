/*
 * Code-behind for a page that shows tire stock orders in ten data grids bound to
 * TireStockOrdersViewModel. When the page appears, it reads the current user name and the
 * saved-user list from Preferences to fill the toolbar. Grid events tint rows whose pick is
 * confirmed, show quantities above one in red, and pass taps on the PickConfirmed column to the
 * view model. A checkbox switches every grid between compact and normal row height. A toolbar item
 * opens an options popup whose handlers log out or quit after asking the user to confirm.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using DevExpress.Maui.Controls;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace PortalApp.Views
{
    public partial class TireStockOrdersPage : ContentPage
    {
        private readonly TireStockOrdersViewModel viewModel;
        private readonly IDataService dataService;

        /// <summary>
        /// The data service is kept only so Logout can pass it to a new AppShell.
        /// </summary>
        public TireStockOrdersPage(TireStockOrdersViewModel viewModel, IDataService dataService)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            BindingContext = this.viewModel;
            this.dataService = dataService;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            string user = Preferences.Get("User", string.Empty);
            List<SavedUser> savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
            // Both sides are upper-cased, so the match ignores case; "admin" finds a saved entry
            // named "ADMIN".
            SavedUser savedUser = savedUsers.First(au => (au.UserName.ToUpper() == user.ToUpper()));

            // Toolbar items are read by position: the first gets the user's image and the second
            // gets the user name, so their order in the page markup matters.
            ToolbarItem toolbarItem = (ToolbarItem)ToolbarItems[0];
            toolbarItem.IconImageSource = savedUser.ImagePath;
            ToolbarItem toolbarItem2 = (ToolbarItem)ToolbarItems[1];
            toolbarItem2.Text = user;
        }

        void CustomCellAppearance(object sender, CustomCellAppearanceEventArgs e)
        {
            if (e.Item is TireStockOrderView item)
            {
                bool pickConfirmed = item.PickConfirmed;
                int quantity = item.Quantity;
                if (pickConfirmed)
                {
                    // There is no field check here, so every cell of a confirmed row gets the 30%
                    // green tint.
                    e.BackgroundColor = Color.FromRgba(0, 200, 0, 0.3);
                }

                // Only the Quantity cell turns red; a quantity of 2 is red, while 1 keeps the
                // default colour.
                if (quantity > 1 && e.FieldName == "Quantity")
                {
                    e.FontColor = Colors.Red;
                }
            }
        }

        void OrderGrid_Tap(object sender, DataGridGestureEventArgs e)
        {
            // Taps on other columns are ignored, and the tapped grid is passed along so the view
            // model acts on the grid that raised the event.
            if (e.Item is TireStockOrderView item && e.FieldName == "PickConfirmed" && sender is DataGridView grid)
            {
                viewModel.HandleTap(item, grid);
            }
        }

        void CompactCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Checked gives compact 50-unit rows and unchecked gives 80, applied the same way to
            // all ten grids.
            OrderGrid0.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid1.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid2.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid3.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid4.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid5.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid6.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid7.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid8.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
            OrderGrid9.RowHeight = CompactCheck.IsChecked.Value ? 50 : 80;
        }

        void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            OptionsPopup.IsOpen = true;
        }

        async void Logout(object sender, EventArgs e)
        {
            if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
            {
                // Replacing MainPage with a fresh AppShell drops the current navigation stack.
                Application.Current.MainPage = new AppShell(dataService);
            }
        }

        async void ExitApp(object sender, EventArgs e)
        {
            if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
            {
                Application.Current.Quit();
            }
        }
    }
}
