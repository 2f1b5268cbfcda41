/*
 * Shows a menu of stock-order pages and decides which buttons are visible from the user name and
 * comma-separated role list saved in Preferences. OnAppearing re-reads those values each time the
 * page is shown, so role changes take effect on the next visit. Each button handler either
 * navigates through the injected navigation service or, for every page except paint orders, shows
 * a toast before 11:00 local time instead.
 */
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Font = Microsoft.Maui.Font;

namespace PortalApp.Views;

public partial class StockOrdersPage : ContentPage
{
    private readonly INavigationService navService;
    /// <summary>
    /// Reads the local clock on every access, so each click checks the current hour rather than the
    /// hour when the page was built.
    /// </summary>
    private DateTime Now => DateTime.Now;

    /// <summary>
    /// InitializeComponent creates the named XAML buttons and labels that OnAppearing later shows
    /// or hides.
    /// </summary>
    public StockOrdersPage(INavigationService navService)
	{
		InitializeComponent();
        this.navService = navService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var user = Preferences.Get("User", string.Empty);
        // Roles are stored as one string split on exactly ", ", so "Bulk, Shipping" becomes
        // ["Bulk", "Shipping"]; Contains then needs an exact, case-sensitive match. An empty
        // stored value becomes [""], which matches no role and hides every role-based control.
        List<string> userRoles = Preferences.Get("UserRoles", string.Empty).Split(", ").ToList();
        TowerOrdersButton.IsVisible = userRoles.Contains("Whs Picker");
        BulkOrdersButton.IsVisible = userRoles.Contains("Bulk");
        ExpressOrdersButton.IsVisible = userRoles.Contains("Whs Picker");
        BUOverOrdersButton.IsVisible = userRoles.Contains("Bulk");
        // Paint orders also appear for one specific stored user name, even when that user has no
        // picker role.
        PaintOrdersButton.IsVisible = userRoles.Contains("Whs Picker") || user == "USER001";
        // HeaderLabel1 shows when any of the picker or bulk buttons can show, and HeaderLabel2
        // follows the shipping buttons.
        HeaderLabel1.IsVisible = userRoles.Contains("Whs Picker") || userRoles.Contains("Bulk");
        PackingOrdersButton.IsVisible = userRoles.Contains("Shipping");
        BulkPackingOrdersButton.IsVisible = userRoles.Contains("Shipping");
        HeaderLabel2.IsVisible = userRoles.Contains("Shipping");
    }

    /// <summary>
    /// Hour runs from 0 to 23, so the gate opens at 11:00 and stays open until midnight; at 10:59
    /// Hour is 10 and the toast is shown instead.
    /// </summary>
    private async void TowerOrdersButton_Clicked(object sender, EventArgs e)
	{
        // determine if button should be active based on time of day
        if (Now.Hour >= 11)
            await navService.GoToPageAsync<TowerOrdersPage>();
        else
        {
            // Every time-gated handler builds the same long-duration toast at font size 14 and
            // changes only the message text.
            string text = "Tower orders are only available after 11:00 am";
            ToastDuration duration = ToastDuration.Long;
            double fontSize = 14;
            var toast = Toast.Make(text, duration, fontSize);
            await toast.Show();
        }

    }

    private async void BulkOrdersButton_Clicked(object sender, EventArgs e)
    {
        // determine if button should be active based on time of day
        if (Now.Hour >= 11)
            await navService.GoToPageAsync<BulkOrdersPage>();
        else
        {
            string text = "Bulk orders are only available after 11:00 am";
            ToastDuration duration = ToastDuration.Long;
            double fontSize = 14;
            var toast = Toast.Make(text, duration, fontSize);
            await toast.Show();
        }
    }

    private async void ExpressOrdersButton_Clicked(object sender, EventArgs e)
    {
        // determine if button should be active based on time of day
        if (Now.Hour >= 11)
            await navService.GoToPageAsync<ExpressOrdersPage>();
        else
        {
            string text = "Express orders are only available after 11:00 am";
            ToastDuration duration = ToastDuration.Long;
            double fontSize = 14;
            var toast = Toast.Make(text, duration, fontSize);
            await toast.Show();
        }
    }

    private async void BUOverOrdersButton_Clicked(object sender, EventArgs e)
    {
        // determine if button should be active based on time of day
        if (Now.Hour >= 11)
            await navService.GoToPageAsync<BUOverOrdersPage>();
        else
        {
            string text = "BUOver orders are only available after 11:00 am";
            ToastDuration duration = ToastDuration.Long;
            double fontSize = 14;
            var toast = Toast.Make(text, duration, fontSize);
            await toast.Show();
        }
    }

    /// <summary>
    /// Paint orders have no time-of-day gate and open at any hour.
    /// </summary>
    private async void PaintOrdersButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<PaintOrdersPage>();
    }

    private async void PackingOrdersButton_Clicked(object sender, EventArgs e)
    {
        // determine if button should be active based on time of day
        if (Now.Hour >= 11)
            await navService.GoToPageAsync<OrderPackingPage>();
        else
        {
            string text = "Packing orders are only available after 11:00 am";
            ToastDuration duration = ToastDuration.Long;
            double fontSize = 14;
            var toast = Toast.Make(text, duration, fontSize);
            await toast.Show();
        }
    }

    private async void BulkPackingOrdersButton_Clicked(object sender, EventArgs e)
    {
        // determine if button should be active based on time of day
        if (Now.Hour >= 11)
            await navService.GoToPageAsync<BulkOrderPackingPage>();
        else
        {
            string text = "Bulk Packing orders are only available after 11:00 am";
            ToastDuration duration = ToastDuration.Long;
            double fontSize = 14;
            var toast = Toast.Make(text, duration, fontSize);
            await toast.Show();
        }
    }
}
