/*
 * Shows warehouse shipping records for one chosen date. Setting SelectedDate drives the flow: the
 * generated change hook calls GetData, which queries the Warehouse database through
 * SqlDataProvider and replaces ShippingRecords. InitializeAsync resets the date to
 * DateTime.MinValue. The hook treats that value as no date and skips it, so nothing is queried
 * until the view sets a real date.
 */
using System.Collections.ObjectModel;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace PortalApp.ViewModels;

public partial class ViewShippingReportsViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;

    private string User => Preferences.Get("User", string.Empty);

    [ObservableProperty] private DateTime selectedDate;
    
    [ObservableProperty] private ObservableCollection<ShippingRecordDto> shippingRecords;

    public ViewShippingReportsViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // MinValue is the sentinel that OnSelectedDateChanged ignores, so initialising clears the
        // selection without firing a query.
        SelectedDate = DateTime.MinValue;
        
        await Task.Yield();
    }
    
    private async Task GetData()
    {
        // The date goes to the server as an unseparated yyyyMMdd string. It is compared with
        // whsShipDate cast to DATE, so the time of day on the record plays no part.
        var parameters = new[]
        {
            new SqlParameter("@viewDate", SelectedDate.ToString("yyyyMMdd"))
        };

        // Rows are ordered by the run ID's leading number and then its first letter. For "12B",
        // PATINDEX finds B at 3, so the order keys are 12 and "B", and "3A" sorts before "12B".
        // The appended 'A' makes PATINDEX find a position even for all-digit IDs: "7" gives 7 and
        // an empty letter.
        var records = await SqlDataProvider.GetListFromQueryStringAsync<ShippingRecordDto>(@"
                USE warehouse;
                SELECT r.runName 
                    ,[whsShipRunId]
                    ,[whsShipDriver]
                    ,[whsShipLoader]
                    ,[whsShipDate]
                    ,[whsShipStore]
                    ,[whsShipNumBuckhorn]
                    ,[whsShipNumTote]
                    ,[whsShipNumSkid]
                    ,[whsShipNumPipe]
                    ,[whsShipNumTire]
                    ,[whsShipTireQty]
                    ,[whsShipInvoiceNum]
                    ,[whsShipWeight]
                    ,[whsShipTime]
                FROM whsShipRecord s
                JOIN whsShipRun r ON r.runId = s.whsShipRunId
                WHERE CAST(whsShipDate AS DATE) = @viewDate
                ORDER BY 
                    TRY_CAST(
                        LEFT(whsShipRunId, PATINDEX('%[A-Z]%', whsShipRunId + 'A') - 1) 
                        AS INT
                    ),
                    SUBSTRING(whsShipRunId, PATINDEX('%[A-Z]%', whsShipRunId + 'A'), 1)
            ", "Warehouse", parameters);
        
        ShippingRecords = new ObservableCollection<ShippingRecordDto>(records);
    }
    
    /// <summary>
    /// Extends ShippingRecord with the runName column taken from the joined run table.
    /// </summary>
    public class ShippingRecordDto : ShippingRecord
    {
        public string RunName { get; set; }
    }

    /// <summary>
    /// Only a real date triggers a load. Resetting to MinValue leaves the current ShippingRecords
    /// in place.
    /// </summary>
    async partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue)
    {
        if (newValue != DateTime.MinValue)
        {
            await GetData();
        }
    }
}
