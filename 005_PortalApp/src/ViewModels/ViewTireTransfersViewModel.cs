/*
 * A view model that shows a paged, filterable list of tire transfers. InitializeAsync loads the
 * location lists, counts the matching rows to size the pager, then fetches the current page. The
 * invoice text, From and To filters feed both the count query and the page query. Any filter
 * change goes back to page 1, counts again, fetches again and rebuilds the pager. The paging
 * commands only move PageNumber, fetch that page and rebuild the page buttons. TransferCount and
 * PageCount are set by BindPageControlData and read by BuildPageControl.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.CompilerServices;
using PageItem = PortalApp.ViewModels.ViewPartTransfersViewModel.PageItem;

namespace PortalApp.ViewModels;

public partial class ViewTireTransfersViewModel: ObservableObject, IViewModel
{
    /// <summary>
    /// Read from Preferences on each access; it is an empty string when no "User" entry is stored.
    /// </summary>
    private string User => Preferences.Get("User", String.Empty);
    private readonly IDataService _dataService;

    /// <summary>
    /// Fixed location names that come before the store ids in the From list.
    /// </summary>
    private readonly List<string> extraFrom = new List<string>
    {
        "Altrom", "Dayton", "ESPENN", "Ford", "HINO", "Honda", "Hyundai", "Kia", "Mitsubishi", "NAPA", "Nissan", "Seaway Gm", "Toyota", "Vast", "VW", "000"
    };
    /// <summary>
    /// Fixed location names that come before the store ids in the To list.
    /// </summary>
    private readonly List<string> extraTo = new List<string>
    {
        "Dayton", "KEY", "TWD", "UNI", "Vast", "990"
    };

    private List<InternalTransfer> AllTransfers;
    /// <summary>
    /// Total number of rows that match the filters, shown in the page label.
    /// </summary>
    private int TransferCount;

    [ObservableProperty]
    private ObservableCollection<Models.InternalTransfer> transfers;
    [ObservableProperty]
    private string scannedText;
    [ObservableProperty]
    private List<string> transferFrom;
    [ObservableProperty]
    private string selectedFrom;
    [ObservableProperty]
    private List<string> transferTo;
    [ObservableProperty]
    private string selectedTo;

    [ObservableProperty]
    private string pageLabelText;
    [ObservableProperty]
    private bool firstPageButtonEnabled;
    [ObservableProperty]
    private bool firstEllipsisVisible;
    [ObservableProperty]
    private int lastPageNumber;

    private readonly int PageSize = 25;
    /// <summary>
    /// Starts at 1 and is replaced by the value from the count query.
    /// </summary>
    private int PageCount = 1;

    public int PageNumber { get; set; } = 1;

    [ObservableProperty]
    private bool pagerVisible = true;
    [ObservableProperty]
    private ObservableCollection<PageItem> pageNumbers = new ObservableCollection<PageItem>();

    [ObservableProperty]
    private bool lastPageButtonEnabled = true;
    [ObservableProperty]
    private bool lastEllipsisVisible = true;

    public ViewTireTransfersViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }

    #region Commands

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Returns control to the caller before any query runs; the rest of the method runs as a
        // continuation.
        await Task.Yield();
        await GetTransferLocations();
        // Must run before BuildPageControl can show correct totals, because it sets TransferCount
        // and PageCount.
        await BindPageControlData();
        await GetTransfers();
    }

    [RelayCommand]
    private async Task GoToPage(int num)
    {
        PageNumber = num;
        await GetTransfers();
        BuildPageControl();
    }
    [RelayCommand]
    private async Task GoToPreviousPage()
    {
        PageNumber -= 1;
        // PageNumber is a plain auto-property, so the change notification is raised by hand.
        OnPropertyChanged(nameof(PageNumber));
        await GetTransfers();
        BuildPageControl();

    }

    [RelayCommand]
    private async Task GoToNextPage()
    {
        PageNumber += 1;
        OnPropertyChanged(nameof(PageNumber));
        await GetTransfers();
        BuildPageControl();
    }
    #endregion

    #region Methods
    private async Task GetTransferLocations()
    {
        string sql = "USE Portal; SELECT storeId FROM StoreInfo ORDER BY storeId";
        DataTable dt = await SqlDataProvider.GetDataTableFromQueryStringAsync(sql, "Payroll");
        List<string> stores = (dt.AsEnumerable().Select(row => row.Field<string>("storeId"))).ToList();
        // The fixed names come first, then the store ids in storeId order.
        TransferFrom = extraFrom.Concat(stores).ToList();
        TransferTo = extraTo.Concat(stores).ToList();
    }

    private async Task BindPageControlData()
    {
        // An empty filter becomes "%". With the "+ '%'" in the query this gives "%%", which
        // matches any non-null value. Text such as "A12" becomes the prefix pattern "A12%".
        SqlParameter[] parameters = new SqlParameter[] 
        {
            new SqlParameter("@invNum", string.IsNullOrEmpty(ScannedText) ? "%" : ScannedText),
            new SqlParameter("@from", string.IsNullOrEmpty(SelectedFrom) ? "%" : SelectedFrom),
            new SqlParameter("@to", string.IsNullOrEmpty(SelectedTo) ? "%" : SelectedTo),
        };

        string sql = @"
                USE warehouse;
                SELECT COUNT(id) AS totalCount
                FROM internalTransfers
                WHERE transferType = 'Tires'
                AND invoiceNumber LIKE @invNum + '%'
                AND transferFrom LIKE @from + '%'
                AND transferTo LIKE @to + '%'
            ";
        DataTable dataTable = await SqlDataProvider.GetDataTableFromQueryStringAsync(sql, "Payroll", parameters);

        // If the result has no row, the earlier count and page count stay as they were.
        if(dataTable.Rows.Count > 0)
        {
            TransferCount = dataTable.Rows[0].Field<int>("totalCount");
            // For example, 51 rows / 25 = 2.04, which rounds up to 3 pages; 0 rows gives 0 pages.
            PageCount = (int)Math.Ceiling(TransferCount / (double)PageSize);

            LastPageNumber = PageCount;
            LastPageButtonEnabled = true;

            BuildPageControl();
        }
    }
    private void BuildPageControl()
    {
        // The pager stays hidden when there are one or fewer pages. In that case PageNumbers is
        // left as it was and is not cleared.
        PagerVisible = false;
        PageLabelText = $"Page {PageNumber} of {PageCount} ({TransferCount})";
        if (PageCount <= 1)
        {
            return;
        }

        // Picks a window of up to 5 pages around the current page and moves it back from the end
        // when needed. Example: with PageCount 10 and PageNumber 9, the start is 7. Since 7+4 > 10
        // it becomes 6, and the end is 10.
        int rangebegin = PageNumber - 2;
        if (rangebegin < 1)
            rangebegin = 1;

        if (rangebegin + 5 - 1 > PageCount)
            rangebegin = PageCount - 5 + 1;

        // Needed when PageCount is under 5, because the shift above can push the start below 1.
        if (rangebegin < 1)
            rangebegin = 1;

        int rangeend = Math.Min((rangebegin + 5) - 1, PageCount);

        PageNumbers.Clear();

        FirstEllipsisVisible = rangebegin >= 2;
        LastEllipsisVisible = rangeend < PageCount - 1;

        LastPageButtonEnabled = PageNumber != PageCount;
        FirstPageButtonEnabled = PageNumber > 1;

        for (int i = rangebegin; i <= rangeend; i++)
        {
            // Pages 1 and PageCount are left out of the list, so with the 6–10 window only 6–9 are
            // added.
            if (i == 1 || i == PageCount)
                continue;

            PageNumbers.Add(new PageItem
            {
                PageNum = i,
                Active = PageNumber != i,
            });
        }
        PagerVisible = true;
    }

    private async Task GetTransfers()
    {
        // Uses the same filters as the count query, so the rows match the shown total.
        SqlParameter[] parameters = new SqlParameter[]
        {
            new SqlParameter("@PageNumber", PageNumber),
            new SqlParameter("@PageSize", PageSize),
            new SqlParameter("@invNum", string.IsNullOrEmpty(ScannedText) ? "%" : ScannedText),
            new SqlParameter("@from", string.IsNullOrEmpty(SelectedFrom) ? "%" : SelectedFrom),
            new SqlParameter("@to", string.IsNullOrEmpty(SelectedTo) ? "%" : SelectedTo),
        };

        // Newest id first. Page 3 skips (3-1)*25 = 50 rows and takes the next 25.
        string sql = @"
                USE warehouse;
                SELECT *
                FROM internalTransfers
                WHERE transferType = 'Tires'
                AND invoiceNumber LIKE @invNum + '%'
                AND transferFrom LIKE @from + '%'
                AND transferTo LIKE @to + '%'
                ORDER BY id DESC
                OFFSET (@PageNumber - 1) * @PageSize ROWS
                FETCH NEXT @PageSize ROWS ONLY;
            ";
        List<InternalTransfer> transfers = await SqlDataProvider.GetListFromQueryStringAsync<InternalTransfer>(sql, "Payroll", parameters);
        // Replacing the collection raises one change notification for the whole list.
        Transfers = new ObservableCollection<InternalTransfer>(transfers);
    }

    public async void HandleInvoiceFilter()
    {
        // Goes back to the first page, then counts before fetching so PageCount is current when
        // the pager is rebuilt.
        PageNumber = 1;
        await BindPageControlData();
        await GetTransfers();
        BuildPageControl();
    }

    /// <summary>
    /// Runs after SelectedFrom changes and follows the same reset-count-fetch-rebuild order as the
    /// invoice filter.
    /// </summary>
    async partial void OnSelectedFromChanged(string oldValue, string newValue)
    {
        PageNumber = 1;
        await BindPageControlData();
        await GetTransfers();
        BuildPageControl();
    }

    /// <summary>
    /// Same sequence as above, triggered by a change to SelectedTo.
    /// </summary>
    async partial void OnSelectedToChanged(string oldValue, string newValue)
    {
        PageNumber = 1;
        await BindPageControlData();
        await GetTransfers();
        BuildPageControl();
    }

    #endregion
}
