/*
 * Runs the order packing page. It reads packing claims, stock order checkoff lines and daily stock
 * order lines from the local data store, and lets the user claim an unclaimed order on the server.
 * Up to five of the user's claimed orders then appear in fixed grid slots, where lines are ticked
 * off one by one or all at once. Each action saves changed rows locally, asks the sync service to
 * push pending changes and reloads the cached lists so grids and buttons follow the new state.
 * Packing or completing an order mails the store's contacts an Excel pack list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Controls;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.Data;
using System.Net.Mail;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2010.Excel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using static SQLite.SQLite3;
using static System.Net.Mime.MediaTypeNames;
using System.Net;

namespace PortalApp.ViewModels;
public partial class OrderPackingViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    /// <summary>
    /// Read once when the view model is built. It is stamped on claims and confirmations, and
    /// GetOrderClaims compares PackerId against it to find this user's claims.
    /// </summary>
    private string User { get; } = Preferences.Get("User", string.Empty);
    /// <summary>
    /// Orders whose status is "Incomplete"; they feed the store selector. It stays null until
    /// GetOrderClaims runs, so InitializeAsync has to run before ClaimOrder.
    /// </summary>
    private List<PackingCompleteCheckoff> AvailableOrders { get; set; } = null!;
    /// <summary>
    /// This user's orders with status "Claimed"; CompleteOrder, PackOrder, UnclaimOrder and
    /// BindOrderGrids all look up POs here.
    /// </summary>
    private List<PackingCompleteCheckoff> Claims { get; set; } = null!;
    /// <summary>
    /// The stored checkoff rows that get edited and saved, as opposed to Views, which holds the
    /// joined rows the grids display.
    /// </summary>
    private List<StockOrderCheckoff> Checkoffs { get; set; } = null!;
    private List<StockOrderCheckoffView> Views { get; set; } = null!;
    /// <summary>
    /// The left join keeps checkoff lines that have no matching daily order row; Tdg and
    /// Description come back null for those. Only zones starting with T or EX are read.
    /// </summary>
    private string GetStockQuery = @"
            SELECT 
                s.Id,
                s.SyncId,
                s.PoNumber,
                s.StoreId,
                d.Tdg,
                s.Quantity,
                s.Linecode,
                s.PartNumber,
                s.Zone,
                d.Description,
                s.Confirmed AS PackConfirmed
            FROM StockOrderCheckoffs s
            LEFT JOIN DailyStockOrders d ON d.PoNumber = s.PoNumber AND d.SequenceId = s.SequenceId
            WHERE (s.Zone LIKE 'T%' OR s.Zone LIKE 'EX%')
            ORDER BY s.Confirmed, s.Zone, s.StoreId, s.LineCode, s.PartNumber
        ";
    [ObservableProperty]
    public partial ObservableCollection<ComboboxItem> StoreList { get; set; } = null!;
    [ObservableProperty]
    public partial string SelectedStore { get; set; } = null!;
    /// <summary>
    /// The Value of a selected item holds the PO number, which PreviewOrder and ClaimOrder match
    /// against.
    /// </summary>
    [ObservableProperty]
    public partial ComboboxItem SelectedItem { get; set; } = null!;
    [ObservableProperty]
    public partial bool StartButtonEnabled { get; set; } = false;
    [ObservableProperty]
    public partial string StartText { get; set; } = "Start";
    [ObservableProperty]
    public partial bool ClaimButtonEnabled { get; set; } = false;
    [ObservableProperty]
    public partial bool PreviewButtonEnabled { get; set; } = false;
    [ObservableProperty]
    public partial bool PreviewVisible { get; set; } = false;
    [ObservableProperty]
    public partial ObservableCollection<DailyStockOrder> OrderPreview { get; set; } = null!;
   
    /// <summary>
    /// The five-slot collections are parallel: index i in each of them, and in OrderData, describes
    /// the same order. They are updated by index, so each must always hold exactly five entries.
    /// </summary>
    [ObservableProperty]
    public partial ObservableCollection<bool> OrderGridVisibility { get; set; } = new ObservableCollection<bool> { false, false, false, false, false };
    [ObservableProperty]
    public partial ObservableCollection<string> OrderGridLabels { get; set; } = new ObservableCollection<string> { "", "", "", "", "" };
    [ObservableProperty]
    public partial ObservableCollection<string> CommandParams { get; set; } = new ObservableCollection<string> { "", "", "", "", "" };
    /// <summary>
    /// The unfiltered line list for each slot, or null for an empty slot. ApplyFilter rebuilds the
    /// visible grid from it, and HandleTap uses it to judge completeness.
    /// </summary>
    private List<List<StockOrderCheckoffView>> OrderData { get; set; } = new List<List<StockOrderCheckoffView>> { null, null, null, null, null };
    /// <summary>
    /// What each grid actually shows, which may be a filtered subset of OrderData.
    /// </summary>
    [ObservableProperty]
    public partial ObservableCollection<ObservableCollection<StockOrderCheckoffView>> OrderGridData { get; set; } = new ObservableCollection<ObservableCollection<StockOrderCheckoffView>> { new ObservableCollection<StockOrderCheckoffView> (), new ObservableCollection<StockOrderCheckoffView>(), new ObservableCollection<StockOrderCheckoffView>(),
            new ObservableCollection<StockOrderCheckoffView>(), new ObservableCollection<StockOrderCheckoffView>() };
    [ObservableProperty]
    public partial ObservableCollection<bool> OrderComplete { get; set; } = new ObservableCollection<bool> { false, false, false, false, false };
    [ObservableProperty]
    public partial ObservableCollection<StockOrderCheckoffView> OrderGridData1 { get; set; } = new ObservableCollection<StockOrderCheckoffView>();
    [ObservableProperty]
    public partial bool DescriptionPeekVisible { get; set; } = false;
    [ObservableProperty]
    public partial string PeekDescriptionText { get; set; } = "select all";

    public OrderPackingViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Yielding lets the command return to the UI loop before loading starts. Claims must load
        // before BindStoreSelector, because the selector is built from AvailableOrders.
        await Task.Yield();
        await GetOrderClaims();
        await GetStockOrders();
        await BindStoreSelector();
    }

    [RelayCommand]
    private async Task PreviewOrder()
    {
        var po = SelectedItem;
        if (po == null) { return; }
        // The selected order's daily lines in the zones this page packs (T and EX, as GetStockQuery
        // takes them), in sequence order.
        var orders = await _dataService.GetLocalTableAsync<DailyStockOrder>(o => o.PoNumber == po.Value.ToString() && !string.IsNullOrEmpty(o.Zone) && (o.Zone.StartsWith("T") || o.Zone.StartsWith("EX")));
        // Lines are shown in sequence order, and the preview panel only appears when the order has
        // at least one line in those zones.
        OrderPreview = new ObservableCollection<DailyStockOrder>(orders.OrderBy(o => o.SequenceId));
        PreviewVisible = orders.Count > 0;
    }
    partial void OnSelectedItemChanged(ComboboxItem oldValue, ComboboxItem newValue)
    {
        // BindStoreSelector clears SelectedItem, which comes through here and disables both
        // buttons until the user picks again.
        ClaimButtonEnabled = newValue != null;
        PreviewButtonEnabled = newValue != null;
    }

    [RelayCommand]
    private async Task ClaimOrder()
    {
        if (SelectedItem == null) { return; }
        // The cached list can be out of date, so the server procedure has the final say on whether
        // the claim succeeds.
        var checkoff = AvailableOrders.FirstOrDefault(o => o.PoNumber == SelectedItem.Value.ToString());
        if (checkoff is not null)
        {
            checkoff.PackerId = User;
            checkoff.StartTime = DateTime.Now.TimeOfDay;
            checkoff.OrderStatus = "Claimed";
            var claims = new List<PackingCompleteCheckoff> { checkoff };
            var deviceId = DeviceManager.DeviceName;
            // The claim goes to the server as a one-row table-valued parameter of the named type,
            // along with the device name as @userId.
            var parameters = new[]
            {
                new SqlParameter("@orders", claims.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.packingCompleteCheckoff_Tvp"
                },
                new SqlParameter("@userId", deviceId)
            };
            // An empty result means the server refused the claim. Only a non-empty result saves
            // the claimed row locally; the reload that follows rebuilds the lists from the local
            // table either way.
            var response = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ZoneCompleteCheckoff>("app_claimPackingOrder", parameters);
            if (!response.Any())
            {
                await Microsoft.Maui.Controls.Application.Current.Windows[0].Page
                    .DisplayAlert("Order Claim Issue", "Order claim unsuccessful, already claimed.", "Ok");
            }
            else
            {
                await _dataService.UpdateLocalAsync(checkoff, true);
            }
            await GetOrderClaims();
            await BindStoreSelector();
            _syncService.PushPendingChanges();
        }
    }

    [RelayCommand]
    private async Task StartPacking()
    {
        await Task.Yield();
        await BindOrderGrids();
    }

    [RelayCommand]
    private async Task CompleteOrder(string po)
    {
        // Only this user's "Claimed" orders can be completed; any other PO returns without a
        // prompt.
        var checkoff = Claims.FirstOrDefault(c => c.PoNumber == po);
        if (checkoff is not null)
        {
            bool resp = await Microsoft.Maui.Controls.Application.Current.Windows[0].Page.DisplayAlert("Confirm Completion", $"Complete order with PO# {po}?", "Okay", "Cancel");
            if (resp)
            {
                // Only the time of day is stored, the same as StartTime.
                checkoff.FinishTime = DateTime.Now.TimeOfDay;
                checkoff.OrderStatus = "Complete";
                checkoff.IsDirty = true;
                // The store is captured before the reloads, which can drop this claim from Claims
                // once its status is no longer "Claimed".
                string store = checkoff.StoreId;
                await _dataService.UpdateLocalAsync(checkoff, true);
                // Now "Complete", the order leaves Claims, so rebuilding the grids empties its
                // slot. The email is sent last, and its failures are logged rather than thrown.
                await GetOrderClaims();
                await GetStockOrders();
                await BindOrderGrids();
                _syncService.PushPendingChanges();
                await SendCompletionEmail(store,po);
            }
        }
    }


    [RelayCommand]
    private async Task PackOrder(string po)
    {
        if (string.IsNullOrEmpty(po)) { return; }
        var claim = Claims.FirstOrDefault(c => c.PoNumber == po);
        var _checkoffs = Checkoffs.Where(c => c.PoNumber == po).ToList();
        // Packing needs both a claim held by this user and at least one checkoff line for the PO.
        if (claim == null || !_checkoffs.Any()) { return; }
        bool resp = await Microsoft.Maui.Controls.Application.Current.Windows[0].Page.DisplayAlert("Confirm Completion", $"Pack order with PO# {po}?", "Okay", "Cancel");
        if(!resp) { return; }
        string store = claim.StoreId;
        // Every line is confirmed and re-stamped, including lines that were already confirmed by
        // tapping.
        foreach (var i in _checkoffs)
        {
            i.Confirmed = true;
            i.ConfirmedBy = User;
            i.DateConfirmed = DateTime.Now;
            i.IsDirty = true;
        }
        // The saved count is checked against the list size. For example, 12 lines with 10 saved
        // shows "10/12" and leaves the claim "Claimed" so it can be tried again.
        int count = await _dataService.UpdateLocalAsync(_checkoffs, true);
        if (_checkoffs.Count != count)
        {
            await Microsoft.Maui.Controls.Application.Current.Windows[0].Page.DisplayAlert("Order Pack Issue", $"Some orders were not packed successfully, {count}/{_checkoffs.Count}.", "Ok");
        }
        else
        {
            // Only a full save moves the claim to "Packed", which removes it from Claims and from
            // the grids.
            claim.FinishTime = DateTime.Now.TimeOfDay;
            claim.OrderStatus = "Packed";
            claim.IsDirty = true;
            await _dataService.UpdateLocalAsync(claim, true);
        }
        await GetOrderClaims();
        await GetStockOrders();
        await BindOrderGrids();
        _syncService.PushPendingChanges();
        // The email goes out in both branches, even after a partial save.
        await SendCompletionEmail(store,po);
    }


    [RelayCommand]
    private async Task UnclaimOrder(string po)
    {
        if (string.IsNullOrEmpty(po)) { return; }
        var claim = Claims.FirstOrDefault(c => c.PoNumber == po);
        if (claim == null) { return; }
        bool resp = await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Release Order Claim", $"Release release order with PO# {po}?", "Okay", "Cancel");
        if (resp)
        {
            // Going back to "Incomplete" with no packer or start time returns the order to
            // AvailableOrders, so it shows up in the store selector again.
            claim.PackerId = string.Empty;
            claim.StartTime = null;
            claim.OrderStatus = "Incomplete";
            claim.IsDirty = true;
            await _dataService.UpdateLocalAsync(claim, true);
            await GetOrderClaims();
            await BindStoreSelector();
            await BindOrderGrids();
            _syncService.PushPendingChanges();
        }
    }



    private async Task GetOrderClaims()
    {
        var _orders = await _dataService.GetLocalTableAsync<PackingCompleteCheckoff>();
        // Only "Incomplete" orders can be claimed; claimed, packed and completed orders are left
        // out.
        AvailableOrders = _orders
        .Where(c => c.OrderStatus == "Incomplete").ToList();
        Claims = [.. _orders.Where(p => p.PackerId == User && p.OrderStatus == "Claimed")];
        // For example, three claims give the label "Start (3)"; with none, the button is disabled.
        StartText = Claims.Any() ? $"Start ({Claims.Count})" : "Start";
        StartButtonEnabled = Claims.Any();
    }

    private async Task GetStockOrders()
    {
        // Both caches are reloaded together so that the edited rows and the displayed rows stay in
        // step.
        Checkoffs = await _dataService.GetLocalTableAsync<StockOrderCheckoff>();
        Views = await _dataService.RunLocalQueryAsync<StockOrderCheckoffView>(GetStockQuery);
    }

    private async Task BindStoreSelector()
    {
        // Clearing the selection first keeps it from pointing at an item in the list being
        // replaced, and disables the claim and preview buttons.
        SelectedItem = null!;
        // Each entry shows the store and its total item count, and carries the PO number as its
        // value.
        StoreList = [.. AvailableOrders.Select(o =>
                new ComboboxItem
                {
                    DisplayText = $"{o.StoreId} ({o.TotalItems})",
                    Value = o.PoNumber.ToString()
                }
            ).ToList()];
    }

    private async Task BindOrderGrids()
    {
        // Claims are refreshed here as well, so callers don't need to load them first.
        await GetOrderClaims();
        // All five slots are reset first, so no grid keeps showing an order that has since left
        // Claims.
        for (int i = 0; i < 5; i++)
        {
            OrderGridVisibility[i] = false;
            OrderGridLabels[i] = "";
            CommandParams[i] = "";
            OrderGridData[i] = new ObservableCollection<StockOrderCheckoffView>();
            OrderData[i] = null;
            OrderComplete[i] = false;
        }

        // Most recently started claims come first, and at most five are shown. A sixth claim
        // appears only once one of the five leaves the "Claimed" status.
        var orders = Claims.OrderByDescending(c => c.StartTime).Take(5).ToList();
        if (orders.Any())
        {
            foreach (var (item, i) in orders.Select((item, i) => (item, i)))
            {
                // Unconfirmed lines come first, then zones in descending order, then sequence.
                var stock = Views.Where(sv => sv.PoNumber == item.PoNumber).
                            OrderBy(sv => sv.PackConfirmed).ThenByDescending(sv => sv.Zone).ThenBy(sv => sv.SequenceId).ToList();

                // All returns true for an empty list, so an order with no lines in the T or EX
                // zones shows as complete right away.
                bool complete = stock.All(d => d.PackConfirmed);

                OrderGridVisibility[i] = true;
                OrderGridLabels[i] = $"{item.StoreId} - {item.PoNumber}";
                CommandParams[i] = item.PoNumber ?? "";
                // The grid gets its own collection, while OrderData keeps the full list for
                // filtering.
                OrderGridData[i] = new ObservableCollection<StockOrderCheckoffView>(stock);
                OrderData[i] = stock;
                OrderComplete[i] = complete;
            }
        }
        // Slot values are replaced by index. These notifications make bindings re-read each whole
        // collection, on top of the per-item change events.
        OnPropertyChanged(nameof(OrderGridVisibility));
        OnPropertyChanged(nameof(OrderGridLabels));
        OnPropertyChanged(nameof(CommandParams));
        OnPropertyChanged(nameof(OrderGridData));
        OnPropertyChanged(nameof(OrderComplete));
    }


    public async void HandleTap(DevExpress.Maui.DataGrid.DataGridView grid, StockOrderCheckoffView stock)
    {
        // The grid's AutomationId holds its slot index, 0 to 4. A grid without a numeric id is
        // ignored.
        if (int.TryParse(grid.AutomationId, out int i))
        {
            int id = stock.Id;
            string po = stock.PoNumber;
            string store = stock.StoreId;
            string z = stock.Zone.Substring(0,2);
            // The stored row is found by Id, and the toggle reads its current state from that row
            // rather than from the tapped view.
            var checkOff = Checkoffs.FirstOrDefault(s => s.Id == id);
            if (checkOff != null)
            {
                bool confirm = !checkOff.Confirmed;
                stock.PackConfirmed = confirm;
                ObservableCollection<StockOrderCheckoffView>? data = OrderGridData[i];
                var order = OrderData[i];
                if (data == null) { return; }
                var existing = data.FirstOrDefault(x => x.Id == stock.Id);
                if (existing is not null)
                {
                    // The tapped item is swapped in, and the list is re-sorted by clearing and
                    // re-adding. This keeps the same collection instance the grid is bound to, so
                    // it updates in place.
                    int index = data.IndexOf(existing);
                    data[index] = stock;
                    var sorted = data.OrderBy(x => x.PackConfirmed)
                        .ThenByDescending(x => x.Zone).ThenBy(x => x.SequenceId).ToList();
                    data.Clear();
                    foreach (var item in sorted)
                        data.Add(item);
                    // Completeness is judged on the unfiltered OrderData list, so an active filter
                    // does not affect it.
                    OrderComplete[i] = order.All(d => d.PackConfirmed);
                    OnPropertyChanged(nameof(OrderComplete));
                }

                checkOff.Confirmed = confirm;
                // Unconfirming clears ConfirmedBy and DateConfirmed, so a later confirmation is
                // stamped fresh.
                checkOff.ConfirmedBy = confirm ? User : string.Empty;
                checkOff.DateConfirmed = confirm ? DateTime.Now : null;
                checkOff.IsDirty = true;
                await _dataService.UpdateLocalAsync(checkOff, true);
                _syncService.PushPendingChanges();
                // Only the caches are reloaded here; the grids keep the copy that was just
                // re-sorted.
                await GetStockOrders();
            }
        }
        
    }

    public void PeekDescription(StockOrderCheckoffView stock)
    {
        if (stock is not null)
        {
            // A null row leaves the peek panel as it was.
            PeekDescriptionText = stock.Description;
            DescriptionPeekVisible = true;
        }
    }

    private async Task SendCompletionEmail(string store, string po)
    {
        // Declared outside the try so that both catch blocks can log the address that was in use.
        string recipient = "";
        try
        {
            // The first three characters of the store id are the lookup key. For example, an id
            // starting with "104" looks up "104". An id shorter than three characters throws, and
            // the catch logs it.
            string formattedStoreId = store.Substring(0, 3);
            // The admin and sr addresses are built from a prefix plus the store id, joined to the
            // domain part of the manager's address.
            string query = @"
                    USE Portal;

                    SELECT
	                    im.mgrEmail as mgrEmail,
	                    'admin' + @storeId + '@' + SUBSTRING(im.mgrEmail, CHARINDEX('@', im.mgrEmail) + 1, LEN(im.mgrEmail)) as adminEmail,
	                    'sr' + @storeId + '@' + SUBSTRING(im.mgrEmail, CHARINDEX('@', im.mgrEmail) + 1, LEN(im.mgrEmail)) as srEmail
                    FROM StoreInfo si
                    JOIN infoManager im ON im.mgrID = si.managerID
                    WHERE storeID = @storeId;
                ";
            string query2 = @"
                    USE warehouse;

                    SELECT
	                    mgrEmail, ccList
                    FROM whsNapaStores
                    WHERE napaStoreId = @storeId;
                ";

            // Unlike GetStockQuery, this reads every zone for the store and PO. Its positional
            // parameters take store, then po, in that order.
            string pl_query = @"
                    SELECT 
                        s.Id,
                        s.SyncId,
                        s.PoNumber,
                        s.StoreId,
                        s.SequenceId,
                        d.Tdg,
                        s.Quantity,
                        s.Linecode,
                        s.PartNumber,
                        s.Zone,
                        d.Description,
                        s.Confirmed AS PackConfirmed
                    FROM StockOrderCheckoffs s
                    LEFT JOIN DailyStockOrders d ON d.PoNumber = s.PoNumber AND d.SequenceId = s.SequenceId
                    WHERE s.StoreId = ? AND s.PoNumber = ?
                    ORDER BY s.SequenceId
                ";

            var packListData = await _dataService.RunLocalQueryAsync<StockOrderCheckoffView>(pl_query, [store, po]);
            DataTable table = packListData.ToDataTable();
            // Internal columns are dropped before export. DataTable.Columns.Remove throws if a
            // name is missing, and the general catch logs that.
            table.Columns.Remove("Id");
            table.Columns.Remove("SyncId");
            table.Columns.Remove("PackConfirmed");

            // Store ids containing "B" are looked up with the first query; every other id uses the
            // second one against the other database.
            var emailData = store.Contains("B")
                ? await SqlDataProvider.GetDataTableFromQueryStringAsync(query, "Portal", new SqlParameter("@storeId", formattedStoreId))
                : await SqlDataProvider.GetDataTableFromQueryStringAsync(query2, "Warehouse", new SqlParameter("@storeId", formattedStoreId));

            // Only the first row is read. If no row comes back, the exception is logged and no
            // email is sent.
            string? mainEmail = emailData.Rows[0].Field<string>("mgrEmail");
            recipient = mainEmail;
            // For the two listed ids, mail goes to a fixed admin address instead of the looked-up
            // manager.
            if (formattedStoreId == "066" || formattedStoreId == "064") recipient = "admin" + formattedStoreId + "@stores.example";

            // CC list
            List<string> ccList = new List<string> { "shipping@company.example" };

            // Admin and sr copies are added only for "B" stores outside the two ids redirected
            // above.
            if (store.Contains("B") && formattedStoreId != "064" && formattedStoreId != "066")
            {
                string? adminEmail = emailData.Rows[0].Field<string>("adminEmail");
                string? srEmail = emailData.Rows[0].Field<string>("srEmail");

                if (formattedStoreId == "077") // exception
                {
                    adminEmail = "admin077@partner.example";
                    srEmail = string.Empty;
                }

                if (!string.IsNullOrEmpty(adminEmail)) ccList.Add(adminEmail);
                if (!string.IsNullOrEmpty(srEmail)) ccList.Add(srEmail);

                // Store ids in this list also copy in one extra fixed address.
                if (new[] { "100", "103", "104", "105", "106", "108", "109", "133", "135", "137" }.Contains(formattedStoreId))
                    ccList.Add("regional.manager@division.example");
            }
            else if (!store.Contains("B"))
            {
                // The stored list is split on commas, and the pieces are added as they are,
                // without trimming.
                string? additional = emailData.Rows[0].Field<string>("ccList");
                if (!string.IsNullOrEmpty(additional))
                {
                    var parts = additional.Split(",").ToList();
                    ccList.AddRange(parts);
                }
            }

            // Generate Excel
            string filePath = Path.Combine(FileSystem.AppDataDirectory, "StockOrderDetails.xlsx");
            ExportToExcel(table, filePath);

            // Email message
            using MailMessage mm = new MailMessage("no_reply@company.example", recipient)
            {
                Subject = "Stock Order Completed Location " + store,
                Body = $"Hello<br/><br/>This email is to inform you that stock order {po} has been completed.<br/>See attached excel sheet for details.<br/><br/>Thank you",
                IsBodyHtml = true
            };

            foreach (var cc in ccList)
                mm.CC.Add(cc);

            // The attachment is given the standard MIME type for an xlsx workbook.
            mm.Attachments.Add(new Attachment(filePath, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"));

            using (var smtp = new SmtpClient("smtp.mailhost.example", 25)
            {
                Credentials = new NetworkCredential("itteam@company.example", "<SMTP_PASSWORD>"),
                EnableSsl = true
            })
            {
                await smtp.SendMailAsync(mm);
            }
        }
        catch (SmtpException smtpEx)
        {
            // SMTP failures are appended to a log file in the device's public Documents folder;
            // this call relies on Android APIs.
            string logPath = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath, "error_log.txt");
            var sb = new StringBuilder();
            sb.AppendLine("=== SMTP ERROR: Stock Orders ===");
            sb.AppendLine(DateTime.Now.ToString());
            sb.AppendLine($"Recipient: {recipient}");
            sb.AppendLine($"Message: {smtpEx.Message}");
            sb.AppendLine();
            await File.AppendAllTextAsync(logPath, sb.ToString() + Environment.NewLine);
        }
        catch (Exception ex)
        {
            // Any other failure, from the lookup, the export or building the message, goes to the
            // same log under its own heading.
            string logPath = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath, "error_log.txt");
            var sb = new StringBuilder();
            sb.AppendLine("=== Email Process Exception ===");
            sb.AppendLine(DateTime.Now.ToString());
            sb.AppendLine($"Recipient: {recipient}");
            sb.AppendLine($"Message: {ex.Message}");
            sb.AppendLine();
            await File.AppendAllTextAsync(logPath, sb.ToString() + Environment.NewLine);
        }
    }

    public void ExportToExcel(DataTable table, string filePath)
    {
        // Disposing the document at the end of the method closes the package and writes it to
        // filePath.
        using var document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook);
        var workbookPart = document.AddWorkbookPart();
        workbookPart.Workbook = new Workbook();

        var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
        var sheetData = new SheetData();
        worksheetPart.Worksheet = new Worksheet(sheetData);

        // The sheet links to its worksheet through the relationship id of the part. Without this
        // entry, the workbook would contain no visible sheet.
        var sheets = document.WorkbookPart.Workbook.AppendChild(new Sheets());
        var sheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet()
        {
            Id = document.WorkbookPart.GetIdOfPart(worksheetPart),
            SheetId = 1,
            Name = "Stock"
        };
        sheets.Append(sheet);

        // The first row holds the column names, and data rows follow in table order.
        Row headerRow = new Row();
        foreach (DataColumn column in table.Columns)
        {
            headerRow.Append(new Cell()
            {
                DataType = CellValues.String,
                CellValue = new CellValue(column.ColumnName)
            });
        }
        sheetData.Append(headerRow);

        foreach (DataRow row in table.Rows)
        {
            Row newRow = new Row();
            foreach (var item in row.ItemArray)
            {
                // Every cell is written as a string, so numbers appear as text in the sheet.
                // DBNull values become empty text.
                newRow.Append(new Cell()
                {
                    DataType = CellValues.String,
                    CellValue = new CellValue(item?.ToString())
                });
            }
            sheetData.Append(newRow);
        }

        workbookPart.Workbook.Save();
    }

    public void ApplyFilter(string gridNum, string filterText)
    {
        // gridNum is the slot index as text; a value that isn't a number does nothing.
        if (int.TryParse(gridNum, out int i))
        {
            OrderGridData[i].Clear();

            var data = OrderData[i];
            // An empty order leaves its grid cleared and stops here.
            if (!data.Any()) { return; }

            // Matches part numbers that contain the text, ignoring case. An empty filter shows
            // every line again.
            var list = string.IsNullOrEmpty(filterText) ? data : data.Where(s => s.PartNumber.Contains(filterText, StringComparison.OrdinalIgnoreCase)).ToList();
            
            // Sorted by confirmed state, then zone in ascending order. This differs from the
            // descending zone order used by BindOrderGrids and HandleTap.
            OrderGridData[i] = new ObservableCollection<StockOrderCheckoffView>(list.OrderBy(s => s.PackConfirmed).ThenBy(s => s.Zone).ToList());
            // Completeness comes from the unfiltered data, so a filter never changes the complete
            // flag.
            OrderComplete[i] = data.All(f => f.PackConfirmed);
            OnPropertyChanged(nameof(OrderGridData));
            OnPropertyChanged(nameof(OrderComplete));
        }
    }

}
