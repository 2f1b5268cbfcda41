/*
 * Supplies the filtering UI with column metadata and unique-value lists, and runs the in-place
 * cell editor, the tracking of unbound columns, the total and group summary collections, and row
 * drag-and-drop for the grid. OpenInplaceEditor records the edit state, opens the native editor,
 * begins a row edit on Data and subscribes to the edit model's value changes; CloseEditorCore
 * undoes these steps and restores the state if the native view refuses to close. IsEditing,
 * EditColumn, EditRowHandle, EditItem, currentEditRowViewModel and editorInitialValue are shared
 * by these paths. Summary items get property-change handlers that reset cached values in Data and
 * refresh the native view. Drag-and-drop checks permissions and raises events before Data.MoveRow
 * moves a row, passing the target's sort values when needed.
 */
using DevExpress.Data;
using DevExpress.Data.Async;
using DevExpress.Data.Async.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.Data.Helpers;
using DevExpress.Data.Summary;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using IDataGrid = DevExpress.Maui.Core.Internal.IDataGrid;

namespace DevExpress.Maui.DataGrid {
	public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
		/// <summary>
		/// The client reads and writes FilterExpression through delegates, creates a filtering
		/// column for a field name on demand, and sends work to the UI thread through Dispatcher.
		/// </summary>
		FilteringUIContextClient CreateFilteringUIContextClient() {
			return new FilteringUIContextClient(
				() => FilterExpression,
				x => FilterExpression = x,
				propertyName => CreateFilteringColumn(propertyName, () => Columns[propertyName]),
				x => Dispatcher.Dispatch(x)
			);
		}
		/// <summary>
		/// Returns null when Data has no column info for the field, so callers must allow for it.
		/// getColumn runs on each use, so lookups see Columns as they are at call time; without a
		/// column the filter mode falls back to DataFilterMode.Value.
		/// </summary>
		FilteringColumn CreateFilteringColumn(string fieldName, Func<GridColumn> getColumn) {
			DataColumnInfo columnInfo = Data.GetDataColumnInfo(fieldName);
			if(columnInfo == null)
				return null;
			// Date rounding is always on; the same delegate is passed to FilteringColumn and read
			// again inside the value loader below.
			Func<bool> getRoundDateTimeFilter = () => true;
			return new FilteringColumn(columnInfo.Name, columnInfo.Type, -1, getColumn()?.FilterMode ?? DataFilterMode.Value, true,
				getRoundDateTimeFilter,
				x => GetDisplayOrValueText(x, InvalidRowHandle, getColumn()),
				() => FilterRestrictions.All(),
				() => null,
				async (filter, forceIsColumnFiltered, countsIncludeMode, throttleMode) => {
					// The CustomUniqueValues event is raised first. A handler can supply values
					// through the callback, which completes tcs, or through GetUniqueValuesAsync;
					// an unhandled event falls back to Data.
					bool roundDateTime = getRoundDateTimeFilter();
					var tcs = new TaskCompletionSource<UniqueValues>();
					// The callback completes tcs only on its first call and ignores later calls. A
					// payload that is not an object array becomes an empty value list.
					var e = RaiseCustomUniqueValuesEvent(getColumn(), forceIsColumnFiltered, roundDateTime, FilteringContext.GetFilter(fieldName), (valuesObject) => {
						if(!tcs.Task.IsCompleted) {
							object[] values = valuesObject as object[];
							if(values == null)
								values = Array.Empty<object>();
							tcs.SetResult(UniqueValues.FromValues(values));
						}
					});
					// Default path: counts are requested only for CountsIncludeMode.WithCounts,
					// and throttling only for FilterValuesThrottleMode.Default.
					if(!e.Handled) {
						return await Data.GetUniqueColumnValuesWithCounts(
							columnInfo.Name,
							ColumnValuesArgumentsHelper.CreateColumnValuesArgs(columnInfo.Name, FilteringContext, filter, forceIsColumnFiltered, roundDateTime),
							countsIncludeMode == CountsIncludeMode.WithCounts,
							throttleMode == FilterValuesThrottleMode.Default
						);
					}
					// If the handler's task has already finished with a null result, or with a
					// list whose first value is AsyncServerModeDataController.NoValue, the values
					// are taken from the callback through tcs instead.
					var valueTask = e.GetUniqueValuesAsync();
					if(valueTask.Status == TaskStatus.RanToCompletion) {
						if(valueTask.Result == null || (object)valueTask.Result.Value.RightOrDefault()?.FirstOrDefault() == (object)AsyncServerModeDataController.NoValue)
							return await tcs.Task;
					}
					var args = await valueTask;
					// Match turns the result into values with counts or plain values, depending on
					// which form it holds; a null result gives UniqueValues.Empty.
					return args != null ? args.Value.Match(UniqueValues.FromValuesAndCounts, UniqueValues.FromValues) : UniqueValues.Empty;
				},
				() => getColumn() as IFilterFieldSettingsOwner,
				(SummaryFilterInfo[] summaries) => summaries.Select(x => Data.GetSummaryValue(columnInfo.Name, x.SummaryType, ColumnValuesArgumentsHelper.GetColumnValuesArgs(x.Filter, true, true, true), x.IgnoreNulls)).ToArray(),
				() => null
				);
		}
		/// <summary>
		/// The event is raised synchronously and its args are returned, so the caller can check
		/// Handled right away.
		/// </summary>
		CustomUniqueValuesEventArgs RaiseCustomUniqueValuesEvent(GridColumn column, bool showAllValues, bool roundDateTime, CriteriaOperator columnFilter, Action<object> asyncCompleted) {
			var e = new CustomUniqueValuesEventArgs(column, showAllValues, roundDateTime,
				(valuesObject) => { asyncCompleted((valuesObject)); }
			, columnFilter);
			RaiseCustomUniqueValues(e);
			return e;
		}
		void RaiseCustomUniqueValues(CustomUniqueValuesEventArgs args) {
			CustomUniqueValues?.Invoke(this, args);
		}
		/// <summary>
		/// Does nothing while an editor is open; the current editor is not closed.
		/// </summary>
		void OpenEditorCore(int rowHandle, string fieldName) {
			if(!IsEditing)
				OpenInplaceEditor(new CellIndex(rowHandle, fieldName));
		}
		/// <summary>
		/// Returns true when nothing is being edited and false only when the native view refuses to
		/// close. The edit state is copied first because SetIsEditing below clears it, and both the
		/// restore and the cleanup need it.
		/// </summary>
		bool CloseEditorCore(bool applyChanges) {
			if(!IsEditing)
				return true;
			GridColumn editColumn = EditColumn;
			int editRowHandle = EditRowHandle;
			object editRow = EditItem;
			SetIsEditing(false, null, InvalidRowHandle, null, null);
			if(GridView != null && !GridView.CloseInplaceEditor(applyChanges)) {
				// On refusal every edit property is set back, including the editor the column
				// still holds.
				SetIsEditing(true, editColumn, editRowHandle, editRow, editColumn.Editor);
				return false;
			}
			else {
				editColumn.Editor = null;
				InputHelper.HideKeyboardOnAndroid();
				RestoreCellValueIfNeeded(applyChanges, editColumn);
			}
			// Must run before currentEditRowViewModel is cleared, because unsubscribing reads that
			// field; in the other order the handler would stay attached to the old model.
			UnsubscribeEditFormValuesChangeEvent();
			currentEditRowViewModel = null;
			// Ends the row edit that OpenInplaceEditor began, whether or not the changes were
			// applied.
			Data.EndCurrentRowEdit();
			return true;
		}
		/// <summary>
		/// Only when an edit is cancelled on the auto-filter row of a column with
		/// ImmediateUpdateAutoFilter is AutoFilterValue set back to the value captured when the
		/// editor opened. It reads currentEditRowViewModel, so it runs before that field is
		/// cleared. editorInitialValue is reset on every path.
		/// </summary>
		private void RestoreCellValueIfNeeded(bool applyChanges, GridColumn editColumn) {
			if(!applyChanges)
				if(currentEditRowViewModel?.CellIndex.RowHandle == AutoFilterRowHandle && editColumn.ImmediateUpdateAutoFilter)
					editColumn.AutoFilterValue = editorInitialValue;
			editorInitialValue = null;
		}
		void OpenInplaceEditor(CellIndex cellIndex) {
			// Leaves the edit state unchanged for an invalid index, a cancelled EditorShowing
			// event, an unknown column, or a read-only column outside the auto-filter row.
			if(cellIndex.Equals(CellIndex.InvalidIndex) || !RaiseEditorShowing(cellIndex.RowHandle, cellIndex.FieldName))
				return;
			var column = GetColumnByCellIndex(cellIndex);
			if(column == null)
				return;
			if(column.ActualIsReadOnly && cellIndex.RowHandle != AutoFilterRowHandle)
				return;
			// Scrolls the target cell into view before the native editor is asked to open.
			ScrollToColumn(column);
			ScrollToRow(cellIndex.RowHandle);
			var model = GetEditRowViewModel(cellIndex, true);
			// The edit state is set before the native open, with no editor until the open
			// succeeds.
			SetIsEditing(true, column, model.RowHandle, model.Item, null);
			currentEditRowViewModel = model;
			// Uses the cell's own column index when it is not negative; otherwise it looks the
			// field up among visible columns, which gives -1 for a hidden column.
			int visibleCellIndex = cellIndex.ColumnIndex >= 0 ? cellIndex.ColumnIndex : GetVisibleColumnIndex(cellIndex.FieldName);
			// On success, the handler is subscribed, the row edit begins and the initial value is
			// captured for a later cancel; then EditorShown is raised. On failure, the state set
			// above is rolled back.
			Action action = () => {
				if(GridView != null && GridView.OpenInplaceEditor(model, GetRowVisibleIndex(cellIndex.RowHandle), visibleCellIndex)) {
					SubscribeEditFormValuesChangeEvent();
					Data.BeginRowEdit(cellIndex.RowHandle);
					editorInitialValue = GetCellValue(cellIndex.RowHandle, column);
					Editor = EditColumn?.Editor;
					RaiseEditorShown(editorInitialValue);
				}
				else {
					EditColumn.Editor = null;
					SetIsEditing(false, null, InvalidRowHandle, null, null);
					currentEditRowViewModel = null;
				}
			};
			// On Android the open is deferred through the dispatcher, so IsEditing is already true
			// before the editor exists; on other platforms it runs immediately.
			if(ON.Android) Dispatcher.Dispatch(action);
			else action();
		}
		/// <summary>
		/// Linear search by field name that returns the first match, or -1 when the field is not
		/// visible.
		/// </summary>
		int GetVisibleColumnIndex(string fieldName) {
			for(int i = 0; i < VisibleColumns.Count; i++) {
				if(fieldName == VisibleColumns[i].FieldName)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Same search, matching the column by reference.
		/// </summary>
		int GetVisibleColumnIndex(GridColumn column) {
			for(int i = 0; i < VisibleColumns.Count; i++) {
				if(column == VisibleColumns[i])
					return i;
			}
			return -1;
		}
		/// <summary>
		/// For the in-place editor only CellIndex, Item and RowHandle are filled and Values stays
		/// empty. For a form, each column whose value Data can read gets its value, an empty error
		/// and its read-only flag.
		/// </summary>
		internal EditRowViewModel GetEditRowViewModel(CellIndex cellIndex, bool inplaceEditor) {
			EditRowViewModel res = new EditRowViewModel(this);
			res.CellIndex = cellIndex;
			if(!inplaceEditor) {
				foreach (GridColumn column in Columns) {
					if(Data.CanGetFieldValue(cellIndex.RowHandle, column.FieldName)) {
						object val = Data.GetCellValue(cellIndex.RowHandle, column.FieldName);
						res.Values[column.FieldName] = val;
						res.Errors[column.FieldName] = string.Empty;
						res.ColumnReadOnly[column.FieldName] = column.ActualIsReadOnly;
					}
				}
			}
			res.Item = Data.GetRow(cellIndex.RowHandle);
			res.RowHandle = cellIndex.RowHandle;
			return res;
		}
		/// <summary>
		/// Subscribe and unsubscribe both act on currentEditRowViewModel, so the field must still
		/// point to the same model when unsubscribing.
		/// </summary>
		void SubscribeEditFormValuesChangeEvent() {
			if(currentEditRowViewModel != null)
				currentEditRowViewModel.InternalValues.ValueChanged += OnValueChanged;
		}
		void UnsubscribeEditFormValuesChangeEvent() {
			if(currentEditRowViewModel != null)
				currentEditRowViewModel.InternalValues.ValueChanged -= OnValueChanged;
		}
		/// <summary>
		/// Reacts only while editing and only when the grid has unbound columns. The handler is
		/// detached during the loop and reattached in finally, even if an update throws, so any
		/// ValueChanged raised by the writes below is not handled again.
		/// </summary>
		void OnValueChanged(object sender, ObservableDictionary<string, object>.ObservableDictionaryEventHandlerArgs e) {
			if(!IsEditing)
				return;
			if(!HasUnboundColumns)
				return;
			UnsubscribeEditFormValuesChangeEvent();
			try {
				string fieldName = e.Key;
				// The keys are copied because the loop writes into Values while going through
				// them.
				var fieldNames = new List<string>(currentEditRowViewModel.Values.Keys);
				foreach (var name in fieldNames) {
					// The edited field is written back, and every other unbound column is re-read,
					// so computed values follow the edit.
					if(name == fieldName)
						SyncUnboundValue(name);
					else {
						var column = Columns[name];
						if(column != null && column.IsUnbound)
							UpdateUnboundValue(name);
					}
				}
			}
			finally {
				SubscribeEditFormValuesChangeEvent();
			}
		}
		/// <summary>
		/// Does nothing when the field is missing from the edit model; otherwise it writes the
		/// model's own value back through SetUnboundFieldValueIfNeeded.
		/// </summary>
		void SyncUnboundValue(string fieldName) {
			if(!HasUnboundColumns || !IsEditing)
				return;
			object val = null;
			if(!currentEditRowViewModel.Values.TryGetValue(fieldName, out val))
				return;
			SetUnboundFieldValueIfNeeded(currentEditRowViewModel, fieldName, val);
		}
		/// <summary>
		/// Writes into the model and returns an empty string when the key exists; otherwise it
		/// writes to Data and returns Data's error text.
		/// </summary>
		string SetUnboundFieldValueIfNeeded(EditRowViewModel editRowViewModel, string fieldName, object value) {
			if(editRowViewModel.Values.ContainsKey(fieldName)) {
				editRowViewModel.Values[fieldName] = value;
				return string.Empty;
			}
			else {
				return Data.SetCellValue(editRowViewModel.RowHandle, fieldName, value);
			}
		}
		/// <summary>
		/// The model is changed and Raise is called only when Object.Equals, which also handles
		/// nulls, finds the value changed.
		/// </summary>
		void UpdateUnboundValue(string fieldName) {
			if(!HasUnboundColumns || !IsEditing)
				return;
			object val = GetUnboundFieldValueIfNeeded(currentEditRowViewModel, fieldName);
			if(!Object.Equals(val, currentEditRowViewModel.Values[fieldName])) {
				currentEditRowViewModel.Values[fieldName] = val;
				currentEditRowViewModel.Raise();
			}
		}
		/// <summary>
		/// Prefers the model's stored value and reads the row from Data only when the key is
		/// absent.
		/// </summary>
		object GetUnboundFieldValueIfNeeded(EditRowViewModel editRowViewModel, string fieldName) {
			object curVal;
			if(editRowViewModel.Values.TryGetValue(fieldName, out curVal))
				return curVal;
			else {
				return Data.GetCellValue(editRowViewModel.RowHandle, fieldName);
			}
		}
		/// <summary>
		/// Writes only fields listed in ChangedValues whose columns are not read-only. Each error
		/// goes into Errors without stopping the other fields, and the row edit is ended in every
		/// case.
		/// </summary>
		internal void ApplyEditorResults(EditRowViewModel editRowViewModel) {
			foreach (string fieldName in editRowViewModel.Values.Keys) {
				if(editRowViewModel.ChangedValues.Contains(fieldName) && !Columns.GetColumnByFieldName(fieldName).ActualIsReadOnly) {
					object curVal = editRowViewModel.Values[fieldName];
					string error = Data.SetCellValue(editRowViewModel.RowHandle, fieldName, curVal);
					if(!String.IsNullOrEmpty(error)) {
						editRowViewModel.Errors[fieldName] = error;
					}
				}
			}
			Data.EndRowEdit(editRowViewModel.RowHandle);
		}
		/// <summary>
		/// Sets all five edit properties together; callers clear them with false, null,
		/// InvalidRowHandle, null, null.
		/// </summary>
		void SetIsEditing(bool isEditing, GridColumn column, int rowHandle, object row, VisualElement editor) {
			IsEditing = isEditing;
			EditColumn = column;
			EditRowHandle = rowHandle;
			EditItem = row;
			Editor = editor;
		}
		/// <summary>
		/// Default shows the panel only when at least one total summary exists, Visible always
		/// shows it, and any other value hides it.
		/// </summary>
		internal bool IsTotalSummaryVisible {
			get {
				if(TotalSummaryVisibility == VisibilityState.Default)
					return TotalSummaries.Count > 0;
				if(TotalSummaryVisibility == VisibilityState.Visible)
					return true;
				return false;
			}
		}
		/// <summary>
		/// New items take the grid as parent and share its BindingContext, and their property
		/// changes are watched; the removing handler undoes this.
		/// </summary>
		void OnTotalSummaryItemsAdding(object sender, DXObservableCollectionChangedEventArgs<GridColumnSummary> e) {
			foreach (var item in e.Items) {
				item.Parent = this;
				item.BindingContext = BindingContext;
				item.PropertyChanged += OnTotalSummaryItemPropertyChanged;
			}
		}
		void OnTotalSummaryItemsRemoving(object sender, DXObservableCollectionChangedEventArgs<GridColumnSummary> e) {
			foreach (var item in e.Items) {
				item.Parent = null;
				item.PropertyChanged -= OnTotalSummaryItemPropertyChanged;
			}
		}
		/// <summary>
		/// Same wiring as for total summaries, but property changes go to the group summary
		/// handler.
		/// </summary>
		void OnGroupSummaryItemsAdding(object sender, DXObservableCollectionChangedEventArgs<GridColumnSummary> e) {
			foreach (var item in e.Items) {
				item.Parent = this;
				item.BindingContext = BindingContext;
				item.PropertyChanged += OnGroupSummaryItemPropertyChanged;
			}
		}
		void OnGroupSummaryItemsRemoving(object sender, DXObservableCollectionChangedEventArgs<GridColumnSummary> e) {
			foreach (var item in e.Items) {
				item.Parent = null;
				item.PropertyChanged -= OnGroupSummaryItemPropertyChanged;
			}
		}
		void OnTotalSummariesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// True when the collection is empty or every item is new. Example: adding one summary
			// to an empty list gives 1 new of 1, so true; adding a second gives 1 of 2, so false;
			// removing the last gives a count of 0, so true.
			bool updatePanel = TotalSummaries.Count == 0 || e.NewItems?.Count == TotalSummaries.Count;
			UpdateTotalSummaries(updatePanel);
		}
		void OnGroupSummariesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateGroupSummaries();
		}
		void OnGroupSummaryItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Only properties that change computed values trigger a reset and a full rebuild.
			if(e.PropertyName == nameof(GridColumnSummary.Type) || e.PropertyName == nameof(GridColumnSummary.FieldName) || e.PropertyName == nameof(GridColumnSummary.IgnoreNullValues))
				UpdateGroupSummaries();
		}
		void OnTotalSummaryItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Type, FieldName and IgnoreNullValues invalidate the cached totals in Data;
			// DisplayFormat only needs the native view redrawn. Other properties are ignored.
			switch (e.PropertyName) {
				case nameof(GridColumnSummary.Type):
				case nameof(GridColumnSummary.FieldName):
				case nameof(GridColumnSummary.IgnoreNullValues):
					Data.ResetTotalSummaries();
					break;
				case nameof(GridColumnSummary.DisplayFormat):
					UpdateTotalSummariesInNative();
					break;
			}
		}
		void IDataGrid.ShowDetailEditForm(int rowHandle, bool animated, DevExpress.Maui.Core.Internal.DetailFormOwner detailFormOwner, DevExpress.Maui.Core.DetailFormViewModelBase parentViewModel) {
			crudHelper.ShowDetailEditForm(rowHandle, animated, detailFormOwner, parentViewModel);
		}
		internal void UpdateTotalSummariesInNative() {
			GridView?.UpdateTotalSummaries();
		}
		void UpdateGroupSummaries() {
			Data.ResetGroupSummaries();
			GridView?.Rebuild();
		}
		internal void UpdateGroupSummaryValue(int rowHandle) {
			UpdateRow(rowHandle);
		}
		void UpdateTotalSummaryPanel() {
			GridView?.UpdateTotalSummaryPanel();
		}
		/// <summary>
		/// Hidden skips even the reset. The panel is refreshed only in Default mode, the only mode
		/// whose visibility depends on the summary count.
		/// </summary>
		void UpdateTotalSummaries(bool updatePanel) {
			if(TotalSummaryVisibility == VisibilityState.Hidden)
				return;
			Data.ResetTotalSummaries();
			if(updatePanel && TotalSummaryVisibility == VisibilityState.Default)
				GridView?.UpdateTotalSummaryPanel();
		}
		/// <summary>
		/// Gives one formatted string per total summary on the column's field, in TotalSummaries
		/// order, using the column's DisplayFormat; a null column or one with no summaries gives an
		/// empty list.
		/// </summary>
		List<string> GetTotalSummariesCollection(GridColumn column) {
			List<string> result = new List<string>();
			if(column == null)
				return result;
			List<GridColumnSummary> list = GetTotalSummaryForColumn(column);
			if(list == null || list.Count == 0)
				return result;
			foreach (GridColumnSummary item in list) {
				DataSummary totalSummary = item.GetDataSummary();
				result.Add(DisplayTextHelper.Instance.GetTotalSummaryString(column.DisplayFormat, totalSummary, totalSummary.GetSummaryValue()));
			}
			return result;
		}
		/// <summary>
		/// Returns a model with no column when no column has that visible index.
		/// </summary>
		internal TotalSummaryData GetTotalSummaryModel(int columnVisibleIndex) {
			TotalSummaryData model = new TotalSummaryData();
			GridColumn column = GetColumnByVisibleIndex(columnVisibleIndex);
			if(column == null)
				return model;
			model.Column = column;
			model.Summary = GetTotalSummaryDisplayText(column);
			return model;
		}
		/// <summary>
		/// Matches by field name, so one column can have several total summaries.
		/// </summary>
		List<GridColumnSummary> GetTotalSummaryForColumn(GridColumn column) {
			List<GridColumnSummary> res = new List<GridColumnSummary>();
			if(TotalSummaries == null || column == null)
				return res;
			string fieldName = column.FieldName;
			foreach (var item in TotalSummaries) {
				if(item.FieldName == fieldName) {
					res.Add(item);
				}
			}
			return res;
		}
		/// <summary>
		/// Forces each summary model to the value Data currently computes for it.
		/// </summary>
		internal void UpdateTotalSummaryValues() {
			foreach (var item in TotalSummaries) {
				var model = item.GetDataSummary();
				object val = Data.GetTotalSummaryValue(item);
				model.SetSummaryValueForce(val);
			}
		}
		/// <summary>
		/// Group rows are never draggable; for data rows the DragRow event decides.
		/// </summary>
		internal bool CanDragRow(int visibleIndex) {
			if(!AllowDragDropRows)
				return false;
			int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
			if(IsGroupRow(rowHandle))
				return false;
			return RaiseDragRow(rowHandle);
		}
		internal bool CanDropRow(int fromVisibleIndex, int visibleIndex) {
			if(!CanDropRowCore(fromVisibleIndex, visibleIndex))
				return false;
			int sourceRowHandle = GetRowHandleByVisibleIndex(fromVisibleIndex);
			// The target handle is adjusted for group rows before DragRowOver is raised.
			int targetRowHandle = CorrectDropRowHandle(fromVisibleIndex, visibleIndex, GetRowHandleByVisibleIndex(visibleIndex));
			return RaiseDragRowOver(sourceRowHandle, targetRowHandle);
		}
		/// <summary>
		/// For a group-row target, a downward drag (from index below target index) takes the
		/// group's first child. An upward drag takes the handle one past the group row and returns
		/// its last child, at index child count minus one.
		/// </summary>
		int CorrectDropRowHandle(int fromVisibleIndex, int toVisibleIndex, int toRowHandle) {
			if(!IsGroupRow(toRowHandle))
				return toRowHandle;
			if(fromVisibleIndex < toVisibleIndex)
				return GetChildRowHandle(toRowHandle, 0);
			var nextRowHandle = toRowHandle + 1;
			return GetChildRowHandle(nextRowHandle, GetChildRowCount(nextRowHandle) - 1);
		}
		/// <summary>
		/// When sorted drag-drop is off and data is sorted or grouped, a row may move only among
		/// rows with equal sort and group values. With grouping, a drop at visible index 0 is
		/// always refused.
		/// </summary>
		bool CanDropRowCore(int fromVisibleIndex, int visibleIndex) {
			if(!AllowDragDropSortedRows) {
				if(Data.IsSorted || Data.IsGrouped) {
					if(!HasRowsSameSortValues(fromVisibleIndex, visibleIndex))
						return false;
				}
			}
			if(Data.IsGrouped && visibleIndex == 0)
				return false;
			return true;
		}
		/// <summary>
		/// Both dictionaries come from the same columns, so they share keys; callers reach here
		/// only when sorting or grouping is active, so neither dictionary is null.
		/// </summary>
		bool HasRowsSameSortValues(int fromVisibleIndex, int visibleIndex) {
			Dictionary<string, object> fromRowSortValues = GetSortColumnValues(GetRowHandleByVisibleIndex(fromVisibleIndex));
			Dictionary<string, object> toRowSortValues = GetSortColumnValues(GetRowHandleByVisibleIndex(visibleIndex));
			foreach (var columnName in fromRowSortValues.Keys) {
				if(!Object.Equals(fromRowSortValues[columnName], toRowSortValues[columnName]))
					return false;
			}
			return true;
		}
		internal void Drop(int fromVisibleIndex, int visibleIndex) {
			int sourceRowHandle = GetRowHandleByVisibleIndex(fromVisibleIndex);
			int targetRowHandle = GetRowHandleByVisibleIndex(visibleIndex);
			int correctedTargetRowHandle = CorrectDropRowHandle(fromVisibleIndex, visibleIndex, targetRowHandle);
			// The move happens only when the indices differ and DropRow accepts it, while
			// CompleteRowDragDrop is raised in every case. MoveRowCore gets the unadjusted target
			// and handles group rows itself.
			if(fromVisibleIndex != visibleIndex && RaiseDropRow(sourceRowHandle, correctedTargetRowHandle))
				MoveRowCore(sourceRowHandle, targetRowHandle);
			RaiseCompleteRowDragDrop(sourceRowHandle, correctedTargetRowHandle);
		}
		internal void MoveRowCore(int sourceRowHandle, int targetRowHandle) {
			int valuesTargetRowHandle = GetTargetValuesRowHandle(sourceRowHandle, targetRowHandle);
			// The target's sort values are passed only when sorted drag-drop is on; they are also
			// null when the data is neither sorted nor grouped.
			var columnValues = AllowDragDropSortedRows ? GetSortColumnValues(valuesTargetRowHandle) : null;
			Data.MoveRow(sourceRowHandle, targetRowHandle, columnValues);
		}
		/// <summary>
		/// For a group-row target, takes the first child and subtracts one when the source handle
		/// is at or after it. Example: a first child of 10 and a source of 12 give 9.
		/// </summary>
		int GetTargetValuesRowHandle(int sourceRowHandle, int targetRowHandle) {
			if(!IsGroupRow(targetRowHandle))
				return targetRowHandle;
			int firstRowIndex = GetChildRowHandle(targetRowHandle, 0);
			if(sourceRowHandle >= firstRowIndex)
				firstRowIndex--;
			return firstRowIndex;
		}
		/// <summary>
		/// Returns null when the data is neither sorted nor grouped. Otherwise it holds every
		/// column with SortIndex other than -1, plus GroupColumn, whose entry replaces any earlier
		/// one for the same field.
		/// </summary>
		Dictionary<string, object> GetSortColumnValues(int rowHandle) {
			if(!Data.IsSorted && !Data.IsGrouped)
				return null;
			Dictionary<string, object> result = new Dictionary<string, object>();
			foreach (GridColumn column in Columns) {
				if(column.SortIndex != -1)
					result[column.FieldName] = GetCellValue(rowHandle, column);
			}
			if(GroupColumn != null)
				result[GroupColumn.FieldName] = GetCellValue(rowHandle, GroupColumn);
			return result;
		}
		public void ShowDetailForm(int rowHandle, bool animated = false) {
			crudHelper.ShowDetailForm(rowHandle, animated);
		}
		public void ShowDetailEditForm(int rowHandle, bool animated = false) {
			crudHelper.ShowDetailEditForm(rowHandle, animated);
		}
		public void ShowDetailNewItemForm(bool animated = false) {
			crudHelper.ShowDetailNewItemForm(animated);
		}
		/// <summary>
		/// Collects the current values of unbound columns, keyed by field name; TryAdd keeps the
		/// first value if field names repeat.
		/// </summary>
		ExpandoObject GetUnboundDataForRow(int rowHandle) {
			ExpandoObject row = new ExpandoObject();
			foreach (var column in Columns) {
				if(column.IsUnbound)
					row.TryAdd(column.FieldName, GetCellValue(rowHandle, column));
			}
			return row;
		}
		void IDataGrid.RaiseCalculateCustomSummary(DevExpress.Data.CustomSummaryEventArgs e) {
			RaiseCustomSummary(e);
		}
		#region IDataGrid infrastructure
		bool IDataGrid.IsLoaded => IsInitialized;
		ValidateItemEventArgs IDataGrid.RaiseValidateAndSave(object item, int sourceIndex, object context, DataChangeType dataChangeType, Action onForceUpdate) {
			return RaiseValidateAndSave(item, sourceIndex, context, dataChangeType, onForceUpdate);
		}
		CriteriaOperator IDataGrid.FilterCriteria => Filter.ActualFilterExpression;
		IEnumerable<IDataGrid.IGroupSummary> IDataGrid.GroupSummaries => GroupSummaries;
		IEnumerable<DevExpress.Maui.Core.Internal.IDataGrid.ITotalSummary> IDataGrid.TotalSummaries => TotalSummaries;
		IDataGrid.IColumn IDataGrid.GroupColumn => GroupColumn;
		IEnumerable<IDataGrid.IColumn> IDataGrid.Columns => Columns;
		bool IDataGrid.HasUserFilter => HasUserFilter;
		void IDataGrid.CloseEditor(bool x) => CloseEditor(x);
		void IDataGrid.CloseEditorOnUpdateRows() => CloseEditorOnUpdateRows();
		IDataGrid.IColumn IDataGrid.GetColumnByFieldName(string fieldName) => Columns[fieldName];
		string IDataGrid.GetDisplayText(object value, int rowHandle, string fieldName) {
			return GetCellDisplayText(value, rowHandle, fieldName);
		}
		/// <summary>
		/// Always reports the grid as not locked.
		/// </summary>
		bool IDataGrid.IsLocked() {
			return false;
		}
		void IDataGrid.OnDataControllerSelectionChanged() {
			OnDataControllerSelectionChanged();
		}
		/// <summary>
		/// Controller row changes are forwarded to SelectionController so the selection follows the
		/// current row and item.
		/// </summary>
		void IDataGrid.OnCurrentControllerRowHandleChanged(int rowHandle) {
			SelectionController.UpdateSelectedRowHandle(rowHandle);
		}
		void IDataGrid.OnCurrentControllerRowItemChanged(object item) {
			SelectionController.UpdateSelectedItem(item);
		}
		string[] IDataGrid.GetOutlookLocalizedGroupIntervals() {
			// The localized interval names are stored as one semicolon-separated string.
			return GridLocalizer.GetString(GridStringId.GridOutlookIntervals).Split(';');
		}
		#endregion
	}
}
