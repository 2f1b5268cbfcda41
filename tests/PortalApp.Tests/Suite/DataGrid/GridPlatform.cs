// Test helper: a dispatcher that runs at once, and a grid bound to parts as a page would bind it.
using System.Collections.ObjectModel;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Dispatching;

namespace PortalApp.Tests.Suite.DataGrid;

public class Part {
    public string Name { get; set; }
    public int Qty { get; set; }
    public string Bin { get; set; }
}

static class GridPlatform {
    // One dispatcher for the whole test run: the gauges' (it dispatches at once, as this one did).
    static GridPlatform() => Gauges.GaugePlatform.Init();

    public static DataGridView Grid(params Part[] parts) {
        var grid = new DataGridView();
        grid.Columns.Add(new TextColumn { FieldName = "Name" });
        grid.Columns.Add(new NumberColumn { FieldName = "Qty" });
        grid.Columns.Add(new TextColumn { FieldName = "Bin" });
        grid.ItemsSource = new ObservableCollection<Part>(parts);
        grid.Initialize();
        return grid;
    }
    public static Part[] Parts() => new[] {
        new Part { Name = "Brake pad", Qty = 4, Bin = "A1" },
        new Part { Name = "Air filter", Qty = 1, Bin = "B2" },
        new Part { Name = "Oil filter", Qty = 7, Bin = "A1" },
        new Part { Name = "Wiper", Qty = 2, Bin = "C3" },
    };
    /// <summary>The names of the data rows as shown, top to bottom.</summary>
    public static List<string> Names(DataGridView grid) => Enumerable.Range(0, grid.VisibleRowCount)
        .Select(grid.GetRowHandleByVisibleIndex).Where(h => !grid.IsGroupRow(h))
        .Select(h => ((Part)grid.GetRowItem(h)).Name).ToList();
    public static void TapHeader(DataGridView grid, string fieldName) =>
        grid.ElementTap(-1, grid.VisibleColumns.ToList().FindIndex(c => c.FieldName == fieldName), DataGridElement.Header);
    public static void TapRow(DataGridView grid, int visibleIndex, string fieldName = "Name") =>
        grid.ElementTap(visibleIndex, grid.VisibleColumns.ToList().FindIndex(c => c.FieldName == fieldName), DataGridElement.Row);
}
