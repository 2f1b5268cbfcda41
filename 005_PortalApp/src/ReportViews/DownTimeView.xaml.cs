/*
 * Shows one day's picker metrics in a grid. The constructor stores the date, binds the view to
 * itself and starts an unawaited load that runs a stored procedure and replaces DownTimeData, so
 * the grid rebinds. Rows with DownTime of 30 or more get a red background.
 */
using DevExpress.Maui.DataGrid;
using Microsoft.Data.SqlClient;
using PortalApp.Services;
using System;
using Color = Microsoft.Maui.Graphics.Color;
using ContentView = Microsoft.Maui.Controls.ContentView;
using System.Collections.ObjectModel;

namespace PortalApp.ReportViews;

public partial class DownTimeView : ContentView
{
	readonly DateTime SelectedDate;

	ObservableCollection<DownTimeDto> downTimeData;
	public ObservableCollection<DownTimeDto> DownTimeData
	{
		get => downTimeData;
		set
		{
			downTimeData = value;
			OnPropertyChanged(nameof(DownTimeData));
		}
	}

	public DownTimeView(DateTime date)
	{
		InitializeComponent();
		SelectedDate = date;
		BindingContext = this;
		GetDownTimeData();
	}

	/// <summary>
	/// Async void lets the constructor start the load without waiting. Any failure is only written
	/// to debug output and leaves DownTimeData null, so the grid stays empty.
	/// </summary>
	async void GetDownTimeData()
	{
		try
		{
			var query = @"USE warehouse; EXEC getPickerMetrics @date, '%'";
			// The date goes to the procedure as an eight-digit yyyyMMdd string, not as a DateTime.
			var p = new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd"));
			var data = await SqlDataProvider.GetListFromQueryStringAsync<DownTimeDto>(query, "Warehouse", p);
			DownTimeData = new ObservableCollection<DownTimeDto>(data);
		}
		catch (Exception ex)
		{
			System.Diagnostics.Debug.WriteLine(ex);
		}
	}

	private void DataGridView_CustomCellAppearance(object sender, CustomCellAppearanceEventArgs e)
	{
		if (e.Item is DownTimeDto dto)
			if (dto.DownTime >= 30)
				e.BackgroundColor = Color.FromRgb(200, 75, 75);
	}

	public class DownTimeDto
	{
		public string PickerId { get; set; }
		public string StartTime { get; set; }
		public string FinishTime { get; set; }
		public int ActiveTime { get; set; }
		public int LinesPicked { get; set; }
		public float Lph { get; set; }
		public int Requests { get; set; }
		public string Zones { get; set; }
		public int Claims { get; set; }
		public int Stores { get; set; }
		public int DownTime { get; set; }
	}
}
