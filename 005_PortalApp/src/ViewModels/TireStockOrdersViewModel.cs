/*
 * Runs a tire stock order picking screen. A worker claims a PO from a list of local orders, picks
 * its lines in up to ten side-by-side grids, and then completes it, which emails a spreadsheet of
 * the order's lines. Claims go first to a server stored procedure. Other changes are written to
 * the local store and then pushed by the sync service. InitializeAsync must run before the other
 * commands, because it fills StockOrders, StockOrderView, AvailableOrders and OrderClaims, and the
 * commands read those lists without null checks. After each change the code reloads from the local
 * store and rebinds, instead of patching the in-memory lists.
 */
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.Views;
using System.IO;
using System.Net;

namespace PortalApp.ViewModels;

public partial class TireStockOrdersViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;

    /// <summary>
    /// Raw checkoff rows. HandleTap looks up the row to edit here by Id, because the rows in
    /// StockOrderView come from a join and are only for display.
    /// </summary>
    private List<TireStockOrderCheckoff> StockOrders { get; set; }
    /// <summary>
    /// Every order whose status is "Incomplete", whoever it belongs to. This list is the source for
    /// the store picker and for the lookup in ClaimOrder.
    /// </summary>
    private List<TireOrderCompleteCheckoff> AvailableOrders { get; set; }
    /// <summary>
    /// Only this user's orders whose status is "Claimed". These decide which grids are shown.
    /// </summary>
    private List<TireOrderCompleteCheckoff> OrderClaims { get; set; }
    private List<TireStockOrderView> StockOrderView { get; set; } = new List<TireStockOrderView>();
    /// <summary>
    /// Read once when the view model is built, and an empty string when no user is stored. It is
    /// compared with PickerId to find the user's claims.
    /// </summary>
    private string User { get; } = Preferences.Get("User", string.Empty);

    /// <summary>
    /// The left join keeps checkoff lines that have no matching header row, leaving Description
    /// null. BindOrderData sorts each PO's lines again, so this ORDER BY only sets the base order.
    /// </summary>
    private string GetStockQuery =
            @"
            SELECT 
                t.Id,
                t.SyncId,
                t.PoNumber,
                t.StoreId,
                t.Quantity,
                t.Linecode,
                t.PartNumber,
                t.Zone,
                t.RimSize,
                d.Description,
                t.PickConfirmed
            FROM TireStockOrderCheckoffs t
            LEFT JOIN DailyTireStockOrders d ON d.PoNumber = t.PoNumber AND d.SequenceId = t.SequenceId
            ORDER BY t.PickConfirmed, t.Zone, t.StoreId, t.LineCode, t.PartNumber
        ";

    //view properties
    [ObservableProperty]
    private bool claimButtonEnabled;

    /// <summary>
    /// Set by GetOrderClaims to true when the user holds at least one claim.
    /// </summary>
    [ObservableProperty]
    private bool startButtonEnabled;

    [ObservableProperty]
    private bool completeButtonEnabled;

    /// <summary>
    /// Shows the claim count, for example "Start 3" when three orders are claimed.
    /// </summary>
    [ObservableProperty]
    private string startButtonText = "Start";

    [ObservableProperty]
    private bool orderGridVisible;

    [ObservableProperty]
    private ObservableCollection<TireStockOrderView> orderData = new ObservableCollection<TireStockOrderView>();

    /// <summary>
    /// Holds ten slots, one per grid. Index i in this and the other four ten-slot collections
    /// describes the same grid, and BindOrderData fills all five together.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<bool> orderGridVisibility = new ObservableCollection<bool>() { false, false, false, false, false, false, false, false, false, false };

    [ObservableProperty]
    private ObservableCollection<ObservableCollection<TireStockOrderView>> orderGridData = new ObservableCollection<ObservableCollection<TireStockOrderView>>()
    {
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
        new ObservableCollection<TireStockOrderView>(),
    };

    [ObservableProperty]
    private ObservableCollection<string> gridLabel = new ObservableCollection<string>() { "", "", "", "", "", "", "", "", "", "" };

    /// <summary>
    /// Holds the PO number for each grid slot. The view passes it back as the argument to
    /// UnclaimOrder and CompleteOrder.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<string> commandParams = new ObservableCollection<string>() { "", "", "", "", "", "", "", "", "", "" };

    /// <summary>
    /// True when every line in that slot is confirmed. A claimed PO with no matching lines also
    /// gives true, because All on an empty list returns true.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<bool> orderComplete = new ObservableCollection<bool>() { false, false, false, false, false, false, false, false, false, false };

    [ObservableProperty]
    private ObservableCollection<ComboboxItem> availableStores = new ObservableCollection<ComboboxItem>();

    /// <summary>
    /// Holds a PO number, taken from the ComboboxItem's Value, not a store id.
    /// </summary>
    [ObservableProperty]
    private string selectedStore;

    [ObservableProperty]
    private bool compactGridCheck;

    [ObservableProperty]
    private bool isBusy;

    public TireStockOrdersViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    /// <summary>
    /// Runs before the new value is stored. Setting SelectedStore to null after a claim therefore
    /// disables the claim button.
    /// </summary>
    partial void OnSelectedStoreChanging(string oldValue, string newValue)
    {
        ClaimButtonEnabled = !string.IsNullOrEmpty(newValue);
    }

    partial void OnCompactGridCheckChanged(bool oldValue, bool newValue)
    {
        Preferences.Set("CompactView", newValue);
    }

    /// <summary>
    /// Order matters here. GetOrderClaims fills AvailableOrders, which BindStoreSelector reads.
    /// </summary>
    [RelayCommand]
    public async Task InitializeAsync()
    {
        bool compactRaw = Preferences.Get("CompactView", false);
        CompactGridCheck = compactRaw;
        await LoadStockOrders();
        await GetOrderClaims();
        await BindStoreSelector();
        await Task.Yield();
    }

    [RelayCommand]
    private async Task ClaimOrder()
    {
        // An empty string passes this guard; only null stops the claim.
        if (SelectedStore == null)
        {
            return;
        }

        // The claim is decided on the server, on the "Warehouse" connection, so two devices cannot
        // both claim the same PO locally.
        string claimQuery =
        @"
                EXEC app_claimTireOrders @po, @user;
            ";

        SqlParameter[] claimParams =
        {
                new SqlParameter("@po", SelectedStore),
                new SqlParameter("@user", User),
            };

        DataTable result = await SqlDataProvider.GetDataTableFromQueryStringAsync(claimQuery, "Warehouse", claimParams);

        // When the procedure returns no rows, nothing happens and no alert is shown.
        if (result.Rows.Count > 0)
        {
            // A resultCount of 1 means the server accepted the claim. Any other value takes the
            // failure branch.
            if (result.Rows[0].Field<int>("resultCount") == 1)
            {
                // Mirrors the server claim in the local copy. StartTime holds only the time of
                // day, and it later orders the grids in BindOrderData.
                TireOrderCompleteCheckoff order = AvailableOrders.First(o => o.PoNumber == SelectedStore);

                order.OrderStatus = "Claimed";
                order.PickerId = User;
                order.StartTime = DateTime.Now.TimeOfDay;

                await _dataService.UpdateLocalAsync(order);
                _syncService.PushPendingChanges();

                // Clearing the selection disables the claim button through
                // OnSelectedStoreChanging. The reloads then drop the PO from the picker, because
                // its status is no longer "Incomplete".
                SelectedStore = null;
                await GetOrderClaims();
                await BindStoreSelector();
            }
            else
            {
                await Application.Current.Windows[0].Page.DisplayAlert("Claim Issues", "Your claim was unsuccessful, please try again.", "okay");

                // Keeps the rejected PO, rebuilds the list, then removes that PO from the fresh
                // list. It cannot be picked again until the next rebuild.
                var failedValue = SelectedStore;
                SelectedStore = null;
                await BindStoreSelector();
                var badOrder = AvailableStores.FirstOrDefault(a => a.Value == failedValue);
                if (badOrder != null)
                {
                    AvailableStores.Remove(badOrder);
                }
            }
        }
    }

    [RelayCommand]
    private async Task StartPicking()
    {
        // Only binds the grids from the current OrderClaims. Nothing is loaded here.
        BindOrderData();
    }

    [RelayCommand]
    private async Task UnclaimOrder(string cp)
    {
        // cp is the PO number taken from the grid slot's CommandParams entry.
        bool result = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Unclaim", $"Are you sure you want to unclaim this order with PO# {cp}?", "Confirm", "Cancel");

        if (result)
        {
            var claim = OrderClaims.FirstOrDefault(o => o.PoNumber == cp);
            if (claim != null)
            {
                // Setting the status back to "Incomplete" with no picker puts the order back into
                // AvailableOrders after the reload.
                claim.PickerId = null;
                claim.StartTime = null;
                claim.OrderStatus = "Incomplete";
                claim.IsDirty = true;

                await _dataService.UpdateLocalAsync(claim, true);
                // Claims are reloaded before the selector, which reads AvailableOrders. Stock rows
                // are reloaded before BindOrderData, which reads StockOrderView.
                await GetOrderClaims();
                await LoadStockOrders();
                await BindStoreSelector();
                BindOrderData();
                _syncService.PushPendingChanges();
            }                
        }
    }

    [RelayCommand]
    private async Task CompleteOrder(string cp)
    {
        bool result = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Complete", $"Are you sure you want to complete this order with PO# {cp}?", "Confirm", "Cancel");

        if (result)
        {
            var claim = OrderClaims.FirstOrDefault(o => o.PoNumber == cp);
            if (claim != null)
            {
                // FinishTime, like StartTime, is only a time of day.
                claim.FinishTime = DateTime.Now.TimeOfDay;
                claim.OrderStatus = "Complete";
                claim.IsDirty = true;

                await _dataService.UpdateLocalAsync(claim, true);
                // The completed order drops out of OrderClaims on reload. It does not return to
                // the picker, because its status is not "Incomplete".
                _syncService.PushPendingChanges();
                await GetOrderClaims();
                await LoadStockOrders();
                BindOrderData();

                // Runs after the local save and the push. Errors inside SendCompletionEmail are
                // logged there, so a failed email does not undo the completion.
                await SendCompletionEmail(claim.StoreId, claim.PoNumber);
            }
        }
    }

    [RelayCommand]
    private async Task VerifyStockOrders()
    {
        IsBusy = true;

        // When the sync service reports the local tables as consistent, nothing is reloaded and
        // only the busy flag toggles.
        bool isSynced = await _syncService.VerifyStockOrderTables();

        if (!isSynced)
        {
            await Application.Current.Windows[0].Page.DisplayAlert("Stock Order Verification Failed", "Stock Order verification failed, rebuilding orders.", "okay");

            await ReseedTireOrderTables();
            await LoadStockOrders();
            await GetOrderClaims();
            await BindStoreSelector();
        }

        IsBusy = false;
    }

    /// <summary>
    /// Clears and refills three local tables from server queries on the "Payroll" connection: order
    /// headers, line checkoffs, then order completion records. Local edits to these tables are
    /// replaced by the server's rows.
    /// </summary>
    private async Task ReseedTireOrderTables()
    {
        //stock orders
        await _dataService.ClearLocalTableAsync<DailyTireStockOrders>();
        var stockOrdersHeader = await SqlDataProvider.GetListFromQueryStringAsync<DailyTireStockOrders>(SqlQueryProvider.GetQuery("DailyTireStockOrders"), "Payroll");
        await _dataService.InsertLocalAsync(stockOrdersHeader);

        //stock orders checkoff
        await _dataService.ClearLocalTableAsync<TireStockOrderCheckoff>();
        var stockOrders = await SqlDataProvider.GetListFromQueryStringAsync<TireStockOrderCheckoff>(SqlQueryProvider.GetQuery("TireStockOrderCheckoff"), "Payroll");
        await _dataService.InsertLocalAsync(stockOrders);

        //stock orders complete
        await _dataService.ClearLocalTableAsync<TireOrderCompleteCheckoff>();
        var ordersComplete = await SqlDataProvider.GetListFromQueryStringAsync<TireOrderCompleteCheckoff>(SqlQueryProvider.GetQuery("TireOrderCompleteCheckoff"), "Payroll");
        await _dataService.InsertLocalAsync(ordersComplete);

        // Records when the tables were last rebuilt.
        Preferences.Set("LastTireOrderSeed", DateTime.Now);
    }

    private async Task LoadStockOrders()
    {
        // Reads the same local table twice: once as editable rows, and once through the join that
        // adds Description for display.
        StockOrders = await _dataService.GetLocalTableAsync<TireStockOrderCheckoff>();
        StockOrderView = await _dataService.RunLocalQueryAsync<TireStockOrderView>(GetStockQuery);
    }

    /// <summary>
    /// Fills the ten grid slots from the user's claims, oldest StartTime first, and clears the
    /// unused slots.
    /// </summary>
    private void BindOrderData()
    {
        var counter = 0;
        // Take(10) matches the ten slots. With eleven claims, the one started last gets no grid
        // until an earlier one is completed or unclaimed.
        foreach (var checkoff in OrderClaims.OrderBy(o => o.StartTime).Take(10))
        {
            // Unconfirmed lines sort ahead of confirmed ones, so the remaining work stays at the
            // top of each grid.
            var orders = StockOrderView
                        .Where(s => s.PoNumber == checkoff.PoNumber)
                        .OrderBy(t => t.PickConfirmed)
                        .ThenBy(t => t.Zone)
                        .ThenBy(t => t.RimSize)
                        .ToList();

            // Each slot gets a new collection rather than being edited in place.
            OrderGridData[counter] = new ObservableCollection<TireStockOrderView>(orders);
            GridLabel[counter] = checkoff.StoreId + " - " + checkoff.PoNumber;
            OrderGridVisibility[counter] = true;
            OrderComplete[counter] = orders.All(l => l.PickConfirmed == true);
            CommandParams[counter] = checkoff.PoNumber;
            counter++;
        }

        // The loop uses counter, which moves in step with i. With three claims, for example, slots
        // 3 to 9 are emptied and hidden.
        if (counter <= 9)
        {
            for (var i = counter; i <= 9; i++)
            {
                OrderGridData[counter] = new ObservableCollection<TireStockOrderView>();
                GridLabel[counter] = String.Empty;
                OrderGridVisibility[counter] = false;
                OrderComplete[counter] = false;
                CommandParams[counter] = String.Empty;
                counter++;
            }
        }

        // Raises a change for each outer collection, so view bindings that index into a slot read
        // the new contents.
        OnPropertyChanged(nameof(GridLabel));
        OnPropertyChanged(nameof(OrderGridData));
        OnPropertyChanged(nameof(OrderGridVisibility));
        OnPropertyChanged(nameof(OrderComplete));
        OnPropertyChanged(nameof(CommandParams));
    }

    private async Task GetOrderClaims()
    {
        // Splits one local table into two lists. Orders claimed by other users, or completed,
        // appear in neither list.
        var localStockOrders = await _dataService.GetLocalTableAsync<TireOrderCompleteCheckoff>();
        AvailableOrders = localStockOrders
                            .Where(o => o.OrderStatus == "Incomplete")
                            .ToList();

        OrderClaims = localStockOrders
                            .Where(t => t.PickerId == User && t.OrderStatus == "Claimed")
                            .ToList();

        StartButtonEnabled = OrderClaims.Any() ? true : false;
        StartButtonText = OrderClaims.Any() ? $"Start {OrderClaims.Count}" : "Start";
    }

    private async Task BindStoreSelector()
    {
        // A new collection is created instead of editing the old one. A PO of "P1" for store "12"
        // with 5 items shows as "12 (5) - P1".
        AvailableStores = new ObservableCollection<ComboboxItem>
                (
                    AvailableOrders.Select(s => new ComboboxItem
                    {
                        DisplayText = $"{s.StoreId} ({s.TotalItems}) - {s.PoNumber}",
                        Value = s.PoNumber
                    }).ToList()
                );
    }

    public async Task HandleTap(TireStockOrderView stock, DataGridView grid)
    {
        // A null row from the tap is ignored.
        if (stock != null)
        {
            // When the id is not in StockOrders, the tap does nothing.
            var checkoff = StockOrders.FirstOrDefault(o => o.Id == stock.Id);
            if (checkoff != null)
            {
                // The new state is the opposite of the tapped view row's state. Confirming records
                // the user and the time; unconfirming clears both.
                bool confirm = !stock.PickConfirmed;
                checkoff.PickConfirmed = confirm;
                checkoff.PickedBy = confirm ? User : null;
                checkoff.PickTime = confirm ? DateTime.Now.TimeOfDay : null;
                checkoff.IsDirty = true;
                await _dataService.UpdateLocalAsync(checkoff, true);

                // Reloading and rebinding re-sorts the grid and refreshes OrderComplete for the
                // slot.
                await LoadStockOrders();
                BindOrderData();
                _syncService.PushPendingChanges();
            }
        }
    }

    private async Task SendCompletionEmail(string store, string po)
    {
        string recipient = "";
        try
        {
            // The first three characters are used as the store number for the recipient lookups. A
            // store id shorter than three characters throws, and the general catch logs it.
            string formattedStoreId = store.Substring(0, 3);
            // Single quotes are doubled because these values are placed straight into the SQL text
            // instead of being bound as parameters.
            string safeStore = store.Replace("'", "''");
            string safePo = po?.Replace("'", "''");

            //local copy
            string emailQuery =
            $@"
                    SELECT 
                        t.Id,
                        t.SyncId,
                        t.PoNumber,
                        t.StoreId,
                        t.SequenceId,
                        t.Quantity,
                        t.Linecode,
                        t.PartNumber,
                        t.Zone,
                        t.RimSize,
                        d.Description,
                        t.PickConfirmed
                    FROM TireStockOrderCheckoffs t
                    LEFT JOIN DailyTireStockOrders d ON d.PoNumber = t.PoNumber AND d.SequenceId = t.SequenceId
                    WHERE t.StoreId = '{safeStore}' AND t.PoNumber = '{safePo}'
                    ORDER BY t.SequenceId
                ";

            // Rows are ordered by SequenceId, so the spreadsheet follows the order's sequence.
            var localOrders = await _dataService.RunLocalQueryAsync<TireStockOrderView>(emailQuery);

            DataTable table = localOrders.ToDataTable();

            // Id and SyncId are removed so the attachment carries only the order columns.
            table.Columns.Remove("Id");
            table.Columns.Remove("SyncId");

            #region email recipients
            // Builds the admin and sr addresses from the manager's address. It keeps the text
            // after the '@' and puts "admin" or "sr" plus the store number in front of it.
            string emailSql = @"
                    USE Portal;

                    SELECT
	                    im.mgrEmail as mgrEmail,
	                    'admin' + @storeId + '@' + SUBSTRING(im.mgrEmail, CHARINDEX('@', im.mgrEmail) + 1, LEN(im.mgrEmail)) as adminEmail,
	                    'sr' + @storeId + '@' + SUBSTRING(im.mgrEmail, CHARINDEX('@', im.mgrEmail) + 1, LEN(im.mgrEmail)) as srEmail
                    FROM StoreInfo si
                    JOIN infoManager im ON im.mgrID = si.managerID
                    WHERE storeID = @storeId;
                ";

            string soldemexEmailSql = @"
                    USE warehouse;

                    SELECT
	                    mgrEmail, ccList
                    FROM whsSoldemexStores
                    WHERE soldemexStoreId = @storeId;
                ";

            DataTable emailData = new DataTable();

            // Store ids that contain "B" are looked up in the Portal tables. All others are looked
            // up in the warehouse store table, which also supplies a cc list.
            if (store.Contains("B"))
            {
                emailData = await SqlDataProvider.GetDataTableFromQueryStringAsync(emailSql, "Portal", new SqlParameter("@storeId", formattedStoreId));
            }
            else
            {
                emailData = await SqlDataProvider.GetDataTableFromQueryStringAsync(soldemexEmailSql, "Warehouse", new SqlParameter("@storeId", formattedStoreId));
            }

            // Only the first row is used. When the lookup finds no row, this throws, the general
            // catch logs it, and no email is sent.
            recipient = emailData.Rows[0].Field<string>("mgrEmail");
            var ccList = new List<string>();
            // This cc is added to every email, whichever branch is taken.
            ccList.Add("shipping@company.example");

            if (store.Contains("B"))
            {
                string adminRaw = emailData.Rows[0].Field<string>("adminEmail");
                string srRaw = emailData.Rows[0].Field<string>("srEmail");
                if (!string.IsNullOrEmpty(adminRaw))
                {
                    ccList.Add(adminRaw);
                }
                if (!string.IsNullOrEmpty(srRaw))
                {
                    ccList.Add(srRaw);
                }

                //renton store manager special cc
                List<string> rentonStores = new List<string>()
                { 
                    "100", 
                    "103", 
                    "104", 
                    "105", 
                    "106", 
                    "108", 
                    "109", 
                    "133", 
                    "135", 
                    "137"};

                // Store numbers in the fixed list above get one more cc.
                if (rentonStores.Contains(formattedStoreId))
                {
					ccList.Add("district.manager@company.example");
                }
            }
            else
            {
                string ccRaw = emailData.Rows[0].Field<string>("ccList");
                if (!string.IsNullOrEmpty(ccRaw))
                {
                    // The cc list is split on commas, and the parts are added without trimming.
                    List<string> ccPeople = ccRaw.Split(",").ToList();
                    ccList.AddRange(ccPeople);
                }
            }
            #endregion

            // The attachment is written to the same file name on every completion, so each export
            // replaces the last one.
            string filePath = Path.Combine(FileSystem.AppDataDirectory, "TireStockOrderDetails.xlsx");
            ExportToExcel(table, filePath);

            // The body is marked as HTML, so the line breaks are written as br tags.
            using var mail = new System.Net.Mail.MailMessage("no_reply@company.example", recipient)
            {
                Subject = "Tire Stock Order Completed for Location " + store,
                Body = "Hello<br/><br/>This email is to inform you that tire stock order " + po + " has been completed.<br/>See attached excel sheet for details.<br/><br/>Thank you",
                IsBodyHtml = true
            };

            foreach(string cc in ccList)
            {
                mail.CC.Add(cc);
            }

            mail.Attachments.Add(new System.Net.Mail.Attachment(filePath, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"));

            using System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient("mail.example", 25)
            {
                Credentials = new NetworkCredential("SMTP_USERNAME", "SMTP_PASSWORD"),
                EnableSsl = true
            };

            await client.SendMailAsync(mail);
        }
        catch (System.Net.Mail.SmtpException ex)
        {

            // SMTP failures are appended to a text file in the device's public Documents folder.
            // The log line includes the recipient and the message.
            string filename = "error_log.txt";

            Java.IO.File docs = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments),
                filename);

            var sb = new System.Text.StringBuilder();
            sb.AppendLine("=== SMTP ERROR: Stock Orders ===");
            sb.AppendLine(DateTime.Now.ToString());
            sb.AppendLine($"Recipient: {recipient}");
            sb.AppendLine($"Message: {ex.Message}");
            sb.AppendLine();

            await File.AppendAllTextAsync(docs.AbsolutePath, sb.ToString() + Environment.NewLine);
        }
        catch (Exception ex)
        {
            // Any other failure, such as a failed lookup or file write, is logged to the same file
            // with a different prefix.
            string filename = "error_log.txt";

            Java.IO.File docs = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments),
                filename);

            var errorMessage = "Shipping Complete Email Error: " + ex.Message;

            await File.AppendAllTextAsync(docs.AbsolutePath, errorMessage + Environment.NewLine);
        }
    }

    /// <summary>
    /// Writes the table to a workbook with a single sheet. The first row holds the column names,
    /// and each data row follows in table order. Every cell is written as a string, so numbers and
    /// true/false values appear as text.
    /// </summary>
    public void ExportToExcel(DataTable table, string filePath)
    {
        using var spreadsheetDocument = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(filePath, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook);
        //  Add a WorkbookPart to the document
        DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart = spreadsheetDocument.AddWorkbookPart();
        // The workbook has to exist before the Sheets element is appended to it below.
        workbookPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();

        //  Add a WorksheetPart to the WorkbookPart
        DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart = workbookPart.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>();
        DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData = new DocumentFormat.OpenXml.Spreadsheet.SheetData();
        worksheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(sheetData);

        // Add Sheets to the Workbook
        DocumentFormat.OpenXml.Spreadsheet.Sheets sheets = spreadsheetDocument.WorkbookPart.Workbook.AppendChild(new DocumentFormat.OpenXml.Spreadsheet.Sheets());

        // Append a new worksheet and associate it with the workbook
        DocumentFormat.OpenXml.Spreadsheet.Sheet sheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet()
        {
            Id = spreadsheetDocument.WorkbookPart.GetIdOfPart(worksheetPart),
            SheetId = 1,
            Name = "TireStockOrder"
        };
        // The sheet is tied to the worksheet part through the part's relationship id.
        sheets.Append(sheet);

        // Add Header Row
        DocumentFormat.OpenXml.Spreadsheet.Row headerRow = new DocumentFormat.OpenXml.Spreadsheet.Row();

        // The header cells follow the table's column order, which also sets the order of the data
        // cells below.
        foreach (DataColumn column in table.Columns)
        {
            headerRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
            {
                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(column.ColumnName)
            });
        }
        sheetData.Append(headerRow);

        // Add Data Rows
        foreach (DataRow row in table.Rows)
        {
            DocumentFormat.OpenXml.Spreadsheet.Row dataRow = new DocumentFormat.OpenXml.Spreadsheet.Row();
            // Each value is stored as its ToString() text.
            foreach (var cell in row.ItemArray)
            {
                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(cell?.ToString())
                });
            }
            // Rows are appended in table order. The file is flushed when the using declaration
            // disposes the document at the end of the method.
            sheetData.Append(dataRow);
        }

        // Save the workbook
        workbookPart.Workbook.Save();
    }
}
