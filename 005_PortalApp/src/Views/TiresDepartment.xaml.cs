/*
 * Serves as the tire department's menu page: each task button asks the injected navigation service
 * to open one task page, and a toolbar item opens an options popup. Each time the page appears, it
 * looks up the current user in stored preferences to set the toolbar avatar and name, then applies
 * the shared navigation layout. In side-nav mode it also scrolls the flyout to the top and closes
 * it. Logout and exit both wait for a Yes answer before acting.
 */
using System.Text.Json;
using CommunityToolkit.Maui.Alerts;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using DevExpress.Maui.Charts;

namespace PortalApp.Views;

public partial class TiresDepartment : ContentPage
{
    //General through whole app
    readonly IDataService dataService;
    readonly INavigationService navService;

	public TiresDepartment(INavigationService navService, IDataService dataService)
	{
		InitializeComponent();

        this.navService = navService;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        string globalUser = Preferences.Get("User", string.Empty);

        // If no saved users are stored, the empty-string default is not valid JSON, so
        // deserialization throws.
        List<SavedUser> users = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Names are matched without regard to case, so "bob" finds "BOB"; First throws if no saved
        // user matches.
        SavedUser User = users.First(au => au.UserName.ToUpper() == globalUser.ToUpper());

        // The toolbar is read by position: item 0 shows the user's image and item 1 shows the
        // user's name.
        ToolbarItems[0].IconImageSource = User.ImagePath;
        ToolbarItems[1].Text = globalUser;

        PageManager.FormatPageNavigation(this);
        // Flyout handling only applies when the saved layout preference is side navigation.
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);

            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
        }
    }

    private async void TireStockOrdersButton_Clicked(object sender, EventArgs e)
    {
        // Uses the device's local clock, so 8:59 shows the toast while 9:00 exactly opens the
        // orders page.
        if (DateTime.Now.TimeOfDay >= new TimeSpan(9, 0, 0))
        {
            await navService.GoToPageAsync<TireStockOrdersPage>();
        }
        else
        {
            var toast2 = Toast.Make("Tire orders are only available after 9:00 am", CommunityToolkit.Maui.Core.ToastDuration.Long, 14);
            await toast2.Show();
            return;
        }
    }

    private async void EnterOutgoingTireShipmentsButton_Clicked(object sender, EventArgs e)
    {
            await navService.GoToPageAsync<EnterOutgoingTireShipmentsPage>();
    }

    private async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
    {
            await navService.GoToPageAsync<ForkliftInspectionPage>();
    }

    private async void TireDeliveryButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<TireDeliveryPage>();
    }

    private async void TirePickingButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<TirePickingPage>();
    }

    private async void CompleteTireDeliveryButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<CompleteTireDeliveriesPage>();
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        bool userConfirmed = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (userConfirmed == true)
        {
            // Replacing the main page with a new shell built from the same data service discards
            // the current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        bool userConfirmed = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (userConfirmed == true)
        {
            Application.Current.Quit();
        }
    }

    private async void RentalVehicleInspectionButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<RentalVehicleInspectionPage>();
    }

    private async void DailyVehicleInspectionButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<DailyVehicleInspectionPage>();
    }
}
