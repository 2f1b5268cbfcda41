// Stand-in for the suite's grid data controller (DataGridDataProvider): it reads the bound items (a list,
// or a DataTable through its view), filters them with the grid's criteria, sorts and groups them as the
// sorting manager asks, hands out row handles (data rows 0..n-1 in shown order, group rows -1, -2...),
// computes total and group summaries, and keeps the selection on the same items when rows move.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Helpers;
using DevExpress.Data.Summary;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;

namespace DevExpress.Maui.DataGrid.Internal {
    interface IDataGridDataProvider {
        event EventHandler VisibleRowCountChanged;
        event EventHandler<DevExpress.Data.SelectionChangedEventArgs> SelectionChanged;
        DataColumnInfo GetDataColumnInfo(string fieldName);
        void LockLayoutUpdate();
        void UnlockLayoutUpdate();
        void GroupAndSortData(IList<GridColumn> sortColumns);
    }

    class DataGridDataProvider : IDataGridDataProvider {
        const int InvalidRowHandle = int.MinValue;
        class Group {
            public object Value;
            public List<int> Rows = new List<int>();
            public bool Collapsed;
        }
        readonly IDataGrid grid;
        IList items = Array.Empty<object>();
        object source;
        Dictionary<string, DataColumnInfo> columns = new Dictionary<string, DataColumnInfo>();
        List<int> rows = new List<int>();
        /// <summary>The items of the data rows as last shown: the source may already have changed when a refresh starts.</summary>
        List<object> shown = new List<object>();
        List<Group> groups = new List<Group>();
        List<int> visible = new List<int>();
        IList<GridColumn> sortColumns;
        CriteriaOperator filter;
        bool filterActive = true, liveDataShaping, refreshPending;
        int updateLock;
        /// <summary>Values of the groups whose state differs from the default (expanded when AutoExpandAllGroups).</summary>
        readonly HashSet<object> collapsedValues = new HashSet<object>();
        readonly List<INotifyPropertyChanged> observedItems = new List<INotifyPropertyChanged>();

        public DataGridDataProvider(IDataGrid grid) {
            this.grid = grid;
            Selection.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, e);
        }
        public event EventHandler VisibleRowCountChanged;
        public event EventHandler<DevExpress.Data.SelectionChangedEventArgs> SelectionChanged;
        public DevExpress.Data.Selection.SelectionController Selection { get; } = new DevExpress.Data.Selection.SelectionController();
        public int SelectedRowHandle { get; set; } = InvalidRowHandle;
        public bool AutoExpandAllGroups { get; set; } = true;
        public int VisibleRowCount => visible.Count;
        public int GroupRowCount => groups.Count;
        public bool IsGrouped => grid.GroupColumn != null;
        public bool IsSorted => sortColumns != null && sortColumns.Count > 0;
        public IEnumerable<DataColumnInfo> DataColumns => columns.Values;

        #region source
        public void SetDataSource(object dataSource, bool allowLiveDataShaping) {
            Unsubscribe();
            source = dataSource;
            liveDataShaping = allowLiveDataShaping;
            object list = dataSource is IListSource listSource ? listSource.GetList() : dataSource;
            items = list as IList ?? (list as IEnumerable)?.Cast<object>().ToList() ?? (IList)Array.Empty<object>();
            ReadColumns(list);
            if(list is INotifyCollectionChanged notifier) notifier.CollectionChanged += OnSourceCollectionChanged;
            if(list is IBindingList bindingList) bindingList.ListChanged += OnSourceListChanged;
            collapsedValues.Clear();
            Selection.Clear();
            // A new source keeps no row of the old one; the grid chooses the selection afresh.
            shown = new List<object>();
            rows = new List<int>();
            RefreshData();
        }
        void ReadColumns(object list) {
            PropertyDescriptorCollection properties = null;
            if(list is ITypedList typed) properties = typed.GetItemProperties(null);
            else {
                Type itemType = list?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
                if((itemType == null || itemType == typeof(object)) && items.Count > 0) itemType = items[0]?.GetType();
                if(itemType != null) properties = TypeDescriptor.GetProperties(itemType);
            }
            columns = (properties?.Cast<PropertyDescriptor>() ?? Enumerable.Empty<PropertyDescriptor>())
                .GroupBy(p => p.Name).ToDictionary(g => g.Key, g => new DataColumnInfo(g.First()));
        }
        void Unsubscribe() {
            object list = source is IListSource listSource ? listSource.GetList() : source;
            if(list is INotifyCollectionChanged notifier) notifier.CollectionChanged -= OnSourceCollectionChanged;
            if(list is IBindingList bindingList) bindingList.ListChanged -= OnSourceListChanged;
            foreach(var item in observedItems) item.PropertyChanged -= OnItemPropertyChanged;
            observedItems.Clear();
        }
        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(items.Count > 0 && columns.Count == 0) ReadColumns(source);
            RefreshData();
            grid.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        void OnSourceListChanged(object sender, ListChangedEventArgs e) {
            if(e.ListChangedType is ListChangedType.PropertyDescriptorAdded or ListChangedType.PropertyDescriptorDeleted or ListChangedType.PropertyDescriptorChanged) {
                ReadColumns(sender);
                grid.OnDataColumnsChanged();
            }
            RefreshData();
            grid.OnListChanged(e);
        }
        /// <summary>With live data shaping a changed item is filtered, sorted and grouped again; otherwise only its row is redrawn.</summary>
        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(liveDataShaping) RefreshData();
            else {
                int sourceIndex = items.IndexOf(sender);
                int rowHandle = GetRowHandle(sourceIndex);
                if(rowHandle != InvalidRowHandle) grid.UpdateRow(rowHandle);
                ResetTotalSummaries();
            }
        }
        #endregion

        #region shaping
        public void BeginUpdate() => updateLock++;
        public void EndUpdate() {
            if(updateLock > 0 && --updateLock == 0 && refreshPending) RefreshData();
        }
        public void LockLayoutUpdate() => BeginUpdate();
        public void UnlockLayoutUpdate() => EndUpdate();
        public void GroupAndSortData(IList<GridColumn> sortColumns) {
            this.sortColumns = sortColumns;
            RefreshData();
        }
        public void SetFilter(CriteriaOperator criteria, bool isActive) {
            filter = criteria;
            filterActive = isActive;
            RefreshData();
        }
        /// <summary>Filters, sorts and groups the items again, keeping the selected items on their rows.</summary>
        public void RefreshData() {
            if(updateLock > 0) { refreshPending = true; return; }
            refreshPending = false;
            object selectedItem = GetRow(SelectedRowHandle);
            var selectedItems = Selection.GetSelectedRows().Select(GetRow).Where(x => x != null).ToList();
            int oldVisibleCount = visible.Count;
            foreach(var item in observedItems) item.PropertyChanged -= OnItemPropertyChanged;
            observedItems.Clear();
            foreach(var item in items.OfType<INotifyPropertyChanged>()) {
                item.PropertyChanged += OnItemPropertyChanged;
                observedItems.Add(item);
            }
            var fitting = Enumerable.Range(0, items.Count).Where(Fits).ToList();
            IDataGrid.IColumn groupColumn = grid.GroupColumn;
            fitting.Sort(Compare);
            rows = fitting;
            groups = new List<Group>();
            if(groupColumn != null) {
                foreach(int sourceIndex in rows) {
                    object value = GetGroupValue(groupColumn, sourceIndex);
                    Group last = groups.Count > 0 ? groups[groups.Count - 1] : null;
                    if(last == null || !SameGroup(groupColumn, last, sourceIndex, value))
                        groups.Add(last = new Group { Value = value, Collapsed = collapsedValues.Contains(value ?? DBNull.Value) == AutoExpandAllGroups });
                    last.Rows.Add(sourceIndex);
                }
                rows = groups.SelectMany(g => g.Rows).ToList();
            }
            shown = rows.Select(i => items[i]).ToList();
            BuildVisible();
            Selection.Remap(selectedItems.Select(FindRow));
            int newSelected = selectedItem == null ? SelectedRowHandle : FindRow(selectedItem);
            if(oldVisibleCount != visible.Count) VisibleRowCountChanged?.Invoke(this, EventArgs.Empty);
            grid.UpdateRows();
            ResetTotalSummaries();
            if(newSelected != SelectedRowHandle || (selectedItem != null && newSelected == InvalidRowHandle)) {
                SelectedRowHandle = newSelected;
                grid.OnDataControllerSelectionChanged();
            }
        }
        bool Fits(int sourceIndex) {
            bool fit = filter is null || !filterActive || filter.Evaluate(field => GetValue(sourceIndex, field)) is true;
            return grid.RaiseCustomRowFilter(sourceIndex, fit);
        }
        /// <summary>The group column sorts first (ascending unless it has its own order), then the sorted columns; ties keep the source order.</summary>
        int Compare(int a, int b) {
            var keys = new List<IDataGrid.IColumn>();
            if(grid.GroupColumn != null) keys.Add(grid.GroupColumn);
            if(sortColumns != null) keys.AddRange(sortColumns.Where(c => c != grid.GroupColumn));
            foreach(var key in keys) {
                var column = key as GridColumn;
                bool descending = column?.SortOrder == DataSortOrder.Descending;
                object va = key == grid.GroupColumn ? GetGroupValue(key, a) : GetValue(a, key.FieldName);
                object vb = key == grid.GroupColumn ? GetGroupValue(key, b) : GetValue(b, key.FieldName);
                int result = grid.RaiseCustomColumnSort(key, a, b, va, vb) ?? Comparer.Default.Compare(Normalize(va), Normalize(vb));
                if(result != 0) return descending ? -result : result;
            }
            return a.CompareTo(b);
        }
        static object Normalize(object value) => value == DBNull.Value ? null : value;
        bool SameGroup(IDataGrid.IColumn column, Group group, int sourceIndex, object value) =>
            grid.RaiseCustomColumnGroup(column, group.Rows[0], sourceIndex, group.Value, value) ?? Equals(Normalize(group.Value), Normalize(value));
        object GetGroupValue(IDataGrid.IColumn column, int sourceIndex) {
            object value = GetValue(sourceIndex, column.FieldName);
            return value is DateTime date && column.GroupInterval is DataGroupInterval.Date or DataGroupInterval.Default ? date.Date : value;
        }
        void BuildVisible() {
            visible = new List<int>();
            if(groups.Count == 0) { visible.AddRange(Enumerable.Range(0, rows.Count)); return; }
            int rowHandle = 0;
            for(int i = 0; i < groups.Count; i++) {
                visible.Add(-(i + 1));
                if(!groups[i].Collapsed) visible.AddRange(Enumerable.Range(rowHandle, groups[i].Rows.Count));
                rowHandle += groups[i].Rows.Count;
            }
        }
        #endregion

        #region rows
        Group GetGroup(int rowHandle) => rowHandle < 0 && rowHandle != InvalidRowHandle && -rowHandle - 1 < groups.Count ? groups[-rowHandle - 1] : null;
        int FirstRowHandle(int groupIndex) => groups.Take(groupIndex).Sum(g => g.Rows.Count);
        public bool IsGroupRow(int rowHandle) => GetGroup(rowHandle) != null;
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < shown.Count ? shown[rowHandle] : null;
        public object GetRowBySourceIndex(int sourceIndex) => sourceIndex >= 0 && sourceIndex < items.Count ? items[sourceIndex] : null;
        public int GetRowHandle(int sourceIndex) { int i = rows.IndexOf(sourceIndex); return i < 0 ? InvalidRowHandle : i; }
        public int GetSourceRowIndex(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : -1;
        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex >= 0 && visibleIndex < visible.Count ? visible[visibleIndex] : InvalidRowHandle;
        public int GetVisibleIndexByRowHandle(int rowHandle) => visible.IndexOf(rowHandle);
        public int GetParentRowHandle(int rowHandle) {
            if(rowHandle < 0 || groups.Count == 0) return InvalidRowHandle;
            for(int i = 0, first = 0; i < groups.Count; first += groups[i].Rows.Count, i++)
                if(rowHandle < first + groups[i].Rows.Count) return -(i + 1);
            return InvalidRowHandle;
        }
        public int FindRow(object item) {
            if(item == null) return InvalidRowHandle;
            for(int i = 0; i < shown.Count; i++) if(Equals(shown[i], item)) return i;
            return InvalidRowHandle;
        }
        public int FindRow(Predicate<object> predicate) {
            for(int i = 0; i < shown.Count; i++) if(predicate(shown[i])) return i;
            return InvalidRowHandle;
        }
        public int FindRowByValue(string fieldName, object value) {
            for(int i = 0; i < rows.Count; i++) if(Equals(GetValue(rows[i], fieldName), value)) return i;
            return InvalidRowHandle;
        }
        public bool IsGroupCollapsed(int rowHandle) => GetGroup(rowHandle)?.Collapsed ?? false;
        public int GetChildRowCount(int rowHandle) => GetGroup(rowHandle)?.Rows.Count ?? 0;
        public int GetChildRowHandle(int rowHandle, int childIndex) {
            var group = GetGroup(rowHandle);
            return group == null || childIndex < 0 || childIndex >= group.Rows.Count ? InvalidRowHandle : FirstRowHandle(-rowHandle - 1) + childIndex;
        }
        public object GetGroupRowValue(int rowHandle) => GetGroup(rowHandle)?.Value;
        public string GetGroupDisplayValue(int rowHandle, out object value) {
            value = GetGroupRowValue(rowHandle);
            return grid.GetDisplayText(value, rowHandle, grid.GroupColumn?.FieldName);
        }
        public void ExpandGroupRow(int rowHandle) => SetCollapsed(GetGroup(rowHandle), false);
        public void CollapseGroupRow(int rowHandle) => SetCollapsed(GetGroup(rowHandle), true);
        public void ExpandAllGroups() => groups.ForEach(g => SetCollapsed(g, false));
        public void CollapseAllGroups() => groups.ForEach(g => SetCollapsed(g, true));
        void SetCollapsed(Group group, bool collapsed) {
            if(group == null || group.Collapsed == collapsed) return;
            group.Collapsed = collapsed;
            if(collapsed == AutoExpandAllGroups) collapsedValues.Add(group.Value ?? DBNull.Value); else collapsedValues.Remove(group.Value ?? DBNull.Value);
            int oldCount = visible.Count;
            BuildVisible();
            if(oldCount != visible.Count) VisibleRowCountChanged?.Invoke(this, EventArgs.Empty);
        }
        public void RefreshRow(int rowHandle) => grid.UpdateRow(rowHandle);
        public void DeleteRow(int rowHandle) {
            int sourceIndex = GetSourceRowIndex(rowHandle);
            if(sourceIndex < 0 || items.IsReadOnly || items.IsFixedSize) return;
            items.RemoveAt(sourceIndex);
            if(!(items is INotifyCollectionChanged || items is IBindingList)) RefreshData();
        }
        /// <summary>Moves the source item to the target's place, taking on the given field values.</summary>
        public void MoveRow(int sourceRowHandle, int targetRowHandle, Dictionary<string, object> values) {
            int from = GetSourceRowIndex(sourceRowHandle), to = GetSourceRowIndex(targetRowHandle);
            if(from < 0 || to < 0 || items.IsReadOnly || items.IsFixedSize) return;
            object item = items[from];
            if(values != null) foreach(var pair in values) SetValue(from, pair.Key, pair.Value);
            BeginUpdate();
            items.RemoveAt(from);
            items.Insert(to, item);
            EndUpdate();
            RefreshData();
        }
        #endregion

        #region cells
        public DataColumnInfo GetDataColumnInfo(string fieldName) => fieldName != null && columns.TryGetValue(fieldName, out var info) ? info : null;
        public bool CanGetFieldValue(int rowHandle, string fieldName) => GetRow(rowHandle) != null && (GetDataColumnInfo(fieldName) != null || grid.GetColumnByFieldName(fieldName)?.UnboundType is not (null or UnboundDataType.Bound));
        public object GetCellValue(int rowHandle, string fieldName) => GetValue(GetSourceRowIndex(rowHandle), fieldName);
        object GetValue(int sourceIndex, string fieldName) {
            object item = GetRowBySourceIndex(sourceIndex);
            if(item == null || fieldName == null) return null;
            var column = grid.GetColumnByFieldName(fieldName);
            if(column != null && column.UnboundType != UnboundDataType.Bound)
                return grid.RaiseGetCustomUnboundColumnData(fieldName, sourceIndex, null);
            object value = GetDataColumnInfo(fieldName)?.PropertyDescriptor.GetValue(item);
            return value == DBNull.Value ? null : value;
        }
        /// <summary>Returns the error text, or null when the value was written.</summary>
        public string SetCellValue(int rowHandle, string fieldName, object value) {
            string error = SetValue(GetSourceRowIndex(rowHandle), fieldName, value);
            if(error == null) {
                if(liveDataShaping || !(GetRow(rowHandle) is INotifyPropertyChanged)) RefreshData();
            }
            return error;
        }
        string SetValue(int sourceIndex, string fieldName, object value) {
            object item = GetRowBySourceIndex(sourceIndex);
            if(item == null) return null;
            var column = grid.GetColumnByFieldName(fieldName);
            if(column != null && column.UnboundType != UnboundDataType.Bound) {
                grid.RaiseSetCustomUnboundColumnData(fieldName, sourceIndex, value);
                return null;
            }
            var info = GetDataColumnInfo(fieldName);
            if(info == null || info.ReadOnly) return null;
            try {
                info.PropertyDescriptor.SetValue(item, value ?? (info.Type.IsValueType && Nullable.GetUnderlyingType(info.Type) == null ? Activator.CreateInstance(info.Type) : null));
                return null;
            } catch(Exception ex) {
                return (ex.InnerException ?? ex).Message;
            }
        }
        public void UpdateUnboundColumns() => RefreshData();
        public void BeginRowEdit(int rowHandle) => (GetRow(rowHandle) as IEditableObject)?.BeginEdit();
        public void EndRowEdit(int rowHandle) => (GetRow(rowHandle) as IEditableObject)?.EndEdit();
        public void EndCurrentRowEdit() => EndRowEdit(SelectedRowHandle);
        #endregion

        #region summaries
        IEnumerable<object> FieldValues(IEnumerable<int> sourceIndexes, string fieldName) => sourceIndexes.Select(i => GetValue(i, fieldName));
        object Calculate(IDataGrid.ISummary summary, IReadOnlyList<int> sourceIndexes, bool isTotal, int groupRowHandle) {
            if(summary.Type != DataSummaryType.Custom)
                return SummaryCalculator.Calculate(summary.Type, FieldValues(sourceIndexes, summary.FieldName), summary.IgnoreNullValues);
            var e = new DevExpress.Data.CustomSummaryEventArgs(summary.FieldName, isTotal) { RowHandle = groupRowHandle, SummaryProcess = CustomSummaryProcess.Start };
            grid.RaiseCalculateCustomSummary(e);
            e.SummaryProcess = CustomSummaryProcess.Calculate;
            foreach(int sourceIndex in sourceIndexes) {
                e.RowHandle = GetRowHandle(sourceIndex);
                e.FieldValue = GetValue(sourceIndex, summary.FieldName);
                grid.RaiseCalculateCustomSummary(e);
            }
            e.SummaryProcess = CustomSummaryProcess.Finalize;
            e.FieldValue = null;
            grid.RaiseCalculateCustomSummary(e);
            return e.TotalValue;
        }
        public object GetTotalSummaryValue(GridColumnSummary summary) => Calculate(summary, rows, true, InvalidRowHandle);
        public void ResetTotalSummaries() {
            grid.UpdateTotalSummaryValues();
            grid.UpdateTotalSummariesInNative();
        }
        public void ResetGroupSummaries() => grid.UpdateRows();
        public IReadOnlyList<DataSummary> GetGroupSummaries(int groupRowHandle) {
            var group = GetGroup(groupRowHandle);
            if(group == null) return Array.Empty<DataSummary>();
            return grid.GroupSummaries.Select(s => {
                var summary = new DataSummary(s.FieldName, s.Type, (s as GridColumnSummary)?.DisplayFormat);
                summary.SetSummaryValueForce(Calculate(s, group.Rows, false, groupRowHandle));
                return summary;
            }).ToList();
        }
        public object GetGroupSummaryValue(int groupRowHandle, int index) {
            var summaries = GetGroupSummaries(groupRowHandle);
            return index >= 0 && index < summaries.Count ? summaries[index].GetSummaryValue() : null;
        }
        public object GetSummaryValue(string fieldName, DataSummaryType type, ColumnValuesArgs args, bool ignoreNulls) =>
            SummaryCalculator.Calculate(type, FieldValues(rows, fieldName), ignoreNulls);
        /// <summary>The distinct values of a field among the shown rows, with how often each occurs.</summary>
        public Task<UniqueValues> GetUniqueColumnValuesWithCounts(string fieldName, ColumnValuesArgs args, bool withCounts, bool throttle) {
            var counts = FieldValues(rows, fieldName).GroupBy(v => v).Select(g => new ValueAndCount { Value = g.Key, Count = g.Count() }).ToArray();
            return Task.FromResult(withCounts ? UniqueValues.FromValuesAndCounts(counts) : UniqueValues.FromValues(counts.Select(x => x.Value).ToArray()));
        }
        #endregion
    }
}
