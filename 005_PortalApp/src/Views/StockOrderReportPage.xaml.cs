/*
 * Shows the stock order report page bound to its injected view model, and each time it appears
 * labels the toolbar with the current user's saved picture and name. The user name and the
 * saved-user list both come from Preferences, the list stored as JSON. When the navigation
 * preference is "Side Nav", the flyout is scrolled to the top and closed, and a back button is
 * shown. Toolbar handlers open an options popup, or, after the user answers Yes, either log out by
 * replacing the main page with a new AppShell or quit the app.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System;
using System.Linq;
using System.Text.Json;

namespace PortalApp.Views
{
    public partial class StockOrderReportPage : ContentPage
    {
        private readonly StockOrderReportViewModel viewModel;
        private readonly IDataService dataService;

        public StockOrderReportPage(StockOrderReportViewModel viewModel, IDataService dataService)
        {
            InitializeComponent();

            this.viewModel = viewModel;
            BindingContext = this.viewModel;
            // Kept only so that logout can build the new AppShell.
            this.dataService = dataService;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            string userName = Preferences.Get("User", string.Empty);
            string userList = Preferences.Get("SavedUsers", string.Empty);
            var savedUserList = JsonSerializer.Deserialize<System.Collections.Generic.List<SavedUser>>(userList);
            // Upper-casing both names makes the match ignore letter case; First throws if no saved
            // user matches, so the stored list must include the current user.
            var au = savedUserList.First(au => au.UserName.ToUpper() == userName.ToUpper());
                    
            ((MenuItem)ToolbarItems[0]).IconImageSource = au.ImagePath;               
            ((MenuItem)ToolbarItems[1]).Text = userName;
                        
            PageManager.FormatPageNavigation(this);            

            if (PageManager.GetPreference() == "Side Nav")
            {
                if (Application.Current?.Windows[0].Page is AppShell shell)             
                    shell.FlyoutScrollView?.ScrollTo(0, 0, false);                

                if (Shell.Current.FlyoutIsPresented)
                {
                    Shell.Current.FlyoutIsPresented = false;
                }

                Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsVisible = true });

            }
        }

        private void ToolbarItem_Clicked(object sender, System.EventArgs e)
        {
            OptionsPopup.IsOpen = true;
        }

        private async void Logout(object sender, System.EventArgs e)
        {

            bool isConfirmed = await Application.Current.MainPage.DisplayAlert(
                      "Confirm Logout", // Title
                      "are you sure you want to log out?", // Message
                      "Yes", "No");

            if (isConfirmed)
            { 
                // Replacing MainPage with a fresh shell drops the current navigation state.
                Application.Current.MainPage = new AppShell(dataService);
            }
            
        }

        private async void ExitApp(object sender, System.EventArgs e)
        {

            bool isConfirmed = await Application.Current.MainPage.DisplayAlert(
                     "Exit", // Title
                     "Do you really want to exit the app?", // Message
                     "Yes", "No");

            if (isConfirmed)
                Application.Current.Quit();
        }
    }
}
