/*
 * Implements the grid's interface members by translating each call to DataGridView's own methods,
 * with the visible index used by cell and row views turned into a row handle before any data
 * access. Cell writes pass through type conversion, a cell validation event, the store, and then
 * an asynchronous item validation that can restore the old value. Errors are returned as text
 * rather than thrown, and are also raised as a validation error event unless validationErrorLocker
 * is held. A nested helper reads a caption from the DataColumn behind a data column's property
 * descriptor by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Helpers;
using DevExpress.Data.Internal;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Mvvm;
using DevExpress.Utils.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.DataGrid;
public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
	/// <summary>
	/// The interface hands over abstract columns, and the cast assumes each one is a GridColumn.
	/// </summary>
	System.Nullable<bool> IDataGrid.RaiseCustomColumnGroup(IDataGrid.IColumn column, int sourceIndex1, int sourceIndex2, object value1, object value2) { return RaiseCustomColumnGroup((GridColumn)column, sourceIndex1, sourceIndex2, value1, value2); }
	System.Nullable<int> IDataGrid.RaiseCustomColumnSort(IDataGrid.IColumn column, int sourceIndex1, int sourceIndex2, object value1, object value2) { return RaiseCustomColumnSort((GridColumn)column, sourceIndex1, sourceIndex2, value1, value2); }
	/// <summary>
	/// The row object is fetched by source index so that the filter handler gets the item together
	/// with the current fit result.
	/// </summary>
	bool IDataGrid.RaiseCustomRowFilter(int listSourceRow, bool fit) => RaiseCustomRowFilter(listSourceRow, GetRowItemBySourceIndex(listSourceRow), fit);
	object IDataGrid.RaiseGetCustomUnboundColumnData(string fieldName, int sourceIndex, object value) => RaiseGetCustomUnboundColumnData(fieldName, sourceIndex, value);
	void IDataGrid.RaiseSetCustomUnboundColumnData(string fieldName, int sourceIndex, object value) => RaiseSetCustomUnboundColumnData(fieldName, sourceIndex, value);
	void IDataGrid.RaiseValidationError(string ex) => RaiseValidationError(ex);
	void IDataGrid.OnDataColumnsChanged() => OnDataColumnsChanged();
	void IDataGrid.UpdateHeaders() => UpdateHeaders();
	void IDataGrid.UpdateRow(int controllerRowHandle) => UpdateRow(controllerRowHandle);
	void IDataGrid.UpdateRows() => UpdateRows();
	void IDataGrid.UpdateRowsOrScheduleRebuild() => UpdateRows();
	void IDataGrid.UpdateTotalSummariesInNative() => UpdateTotalSummariesInNative();
	void IDataGrid.UpdateTotalSummaryValues() => UpdateTotalSummaryValues();
	void IDataGrid.UpdateVisibleColumns(bool x) => UpdateVisibleColumns();
	/// <summary>
	/// List change notifications go to the filtering context rather than to the grid's rows.
	/// </summary>
	void IDataGrid.OnListChanged(ListChangedEventArgs e) => FilteringContext.NotifyListChanged(e);

	PickerShowMode IFilteringUIFormOwner.PickerShowMode => FilteringUIShowMode;
	FilteringUIContext IFilteringUIFormOwner.FilteringContext => FilteringContext;
	DataTemplate IFilteringUIFormOwner.FilteringUITemplate => FilteringUITemplate;
	INavigation IFilteringUIFormOwner.Navigation => Navigation;
	object IFilteringUIFormOwner.BindingContext => BindingContext;
	IPickerContainerActualAppearance IFilteringUIFormOwner.ActualAppearance => ActualAppearance;
	bool IFilteringUIFormOwner.RaiseFilteringUIFormShowing(FilteringUIFormViewModel viewModel) => RaiseFilteringUIFormShowing(viewModel);
	BindableObject IFilteringUIFormOwner.DataControl => this;

	/// <summary>
	/// Any open editor is closed before each swipe item gets the change, and the native view is
	/// refreshed last; a handler that is not a DataGridViewHandler is skipped by the as-cast.
	/// </summary>
	void IAppearanceOwner.OnAppearanceChanged(bool isThemeChanged) {
		ForceCloseEditor();
		if(SwipeItems != null)
			foreach(GridSwipeItem item in SwipeItems)
				((IAppearanceOwner)item).OnAppearanceChanged(isThemeChanged);
		(Handler as DataGridViewHandler)?.UpdateNativeView();
	}

	/// <summary>
	/// Support is judged from the row at handle 0 alone, so the first row's type decides for the
	/// whole source.
	/// </summary>
	bool IGridDataProvider.IsDataObjectSupportValidation() => Data.GetRow(0) is IDataErrorInfo;
	int IGridDataProvider.VisibleRowCount => VisibleRowCount;

	/// <summary>
	/// An unknown field name yields object, which ConvertToColumnType accepts any value for.
	/// </summary>
	Type IGridDataProvider.GetColumnType(string fieldName) {
		GridColumn column = Columns[fieldName];
		return column != null ? column.GetColumnDataType() : typeof(object);
	}
	bool IGridDataProvider.IsGroupRow(int visibleIndex) {
		int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
		return IsGroupRow(rowHandle);
	}
	bool IGridDataProvider.IsSelected(int visibleIndex) {
		int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
		return SelectionController.IsSelected(rowHandle);
	}
	/// <summary>
	/// Returns null for an index with no valid handle; when cachedData is passed it is refilled in
	/// place, so callers can reuse one instance instead of allocating per row.
	/// </summary>
	GroupRowData IGridDataProvider.GetGroupRowData(int visibleIndex, GroupRowData cachedData) {
		int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
		if(rowHandle == InvalidRowHandle) return null;
		IReadOnlyList<DataSummary> summaries = Data.GetGroupSummaries(rowHandle);
		bool isExpanded = Data.IsGroupCollapsed(rowHandle);
		string summariesDisplayText = GetGroupSummariesDisplayText(rowHandle, summaries);
		object value; string displayText = GetGroupDisplayText(rowHandle, out value);
		string title = GroupColumn.ActualCaption;
		// The column's own format wins, and the localized default is used when it is null or
		// empty.
		string format = string.IsNullOrEmpty(GroupColumn.GroupCaptionDisplayFormat)
			? GridLocalizer.GetString(GridStringId.GroupCaptionDisplayFormat)
			: GroupColumn.GroupCaptionDisplayFormat;
		if(cachedData == null)
			cachedData = new GroupRowData(this);
		cachedData.Set(rowHandle, title, value, displayText, format, summariesDisplayText, isExpanded, summaries, ((IDataGrid.IColumn)GroupColumn).GroupInterval);
		return cachedData;
	}
	object IGridDataProvider.GetCellValue(string fieldName, int visibleIndex) => GetCellValue(fieldName, visibleIndex);
	string IGridDataProvider.GetCellDisplayText(string fieldName, int visibleIndex) {
		int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
		return GetCellDisplayText(rowHandle, fieldName);
	}
	string IGridDataProvider.GetDisplayText(object value, string fieldName, int visibleIndex) {
		int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
		return GetCellDisplayText(value, rowHandle, fieldName);
	}
	string IGridDataProvider.SetCellValue(string fieldName, int visibleIndex, object value) => SetCellValueWithValidation(fieldName, visibleIndex, value);
	string IGridDataProvider.GetCellErrorText(string fieldName, int visibleIndex) => GetCellError(fieldName, visibleIndex);
	string[] IGridDataProvider.GetTotalSummary(int columnVisibleIndex) => GetTotalSummariesCollection(GetColumnByVisibleIndex(columnVisibleIndex)).ToArray();

	object ICellDataProvider.GetValue(string fieldName, int visibleIndex) => GetCellValue(fieldName, visibleIndex);
	string ICellDataProvider.SetValue(string fieldName, int visibleIndex, object value) => SetCellValueWithValidation(fieldName, visibleIndex, value);
	string ICellDataProvider.GetError(string fieldName, int visibleIndex) => GetCellError(fieldName, visibleIndex);

	/// <summary>
	/// Errors come from the row object only when it implements IDataErrorInfo, and unbound columns
	/// never report one.
	/// </summary>
	internal string GetCellError(string fieldName, int visibleIndex) {
		int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
		IDataErrorInfo dataErrorObject = Data.GetRow(rowHandle) as IDataErrorInfo;
		if(dataErrorObject != null) {
			if(Columns[fieldName].UnboundType != UnboundDataType.Bound) return null;
			return dataErrorObject[fieldName];
		}
		return null;
	}
	object GetCellValue(string fieldName, int visibleIndex) {
		object value = GetCellValue(GetRowHandleByVisibleIndex(visibleIndex), fieldName);
		// A string stored in an image column is converted from its invariant string form into an
		// image source; other values pass through unchanged.
		if(Columns[fieldName] is ImageColumn && value is string stringValue) {
			return imageSourceConverter.ConvertFromInvariantString(stringValue);
		}
		return value;
	}

	/// <summary>
	/// Returns null or empty on success, or the error text from conversion, the cell validation
	/// event or the store.
	/// </summary>
	internal string SetCellValueWithValidation(string fieldName, int visibleIndex, object value) {
		int rowHandle = GetRowHandleByVisibleIndex(visibleIndex);
		// The auto-filter row holds no data: the value becomes the column's filter and no error is
		// returned.
		if(rowHandle == AutoFilterRowHandle) {
			Columns[fieldName]?.ApplyAutoFilterValue(value, true);
			return null;
		}
		object convertedValue = null;
		string result = ConvertToColumnType(value, fieldName, ref convertedValue);
		if(string.IsNullOrEmpty(result)) {
			object rowItem = GetRowItem(rowHandle);
			object oldValue = GetCellValue(rowHandle, fieldName);
			// An unchanged value returns before any validation event, so re-entering the same
			// value raises nothing.
			if(object.Equals(oldValue, convertedValue)) return null;
			result = RaiseValidateCell(convertedValue, oldValue, rowItem, fieldName, rowHandle);
			if(string.IsNullOrEmpty(result)) {
				result = SetCellValueCore(rowHandle, fieldName, convertedValue);
				// The value is written first and item validation runs afterwards, so a failed item
				// check rolls the cell back rather than blocking the write.
				ValidateCellNoThrow(rowItem, oldValue);
			}
		}
		// While the locker is held, the error is still returned but no validation error event is
		// raised.
		validationErrorLocker.DoIfNotLocked(() => {
			if(!string.IsNullOrEmpty(result))
				this.RaiseValidationError(result);
		});
		return result;

		// If IsValidAsync is set, its awaited result replaces IsValid, and an invalid result
		// writes oldValue back. Exceptions are caught here so they do not leave the async void
		// method.
		async void ValidateCellNoThrow(object rowItem, object oldValue) {
			try {
				ValidateItemEventArgs args = RaiseValidateAndSave(rowItem, GetRowSourceIndex(rowHandle), null, DataChangeType.Updated, () => { });
				if(args.IsValidAsync != null)
					args.IsValid = await args.IsValidAsync;

				if(!args.IsValid)
					SetCellValueCore(rowHandle, fieldName, oldValue);
			}
			catch(Exception) {
			}
		}
	}

	/// <summary>
	/// Only visible columns are searched and the first match wins; a hidden or unknown field gives
	/// an empty string.
	/// </summary>
	string GetDisplayFormatByFieldName(string fieldName) {
		foreach(GridColumn column in VisibleColumns)
			if(column.FieldName == fieldName)
				return column.DisplayFormat;
		return string.Empty;
	}
	string GetCaptionByFieldName(string fieldName) {
		foreach(GridColumn column in VisibleColumns)
			if(column.FieldName == fieldName)
				return column.Caption;
		return string.Empty;
	}
	/// <summary>
	/// Nullable column types are unwrapped first. For example, the string "42" for an int? column
	/// becomes int and passes through Convert.ChangeType to 42, while null or an already assignable
	/// value is kept as is.
	/// </summary>
	string ConvertToColumnType(object value, string fieldName, ref object convertedValue) {
		try {
			Type columnType = ((IGridDataProvider)this).GetColumnType(fieldName);
			columnType = Nullable.GetUnderlyingType(columnType) ?? columnType;
			if(value == null || columnType.IsAssignableFrom(value.GetType().GetTypeInfo())) {
				convertedValue = value;
				return null;
			}
			convertedValue = Convert.ChangeType(value, columnType);
			return null;
		}
		catch(Exception ex) {
			// A failed conversion becomes a message instead of an exception, and the caller treats
			// any non-empty text as failure.
			return ExceptionValidationMessageHelper.GetMessage(ex);
		}
	}

	static class MasterDetailHelper {
		static FieldInfo columnField;
		static Type dataColumnPropertyDescriptorType;
		static Type DataColumnPropertyDescriptorType {
			get {
				// The type is looked up by name once and cached; while it is not found it stays
				// null and is looked up again on the next call.
				if(dataColumnPropertyDescriptorType == null)
					dataColumnPropertyDescriptorType = SafeTypeResolver.GetKnownType(typeof(System.Data.DataColumn).Assembly, "System.Data.DataColumnPropertyDescriptor", false);
				return dataColumnPropertyDescriptorType;
			}
		}
		public static string GetCaption(DataColumnInfo columnInfo) {
			var property = columnInfo.PropertyDescriptor;
			// Only properties backed by a DataColumn are handled, and all others give null.
			if(property.GetType() == DataColumnPropertyDescriptorType) {
				var column = (System.Data.DataColumn)null;
#pragma warning disable IL2080
				if(columnField == null)
					columnField = NativeField.Ensure(DataColumnPropertyDescriptorType, "column", "Column");
#pragma warning restore IL2080
				if(columnField != null)
					column = columnField.GetValue(property) as System.Data.DataColumn;
				if(column != null) {
					var captionProperty = TypeDescriptor.GetProperties(column)["Caption"];
					// When ShouldSerializeValue is false, Caption is at its default, so null is
					// returned; only an explicitly set caption is passed on.
					if(captionProperty != null && !captionProperty.ShouldSerializeValue(column))
						return null;
					else
						return column.Caption;
				}
			}
			return null;
		}
	}
}
