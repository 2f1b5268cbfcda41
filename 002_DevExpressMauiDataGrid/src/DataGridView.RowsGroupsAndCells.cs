/*
 * Binds an items source to a data provider that owns rows, grouping, sorting, filtering and
 * summaries, and exposes row, cell, group, filter and scroll operations that mostly forward to
 * that provider or to a wrapped platform grid view. The constructor subscribes to the column,
 * swipe-item and summary collections and builds the provider, a sorting-column manager and a
 * selection controller. Real setup is deferred: Initialize runs once, when the view gets a
 * non-null parent, and until then OnItemsSourceChanged does nothing. Row handles are turned into
 * visible indexes before they reach the grid view, and the auto-filter row handle is passed
 * through unchanged when that row is shown. Expanding or collapsing groups raises cancellable
 * events and then refreshes the selected rows.
 */
namespace DevExpress.Maui.DataGrid {
	using System;
	using System.Collections;
	using System.Dynamic;
	using System.Linq;
	using System.Text;
	using System.Collections.Generic;
	using Microsoft.Maui.Controls;
	using Microsoft.Maui.Graphics;
	using DevExpress.Maui.Core;
	using DevExpress.Maui.Core.Internal;
	using DevExpress.Maui.DataGrid.Internal;
	using DevExpress.Data;
	using DevExpress.Data.Filtering;
	using DevExpress.Data.Filtering.Exceptions;
	using System.Threading.Tasks;
	using System.Collections.Concurrent;

	public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
		public IReadOnlyList<GridColumn> VisibleColumns { get; private set; }
		public SummaryCollection TotalSummaries { get; }
		public SummaryCollection GroupSummaries { get; }
		public DataGridViewCommands Commands { get; }
		public SwipeItemCollection StartSwipeItems { get; }
		public SwipeItemCollection EndSwipeItems { get; }
		/// <summary>
		/// Returns null when StartSwipeItems is null; otherwise start items come first, then end
		/// items, and the sequence is built lazily on each enumeration.
		/// </summary>
		internal IEnumerable<GridSwipeItem> SwipeItems {
			get {
				if(StartSwipeItems == null) return null;
				return StartSwipeItems.Concat(EndSwipeItems);
			}
		}
		public bool IsInitialized { get; private set; }
		public bool IsGrouped => Data.IsGrouped;
		public int GroupCount => Data.GroupRowCount;
		public DataGridViewActualAppearance ActualAppearance { get; }
		public FilteringUIContext FilteringContext {
			get {
				// Created on first access, so RefreshData, EndUpdate and OnBindingContextChanged
				// will create it if nothing else has.
				if(filteringContext == null) filteringContext = new FilteringUIContext(CreateFilteringUIContextClient(), this);
				return filteringContext;
			}
		}
		private BestFitCalculator ColumnWidthCalculator {
			get {
				// One calculator is created lazily and shared by every CalcBestFitAsync call.
				return columnWidthCalculator ?? (columnWidthCalculator = new BestFitCalculator(this));
			}
		}
		public Task CalcBestFitAsync(GridColumn column = null, bool waitImageLoading = true) {
			// Without a handler nothing is measured and a completed task comes back, which is why
			// OnHandlerChanged runs the calculation again.
			if(Handler == null) return Task.CompletedTask;
			return ColumnWidthCalculator.CalcAsync(column, waitImageLoading);
		}
		internal GridColumn GroupColumn => SortingColumnManager?.GroupColumn;
		private bool HasUnboundColumns => Columns.Any(x => x.IsUnbound);
		private SortingColumnManager SortingColumnManager {
			get { return sortingColumnManager; }
			// Assigning the same instance is a no-op, so a manager is never disposed while it
			// stays in use; a different value disposes the previous manager first.
			set {
				if(sortingColumnManager == value) return;
				if(sortingColumnManager != null) {
					sortingColumnManager.Dispose();
				}
				sortingColumnManager = value;
			}
		}
		internal DataGridDataProvider Data { get; }
		internal GridSelectionController SelectionController { get; }
		internal GridViewWrapper GridView { get; private set; }
		IFilteringUIContentContainerController FilteringUIContainerController { get; set; }
		internal BestFitMeasureMode BestFitMeasureMode { get; set; } = BestFitMeasureMode.Full;
		ImageSourceConverter imageSourceConverter = new ImageSourceConverter();
		Locker validationErrorLocker = new Locker();
		public DataGridView() {
			// The helper receives delegates rather than values, so it reads the current items
			// source, templates, navigation and provider each time it needs them.
			crudHelper = new CrudHelper(() => ItemsSource, itemHandle => GetRowItem(itemHandle),
				RaiseCreateDetailFormViewModel, () => Data, RaiseDetailFormShowing, () => DetailEditFormTemplate, () => DetailFormTemplate,
				() => DetailNewItemFormTemplate, () => Navigation, () => this, (rowHandle) => GetUnboundDataForRow(rowHandle));
			Columns = new GridColumnCollection();
			VisibleColumns = new List<GridColumn>();
			Commands = new DataGridViewCommands(this);
			Columns.ItemsAdding += OnColumnsAdding;
			Columns.ItemsRemoving += OnColumnsRemoving;
			Columns.CollectionChanged += (s, e) => OnColumnsCollectionChanged();
			Columns.ColumnPropertyChanged += OnColumnPropertyChanged;
			StartSwipeItems = new SwipeItemCollection();
			EndSwipeItems = new SwipeItemCollection();
			StartSwipeItems.ItemsAdding += OnStartSwipeItemsAdding;
			StartSwipeItems.ItemsRemoving += OnSwipeItemsRemoving;
			StartSwipeItems.CollectionChanged += OnSwipeItemsCollectionChanged;
			EndSwipeItems.ItemsAdding += OnEndSwipeItemsAdding;
			EndSwipeItems.ItemsRemoving += OnSwipeItemsRemoving;
			EndSwipeItems.CollectionChanged += OnSwipeItemsCollectionChanged;
			TotalSummaries = new SummaryCollection();
			GroupSummaries = new SummaryCollection();
			TotalSummaries.ItemsAdding += OnTotalSummaryItemsAdding;
			TotalSummaries.ItemsRemoving += OnTotalSummaryItemsRemoving;
			TotalSummaries.CollectionChanged += OnTotalSummariesCollectionChanged;
			GroupSummaries.ItemsAdding += OnGroupSummaryItemsAdding;
			GroupSummaries.ItemsRemoving += OnGroupSummaryItemsRemoving;
			GroupSummaries.CollectionChanged += OnGroupSummariesCollectionChanged;
			ActualAppearance = new DataGridViewActualAppearance(this);
			SetValue(SwipeItemAppearanceProperty, new SwipeItemAppearance());
			SetValue(ColumnHeaderAppearanceProperty, new ColumnHeaderAppearance());
			SetValue(GroupRowAppearanceProperty, new GroupRowAppearance());
			SetValue(TotalSummaryAppearanceProperty, new TotalSummaryAppearance());
			SetValue(CellAppearanceProperty, new CellAppearance());
			// Data must exist before SortingColumnManager.Create and the event subscriptions
			// below, which both use it.
			Data = new DataGridDataProvider(this);
			((IDataGridDataProvider)Data).VisibleRowCountChanged += OnVisibleRowCountChanged;
			((IDataGridDataProvider)Data).SelectionChanged += OnDataControllerSelectionChanged2;
			Data.AutoExpandAllGroups = AutoExpandAllGroups;
			// IsInitialized is still false here; Initialize replaces this manager with one created
			// after the flag is set.
			SortingColumnManager = SortingColumnManager.Create(Columns, Data, SortMode, IsInitialized);
			SelectionController = new GridSelectionController(this);
			InitFiltering();
		}
		void OnVisibleRowCountChanged(object sender, EventArgs args) {
			// The VisibleRowCount property is synchronised first, so the rows redraw against the
			// new count.
			UpdateVisibleRowCount();
			UpdateRows();
		}
		void UpdateVisibleRowCount() {
			VisibleRowCount = Data.VisibleRowCount;
		}
		internal void SetGridView(IGridView gridView) {
			// Passing null clears the wrapper; every GridView?-guarded call then does nothing and
			// MoveRow returns early.
			GridView = gridView != null ? new GridViewWrapper(this, gridView) : null;
		}
		public int[] GetSelectedRowHandles() {
			return SelectionController.GetSelectedRowHandles();
		}
		public object GetRowItem(int rowHandle) {
			return Data.GetRow(rowHandle);
		}
		public object GetRowItemBySourceIndex(int sourceIndex) {
			return Data.GetRowBySourceIndex(sourceIndex);
		}
		public int GetRowHandle(int sourceIndex) {
			return Data.GetRowHandle(sourceIndex);
		}
		public int GetRowSourceIndex(int rowHandle) {
			return Data.GetSourceRowIndex(rowHandle);
		}
		public int GetRowHandleByVisibleIndex(int visibleIndex) {
			// The auto-filter row is not a data row, so its handle serves as its own visible index
			// instead of going through the provider.
			if(ShowAutoFilterRow && visibleIndex == AutoFilterRowHandle) return AutoFilterRowHandle;
			return Data.GetRowHandleByVisibleIndex(visibleIndex);
		}
		public int GetRowVisibleIndex(int rowHandle) {
			if(ShowAutoFilterRow && rowHandle == AutoFilterRowHandle) return AutoFilterRowHandle;
			return Data.GetVisibleIndexByRowHandle(rowHandle);
		}
		public int GetParentRowHandle(int rowHandle) {
			return Data.GetParentRowHandle(rowHandle);
		}
		public int FindRowHandle(string fieldName, object value) {
			return Data.FindRowByValue(fieldName, value);
		}
		public int FindRowHandle(object item) {
			return Data.FindRow(item);
		}
		public int FindRowHandle(Predicate<object> predicate) {
			return Data.FindRow(predicate);
		}
		public bool IsGroupRow(int rowHandle) {
			return Data.IsGroupRow(rowHandle);
		}
		public bool IsGroupCollapsed(int groupRowHandle) {
			return Data.IsGroupCollapsed(groupRowHandle);
		}
		public int GetChildRowCount(int groupRowHandle) {
			return Data.GetChildRowCount(groupRowHandle);
		}
		public int GetChildRowHandle(int groupRowHandle, int childIndex) {
			return Data.GetChildRowHandle(groupRowHandle, childIndex);
		}
		public object GetGroupValue(int groupRowHandle) {
			return Data.GetGroupRowValue(groupRowHandle);
		}
		public void ExpandGroupRow(int rowHandle, bool raiseEvents = true) {
			// When events are raised, a Expanding handler returning false cancels everything,
			// including the selection refresh; with raiseEvents false the group expands silently.
			if(raiseEvents) {
				if(!RaiseGroupExpanding(rowHandle)) return;
				Data.ExpandGroupRow(rowHandle);
				RaiseGroupExpanded(rowHandle);
			} else {
				Data.ExpandGroupRow(rowHandle);
			}
			// Expanding shifts visible indexes of the rows below, so the view's selected-row
			// display is refreshed.
			UpdateSelectedRows();
		}
		public void CollapseGroupRow(int rowHandle, bool raiseEvents = true) {
			if(raiseEvents) {
				if(!RaiseGroupCollapsing(rowHandle)) return;
				Data.CollapseGroupRow(rowHandle);
				RaiseGroupCollapsed(rowHandle);
			} else {
				Data.CollapseGroupRow(rowHandle);
			}
			UpdateSelectedRows();
		}
		public void ExpandAllGroups(bool raiseEvents = true) {
			if(raiseEvents) {
				// InvalidRowHandle is passed to the events to mark an operation on all groups
				// rather than on one row.
				if(!RaiseGroupExpanding(InvalidRowHandle)) return;
				Data.ExpandAllGroups();
				RaiseGroupExpanded(InvalidRowHandle);
			} else {
				Data.ExpandAllGroups();
			}
			UpdateSelectedRows();
		}
		public void CollapseAllGroups(bool raiseEvents = true) {
			if(raiseEvents) {
				if(!RaiseGroupCollapsing(InvalidRowHandle)) return;
				Data.CollapseAllGroups();
				RaiseGroupCollapsed(InvalidRowHandle);
			} else {
				Data.CollapseAllGroups();
			}
			UpdateSelectedRows();
		}
		public void OpenEditor(int rowHandle, string fieldName) {
			OpenEditorCore(rowHandle, fieldName);
		}
		public bool CloseEditor(bool applyChanges) {
			return CloseEditorCore(applyChanges);
		}
		public void DeleteRow(int rowHandle) {
			Data.DeleteRow(rowHandle);
		}
		public void MoveRow(int fromRowHandle, int toRowHandle, Action completion = null) {
			// A move needs a view, two different non-group rows, no move already in progress and
			// permission from CanDropRowCore.
			if(GridView == null || fromRowHandle == toRowHandle || areRowsMoving || IsGroupRow(fromRowHandle) || IsGroupRow(toRowHandle) || !CanDropRowCore(fromRowHandle, toRowHandle)) return;
			var fromVisibleIndex = GetRowVisibleIndex(fromRowHandle);
			var toVisibleIndex = GetRowVisibleIndex(toRowHandle);
			// Either row having visible index -1 stops the move before areRowsMoving is set.
			if(fromVisibleIndex == -1 || toVisibleIndex == -1) return;
			// The flag blocks overlapping moves until the view's completion callback runs, since
			// the data move happens only after the view finishes.
			areRowsMoving = true;
			GridView.MoveRow(fromVisibleIndex, toVisibleIndex, new Action(() => {
				GridView.BeginUpdate();
				// The visible indexes captured before the view's move are used, inside a
				// BeginUpdate/EndUpdate batch; the flag is cleared before EndUpdate and the
				// caller's completion runs last.
				MoveRowCore(fromVisibleIndex, toVisibleIndex);
				areRowsMoving = false;
				GridView.EndUpdate();
				completion?.Invoke();
			}));
		}
		public object GetCellValue(int rowHandle, GridColumn column) {
			return GetCellValue(rowHandle, column.FieldName);
		}
		public object GetCellValue(int rowHandle, string fieldName) {
			// For the auto-filter row, the value is the column's AutoFilterValue, taken only from
			// visible columns; a hidden column or one with AllowAutoFilter off gives null.
			if(rowHandle == AutoFilterRowHandle) {
				var column = VisibleColumns.FirstOrDefault(it => it.FieldName == fieldName);
				if(column?.AllowAutoFilter == true) return column.AutoFilterValue;
				return null;
			}
			return Data.GetCellValue(rowHandle, fieldName);
		}
		public void SetCellValue(int rowHandle, GridColumn column, object value) {
			SetCellValue(rowHandle, column.FieldName, value);
		}
		public void SetCellValue(int rowHandle, string fieldName, object value) {
			SetCellValueCore(rowHandle, fieldName, value);
		}
		/// <summary>
		/// The string from the provider is returned here, but the public SetCellValue overloads
		/// drop it.
		/// </summary>
		string SetCellValueCore(int rowHandle, string fieldName, object value) {
			return Data.SetCellValue(rowHandle, fieldName, value);
		}
		public object GetGroupSummaryValue(int groupRowHandle, GridColumnSummary summaryItem) {
			// The item's position in GroupSummaries is the index the provider is asked for, so
			// both must keep the same order; an item not in the collection gives index -1.
			int index = GroupSummaries.IndexOf(summaryItem);
			return Data.GetGroupSummaryValue(groupRowHandle, index);
		}
		public object GetTotalSummaryValue(GridColumnSummary summaryItem) {
			// Total summary values are read from the summary item itself, not from the provider.
			return summaryItem.SummaryValue;
		}
		public string GetCellDisplayText(int rowHandle, string fieldName) {
			return GetCellDisplayText(rowHandle, Columns[fieldName]);
		}
		public string GetCellDisplayText(int rowHandle, GridColumn column) {
			if(column == null) return string.Empty;
			object value = GetCellValue(rowHandle, column.FieldName);
			return GetCellDisplayText(value, rowHandle, column);
		}
		internal string GetCellDisplayText(object value, int rowHandle, string fieldName) {
			return GetCellDisplayText(value, rowHandle, Columns[fieldName]);
		}
		internal string GetCellDisplayText(object value, int rowHandle, GridColumn column) {
			// The text is first formatted from the column and value, then a CustomCellDisplayText
			// handler may replace it; a null column yields an empty string.
			if(column == null) return string.Empty;
			string text = EditorDisplayTextHelper.GetDisplayText(column, value);
			return RaiseCustomCellDisplayText(column, rowHandle, value, text);
		}
		public string GetGroupDisplayText(int groupRowHandle) {
			object _;
			return GetGroupDisplayText(groupRowHandle, out _);
		}
		internal string GetGroupDisplayText(int groupRowHandle, out object coercedGroupValue) {
			// Both the text and the out value are null when there is no group column or the handle
			// is not a group row.
			if(GroupColumn == null || !IsGroupRow(groupRowHandle)) {
				coercedGroupValue = null;
				return null;
			}
			string text = Data.GetGroupDisplayValue(groupRowHandle, out coercedGroupValue);
			// The coerced group value, not the raw one, is passed to the CustomGroupDisplayText
			// handler.
			text = RaiseCustomGroupDisplayText(GroupColumn, groupRowHandle, coercedGroupValue, text);
			return text;
		}
		internal string GetGroupSummariesDisplayText(int groupRowHandle) {
			IReadOnlyList<DataSummary> summaries = Data.GetGroupSummaries(groupRowHandle);
			return GetGroupSummariesDisplayText(groupRowHandle, summaries);
		}
		internal string GetGroupSummariesDisplayText(int groupRowHandle, IReadOnlyList<DataSummary> summaries) {
			StringBuilder builder = new StringBuilder();
			// Summaries with a null value or an empty formatted string are skipped, and the rest
			// are joined with "; ": two texts A and B give "A; B".
			for(int i = 0; i < summaries.Count; i++) {
				DataSummary summary = summaries[i];
				object summaryValue = summary.GetSummaryValue();
				if(summaryValue == null) continue;
				string columnFormat = GetDisplayFormatByFieldName(summary.FieldName);
				string summaryHeader = GetCaptionByFieldName(summary.FieldName);
				string groupSummaryString = DisplayTextHelper.Instance.GetGroupSummaryString(columnFormat, summary.DisplayFormat, summary.FieldName, summary.Type, summaryValue, summaryHeader);
				if(!string.IsNullOrEmpty(groupSummaryString)) {
					if(builder.Length != 0) builder.Append("; ");
					builder.Append(groupSummaryString);
				}
			}
			return builder.ToString();
		}
		internal string GetTotalSummaryDisplayText(string fieldName) {
			return GetTotalSummaryDisplayText(Columns[fieldName]);
		}
		internal string GetTotalSummaryDisplayText(GridColumn column) {
			var text = new StringBuilder();
			var items = GetTotalSummariesCollection(column);
			var totalItems = items.Count;
			// The column's total summary texts are separated by line breaks with none after the
			// last: three items give two line breaks.
			for(int i = 0; i < totalItems; i++) {
				text.Append(items[i]);
				if(i < totalItems - 1)
					text.AppendLine();
			}
			return text.ToString();
		}
		public void ClearGrouping() {
			foreach(var column in Columns) {
				// The property is set directly on each column, with none of GroupBy's checks.
				column.SetValue(GridColumn.IsGroupedProperty, false);
			}
		}
		public void ClearSorting() {
			foreach(var column in Columns) {
				column.SortOrder = DataSortOrder.None;
			}
		}
		public void GroupBy(GridColumn column) {
			if(column == null) return;
			// Grouping is refused when the column is the only visible one.
			if(!CanGroupByColumn(column)) return;
			column.SetValue(GridColumn.IsGroupedProperty, true);
		}
		public void GroupBy(string fieldName) {
			GroupBy(Columns[fieldName]);
		}
		public void SortBy(GridColumn column, DataSortOrder sortOrder = DataSortOrder.Ascending, int sortIndex = 0) {
			if(column == null) return;
			// SortOrder is set before SortIndex; the default index 0 makes this column the first
			// sort key.
			column.SortOrder = sortOrder;
			column.SortIndex = sortIndex;
		}
		public void SortBy(string fieldName, DataSortOrder sortOrder = DataSortOrder.Ascending, int sortIndex = 0) {
			SortBy(Columns[fieldName], sortOrder, sortIndex);
		}
		bool CanGroupByColumn(GridColumn groupingColumn) {
			if(VisibleColumns.Count == 1 && VisibleColumns[0] == groupingColumn) return false;
			return true;
		}
		public void MergeColumnFilters(CriteriaOperator filterCriteria) {
			// Both filters are split per column: a column in the new criteria replaces that
			// column's existing part, others are kept, and the result is joined with And. Existing
			// filters on A and B merged with new ones on B and C give old A, new B, new C.
			var existingColumnFilters = CriteriaColumnAffinityResolver.SplitByColumnsWithOptionalLegacyFallback(FilterExpression);
			foreach(var fieldNameCriteriaPair in CriteriaColumnAffinityResolver.SplitByColumnsWithOptionalLegacyFallback(filterCriteria))
				existingColumnFilters[fieldNameCriteriaPair.Key] = fieldNameCriteriaPair.Value;
			FilterExpression = CriteriaOperator.And(existingColumnFilters.Values);
		}
		public void MergeColumnFilters(string filterString) {
			MergeColumnFilters(CriteriaOperator.TryParse(filterString));
		}
		public void ClearFilter() {
			Filter.ClearFilter();
		}
		public void ClearColumnFilter(string fieldName) {
			var existingColumnFilters = CriteriaColumnAffinityResolver.SplitByColumnsWithOptionalLegacyFallback(FilterExpression);
			// Only the part keyed by this field's OperandProperty is removed; other columns'
			// filters are joined again with And.
			existingColumnFilters.Remove(new OperandProperty(fieldName));
			FilterExpression = CriteriaOperator.And(existingColumnFilters.Values);
		}
		public void ClearColumnFilter(GridColumn column) {
			ClearColumnFilter(column.FieldName);
		}
		public void ClearColumnAutoFilter(string fieldName) {
			ClearColumnAutoFilter(Columns[fieldName]);
		}
		public void ClearColumnAutoFilter(GridColumn column) {
			if(column == null) return;
			// An auto-filter editor open on this column is closed with its changes discarded
			// before the value is reset.
			if(EditRowHandle == AutoFilterRowHandle && EditColumn == column) {
				CloseEditor(false);
			}
			column.AutoFilterValue = null;
		}
		public void ScrollToRow(int rowHandle) {
			// The handle is converted to a visible index because the view scrolls by position.
			GridView?.ScrollToRow(GetRowVisibleIndex(rowHandle));
		}
		public void ScrollToColumn(int columnIndex) {
			GridView?.ScrollToColumn(columnIndex);
		}
		public void ScrollToColumn(GridColumn gridColumn) {
			ScrollToColumn(GetVisibleColumnIndex(gridColumn));
		}
		bool IsColumnVisibleInHeaders(GridColumn column) {
			return !column.IsGrouped || ShowGroupedColumns;
		}
		public void RefreshData() {
			Data.RefreshData();
			// The filtering context is told after the data reload completes.
			FilteringContext.NotifyEndDataUpdate();
		}
		public void RefreshRow(int rowHandle) {
			Data.RefreshRow(rowHandle);
		}
		public void BeginUpdate() {
			// View then data on begin; EndUpdate reverses this (data first, view last) and then
			// notifies filtering, so calls must be paired.
			GridView?.BeginUpdate();
			Data.BeginUpdate();
		}
		public void EndUpdate() {
			Data.EndUpdate();
			GridView?.EndUpdate();
			FilteringContext.NotifyEndDataUpdate();
		}
		public void ShowFilteringUIForm() {
			// Without a filtering template nothing is shown; the container controller is created
			// once and reused.
			if(FilteringUITemplate == null)
				return;
			if(FilteringUIContainerController == null)
				FilteringUIContainerController = DynamicServices.ContainerService.CreateController(this);
			FilteringUIContainerController.Show();
		}
		public void Initialize() {
			// IsInitialized is set before OnItemsSourceChanged, which returns early while it is
			// false; repeat calls do nothing.
			if(IsInitialized) return;
			IsInitialized = true;
			SelectionController.Init();
			OnItemsSourceChanged(false);
			UpdateVisibleColumns();
			// The manager is recreated with IsInitialized true, and the setter disposes the one
			// made in the constructor.
			SortingColumnManager = SortingColumnManager.Create(Columns, Data, SortMode, IsInitialized);
			// Best fit runs without waiting for images, and the returned task is not awaited.
			CalcBestFitAsync(null, false);
		}
		protected override void OnParentSet() {
			if(Parent != null) {
				Initialize();
			}
			base.OnParentSet();
		}
		protected override void OnHandlerChanged() {
			base.OnHandlerChanged();
			CalcBestFitAsync(null, false);
		}
		protected override void OnBindingContextChanged() {
			base.OnBindingContextChanged();
			// The grid's binding context is passed to the filtering context and copied to every
			// column, swipe item, summary and the advanced layout, so their bindings resolve
			// against the grid's context.
			FilteringContext.DataControlContext = BindingContext;
			Columns?.ForEach(x => {
				x.BindingContext = BindingContext;
			}, false);
			StartSwipeItems?.ForEach(x => {
				x.BindingContext = BindingContext;
			}, false);
			EndSwipeItems?.ForEach(x => {
				x.BindingContext = BindingContext;
			}, false);
			TotalSummaries?.ForEach(x => {
				x.BindingContext = BindingContext;
			}, false);
			GroupSummaries?.ForEach(x => {
				x.BindingContext = BindingContext;
			}, false);
			if(AdvancedColumnLayout != null) {
				AdvancedColumnLayout.BindingContext = BindingContext;
			}
		}
		protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
			base.OnPropertyChanged(propertyName);
			// Size limits go straight to the view and return; a background colour change refreshes
			// appearance.
			if(propertyName == nameof(MaximumWidthRequest)) {
				GridView?.UpdateMaximumWidth();
				return;
			}
			if(propertyName == nameof(MaximumHeightRequest)) {
				GridView?.UpdateMaximumHeight();
				return;
			}
			if(propertyName == nameof(BackgroundColor)) {
				OnAppearancePropertyChanged();
			}
		}
		internal RowData GetRowData(int rowHandle) {
			var item = GetRowItem(rowHandle);
			// Null when the handle has no row item, so callers get no RowData for such handles.
			if(item == null) return null;
			return new RowData { Item = item, RowHandle = rowHandle };
		}
		internal void UpdateHeaders() {
			GridView?.UpdateHeaders();
		}
		internal void UpdateRows() {
			GridView?.UpdateRows();
		}
		internal void UpdateRow(int rowHandle) {
			GridView?.UpdateRow(GetRowVisibleIndex(rowHandle));
		}
		internal void UpdateExtentSize(double width, double height) {
			ExtentWidth = width;
			ExtentHeight = height;
		}
		internal void SetTopRowIndex(int index) {
			TopRowVisibleIndex = index;
		}
		internal void UpdateSelectedRows() {
			GridView?.UpdateSelectedRows();
		}
		internal void OnDataControllerCloseEditing() {
			// An editor open on the auto-filter row stays open; any other editor closes and
			// discards its changes.
			if(IsEditing && currentEditRowViewModel.CellIndex.RowHandle == AutoFilterRowHandle) return;
			CloseEditor(false);
		}
		internal void CloseEditorOnUpdateRows() {
			// The editor closes only when the item now at the edited handle differs from the one
			// being edited, such as after rows shift; if the item is unchanged, editing continues.
			if(currentEditRowViewModel == null || currentEditRowViewModel.Item == GetRowItem(currentEditRowViewModel.RowHandle)) return;
			OnDataControllerCloseEditing();
		}
		Task OnItemsSourceChanged(bool reCalcBestFit = true) {
			if(!IsInitialized) return Task.CompletedTask;
			BeginUpdate();
			Data.SetDataSource(ItemsSource, AllowLiveDataShaping);
			UpdateVisibleRowCount();
			ResetAutoGeneratedColumns();
			TryAutoGenerateColumns();
			SortingColumnManager.SetColumnsCollection(Columns, IsInitialized);
			EndUpdate();
			// Selection and filtering are reset only after EndUpdate, against the new data.
			SelectionController.InitSelection();
			FilteringContext.NotifyItemsSourceChanged();
			// Initialize passes false and runs its own best fit after the visible columns are
			// built.
			if(!reCalcBestFit) return Task.CompletedTask;
			return CalcBestFitAsync(null, false);
		}
		void OnAllowLiveDataShapingChanged() {
			// Changing live data shaping rebinds the current source, since SetDataSource takes
			// that flag, without a new best fit.
			OnItemsSourceChanged(false);
		}
	}
}
