/*
 * Reacts to changes in the grid's columns, swipe items, bound properties, filter and user
 * gestures, and sends each change on to the platform view (GridView), the data controller (Data)
 * and the filtering context. GridView is always called null-conditionally, so a change made before
 * that view exists only updates managed state. UpdateVisibleColumns builds the ordered visible
 * column list, auto-generating columns from the data columns first when a mode asks for it;
 * lockOnColumnsCollectionChanged holds back collection-change handling while columns are added in
 * bulk. Tap, double tap and long press handlers map visible indices to row handles, close or open
 * in-place editors, change selection, run commands and raise events. The filter string, filter
 * expression and Filter object are kept in step in both directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.DataGrid {
    public partial class DataGridView : IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
        /// <summary>
        /// New columns take this grid as parent, its current binding context and its read-only
        /// flag, so a column's own state matches IsReadOnly from the start; OnIsReadOnlyChanged
        /// keeps the flag current after that.
        /// </summary>
        void OnColumnsAdding(object sender, DXObservableCollectionChangedEventArgs<GridColumn> e) {
            foreach(var c in e.Items) {
                c.Parent = this;
                c.BindingContext = BindingContext;
                c.IsParentReadOnly = IsReadOnly;
            }
        }
        /// <summary>
        /// Detaching only clears Parent; the column keeps its binding context and other settings.
        /// </summary>
        void OnColumnsRemoving(object sender, DXObservableCollectionChangedEventArgs<GridColumn> e) {
            foreach(var c in e.Items) {
                c.Parent = null;
            }
        }
        /// <summary>
        /// A change to the collection recomputes visible columns, the data controller's unbound
        /// columns and the field list in the filtering context. It returns at once while
        /// lockOnColumnsCollectionChanged is set, so bulk changes in TryAutoGenerateColumns and
        /// ResetAutoGeneratedColumns do not trigger it for each item; TryAutoGenerateColumns calls
        /// it once itself after it releases the lock.
        /// </summary>
        void OnColumnsCollectionChanged() {
            if(lockOnColumnsCollectionChanged) return;
            UpdateVisibleColumns();
            Data.UpdateUnboundColumns();
            FilteringContext.NotifyDataColumnsPopulated();
        }

        /// <summary>
        /// Location is taken from the collection the item was added to, so one GridSwipeItem type
        /// serves both sides; the End handler below differs only in this value.
        /// </summary>
        void OnStartSwipeItemsAdding(object sender, DXObservableCollectionChangedEventArgs<GridSwipeItem> e) {
            foreach(var c in e.Items) {
                c.Parent = this;
                ((BindableObject)c).BindingContext = BindingContext;
                c.Location = SwipeButtonLocation.Start;
            }
        }
        void OnEndSwipeItemsAdding(object sender, DXObservableCollectionChangedEventArgs<GridSwipeItem> e) {
            foreach(var c in e.Items) {
                c.Parent = this;
                ((BindableObject)c).BindingContext = BindingContext;
                c.Location = SwipeButtonLocation.End;
            }
        }
        void OnSwipeItemsRemoving(object sender, DXObservableCollectionChangedEventArgs<GridSwipeItem> e) {
            foreach(var c in e.Items) {
                c.Parent = null;
            }
        }
        /// <summary>
        /// Any change in either swipe collection only makes the platform view refresh its row
        /// settings.
        /// </summary>
        void OnSwipeItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            GridView?.UpdateRowSettings();
        }

        /// <summary>
        /// The checks run in order. Unbound-field and style properties return early, so a property
        /// matching either never reaches the filter notification or the switch. Filter-related
        /// properties send a notification and then still go on to the switch.
        /// </summary>
        void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // A property that affects unbound fields can change cell values, so unbound columns
            // are recomputed, the column list is published again to filtering and every row is
            // refreshed.
            if(GridColumn.IsPropertyAffectsUnboundFields(e.PropertyName)) {
                Data.UpdateUnboundColumns();
                FilteringContext.NotifyDataColumnsPopulated();
                UpdateRows();
                return;
            }
            if(GridColumn.IsPropertyAffectsStyle(e.PropertyName)) {
                GridView?.UpdateRowSettings();
                return;
            }
            if (GridColumn.IsPropertyAffectsFilter(e.PropertyName))
                FilteringContext.NotifyFilterChanged();
            switch(e.PropertyName) {
                case nameof(GridColumn.IsVisible):
                    UpdateVisibleColumns();
                    break;
                case nameof(GridColumn.DisplayFormat):
                    GridView?.UpdateRows();
                    break;
                case nameof(GridColumn.HeaderContentTemplate):
                    GridView?.UpdateHeaderSettings();
                    break;
                case nameof(GridColumn.GroupCaptionTemplate):
                    GridView?.UpdateRows();
                    break;
                // FixedStyle moves a column between the start, middle and end groups built in
                // UpdateVisibleColumns. The explicit Rebuild runs even when the resulting list
                // compares equal, for example when only the separator flags changed.
                case nameof(GridColumn.FixedStyle):
                    UpdateVisibleColumns();
                    GridView?.Rebuild();
                    break;
                case nameof(GridColumn.GroupCaptionDisplayFormat):
                    // Group caption format shows only on group rows, so rows are refreshed only
                    // when the sender column is grouped at that moment.
                    if(sender is GridColumn column && column.IsGrouped)
                        GridView?.UpdateRows();
                    break;
                case nameof(GridColumn.TotalSummaryTemplate):
                    UpdateTotalSummaryPanel();
                    break;
                case nameof(GridColumn.HeaderCaptionLineBreakMode):
                case nameof(GridColumn.Caption):
                    UpdateHeaders();
                    break;
                case nameof(GridColumn.LineBreakMode):
                    GridView?.UpdateRowSettings();
                    GridView?.UpdateTotalSummaryPanel();
                    break;
                // Cells are looked up by field name (see UpdateOrCreateCellDataRowHandle), so a
                // renamed field needs a full rebuild.
                case nameof(GridColumn.FieldName):
                    GridView?.Rebuild();
                    break;
                // Span, position and width properties change only geometry, so only the column
                // layout is recomputed.
                case nameof(GridColumn.ColumnSpan):
                case nameof(GridColumn.RowSpan):
                case nameof(GridColumn.Row):
                case nameof(GridColumn.Column):
                case nameof(GridColumn.Width):
                case nameof(GridColumn.MinWidth):
                case nameof(GridColumn.MaxWidth):
                    GridView?.UpdateColumnLayout();
                    break;
                case nameof(GridColumn.ShowFilterIcon):
                    // Only the toggled column's icon is updated, found by its position in
                    // VisibleColumns.
                    var col = sender as GridColumn;
                    GridView?.UpdateShowFilterIcon(col.ShowFilterIcon, GetVisibleColumnIndex(col));
                    break;
                case nameof(GridColumn.FilterDisplayTemplate):
                case nameof(GridColumn.DisplayTemplate):
                case nameof(GridColumn.EditTemplate):
                case nameof(GridColumn.FilterEditTemplate):
                    GridView?.UpdateTemplateColumn();
                    break;
            }
        }

        /// <summary>
        /// Builds the ordered visible column list. A column is included only if IsVisible is true,
        /// it passes the header-visibility check and it fits inside the advanced layout. The result
        /// puts start-fixed columns first, then unfixed ones, then end-fixed ones, each group in
        /// Columns order. Example: Columns A(Start), B, C(End), D(Start) become [A, D, B, C], and
        /// HasFixedSeparator is set on D (the last start column) and on C (the first end column).
        /// Does nothing before initialization.
        /// </summary>
        internal void UpdateVisibleColumns() {
            if(!IsInitialized) return;
            // The editor is closed before the column positions that cell indices refer to
            // (ColumnIndex) can change.
            ForceCloseEditor();
            // Auto-generation runs before the scan so that generated columns are part of it.
            TryAutoGenerateColumns();
            var columns = new List<GridColumn>();
            var startFixedColumns = new List<GridColumn>();
            var endFixedColumns = new List<GridColumn>();
            for(int i = 0, count = Columns.Count; i < count; i++) {
                var column = Columns[i];
                // Separator flags are reset on every column, hidden ones included, so no old flag
                // survives a reorder.
                column.HasFixedSeparator = false;
                if(column.IsVisible && IsColumnVisibleInHeaders(column) && IsColumnVisibleInAdvancedLayout(column)) {
                    if(column.FixedStyle == FixedStyle.Start)
                        startFixedColumns.Add(column);
                    else if(column.FixedStyle == FixedStyle.End)
                        endFixedColumns.Add(column);
                    else
                        columns.Add(column);
                }
            }
            if(startFixedColumns.Count > 0) 
                startFixedColumns[startFixedColumns.Count - 1].HasFixedSeparator = true;
            if(endFixedColumns.Count > 0) 
                endFixedColumns[0].HasFixedSeparator = true;
            columns.InsertRange(0, startFixedColumns);
            columns.AddRange(endFixedColumns);
            // When every column is filtered out but Columns is not empty, the first column in
            // Columns is added even if it is hidden. This keeps the visible list from being empty
            // while columns exist.
            if(columns.Count == 0 && Columns.Any()) {
                columns.Add(Columns.First());
            }
            // The platform view is rebuilt only when the list contents differ, which avoids costly
            // rebuilds on updates that change nothing.
            if(!ListHelper.AreEqual(VisibleColumns, columns)) {
                VisibleColumns = columns;
                GridView?.Rebuild();
            }
        }
        /// <summary>
        /// Calls CloseEditor(true) and, only if that returns false, calls CloseEditor(false).
        /// </summary>
        void ForceCloseEditor() {
            if(!CloseEditor(true))
                CloseEditor(false);
        }
        /// <summary>
        /// With no advanced layout every column qualifies. With one, a column qualifies only if its
        /// Row and Column fall inside the defined rows and columns. Example: with 2 row
        /// definitions, Row 2 is out of range, so the column is left out.
        /// </summary>
        bool IsColumnVisibleInAdvancedLayout(GridColumn column) {
            if(AdvancedColumnLayout == null) return true;
            if(column.Row < 0 || column.Row >= AdvancedColumnLayout.RowDefinitions.Count) return false;
            if(column.Column < 0 || column.Column >= AdvancedColumnLayout.ColumnDefinitions.Count) return false;
            return true;
        }

        void TryAutoGenerateColumns() {
            if(AutoGenerateColumnsMode == AutoGenerateColumnsMode.None) return;
            if(autoGeneratedColumns != null) return;
            lockOnColumnsCollectionChanged = true;
            try {
                switch(AutoGenerateColumnsMode) {
                    case AutoGenerateColumnsMode.Default:
                        if(Columns.Count > 0) {
                            autoGeneratedColumns = new List<GridColumn>();
                            break;
                        }
                        AppendAutoGeneratedColumns();
                        break;
                    case AutoGenerateColumnsMode.Add:
                        AppendAutoGeneratedColumns();
                        break;
                    case AutoGenerateColumnsMode.Replace:
                        Columns.Clear();
                        AppendAutoGeneratedColumns();
                        break;
                }
            } finally {
                lockOnColumnsCollectionChanged = false;
            }
            OnColumnsCollectionChanged();
            GridView?.Rebuild();
        }
        /// <summary>
        /// Removes only columns flagged IsAutoGenerated, walking backwards so RemoveAt does not
        /// shift the indices still to be visited; declared columns stay. The lock means no
        /// collection-change processing runs here, so the caller must refresh afterwards.
        /// </summary>
        void ResetAutoGeneratedColumns() {
            lockOnColumnsCollectionChanged = true;
            try {
                autoGeneratedColumns = null;
                for(int i = Columns.Count - 1; i >= 0; i--) {
                    if(Columns[i].IsAutoGenerated)
                        Columns.RemoveAt(i);
                }
            } finally {
                lockOnColumnsCollectionChanged = false;
            }
        }
        void AppendAutoGeneratedColumns() {
            if(autoGeneratedColumns != null) return;
            autoGeneratedColumns = GenerateColumns();
            // A null result still leaves an empty list behind, which marks generation as done.
            if(autoGeneratedColumns == null) {
                autoGeneratedColumns = new List<GridColumn>();
                return;
            }
            // Here i holds the number of candidates and count is the running index.
            for(int i = autoGeneratedColumns.Count, count = 0; count < i; count++) {
                var newItem = autoGeneratedColumns[count];
                if(Columns[newItem.FieldName] == null && RaiseAutoGeneratingColumn(newItem))
                    Columns.Add(newItem);
            }
        }
        List<GridColumn> GenerateColumns() {
            // One entry per data column, in data-column order, each built from the column's data
            // type and name, with its caption from MasterDetailHelper.GetCaption.
            return Data.DataColumns.Select(x => GridColumnAutoGenerator.TryCreateColumnByValueType(x.GetDataType(), x.Name, MasterDetailHelper.GetCaption(x))).ToList();
        }
        void OnDataColumnsChanged() {
            if(AutoGenerateColumnsMode == AutoGenerateColumnsMode.None) return;
            if(AutoGenerateColumnsMode != AutoGenerateColumnsMode.Replace && autoGeneratedColumns == null) return;
            if(AutoGenerateColumnsMode == AutoGenerateColumnsMode.Default && autoGeneratedColumns.Count != Columns.Count) return;
            BeginUpdate();
            var newColumns = GenerateColumns();
            if(AutoGenerateColumnsMode == AutoGenerateColumnsMode.Replace) {
                autoGeneratedColumns = newColumns;
                Columns.Clear();
                foreach(var c in newColumns) {
                    if(RaiseAutoGeneratingColumn(c))
                        Columns.Add(c);
                }
            } else {
                var dict = autoGeneratedColumns.ToDictionary(c => c.FieldName);
                foreach(var newColumn in newColumns) {
                    if(!dict.Remove(newColumn.FieldName)) {
                        autoGeneratedColumns.Add(newColumn);
                        if(RaiseAutoGeneratingColumn(newColumn))
                            Columns.Add(newColumn);
                    }
                }
                foreach(var oldColumn in dict.Values) {
                    autoGeneratedColumns.Remove(oldColumn);
                    Columns.Remove(oldColumn);
                }
            }
            // The sorting manager is pointed at the updated Columns so that its sort and group
            // state refers to existing columns; the data is then grouped and sorted again.
            SortingColumnManager.SetColumnsCollection(Columns, IsInitialized);
            SortingColumnManager.GroupAndSortData();
            EndUpdate();
        }

        // select
        void OnSelectionModeChanged(SelectionMode oldValue, SelectionMode newValue) {
            SelectionController?.OnSelectionModeChanged(oldValue, newValue);
        }
        /// <summary>
        /// The row handle drives SelectedItem and the data controller's selected row.
        /// OnSelectedItemChanged then finds that the item matches the row at this handle and does
        /// not assign the handle again.
        /// </summary>
        void OnSelectedRowHandleChanged(int oldValue, int newValue) {
            SelectedItem = GetRowItem(newValue);
            Data.SelectedRowHandle = newValue;
        }
        /// <summary>
        /// A null item clears the selection. Otherwise the handle is looked up only when the item
        /// differs from the one at the current handle, which stops this two-way sync with
        /// OnSelectedRowHandleChanged from looping.
        /// </summary>
        void OnSelectedItemChanged(object oldValue, object newValue) {
            if(newValue == null)
                SelectedRowHandle = InvalidRowHandle;
            else if(newValue != GetRowItem(SelectedRowHandle))
                SelectedRowHandle = FindRowHandle(newValue);
            SelectionController?.OnSelectedItemChanged(oldValue, newValue);
        }
        void OnSelectedItemsChanged(IList oldValue, IList newValue) {
            SelectionController?.OnSelectedItemsChanged(oldValue, newValue);
        }
        /// <summary>
        /// The old appearance element is detached, and the new one is attached to this grid as its
        /// owner.
        /// </summary>
        void OnItemAppearanceChanged(DataGridItemAppearanceBase oldValue, DataGridItemAppearanceBase newValue) {
            (oldValue as IAppearanceElement)?.Detach();
            (newValue as IAppearanceElement)?.Attach(this);
        }
        /// <summary>
        /// A new sorting manager is built for the new mode in place of the old one.
        /// </summary>
        void OnSortModeChanged(GridSortMode oldValue, GridSortMode newValue) {
            SortingColumnManager = SortingColumnManager.Create(Columns, Data, newValue, IsInitialized);
        }
        void OnIsReadOnlyChanged(bool oldValue, bool newValue) {
            Columns?.ForEach(x => x.IsParentReadOnly = newValue);
        }

        void OnAutoExpandAllGroupsChanged(bool oldValue, bool newValue) {
            Data.AutoExpandAllGroups = newValue;
        }
        /// <summary>
        /// The old layout is unsubscribed and loses its binding context before the refresh. The new
        /// layout takes the grid's binding context, and its LayoutChanged event leads to
        /// OnLayoutChangedCore. Edits to its row or column definitions therefore re-run the range
        /// check in IsColumnVisibleInAdvancedLayout.
        /// </summary>
        void OnAdvancedColumnLayoutChanged(AdvancedColumnLayout oldColumnLayout) {
            if(oldColumnLayout != null) {
                oldColumnLayout.LayoutChanged -= OnAdvancedColumnLayoutChanged;
                oldColumnLayout.BindingContext = null;
            }
            OnLayoutChangedCore();
            if(AdvancedColumnLayout != null) {
                AdvancedColumnLayout.BindingContext = BindingContext;
                AdvancedColumnLayout.LayoutChanged += OnAdvancedColumnLayoutChanged;
            }
        }
        void OnAdvancedColumnLayoutChanged(object sender, System.EventArgs e) {
            OnLayoutChangedCore();
        }
        void OnLayoutChangedCore() {
            UpdateVisibleColumns();
            GridView?.UpdateColumnLayout();
        }
        void OnAllowCascadeUpdateChanged() {
            GridView?.UpdateAllowCascadeUpdate();
        }

        void OnAllowVirtualHorizontalScrollingChanged() {
            GridView?.UpdateAllowVirtualHorizontalScrolling();
        }
        void OnScrollBarVisibilityChanged() {
            GridView?.UpdateAppearance();
        }

        /// <summary>
        /// When height reduction is turned off, the control's measure is invalidated so that layout
        /// measures it again.
        /// </summary>
        void OnReduceHeightToContentChanged() {
            GridView?.UpdateReduceHeightToContent();
            if(!ReduceHeightToContent)
                this.InvalidateMeasure();
        }
        void OnAutoBestFitColumnsChanged() {
            GridView?.UpdateAutoBestFitColumns();
        }
        void OnRowHeightChanged(double oldValue, double newValue) {
            GridView?.UpdateRowSettings();
        }
        void UpdateColumnHeaderSettings() {
            GridView?.UpdateHeaderSettings();
        }
        void OnShowGroupedColumnsChanged() {
            UpdateVisibleColumns();
        }
        void OnIsPullToRefreshEnabledChanged() {
            UpdatePullToRefreshInNative();
        }
        void OnIsLoadMoreEnabledChanged() {
            UpdateLoadMoreInNative();
        }
        /// <summary>
        /// Only the change to false is passed to the native view. StartPullToRefresh and
        /// StartLoadMore are what set the flag to true.
        /// </summary>
        void OnIsRefreshingChanged() {
            if(!IsRefreshing)
                GridView?.EndRefreshing();
        }
        /// <summary>
        /// Moves the CanExecuteChanged subscription from the old command to the new one, so the
        /// native pull-to-refresh state follows whether the command can run.
        /// </summary>
        void OnPullToRefreshCommandChanged(ICommand oldValue, ICommand newValue) {
            if(oldValue != null)
                oldValue.CanExecuteChanged -= PullToRefreshCommandCanExecuteChanged;
            if(newValue != null)
                newValue.CanExecuteChanged += PullToRefreshCommandCanExecuteChanged;
        }
        void OnLoadMoreCommandChanged(ICommand oldValue, ICommand newValue) {
            if(oldValue != null)
                oldValue.CanExecuteChanged -= LoadMoreCommandCanExecuteChanged;
            if(newValue != null)
                newValue.CanExecuteChanged += LoadMoreCommandCanExecuteChanged;
        }

        /// <summary>
        /// IsRefreshing is set before the command runs and the event is raised, so handlers see the
        /// grid already refreshing; setting IsRefreshing back to false ends it. Load more uses the
        /// same flag.
        /// </summary>
        internal void StartPullToRefresh() {
            IsRefreshing = true;
            PullToRefreshCommand?.Execute(null);
            RaisePullToRefresh();
        }
        internal void StartLoadMore() {
            IsRefreshing = true;
            LoadMoreCommand?.Execute(null);
            RaiseLoadMore();
        }

        /// <summary>
        /// The enabled flag is required. A null command does not block; otherwise CanExecute(null)
        /// decides.
        /// </summary>
        internal bool CanPullToRefreshExecute() {
            return IsPullToRefreshEnabled &&
                (PullToRefreshCommand == null || PullToRefreshCommand.CanExecute(null));
        }

        internal bool CanLoadMoreExecute() {
            return IsLoadMoreEnabled &&
                (LoadMoreCommand == null || LoadMoreCommand.CanExecute(null));
        }

        void UpdateLoadMoreInNative() {
            GridView?.UpdateLoadMore();
        }
        void PullToRefreshCommandCanExecuteChanged(object sender, EventArgs e) {
            UpdatePullToRefreshInNative();
        }
        void LoadMoreCommandCanExecuteChanged(object sender, EventArgs e) {
            UpdateLoadMoreInNative();
        }

        void UpdatePullToRefreshInNative() {
            GridView?.UpdatePullToRefresh();
        }
        void OnGroupRowTemplateChanged() {
            GridView?.UpdateRows();
        }
        void OnColumnHeaderContentTemplateChanged() {
            GridView?.UpdateHeaderSettings();
        }
        void OnTotalSummaryTemplateChanged() {
            UpdateTotalSummaryPanel();
        }
        void OnGroupCaptionTemplateChanged() {
            GridView?.UpdateRows();
        }

        // Element Tap
        internal void TapInHeader(GridColumn column) {
            // A header tap first tries to close the editor. If one is still open afterwards, the
            // sort is not changed.
            CloseEditor(true);
            if(IsEditing) return;
            ChangeColumnSorting(column);
        }

        internal void TapInGroupRow(int visibleIndex) {
            // A group row toggles only when collapsing is allowed and the editor closes
            // successfully.
            if(!AllowGroupCollapse) return;
            if(!CloseEditor(true)) return;
            var rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
            if(Data.IsGroupCollapsed(rowHandle))
                ExpandGroupRow(rowHandle, true);
            else
                CollapseGroupRow(rowHandle, true);
        }

        /// <summary>
        /// Each tap moves the sort order through None, then Ascending, then Descending, then back
        /// to None. The tap is ignored for a null column or when ActualAllowSort is false.
        /// </summary>
        internal void ChangeColumnSorting(GridColumn column) {
            if(column == null) return;
            if(!GetActualColumnAllowSort(column)) return;
            if(column.SortOrder == DataSortOrder.None)
                column.SortOrder = DataSortOrder.Ascending;
            else if(column.SortOrder == DataSortOrder.Ascending)
                column.SortOrder = DataSortOrder.Descending;
            else
                column.SortOrder = DataSortOrder.None;
        }
        bool GetActualColumnAllowSort(GridColumn column) {
            return column.ActualAllowSort;
        }
        internal CellData UpdateOrCreateCellDataForVisibleIndex(int visibleIndex, string fieldName, object reuseCellData) {
            return UpdateOrCreateCellDataRowHandle(GetRowHandleByVisibleIndex(visibleIndex), fieldName, reuseCellData);
        }
        /// <summary>
        /// Reuses the passed object when it is a CellData and creates one otherwise; Index, Item,
        /// Value, IsValueChanged, IsSelected and DisplayText are all set again. For the auto-filter
        /// row, the value is the column's AutoFilterValue, and the column is searched among visible
        /// columns only. For other rows, the value comes from the data controller and the column
        /// from Columns by name. The column can be null, and it is passed on to GetCellDisplayText
        /// as it is.
        /// </summary>
        internal CellData UpdateOrCreateCellDataRowHandle(int rowHandle, string fieldName, object reuseCellData) {
            CellData cell = reuseCellData as CellData;
            if(cell == null)
                cell = new CellData();
            object value;
            GridColumn column;
            if(rowHandle == AutoFilterRowHandle) {
                column = VisibleColumns.FirstOrDefault(it => it.FieldName == fieldName);
                value = column?.AutoFilterValue;
            }
            else {
                value = Data.GetCellValue(rowHandle, fieldName);
                column = Columns[fieldName];
            }
            cell.Index = new CellIndex(rowHandle, fieldName);
            cell.Item = GetRowItem(rowHandle);
            cell.Value = value;
            cell.IsValueChanged = false;
            cell.IsSelected = SelectionController.IsSelected(rowHandle);
            cell.DisplayText = GetCellDisplayText(value, rowHandle, column);
            return cell;
        }

        /// <summary>
        /// Header and group-row taps do their own work and raise Tap. A tap outside any data row
        /// closes the editor unless the mode is Default. For a data row, the handler records the
        /// selected handle, closes an editor on another cell and toggles selection unless an editor
        /// is still open. It then runs RowTapCommand, raises Tap and may open an editor.
        /// </summary>
        internal void ElementTap(int rowVisibleIndex, int columnIndex, DataGridElement element) {
            var column = GetColumnByVisibleIndex(columnIndex);
            string fieldName = column?.FieldName;
            var rowHandle = GetRowHandleByVisibleIndex(rowVisibleIndex);
            if(element == DataGridElement.Header) {
                TapInHeader(column);
                RaiseTap(rowHandle, fieldName, element);
                return;
            }
            if(element == DataGridElement.GroupRow) {
                TapInGroupRow(rowVisibleIndex);
                RaiseTap(rowHandle, fieldName, element);
                return;
            }
            if(rowHandle == InvalidRowHandle) {
                if(EditorShowMode != EditorShowMode.Default) {
                    CloseEditor(true);
                }
                RaiseTap(rowHandle, fieldName, element);
                return;
            }
            int oldSelectedRowHandle = SelectedRowHandle;
            CloseEditorByTapOutsideCell(rowHandle, columnIndex);
            CellIndex cellIndex = new CellIndex(rowHandle, fieldName) { ColumnIndex = columnIndex };
            object rowItem = GetRowItem(rowHandle);
            if(!IsEditing) {
                SelectionController.SelectOrDeselect(rowItem);
            }
            var command = RowTapCommand;
            if(command != null && command.CanExecute(rowItem)) {
                command.Execute(rowItem);
            }
            RaiseTap(rowHandle, fieldName, element);
            if(IsEditing) return;
            // && binds tighter than ||, so the editor opens in Tap mode; in TapSelectedRow mode
            // only when the tapped row was already selected before this tap; or in Default mode
            // only on the auto-filter row.
            if(EditorShowMode == EditorShowMode.Tap ||
                EditorShowMode == EditorShowMode.TapSelectedRow && oldSelectedRowHandle == rowHandle
                || (EditorShowMode == EditorShowMode.Default && rowHandle == AutoFilterRowHandle)) {
                OpenInplaceEditor(cellIndex);
            }
        }
        /// <summary>
        /// A confirmed tap does no editor or selection work; it only runs the command, after a
        /// CanExecute check, and raises the event.
        /// </summary>
        internal void ElementTapConfirmed(int rowVisibleIndex, int columnIndex, DataGridElement element) {
            var fieldName = GetColumnByVisibleIndex(columnIndex)?.FieldName;
            var rowHandle = GetRowHandleByVisibleIndex(rowVisibleIndex);
            var command = RowTapConfirmedCommand;
            if(command != null) {
                object rowItem = GetRowItem(rowHandle);
                if(command.CanExecute(rowItem)) {
                    command.Execute(rowItem);
                }
            }

            RaiseTapConfirmed(rowHandle, fieldName, element);
        }

        /// <summary>
        /// A negative visible index (other than the auto-filter row) or a column index outside
        /// VisibleColumns only raises the event with the element passed in. Otherwise the event is
        /// raised as DataGridElement.Row. The editor opens in DoubleTap mode, and always on the
        /// auto-filter row.
        /// </summary>
        internal void ElementDoubleTap(int rowVisibleIndex, int columnIndex, DataGridElement element) {
            string fieldName = GetColumnByVisibleIndex(columnIndex)?.FieldName;            
            var rowHandle = GetRowHandleByVisibleIndex(rowVisibleIndex);
            CellIndex cellIndex = new CellIndex(rowHandle, fieldName) { ColumnIndex = columnIndex };
            if(((rowVisibleIndex < 0) && (rowHandle != AutoFilterRowHandle)) || columnIndex < 0 || VisibleColumns.Count <= columnIndex) {
                RaiseDoubleTap(rowHandle, fieldName, element);
                return;
            }
            CloseEditorByTapOutsideCell(rowHandle, columnIndex);
            // An invalid cell index stops here, after other editors are closed, and no command or
            // event follows.
            if(cellIndex.Equals(CellIndex.InvalidIndex)) return;
            var command = RowDoubleTapCommand;
            if(command != null) {
                object rowItem = GetRowItem(rowHandle);
                if(command.CanExecute(rowItem)) {
                    command.Execute(rowItem);
                }
            }
            RaiseDoubleTap(rowHandle, fieldName, DataGridElement.Row);
            if(IsEditing) return;
            if(EditorShowMode == EditorShowMode.DoubleTap || rowHandle == AutoFilterRowHandle) {
                OpenInplaceEditor(cellIndex);
            }
        }
        /// <summary>
        /// Follows the same steps as a double tap, but it never opens an editor and the bounds
        /// check has no exception for the auto-filter row.
        /// </summary>
        internal void ElementLongPress(int rowVisibleIndex, int columnIndex, DataGridElement element) {
            string fieldName = GetColumnByVisibleIndex(columnIndex)?.FieldName;
            var rowHandle = GetRowHandleByVisibleIndex(rowVisibleIndex);
            if(rowVisibleIndex < 0 || columnIndex < 0 || VisibleColumns.Count <= columnIndex) {
                RaiseLongPress(rowHandle, fieldName, element);
                return;
            }
            CloseEditorByTapOutsideCell(rowHandle, columnIndex);
            var command = RowLongPressCommand;
            if(command != null) {
                object rowItem = GetRowItem(rowHandle);
                if(command.CanExecute(rowItem)) {
                    command.Execute(rowItem);
                }
            }
            RaiseLongPress(rowHandle, fieldName, DataGridElement.Row);
        }

        /// <summary>
        /// Closes the open editor only when editors are opened by gestures (the mode is not
        /// Default) or the editor sits on the auto-filter row, and only when the gesture targets a
        /// different cell, compared by ColumnIndex and row handle. Returns CloseEditor's result, or
        /// true when nothing needed closing.
        /// </summary>
        bool CloseEditorByTapOutsideCell(int rowHandle, int columnIndex) {
            if(IsEditing &&
                (EditorShowMode != EditorShowMode.Default 
                || currentEditRowViewModel.CellIndex.RowHandle == AutoFilterRowHandle)) {
                if(!(currentEditRowViewModel.CellIndex.ColumnIndex == columnIndex
                    && currentEditRowViewModel.CellIndex.RowHandle == rowHandle)) {
                    return CloseEditor(true);
                }
            }
            return true;
        }
        /// <summary>
        /// Returns null when the visible index maps to no row or the row has no item, so such rows
        /// get no swipe data.
        /// </summary>
        internal SwipeItemData GetSwipeItemModel(int visibleIndex, GridSwipeItem swipeItem) {
            var rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
            if(rowHandle == InvalidRowHandle) return null;
            var item = GetRowItem(rowHandle);
            if(item == null) return null;
            return new SwipeItemData(swipeItem, item);
        }
        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        GridColumn GetColumnByVisibleIndex(int cellVisibleIndex) {
            if(VisibleColumns.Count <= cellVisibleIndex || cellVisibleIndex < 0)
                return null;
            return VisibleColumns[cellVisibleIndex];
        }
        /// <summary>
        /// Falls back to a lookup by field name when ColumnIndex does not resolve, for example when
        /// it lies past the end of VisibleColumns.
        /// </summary>
        GridColumn GetColumnByCellIndex(CellIndex cellIndex) {
            var column = GetColumnByVisibleIndex(cellIndex.ColumnIndex);
            if(column == null)
                column = Columns[cellIndex.FieldName];
            return column;
        }

        internal void UpdateNativeSwipeItemsAppearance() {
            GridView?.UpdateSwipeItemsAppearance();
        }

        void OnAppearancePropertyChanged() {
            GridView?.UpdateGridStyle();
            ((IAppearanceOwner)this).OnAppearanceChanged(false);
        }

        /// <summary>
        /// Copies the data controller's selection into the grid. This is skipped before
        /// initialization. It is also skipped when AllowInitiallySelectedRow is false and either no
        /// row is selected or SelectedRowHandle was never set. While a filter is being applied and
        /// the auto-filter row is selected, the copy goes the other way, so that the filter row
        /// keeps the selection.
        /// </summary>
        internal void OnDataControllerSelectionChanged() {
            if(!IsInitialized) return;
            if(!AllowInitiallySelectedRow && (SelectedRowHandle == InvalidRowHandle || !this.IsSet(SelectedRowHandleProperty)))
                return;
            if(updateRowHandleFromFilter && SelectedRowHandle == AutoFilterRowHandle) {
                Data.SelectedRowHandle = SelectedRowHandle;
            }
            else
                SelectionController.UpdateSelectedRowHandle(Data.SelectedRowHandle);
        }
        void OnDataControllerSelectionChanged2(object sender, DevExpress.Data.SelectionChangedEventArgs e) { 
            SelectionController.OnDataControllerSelectionChanged(e);
        }

        internal event EventHandler<CustomUniqueValuesEventArgs> CustomUniqueValues;
        internal GridFilter Filter { get; private set; }
        /// <summary>
        /// Depends only on CustomFilter, not on FilterString or FilterExpression.
        /// </summary>
        internal bool HasUserFilter { get { return CustomFilter != null; } }
        void InitFiltering() {
            // The Filter object wraps Columns, and its PropertyChanged event is what passes filter
            // changes on to the data controller.
            Filter = new GridFilter(Columns);
            Filter.PropertyChanged += OnFilterPropertyChanged;
        }

        void UpdateFilter(CriteriaOperator actualFilterExpression, bool isActive) {
            // The filtering context is updated before the data controller applies the criteria.
            FilteringContext.SetFilter();
            Data.SetFilter(actualFilterExpression, isActive);
        }

        /// <summary>
        /// Turns the string into an expression. The guards stop when there is an empty string and
        /// no expression, or when the string equals the current expression's text. This ends the
        /// loop with OnFilterExpressionChanged, which writes FilterString back.
        /// </summary>
        void OnFilterStringChanged(string oldValue, string newValue) {
            if(FilterExpression == null && FilterString == string.Empty)
                return;
            if(FilterExpression != null && FilterExpression.ToString() == FilterString)
                return;
            FilterExpression = CriteriaOperator.TryParse(FilterString);
        }

        void OnFilterExpressionChanged() {
            // A null expression is written back as an empty string. The expression then goes to
            // the Filter object.
            FilterString = FilterExpression != null ? FilterExpression.ToString() : string.Empty;
            Filter.FilterExpression = FilterExpression;
        }

        /// <summary>
        /// For IsActive toggles, ActualFilterString is left alone because the expression text has
        /// not changed. updateRowHandleFromFilter is true only during UpdateFilter, so
        /// OnDataControllerSelectionChanged knows that filtering caused it. The filter row is
        /// redrawn afterwards, and the filtering context is notified.
        /// </summary>
        void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e) {
            var filterExpression = Filter.ActualFilterExpression;
            if(e.PropertyName != "IsActive")
                ActualFilterString = filterExpression == null ? string.Empty : filterExpression.ToString();
            updateRowHandleFromFilter = true;
            UpdateFilter(filterExpression, Filter.IsActive);
            updateRowHandleFromFilter = false;
            GridView?.UpdateRow(AutoFilterRowHandle);
            FilteringContext.NotifyFilterChanged();
        }
        void OnShowFilterIconChanged() {
            GridView?.UpdateShowFilterIcon();
        }
        void OnShowAutoFilterRowChanged() {
            // Hiding the auto-filter row closes any editor on it with CloseEditor(false) and
            // clears the filter, so no filter stays active that the row can no longer show.
            if(!ShowAutoFilterRow){
                if(IsEditing){
                    if(currentEditRowViewModel.CellIndex.RowHandle == AutoFilterRowHandle){
                        CloseEditor(false);
                    }
                }
                ClearFilter();
            }
            GridView?.UpdateShowFilterRow();
        }
        void OnAutoFilterRowHeightChanged(double oldValue, double newValue) {
            GridView?.UpdateFilterRowHeight();
        }
        /// <summary>
        /// In DisplayText filter mode, the formatted display text is used, with InvalidRowHandle,
        /// so it does not depend on any row. Otherwise the value's ToString is used, or an empty
        /// string for null.
        /// </summary>
        string GetDisplayOrValueText(object value, int rowHandle, GridColumn column) {
            if(column != null && column.FilterMode == DataFilterMode.DisplayText)
                return GetCellDisplayText(value, InvalidRowHandle, column);
            return value != null ? value.ToString() : string.Empty;
        }
    }
}
