/*
 * Builds the day's shipping report: it loads today's shipping records from the warehouse database
 * for display, draws a multi-page PDF of per-run tables and a left-behind summary, and mails the
 * PDF as an attachment. InitializeAsync clears the app cache and then fills ShippingRecords.
 * SendShippingEmail reads runs, records and left-behind rows from the local data service and hands
 * them to the drawing helpers. MakeShippingDocument can start new pages on its own, so it returns
 * the next Y position and leaves the active page's canvas in lastPageCanvas. The caller must pick
 * up both before drawing the next table.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.Controls;
using Microsoft.Data.SqlClient;
using PortalApp.Models;
using PortalApp.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace PortalApp.ViewModels
{
    public partial class NightlyShippingReportViewModel : ObservableObject, Interfaces.IViewModel
    {
        /// <summary>
        /// Data service supplying the local tables for the PDF; set once in the constructor.
        /// </summary>
        Interfaces.IDataService _dataService;

        /// <summary>
        /// Canvas of the page that MakeShippingDocument last drew on.
        /// </summary>
        private SKCanvas lastPageCanvas;

        /// <summary>
        /// Reads the stored "User" preference on every access and yields an empty string when none
        /// is saved.
        /// </summary>
        private string User => Preferences.Get("User", string.Empty);

        #region Email
        /// <summary>
        /// Primary To address of the confirmation mail.
        /// </summary>
        private string Recipient = "recipient@company.example";

        /// <summary>
        /// Each entry is added as a CC recipient of the confirmation mail, in list order.
        /// </summary>
        private List<string> EmailList = new List<string>()
        {
            "cc01@company.example",
            "cc02@company.example",
            "cc03@company.example",
            "cc04@company.example",
            "cc05@company.example",
            "cc06@company.example",
            "cc07@company.example",
            "cc08@company.example",
            "cc09@company.example",
            "cc10@company.example",
            "cc11@company.example",
            "cc12@company.example",
            "cc13@company.example",
            "cc14@tires.example",
            "cc15@company.example",
            "cc16@tires.example",
            "cc17@company.example",
            "cc18@company.example",
            "cc19@tires.example",
            "cc20@tires.example",
            "cc21@tires.example",
            "cc22@partner.example",
            "cc23@partner.example",
            "cc24@company.example",
        };

        #endregion

        /// <summary>
        /// The toolkit generates a public ShippingRecords property with change notification;
        /// GetData replaces the whole collection rather than adding to it.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ShippingRecordDto> shippingRecords;

        /// <summary>
        /// The data service is the only dependency; GetData queries the database directly instead
        /// of going through it.
        /// </summary>
        public NightlyShippingReportViewModel(Interfaces.IDataService dataService)
        {
            _dataService = dataService;
        }

        /// <summary>
        /// The toolkit exposes this as InitializeCommand, dropping the Async suffix.
        /// </summary>
        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Forces the rest of the method to run as a continuation, so the caller gets control
            // back before the cache is cleared and the query runs.
            await Task.Yield();

            // Clearing first also deletes any ShippingConfirmation.pdf left from an earlier run.
            ClearCacheDirectory();
            await GetData();
        }

        #region Pdf Rendering
        /// <summary>
        /// Page size in PDF points; 595 by 842 is the A4 size, and every page of the report uses
        /// it.
        /// </summary>
        const int PageHeight = 842;
        const int PageWidth = 595;

        /// <summary>
        /// Exposed as SendShippingEmailCommand; the PDF is written to the cache directory and
        /// mailed in a single pass.
        /// </summary>
        [RelayCommand]
        private async Task SendShippingEmail()
        {
            try
            {
                // The three left-behind lists and the two single-row receipt entries are loaded
                // before drawing starts; FirstOrDefault leaves tw or napa null when their tables
                // are empty.
                var elb = await _dataService.GetLocalTableAsync<ExpressLeftBehind>();
                var slb = await _dataService.GetLocalTableAsync<StockLeftBehind>();
                var tlb = await _dataService.GetLocalTableAsync<TiresLeftBehind>();
                var tw = (await _dataService.GetLocalTableAsync<TWLeftBehind>()).FirstOrDefault();
                var napa = (await _dataService.GetLocalTableAsync<NapaLeftBehind>()).FirstOrDefault();

                // Fixed file name, so each send overwrites the previous PDF.
                string filePath = Path.Combine(FileSystem.CacheDirectory, "ShippingConfirmation.pdf");

                // The stream and document are disposed at the end of this block, so the file is
                // complete and closed before it is attached below.
                using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                using (var document = SKDocument.CreatePdf(stream))
                {
                    var LargeFont = new SKFont(SKTypeface.Default, size: 18) { Embolden = true };
                    var TextPaint = new SKPaint { Color = SKColors.Black, IsAntialias = true };

                    // First page; later pages are begun inside MakeShippingDocument and
                    // CreateLeftBehindReportPage.
                    var canvas = document.BeginPage(PageWidth, PageHeight);
                    // The ten percentages add up to 100 and line up one to one with headers. With
                    // a usable width of 535, 10% gives 53.5 points, each 7% column gets 37.45
                    // points and the invoice column gets 181.9 points.
                    float[] columnPercents = { 10f, 7f, 7f, 7f, 7f, 7f, 7f, 7f, 34f, 7f };
                    string[] headers = { "Loader", "Store #", "# of Buck horns", "# of Totes", "# of Skids", "# of Pipes", "# of Tire Skids", "Tire Qty.", "Tire Stock Order / Invoice #", "Weight (kg)" };

                    // Integer division centres the heading at x = 297 with its baseline 30 points
                    // down.
                    canvas.DrawText(
                                    $"Contoso Logistics Shipping Documents - {DateTime.Today.ToString("MMMM d yyyy")}",
                                    PageWidth / 2, 30,
                                SKTextAlign.Center,
                                LargeFont,
                                TextPaint);
                    // Y position of the first run table; it is carried from table to table and
                    // across page breaks.
                    int startY = 70;

                    // Runs whose RunId is "2" are left out of the report.
                    var allRuns = (await _dataService.GetLocalTableAsync<ShippingRun>(r => r.RunId != "2"));

                    // Placard flags per run; First below throws if a run that has records has no
                    // placard row.
                    var tdgs = await _dataService.GetLocalTableAsync<ShippingPlackard>();
                    foreach (var run in allRuns)
                    {
                        // Runs with no records for the run produce no table at all.
                        var records = await _dataService.GetLocalTableAsync<ShippingRecord>(r => r.WhsShipRunId == run.RunId);

                        if (records.Count == 0)
                            continue;

                        // Decides whether the red TDG box is drawn in the run's title bar.
                        var tdgRequired = tdgs.First(t => t.RunId == run.RunId).PlackardRequired;
                        // Only the five run names matched below get a store order; every other run
                        // keeps its records in loaded order, with no blank separator rows.
                        List<string> sortOrder = null;
                        if (run.RunName == "Day & Ross Northern")
                        {
                            sortOrder = new List<string>() { "092", "060", "080", "073", "211", "201", "208", "210" };
                        }
                        if (run.RunName == "401 Corridor")
                        {
                            sortOrder = new List<string>() { "076", "018", "020", "014", "016", "094" };
                        }
                        if (run.RunName == "Valley")
                        {
                            sortOrder = new List<string>() { "040", "039", "047", "083", "038", "044", "043" };
                        }
                        if (run.RunName == "Outaouais")
                        {
                            sortOrder = new List<string>() { "031", "011", "024", "063", "046", "041", "036" };
                        }
                        if (run.RunName == "Ottawa")
                        {
                            sortOrder = new List<string>() { "052", "126", "017", "098", "077", "032", "028", "042" };
                        }

                        // Titles read like "Ottawa - r5". The header and width arrays are copied
                        // into new lists for each call.
                        startY = MakeShippingDocument(document, canvas, run.RunName + " - r" + run.RunId, startY, records, headers.ToList(), columnPercents.ToList(), tdgRequired, sortOrder);
                        // Required after every table: a page break inside MakeShippingDocument
                        // ends the old page, and drawing on the stale canvas would go to a
                        // finished page.
                        canvas = lastPageCanvas;
                        // Leaves 30 points between consecutive run tables; if that pushes past the
                        // bottom margin, the next table's space check starts a new page.
                        startY += 30; // spacing after table
                    }

                    // Ends the current page and draws the summary on a fresh one, so the
                    // left-behind section always starts its own page.
                    CreateLeftBehindReportPage(document, canvas, elb, slb, tlb, tw, napa);

                    // Closes the left-behind page; Close then finishes the PDF before the stream
                    // is disposed.
                    document.EndPage();
                    document.Close();
                }

                // Now send email
                using var message = new MailMessage("no_reply@company.example", Recipient)
                {
                    Subject = "Shipping Confirmation",
                    Body = "Please find your shipping confirmation attached.",
                    IsBodyHtml = true
                };
                // The file was already closed above, so the attachment reads the finished PDF from
                // disk.
                message.Attachments.Add(new Attachment(filePath, "application/pdf"));
                // Each CC address is added with MailAddress parsing, so a malformed entry throws
                // before anything is sent.
                foreach (var em in EmailList)
                {
                    message.CC.Add(em);
                }
                // With EnableSsl on this port, SmtpClient upgrades the connection via STARTTLS.
                using var client = new SmtpClient("mail.parts.example", 25)
                {
                    Credentials = new NetworkCredential("SMTP_USERNAME", "SMTP_PASSWORD"),
                    EnableSsl = true
                };

                // Awaited inside the using scopes, so the message, its attachment and the client
                // stay alive until sending completes.
                await client.SendMailAsync(message);
            }
            catch (Exception e)
            {
                // Rethrows unchanged, so the original stack trace reaches the command's caller.
                throw;
            }
        }

        #region Document Prep

        /// <summary>
        /// Loads today's records from the WarehouseProd connection and replaces ShippingRecords
        /// with them.
        /// </summary>
        async Task GetData()
        {
            // Only rows whose date part equals the server's current date are returned. Rows are
            // ordered by the numeric prefix of the run id, then by its first letter. For "10B",
            // PATINDEX on "10BA" is 3, giving 10 and "B". For "7", PATINDEX on "7A" is 2, giving 7
            // and an empty string. The appended 'A' makes sure PATINDEX always finds a letter.
            string selectQuery = @"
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
                WHERE CAST(whsShipDate AS DATE) = CAST(GETDATE() AS DATE)
                ORDER BY 
                    TRY_CAST(
                        LEFT(whsShipRunId, PATINDEX('%[A-Z]%', whsShipRunId + 'A') - 1) 
                        AS INT
                    ),
                    SUBSTRING(whsShipRunId, PATINDEX('%[A-Z]%', whsShipRunId + 'A'), 1)
            ";

            // Rows are mapped to ShippingRecordDto, which adds the runName column from the join.
            var records = (await SqlDataProvider.GetListFromQueryStringAsync<ShippingRecordDto>(selectQuery, "WarehouseProd"));
            ShippingRecords = new(records);
        }

        /// <summary>
        /// A shipping record plus the name of its run, filled by GetData's join.
        /// </summary>
        public class ShippingRecordDto : ShippingRecord
        {
            public string RunName { get; set; }
        }

        /// <summary>
        /// Draws one run table at startY on canvas: a title bar, a header row, one row per record
        /// and a totals row, breaking to new pages as needed. Returns the Y just below the totals
        /// row and leaves the final page's canvas in lastPageCanvas.
        /// </summary>
        int MakeShippingDocument(SKDocument document,SKCanvas canvas, string title, int startY, List<ShippingRecord> records, List<string> headers,List<float> columnPercents, bool hasTdg = true, List<string> sortOrder = null)
        {
            // Sorts the caller's list in place, so the caller's records list is reordered as well.
            if(sortOrder != null)
                records.Sort(new OutgoingShipmentsViewModel.ShippingRecordComparer(sortOrder));
            // Padding & margins
            int padding = 30;
            // 595 minus two 30-point margins leaves 535 points of table width.
            int maxWidth = PageWidth - padding * 2;
            int startX = padding;
            int titleHeight = 24;
            int headerRowHeight = 35;
            int rowHeight = 20;
            // A block is moved to a new page when its bottom would come within 40 points of the
            // page edge.
            int bottomMargin = 40;

            // Column widths
            float[] colWidths = columnPercents.Select(p => maxWidth * (p / 100f)).ToArray();

            // Column widths come from the percentages times 535. Fonts and paints are created for
            // each call and shared by every row of this table.
            var LargeFont = new SKFont(SKTypeface.Default, size: 16) { Embolden = true };

            // Paints
            var headerFont = new SKFont(SKTypeface.Default, size: 9) { Embolden = true };
            var bodyFont = new SKFont(SKTypeface.Default, size: 8);

            var shadedPaint = new SKPaint { Color = SKColors.LightGray };
            var tdgPaint = new SKPaint { Color = SKColors.Red };
            var fillPaint = new SKPaint { Color = SKColors.LightYellow };
            var borderPaint = new SKPaint { Color = SKColors.Black, StrokeWidth = 1, IsStroke = true };
            var textPaint = new SKPaint { Color = SKColors.Black, IsAntialias = true };

            // Function to add a new page
            Action newPage = () =>
            {
                // The lambda captures canvas and startY, so the calls below see the new page's
                // canvas and Y. Each new page starts 30 points down with a repeated header row,
                // but the title is not repeated.
                document.EndPage();
                canvas = document.BeginPage(PageWidth, PageHeight);
                startY = padding;
                DrawHeaderRow(canvas, headers, colWidths, startX, startY, headerRowHeight, borderPaint, textPaint, headerFont);
                startY += headerRowHeight;
            };

            // Check space before title
            EnsureSpace(canvas, ref startY, titleHeight, PageHeight, bottomMargin, newPage);

            // Draw title
            DrawTitle(canvas, title, hasTdg, startX, startY, maxWidth, titleHeight, LargeFont, tdgPaint, shadedPaint, borderPaint, textPaint);
            // Each block advances startY by its own height after it is drawn; the space checks
            // rely on startY being the top of the next free row.
            startY += titleHeight;

            // Check space before header row
            EnsureSpace(canvas, ref startY, headerRowHeight, PageHeight, bottomMargin, newPage);

            // Draw header row
            DrawHeaderRow(canvas, headers, colWidths, startX, startY, headerRowHeight, borderPaint, textPaint, headerFont);
            // The header row is 35 points tall so the wrapped two-line headers fit.
            startY += headerRowHeight;

            // Draw rows
            int rowIndex = 0;
            // rowIndex counts drawn rows, spacer rows included, so gray shading keeps strictly
            // alternating even across separators.
            for (int i = 0; i < records.Count; i++)
            {
                var rec = records[i];

                if (sortOrder != null)
                {
                    // With a store order, a blank row is placed wherever consecutive records
                    // differ in store, compared case-insensitively; the first record never gets
                    // one.
                    if (i > 0 && !string.Equals(records[i - 1].WhsShipStore, rec.WhsShipStore, StringComparison.OrdinalIgnoreCase))
                    {
                        // Draw an empty row between stores
                        EnsureSpace(canvas, ref startY, rowHeight, PageHeight, bottomMargin, newPage);
                        // The spacer is shaded only when its rowIndex is even, matching the data
                        // rows.
                        DrawEmptyRow(canvas, colWidths, startX, startY, rowHeight, rowIndex, shadedPaint, borderPaint);
                        startY += rowHeight;
                        rowIndex++;
                    }
                }
                // Checked before every row. A row that starts at 783 needs 783 + 20 + 40 = 843 >
                // 842, so it moves to the next page under a fresh header.
                EnsureSpace(canvas, ref startY, rowHeight, PageHeight, bottomMargin, newPage);
                DrawRecordRow(canvas, rec, colWidths, startX, startY, rowHeight, rowIndex, shadedPaint, borderPaint, bodyFont, textPaint, sortOrder != null);
                startY += rowHeight;
                rowIndex++;
            }

            // Summary row
            EnsureSpace(canvas, ref startY, rowHeight, PageHeight, bottomMargin, newPage);
            // Totals get the same space check, so they can end up alone on a new page under a
            // repeated header.
            DrawSummaryRow(canvas, records, colWidths, startX, startY, rowHeight, fillPaint, borderPaint, headerFont, bodyFont, textPaint);
            startY += rowHeight;

            // Published for the caller because the canvas parameter may have been replaced by
            // newPage.
            lastPageCanvas = canvas;
            return startY;
        }

        /// <summary>
        /// Ends the page in progress and draws a new page with three left-behind tables side by
        /// side, then a receipt section with the TW and Napa vertical tables. The canvas argument
        /// is replaced by the new page's canvas.
        /// </summary>
        void CreateLeftBehindReportPage(SKDocument document, SKCanvas canvas, List<ExpressLeftBehind> elb, List<StockLeftBehind> slb, List<TiresLeftBehind> tlb, TWLeftBehind tw, NapaLeftBehind napa)
        {
            document.EndPage();
            // There is no page-overflow handling on this page, so every table here must fit on a
            // single sheet.
            canvas = document.BeginPage(PageWidth, PageHeight);

            float startX = 30f;
            float startY = 30f;
            int rowHeight = 35;
            // 535 points wide, the same margins as the run tables.
            int totalWidth = PageWidth - 60;

            var titleFont = new SKFont(SKTypeface.Default, 18) { Embolden = true };
            var headerFont = new SKFont(SKTypeface.Default, 9) { Embolden = true };
            var bodyFont = new SKFont(SKTypeface.Default, 8);
            var textPaint = new SKPaint { Color = SKColors.Black, IsAntialias = true };
            var borderPaint = new SKPaint { Color = SKColors.Black, StrokeWidth = 1, IsStroke = true };
            var goldenPaint = new SKPaint { Color = SKColor.Parse("#FFCC4D") };

            // File Header
            try{
            // Gold fill first, then a black outline over the same rectangle; the title baseline
            // sits 25 points into the 35-point bar.
            canvas.DrawRect(startX, startY, totalWidth, rowHeight, goldenPaint);            
            }
            catch (Exception)
            {
                throw;
            }            
            canvas.DrawRect(startX, startY, totalWidth, rowHeight, borderPaint);
            canvas.DrawText("Left Behind Summary", PageWidth / 2, startY + 25, SKTextAlign.Center, titleFont, textPaint);
            // Leaves 15 points of gap under the 35-point banner.
            startY += rowHeight + 15;

            /// ELB/SLB/TLB start

            // Calculate column widths
            int columns = 3;
            // Three columns with two 10-point gaps: (535 - 20) / 3 ≈ 171.67 points each.
            float spacing = 10;
            float totalSpacing = spacing * (columns - 1);
            float colWidth = (totalWidth - totalSpacing) / columns;

            List<string> tableHeaders = new List<string>()
            {
                "Express Left Behind",
                "Stock Left Behind",
                "Tires Left Behind"
            };
            // Each entry pairs a header with a selector that turns a row into its cell text; list
            // order is column order.
            var elbConfig = new List<(string Header, Func<ExpressLeftBehind, string> Value)>
            {
                ("Store #", x => x.StoreId),
                ("Items", x => x.ItemDescription),
                ("Invoice #", x => x.InvoiceNumber)
            };
            var slbConfig = new List<(string Header, Func<StockLeftBehind, string> Value)>
            {
                ("Store #", x => x.StoreId),
                ("Description", x => x.ItemDescription),
                ("P.O #", x => x.InvoiceNumber)
            };
            var tlbConfig = new List<(string Header, Func<TiresLeftBehind, string> Value)>
            {
                ("Store #", x => x.StoreId),
                ("Tire Qty", x => x.TireQty.ToString()),
                ("P.O #", x => x.InvoiceNumber)
            };

            // Each mini-table splits its 171.67 points into three equal cells of about 57.2
            // points.
            var colWidthsTble = new float[] {colWidth /3, colWidth / 3, colWidth / 3};
                    
            // Left edges at 30, about 211.67 and about 393.33.
            var xELB = startX;
            var xSLB = startX + colWidth + spacing;
            var xTLB = startX + 2 * (colWidth + spacing);
                    

            // The three tables start at the same Y and may differ in length; continuing from the
            // tallest plus 30 keeps the next section clear of all of them.
            startY = new float[]
            {
                MakeTable(canvas,colWidth, tableHeaders[0], elbConfig, colWidthsTble, xELB, startY,elb),
                MakeTable(canvas,colWidth, tableHeaders[1], slbConfig, colWidthsTble, xSLB, startY,slb),
                MakeTable(canvas,colWidth, tableHeaders[2], tlbConfig, colWidthsTble, xTLB, startY,tlb)
            }.Max() + 30f;

            // Column values are recomputed for two columns: (535 - 10) / 2 = 262.5 points each.
            columns = 2;
            spacing = 10;
            totalSpacing = spacing * (columns - 1);
            colWidth = (totalWidth - totalSpacing) / columns;

            canvas.DrawRect(startX, startY, totalWidth, rowHeight, goldenPaint);
            canvas.DrawRect(startX, startY, totalWidth, rowHeight, borderPaint);
            canvas.DrawText("Receipt Summary", PageWidth / 2, startY + 25, SKTextAlign.Center, titleFont, textPaint);
            startY += rowHeight + 15;

            // Two value cells of 131.25 points each for the TW table.
            colWidthsTble = new float[] { colWidth / 2, colWidth / 2 };

            xELB = startX;
            // Right-hand column starts at 30 + 262.5 + 10 = 302.5.
            xSLB = startX + colWidth + spacing;

            var twConfig = new List<(string Header, Func<TWLeftBehind, string> Value)>
            {
                ("# of Skids", x => x.NumSkids.ToString()),
                ("Arrival Time", x => x.DateLeft.ToString("hh:mm tt"))
            };
            var napaConfig = new List<(string Header, Func<NapaLeftBehind, string> Value)>
            {
                ("# of Beds", x => x.NumBeds.ToString()),
                ("# of Skids", x => x.NumSkids.ToString()),
                ("Arrival Time", x => x.DateLeft.ToString("hh:mm tt"))
            };

            // The TW table is drawn in the right-hand column, and the Napa table starts 30 points
            // under its last row.
            startY = new float[]
                        {
                            MakeVerticalTable(canvas,colWidth, "TW Select", twConfig, colWidthsTble, xSLB, startY,tw),                    
                        }.Max() + 30f;


            // totalWidth is an int, so 535 / 2 gives 267 for each of the Napa table's two columns.
            colWidthsTble = new float[] { totalWidth/2, totalWidth/2};

            // Full-width table; a null napa row prints "Nothing to show" in each value cell.
            MakeVerticalTable(canvas, totalWidth, "Napa Dc Mtl.", napaConfig, colWidthsTble, startX, startY,napa);
        }

        /// <summary>
        /// Starts a new page when the block would cross the bottom margin. It never writes startY
        /// itself; the reset happens inside newPage through the variable that lambda captured.
        /// </summary>
        void EnsureSpace(SKCanvas canvas, ref int startY, int neededHeight, int pageHeight, int bottomMargin, Action newPage)
        {
            if (startY + neededHeight + bottomMargin > pageHeight)
            {
                newPage();
            }
        }
        /// <summary>
        /// Draws the run's title bar: a filled box with a border and left-aligned text whose
        /// baseline is three quarters down the bar (18 of 24 points).
        /// </summary>
        void DrawTitle(SKCanvas canvas, string title, bool hasTdg, int startX, int startY, int maxWidth, int height, SKFont subtitleFont, SKPaint redfillPaint, SKPaint fillPaint, SKPaint borderPaint, SKPaint textPaint)
        {
            canvas.DrawRect(startX, startY, maxWidth, height, fillPaint);
            canvas.DrawRect(startX, startY, maxWidth, height, borderPaint);
            canvas.DrawText(title, startX + 10, startY + height * 0.75f, SKTextAlign.Left, subtitleFont, textPaint);

            if (hasTdg)
            {
                // TDG label box
                float labelX = 527.5f;
                // The 38-point red box starts at x = 527.5 and so sits at the right end of the
                // bar.
                canvas.DrawRect(labelX, startY, 38, height, redfillPaint);
                canvas.DrawRect(labelX, startY, 38, height, borderPaint);
                canvas.DrawText("TDG", labelX + 4, startY + height * 0.75f, SKTextAlign.Left, subtitleFont, textPaint);
            }
        }

        /// <summary>
        /// Draws one bordered cell per header, left to right, with wrapped, centred text; colWidths
        /// needs at least as many entries as headers.
        /// </summary>
        void DrawHeaderRow(SKCanvas canvas, List<string> headers, float[] colWidths, float startX, float startY, int height, SKPaint borderPaint, SKPaint textPaint, SKFont font)
        {
            float x = startX;
            for (int i = 0; i < headers.Count; i++)
            {
                float w = colWidths[i];
                canvas.DrawRect(x, startY, w, height, borderPaint);

                SKRect textRect = new SKRect(x, startY, x + w, startY + height);
                DrawTextWrapped(canvas, headers[i], textRect, textPaint, font);

                x += w;
            }
        }
        /// <summary>
        /// Draws one record as ten cells in the fixed order of the header list; rows with an even
        /// idx get the gray fill.
        /// </summary>
        void DrawRecordRow(SKCanvas canvas, ShippingRecord rec, float[] colWidths, float startX, float startY, int height, int idx, SKPaint fillPaint, SKPaint borderPaint, SKFont font, SKPaint textPaint, bool sorted)
        {
            float x = startX;
            bool shaded = idx % 2 == 0;

            // Local function for cell
            void Cell(string text, int col, bool wrapped = false)
            {
                // Fill goes down before the border, so the border stays visible on shaded cells.
                if (shaded)
                    canvas.DrawRect(x, startY, colWidths[col], height, fillPaint);

                canvas.DrawRect(x, startY, colWidths[col], height, borderPaint);

                SKRect rect = new SKRect(x, startY, x + colWidths[col], startY + height);

                if (wrapped)
                {
                    DrawTextWrapped(canvas, text, rect, textPaint, font);
                }
                else
                {
                    // Single-line text is centred horizontally; the +4 drops the baseline so
                    // 8-point text sits roughly mid-cell.
                    canvas.DrawText(text, rect.MidX, rect.MidY + 4, SKTextAlign.Center, font, textPaint);
                }

                x += colWidths[col];
            }

            // Draw cells
            Cell(rec.WhsShipLoader, 0);
            // The cell order here must match the order of headers and columnPercents.
            Cell(rec.WhsShipStore, 1);
            Cell(rec.WhsShipNumBuckhorn.ToString(), 2);
            Cell(rec.WhsShipNumTote.ToString(), 3);
            Cell(rec.WhsShipNumSkid.ToString(), 4);
            Cell(rec.WhsShipNumPipe.ToString(), 5);
            Cell(rec.WhsShipNumTire.ToString(), 6);
            Cell(rec.WhsShipTireQty.ToString(), 7);
            // Only the invoice column wraps, and only it is wide enough to hold several lines.
            Cell(rec.WhsShipInvoiceNum, 8, true); // wrap wide column
            Cell(rec.WhsShipWeight.ToString(), 9);
        }

        /// <summary>
        /// Draws a bordered blank row; cells are filled only when rowIndex is even, matching
        /// DrawRecordRow's shading.
        /// </summary>
        void DrawEmptyRow(SKCanvas canvas,
                          float[] colWidths,
                          float startX,
                          float startY,
                          float rowHeight,
                          int rowIndex,
                          SKPaint fillPaint,
                          SKPaint borderPaint)
        {
            // Runs across every column width, so the spacer spans the full table.
            float x = startX;

            using var shadedFillPaint = new SKPaint
            {
                Color = rowIndex % 2 == 0 ? fillPaint.Color : fillPaint.Color.WithAlpha(200),
                Style = SKPaintStyle.Fill
            };

            foreach (var colWidth in colWidths)
            {
                var cellRect = new SKRect(x, startY, x + colWidth, startY + rowHeight);
                if (rowIndex % 2 == 0)
                    canvas.DrawRect(cellRect, shadedFillPaint);

                canvas.DrawRect(cellRect, borderPaint);

                x += colWidth;
            }
        }

        void DrawSummaryRow(SKCanvas canvas, List<ShippingRecord> records, float[] colWidths, float startX, float startY, int height, SKPaint fillPaint, SKPaint borderPaint, SKFont headerFont, SKFont bodyFont, SKPaint textPaint)
        {
            float x = startX;
            bool shaded = true;

            // Unlike the body rows, every totals cell is filled, and text can be right-aligned so
            // a label sits against the next cell.
            void Cell(string text, int col, SKFont font = null, SKTextAlign align = SKTextAlign.Center)
            {
                if (shaded)
                    canvas.DrawRect(x, startY, colWidths[col], height, fillPaint);

                canvas.DrawRect(x, startY, colWidths[col], height, borderPaint);

                // Adjust for alignment
                float tx = align == SKTextAlign.Center
                    ? x + colWidths[col] / 2f
                    : x + colWidths[col] - 4;

                // height / 2 is integer division: 20 / 2 + 4 places the baseline at 14.
                canvas.DrawText(text, tx, startY + height / 2 + 4, align, font, textPaint);

                x += colWidths[col];
            }

            // Each column's total is the sum over all records drawn in this table.
            int numBuckhorns = records.Sum(r => r.WhsShipNumBuckhorn);
            int numSkids = records.Sum(r => r.WhsShipNumSkid);
            int numTires = records.Sum(r => r.WhsShipNumTire);
            int numPipes = records.Sum(r => r.WhsShipNumPipe);
            int numTotes = records.Sum(r => r.WhsShipNumTote);
            int numTireSkids = records.Sum(r => r.WhsShipTireQty);

            // The "Total" figure adds only buckhorns, skids and the NumTire counts. For example,
            // buckhorns 2+1, skids 3+0 and NumTire 1+1 give Total: 8.
            int count = numBuckhorns + numSkids + numTires; // summary count based on key items
            int totalWeight = records.Sum(r => r.WhsShipWeight);

            Cell($"Total: {count}", 0, headerFont);
            Cell($"", 1, bodyFont);        // Empty StoreId
            Cell(numBuckhorns.ToString(), 2, bodyFont);
            Cell(numTotes.ToString(), 3, bodyFont);
            Cell(numSkids.ToString(), 4, bodyFont);
            Cell(numPipes.ToString(), 5, bodyFont);
            Cell(numTires.ToString(), 6, bodyFont);
            Cell(numTireSkids.ToString(), 7, bodyFont);
            // Right-aligned 4 points from the cell's right edge, so the label ends next to the
            // weight value.
            Cell("Total Weight:", 8, headerFont, SKTextAlign.Right);
            Cell(totalWeight.ToString(), 9, bodyFont);
        }

        /// <summary>
        /// Draws a titled table of rows at (startX, startY) with 20-point rows and returns the Y
        /// below its last row. With two items that is startY + 20 title + 20 header + 40 = startY +
        /// 80.
        /// </summary>
        float MakeTable<T>(SKCanvas canvas, float maxWidth, string title, List<(string Header, Func<T, string> Value)> columns, float[] colWidths, float startX, float startY, List<T> data) where T : class
        {
            // Padding & margins
            float curX = startX;
            float curY = startY;
            // Red fill under the title; the title rectangle below only strokes a border, so the
            // red stays visible.
            canvas.DrawRect(curX, curY, maxWidth, 20, new SKPaint { Color = SKColors.Red });

            // Paints
            var textFont = new SKFont(SKTypeface.Default, size: 18) { Embolden = true };
            var headerFont = new SKFont(SKTypeface.Default, size: 9) { Embolden = true };
            var bodyFont = new SKFont(SKTypeface.Default, size: 8);
            var textPaint = new SKPaint
            {
                Color = SKColors.Black,
                IsAntialias = true
            };

            var borderPaint = new SKPaint
            {
                Color = SKColors.Black,
                StrokeWidth = 1,
                IsStroke = true
            };

            var fillPaint = new SKPaint
            {
                Color = SKColor.Parse("#FFCC4D")
            };


            // Draw Title
            canvas.DrawRect(curX, curY, maxWidth, 20, borderPaint);
            // The title baseline sits 14 points into the 20-point bar.
            canvas.DrawText(title, new SKPoint(curX + (maxWidth / 2), curY + 14), SKTextAlign.Center, headerFont, textPaint);
            curY += 20;

            DrawHeaderRow(canvas,
            columns.Select(c => c.Header).ToList(),
            colWidths, curX, curY,
            20, // Consistent row height
            borderPaint, textPaint, headerFont);


            curY += 20;

            // Draws a cell at curX and moves curX right by that cell's width.
            void Cell(string text, int col, bool wrapped = false)
            {
                canvas.DrawRect(curX, curY, colWidths[col], 20, borderPaint);

                SKRect rect = new SKRect(curX, curY, curX + colWidths[col], curY + 20);

                if (wrapped)
                {
                    DrawTextWrapped(canvas, text, rect, textPaint, bodyFont);
                }
                else
                {
                    canvas.DrawText(text, rect.MidX, rect.MidY + 4, SKTextAlign.Center, bodyFont, textPaint);
                }

                curX += colWidths[col];
            }

            // An empty list gives one full-width "nothing to show" row, so every table keeps a
            // visible body.
            if (data.Count == 0)
            {
                canvas.DrawRect(curX, curY, maxWidth, 20, borderPaint);
                canvas.DrawText("nothing to show", new SKPoint(curX + (maxWidth / 2), curY + 14), SKTextAlign.Center, headerFont, textPaint);
                curY += 20;
            }
            else
            {
                foreach (var item in data)
                {
                    foreach (var col in columns)
                    {
                        // Every cell takes the width of column 0, so columns line up only while
                        // all widths passed in are equal, as they are here.
                        Cell(col.Value(item), 0);
                    }
                    curY += 20;
                    // Resets to the left edge for the next row.
                    curX = startX;
                }
            }

            return curY;
        }

        /// <summary>
        /// Draws a two-column table with headers stacked down the left and values down the right. A
        /// null data prints "Nothing to show" in each value cell. Returns startY + 20 + 20 ×
        /// columns, for example startY + 60 for the two TW rows.
        /// </summary>
        float MakeVerticalTable<T>(SKCanvas canvas, float maxWidth, string title, List<(string Header, Func<T, string> Value)> columns, float[] colWidths, float startX, float startY, T data) where T : class
        {
            float curX = startX;
            float curY = startY;

            // Paints
            var textFont = new SKFont(SKTypeface.Default, size: 18) { Embolden = true };
            var headerFont = new SKFont(SKTypeface.Default, size: 9) { Embolden = true };
            var bodyFont = new SKFont(SKTypeface.Default, size: 8);
            var textPaint = new SKPaint
            {
                Color = SKColors.Black,
                IsAntialias = true
            };

            var borderPaint = new SKPaint
            {
                Color = SKColors.Black,
                StrokeWidth = 1,
                IsStroke = true
            };

            var fillPaint = new SKPaint
            {
                Color = SKColor.Parse("#FFCC4D")
            };

            int rowHeight = 20;

            // Draw Title
            canvas.DrawRect(curX, curY, maxWidth, rowHeight, new SKPaint { Color = SKColors.Yellow });
            canvas.DrawRect(curX, curY, maxWidth, rowHeight, borderPaint);
            canvas.DrawText(title, new SKPoint(curX + (maxWidth / 2), curY + 14), SKTextAlign.Center, headerFont, textPaint);
            curY += rowHeight;

            float rowY = curY;
            float colWidth = colWidths[0];

            // Draw Headers
            foreach (var header in columns.Select(c => c.Header).ToList())
            {               
                // Header cells run down the first column at colWidths[0], one 20-point row each.
                canvas.DrawRect(curX, rowY, colWidth, rowHeight, borderPaint);
                canvas.DrawText(header, new SKPoint(curX + (colWidth / 2), rowY + 14), SKTextAlign.Center, headerFont, textPaint);
                rowY += rowHeight;
            }
            curX = curX + colWidth;

            rowY = curY;
            colWidth = colWidths[1];

            // Draw Table
            foreach (var col in columns)
            {
                // Values start again at the first data row in the second column, so each value
                // lines up beside its header.
                canvas.DrawRect(curX, rowY, colWidth, rowHeight, borderPaint);
                SKRect rect = new SKRect(curX, rowY, curX + colWidth, rowY + rowHeight);
                canvas.DrawText((data != null) ? col.Value(data) : "Nothing to show", rect.MidX, rect.MidY + 4, SKTextAlign.Center, bodyFont, textPaint);
                rowY += rowHeight;
            }

            return rowY;
        }

        void DrawTextWrapped(SKCanvas canvas, string text, SKRect rect, SKPaint paint, SKFont font)
        {
            // Split text into lines that fit inside rect.Width
            var lines = new List<string>();
            // Text with a comma is split on commas and rejoined with "," and no space; otherwise
            // it is split on spaces. Blank pieces are dropped.
            bool splitByComma = text.Contains(",");
            string[] words = splitByComma ? text.Split(',') : text.Split(' ');
            string joinChar = splitByComma ? "," : " ";

            string currentLine = "";

            foreach (var sn in words)
            {
                string word = sn.Trim();
                if (string.IsNullOrWhiteSpace(word)) continue;

                string testLine = string.IsNullOrEmpty(currentLine) ? word : currentLine + joinChar + word;
                SKRect testBounds;
                testBounds = new SKRect();
                paint.MeasureText(testLine, ref testBounds);

                // Greedy fill: words are added until the line, measured with the paint, exceeds
                // the cell width minus 4. A single word wider than the cell still gets a line of
                // its own and is not cut.
                if (testBounds.Width > rect.Width - 4) // small padding
                {
                    if (!string.IsNullOrEmpty(currentLine))
                        lines.Add(currentLine);
                    currentLine = word;
                }
                else
                {
                    currentLine = testLine;
                }
            }

            if (!string.IsNullOrEmpty(currentLine))
                lines.Add(currentLine);

            // Calculate total text height
            var metrics = font.Metrics;
            // Ascent is negative, so Descent - Ascent is the full line height.
            float lineHeight = metrics.Descent - metrics.Ascent;
            float totalHeight = lines.Count * lineHeight;

            // Center the text vertically in the rect
            float startY = rect.Top + (rect.Height - totalHeight) / 2 - metrics.Ascent;
            // Draw each line
            foreach (var line in lines)
            {
                // Each line is centred. startY starts at the first baseline, which is the top plus
                // half the spare height minus Ascent, so the block is centred vertically.
                float x = rect.MidX;
                canvas.DrawText(line, x, startY, SKTextAlign.Center, font, paint);
                startY += lineHeight;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Deletes every file and subdirectory in the app cache directory; any I/O error is
        /// swallowed, so initialization continues even if some files remain.
        /// </summary>
        void ClearCacheDirectory()
        {
            try
            {
                string cacheDir = FileSystem.CacheDirectory;

                if (Directory.Exists(cacheDir))
                {
                    // Delete all files
                    foreach (var file in Directory.GetFiles(cacheDir))
                    {
                        // Files are deleted before subdirectories, and each subdirectory is then
                        // removed recursively with its contents.
                        File.Delete(file);
                    }

                    // Delete subdirectories
                    foreach (var subDir in Directory.GetDirectories(cacheDir))
                    {
                        Directory.Delete(subDir, true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
