/*
 * Collects the day's tire deliveries and, when the user completes them, emails dispatch an Excel
 * workbook plus a zip of signature images. InitializeAsync loads deliveries from the local table
 * into both AllDeliveries and the bound collection, then starts a 30-second database reachability
 * check that drives ButtonEnabled. CompleteDeliveries builds the workbook from AllDeliveries and
 * zips today's signature images, both in memory, before sending. StopServerCheck disposes the
 * timer, and the check keeps running until it is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Net;
using System.Net.Mail;
using CommunityToolkit.Mvvm.Input;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using PortalApp.Extensions;
using PortalApp.Interfaces;
using PortalApp.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using Application = Microsoft.Maui.Controls.Application;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Timer = System.Threading.Timer;

namespace PortalApp.ViewModels;

public partial class CompletedTireDeliveriesViewModel : ObservableObject, IViewModel
{
    #region Fields
    
    private readonly IDataSyncService _syncService;
    private readonly IDataService _dataService;
    /// <summary>
    /// Stays null until StartServerCheckAsync runs, and is set back to null by StopServerCheck.
    /// </summary>
    private Timer? _serverCheckTimer;
    
    #endregion
    
    #region Properties
    
    private string User => Preferences.Get("User", string.Empty);
    
    private List<TireDelivery> AllDeliveries { get; set; } = new();
    /// <summary>
    /// Each entry becomes one worksheet, in this order, and must equal a delivery's Run value
    /// exactly to collect its rows.
    /// </summary>
    private List<string> RegionList = new()
    {
        "Valley East",
        "Valley West",
        "Lanark AM",
        "Lanark PM",
        "Ottawa East AM",
        "Ottawa East PM"
    };
    
    /// <summary>
    /// The whole collection is replaced on each load, so the generated property raises a change for
    /// the new instance.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<TireDelivery> completedDeliveries = new();
    
    /// <summary>
    /// Holds the result of the most recent warehouse connection test.
    /// </summary>
    [ObservableProperty]
    private bool buttonEnabled;
    
    #endregion
    
    /// <summary>
    /// Mail settings used by SendEmail to address and send the message.
    /// </summary>
    private string recipient = "dispatch@company.example";
    private string host = "mail.company.example";
    private int PORT = 25;
    private string from = "no_reply@company.example";
    
    private NetworkCredential cred = new NetworkCredential("it@company.example", "<password>");

    private string SignaturePath = "";
    
    public CompletedTireDeliveriesViewModel(
        IDataService dataService,
        IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }
    
    #region Commands
    
    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Deliveries load before the first connection check, so the list appears without waiting
        // on the database.
        await LoadTireDeliveries();
        await StartServerCheckAsync();
        await Task.Yield();
    }
    
    [RelayCommand]
    public void StopServerCheck()
    {
        _serverCheckTimer?.Dispose();
        _serverCheckTimer = null;
    }

    #endregion
    
    #region Methods
    
    private async Task LoadTireDeliveries()
    {
        AllDeliveries = await _dataService.GetLocalTableAsync<TireDelivery>(null);
        CompletedDeliveries = new ObservableCollection<TireDelivery>(AllDeliveries);
    }
    
    private async Task SendEmail()
    {
        // Both attachments are built before the incomplete check, so a failure here stops the send
        // before any alert.
        var excel = CreateDeliveryWorkbook(AllDeliveries);
        var signatures = CreateSignatureZip();

        string body = "Hello<br/><br/>This email is to inform you that tire deliveries have completed for the day.<br/>See attached excel sheet for details.<br/><br/>";
        if (AllDeliveries.Any(d => !d.Completed))
        {
            // Awaiting the alert keeps the email unsent until the user dismisses it.
            await Application.Current.Windows[0].Page.DisplayAlert("Incomplete Deliveries", "Please note: there are some deliveries with out signatures.", "Contiune");
            
            body += "Please be advised, some deliveries are not marked as complete.<br/><br/>";
        }

        body += "Thank you.";
        
        using var message = new MailMessage(from, recipient) 
        {
            Subject = "Tire Deliveries Complete",
            Body = body,
            IsBodyHtml = true
        };

        // These streams are disposed only when the method ends, after SendMailAsync has finished
        // reading them.
        using var excelStream = new MemoryStream(excel);
        using var signatureStream = new MemoryStream(signatures);
        
        message.Attachments.Add(new Attachment(
            excelStream,
            "TireDeliveries.xlsx",
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"));
        
        message.Attachments.Add(new Attachment(
            signatureStream,
            "TireDeliverySignatures.zip",
            "application/zip"));
        
        using var client = new SmtpClient(host, PORT)
        {
            Credentials = cred,
            EnableSsl = true
        };
        
        // Exceptions from the send are not caught here and pass up to the CompleteDeliveries
        // command.
        await client.SendMailAsync(message);
    }

    private byte[] CreateDeliveryWorkbook(List<TireDelivery> deliveries)
    {
        using var file = new MemoryStream();

        using (var spreadsheet = SpreadsheetDocument.Create(
                   file,
                   DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
        {
            var workbookPart = spreadsheet.AddWorkbookPart();
            workbookPart.Workbook = new Workbook();

            // Sheet ids start at 1 and rise by one per region, so the six regions get ids 1 to 6.
            var sheetsElement = workbookPart.Workbook.AppendChild(new Sheets());

            uint sheetId = 1;

            foreach (var region in RegionList)
            {
                if (string.IsNullOrWhiteSpace(region))
                    continue;

                var safeSheetName = CleanSheetName(region);

                var worksheetPart =
                    workbookPart.AddNewPart<WorksheetPart>();

                worksheetPart.Worksheet = new Worksheet(
                    new SheetData());

                var sheet = new Sheet
                {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = sheetId++,
                    Name = safeSheetName
                };

                sheetsElement.Append(sheet);

                // Filters AllDeliveries by exact Run match, so a delivery whose Run is not in
                // RegionList appears on no sheet.
                var regionData =
                    AllDeliveries
                        .Where(d => d.Run == region)
                        .ToList()
                        .ToDataTable();

                var sheetData =
                    worksheetPart.Worksheet.GetFirstChild<SheetData>();

                // Header row
                var headerRow = new Row();

                foreach (DataColumn column in regionData.Columns)
                {
                    headerRow.Append(
                        CreateTextCell(column.ColumnName));
                }

                sheetData.Append(headerRow);

                // Data rows
                foreach (DataRow row in regionData.Rows)
                {
                    var newRow = new Row();

                    foreach (DataColumn column in regionData.Columns)
                    {
                        var value =
                            row[column]?.ToString() ?? "";

                        newRow.Append(
                            CreateTextCell(value));
                    }

                    sheetData.Append(newRow);
                }

                worksheetPart.Worksheet.Save();
            }

            workbookPart.Workbook.Save();
        }

        // The spreadsheet's using block has already closed, which flushes the package into the
        // stream before it is copied.
        return file.ToArray();
    }
    
    private byte[] CreateSignatureZip()
    {
        // Uses the local date, so only images stored under Pictures/Signatures-yyyy-MM-dd/ for
        // today are found.
        var folderName = $"Signatures-{DateTime.Now:yyyy-MM-dd}";

        using var memoryStream = new MemoryStream();
                
        var resolver = Android.App.Application.Context.ContentResolver;

        var projection = new[]
        {
            "_id",
            "_display_name",
            "relative_path"
        };

        using var cursor = resolver?.Query(
            Android.Provider.MediaStore.Images.Media.ExternalContentUri,
            projection,
            "relative_path = ?",
            new[] { $"Pictures/{folderName}/" },
            null!);

        if (cursor is null)
            return memoryStream.ToArray();

        int idColumn = cursor.GetColumnIndexOrThrow("_id");
        int nameColumn = cursor.GetColumnIndexOrThrow("_display_name");

        // leaveOpen is true, so the memory stream can still be read after the archive is disposed.
        using var archive = new System.IO.Compression.ZipArchive(
            memoryStream,
            System.IO.Compression.ZipArchiveMode.Create,
            true);

        while (cursor.MoveToNext())
        {
            long imageId = cursor.GetLong(idColumn);
            string fileName = cursor.GetString(nameColumn);

            var imageUri =
                Android.Content.ContentUris.WithAppendedId(
                    Android.Provider.MediaStore.Images.Media.ExternalContentUri,
                    imageId);

            using var imageStream =
                resolver.OpenInputStream(imageUri);

            if (imageStream is null)
                continue;

            var entry = archive.CreateEntry(fileName);

            // Each entry stream is disposed at the end of its iteration, because Create mode
            // allows only one open entry at a time.
            using var zipStream = entry.Open();
            imageStream.CopyTo(zipStream);
        }

        // Disposing writes the zip central directory; without this, ToArray would return an
        // incomplete archive.
        archive.Dispose();
        return memoryStream.ToArray();
    }
    
    [RelayCommand]
    private async Task CompleteDeliveries()
    {
        await SendEmail();
    }
    
    private Cell CreateTextCell(string value)
    {
        // Inline strings keep the text in the cell itself, so the workbook needs no shared string
        // table.
        return new Cell
        {
            DataType = CellValues.InlineString,
            InlineString = new InlineString
            {
                Text = new Text(value ?? "")
            }
        };
    }
    
    /// <summary>
    /// Replaces the characters Excel forbids in sheet names and cuts the name to Excel's
    /// 31-character limit. For example, "Ottawa East AM" has 14 characters and passes through
    /// unchanged.
    /// </summary>
    private string CleanSheetName(string name)
    {
        char[] invalidChars = { '\\', '/', '?', '*', '[', ']' };

        foreach (var c in invalidChars)
        {
            name = name.Replace(c, '-');
        }

        if (name.Length > 31)
            name = name.Substring(0, 31);

        // Trimming runs after the cut, so a name ending in a space at position 31 comes back
        // shorter.
        return name.Trim();
    }
    
    private async Task StartServerCheckAsync()
    {
        // The first check runs at once, and the timer's first tick comes 30 seconds later.
        ButtonEnabled = await TestServerConnection();
        
        _serverCheckTimer = new Timer(
            async _ =>
            {
                var connected = await TestServerConnection();
                // The timer fires on a pool thread, so the bound property is set on the main
                // thread.
                MainThread.BeginInvokeOnMainThread(() =>
                    ButtonEnabled = connected);
            },
            null,
            TimeSpan.FromSeconds(30),
            TimeSpan.FromSeconds(30));
    }
    
    /// <summary>
    /// Any failure to open the connection, whether a bad configuration or an unreachable server,
    /// reports false.
    /// </summary>
    private async Task<bool> TestServerConnection()
    {
        try
        {
            using var connection =
                new SqlConnection(AppConfig.ConnectionStrings["Warehouse"]);
            
            await connection.OpenAsync();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    #endregion
}
