// Stand-ins for the grid's Android part (DevExpress.Maui.DataGrid.Android.Internal) that its handler and
// best-fit measuring call: the controller and settings that drive the native grid control, which nothing
// renders here, so they draw nothing; and the converters to Android images, which only the platform's
// image decoder makes, so here no value or source gives one.
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using DevExpress.Android.Grid;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.DataGrid.Internal;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid.Android.Internal {
    /// <summary>The native grid as the grid's view: each update is the native control's redraw.</summary>
    public class GridViewController : IGridView {
        readonly GridControl control;
        bool disposed;
        public GridViewController(GridControl control) { this.control = control; }
        public bool IsDisposed() => disposed;
        public void Dispose() => disposed = true;
        public void Rebuild(DataGridView grid) { }
        public void UpdateShouldRequestCustomCellAppearance(bool value) { }
        public void UpdateAppearance(DataGridView grid) { }
        public void UpdateColumnLayout(DataGridView grid) { }
        public void UpdateGridStyle(DataGridView grid) { }
        public void UpdateHeaders(DataGridView grid) { }
        public void UpdateHeaderSettings(DataGridView grid) { }
        public void UpdateRows() { }
        public void UpdateRowSettings(DataGridView grid) { }
        public void UpdateTotalSummaries() { }
        public void UpdateTotalSummaryPanel(DataGridView grid) { }
        public void UpdateShowFilterIcon(bool value) { }
        public void UpdateShowFilterIcon(bool? value, int columnIndex) { }
        public void UpdateShowFilterRow(bool value) { }
        public void UpdateSwipeItemsAppearance(DataGridView grid) { }
        public void SetReduceHeightToContent(bool value) { }
        public void SetAutoBestFitColumns(bool value) { }
        public void UpdateAllowCascadeUpdate(bool value) { }
        public void UpdateAllowVirtualHorizontalScrolling(bool value) { }
        public void UpdateFilterRowHeight(double value) { }
        public void UpdateMaximumHeight(double value) { }
        public void UpdateMaximumWidth(double value) { }
        public void UpdateLoadMore(bool value) { }
        public void UpdatePullToRefresh(bool value) { }
        public void UpdateTemplateColumn(DataGridView grid) { }
        public void ScrollToColumn(int index) { }
        public void ScrollToRow(int index) { }
        public void UpdateSelectedRows() { }
        public void UpdateRow(int visibleIndex) { }
        public void MoveRow(int fromIndex, int toIndex, Action completion) => completion?.Invoke();
        public bool OpenInplaceEditor(EditRowViewModel viewModel, int rowVisibleIndex, int columnIndex) => false;
        public bool CloseInplaceEditor(bool applyChanges) => false;
        public void EndRefreshing() { }
    }
    /// <summary>Hands the grid's settings to the native control.</summary>
    public static class ModelFactory {
        public static void UpdateSettings(DataGridView grid, GridControl control, Context context) { }
    }
    /// <summary>Templated cell views that no row shows at the moment, kept for reuse.</summary>
    public class FreeTemplatedViewsCache {
    }
    public static class ValueConverter {
        public static object ConvertToNative(object value) => null;
    }
}

namespace DevExpress.Maui.Core.Internal {
    public static class ImageConverter {
        public static Task<Drawable> ToPlatformImageAsync(ImageSource source) => Task.FromResult<Drawable>(null);
    }
}
