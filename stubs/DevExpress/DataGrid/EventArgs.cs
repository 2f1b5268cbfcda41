// Stand-ins for the suite's grid event arguments: the values each of the grid's raisers fills with Set
// (and empties with Clear) before its handlers run, as the grid's own files and the app's handlers read them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using DevExpress.Data.Filtering;
using DevExpress.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DevExpress.Maui.Core.Internal;
using TextDecorations = Microsoft.Maui.TextDecorations;

namespace DevExpress.Maui.DataGrid {
    public enum DataGridGestureType { Tap, TapConfirmed, DoubleTap, LongPress, Swipe }

    public class AutoGeneratingColumnEventArgs : CancelEventArgs {
        public AutoGeneratingColumnEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; }
    }
    public abstract class ColumnEventArgs : EventArgs {
        protected ColumnEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; }
    }
    public class CustomSortEventArgs : ColumnEventArgs {
        internal CustomSortEventArgs(GridColumn column) : base(column) { }
        public int SourceIndex1 { get; private set; }
        public int SourceIndex2 { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public int? Result { get; set; }
        internal void Set(int sourceIndex1, int sourceIndex2, object value1, object value2) { SourceIndex1 = sourceIndex1; SourceIndex2 = sourceIndex2; Value1 = value1; Value2 = value2; Result = null; }
        internal void Clear() => Set(-1, -1, null, null);
    }
    public class CustomGroupEventArgs : ColumnEventArgs {
        internal CustomGroupEventArgs(GridColumn column) : base(column) { }
        public int SourceIndex1 { get; private set; }
        public int SourceIndex2 { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public bool? GroupsEqual { get; set; }
        internal void Set(int sourceIndex1, int sourceIndex2, object value1, object value2) { SourceIndex1 = sourceIndex1; SourceIndex2 = sourceIndex2; Value1 = value1; Value2 = value2; GroupsEqual = null; }
        internal void Clear() => Set(-1, -1, null, null);
    }
    public class CustomUnboundDataEventArgs : ColumnEventArgs {
        internal CustomUnboundDataEventArgs(GridColumn column) : base(column) { }
        public int SourceIndex { get; private set; }
        public object Item { get; private set; }
        public object Value { get; set; }
        public bool IsGetData { get; private set; }
        public bool IsSetData => !IsGetData;
        internal void Set(int sourceIndex, object item, object value, bool isGetData) { SourceIndex = sourceIndex; Item = item; Value = value; IsGetData = isGetData; }
        internal void Clear() => Set(-1, null, null, false);
    }
    public class CustomGroupDisplayTextEventArgs : ColumnEventArgs {
        internal CustomGroupDisplayTextEventArgs(GridColumn column) : base(column) { }
        public int RowHandle { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
        internal void Set(int rowHandle, object value, string displayText) { RowHandle = rowHandle; Value = value; DisplayText = displayText; }
        internal void Clear() => Set(DataGridView.InvalidRowHandle, null, null);
    }
    public class CustomCellDisplayTextEventArgs : ColumnEventArgs {
        internal CustomCellDisplayTextEventArgs(GridColumn column) : base(column) { }
        public int RowHandle { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
        internal void Set(int rowHandle, object value, string displayText) { RowHandle = rowHandle; Value = value; DisplayText = displayText; }
        internal void Clear() => Set(DataGridView.InvalidRowHandle, null, null);
    }
    public class CustomFilterEventArgs : EventArgs {
        public int SourceIndex { get; private set; }
        public object Item { get; private set; }
        public bool Visible { get; set; }
        internal void Set(int sourceIndex, object item, bool visible) { SourceIndex = sourceIndex; Item = item; Visible = visible; }
        internal void Clear() => Set(-1, null, false);
    }
    /// <summary>The grid's view of one step of a custom summary; TotalValue is read and written through to the data side.</summary>
    public class CustomSummaryEventArgs : EventArgs {
        DevExpress.Data.CustomSummaryEventArgs source;
        public string FieldName => source?.FieldName;
        public DataSummaryProcess SummaryProcess => (DataSummaryProcess)(int)(source?.SummaryProcess ?? DevExpress.Data.CustomSummaryProcess.Start);
        public object FieldValue => source?.FieldValue;
        public int RowHandle => source?.RowHandle ?? DataGridView.InvalidRowHandle;
        public bool IsTotalSummary => source?.IsTotalSummary ?? false;
        public bool IsGroupSummary => !IsTotalSummary;
        public object TotalValue { get => source?.TotalValue; set { if(source != null) source.TotalValue = value; } }
        internal void Set(DevExpress.Data.CustomSummaryEventArgs e) { source = e; }
        internal void Clear() { source = null; }
    }
    public class CustomizeCellEventArgs : EventArgs {
        public int RowHandle { get; set; }
        public string FieldName { get; set; }
    }
    public class SelectionChangedEventArgs : EventArgs {
        public int SelectedRowHandle { get; private set; }
        public object SelectedItem { get; private set; }
        public IReadOnlyList<object> AddedItems { get; private set; }
        public IReadOnlyList<object> RemovedItems { get; private set; }
        internal void Set(int rowHandle, object item, IReadOnlyList<object> added, IReadOnlyList<object> removed) { SelectedRowHandle = rowHandle; SelectedItem = item; AddedItems = added; RemovedItems = removed; }
        internal void Clear() => Set(DataGridView.InvalidRowHandle, null, null, null);
    }
    public class DataGridGestureEventArgs : EventArgs {
        DataGridView grid;
        public int RowHandle { get; private set; } = DataGridView.InvalidRowHandle;
        public string FieldName { get; private set; }
        public DataGridElement Element { get; private set; }
        public DataGridGestureType GestureType { get; private set; }
        /// <summary>The cell as "rowHandle:fieldName".</summary>
        public CellIndex Position => new CellIndex(RowHandle, FieldName);
        /// <summary>The tapped row's item, looked up when read; null outside a data row.</summary>
        public object Item => grid?.GetRowItem(RowHandle);
        public GridColumn Column => FieldName == null ? null : grid?.Columns[FieldName];
        internal void Set(DataGridView grid, int rowHandle, string fieldName, DataGridElement element) {
            this.grid = grid; RowHandle = rowHandle; FieldName = fieldName; Element = element;
        }
        internal void Clear() => Set(null, DataGridView.InvalidRowHandle, null, default);
    }
    public class DataGridViewScrolledEventArgs : EventArgs {
        public double DeltaX { get; private set; }
        public double DeltaY { get; private set; }
        public double OffsetX { get; private set; }
        public double OffsetY { get; private set; }
        public int FirstVisibleRowHandle { get; private set; }
        public int LastVisibleRowHandle { get; private set; }
        public double ViewportWidth { get; private set; }
        public double ViewportHeight { get; private set; }
        public double ExtentWidth { get; private set; }
        public double ExtentHeight { get; private set; }
        internal void Set(double deltaX, double deltaY, double offsetX, double offsetY, int first, int last, double viewportWidth, double viewportHeight, double extentWidth, double extentHeight) {
            DeltaX = deltaX; DeltaY = deltaY; OffsetX = offsetX; OffsetY = offsetY; FirstVisibleRowHandle = first; LastVisibleRowHandle = last;
            ViewportWidth = viewportWidth; ViewportHeight = viewportHeight; ExtentWidth = extentWidth; ExtentHeight = extentHeight;
        }
    }
    public class RowEventArgs : EventArgs {
        public int RowHandle { get; private set; }
        internal void Set(int rowHandle) { RowHandle = rowHandle; }
    }
    public class CancelRowEventArgs : RowEventArgs {
        public bool Cancel { get; set; }
        internal new void Set(int rowHandle) { base.Set(rowHandle); Cancel = false; }
    }
    public class DragRowEventArgs : CancelEventArgs {
        public DataGridView Grid { get; private set; }
        public int RowHandle { get; private set; }
        public object Item => Grid?.GetRowItem(RowHandle);
        internal void Set(DataGridView grid, int rowHandle) { Grid = grid; RowHandle = rowHandle; Cancel = false; }
        internal void Clear() => Set(null, DataGridView.InvalidRowHandle);
    }
    public class DropRowEventArgs : CancelEventArgs {
        public DataGridView Grid { get; private set; }
        public int SourceRowHandle { get; private set; }
        public int DropRowHandle { get; private set; }
        internal void Set(DataGridView grid, int from, int to) { Grid = grid; SourceRowHandle = from; DropRowHandle = to; Cancel = false; }
        internal void Clear() => Set(null, DataGridView.InvalidRowHandle, DataGridView.InvalidRowHandle);
    }
    public class CompleteRowDragDropEventArgs : EventArgs {
        public DataGridView Grid { get; private set; }
        public int SourceRowHandle { get; private set; }
        public int DropRowHandle { get; private set; }
        internal void Set(DataGridView grid, int from, int to) { Grid = grid; SourceRowHandle = from; DropRowHandle = to; }
        internal void Clear() => Set(null, DataGridView.InvalidRowHandle, DataGridView.InvalidRowHandle);
    }
    public class SwipeItemShowingEventArgs : CancelEventArgs {
        public GridSwipeItem SwipeItem { get; private set; }
        public int RowHandle { get; private set; }
        public object Item { get; private set; }
        public bool IsStartSwipeItem { get; private set; }
        internal void Set(GridSwipeItem swipeItem, int rowHandle, object item, bool isStart) { SwipeItem = swipeItem; RowHandle = rowHandle; Item = item; IsStartSwipeItem = isStart; Cancel = false; }
        internal void Clear() => Set(null, DataGridView.InvalidRowHandle, null, false);
    }
    public class ValidateCellEventArgs : EventArgs {
        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
        public object Item { get; private set; }
        public string FieldName { get; private set; }
        public int RowHandle { get; private set; }
        public string ErrorContent { get; set; }
        internal void Set(object value, object oldValue, object item, string fieldName, int rowHandle) { NewValue = value; OldValue = oldValue; Item = item; FieldName = fieldName; RowHandle = rowHandle; ErrorContent = null; }
        internal void Clear() => Set(null, null, null, null, DataGridView.InvalidRowHandle);
    }
    public class ValidationErrorEventArgs : EventArgs {
        public string ErrorContent { get; private set; }
        internal void Set(string errorContent) { ErrorContent = errorContent; }
    }
    public class EditorShowingEventArgs : CancelEventArgs {
        public int RowHandle { get; private set; }
        public string FieldName { get; private set; }
        public object Item { get; private set; }
        internal void Set(int rowHandle, string fieldName, object item) { RowHandle = rowHandle; FieldName = fieldName; Item = item; Cancel = false; }
        internal void Clear() => Set(DataGridView.InvalidRowHandle, null, null);
    }
    public class EditorShownEventArgs : EventArgs {
        public VisualElement Editor { get; private set; }
        public int RowHandle { get; private set; }
        public string FieldName { get; private set; }
        public object Item { get; private set; }
        public object Value { get; private set; }
        internal void Set(VisualElement editor, int rowHandle, string fieldName, object item, object value) { Editor = editor; RowHandle = rowHandle; FieldName = fieldName; Item = item; Value = value; }
        internal void Clear() => Set(null, DataGridView.InvalidRowHandle, null, null, null);
    }
    /// <summary>A cell's appearance as the grid will draw it; a handler may change it for the cell.</summary>
    public class CustomCellAppearanceEventArgs : EventArgs {
        Func<object> getItem;
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public string FieldName => Column?.FieldName;
        public bool IsSelected { get; private set; }
        public object Item => getItem?.Invoke();
        public Color BackgroundColor { get; set; }
        public Color FontColor { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public TextDecorations TextDecorations { get; set; }
        internal void Set(GridColumnActualAppearance appearance, int rowHandle, GridColumn column, bool isSelected, Func<object> getItem) {
            RowHandle = rowHandle; Column = column; IsSelected = isSelected; this.getItem = getItem;
            BackgroundColor = appearance.BackgroundColor; FontColor = appearance.FontColor; FontSize = appearance.FontSize;
            FontFamily = appearance.FontFamily; FontAttributes = appearance.FontAttributes; TextDecorations = appearance.TextDecorations;
        }
        /// <summary>Drops the row; the resolved appearance stays for the caller to read.</summary>
        internal void Clear() { getItem = null; }
    }
    public class FilteringUIFormShowingEventArgs : CancelEventArgs {
        public object Form { get; private set; }
        public FilteringUIFormViewModel ViewModel { get; private set; }
        internal void Set(object form, FilteringUIFormViewModel viewModel) { Form = form; ViewModel = viewModel; Cancel = false; }
        internal void Clear() => Set(null, null);
    }
    public class CreateDetailFormViewModelEventArgs : EventArgs {
        public CreateDetailFormViewModelEventArgs(object item, DetailFormType detailFormType) { Item = item; DetailFormType = detailFormType; }
        public object Item { get; }
        public DetailFormType DetailFormType { get; }
        public DetailFormViewModelBase Result { get; set; }
    }
    public class DetailFormShowingEventArgs : CancelEventArgs {
        public DetailFormShowingEventArgs(object content, DetailFormViewModelBase viewModel, DetailFormType detailFormType) { Content = content; ViewModel = viewModel; DetailFormType = detailFormType; }
        public object Content { get; }
        public DetailFormViewModelBase ViewModel { get; }
        public DetailFormType DetailFormType { get; }
    }
    public class GridColumnDataEventArgs : EventArgs {
        public GridColumnDataEventArgs(GridColumn column, object item, int rowHandle, object value, bool isGetData) { Column = column; Item = item; RowHandle = rowHandle; Value = value; IsGetData = isGetData; }
        public GridColumn Column { get; }
        public object Item { get; }
        public int RowHandle { get; }
        public bool IsGetData { get; }
        public object Value { get; set; }
    }
    public class CustomizeCellDisplayTextEventArgs : EventArgs {
        public CellIndex Index { get; set; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }
    public class ShowingEditorEventArgs : CancelEventArgs {
        public ShowingEditorEventArgs(int rowHandle, string fieldName, object item) { RowHandle = rowHandle; FieldName = fieldName; Item = item; }
        public int RowHandle { get; }
        public string FieldName { get; }
        public object Item { get; }
    }
    /// <summary>Lets a handler supply a column's filter values; otherwise the data controller lists them.</summary>
    public class CustomUniqueValuesEventArgs : EventArgs {
        readonly Action<object> asyncCompleted;
        internal CustomUniqueValuesEventArgs(GridColumn column, bool showAllValues, bool roundDateTime, Action<object> asyncCompleted, CriteriaOperator columnFilter) {
            Column = column; ShowAllValues = showAllValues; RoundDateTime = roundDateTime; this.asyncCompleted = asyncCompleted; ColumnFilter = columnFilter;
        }
        public GridColumn Column { get; }
        public bool ShowAllValues { get; }
        public bool RoundDateTime { get; }
        public CriteriaOperator ColumnFilter { get; }
        public bool Handled { get; set; }
        public Task<UniqueValuesResult?> UniqueValuesTask { get; set; }
        public void SetValues(object[] values) => asyncCompleted(values);
        internal Task<UniqueValuesResult?> GetUniqueValuesAsync() => UniqueValuesTask ?? Task.FromResult<UniqueValuesResult?>(null);
    }
}

namespace DevExpress.Maui.DataGrid {
    /// <summary>What one exported element prints: a handler may replace its content and appearance.</summary>
    public abstract class CustomExportEventArgs : EventArgs {
        public object Content { get; set; }
        public ExportBrickAppearance Appearance { get; set; }
        protected void SetContent(object content, ExportBrickAppearance appearance) { Content = content; Appearance = appearance; }
    }
    public class CustomCellExportEventArgs : CustomExportEventArgs {
        public GridColumn Column { get; private set; }
        public int SourceIndex { get; private set; }
        public object Item { get; private set; }
        public object Value { get; private set; }
        internal void Set(GridColumn column, int sourceIndex, object item, object value, object content, ExportBrickAppearance appearance) {
            Column = column; SourceIndex = sourceIndex; Item = item; Value = value; SetContent(content, appearance);
        }
    }
    public class CustomHeaderExportEventArgs : CustomExportEventArgs {
        public GridColumn Column { get; private set; }
        internal void Set(GridColumn column, object content, ExportBrickAppearance appearance) { Column = column; SetContent(content, appearance); }
    }
    public class CustomTotalSummaryExportEventArgs : CustomExportEventArgs {
        public GridColumn Column { get; private set; }
        internal void Set(GridColumn column, object content, ExportBrickAppearance appearance) { Column = column; SetContent(content, appearance); }
    }
    public class CustomGroupRowExportEventArgs : CustomExportEventArgs {
        public int RowHandle { get; private set; }
        public object Value { get; private set; }
        internal void Set(int rowHandle, object value, object content, ExportBrickAppearance appearance) { RowHandle = rowHandle; Value = value; SetContent(content, appearance); }
    }
    public class CustomGroupSummaryExportEventArgs : CustomExportEventArgs {
        public int RowHandle { get; private set; }
        internal void Set(int rowHandle, object content, ExportBrickAppearance appearance) { RowHandle = rowHandle; SetContent(content, appearance); }
    }
}
