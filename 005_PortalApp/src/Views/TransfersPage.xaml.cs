/*
 * Hub page for transfer tasks, where each button handler asks the injected navigation service to
 * open one transfer or inspection page. Each time the page appears, it reads the current user name
 * and the saved-user list from preferences to show that user's picture and name in the toolbar. It
 * then applies the page navigation format. The toolbar popup offers logout and exit, each
 * confirmed by an alert first.
 */
using System.Text.Json;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Views
{
    public partial class TransfersPage : ContentPage
    {
        private readonly INavigationService navService;
        private readonly IDataService dataService;

        /// <summary>
        /// The data service is kept so it can be handed to the new shell on logout.
        /// </summary>
        public TransfersPage(INavigationService navService, IDataService dataService)
        {
            InitializeComponent();
            this.navService = navService;
            this.dataService = dataService;
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            string selectedUserName = Preferences.Get("User", string.Empty);
            string savedUsersJson = Preferences.Get("SavedUsers", string.Empty);
            List<SavedUser> savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(savedUsersJson);
            // Expects SavedUsers to hold a JSON list containing the stored user. Names are
            // compared upper-cased, so matching ignores case, and First throws if no entry
            // matches. The toolbar items are then set by position: index 0 gets the picture and
            // index 1 the name.
            SavedUser selectedUser = savedUsers.First(au => au.UserName.ToUpper() == selectedUserName.ToUpper());
            ((ToolbarItem)ToolbarItems[0]).IconImageSource = selectedUser.ImagePath;
            ((ToolbarItem)ToolbarItems[1]).Text = selectedUserName;

            PageManager.FormatPageNavigation(this);
            // In side navigation mode, the flyout menu is scrolled to the top and closed so it is
            // not left open over this page.
            if (PageManager.GetPreference() == "Side Nav")
            {
                if (Application.Current?.Windows[0].Page is AppShell appShell)
                {
                    appShell.FlyoutScrollView?.ScrollTo(0, 0);
                }
                if (Shell.Current.FlyoutIsPresented)
                {
                    Shell.Current.FlyoutIsPresented = false;
                }
            }
        }

        private async void EnterInternalTransfersButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<InternalTransfersPage>();
        }
        private async void TransferCheckoffsButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<TransferCheckoffPage>();
        }
        private async void ViewPartTransfersButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ViewPartTransfersPage>();
        }
        private async void ViewTireTransfersButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ViewTireTransfersPage>();
        }
        private async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
        {
            await navService.GoToPageAsync<ForkliftInspectionPage>();
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            OptionsPopup.IsOpen = true;
        }
        private async void Logout(object sender, EventArgs e)
        {
            bool result = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
            if (result)
            {
                // A fresh shell replaces the main page, dropping the current navigation stack.
                Application.Current.MainPage = new AppShell(dataService);
            }
        }
        private async void ExitApp(object sender, EventArgs e)
        {
            bool result = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
            // Quit runs only after the user answers Yes.
            if (result) { Application.Current.Quit(); }
        }
    }
}
