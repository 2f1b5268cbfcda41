/*
 * Loads counts of open Air return skids for each date and store through the "Warehouse" connection
 * and shows them narrowed by a store search. The transfer command moves up to a chosen number of
 * those skids for one date to another return type. It then clears the form and reloads the counts
 * so that they show the change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

/// <summary>
/// Moves open air return skids of a date to another return type, and lists the open air returns
/// by store.
/// </summary>
public partial class AirReturnTransferViewModel : ObservableObject, IViewModel
{
    public class AirReturnDto
    {
        public DateTime ReturnDate { get; set; }
        public string ReturnStoreId { get; set; }
        public int Returns { get; set; }
    }

    private List<AirReturnDto> AllReturns { get; set; } = new();
    public List<string> TransferTypes { get; } = ["New", "Core", "Tower", "Bulk"];

    [ObservableProperty] private DateTime? selectedDate;
    [ObservableProperty] private int numSkids;
    [ObservableProperty] private string selectedTransferType;
    [ObservableProperty] private string searchFilter;
    [ObservableProperty] private ObservableCollection<AirReturnDto> airReturnsData = new();

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Each row counts the open Air skids of one return date and store, ordered by date and
        // then by store.
        AllReturns = await SqlDataProvider.GetListFromQueryStringAsync<AirReturnDto>(@"
                SELECT returnDate, returnStoreId, COUNT(*) AS returns
                FROM whsReturnSkids
                WHERE completed = 0 AND returnType = 'Air'
                GROUP BY returnDate, returnStoreId
                ORDER BY returnDate, returnStoreId;", "Warehouse");
        // Reapplies the current search so that a reload keeps the filter the user typed.
        OnSearchFilterChanged(SearchFilter);
    }

    /// <summary>
    /// A null or empty search shows every row; otherwise the search matches any part of the store
    /// id, ignoring case, so "12" matches stores "12" and "312".
    /// </summary>
    partial void OnSearchFilterChanged(string value) =>
        AirReturnsData = new(AllReturns.Where(r => string.IsNullOrEmpty(value) || (r.ReturnStoreId ?? string.Empty).Contains(value, StringComparison.OrdinalIgnoreCase)));

    [RelayCommand]
    private async Task TransferReturn()
    {
        // Nothing runs without a date, a positive count and a target type.
        if (SelectedDate == null || NumSkids <= 0 || string.IsNullOrEmpty(SelectedTransferType))
            return;
        // TOP (@count) moves at most that many open air skids of the date.
        await SqlDataProvider.RunQueryAsync(@"
                UPDATE TOP (@count) whsReturnSkids
                SET returnType = @returnType
                WHERE returnDate = @date AND completed = 0 AND returnType = 'Air';",
            new SqlParameter("@count", NumSkids), new SqlParameter("@returnType", SelectedTransferType), new SqlParameter("@date", SelectedDate));
        NumSkids = 0;
        SelectedTransferType = null;
        await InitializeAsync();
    }
}
