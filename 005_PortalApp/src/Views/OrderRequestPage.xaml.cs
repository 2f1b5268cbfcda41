/*
 * Shows a menu of order-request buttons, choosing which ones each user sees from the user ID and
 * role list stored in Preferences, and sends each button click to its page through the injected
 * navigation service. Visibility is recomputed in OnAppearing every time the page is shown, so a
 * change to the stored user takes effect when the user returns to this page.
 */
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;

namespace PortalApp.Views;

public partial class OrderRequestPage : ContentPage
{
	readonly INavigationService navService;
	/// <summary>
	/// The ID lists below are matched exactly and case-sensitively against the stored "User" value.
	/// </summary>
	readonly List<string> BulkList = new List<string>() { "EMPAAA001", "EMPBBB003", "EMPCCC002", "EMPDDD001" };
	readonly List<string> TowerList = new List<string>() { "EMPLLL001", "EMPHHH001" };
	readonly List<string> OverstockUsers = new List<string>() { "EMPAAA001", "EMPBBB003", "EMPCCC002", "EMPDDD001", "EMPEEE001", "EMPFFF001", "EMPGGG001", "EMPHHH001", "EMPJJJ001", "EMPKKK001", "EMPLLL001", "EMPMMM002" };
	public OrderRequestPage(INavigationService navService)
	{
		InitializeComponent();
		this.navService = navService;
	}
	protected override void OnAppearing()
	{
		base.OnAppearing();
		string user = Preferences.Get("User", string.Empty);
		string roles = Preferences.Get("UserRoles", string.Empty);
		// Splitting on ", " means roles must be separated by a comma and a space; an empty string
		// gives one empty entry, so no role matches.
		List<string> userRoles = roles.Split(", ").ToList();
		RequestOverstockButton.IsVisible = userRoles.Contains("Bulk") || userRoles.Contains("WHSXP") || BulkList.Contains(user) || user == "EMPNNN001";
		ViewRequestsButton.IsVisible = userRoles.Contains("Bulk") || BulkList.Contains(user) || user == "EMPNNN001";
		// Because && binds tighter than ||, this reads as (Bulk role and a listed ID) or the
		// single hard-coded ID.
		OverstockRequestsButton.IsVisible = userRoles.Contains("Bulk") && OverstockUsers.Contains(user) || user == "EMPNNN001";
		RushOrderRequestsButton.IsVisible = TowerList.Contains(user) || user == "EMPNNN001";
		ManageTowerOverstockButton.IsVisible = OverstockUsers.Contains(user) || user == "EMPNNN001";
		HeaderLabel2.IsVisible = OverstockUsers.Contains(user) || TowerList.Contains(user) || user == "EMPNNN001";
	}
	async void RequestOverstockButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<RequestOverstockPage>();
	}
	async void ViewRequestsButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<ViewRequestedOverstockPage>();
	}
	async void OverstockRequestsButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<OverstockRequestsPage>();
	}
	async void RushOrderRequestsButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<RushOrderRequestsPage>();
	}
	async void ManageTowerOverstockButton_Clicked(object sender, EventArgs e)
	{
		await navService.GoToPageAsync<TowerOverstockPage>();
	}
}
