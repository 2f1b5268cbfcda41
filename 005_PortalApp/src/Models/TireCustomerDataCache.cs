/*
 * Loads the customer workbook packaged with the app into one shared static list of TireCustomer
 * records. Initialize awaits LoadExcel, which opens the workbook, reads the shared string table
 * and walks each sheet whose name appears as a value in RegionMapping. For each run name mapped to
 * that sheet, ReadWorksheet turns its rows into customers, finding cells by column index through
 * GetColumnIndex and reading them through GetCellValue and GetIntValue. Each customer is stamped
 * with its run name before it is added to the result.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;

namespace PortalApp.Models;

public static class TireCustomerDataCache
{
    /// <summary>
    /// Null until Initialize has been awaited; each call to Initialize replaces the whole list
    /// rather than adding to it.
    /// </summary>
    public static List<TireCustomer> Customers { get; private set; }=default!;
    
    public static async Task Initialize()
    {
    	Customers = await LoadExcel();
    }
	
    /// <summary>
    /// Any exception while opening or reading the workbook is swallowed, so the caller gets the
    /// customers collected before the failure, which may be an empty list.
    /// </summary>
    private static async Task<List<TireCustomer>> LoadExcel()
    {
        var customers = new List<TireCustomer>();

        try
        {
            using var stream = await FileSystem.OpenAppPackageFileAsync("Alltirecustomers.xlsx");
            using var spreadsheet = SpreadsheetDocument.Open(stream, false);

            var workbookPart = spreadsheet.WorkbookPart;
            if (workbookPart == null)
                return customers;

            // Kept in file order because string cells store a position in this table; a workbook
            // without the table gives an empty list, and such cells then keep their raw index
            // text.
            var sharedStrings = workbookPart.SharedStringTablePart?.SharedStringTable
                .Elements<SharedStringItem>()
                .Select(x => x.InnerText)
                .ToList() ?? new List<string>();

            var sheets = workbookPart.Workbook.Sheets?.Elements<Sheet>();
            if (sheets == null)
                return customers;

            foreach (var sheet in sheets)
            {
                if (sheet.Name == null || sheet.Id == null)
                    continue;

                var sheetName = sheet.Name!.Value!;

                // Find every RunName for this sheet from mapping
                var runNames = RegionMapping.Where(x => x.Value == sheetName).Select(x => x.Key).ToList();

                // Sheets with no run in RegionMapping are skipped.
                if (runNames.Count == 0)
                    continue;
                    
                var worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id!.Value!);
                // A sheet named by several runs is read once per run, so each run gets its own
                // customer objects: two run names pointing at one sheet with 50 visible data rows
                // add 100 customers.
                foreach (var runName in runNames)
                {
                    var sheetCustomers = ReadWorksheet(worksheetPart, sharedStrings, sheetName);

                    // Set RunName for all customers from this sheet
                    foreach (var customer in sheetCustomers)
                    {
                        customer.RunName = runName;
                    }
                    customers.AddRange(sheetCustomers);
                }
            }
        }
        catch (Exception)
        {
        }

        return customers;
    }

    /// <summary>
    /// Turns every visible row except row number 1 into a customer, reading the fixed columns A
    /// through J; a missing cell gives an empty string or 0.
    /// </summary>
    private static List<TireCustomer> ReadWorksheet(WorksheetPart worksheetPart, List<string> sharedStrings, string sheetName)
	{
	    var customers = new List<TireCustomer>();
	    var sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
	    
	    if (sheetData == null)
	        return customers;
	    
	    var rows = sheetData.Elements<Row>().ToList();
	    	    
	    foreach (var row in rows)
	    {
	        // Skip hidden rows entirely
	        if (row.Hidden?.Value == true)
	            continue;
	        
	        // Skip header row
	        if (row.RowIndex?.Value == 1)
	            continue;
	                
	        // Keyed by zero-based column, so gaps in a sparse row leave keys absent instead of
	        // shifting later columns; two cells resolving to the same column make ToDictionary
	        // throw, which ends the whole load in LoadExcel.
	        var cells = row.Elements<Cell>().Where(x => x.CellReference != null).ToDictionary(x => GetColumnIndex(x.CellReference!.Value!), x => x);
	        
	        var tireAccount = GetCellValue(cells, 0, sharedStrings);
	        var via = GetCellValue(cells, 1, sharedStrings);
	        var viaCode = GetIntValue(cells, 2, sharedStrings);
	        var qtyTires = GetIntValue(cells, 3, sharedStrings);
	        var name = GetCellValue(cells, 4, sharedStrings);
	        var addr1 = GetCellValue(cells, 5, sharedStrings);
	        var addr2 = GetCellValue(cells, 6, sharedStrings);
	        var city = GetCellValue(cells, 7, sharedStrings);
	        var prov = GetCellValue(cells, 8, sharedStrings);
	        var pc = GetCellValue(cells, 9, sharedStrings);
	                        
	        var customer = new TireCustomer
	        {
	            TireAccount = tireAccount,
	            Via = via,
	            ViaCode = viaCode,
	            QtyTires = qtyTires,
	            Name = name,
	            Addr1 = addr1,
	            Addr2 = addr2,
	            City = city,
	            Prov = prov,
	            PC = pc
	        };
	        
	        customers.Add(customer);
	    }
	    	    
	    return customers;
	}

    /// <summary>
    /// Unlike the overload above, this skips the first row element by its position rather than its
    /// row number, and it keeps hidden rows.
    /// </summary>
    private static List<TireCustomer> ReadWorksheet(WorksheetPart worksheetPart, List<string> sharedStrings)
    {
        var customers = new List<TireCustomer>();
        
        var sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
        if (sheetData == null)
            return customers;

        bool isFirstRow = true;
        
        foreach (var row in sheetData.Elements<Row>())
        {
            if (isFirstRow)
            {
                isFirstRow = false;
                continue;
            }
            
            var cells = row.Elements<Cell>().Where(x => x.CellReference != null).ToDictionary(x => GetColumnIndex(x.CellReference!.Value!), x => x);
            
            var customer = new TireCustomer
            {
                TireAccount = GetCellValue(cells, 0, sharedStrings),
                Via = GetCellValue(cells, 1, sharedStrings),
                ViaCode = GetIntValue(cells, 2, sharedStrings),
                QtyTires = GetIntValue(cells, 3, sharedStrings),
                Name = GetCellValue(cells, 4, sharedStrings),
                Addr1 = GetCellValue(cells, 5, sharedStrings),
                Addr2 = GetCellValue(cells, 6, sharedStrings),
                City = GetCellValue(cells, 7, sharedStrings),
                Prov = GetCellValue(cells, 8, sharedStrings),
                PC = GetCellValue(cells, 9, sharedStrings)
            };
            
            customers.Add(customer);
        }
        
        return customers;
    }

    /// <summary>
    /// Returns the cell's stored text, swapped for the shared string at that index when the cell is
    /// typed as a shared string: a shared-string cell holding 3 returns the fourth table entry.
    /// </summary>
    private static string GetCellValue(Dictionary<int, Cell> cells, int columnIndex, List<string> sharedStrings)
    {
        if (!cells.TryGetValue(columnIndex, out var cell))
            return "";
    
        var val = cell.CellValue?.Text ?? "";

        if (cell.DataType?.Value == CellValues.SharedString && int.TryParse(val, out var idx))
        {
            if (idx >= 0 && idx < sharedStrings.Count)
                val = sharedStrings[idx];
        }
    
        return val;
    }
    private static int GetIntValue(Dictionary<int, Cell> cells, int columnIndex, List<string> sharedStrings)
    {
        var value = GetCellValue(cells, columnIndex, sharedStrings);
        // Text that is not an integer, such as an empty cell or 2.5, becomes 0, so 0 cannot be
        // told apart from a missing value.
        return int.TryParse(value, out int result) ? result : 0;
    }

    /// <summary>
    /// Reads the leading letters of a reference as a base-26 number and makes it zero-based: C7
    /// gives 3, then 2, and AB12 gives 1*26+2 = 28, then 27; an empty reference gives -1.
    /// </summary>
    private static int GetColumnIndex(string cellReference)
    {
        if (string.IsNullOrEmpty(cellReference))
            return -1;
        
        int columnIndex = 0;
        foreach (char c in cellReference)
        {
            if (!char.IsLetter(c))
                break;
            columnIndex = columnIndex * 26 + (c - 'A' + 1);
        }
        return columnIndex - 1;
    }
    
    /// <summary>
    /// Keys are run names and values are sheet names, so several runs can share one sheet;
    /// LoadExcel searches the map by value.
    /// </summary>
    private static Dictionary<string, string> RegionMapping = new()
	{
	    { "Valley East", "Val NE" },
	    { "Valley West", "Val NW" },
	    { "Lanark AM", "Lanark" },
	    { "Lanark PM", "Lanark" },
	    { "Ottawa East AM", "Ott E-Cas" },
	    { "Ottawa East PM", "Ott E-Cas" }
	};
}
