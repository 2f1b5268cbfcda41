/*
 * Runs the outgoing-shipments screen, where the user picks a run, a driver and a loader. Once all
 * three are set, it loads that run's shipping records from local storage into one grid, or, for
 * run "2", into three tabbed grids for sub-runs 2A, 2B and 2C. New records go to the server
 * through a stored procedure and are cached locally once the server returns their id. Edits are
 * saved locally and pushed by the sync service, and deletes go to both places. The email and print
 * commands draw the run's records into a paged PDF through MakeShippingDocument and its helpers.
 * InitializeAsync resets the state and fills the selectors before the other commands are used.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.AspNet.Identity;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Extensions;
using PortalApp.Models;
using PortalApp.Services;
using SkiaSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;

namespace PortalApp.ViewModels;

public partial class OutgoingShipmentsViewModel : ObservableObject, IViewModel
{
    /// <summary>
    /// Local record store: runs, drivers, run-store links and shipping records are all read through
    /// GetLocalTableAsync, and shipping records are cached, updated and removed through it.
    /// </summary>
    private readonly IDataService _dataService;
    /// <summary>
    /// Used only by UpdateItem, which pushes the locally marked change to the server after saving
    /// it.
    /// </summary>
    private readonly IDataSyncService _syncService;
    /// <summary>
    /// PDF page size in points for every page the documents begin. With a padding of 30 on each
    /// side, the table is 535 wide, and 297 is used as the horizontal centre of the page title.
    /// </summary>
    private const int PageHeight = 842;
    private const int PageWidth = 595;

    /// <summary>
    /// The page canvas that MakeShippingDocument last drew on, which is a later page after a break.
    /// </summary>
    private SKCanvas? _currentPageCanvas;

    /// <summary>
    /// Current user id from app preferences, read fresh on every access. It is empty when nothing
    /// is stored, which makes AddItemAsync return without saving. BindSelectorData compares it with
    /// each loader value to preselect the loader.
    /// </summary>
    private string User => Preferences.Get("User", string.Empty);

    //Date Labels
    public string Today { get; } = DateTime.Today.ToString("MMM dd yyyy");

    //Selectbox Values
    [ObservableProperty]
    private ObservableCollection<ComboboxItem> runsList;
    /// <summary>
    /// Holds a run id, compared everywhere through ToString(). The value "2" is the run that is
    /// split into sub-runs 2A, 2B and 2C across the three tabs.
    /// </summary>
    [ObservableProperty]
    private object selectedRun;

    [ObservableProperty]
    private string doorText = "Door";

    [ObservableProperty]
    private ObservableCollection<ComboboxItem> driversList;
    [ObservableProperty]
    private object selectedDriver;
    [ObservableProperty]
    private ObservableCollection<ComboboxItem> loadersList;
    [ObservableProperty]
    private object selectedLoader;

    // Grid Content
    [ObservableProperty]
    private ObservableCollection<ShippingRecord> shippingRecords;
    [ObservableProperty]
    private ObservableCollection<ShippingRecord> mississaugaRecords;
    [ObservableProperty]
    private ObservableCollection<ShippingRecord> mississaugaSpecialRecords;
    [ObservableProperty]
    private ObservableCollection<ShippingRecord> bellvilleRecords;

    //Control State
    [ObservableProperty]
    private bool tabsVisible;

    /// <summary>
    /// Tab number 1 to 3, read when run "2" is selected to choose the sub-run ("2A", "2B" or "2C")
    /// for adding, editing and showing records.
    /// </summary>
    [ObservableProperty]
    private int activeTab = 1;

    [ObservableProperty]
    private bool emailButtonEnabled;
    [ObservableProperty]
    private bool printButtonEnabled;
    [ObservableProperty]
    private bool addButtonVisible;

    [ObservableProperty]
    private bool mainGridVisible;

    [ObservableProperty]
    private bool mississaugaVisible;
    [ObservableProperty]
    private bool mississaugaSpecialsVisible;
    [ObservableProperty]
    private bool bellvilleVisible;

    [ObservableProperty]
    private bool tab1Enabled;
    /// <summary>
    /// Tab 1 starts disabled and tabs 2 and 3 enabled, which matches ActiveTab starting at 1.
    /// GoToTabAsync disables only the active tab's button.
    /// </summary>
    [ObservableProperty]
    private bool tab2Enabled = true;
    [ObservableProperty]
    private bool tab3Enabled = true;

    // Add Items Modal
    [ObservableProperty]
    private bool popupOpened;

    [ObservableProperty]
    private ObservableCollection<ComboboxItem> storesList;
    [ObservableProperty]
    private string selectedStore;
    [ObservableProperty]
    private string invoiceNumber;
    [ObservableProperty]
    private int numBuckhorns = 0;
    [ObservableProperty]
    private int numTotes = 0;
    [ObservableProperty]
    private int numSkids = 0;
    [ObservableProperty]
    private int numPipes = 0;
    [ObservableProperty]
    private int numTireSkids = 0;
    [ObservableProperty]
    private int numTires = 0;
    [ObservableProperty]
    private int shipWeight = 0;

    //Long Press
    [ObservableProperty]
    private bool contextMenuOpen;
    [ObservableProperty]
    private bool editPopupOpen;

    /// <summary>
    /// Record chosen by a long press through OpenContextMenu. DeleteItem, OpenEditPopup and
    /// UpdateItem act on it, and they return without effect while it is null.
    /// </summary>
    private ShippingRecord? SelectedRecord { get; set; }

    // CONSTRUCTOR
    public OutgoingShipmentsViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    /// <summary>
    /// Resets every selection, grid and button state, then loads the run, driver and loader lists.
    /// ClearAllForms sets SelectedRun to null, so its change listener neither looks up a run nor
    /// binds any grid.
    /// </summary>
    [RelayCommand]
    public async Task InitializeAsync()
    {
        ClearAllForms();
        await BindSelectorData();
        // Yields once after the selectors are filled, so the rest of the command runs as a
        // continuation rather than on the current call.
        await Task.Yield();
        return;
    }

    /// <summary>
    /// The tab number comes from the view as a string. Text that does not parse leaves every tab
    /// setting as it was. Only one sub-run grid is shown at a time, and only the buttons of the
    /// inactive tabs stay enabled.
    /// </summary>
    [RelayCommand]
    private async Task GoToTabAsync(string tab)
    {
        if (int.TryParse(tab, out var selectedTab))
        {
            ActiveTab = selectedTab;

            MississaugaVisible = selectedTab == 1;
            MississaugaSpecialsVisible = selectedTab == 2;
            BellvilleVisible = selectedTab == 3;

            Tab1Enabled = ActiveTab != 1;
            Tab2Enabled = ActiveTab != 2;
            Tab3Enabled = ActiveTab != 3;
        }
    }

    #region GRID BUTTONS

    /// <summary>
    /// Fills the store picker for the add-item popup and then opens it. Stores come from the
    /// run-store links of the selected run, or of the sub-run for the active tab when run "2" is
    /// selected.
    /// </summary>
    [RelayCommand]
    private async Task OpenPopup()
    {
        if (SelectedRun.ToString() == "2")
        {
            // Tab 1 maps to "2A", tab 2 to "2B" and any other tab to "2C". AddItemAsync and
            // OpenEditPopup use the same mapping.
            string run = ActiveTab == 1 ? "2A" : ActiveTab == 2 ? "2B" : "2C";
            var runStores = await _dataService.GetLocalTableAsync<ShippingRunStore>((rs) => rs.WhsShipRunId.ToString() == run);
            StoresList = new ObservableCollection<ComboboxItem>(
                runStores
                .Select(s => new ComboboxItem { DisplayText = s.WhsShipStoreId, Value = s.WhsShipStoreId })
                .ToList()
                .OrderBy(s => s.DisplayText)
            );
        }
        else
        {
            // For other runs the stores keep the order the data service returns. Only the run "2"
            // branch sorts them by store id.
            var runStores = await _dataService.GetLocalTableAsync<ShippingRunStore>((rs) => rs.WhsShipRunId.ToString() == SelectedRun.ToString());
            StoresList = new ObservableCollection<ComboboxItem>(
                runStores
                .Select(s => new ComboboxItem { DisplayText = s.WhsShipStoreId, Value = s.WhsShipStoreId })
                .ToList()
            );
        }

        PopupOpened = true;
    }

    [RelayCommand]
    private void ClosePopup()
    {
        ClearAddNewForm();
        PopupOpened = false;
        EditPopupOpen = false;
    }

    /// <summary>
    /// Validates the form, builds one new record, sends it to the server, and caches it locally
    /// only when the server answers for it. A missing run, driver, user, store or invoice number
    /// makes it return silently. Zero quantities or zero weight show an alert instead.
    /// </summary>
    [RelayCommand]
    private async Task AddItemAsync()
    {
        if (SelectedRun == null) { return; }
        if (SelectedDriver == null) { return; }
        if (string.IsNullOrEmpty(User)) { return; }
        if (string.IsNullOrEmpty(SelectedStore)) { return; }
        if (string.IsNullOrEmpty(InvoiceNumber)) { return; }

        // At least one of the six count fields must be non-zero. For example, 0 buckhorns and 2
        // totes passes this check.
        if (NumBuckhorns == 0 && NumTotes == 0 && NumSkids == 0 && NumPipes == 0 && NumTireSkids == 0 && NumTires == 0)
        {
            await Application.Current.Windows[0].Page.DisplayAlert("Missing Information", "Please enter a container qty.", "Okay");
            return;
        }

        if (ShipWeight == 0)
        {
            await Application.Current.Windows[0].Page.DisplayAlert("Missing Information", "Please enter a container weight.", "Okay");
            return;
        }

        // For run "2" the record is saved under the sub-run of the active tab, so on tab 2 it gets
        // WhsShipRunId "2B".
        string selectedRun = SelectedRun.ToString();
        if (selectedRun == "2")
        {
            selectedRun = ActiveTab == 1 ? "2A" : ActiveTab == 2 ? "2B" : "2C";
        }

        // The record is marked dirty until the server confirms it. Date and time are taken from
        // the device clock at the moment of saving.
        var rec = new ShippingRecord
        {
            WhsShipRunId = selectedRun,
            WhsShipDriver = SelectedDriver.ToString(),
            WhsShipLoader = SelectedLoader.ToString(),
            WhsShipDate = DateTime.Today,
            WhsShipStore = SelectedStore,
            WhsShipNumBuckhorn = NumBuckhorns,
            WhsShipNumTote = NumTotes,
            WhsShipNumSkid = NumSkids,
            WhsShipNumPipe = NumPipes,
            WhsShipNumTire = NumTireSkids,
            WhsShipTireQty = NumTires,
            WhsShipInvoiceNum = InvoiceNumber,
            WhsShipWeight = ShipWeight,
            WhsShipTime = DateTime.Now.TimeOfDay,
            IsDirty = true
        };

        // The device name is sent as the procedure's user id, so the server sees which device
        // wrote the row rather than which person.
        string deviceId = DeviceManager.DeviceName;

        // Call the SP to insert the shipping record
        SqlParameter[] parameters =
        {
            new("@records", new List<ShippingRecord> { rec }.ToDataTable()) { SqlDbType = SqlDbType.Structured, TypeName = "dbo.shippingRecord_Tvp" },
            new("@userId", deviceId)
        };

        // The record goes as a one-row table-valued parameter of type dbo.shippingRecord_Tvp. The
        // procedure returns sync rows that pair each SyncId with the id the server assigned.
        var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertShippingRecord", parameters);
        if (result.Any())
        {
            // The server's answer is matched by SyncId. Only on a match does the record get its
            // server id, lose its dirty mark and get stored locally. With no match, nothing is
            // cached, and the refreshed grid will not show the record.
            var item = result.FirstOrDefault(r => r.SyncId == rec.SyncId.ToString());
            if (item != null)
            {
                rec.WhsShipId = item.Id;
                rec.IsDirty = false;
                await _dataService.InsertLocalAsync(rec);
            }
        }

        // The form is cleared and the popup closed before the grid is rebuilt from local storage,
        // so the new row appears once it has been cached.
        ClearAddNewForm();
        await BindShippingData();
    }

    /// <summary>
    /// Builds the shipping PDF for the selected run and emails it. It goes to the driver's address,
    /// or to a shared shipping address when the driver has none, and that shared address is copied
    /// in when the driver has one. SMTP errors and any other errors are each appended to a log file
    /// in the public Documents folder and shown in an alert.
    /// </summary>
    [RelayCommand]
    private async Task SendShippingEmail()
    {
        string driverCode = SelectedDriver.ToString();
        var dl = await _dataService.GetLocalTableAsync<ShippingDriver>(null);
        var driver = dl.FirstOrDefault(s => s.DriverCode == driverCode);

        // A driver email made only of spaces counts as missing, because it is trimmed before the
        // empty check.
        string? recipient = string.IsNullOrEmpty(driver.DriverEmail?.Trim()) ? "shipping@northwind.example" : driver.DriverEmail;

        try
        {
            // Generate Shipping Confirmation PDF
            var filePath = Path.Combine(FileSystem.CacheDirectory, "ShippingConfirmation.pdf");
            // The cache file is recreated on each run, and both the print and email commands use
            // the same name. The using blocks close the stream before the file is attached below,
            // so the attachment reads a finished PDF.
            using (FileStream fileStream = new(filePath, FileMode.Create, FileAccess.Write))
            using (SKDocument document = SKDocument.CreatePdf(fileStream))
            {
                SKFont subtitleFont = new SKFont(SKTypeface.Default, 18)
                {
                    Embolden = true
                };
                SKPaint subtitlePaint = new SKPaint
                {
                    Color = SKColors.Black,
                    IsAntialias = true
                };

                // Page one is begun here. MakeShippingDocument may end it and begin later pages,
                // and the page that is open at the end is closed by EndPage below.
                SKCanvas pageCanvas = document.BeginPage(PageWidth, PageHeight);

                // The percentages add up to 100 and are scaled to the 535-point table width. The
                // 10% loader column is 53.5 wide, each 7% column is 37.45, and the 34% invoice
                // column is 181.9.
                float[] columnPercents = { 10, 7, 7, 7, 7, 7, 7, 7, 34, 7 };
                string[] headers = { "Loader", "Store #", "# of Buck horns", "# of Totes", "# of Skids", "# of Pipes", "# of Tire Skids", "Tire Qty.", "Tire Stock Order / Invoice #", "Weight (kg)" };


                pageCanvas.DrawText("Northwind Distribution Shipping Documents - " + DateTime.Today.ToString("MMMM d yyyy"), 297, 30, SKTextAlign.Center, subtitleFont, subtitlePaint);

                // For run "2" the document gets one section per sub-run. It draws runs whose id
                // starts with "2" and that are hidden from the run selector, ordered by id text,
                // so 2A, 2B and 2C appear in that order.
                if (SelectedRun.ToString() == "2")
                {
                    var runs = await _dataService.GetLocalTableAsync<ShippingRun>((runs) => runs.RunId.StartsWith("2") && !runs.RunVisible);

                    runs = runs.OrderBy(r => r.RunId).ToList();
                    int startY = 70;
                    foreach (var run in runs)
                    {
                        var records = await _dataService.GetLocalTableAsync<ShippingRecord>((recs) => recs.WhsShipRunId == run.RunId);
                        // Each section starts where the previous one ended. The returned Y is the
                        // bottom of that section's summary row on whatever page it finished.
                        startY = MakeShippingDocument(pageCanvas, run.RunName ?? "", startY, records, headers.ToList(), columnPercents.ToList(), document);
                        // MakeShippingDocument may have moved to a new page, and
                        // _currentPageCanvas holds that page, so the next section draws on it and
                        // not on the finished first page.
                        pageCanvas = _currentPageCanvas ?? pageCanvas;
                        // Leaves a 50-point gap between sections. When the next title no longer
                        // fits, EnsureSpace inside MakeShippingDocument starts a new page.
                        startY += 50;
                    }
                }
                else
                {
                    var runs = await _dataService.GetLocalTableAsync<ShippingRun>(null);
                    // First throws when no stored run has the selected id.
                    var run = runs.First(r => r.RunId == SelectedRun.ToString());
                    var records = await _dataService.GetLocalTableAsync<ShippingRecord>((recs) => recs.WhsShipRunId == run.RunId);
                    List<String>? sortOrder = null;

                    // Sort orders -- Final decision was to make each run the same for every day
                    if (run.RunName == "Day & Ross Northern")
                    {
                        // For these named runs the records are drawn in a fixed store order, with
                        // a blank separator row between stores. A run without a matching name gets
                        // a null order: records keep their stored order and no separators are
                        // drawn.
                        sortOrder = new List<string> { "092", "060", "080", "073", "211", "201", "208", "210" };
                    }
                    if (run.RunName == "401 Corridor")
                    {
                        sortOrder = new List<string> { "076", "018", "020", "014", "016", "094" };
                    }
                    if (run.RunName == "Valley")
                    {
                        sortOrder = new List<string> { "040", "039", "047", "083", "038", "044", "043" };
                    }
                    if (run.RunName == "Outaouais")
                    {
                        sortOrder = new List<string> { "031", "011", "024", "063", "046", "041", "036" };
                    }
                    if (run.RunName == "Ottawa")
                    {
                        sortOrder = new List<string> { "052", "126", "017", "098", "077", "032", "028", "042" };
                    }
                    if (run.RunName == "Lanark Group")
                    {
                        sortOrder = new List<string> { "005", "013", "012", "034", "035", "049", "074" };
                    }
                    // A single-run document starts its section at Y 70, just below the page title
                    // drawn at Y 30. The section title shows the run name followed by " - r" and
                    // the run id.
                    MakeShippingDocument(pageCanvas, run.RunName + " - r" + run.RunId, 70, records, headers.ToList(), columnPercents.ToList(), document, sortOrder: sortOrder);
                }

                // Closes whichever page is open last, which may be a later page after a break, and
                // then finishes the PDF.
                document.EndPage();
                document.Close();
            }

            // Build the email
            using MailMessage message = new MailMessage("no_reply@northwind.example", recipient);
            message.Subject = "Shipping Confirmation";
            message.Body = "Please find your shipping confirmation attached.";
            message.IsBodyHtml = true;
            // The attachment reads the PDF written to the cache path above.
            message.Attachments.Add(new Attachment(filePath, "application/pdf"));

            // The shared shipping address is copied in only when the driver has an address of
            // their own. Otherwise it is already the recipient.
            if (!string.IsNullOrEmpty(driver.DriverEmail))
            {
                message.CC.Add("shipping@northwind.example");
            }

            using SmtpClient client = new SmtpClient("mail.northwind.example", 25);
            client.Credentials = new NetworkCredential("<SMTP_USERNAME>", "<SMTP_PASSWORD>");
            // The message is sent over SMTP on port 25 with SSL turned on.
            client.EnableSsl = true;
            await client.SendMailAsync(message);
        }
        catch (SmtpException smtpEx)
        {
            // SMTP failures are appended to a text log in the public Documents folder and are
            // also shown to the user.
            string fileName = "error_log.txt";
            // The Java file object is used only to build the path of error_log.txt in the shared
            // Documents folder. Each failure is appended to that file.
            var pdfFile = new Java.IO.File(
             Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments),
                fileName
            );

            var log = new StringBuilder();
            log.AppendLine("=== SMTP ERROR: Outgoing Shipments ===");
            log.AppendLine(DateTime.Now.ToString());
            log.AppendLine($"Recipient: {recipient}");
            log.AppendLine($"Message: {smtpEx.Message}");
            log.AppendLine();

            // The log entry has a header line, a timestamp, the recipient and the SMTP error
            // message, and each entry ends with a blank line.
            await File.AppendAllTextAsync(pdfFile.AbsolutePath, log.ToString() + Environment.NewLine);
            await MainThread.InvokeOnMainThreadAsync(() =>
                Application.Current.MainPage.DisplayAlert("Error", smtpEx.Message, "OK"));
        }
        catch (Exception ex)
        {
            string fileName = "error_log.txt";
            var pdfFile = new Java.IO.File(
             Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments),
                fileName
            );
            string errorMessage = $"Outgoing Shipments Email Error: {ex.Message}";
            await File.AppendAllTextAsync(pdfFile.AbsolutePath, errorMessage + Environment.NewLine);
            await MainThread.InvokeOnMainThreadAsync(() =>
                Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK"));
        }
    }

    /// <summary>
    /// Draws the same PDF as SendShippingEmail and then copies it into the public Downloads folder,
    /// asking for storage-write permission first when needed. Any failure, including the copy, ends
    /// in an error alert.
    /// </summary>
    [RelayCommand]
    private async Task PrintShippingDocument()
    {
        try
        {
            // Generate Shipping Confirmation PDF
            var filePath = Path.Combine(FileSystem.CacheDirectory, "ShippingConfirmation.pdf");
            using (FileStream fileStream = new(filePath, FileMode.Create, FileAccess.Write))
            using (SKDocument document = SKDocument.CreatePdf(fileStream))
            {
                SKFont subtitleFont = new SKFont(SKTypeface.Default, 18)
                {
                    Embolden = true
                };
                SKPaint subtitlePaint = new SKPaint
                {
                    Color = SKColors.Black,
                    IsAntialias = true
                };

                SKCanvas pageCanvas = document.BeginPage(PageWidth, PageHeight);

                float[] columnPercents = { 10, 7, 7, 7, 7, 7, 7, 7, 34, 7 };
                string[] headers = { "Loader", "Store #", "# of Buck horns", "# of Totes", "# of Skids", "# of Pipes", "# of Tire Skids", "Tire Qty.", "Tire Stock Order / Invoice #", "Weight (kg)" };


                pageCanvas.DrawText("Northwind Distribution Shipping Documents - " + DateTime.Today.ToString("MMMM d yyyy"), 297, 30, SKTextAlign.Center, subtitleFont, subtitlePaint);

                if (SelectedRun.ToString() == "2")
                {
                    var runs = await _dataService.GetLocalTableAsync<ShippingRun>((runs) => runs.RunId.StartsWith("2") && !runs.RunVisible);

                    runs = runs.OrderBy(r => r.RunId).ToList();
                    int startY = 70;
                    foreach (var run in runs)
                    {
                        var records = await _dataService.GetLocalTableAsync<ShippingRecord>((recs) => recs.WhsShipRunId == run.RunId);
                        startY = MakeShippingDocument(pageCanvas, run.RunName ?? "", startY, records, headers.ToList(), columnPercents.ToList(), document);
                        pageCanvas = _currentPageCanvas ?? pageCanvas;
                        startY += 50;
                    }
                }
                else
                {
                    var runs = await _dataService.GetLocalTableAsync<ShippingRun>(null);
                    var run = runs.First(r => r.RunId == SelectedRun.ToString());
                    var records = await _dataService.GetLocalTableAsync<ShippingRecord>((recs) => recs.WhsShipRunId == run.RunId);
                    // Chooses the store order for the named runs and gives null for any other
                    // name. It yields the same lists as the if-chain in SendShippingEmail for
                    // those five names.
                    List<String>? sortOrder = run.RunName switch
                    {
                        "Day & Ross Northern" => new List<string> { "092", "060", "080", "073", "211", "201", "208", "210" },
                        "401 Corridor" => new List<string> { "076", "018", "020", "014", "016", "094" },
                        "Valley" => new List<string> { "040", "039", "047", "083", "038", "044", "043" },
                        "Outaouais" => new List<string> { "031", "011", "024", "063", "046", "041", "036" },
                        "Ottawa" => new List<string> { "052", "126", "017", "098", "077", "032", "028", "042" },
                        _ => null
                    };
                    // The title and the first Y value match the email version, so a single run's
                    // printed and emailed documents come out the same when the same store order
                    // applies.
                    MakeShippingDocument(pageCanvas, run.RunName + " - r" + run.RunId, 70, records, headers.ToList(), columnPercents.ToList(), document, sortOrder: sortOrder);
                }

                document.EndPage();
                document.Close();
            }

            // Android permissions
            if (await Permissions.CheckStatusAsync<Permissions.StorageWrite>() != PermissionStatus.Granted)
            {
                // The user is asked only after the check fails. A second refusal stops the command
                // before anything is copied, leaving the PDF only in the cache folder.
                if (await Permissions.RequestAsync<Permissions.StorageWrite>() != PermissionStatus.Granted)
                {
                    await MainThread.InvokeOnMainThreadAsync(() =>
                        Application.Current.MainPage.DisplayAlert("Permission Denied", "Cannot save file without storage permission.", "OK"));
                    return;
                }
            }

            // Save the file to public Downloads folder
            string downloadsPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads)!.AbsolutePath;
            // The copy below passes overwrite as true, so each print replaces the earlier
            // ShippingConfirmation.pdf in Downloads.
            string destPath = Path.Combine(downloadsPath, "ShippingConfirmation.pdf");

            // Copy the file to Downloads
            File.Copy(filePath, destPath, true);

            // Notify user
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                Application.Current.MainPage.DisplayAlert("Saved", $"File saved to Downloads:\n{destPath}", "OK");
            });
        }
        catch (Exception ex)
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            });
        }
    }

    [RelayCommand]
    private async Task ClearButton()
    {
        ClearAllForms();
    }

    #endregion

    #region CONTEXT BUTTONS

    /// <summary>
    /// Deletes the long-pressed record after the user confirms. The context menu closes before the
    /// question appears, and choosing Cancel leaves the record in place.
    /// </summary>
    [RelayCommand]
    private async Task DeleteItem()
    {
        if (SelectedRecord == null) { return; }
        ContextMenuOpen = false;

        bool answer = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Deletion", 
            $"Are you sure you want to delete this item: {SelectedRecord.WhsShipStore}:{SelectedRecord.WhsShipInvoiceNum}", "Okay", "Cancel");
        
        if (answer)
        {
            string deviceId = DeviceManager.DeviceName;

            // Call the SP to delete the shipping record
            SqlParameter[] parameters =
            {
                new("@records", new List<ShippingRecord> { SelectedRecord }.ToDataTable()) { SqlDbType = SqlDbType.Structured, TypeName = "dbo.shippingRecord_Tvp" },
                new("@userId", deviceId)
            };

            // The procedure takes the same one-row table type as the insert. Its returned rows are
            // not read, so the local copy is removed whatever the server answers.
            await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteShippingRecord", parameters);

            // Immediately delete record from local storage
            await _dataService.RemoveLocalAsync(SelectedRecord);
            // The grid is rebuilt from local storage, so the removed row disappears at once.
            await BindShippingData();
        }
    }

    /// <summary>
    /// Remembers which record was long-pressed and opens its context menu. Delete and edit act on
    /// this remembered record.
    /// </summary>
    [RelayCommand]
    private async Task OpenContextMenu(ShippingRecord rec)
    {
        SelectedRecord = rec;
        ContextMenuOpen = true;
    }

    /// <summary>
    /// Fills the store picker the same way as OpenPopup and copies the selected record's values
    /// into the shared form fields. The same fields serve the add and edit popups, so ClosePopup
    /// clears both.
    /// </summary>
    [RelayCommand]
    private async Task OpenEditPopup()
    {
        if (SelectedRecord == null) { return; }
        ContextMenuOpen = false;
        if (SelectedRun.ToString() == "2")
        {
            string run = ActiveTab == 1 ? "2A" : ActiveTab == 2 ? "2B" : "2C";
            var runStores = await _dataService.GetLocalTableAsync<ShippingRunStore>((rs) => rs.WhsShipRunId.ToString() == run);
            StoresList = new ObservableCollection<ComboboxItem>(
                runStores
                .Select(s => new ComboboxItem { DisplayText = s.WhsShipStoreId, Value = s.WhsShipStoreId })
                .ToList()
                .OrderBy(s => s.DisplayText)
            );
        }
        else
        {
            var runStores = await _dataService.GetLocalTableAsync<ShippingRunStore>((rs) => rs.WhsShipRunId.ToString() == SelectedRun.ToString());
            StoresList = new ObservableCollection<ComboboxItem>(
                runStores
                .Select(s => new ComboboxItem { DisplayText = s.WhsShipStoreId, Value = s.WhsShipStoreId })
                .ToList()
            );
        }

        // The store is taken as is from the record. It may be missing from the rebuilt store list
        // if the run's stores have changed since it was saved.
        SelectedStore = SelectedRecord.WhsShipStore;
        InvoiceNumber = SelectedRecord.WhsShipInvoiceNum;
        NumBuckhorns = SelectedRecord.WhsShipNumBuckhorn;
        NumTotes = SelectedRecord.WhsShipNumTote;
        NumSkids = SelectedRecord.WhsShipNumSkid;
        NumPipes = SelectedRecord.WhsShipNumPipe;
        NumTireSkids = SelectedRecord.WhsShipNumTire;
        NumTires = SelectedRecord.WhsShipTireQty;
        ShipWeight = SelectedRecord.WhsShipWeight;

        EditPopupOpen = true;
    }

    /// <summary>
    /// Writes the form fields back into the selected record object itself, marks it dirty, saves it
    /// locally and asks the sync service to push pending changes. Unlike add and delete, this path
    /// makes no direct stored-procedure call.
    /// </summary>
    [RelayCommand]
    private async Task UpdateItem()
    {
        if (SelectedRecord == null) { return; }

        SelectedRecord.WhsShipStore = SelectedStore;
        SelectedRecord.WhsShipNumBuckhorn = NumBuckhorns;
        SelectedRecord.WhsShipNumTote = NumTotes;
        SelectedRecord.WhsShipNumSkid = NumSkids;
        SelectedRecord.WhsShipNumPipe = NumPipes;
        SelectedRecord.WhsShipNumTire = NumTireSkids;
        SelectedRecord.WhsShipTireQty = NumTires;
        SelectedRecord.WhsShipInvoiceNum = InvoiceNumber;
        SelectedRecord.WhsShipWeight = ShipWeight;
        SelectedRecord.IsDirty = true;

        // The record is saved with its dirty mark, so the sync push below can find it as a pending
        // change.
        await _dataService.UpdateLocalAsync(SelectedRecord, true);
        _syncService.PushPendingChanges(string.Empty);

        await BindShippingData();

        EditPopupOpen = false;
    }

    #endregion

    #region HELPERS

    /// <summary>
    /// Draws one run's table: title bar, header row, one row per record, and a totals row. Rows
    /// flow onto new pages when needed, and it returns the Y just below the totals. Passing a store
    /// order sorts the caller's list in place and adds a blank row wherever the store changes.
    /// _currentPageCanvas is set to the page drawing finished on, so callers can keep drawing
    /// there.
    /// </summary>
    private int MakeShippingDocument(SKCanvas canvas, string title, int startY, List<ShippingRecord> records, List<string> headers, List<float> columnPercents, SKDocument document, bool hasTdg = true, List<string> sortOrder = null)
    {
        if (sortOrder != null)
        {
            // The comparer ranks records by each store's position in the order list. Stores not in
            // the list get -1 and sort before every listed store. List.Sort is not stable, so
            // records sharing a store may appear in any order among themselves.
            records.Sort(new ShippingRecordComparer(sortOrder));
        }
        const int padding = 30;
        // Table width is 595 minus 30 on each side, which is 535. Rows start at X 30 and end at X
        // 565.
        int maxWidth = PageWidth - padding * 2;

        int startX = padding;
        int titleHeight = 24;
        int headerRowHeight = 45;
        int recordRowHeight = 30;
        int bottomMargin = 40;

        // Each percentage becomes a width within the 535 points. For example, 7% gives 37.45, and
        // all ten columns together fill 535.
        float[] colWidths = columnPercents.Select(p => maxWidth * (p / 100f)).ToArray();

        SKFont subtitleFont = new SKFont(SKTypeface.Default, 16) { Embolden = true };
        SKFont headerFont = new SKFont(SKTypeface.Default, 9) { Embolden = true };
        SKFont bodyFont = new SKFont(SKTypeface.Default, 8);

        SKPaint fillPaint = new SKPaint { Color = SKColors.LightGray };
        SKPaint redfillPaint = new SKPaint { Color = SKColors.Red };
        SKPaint summaryFillPaint = new SKPaint { Color = SKColors.LightYellow };
        SKPaint borderPaint = new SKPaint { Color = SKColors.Black, StrokeWidth = 1, IsStroke = true };
        SKPaint textPaint = new SKPaint { Color = SKColors.Black, IsAntialias = true };

        // Function to handle page breaks
        Action newPage = () =>
        {
            // The lambda captures canvas and startY. After a break, the new page's canvas and the
            // reset Y of 30 are visible to this method, and so to the ref arguments EnsureSpace
            // receives.
            document.EndPage();
            canvas = document.BeginPage(PageWidth, PageHeight);
            startY = padding;
        };

        // --- Title Row ---
        EnsureSpace(ref canvas, ref startY, titleHeight, PageHeight, bottomMargin, newPage);
        // The title is drawn at the Y that EnsureSpace may just have reset, so a title never sits
        // across a page break.
        DrawTitle(canvas, title, hasTdg, startX, startY, maxWidth, titleHeight, subtitleFont, redfillPaint, fillPaint, borderPaint, textPaint);
        startY += titleHeight;

        // --- Header row ---
        EnsureSpace(ref canvas, ref startY, headerRowHeight, PageHeight, bottomMargin, newPage);
        DrawHeaderRow(canvas, headers, colWidths, startX, startY, headerRowHeight, borderPaint, textPaint, headerFont);
        startY += headerRowHeight;

        // --- Data Rows ---
        int recordIdx = 0;
        // recordIdx counts separator rows as well as record rows, so shading keeps alternating
        // across the blank rows.
        for (int i = 0; i < records.Count; i++)
        {
            var rec = records[i];
            // A separator is added only in sorted mode, and only when the store differs from the
            // previous record, ignoring case. For example, stores 092, 092, 060 give record,
            // record, blank, record.
            if (sortOrder != null && i > 0 && !string.Equals(records[i - 1].WhsShipStore, rec.WhsShipStore, StringComparison.OrdinalIgnoreCase))
            {
                EnsureSpace(ref canvas, ref startY, recordRowHeight, PageHeight, bottomMargin, newPage);
                DrawEmptyRow(canvas, colWidths, startX, startY, recordRowHeight, recordIdx, fillPaint, borderPaint);
                startY += recordRowHeight;
                recordIdx++;
            }
            EnsureSpace(ref canvas, ref startY, recordRowHeight, PageHeight, bottomMargin, newPage);
            // The check just above runs for each row, so a full page breaks before the row, never
            // through it.
            DrawRecordRow(canvas, rec, colWidths, startX, startY, recordRowHeight, recordIdx, fillPaint, borderPaint, bodyFont, textPaint, sortOrder != null);
            startY += recordRowHeight;
            recordIdx++;
        }

        // --- Summary Row ---
        EnsureSpace(ref canvas, ref startY, recordRowHeight, PageHeight, bottomMargin, newPage);
        // The totals row uses the same space check, so it can land alone at the top of a new page.
        DrawSummaryRow(canvas, records, colWidths, startX, startY, recordRowHeight, summaryFillPaint, borderPaint, headerFont, bodyFont, textPaint);
        startY += recordRowHeight;

        // Callers use this canvas to continue on the last page. It stays the page passed in when
        // no break happened.
        _currentPageCanvas = canvas;
        return startY;
    }

    /// <summary>
    /// Starts a new page when the next block would reach the 40-point bottom margin. For example,
    /// at Y 780 a 30-point row needs 780 + 30 + 40 = 850, which is over 842, so drawing moves to a
    /// new page at Y 30. The refs are updated only through the variables the newPage lambda
    /// captured.
    /// </summary>
    private void EnsureSpace(ref SKCanvas canvas, ref int startY, int neededHeight, int pageHeight, int bottomMargin, Action newPage)
    {
        if (startY + neededHeight + bottomMargin > pageHeight)
        {
            newPage();
        }
    }

    /// <summary>
    /// Draws a grey title bar across the table with the title inset by 10 points. The baseline sits
    /// at three quarters of the bar's height, which is 18 for a 24-point bar.
    /// </summary>
    private void DrawTitle(SKCanvas canvas, string title, bool hasTdg, int startX, int startY, int maxWidth, int height, SKFont subtitleFont, SKPaint redfillPaint, SKPaint fillPaint, SKPaint borderPaint, SKPaint textPaint)
    {
        canvas.DrawRect(startX, startY, maxWidth, height, fillPaint);
        canvas.DrawRect(startX, startY, maxWidth, height, borderPaint);
        canvas.DrawText(title, startX + 10, startY + height * 0.75f, SKTextAlign.Left, subtitleFont, textPaint);
        if (hasTdg)
        {
            // The red "TDG" box is 38 wide and spans X 527.5 to 565.5, on the right end of the
            // title bar. Every current caller leaves hasTdg at its default of true, so the box is
            // always drawn.
            float tdgX = 527.5f;
            canvas.DrawRect(tdgX, startY, 38, height, redfillPaint);
            canvas.DrawRect(tdgX, startY, 38, height, borderPaint);
            canvas.DrawText("TDG", tdgX + 4, startY + height * 0.75f, SKTextAlign.Left, subtitleFont, textPaint);
        }
    }

    /// <summary>
    /// Draws one bordered cell per header, left to right, with wrapped and centred text. It reads
    /// colWidths by header index, so there must be at least as many widths as headers.
    /// </summary>
    private void DrawHeaderRow(SKCanvas canvas, List<string> headers, float[] colWidths, float startX, float startY, int height, SKPaint borderPaint, SKPaint textPaint, SKFont font)
    {
        float x = startX;
        for (int i = 0; i < headers.Count; i++)
        {
            float width = colWidths[i];
            canvas.DrawRect(x, startY, width, height, borderPaint);
            var headerRect = new SKRect(x, startY, x + width, startY + height);
            DrawTextWrapped(canvas, headers[i], headerRect, textPaint, font);
            x += width;
        }
    }

    /// <summary>
    /// Draws one record as ten bordered cells in fixed column order. Rows with an even index get a
    /// grey fill, which gives the alternating stripes.
    /// </summary>
    private void DrawRecordRow(SKCanvas canvas, ShippingRecord rec, float[] colWidths, float startX, float startY, int height, int idx, SKPaint fillPaint, SKPaint borderPaint, SKFont font, SKPaint textPaint, bool sorted)
    {
        float x = startX;
        // Striping follows the index given by the caller, which also counts separator rows, so the
        // first row after the header is always shaded.
        bool shaded = idx % 2 == 0;

        // Draws one cell at the running X and then moves X right by that column's width. The cells
        // must be drawn in column order for X to stay correct.
        void fpl(string text, int col, bool wrapped = false)
        {
            if (shaded) canvas.DrawRect(x, startY, colWidths[col], height, fillPaint);
            canvas.DrawRect(x, startY, colWidths[col], height, borderPaint);
            var rect = new SKRect(x, startY, x + colWidths[col], startY + height);
            if (wrapped)
                DrawTextWrapped(canvas, text, rect, textPaint, font);
            else
                canvas.DrawText(text, rect.MidX, rect.MidY + 4, SKTextAlign.Center, font, textPaint);
            x += colWidths[col];
        }

        fpl(rec.WhsShipLoader, 0);
        fpl(rec.WhsShipStore, 1);
        fpl(rec.WhsShipNumBuckhorn.ToString(), 2);
        fpl(rec.WhsShipNumTote.ToString(), 3);
        fpl(rec.WhsShipNumSkid.ToString(), 4);
        fpl(rec.WhsShipNumPipe.ToString(), 5);
        fpl(rec.WhsShipNumTire.ToString(), 6);
        fpl(rec.WhsShipTireQty.ToString(), 7);
        fpl(rec.WhsShipInvoiceNum, 8, true); // Wrapped!
        fpl(rec.WhsShipWeight.ToString(), 9);
    }

    /// <summary>
    /// Draws a blank row of bordered cells, used between store groups. Only rows with an even index
    /// are filled, matching the stripes of the record rows.
    /// </summary>
    private void DrawEmptyRow(SKCanvas canvas, float[] colWidths, float startX, float startY, float rowHeight, int rowIndex, SKPaint fillPaint, SKPaint borderPaint)
    {
        float x = startX;
        using (var shadePaint = new SKPaint { Color = rowIndex % 2 == 0 ? fillPaint.Color : fillPaint.Color.WithAlpha(200), Style = SKPaintStyle.Fill })
        {
            foreach (var w in colWidths)
            {
                var rect = new SKRect(x, startY, x + w, startY + rowHeight);
                if (rowIndex % 2 == 0)
                {
                    canvas.DrawRect(rect, shadePaint);
                }
                canvas.DrawRect(rect, borderPaint);
                x += w;
            }
        }
    }

    /// <summary>
    /// Adds up each count column and the weight across every record given, and draws them in a
    /// light-yellow row. The first cell shows a container total of buckhorns, skids and tire skids
    /// only, leaving out totes, pipes and tire quantity.
    /// </summary>
    private void DrawSummaryRow(SKCanvas canvas, List<ShippingRecord> records, float[] colWidths, float startX, float startY, int height, SKPaint fillPaint, SKPaint borderPaint, SKFont headerFont, SKFont bodyFont, SKPaint textPaint)
    {
        float x = startX;
        bool shaded = true;

        int totalBuck = records.Sum(r => r.WhsShipNumBuckhorn);
        int totalSkids = records.Sum(r => r.WhsShipNumSkid);
        int totalTireSkid = records.Sum(r => r.WhsShipNumTire);
        int totalPipes = records.Sum(r => r.WhsShipNumPipe);
        int totalTotes = records.Sum(r => r.WhsShipNumTote);
        int totalTires = records.Sum(r => r.WhsShipTireQty);
        int totalWeight = records.Sum(r => r.WhsShipWeight);
        // For example, 2 buckhorns, 3 totes and 1 skid give "Total: 3", because totes are not
        // counted.
        int totalCont = totalBuck + totalSkids + totalTireSkid;

        void fpm(string text, int col, SKFont font, SKTextAlign align = SKTextAlign.Center)
        {
            if (shaded) canvas.DrawRect(x, startY, colWidths[col], height, fillPaint);
            canvas.DrawRect(x, startY, colWidths[col], height, borderPaint);
            // Centred text sits at the middle of the column. Right-aligned text ends 4 points
            // inside its right edge. The baseline is half the height plus 4, which is 19 below the
            // row top for a 30-point row.
            canvas.DrawText(text, align == SKTextAlign.Center ? x + colWidths[col] / 2 : x + colWidths[col] - 4, startY + height / 2 + 4, align, font, textPaint);
            x += colWidths[col];
        }

        fpm($"Total: {totalCont}", 0, headerFont, SKTextAlign.Center);
        fpm("", 1, bodyFont, SKTextAlign.Center);
        fpm(totalBuck.ToString(), 2, bodyFont);
        fpm(totalTotes.ToString(), 3, bodyFont);
        fpm(totalSkids.ToString(), 4, bodyFont);
        fpm(totalPipes.ToString(), 5, bodyFont);
        fpm(totalTireSkid.ToString(), 6, bodyFont);
        fpm(totalTires.ToString(), 7, bodyFont);
        fpm("Total Weight:", 8, headerFont, SKTextAlign.Right);
        fpm(totalWeight.ToString(), 9, bodyFont);
    }


    // Draw wrapped text within a rectangle
    private void DrawTextWrapped(SKCanvas canvas, string text, SKRect rect, SKPaint paint, SKFont font)
    {
        // Breaks the text greedily into lines that fit within the rectangle's width minus 4, then
        // centres the block of lines both ways. A single token wider than that stays unbroken on
        // its own line. An empty or blank string draws nothing.
        var lines = new List<string>();
        // Text containing a comma is split only on commas and rejoined with bare commas, so "INV1,
        // INV2" can become "INV1,INV2" and does not split at spaces. Text without a comma is split
        // on spaces.
        bool useComma = text.Contains(',');
        var tokens = useComma ? text.Split(',') : text.Split(' ');
        string separator = useComma ? "," : " ";
        string currentLine = "";

        foreach (var token in tokens)
        {
            var t = token.Trim();
            if (string.IsNullOrEmpty(t)) continue;

            string testLine = string.IsNullOrEmpty(currentLine) ? t : currentLine + separator + t;
            var textBounds = new SKRect();
            paint.MeasureText(testLine, ref textBounds);
            // A token that makes the line too wide starts a new line. The check against an empty
            // current line keeps a first token that is too wide from adding an empty line.
            if (textBounds.Width > rect.Width - 4)
            {
                if (!string.IsNullOrEmpty(currentLine)) lines.Add(currentLine);
                currentLine = t;
            }
            else
            {
                currentLine = testLine;
            }
        }
        if (!string.IsNullOrEmpty(currentLine)) lines.Add(currentLine);

        var metrics = font.Metrics;
        float lineHeight = metrics.Descent - metrics.Ascent;
        float totalTextHeight = lines.Count * lineHeight;
        // Ascent is negative, so subtracting it moves from the top of the text block down to the
        // first baseline. The block is centred by placing it half of the leftover height below the
        // rectangle's top.
        float y = rect.Top + (rect.Height - totalTextHeight) / 2 - metrics.Ascent;

        foreach (var line in lines)
        {
            float x = rect.MidX;
            canvas.DrawText(line, x, y, SKTextAlign.Center, font, paint);
            y += lineHeight;
        }
    }

    /// <summary>
    /// Fills the run, driver and loader pickers. Runs come from local storage, drivers from local
    /// storage unfiltered, and loaders from a query on the Payroll database. The loader is
    /// preselected only when the current user id matches a loader's value.
    /// </summary>
    private async Task BindSelectorData()
    {
        var allDrivers = await _dataService.GetLocalTableAsync<ShippingDriver>(null);
        // Loader values are employee ids and display text is "LASTNAME, FIRSTNAME", limited to
        // employees whose Class3 is WHSPAC.
        string allLoadersSql = "SELECT DISTINCT EMPLOYEE as Value, LASTNAME + ', ' + FIRSTNAME as DisplayText FROM EMPLOYEES WHERE Class3 = 'WHSPAC' ORDER BY EMPLOYEE";
        var allRuns = await _dataService.GetLocalTableAsync<ShippingRun>(null);

        // Only visible runs are offered, which keeps the hidden sub-runs used by run "2" out of
        // the picker. They are ordered by numeric id, so "10" comes after "9", and each is
        // labelled as "R" plus the id, a dash and the name.
        RunsList = new ObservableCollection<ComboboxItem>(
            allRuns
                .Where(r => r.RunVisible)
                .OrderBy(r => int.Parse(r.RunId))
                .Select(r => new ComboboxItem { DisplayText = "R" + r.RunId + " - " + r.RunName, Value = r.RunId })
            .ToList()
        );
        DriversList = new ObservableCollection<ComboboxItem>(
            allDrivers
            .Select(d => new ComboboxItem { DisplayText = d.DriverLastName + ", " + d.DriverFirstName, Value = d.DriverCode })
            .ToList()
        );

        var allLoaders = await SqlDataProvider.GetListFromQueryStringAsync<ComboboxItem>(allLoadersSql, databaseName: "Payroll");
        LoadersList = new ObservableCollection<ComboboxItem>(allLoaders);

        // Setting SelectedLoader raises its change listener, which binds the grid if a run and
        // driver are already chosen.
        var loader = allLoaders.FirstOrDefault(l => l.Value.ToString() == User);
        if (loader != null)
        {
            SelectedLoader = User;
        }
    }

    /// <summary>
    /// Reloads every local shipping record and filters it into the grid collections for the
    /// selected run. Run "2" fills the three sub-run tabs and shows the active one, and any other
    /// run fills the single main grid. Each collection is replaced, not updated, and the email,
    /// print and add controls are turned on afterwards.
    /// </summary>
    private async Task BindShippingData()
    {
        var allRecords = await _dataService.GetLocalTableAsync<ShippingRecord>(null);
        // The caller must have set SelectedRun, because ToString() is called on it here without a
        // null check.
        if (SelectedRun.ToString() == "2")
        {
            MississaugaRecords = new ObservableCollection<ShippingRecord>(allRecords
                .Where(r => r.WhsShipRunId.ToString() == "2A").ToList());
            MississaugaSpecialRecords = new ObservableCollection<ShippingRecord>(allRecords
                .Where(r => r.WhsShipRunId.ToString() == "2B").ToList());
            BellvilleRecords = new ObservableCollection<ShippingRecord>(allRecords
                .Where(r => r.WhsShipRunId.ToString() == "2C").ToList());

            MainGridVisible = false;
            TabsVisible = true;

            MississaugaVisible = ActiveTab == 1;
            MississaugaSpecialsVisible = ActiveTab == 2;
            BellvilleVisible = ActiveTab == 3;
        }
        else
        {
            ShippingRecords = new ObservableCollection<ShippingRecord>(allRecords
                .Where(r => r.WhsShipRunId.ToString() == SelectedRun.ToString()).ToList());

            MainGridVisible = true;
            TabsVisible = false;
        }

        // These controls come on only after a first bind, which needs a run, driver and loader.
        // ClearAllForms turns them off again.
        EmailButtonEnabled = true;
        PrintButtonEnabled = true;
        AddButtonVisible = true;
    }

    /// <summary>
    /// Resets the add/edit form fields and closes the add popup. The store becomes null and every
    /// count and the weight become 0, so a later add starts from an empty form.
    /// </summary>
    private void ClearAddNewForm()
    {
        SelectedStore = null;
        InvoiceNumber = string.Empty;
        NumBuckhorns = 0;
        NumTotes = 0;
        NumSkids = 0;
        NumPipes = 0;
        NumTireSkids = 0;
        NumTires = 0;
        ShipWeight = 0;
        PopupOpened = false;
    }

    /// <summary>
    /// Resets the whole screen. Clearing SelectedRun first means its listener and the driver and
    /// loader listeners all see a null run and skip binding. Every grid collection is replaced with
    /// an empty one.
    /// </summary>
    private void ClearAllForms()
    {
        SelectedRun = null;
        SelectedDriver = null;
        SelectedLoader = null;

        EmailButtonEnabled = false;
        PrintButtonEnabled = false;
        AddButtonVisible = false;
        MainGridVisible = false;
        TabsVisible = false;
        MississaugaVisible = false;
        MississaugaSpecialsVisible = false;
        BellvilleVisible = false;

        ActiveTab = 1;
        DoorText = "Door";

        ShippingRecords = new ObservableCollection<ShippingRecord>();
        MississaugaRecords = new ObservableCollection<ShippingRecord>();
        MississaugaSpecialRecords = new ObservableCollection<ShippingRecord>();
        BellvilleRecords = new ObservableCollection<ShippingRecord>();
    }

    /// <summary>
    /// Orders shipping records by the position of their store in the given list. Stores that are
    /// not in the list all share index -1 and compare as equal to each other.
    /// </summary>
    public class ShippingRecordComparer : IComparer<ShippingRecord>
    {
        private List<string> storeOrder;
        public ShippingRecordComparer(List<string> storeOrder)
        {
            this.storeOrder = storeOrder;
        }
        public int Compare(ShippingRecord x, ShippingRecord y)
        {
            // IndexOf compares store strings exactly, while the separator check in
            // MakeShippingDocument ignores case.
            int xIdx = storeOrder.IndexOf(x.WhsShipStore);
            int yIdx = storeOrder.IndexOf(y.WhsShipStore);
            return xIdx.CompareTo(yIdx);
        }
    }
    #endregion

    #region LISTENERS

    /// <summary>
    /// When a run is chosen, resets to the first tab, sets the run's driver and shows its door
    /// number, then binds the grid if a loader is also set. Setting the driver raises the driver
    /// listener too, so one run change can bind twice. First throws when the run or its driver is
    /// not in local storage.
    /// </summary>
    async partial void OnSelectedRunChanged(object oldValue, object newValue)
    {
        if (newValue != null)
        {
            ActiveTab = 1;

            var allRuns = await _dataService.GetLocalTableAsync<ShippingRun>(null);
            var allDrivers = await _dataService.GetLocalTableAsync<ShippingDriver>(null);
            var run = allRuns.First(r => r.RunId == SelectedRun.ToString());
            var driver = allDrivers.First(d => d.DriverId == run.DriverId);

            // The driver picker always follows the run's assigned driver, replacing any driver
            // chosen by hand before the run changed.
            SelectedDriver = driver.DriverCode;
            DoorText = $"Door {run.DoorId}";
        }

        // All three selections are needed before any records are shown. With a null run, which
        // ClearAllForms sets, this bind is skipped.
        if (SelectedRun != null && SelectedDriver != null && SelectedLoader != null)
        {
            await BindShippingData();
        }
    }

    /// <summary>
    /// Rebinds the grid when the driver changes, but only once a run and a loader are also chosen.
    /// </summary>
    async partial void OnSelectedDriverChanged(object oldValue, object newValue)
    {
        if (SelectedRun != null && SelectedDriver != null && SelectedLoader != null)
        {
            await BindShippingData();
        }
    }

    /// <summary>
    /// Rebinds the grid when the loader changes, but only once a run and a driver are also chosen.
    /// </summary>
    async partial void OnSelectedLoaderChanged(object oldValue, object newValue)
    {
        if (SelectedRun != null && SelectedDriver != null && SelectedLoader != null)
        {
            await BindShippingData();
        }
    }

    #endregion
}
