/*
 * Code-behind for an admin screen: it binds the page to its view model, forwards taps on grid
 * cells outside the user-name column to the view model, shows the device IP when the page appears,
 * and runs a forced reseed of order tables with the sync service paused for the duration.
 */
namespace PortalApp.Views;

using System.ComponentModel;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.ApplicationModel;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.ViewModels;

public partial class AdminPage : ContentPage, INotifyPropertyChanged
{
	private readonly IDataSyncService syncService;
	private readonly AdminViewModel viewModel;

	public AdminPage(AdminViewModel viewModel, IDataSyncService syncService)
	{
		this.InitializeComponent();
		this.viewModel = viewModel;
		this.BindingContext = this.viewModel;
		this.syncService = syncService;
	}

	private void DataGridView_Tap(object sender, DataGridGestureEventArgs e)
	{
		// Taps on other item types or on the UserName field are ignored.
		if (e.Item is AdminViewModel.AppUserDto && e.FieldName != nameof(AdminViewModel.AppUserDto.UserName))
		{
			// Pass the FieldName to the ViewModel for processing
			this.viewModel.HandleRowTap(e.FieldName);
		}
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();

		MainThread.BeginInvokeOnMainThread(() =>
		{
			this.IPLabel.Text = $"Tablet IP: {DeviceManager.IpAddress}";
		});
	}

	private async void SeedOrderTablesButton_Clicked(object sender, EventArgs e)
	{
		try
		{
			this.AdminActivityIndicator.IsVisible = true;
			this.AdminActivityIndicator.IsRunning = true;
			this.AdminStatusLabel.Text = "Seeding Order Tables...";
			this.SeedOrderTablesButton.IsEnabled = false;
			// Sync is stopped before reseeding and resumed in finally, so it restarts whether the
			// reseed succeeds or throws.
			this.syncService.Stop();

			await this.syncService.ForceReseedOrderTablesAsync();

			this.AdminStatusLabel.Text = "Order Tables seeded successfully!";
		}
		catch (Exception ex)
		{
			this.AdminStatusLabel.Text = $"Error: {ex.Message}";
		}
		finally
		{
			this.syncService.Resume();
			this.AdminActivityIndicator.IsRunning = false;
			this.AdminActivityIndicator.IsVisible = false;
			this.SeedOrderTablesButton.IsEnabled = true;

			// The success or error message stays visible for two seconds before ClearLabel empties
			// it.
			this.ClearLabel();
		}
	}

	private async Task ClearLabel()
	{
		await Task.Delay(2000);
		this.AdminStatusLabel.Text = string.Empty;
	}
}
