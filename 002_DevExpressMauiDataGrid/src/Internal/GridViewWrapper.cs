/*
 * Batches change requests for an IGridView so that many calls made in a row reach the view as one
 * pass. Each public Update method only sets its own flag and asks for a flush. InvalidateCore
 * queues at most one DoInvalidate on the grid's dispatcher, which runs the view call for every set
 * flag in a fixed order and clears the flag. BeginUpdate and EndUpdate hold back that queuing, so
 * changes made between them are flushed once afterwards. A few members call the view directly. The
 * editor, row-move and refresh calls first flush pending changes synchronously so the view is
 * current before they act.
 */
using System;
using DevExpress.Maui.Core.Internal;
namespace DevExpress.Maui.DataGrid.Internal {
    class GridViewWrapper : IDisposable {
        /// <summary>
        /// While engaged by BeginUpdate, both InvalidateCore and DoInvalidate return early and
        /// leave the set flags in place for the flush that EndUpdate requests.
        /// </summary>
        readonly Locker invalidateLocker = new Locker();
        readonly DataGridView grid;
        readonly IGridView view;
        /// <summary>
        /// True while a dispatched flush is queued and has not yet run, which keeps repeated
        /// requests from queuing more than one callback.
        /// </summary>
        bool invalidate;
        bool disposed;
        bool rebuild;
        bool scrollToColumn;
        bool scrollToRow;
        bool updateAppearance;
        bool updateSelectedRows;
        bool updateColumnLayout;
        bool updateGridStyle;
        bool updateHeaders;
        bool updateHeaderSettings;
        bool updateRows;
        bool updateRowSettings;
        bool updateTotalSummaries;
        bool updateTotalSummaryPanel;
        bool updateShowFilterIcon;
        bool updateShowFilterRow;
        bool updateSwipeItemsAppearance;
        bool updateShouldRequestCustomCellAppearance;
        bool updateReduceHeightToContent;
        bool updateAutoBestFitColumns;
        bool updateAllowCascadeUpdate;
        bool updateAllowVirtualHorizontalScrolling;
        bool updateFilterRowHeight;
        bool updateMaximumWidth;
        bool updateMaximumHeight;
        bool updateLoadMore;
        bool updatePullToRefresh;
        bool updateTemplateColumn;
        /// <summary>
        /// Latest target indexes for the scroll flags. A later request made before the flush
        /// overwrites an earlier one, so ScrollToRow(3) followed by ScrollToRow(7) yields a single
        /// scroll to row 7.
        /// </summary>
        int scrollToColumnValue;
        int scrollToRowValue;
        internal IGridView RealView { get { return view; } }
        public GridViewWrapper(DataGridView grid, IGridView view) {
            this.grid = grid;
            this.view = view;
        }
        /// <summary>
        /// Applies every pending request to the view in a fixed order. Rebuild runs first, then
        /// settings, appearance, layout and rows, and scrolling and selection run last in the same
        /// pass. It does nothing when disposed or suspended, and then the flags stay set.
        /// </summary>
        void DoInvalidate() {
            if(IsDisposed() || invalidateLocker)
                return;
            // A pending rebuild drops most other pending updates, so they are not sent after it.
            // Template column, scroll and selection requests are not cleared here and still run
            // after the rebuild.
            if(rebuild) {
                updateShouldRequestCustomCellAppearance = false;
                updateAppearance = false;
                updateColumnLayout = false;
                updateGridStyle = false;
                updateHeaders = false;
                updateHeaderSettings = false;
                updateRows = false;
                updateRowSettings = false;
                updateTotalSummaries = false;
                updateTotalSummaryPanel = false;
                updateShowFilterIcon = false;
                updateShowFilterRow = false;
                updateSwipeItemsAppearance = false;
                updateReduceHeightToContent = false;
                updateAutoBestFitColumns = false;
                updateAllowCascadeUpdate = false;
                updateAllowVirtualHorizontalScrolling = false;
                updateFilterRowHeight = false;
                updateMaximumHeight = false;
                updateMaximumWidth = false;
                updateLoadMore = false;
                updatePullToRefresh = false;
            }
            RunIfSet(ref rebuild, () => view.Rebuild(grid));
            RunIfSet(ref updateShouldRequestCustomCellAppearance, () => view.UpdateShouldRequestCustomCellAppearance(grid.ShouldRaiseCustomCellAppearance));
            RunIfSet(ref updateAppearance, () => view.UpdateAppearance(grid));
            RunIfSet(ref updateColumnLayout, () => view.UpdateColumnLayout(grid));
            RunIfSet(ref updateGridStyle, () => view.UpdateGridStyle(grid));
            RunIfSet(ref updateHeaders, () => view.UpdateHeaders(grid));
            RunIfSet(ref updateHeaderSettings, () => view.UpdateHeaderSettings(grid));
            RunIfSet(ref updateRows, () => view.UpdateRows());
            RunIfSet(ref updateRowSettings, () => view.UpdateRowSettings(grid));
            RunIfSet(ref updateTotalSummaries, () => view.UpdateTotalSummaries());
            RunIfSet(ref updateTotalSummaryPanel, () => view.UpdateTotalSummaryPanel(grid));
            RunIfSet(ref updateShowFilterIcon, () => view.UpdateShowFilterIcon(grid.ShowFilterIcon));
            RunIfSet(ref updateShowFilterRow, () => view.UpdateShowFilterRow(grid.ShowAutoFilterRow));
            RunIfSet(ref updateSwipeItemsAppearance, () => view.UpdateSwipeItemsAppearance(grid));
            RunIfSet(ref updateReduceHeightToContent, () => view.SetReduceHeightToContent(grid.ReduceHeightToContent));
            RunIfSet(ref updateAutoBestFitColumns, () => view.SetAutoBestFitColumns(grid.AutoBestFitColumns));
            RunIfSet(ref updateAllowCascadeUpdate, () => view.UpdateAllowCascadeUpdate(grid.AllowCascadeUpdate));
            RunIfSet(ref updateAllowVirtualHorizontalScrolling, () => view.UpdateAllowVirtualHorizontalScrolling(grid.AllowVirtualHorizontalScrolling));
            RunIfSet(ref updateFilterRowHeight, () => view.UpdateFilterRowHeight(grid.AutoFilterRowHeight));
            RunIfSet(ref updateMaximumHeight, () => view.UpdateMaximumHeight(grid.MaximumHeightRequest));
            RunIfSet(ref updateMaximumWidth, () => view.UpdateMaximumWidth(grid.MaximumWidthRequest));
            RunIfSet(ref updateLoadMore, () => view.UpdateLoadMore(grid.IsLoadMoreEnabled));
            RunIfSet(ref updatePullToRefresh, () => view.UpdatePullToRefresh(grid.IsPullToRefreshEnabled));
            RunIfSet(ref updateTemplateColumn, () => view.UpdateTemplateColumn(grid));
            RunIfSet(ref scrollToColumn, () => view.ScrollToColumn(scrollToColumnValue));
            RunIfSet(ref scrollToRow, () => view.ScrollToRow(scrollToRowValue));
            RunIfSet(ref updateSelectedRows, () => view.UpdateSelectedRows());
        }
        /// <summary>
        /// Records one request and asks for a flush. The flag stays set even if no flush can be
        /// queued right now.
        /// </summary>
        void Invalidate(ref bool flag) {
            flag = true;
            InvalidateCore();
        }
        /// <summary>
        /// Queues one DoInvalidate on the grid's dispatcher unless one is already queued or updates
        /// are suspended. If Dispatch returns false, nothing was queued, so invalidate is reset to
        /// let a later request try again. The set flags remain pending in that case.
        /// </summary>
        void InvalidateCore() {
            if(invalidate || invalidateLocker)
                return;
            invalidate = true;
            if(!grid.Dispatcher.Dispatch(() => {
                DoInvalidate();
                invalidate = false;
            }))
                invalidate = false;
        }
        public void BeginUpdate() {
            invalidateLocker.Lock();
        }
        /// <summary>
        /// Releases the suspension and requests a flush for anything flagged in the meantime. If no
        /// flag was set, the queued DoInvalidate runs but calls nothing on the view.
        /// </summary>
        public void EndUpdate() {
            invalidateLocker.Unlock();
            InvalidateCore();
        }
        /// <summary>
        /// After this, DoInvalidate does nothing, even for a callback that was already queued.
        /// </summary>
        public void Dispose() {
            view.Dispose();
            disposed = true;
        }
        public void Rebuild() {
            Invalidate(ref rebuild);
        }
        public void ScrollToColumn(int index) {
            scrollToColumnValue = index;
            Invalidate(ref scrollToColumn);
        }
        public void ScrollToRow(int index) {
            scrollToRowValue = index;
            Invalidate(ref scrollToRow);
        }
        public void UpdateSelectedRows() {
            Invalidate(ref updateSelectedRows);
        }
        public void UpdateAppearance() {
            Invalidate(ref updateAppearance);
        }
        public void UpdateColumnLayout() {
            Invalidate(ref updateColumnLayout);
        }
        public void UpdateGridStyle() {
            Invalidate(ref updateGridStyle);
        }
        public void UpdateHeaders() {
            Invalidate(ref updateHeaders);
        }
        public void UpdateHeaderSettings() {
            Invalidate(ref updateHeaderSettings);
        }
        public void UpdateRows() {
            Invalidate(ref updateRows);
        }
        public void UpdateRowSettings() {
            Invalidate(ref updateRowSettings);
        }
        public void UpdateTotalSummaries() {
            Invalidate(ref updateTotalSummaries);
        }
        public void UpdateTotalSummaryPanel() {
            Invalidate(ref updateTotalSummaryPanel);
        }
        public void UpdateSwipeItemsAppearance() {
            Invalidate(ref updateSwipeItemsAppearance);
        }
        public void UpdateShowFilterIcon() {
            Invalidate(ref updateShowFilterIcon);
        }
        public void UpdateShowFilterRow() {
            Invalidate(ref updateShowFilterRow);
        }
        public void UpdateShouldRequestCustomCellAppearance() {
            Invalidate(ref updateShouldRequestCustomCellAppearance);
        }
        public void UpdateReduceHeightToContent() {
            Invalidate(ref updateReduceHeightToContent);
        }
        public void UpdateAutoBestFitColumns() {
            Invalidate(ref updateAutoBestFitColumns);
        }
        public void UpdateAllowCascadeUpdate() {
            Invalidate(ref updateAllowCascadeUpdate);
        }
        public void UpdateAllowVirtualHorizontalScrolling() {
            Invalidate(ref updateAllowVirtualHorizontalScrolling);
        }
        public void UpdateFilterRowHeight() {
            Invalidate(ref updateFilterRowHeight);
        }
        public void UpdateMaximumWidth() {
            Invalidate(ref updateMaximumWidth);
        }
        public void UpdateMaximumHeight() {
            Invalidate(ref updateMaximumHeight);
        }
        public void UpdateLoadMore() {
            Invalidate(ref updateLoadMore);
        }
        public void UpdatePullToRefresh() {
            Invalidate(ref updatePullToRefresh);
        }
        /// <summary>
        /// This overload and UpdateRow go straight to the view without batching, so they run ahead
        /// of any flagged updates still pending.
        /// </summary>
        public void UpdateShowFilterIcon(bool? value, int columnIndex) {
            view.UpdateShowFilterIcon(value, columnIndex);
        }
        public void UpdateRow(int visibleIndex) {
            view.UpdateRow(visibleIndex);
        }
        public void UpdateTemplateColumn() {
            Invalidate(ref updateTemplateColumn);
        }
        /// <summary>
        /// Flushes pending updates synchronously before the move so the view works on current
        /// state. If updates are suspended or the view is disposed, the flush does nothing and the
        /// move still runs. The same holds for the editor and refresh calls below.
        /// </summary>
        public void MoveRow(int fromIndex, int toIndex, Action completion) {
            DoInvalidate();
            view.MoveRow(fromIndex, toIndex, completion);
        }
        public bool OpenInplaceEditor(EditRowViewModel viewModel, int rowVisibleIndex, int columnIndex) {
            DoInvalidate();
            return view.OpenInplaceEditor(viewModel, rowVisibleIndex, columnIndex);
        }
        public bool CloseInplaceEditor(bool applyChanges) {
            DoInvalidate();
            return view.CloseInplaceEditor(applyChanges);
        }
        public void EndRefreshing() {
            DoInvalidate();
            view.EndRefreshing();
        }
        bool IsDisposed() {
            return disposed || view.IsDisposed();
        }
        /// <summary>
        /// Calls action only when flag is true, then clears the flag. If action throws, the clear
        /// is skipped and the flag stays pending.
        /// </summary>
        internal static void RunIfSet(ref bool flag, Action action) {
            if(flag)
                action();
            flag = false;
        }
    }
}
