/*
 * Lists packing orders from the Warehouse database for a chosen date and status. InitializeAsync
 * clears the date, sets the status to "Complete" and empties OrderData. After that, changing the
 * date or the status reloads OrderData through GetPackingOrderData, but only while a date is set.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;

using Microsoft.Data.SqlClient;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.ViewModels;

public partial class ViewPackingCheckoffsViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataservice;

    public List<string> StatusList { get; set; } = ["Incomplete", "Claimed", "Packed", "Complete"];

    private string User => Preferences.Get("User", string.Empty);

    [ObservableProperty]
    private DateTime? selectedDate;

    [ObservableProperty]
    private string selectedStatus;
    [ObservableProperty]
    private ObservableCollection<PackingCompleteCheckoff> orderData;

    [RelayCommand]
    public async Task InitializeAsync()
    {
        SelectedDate = null;
        // SelectedDate was just cleared, so the status change hook raised here does not query.
        SelectedStatus = "Complete";
        OrderData = [];

        await Task.Yield();
    }

    private async Task GetPackingOrderData()
    {
        if (SelectedDate == null)
        {
            return;
        }

        var queryString = @"USE warehouse; SELECT * FROM whsPackingOrders WHERE orderDate = @date AND orderStatus = @status";

        // The guard above ensures SelectedDate has a value, which is sent as a yyyyMMdd string.
        SqlParameter[] sqlParameters = [
            new SqlParameter("@date", SelectedDate?.ToString("yyyyMMdd")),
            new SqlParameter("@status", SelectedStatus)
        ];

        var response = await SqlDataProvider.GetListFromQueryStringAsync<PackingCompleteCheckoff>(queryString, "Warehouse", sqlParameters);

        // The list is replaced outright, so an empty result clears the displayed orders.
        OrderData = [.. response];
    }

    async partial void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
    {
        if (newValue.HasValue)
        {
            await GetPackingOrderData();
        }
    }

    /// <summary>
    /// Changing the status before any date is picked only stores the choice, and the next date
    /// selection uses it.
    /// </summary>
    async partial void OnSelectedStatusChanged(string oldValue, string newValue)
    {
        if (SelectedDate.HasValue)
        {
            await GetPackingOrderData();
        }
    }
}
