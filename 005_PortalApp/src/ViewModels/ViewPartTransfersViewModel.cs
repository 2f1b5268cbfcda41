/*
 * Pages through "Parts" internal transfers in the warehouse database, 25 rows at a time, filtered
 * by invoice number, origin and destination. It also lets the user edit or delete one row through
 * a context menu. InitializeAsync loads the selector lists, counts the matching rows to size the
 * pager, then fetches the current page. A filter change resets to page 1 and reruns count, fetch
 * and pager rebuild in that order, while page navigation only refetches and rebuilds. Edit and
 * delete act on FocusedTransfer, which is set when the context menu opens, and send it to a stored
 * procedure as a one-row table-valued parameter.
 */
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.ViewModels;

public partial class ViewPartTransfersViewModel : ObservableObject, IViewModel
{
    #region General

    readonly IDataService _dataService;
    List<InternalTransfer> AllTransfers;
    /// <summary>
    /// Total matching rows from the last count query, shown in the page label and used to derive
    /// PageCount.
    /// </summary>
    int TransferCount;
    [ObservableProperty] private ObservableCollection<InternalTransfer> transfers;
    [ObservableProperty] private string scannedText;
    /// <summary>
    /// Filter choices: the fixed extraFrom names followed by every storeId from StoreInfo.
    /// </summary>
    [ObservableProperty] private List<string> transferFrom;
    [ObservableProperty] private string selectedFrom;
    [ObservableProperty] private List<string> transferTo;
    [ObservableProperty] private string selectedTo;
    private string User => Preferences.Get("User", string.Empty);

    #endregion

    #region Pager

    /// <summary>
    /// Cleared at the start of BuildPageControl and set again only after the page buttons are
    /// rebuilt, so it stays false when there is at most one page.
    /// </summary>
    [ObservableProperty] private bool pagerVisible = true;

    public class PageItem
    {
        public int PageNum { get; set; }
        public bool Active { get; set; }
    }

    /// <summary>
    /// One-based page index; it is a plain property, so the previous and next commands raise its
    /// change notification by hand.
    /// </summary>
    public int PageNumber { get; set; } = 1;
    /// <summary>
    /// Used both for the OFFSET/FETCH window and for the page-count division.
    /// </summary>
    private int PageSize = 25;
    private int PageCount = 1;

    [ObservableProperty] private string pageLabelText;
    /// <summary>
    /// Holds only the middle page buttons: BuildPageControl never adds page 1 or page PageCount.
    /// </summary>
    [ObservableProperty] private ObservableCollection<PageItem> pageNumbers = new();
    [ObservableProperty] private bool firstPageButtonEnabled;
    [ObservableProperty] private bool lastPageButtonEnabled = true;
    [ObservableProperty] private bool firstEllipsisVisible;
    [ObservableProperty] private bool lastEllipsisVisible = true;
    [ObservableProperty] private int lastPageNumber;

    #endregion

    /// <summary>
    /// Reuses the PageCount from the last count query; it fetches first and then rebuilds, so the
    /// label and buttons reflect the new page.
    /// </summary>
    [RelayCommand]
    private async Task GoToPage(int num)
    {
        PageNumber = num;
        await GetTransfers();
        BuildPageControl();
    }

    [RelayCommand] private async Task GoToPreviousPage()
    {
        PageNumber -= 1;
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

    #region ContextMenu

    [ObservableProperty] private bool contextMenuOpen;
    [RelayCommand]
    private async Task OpenContextMenu(InternalTransfer transfer)
    {
        // Remembered so StartEditTransfer, SaveTransfer and DeleteTransfer know which row the menu
        // was opened on.
        FocusedTransfer = transfer;
        ContextMenuOpen = true;
    }

    #endregion

    #region Edit Transfer

    [ObservableProperty] private bool editTransferPopupOpen;
    [ObservableProperty] private string editTransferFrom;
    [ObservableProperty] private string editTransferTo;
    [ObservableProperty] private string editTransferDescription;
    /// <summary>
    /// Fixed choices for the description field in the edit popup.
    /// </summary>
    public List<string> DescriptionList { get; } = new() { "Box", "Buckhorn", "Loose", "Pallet", "Skid", "Tires", "Tote", "Other" };
    
    /// <summary>
    /// Edit-popup options built from the local tables, separate from the TransferFrom and
    /// TransferTo filter lists.
    /// </summary>
    [ObservableProperty] private ObservableCollection<ComboboxItem> transferFroms = new();
    [ObservableProperty] private ObservableCollection<ComboboxItem> transferTos = new();
    

    private InternalTransfer FocusedTransfer { get; set; }

    /// <summary>
    /// Placed ahead of the store ids in the TransferFrom filter list.
    /// </summary>
    private List<string> extraFrom = new()
        { "Altrom", "Dayton", "ESPENN", "Ford", "HINO", "Honda", "Hyundai", "Kia", "Mitsubishi", "NAPA", "Nissan", "Seaway Gm", "Toyota", "Vast", "VW", "000" };

    private List<string> extraTo = new() { "Dayton", "KEY", "TWD", "UNI", "Vast", "990" };

    [RelayCommand]
    private async Task StartEditTransfer()
    {
        ContextMenuOpen = false;
        // Copies values into separate edit fields, so cancelling leaves FocusedTransfer untouched;
        // it needs FocusedTransfer to be set by OpenContextMenu first.
        EditTransferFrom = FocusedTransfer.TransferFrom;
        EditTransferTo = FocusedTransfer.TransferTo;
        EditTransferDescription = FocusedTransfer.Description;
        EditTransferPopupOpen = true;
    }

    [RelayCommand]
    private async Task DeleteTransfer()
    {
        ContextMenuOpen = false;
        if (FocusedTransfer == null) return;
        // Shows the confirmation on the first application window's page; the result is true only
        // for "Accept".
        bool ans = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Deletion",
            "Are you sure you want to delete this transfer?", "Accept", "Cancel");
        if (ans)
        {
            // The transfer becomes a one-row DataTable; Structured plus TypeName are what let
            // SqlClient send it as the table-valued type. The user id sent is the literal
            // "SYSTEM".
            SqlParameter[] prop =
            {
                new SqlParameter("@transfers", new List<InternalTransfer>{ FocusedTransfer }.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.internalTransfer_Tvp"
                },
                new SqlParameter("@userId", "SYSTEM")
            };
            await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
                storedProcedure: "app_deleteInternalTransfer",
                param: prop
            );
            // Reloads the current page so the deleted row drops out of Transfers.
            await GetTransfers();
        }
    }

    [RelayCommand]
    private async Task SaveTransfer()
    {
        if (FocusedTransfer == null) return;
        // The edits are written onto the focused object before it is converted, so the
        // table-valued row carries the new values.
        FocusedTransfer.TransferFrom = EditTransferFrom;
        FocusedTransfer.TransferTo = EditTransferTo;
        FocusedTransfer.Description = EditTransferDescription;
        SqlParameter[] prop =
        {
            new SqlParameter("@transfers", new List<InternalTransfer>{ FocusedTransfer }.ToDataTable())
            {
                SqlDbType = SqlDbType.Structured,
                TypeName = "dbo.internalTransfer_Tvp"
            },
            new SqlParameter("@userId", "SYSTEM")
        };
        await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>(
            storedProcedure: "app_updateInternalTransfers",
            param: prop
        );
        // CancelEdit nulls FocusedTransfer, so it has to run after the procedure call that
        // serializes it.
        CancelEdit();
        await GetTransfers();
    }
    
    [RelayCommand]
    private void CancelEdit()
    {
        EditTransferFrom = null;
        EditTransferTo = null;
        EditTransferDescription = null;
        FocusedTransfer = null;
        EditTransferPopupOpen = false;
    }

    #endregion

    public ViewPartTransfersViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Forces the rest of initialization to run as a continuation, returning control to the
        // caller before any database work starts.
        await Task.Yield();
        await BindEditSelectors();
        await GetTransferLocations();
        // The count has to run before the fetch so PageCount and the pager are set for the page
        // that follows.
        await BindPageControlData();
        await GetTransfers();
    }

    private async Task GetTransferLocations()
    {
        // Runs on the "Payroll" connection but switches to the Portal database inside the query
        // text.
        DataTable responseTable = await SqlDataProvider.GetDataTableFromQueryStringAsync("USE Portal; SELECT storeId FROM StoreInfo ORDER BY storeId", "Payroll");
        List<string> locationList = responseTable.AsEnumerable().Select(row => row.Field<string>("storeId")).ToList();
        TransferFrom = extraFrom.Concat(locationList).ToList();
        TransferTo = extraTo.Concat(locationList).ToList();
    }

    private async Task BindPageControlData()
    {
        // An empty filter becomes "%", and the query appends another '%', so every filter is a
        // prefix match. For example, ScannedText "123" gives LIKE '123%', and an empty one matches
        // all rows.
        SqlParameter[] param =
        {
            new SqlParameter("@invNum", string.IsNullOrEmpty(ScannedText) ? "%" : ScannedText),
            new SqlParameter("@from", string.IsNullOrEmpty(SelectedFrom) ? "%" : SelectedFrom),
            new SqlParameter("@to", string.IsNullOrEmpty(SelectedTo) ? "%" : SelectedTo)
        };
        string sql = """

                                USE warehouse;
                                SELECT COUNT(id) AS totalCount
                                FROM internalTransfers
                                WHERE transferType = 'Parts'
                                AND invoiceNumber LIKE @invNum + '%'
                                AND transferFrom LIKE @from + '%'
                                AND transferTo LIKE @to + '%'
                            
                     """;
        DataTable resultTable = await SqlDataProvider.GetDataTableFromQueryStringAsync(sql, "Payroll", param);
        if (resultTable.Rows.Count > 0)
        {
            // Worked example: 26 matching rows with PageSize 25 gives Ceiling(1.04) = 2 pages; 0
            // rows gives PageCount 0.
            TransferCount = resultTable.Rows[0].Field<int>("totalCount");
            PageCount = (int)Math.Ceiling(TransferCount / (double)PageSize);
            LastPageNumber = PageCount;
            LastPageButtonEnabled = true;
            BuildPageControl();
        }
    }

    private void BuildPageControl()
    {
        PagerVisible = false;
        // For example: "Page 2 of 2 (26)".
        PageLabelText = $"Page {PageNumber} of {PageCount} ({TransferCount})";
        if (PageCount <= 1) return;

        const int maxPagesToShow = 5;
        // Builds a window of up to five pages centred on the current one, then shifts it left when
        // it would run past the last page. With PageCount 10 and PageNumber 9, start becomes 7,
        // then 10 - 5 + 1 = 6, and end is 10.
        int start = PageNumber - 2;

        if (start < 1) start = 1;
        if (start + maxPagesToShow - 1 > PageCount) start = PageCount - maxPagesToShow + 1;
        // This second clamp covers fewer than five pages. With PageCount 3, start becomes 1 - 4 +
        // 1 = -1 and is raised back to 1.
        if (start < 1) start = 1;

        int end = Math.Min(start + maxPagesToShow - 1, PageCount);

        PageNumbers.Clear();

        // In the PageCount 10, PageNumber 9 example, start 6 shows the first ellipsis, and end 10
        // is not below 9, so the last ellipsis is hidden.
        FirstEllipsisVisible = start >= 2;
        LastEllipsisVisible = end < PageCount - 1;

        LastPageButtonEnabled = PageNumber != PageCount;
        FirstPageButtonEnabled = PageNumber > 1;

        for (int i = start; i <= end; i++)
        {
            // Page 1 and the last page are skipped here, so the example above adds buttons 6
            // through 9.
            if (i != 1 && i != PageCount)
            {
                PageNumbers.Add(new()
                {
                    PageNum = i,
                    Active = PageNumber != i
                });
            }
        }

        PagerVisible = true;
    }

    private async Task GetTransfers()
    {
        SqlParameter[] param =
        {
            new SqlParameter("@PageNumber", PageNumber),
            new SqlParameter("@PageSize", PageSize),
            new SqlParameter("@invNum", string.IsNullOrEmpty(ScannedText) ? "%" : ScannedText),
            new SqlParameter("@from", string.IsNullOrEmpty(SelectedFrom) ? "%" : SelectedFrom),
            new SqlParameter("@to", string.IsNullOrEmpty(SelectedTo) ? "%" : SelectedTo)
        };
        // Newest rows come first. Page 3 skips (3 - 1) * 25 = 50 rows and takes the next 25.
        string sql = """

                                USE warehouse;
                                SELECT *
                                FROM internalTransfers
                                WHERE transferType = 'Parts'
                                AND invoiceNumber LIKE @invNum + '%'
                                AND transferFrom LIKE @from + '%'
                                AND transferTo LIKE @to + '%'
                                ORDER BY id DESC
                                OFFSET (@PageNumber - 1) * @PageSize ROWS
                                FETCH NEXT @PageSize ROWS ONLY;
                            
                     """;
        List<InternalTransfer> result = await SqlDataProvider.GetListFromQueryStringAsync<InternalTransfer>(sql, "Payroll", param);
        // Replaces the bound collection rather than updating it in place, which raises a single
        // property change.
        Transfers = new(result);
    }

    private async Task BindEditSelectors()
    {
        // Transfer-specific names come first, followed by the store ids, in each of the two edit
        // lists.
        var stores = await _dataService.GetLocalTableAsync<PortalStore>();
        var Froms = await _dataService.GetLocalTableAsync<WhsTransferFrom>();
        var Tos = await _dataService.GetLocalTableAsync<WhsTransferTo>();
        var t_From = Froms.Select(f => f.TransferFrom)
            .Concat(stores.Select(s => s.StoreId))
            .ToList();
        var t_To = Tos.Select(t => t.TransferTo)
            .Concat(stores.Select(s => s.StoreId))
            .ToList();
        // Display text and value are the same string.
        TransferFroms = new (t_From.Select(f => new ComboboxItem { DisplayText = f, Value = f }).ToList());
        TransferTos = new (t_To.Select(t => new ComboboxItem { DisplayText = t, Value = t }).ToList());
    }

    public async void HandleInvoiceFilter()
    {
        // The previous page may lie beyond the new result count, so filtering restarts at page 1
        // before counting and fetching.
        PageNumber = 1;
        await BindPageControlData();
        await GetTransfers();
        BuildPageControl();
    }

    /// <summary>
    /// Generated hook the toolkit calls when SelectedFrom changes; it reruns the full count, fetch
    /// and rebuild sequence from page 1.
    /// </summary>
    async partial void OnSelectedFromChanged(string oldValue, string newValue)
    {
        PageNumber = 1;
        await BindPageControlData();
        await GetTransfers();
        BuildPageControl();
    }

    async partial void OnSelectedToChanged(string oldValue, string newValue)
    {
        // Same reset and reload as for SelectedFrom, run when SelectedTo changes.
        PageNumber = 1;
        await BindPageControlData();
        await GetTransfers();
        BuildPageControl();
    }

}
