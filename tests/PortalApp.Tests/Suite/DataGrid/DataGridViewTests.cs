// The data grid bound to a list, through its own sorting, filtering, selection, grouping and summaries.
using System.Collections.ObjectModel;
using System.Data;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Controls;
using Xunit;
using static PortalApp.Tests.Suite.DataGrid.GridPlatform;

namespace PortalApp.Tests.Suite.DataGrid;

/// <summary>
/// The shared Parts rows, in source order, are Brake pad (bin A1, qty 4), Air filter (B2), Oil
/// filter (A1, qty 7) and Wiper (C3). Air filter and Wiper hold 3 between them, with Air filter the
/// smaller.
/// </summary>
public class DataGridViewTests {
    [Fact]
    public void HeaderTapsCycleTheSortAndOnlyOneColumnSorts() {
        var grid = Grid(Parts());
        // The first tap sorts ascending and the second descending, so Air filter, with the
        // smallest quantity, leads and then trails.
        TapHeader(grid, "Qty");
        Assert.Equal(new[] { "Air filter", "Wiper", "Brake pad", "Oil filter" }, Names(grid));
        TapHeader(grid, "Qty");
        Assert.Equal(new[] { "Oil filter", "Brake pad", "Wiper", "Air filter" }, Names(grid));
        // In the default sort mode, tapping another column clears the sort on Qty and sorts by
        // Name alone.
        TapHeader(grid, "Name");
        Assert.Equal(DataSortOrder.None, grid.Columns["Qty"].SortOrder);
        Assert.Equal(new[] { "Air filter", "Brake pad", "Oil filter", "Wiper" }, Names(grid));
    }

    [Fact]
    public void MultipleSortModeSortsByEachSortedColumnInTurn() {
        var grid = Grid(Parts());
        grid.SortMode = GridSortMode.Multiple;
        // The third argument is the sort index: rows sort by Bin first, then by Qty descending
        // within a bin, so A1 puts Oil filter (7) before Brake pad (4).
        grid.SortBy("Bin", DataSortOrder.Ascending, 0);
        grid.SortBy("Qty", DataSortOrder.Descending, 1);
        Assert.Equal(new[] { "Oil filter", "Brake pad", "Air filter", "Wiper" }, Names(grid));
    }

    [Fact]
    public void FilterStringShowsTheFittingRowsAndClearFilterBringsAllBack() {
        var grid = Grid(Parts());
        // Both conditions must hold; the A1 rows with Qty over 1 are Brake pad (4) and Oil filter
        // (7).
        grid.FilterString = "[Qty] > 1 And [Bin] = 'A1'";
        Assert.Equal(new[] { "Brake pad", "Oil filter" }, Names(grid));
        Assert.Equal(2, grid.VisibleRowCount);
        Assert.Equal(grid.FilterString, grid.ActualFilterString);
        grid.ClearFilter();
        Assert.Equal(4, grid.VisibleRowCount);
        Assert.Equal(string.Empty, grid.ActualFilterString);
    }

    [Fact]
    public void FilterStringThatDoesNotParseFiltersNothing() {
        var grid = Grid(Parts());
        // An incomplete expression leaves FilterExpression null rather than throwing, and all four
        // rows stay visible.
        grid.FilterString = "[Qty] >";
        Assert.Null(grid.FilterExpression);
        Assert.Equal(4, grid.VisibleRowCount);
    }

    [Fact]
    public void AutoFilterValueMatchesTextStartsOrWithPercentAnywhereAndNumbersExactly() {
        var grid = Grid(Parts());
        // Text matches names that start with it regardless of case, so "air" finds Air filter; a
        // leading % matches the text anywhere in the name.
        grid.Columns["Name"].AutoFilterValue = "air";
        Assert.Equal(new[] { "Air filter" }, Names(grid));
        grid.Columns["Name"].AutoFilterValue = "%filter";
        Assert.Equal(new[] { "Air filter", "Oil filter" }, Names(grid));
        // A number must match exactly, and the Name filter still applies: only Oil filter has Qty
        // 7 and contains "filter".
        grid.Columns["Qty"].AutoFilterValue = 7;
        Assert.Equal(new[] { "Oil filter" }, Names(grid));
        // After the merged Bin condition is cleared, FilterExpression is null even though the Name
        // and Qty column filters are still set.
        grid.MergeColumnFilters("[Bin] = 'C3'");
        grid.ClearColumnFilter("Bin");
        Assert.Null(grid.FilterExpression);
    }

    [Fact]
    public void RowTapSelectsTheRowRunsTheCommandAndRaisesTap() {
        var grid = Grid(Parts());
        // Row 0, Brake pad, starts out selected.
        Assert.Equal(0, grid.SelectedRowHandle);
        object commanded = null;
        DataGridGestureEventArgs tap = null; object tapItem = null;
        DevExpress.Maui.DataGrid.SelectionChangedEventArgs changed = null;
        grid.RowTapCommand = new Command(x => commanded = x);
        grid.Tap += (s, e) => { tap = e; tapItem = e.Item; Assert.Equal("Bin", e.FieldName); };
        grid.SelectionChanged += (s, e) => changed = e;
        // Tapping the Bin cell of row 2 selects Oil filter, passes it to RowTapCommand, raises Tap
        // with that item and field name, and raises SelectionChanged.
        TapRow(grid, 2, "Bin");
        var oil = grid.GetRowItem(2);
        Assert.Equal("Oil filter", ((Part)oil).Name);
        Assert.Same(oil, grid.SelectedItem);
        Assert.Same(oil, commanded);
        Assert.Same(oil, tapItem);
        Assert.NotNull(changed);
    }

    [Fact]
    public void SelectionStaysOnItsItemWhenRowsMoveAndLeavesWhenItIsRemoved() {
        var grid = Grid(Parts());
        var wiper = grid.GetRowItem(3);
        grid.SelectedItem = wiper;
        // Sorting by Qty moves Wiper from handle 3 to handle 1, and the selection follows the item
        // rather than the handle.
        grid.SortBy("Qty");
        Assert.Equal(1, grid.SelectedRowHandle);
        Assert.Same(wiper, grid.SelectedItem);
        var parts = (ObservableCollection<Part>)grid.ItemsSource;
        // Removing another row keeps the selection; removing the selected item clears it to
        // InvalidRowHandle.
        parts.RemoveAt(0);
        Assert.Same(wiper, grid.SelectedItem);
        parts.Remove((Part)wiper);
        Assert.Null(grid.SelectedItem);
        Assert.Equal(DataGridView.InvalidRowHandle, grid.SelectedRowHandle);
    }

    [Fact]
    public void MultipleSelectionTogglesTappedRowsAndNoneSelectsNothing() {
        var grid = Grid(Parts());
        grid.SelectionMode = DevExpress.Maui.DataGrid.SelectionMode.Multiple;
        // Row 0 is already selected, so tapping rows 1 and 3 leaves three rows selected; tapping
        // row 1 again deselects it.
        TapRow(grid, 1);
        TapRow(grid, 3);
        Assert.Equal(new[] { "Air filter", "Brake pad", "Wiper" }, grid.SelectedItems.Cast<Part>().Select(p => p.Name).OrderBy(x => x));
        TapRow(grid, 1);
        Assert.Equal(new[] { "Brake pad", "Wiper" }, grid.SelectedItems.Cast<Part>().Select(p => p.Name));
        Assert.True(((DevExpress.Maui.DataGrid.Internal.IGridDataProvider)grid).IsSelected(3));
        // With selection turned off, setting a handle has no effect and reads back as invalid.
        grid.SelectionMode = DevExpress.Maui.DataGrid.SelectionMode.None;
        grid.SelectedRowHandle = 2;
        Assert.Equal(DataGridView.InvalidRowHandle, grid.SelectedRowHandle);
    }

    [Fact]
    public void GroupByShowsGroupRowsAndCollapsingHidesTheirRows() {
        var grid = Grid(Parts());
        // Three bins give three group rows over four data rows, seven in all. Collapsing A1 hides
        // its two rows and leaves five.
        grid.GroupBy("Bin");
        Assert.True(grid.IsGrouped);
        Assert.Equal(7, grid.VisibleRowCount);
        int first = grid.GetRowHandleByVisibleIndex(0);
        Assert.True(grid.IsGroupRow(first));
        // The first visible row is the A1 group row, which holds Brake pad and Oil filter.
        Assert.Equal("A1", grid.GetGroupValue(first));
        Assert.Equal(2, grid.GetChildRowCount(first));
        grid.CollapseGroupRow(first);
        Assert.Equal(5, grid.VisibleRowCount);
        Assert.Equal(new[] { "Air filter", "Wiper" }, Names(grid));
    }

    [Fact]
    public void TotalSummariesFollowTheFilterAndUseTheirFormat() {
        var grid = Grid(Parts());
        // Qty sums to 14 over all rows; filtering to A1 leaves 4 + 7 = 11, so the summary counts
        // only the rows that pass the filter.
        var sum = new GridColumnSummary { FieldName = "Qty", Type = DataSummaryType.Sum, DisplayFormat = "0" };
        var count = new GridColumnSummary { FieldName = "Qty", Type = DataSummaryType.Count };
        grid.TotalSummaries.Add(sum);
        grid.TotalSummaries.Add(count);
        Assert.Equal(14m, sum.SummaryValue);
        grid.FilterString = "[Bin] = 'A1'";
        Assert.Equal(11m, sum.SummaryValue);
        // The summaries for column 1 come back as separate strings: the Sum, with its "0" format,
        // gives 11, and the Count, with no format, gives Count=2.
        Assert.Equal("11" + Environment.NewLine + "Count=2", ((DevExpress.Maui.DataGrid.Internal.IGridDataProvider)grid).GetTotalSummary(1).Aggregate((a, b) => a + Environment.NewLine + b));
    }

    [Fact]
    public void CustomSummaryRunsStartCalculateFinalizeAndTakesTheTotal() {
        var grid = Grid(Parts());
        var steps = new List<DataSummaryProcess>();
        // Start sets an empty string and each Calculate appends the row's Bin, which builds
        // A1B2A1C3 in row order. The expected steps are Start, one Calculate for each of the four
        // rows, then Finalize.
        grid.CustomSummary += (s, e) => {
            steps.Add(e.SummaryProcess);
            if(e.SummaryProcess == DataSummaryProcess.Start) e.TotalValue = "";
            if(e.SummaryProcess == DataSummaryProcess.Calculate) e.TotalValue = (string)e.TotalValue + e.FieldValue;
        };
        var summary = new GridColumnSummary { FieldName = "Bin", Type = DataSummaryType.Custom };
        grid.TotalSummaries.Add(summary);
        Assert.Equal("A1B2A1C3", summary.SummaryValue);
        Assert.Equal(new[] { DataSummaryProcess.Start, DataSummaryProcess.Calculate, DataSummaryProcess.Calculate, DataSummaryProcess.Calculate, DataSummaryProcess.Calculate, DataSummaryProcess.Finalize }, steps.Take(6));
    }

    [Fact]
    public void DataTableMakesItsOwnColumnsUnlessTheHandlerCancels() {
        var table = new DataTable();
        table.Columns.Add("Company", typeof(string));
        table.Columns.Add("Picked", typeof(int));
        table.Rows.Add("North", 3);
        var grid = new DataGridView();
        // Cancelling in AutoGeneratingColumn drops Company, so only Picked is generated, and its
        // int type makes it a NumberColumn.
        grid.AutoGeneratingColumn += (s, e) => e.Cancel = e.Column.FieldName == "Company";
        grid.ItemsSource = table;
        grid.Initialize();
        Assert.Equal(new[] { "Picked" }, grid.Columns.Select(c => c.FieldName));
        Assert.IsType<NumberColumn>(grid.Columns[0]);
        Assert.Equal(3, grid.GetCellValue(0, "Picked"));
    }

    [Fact]
    public void AnEditThatDoesNotConvertOrFailsValidationIsNotWritten() {
        var grid = Grid(Parts());
        var provider = (DevExpress.Maui.DataGrid.Internal.IGridDataProvider)grid;
        string reported = null;
        grid.ValidationError += (s, e) => reported = e.ErrorContent;
        // SetCellValue returns an error, or null on success. "many" can't be converted to int, so
        // an error comes back and ValidationError is raised.
        Assert.NotNull(provider.SetCellValue("Qty", 0, "many"));
        Assert.NotNull(reported);
        // ValidateCell receives the value already converted to int, so "-3" is refused by this
        // rule, and only 9 is written.
        grid.ValidateCell += (s, e) => e.ErrorContent = (int)e.NewValue < 0 ? "No negative stock" : null;
        Assert.Equal("No negative stock", provider.SetCellValue("Qty", 0, "-3"));
        Assert.Null(provider.SetCellValue("Qty", 0, "9"));
        Assert.Equal(9, grid.GetCellValue(0, "Qty"));
    }

    [Fact]
    public async Task BestFitWidensAutoColumnsToTheirWidestText() {
        var grid = Grid(Parts());
        grid.AutoBestFitColumns = true;
        DevExpress.Maui.Core.Internal.ViewHelper.ToHandler(grid);
        await grid.CalcBestFitAsync();
        // Name holds much longer texts than Bin's two-character codes, so its best-fit width must
        // be the larger of the two, and both must be above zero.
        double name = grid.Columns["Name"].BestFitWidth, bin = grid.Columns["Bin"].BestFitWidth;
        Assert.True(name > bin && bin > 0, $"{name} {bin}");
        ((ObservableCollection<Part>)grid.ItemsSource).Add(new Part { Name = "Transmission cooler line", Qty = 1, Bin = "D4" });
        // After a longer name is added, recalculating only the Name column widens it beyond its
        // earlier width.
        await grid.CalcBestFitAsync(grid.Columns["Name"]);
        Assert.True(grid.Columns["Name"].BestFitWidth > name);
    }
}
