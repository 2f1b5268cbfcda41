/*
 * Shows a department menu whose buttons depend on the logged-in user, and sends each button click
 * through the injected navigation service to another page. Each time the page appears, it reads
 * the user name from preferences and finds that user's entry in the saved JSON user list to fill
 * the toolbar. It then sets button visibility and applies the shared navigation layout. The orders
 * page is gated by time of day, and a toolbar popup offers logout and exit.
 */
using System.Text.Json;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Views;

public partial class ExpressPage : ContentPage
{
	readonly IDataService dataService;
	readonly INavigationService navService;
	/// <summary>
	/// These IDs are matched case-sensitively against the stored name, unlike the case-insensitive
	/// saved-user lookup.
	/// </summary>
	List<string> expressUsers = ["EMPAAA001", "EMPBBB001", "EMPCCC001", "EMPDDD001"];
	/// <summary>
	/// The local clock is read again on every access, so each click checks the current time.
	/// </summary>
	DateTime Now => DateTime.Now;

	public ExpressPage(INavigationService navService, IDataService dataService)
	{
		InitializeComponent();
		this.navService = navService;
		this.dataService = dataService;
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		string User = Preferences.Get(nameof(User), string.Empty);
		// The ToUpper comparison on both sides makes the lookup case-insensitive, and First
		// requires the saved list to contain this user.
		SavedUser savedUser = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty))
			.First(au => au.UserName.ToUpper() == User.ToUpper());

		// Item 0 is taken as the avatar slot and item 1 as the name slot, so the toolbar order
		// must match.
		ToolbarItems[0].IconImageSource = savedUser.ImagePath;
		ToolbarItems[1].Text = User;

		ExpressProductivityButton.IsVisible = expressUsers.Contains(User);
		ExpressOrdersButton.IsVisible = expressUsers.Contains(User);
		RequestOverstockButton.IsVisible = expressUsers.Contains(User);
		ViewRequestsButton.IsVisible = expressUsers.Contains(User);

		// These are exact string comparisons, so a stored name in different casing hides both
		// buttons.
		ExtinguisherInspectionButton.IsVisible = User == "EMPCCC001" || User == "EMPDDD001";
		WarehouseInspectionButton.IsVisible = User == "EMPCCC001" || User == "EMPDDD001" || User == "EMPEEE001";

		PageManager.FormatPageNavigation(this);

		// In side-navigation mode, the flyout is reset to its top and closed so the menu does not
		// stay open over this page.
		if (PageManager.GetPreference() == "Side Nav")
		{
			(Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);

			if (Shell.Current.FlyoutIsPresented)
			{
				Shell.Current.FlyoutIsPresented = false;
			}
		}
	}

	private async void ExpressProductivityButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<ExpressProductivityPage>();
	}

	private async void MailPouchesButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<MailPouchCheckoffPage>();
	}

	private async void ExpressOrdersButton_Clicked(object sender, EventArgs e)
	{
		// The boundary is inclusive, so a click at 8:59 shows the toast and a click at exactly
		// 9:00 opens the page.
		if (Now.TimeOfDay >= new TimeSpan(9, 00, 0))
		{
			await navService.GoToPageAsync<ExpressOrdersPage>();
			return;
		}

		await CommunityToolkit.Maui.Alerts.Toast.Make("Express orders are only available after 9:00 am", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show();
	}

	private async void ExtinguisherInspectionPage_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<ExtinguisherInspectionPage>();
	}

	private async void RequestOverstockButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<RequestOverstockPage>();
	}

	private async void EnterInternalTransfersButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<InternalTransfersPage>();
	}

	private async void TransferCheckoffsButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<TransferCheckoffPage>();
	}

	private async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<ForkliftInspectionPage>();
	}

	private async void ViewRequestsButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<ViewRequestedOverstockPage>();
	}

	private async void WarehouseInspectionPage_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<WarehouseInspectionPage>();
	}

	private async void WarehouseSafetyInspectionButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<SafetyInspectionPage>();
	}

	private void ToolbarItem_Clicked(object sender, EventArgs e)
	{
		OptionsPopup.IsOpen = true;
	}

	private async void Logout(object sender, EventArgs e)
	{
		bool logout = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

		if (logout)
		{
			// Replacing the main page with a new shell discards the current navigation stack.
			Application.Current.MainPage = new AppShell(dataService);
		}
	}

	private async void ExitApp(object sender, EventArgs e)
	{
		bool exit = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
		if (exit)
		{
			Application.Current.Quit();
		}
	}
}
