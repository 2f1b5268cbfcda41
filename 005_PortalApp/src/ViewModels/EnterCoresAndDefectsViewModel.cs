/*
 * Drives a page for opening return skids, scanning parts onto them, editing or deleting those
 * items and closing a skid. Skids and items are kept in a local store through IDataService, and
 * after each local write the sync service is asked to push pending changes. Creating a skid and
 * deleting an item also call production stored procedures directly. AllSkids caches the open skids
 * loaded by GetOpenSkids, and SelectedSkid holds the chosen skid's Id as a string, so most
 * commands find the current skid through both and need GetOpenSkids to have run first. Closing a
 * skid flags it and its items, writes them to an .xlsx file and emails that file.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNet.Identity;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using Font = DocumentFormat.OpenXml.Spreadsheet.Font;
using Fonts = DocumentFormat.OpenXml.Spreadsheet.Fonts;
using Fill = DocumentFormat.OpenXml.Spreadsheet.Fill;
using Fills = DocumentFormat.OpenXml.Spreadsheet.Fills;

namespace PortalApp.ViewModels
{
    public partial class EnterCoresAndDefectsViewModel : ObservableObject, IViewModel
    {
        /// <summary>
        /// Local store used for every skid and item read and write on this page.
        /// </summary>
        readonly IDataService _dataService;
        /// <summary>
        /// PushPendingChanges is called on this without awaiting, after each local change.
        /// </summary>
        readonly IDataSyncService _syncService;
        /// <summary>
        /// Raised after an item is added, after the item popup is closed and after the item list
        /// reloads, so the view can respond to the scan being handled.
        /// </summary>
        public event EventHandler TextHandled;

        /// <summary>
        /// Combobox entries for unclosed skids, whose Value is the skid Id; rebuilt by
        /// GetOpenSkids.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<ComboboxItem> openSkids = new();
        /// <summary>
        /// Unclosed skids from the local store. It stays null until GetOpenSkids runs, so the
        /// commands that search it need InitializeAsync to have run first.
        /// </summary>
        List<CoreDefectSkid> AllSkids;
        /// <summary>
        /// Item loaded by EditItem and written back by UpdateItem; null when no edit is in
        /// progress.
        /// </summary>
        CoreDefectItem _editItem;

        //Properties for new skid popup
        [ObservableProperty]
        string selectedSkid;

        [ObservableProperty]
        bool popupIsOpen;

        /// <summary>
        /// Zero means no number was entered, and SubmitNewSkid rejects it.
        /// </summary>
        [ObservableProperty]
        int newSkidNumber;

        [ObservableProperty]
        string selectedLineCode;

        /// <summary>
        /// CoreChecked and DefectChecked are kept mutually exclusive by their change handlers at
        /// the end of the class; the checked one becomes ReturnType "C" or "D".
        /// </summary>
        [ObservableProperty]
        bool coreChecked;

        [ObservableProperty]
        bool defectChecked;

        [ObservableProperty]
        bool sameSizeChecked;

        /// <summary>
        /// Choices offered for the line code of a new skid.
        /// </summary>
        public List<string> LineCodes { get; } = new List<string>
        {
            "283", "BEN", "BTC", "D14", "D33", "DNS", "GBR", "NCV", "POW",  "PPS",   "SLS",  "TDF", "TFC",  "WAI",
        };


        //Properties for skid items section
        [ObservableProperty]
        ObservableCollection<CoreDefectItem> skidItems;

        [ObservableProperty]
        bool itemsVisible;

        //Properties for item popup
        [ObservableProperty]
        string scannedText;

        string User { get; } = Preferences.Get("User", string.Empty);

        [ObservableProperty]
        bool itemPopupOpen;

        [ObservableProperty]
        bool partNumberEnabled;

        [ObservableProperty]
        string scannedPartNumber;

        /// <summary>
        /// Defaults to 1 and is set back to 1 after an update.
        /// </summary>
        [ObservableProperty]
        int itemQuantity = 1;

        [ObservableProperty]
        string bendixLineCode;

        /// <summary>
        /// AddButtonVisible and UpdateButtonVisible switch the item popup between add mode and edit
        /// mode; EditItem enters edit mode and UpdateItem leaves it.
        /// </summary>
        [ObservableProperty]
        bool addButtonVisible = true;

        [ObservableProperty]
        bool updateButtonVisible;
        [ObservableProperty]
        bool contextMenuOpen;

        public EnterCoresAndDefectsViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        /// <summary>
        /// Hides the item list and empties it. Task.Yield makes the rest of the method run
        /// asynchronously, so the caller gets control back before the open skids are loaded.
        /// </summary>
        [RelayCommand]
        public async Task InitializeAsync()
        {
            ItemsVisible = false;
            SkidItems = new ObservableCollection<CoreDefectItem>();
            await Task.Yield();
            await GetOpenSkids(); 
        }

        [RelayCommand]
        async Task OpenNewSkidPopup()
        {
            PopupIsOpen = true;
        }

        [RelayCommand]
        async Task SubmitNewSkid()
        {
            // A skid needs a nonzero number, a line code and at least one type box checked;
            // because && binds tighter than ||, the last test means "neither box checked".
            if (NewSkidNumber == 0 || SelectedLineCode == null || !CoreChecked && !DefectChecked)
                return;
            if(CoreChecked && DefectChecked)
                return;

            string returnType = CoreChecked ? "C" : "D";
            // A duplicate must match on number, line code, type and same-size flag. For example,
            // skid 12 C on BEN may exist twice, once with SameSize false and once with it true.
            var skid = AllSkids.FirstOrDefault(s => s.SkidNumber == NewSkidNumber && s.LineCode == SelectedLineCode && s.ReturnType == returnType && s.SameSize == SameSizeChecked);
            if(skid != null)
                return;

            skid = new CoreDefectSkid
            {
                LineCode = SelectedLineCode,
                ReturnType = returnType,
                SkidNumber = NewSkidNumber,
                DateOpened = DateTime.Now,
                SameSize = SameSizeChecked,

            };

            // The device name, not the signed-in user, is sent as @userId.
            var device = DeviceManager.DeviceName;

            // The skid is sent as a one-row table-valued parameter built with ToDataTable.
            SqlParameter[] parameters =
            [
                new SqlParameter("@skids", new List<CoreDefectSkid>() { skid }.ToDataTable()) { SqlDbType = SqlDbType.Structured, TypeName = "dbo.coreDefectSkid_Tvp" },
                new SqlParameter("@userId", device),
            ];

            // The server insert happens first. The skid is stored locally only if the procedure
            // returns a row, and it takes its Id from the first row.
            var changes = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertCoreDefectSkids", parameters);
            if(changes.Any())
            {
                var change = changes.First();
                skid.Id = change.Id;
                // Marked clean because the server already holds this row.
                skid.IsDirty = false;

                await _dataService.InsertLocalAsync(skid);
                _syncService.PushPendingChanges();
                ClearNewSkidForm();               
                PopupIsOpen = false;
                // Reloading the skid list makes the new skid selectable.
                await GetOpenSkids();
            }
        }

        [RelayCommand]
        async Task CloseNewSkidPopup()
        {
            ClearNewSkidForm();
            PopupIsOpen = false;
        }

        [RelayCommand]
        async Task AddItemToSkid()
        {
            // An empty part number or a zero quantity is ignored.
            if(string.IsNullOrEmpty(ScannedPartNumber) || ItemQuantity == 0)
                return;

            // First throws if no open skid has the selected Id.
            var skid = AllSkids.First(s => s.Id.ToString() == SelectedSkid);
            var items = await _dataService.GetLocalTableAsync<CoreDefectItem>();
            // Repeat scans of the same part on the same skid are merged: scanning part X with
            // quantity 1 and then with quantity 3 leaves one row with quantity 4.
            var exists = items.FirstOrDefault(i => i.SkidId == skid.Id && i.LineCode == skid.LineCode && i.PartNumber == ScannedPartNumber);

            if (exists is not null)
            {
                exists.Quantity += ItemQuantity;
                exists.IsDirty = true;
                await _dataService.UpdateLocalAsync(exists);
            }
            else
            {
                var item = new CoreDefectItem
                {
                    SkidId = skid.Id,
                    LineCode = skid.LineCode,
                    PartNumber = ScannedPartNumber,
                    Store = "030",
                    Quantity = ItemQuantity,
                    BendixLineCode = BendixLineCode,
                    IsDirty = true
                };

                await _dataService.InsertLocalAsync(item);
            }

            // The item list is reloaded from the local store, so the merged or new row shows at
            // once.
            _syncService.PushPendingChanges();
            await GetSkidItems();
            ItemPopupOpen = false;
            TextHandled?.Invoke(this, EventArgs.Empty);
        }

        [RelayCommand]
        async Task CloseItemPopup()
        {
            ItemPopupOpen = false;
            TextHandled?.Invoke(this, EventArgs.Empty);
        }

        [RelayCommand]
        async Task CloseReturnSkid()
        {
            // Nothing is changed unless the user confirms.
            bool yes = await Application.Current.MainPage.DisplayAlert("Close skid confirmation", "Are you sure you want to close this skid?", "Yes", "No");
            if (!yes)
                return;

            var skid = AllSkids.FirstOrDefault(s => s.Id.ToString() == SelectedSkid);
            if(skid == null)
                return;

            // Every item on the skid is loaded here, and all of them go into the emailed sheet.
            var _items = await _dataService.GetLocalTableAsync<CoreDefectItem>(i => i.SkidId == skid.Id);

            // The skid is marked closed and deleted and flagged dirty so the sync service sends
            // it; its items are flagged deleted.
            skid.Closed = true;
            skid.DateClosed = DateTime.Now;
            skid.IsDirty = true;
            skid.IsDeleted = true;

            foreach (var item in _items)
                item.IsDeleted = true;

            await _dataService.UpdateLocalAsync(skid);
            await _dataService.UpdateLocalAsync(_items);

            _syncService.PushPendingChanges();

            // For skid 12, type C, same size, line BEN, the file name is "12CW-BEN"; with SameSize
            // false it would be "12C-BEN".
            string filename = $"{skid.SkidNumber}{skid.ReturnType}{(skid.SameSize ? "W" : "")}-{skid.LineCode}";
            // This runs after the local save, so an email failure throws here without undoing the
            // close and skips the selection reset below.
            await SendCompletionEmail(_items.ToDataTable(), filename);
                
            // Setting SelectedSkid to null also runs OnSelectedSkidChanged, which reloads the skid
            // list.
            SelectedSkid = null;
            await GetOpenSkids();
            await GetSkidItems();

        }

        [RelayCommand]
        async Task UpdateItem()
        {
            // Needs a nonzero quantity and an item chosen through EditItem.
            if(ItemQuantity == 0 || _editItem == null)
                return;

            // Only the quantity and BendixLineCode are written back; the part number shown in the
            // popup is not.
            _editItem.Quantity = ItemQuantity;
            _editItem.BendixLineCode = BendixLineCode;
            _editItem.IsDirty = true;

            await _dataService.UpdateLocalAsync(_editItem);
            _syncService.PushPendingChanges();
            await GetSkidItems();

            // Puts the popup back into add mode and clears the edit state for the next scan.
            AddButtonVisible = true;
            UpdateButtonVisible = false;
            ItemQuantity = 1;
            BendixLineCode = string.Empty;
            _editItem = null;
            ItemPopupOpen = false;
        }

        [RelayCommand]
        async Task EditItem(int id)
        {
            // The popup is switched to edit mode before the item is found, so an unknown id leaves
            // edit mode on with _editItem null, and UpdateItem then returns early.
            AddButtonVisible = false;
            UpdateButtonVisible = true;

            // First throws when SelectedSkid matches no open skid.
            var skid = AllSkids.First(s => s.Id.ToString() == SelectedSkid);
            var _items = await _dataService.GetLocalTableAsync<CoreDefectItem>();
            var item = _items.FirstOrDefault(i => i.Id == id);
            _editItem = item;

            if (item == null)
                return;

            ContextMenuOpen = false;
            ScannedPartNumber = item.PartNumber;
            ItemQuantity = item.Quantity;
            BendixLineCode = item.BendixLineCode;
            ItemPopupOpen = true;
        }

        [RelayCommand]
        async Task DeleteItem(int id)
        {
            // The context menu closes even if the item is then not found.
            ContextMenuOpen= false;

            var skid = AllSkids.First(s => s.Id.ToString() == SelectedSkid);
            var _items = await _dataService.GetLocalTableAsync<CoreDefectItem>();
            var item = _items.FirstOrDefault(i => i.Id == id);
            if (item == null)
                return;

            bool yes = await Application.Current.MainPage.DisplayAlert("Portal App", "Delete this item from this skid?", "Confirm", "Cancel");
            if(yes)
            {
                var deleted = new List<CoreDefectItem> { item };
                var device = DeviceManager.DeviceName;

                SqlParameter[] parameters =
                [
                    new SqlParameter("@items", deleted.ToDataTable()) { SqlDbType = SqlDbType.Structured, TypeName = "dbo.coreDefectItem_Tvp" },
                    new SqlParameter("@userId", device),
                ];

                // The server delete runs first. The local row is then removed outright rather than
                // flagged, so the sync service has no deleted row to send for it.
                await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteCoreDefectItems", parameters);
                await _dataService.RemoveLocalAsync(deleted);
                _syncService.PushPendingChanges();
                await GetSkidItems();
            }

        }

        /// <summary>
        /// Reloads unclosed skids into AllSkids and rebuilds OpenSkids ordered by number and then
        /// by type. Skid 12, type D, not same size, line POW shows as "12D - POW". Closed skids
        /// drop out here because CloseReturnSkid sets Closed.
        /// </summary>
        async Task GetOpenSkids()
        {
            var allSkids = await _dataService.GetLocalTableAsync<CoreDefectSkid>(s => !s.Closed);
            AllSkids = allSkids;
            OpenSkids.Clear();
            OpenSkids = new ObservableCollection<ComboboxItem>(AllSkids.OrderBy(s => s.SkidNumber).ThenBy(s => s.ReturnType).Select(s => new ComboboxItem { DisplayText = $"{s.SkidNumber}{s.ReturnType}{(s.SameSize ? "W" : string.Empty)} - {s.LineCode}", Value = s.Id}).ToList());
        }
        /// <summary>
        /// Writes the table to an .xlsx file in the app data folder, then sends it as an attachment
        /// to one recipient with the group copied.
        /// </summary>
        async Task SendCompletionEmail(DataTable table, string filename)
        {
            string email = "returns.manager@company.example";
            var emailgroup = new List<string>
            {
                "returns.team@company.example"
            };

            // A skid closed with no items has no rows, so the line code is then null.
            string linecode = table.Rows.Count > 0 ? table.Rows[0].Field<string>("LineCode") : null;


            // The file is written completely before it is attached; a later close with the same
            // name overwrites it.
            var path = Path.Combine(FileSystem.AppDataDirectory, $"{filename}.xlsx");
            ExportToExcel(table, path);

            var message = new MailMessage("no_reply@company.example", email)
            {
                Subject = $"Core / Defect Return Closed",
                Body = "Hello<br/><br/>This email is to inform you that a Core / Defect Return skid has been closed, please find the attached spreadsheet with the details.<br/><br/>Thank you",
                IsBodyHtml = true,
            };
            // The finally block disposes the message, and with it the attachment, even when
            // sending fails.
            try
            {
                foreach(var e in emailgroup)
                {
                    message.CC.Add(e);
                }
                message.Attachments.Add(new Attachment(path, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"));
                // The using declaration disposes the SMTP client when the try block ends.
                using var smtpClient = new SmtpClient("mail.company.example") //  Your SMTP Address
                {
                    Port = 25,
                    Credentials = new NetworkCredential("SMTP_USER_PLACEHOLDER", "SMTP_PASSWORD_PLACEHOLDER"),
                    EnableSsl = true,
                };

                await smtpClient.SendMailAsync(message);
            }
            finally
            {
                message?.Dispose();
            }

        }

        /// <summary>
        /// Builds a workbook with one sheet: a header row of column names, then one row per DataRow
        /// with every value written as a string cell. An empty table gives only the header row.
        /// Disposing the document at the end of the using block completes the file.
        /// </summary>
        public void ExportToExcel(DataTable table, string filePath)
        {
            using (var document = SpreadsheetDocument.Create(filePath, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                // Create the WorkbookPart
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();

                // Create the WorksheetPart
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                var sheetData = new SheetData();
                worksheetPart.Worksheet = new Worksheet(sheetData);

                // Create Sheets and add to Workbook
                var sheets = document.WorkbookPart.Workbook.AppendChild<Sheets>(new Sheets());
                // The sheet entry points to the worksheet part by its relationship id.
                var sheet = new Sheet()
                {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = 1,
                    Name = "Orders"
                };
                sheets.Append(sheet);

                // Add header row
                var headerRow = new Row();
                foreach (DataColumn column in table.Columns)
                {
                    headerRow.Append(new Cell()
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(column.ColumnName)
                    });
                }
                sheetData.Append(headerRow);

                // Add data rows
                foreach (DataRow row in table.Rows)
                {
                    var dataRow = new Row();
                    foreach (var cellValue in row.ItemArray)
                    {
                        dataRow.Append(new Cell()
                        {
                            DataType = CellValues.String,
                            CellValue = new CellValue(cellValue?.ToString())
                        });
                    }
                    sheetData.Append(dataRow);
                }

                // Save the workbook
                workbookPart.Workbook.Save();
            }
        }

        /// <summary>
        /// Needs a selected skid and scanned text. The scan is first looked up as a UPC and then as
        /// a part number, both limited to the selected skid's line code, and a UPC match wins. A
        /// match fills ScannedPartNumber and locks the field; with no match the field is cleared
        /// and unlocked for typing. Either way the item popup opens. Being async void, this
        /// method's exceptions are not returned to its caller.
        /// </summary>
        public async void HandleScannedText()
        {
            if (string.IsNullOrEmpty(SelectedSkid))
                return;
            if(string.IsNullOrEmpty(ScannedText))
                return;

            var lineCode = AllSkids.First(s => s.Id.ToString() == SelectedSkid).LineCode;
            string upc = ScannedText;
            string query =
            """
                USE ZData;
                SELECT [IV-LINE] AS linecode, [IV-PART] AS part
                FROM IVFILE 
                WHERE [IV-UPC-CODE] = @upc AND [IV-LINE] = @lineCode
            """;

            string partQuery =
            """
                USE ZData;
                SELECT [IV-LINE] AS linecode, [IV-PART] AS part
                FROM IVFILE 
                WHERE [IV-PART] = @upc AND [IV-LINE] = @lineCode
            """;


            // Both queries always run, one after the other, even when the first one finds a row.
            var dt = await SqlDataProvider.GetDataTableFromQueryStringAsync(query, "Payroll", [new SqlParameter("@upc", upc), new SqlParameter("@lineCode", lineCode ?? string.Empty)]);
            var dt2 = await SqlDataProvider.GetDataTableFromQueryStringAsync(partQuery, "Payroll", [new SqlParameter("@upc", upc), new SqlParameter("@lineCode", lineCode ?? string.Empty)]);

            if (dt.Rows.Count == 0 && dt2.Rows.Count == 0)
            {
                ScannedPartNumber = string.Empty;
                PartNumberEnabled = true;
            }
            else if(dt.Rows.Count > 0)
            {
                // Column index 1 is the part column selected in the query.
                ScannedPartNumber = dt.Rows[0].ItemArray[1].ToString();
                PartNumberEnabled = false;
            }
            else if(dt2.Rows.Count > 0)
            {
                ScannedPartNumber = dt2.Rows[0].ItemArray[1].ToString();
                PartNumberEnabled = false;
            }

            // Cleared so the next scan starts from empty text.
            ScannedText = null;
            ItemPopupOpen = true;
        }

        public void OpenContextMenu()
        {
            ContextMenuOpen = true;
        }

        /// <summary>
        /// With no selection it only hides the list. Otherwise it loads the selected skid's items
        /// that are not flagged deleted, comparing SkidId as a string with SelectedSkid.
        /// </summary>
        async Task GetSkidItems()
        {
            if (SelectedSkid == null)
            {
                ItemsVisible = false;
                return;
            }
            var items = await _dataService.GetLocalTableAsync<CoreDefectItem>(i => i.SkidId.ToString() == SelectedSkid && !i.IsDeleted);

            SkidItems = new ObservableCollection<CoreDefectItem>(items);
            ItemsVisible = true;
            TextHandled?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the new-skid form to its empty state, the same state SubmitNewSkid rejects.
        /// </summary>
        void ClearNewSkidForm()
        {
            NewSkidNumber = 0;
            SelectedLineCode = null;
            CoreChecked = false;
            DefectChecked = false;
            SameSizeChecked = false;
        }

        /// <summary>
        /// An empty value or "0" means no real skid, so the skid list is reloaded; any other value
        /// loads that skid's items.
        /// </summary>
        async partial void OnSelectedSkidChanged(string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(newValue) || newValue == "0")
            {
                await GetOpenSkids();
                return;                
            }

            await GetSkidItems();
        }

        /// <summary>
        /// Checking Core clears Defect; clearing Core leaves Defect alone.
        /// </summary>
        async partial void OnCoreCheckedChanged(bool oldValue, bool newValue)
        {
            if(newValue)
                DefectChecked = !newValue;
        }

        /// <summary>
        /// Same rule the other way: checking Defect clears Core.
        /// </summary>
        async partial void OnDefectCheckedChanged(bool oldValue, bool newValue)
        {
            if (newValue)
                CoreChecked = !newValue;
        }
    }
}
