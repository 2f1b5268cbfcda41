/*
 * Loads a month-to-date stock order report from the warehouse database into a bindable collection.
 * InitializeAsync, also exposed as a generated command, runs the stored procedure, converts the
 * returned table into StockReport rows and replaces ReportData.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using PortalApp.Extensions;
using PortalApp.Interfaces;
using PortalApp.Services;

namespace PortalApp.ViewModels;

public partial class StockOrderReportViewModel : ObservableObject, IViewModel
{

    /// <summary>
    /// The generated ReportData property stays null until the first load finishes.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<StockReport> reportData;

    [RelayCommand]
    public async Task InitializeAsync()
    {
        await GetReportData();
        await Task.Yield();
    }

    private async Task GetReportData()
    {
        var query = "USE warehouse; EXEC getStockOrderMtdReport;";

        var list = (await SqlDataProvider.GetDataTableFromQueryStringAsync(query, "WarehouseProd")).ToList<StockReport>();

        // Replacing the whole collection raises a change notification for ReportData, so bound
        // views pick up the new rows.
        ReportData = new(list);
    }


    public class StockReport
    {
        public string Zone { get; set; }
        public int Lines { get; set; }
        public int Quantity { get; set; }
        public int TotalTime { get; set; }
        public int LinesLY { get; set; }
        public int QuantityLY { get; set; }
        public int TotalTimeLY { get; set; }
        public decimal UpDownPerc { get; set; }

    }

}
