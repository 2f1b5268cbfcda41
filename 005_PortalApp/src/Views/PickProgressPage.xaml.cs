/*
 * Shows pick progress in a data grid bound to the injected view model. Each time the page appears,
 * it reads the saved user name and user list from preferences to fill the toolbar icon and name,
 * then applies the navigation style. In side navigation mode it also resets the flyout and shows a
 * back button. The toolbar handlers open an options popup, confirm logout by replacing the main
 * page with a fresh shell, or confirm quitting the app.
 */
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views
{
    public partial class PickProgressPage : ContentPage
    {
        private readonly PickProgressViewModel viewModel;

        private readonly IDataService dataService;

        public PickProgressPage(PickProgressViewModel viewModel, IDataService dataService)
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
            // The saved user list must hold an entry for the current user, because First throws
            // when nothing matches; both names are upper-cased so the match ignores case.
            SavedUser savedUser = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty))
                .First(au => au.UserName.ToUpper() == user.ToUpper());
            (ToolbarItems[0]).IconImageSource = savedUser.ImagePath;
            (ToolbarItems[1]).Text = user;

            Helpers.PageManager.FormatPageNavigation(this);

            if (Helpers.PageManager.GetPreference() == "Side Nav")
            {
                // Scrolls the flyout list back to its top, without animation, so it opens at the
                // start next time.
                if (Application.Current?.Windows[0].Page is AppShell appShell)
                    appShell.FlyoutScrollView?.ScrollTo(0, 0, false);
                if (Shell.Current.FlyoutIsPresented == true)
                {
                    Shell.Current.FlyoutIsPresented = false;
                }
                // In side navigation the back button is made visible on this page.
                BackButtonBehavior behavior = new BackButtonBehavior
                {
                    IsVisible = true
                };
                Shell.SetBackButtonBehavior(this, behavior);
            }
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            OptionsPopup.IsOpen = true;
        }
        private async void Logout(object sender, EventArgs e)
        {
            bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", $"are you sure you want to log out?", "Yes", "No");
            if (answer)
            {
                // A new AppShell built with the same data service replaces the whole navigation
                // stack.
                Application.Current.MainPage = new AppShell(dataService);
            }
        }

        private async void ExitApp(object sender, EventArgs e)
        {
            bool answer = await Application.Current.MainPage.DisplayAlert("Exit", $"Do you really want to exit the app?", "Yes", "No");
            if (answer)
            {
                Application.Current.Quit();
            }
        }
        private void DataGridView_AutoGeneratingColumn(object sender, DevExpress.Maui.DataGrid.AutoGeneratingColumnEventArgs e)
        {

            // The Company column gets a fixed width and a blank caption, and the return leaves it
            // without a total.
            if (e.Column.FieldName == "Company")
            {
                e.Column.Width = 100;

                e.Column.Caption = " ";

                return;
            }

            // Prevent adding duplicates if the event refires
            var exists = PickGrid.TotalSummaries.FirstOrDefault(s => s.FieldName == e.Column.FieldName) != null;
            if (!exists)
            {
                // Every other generated column gets a sum shown with format "0", so a total of
                // 12.6 displays as 13.
                PickGrid.TotalSummaries.Add(new DevExpress.Maui.DataGrid.GridColumnSummary
                {
                    FieldName = e.Column.FieldName,
                    Type = DevExpress.Maui.Core.DataSummaryType.Sum,
                    DisplayFormat = "0"
                });
            }
        }
    }
}
