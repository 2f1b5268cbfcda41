/*
 * Keeps the grid's sorting and grouping in step with its columns and applies them to the data
 * provider. A subclass chosen by sort mode decides which columns sort and reacts to SortOrder and
 * SortIndex changes. This base class listens to collection and column property changes, copies
 * field type and read-only state from the data source, and keeps at most one column grouped.
 * Changes end in GroupAndSortData, which hands the sort columns to the data provider and does
 * nothing while grouping is being adjusted.
 */
using System;
using System.Collections.Generic;
using DevExpress.Maui.Core.Internal;
using DevExpress.Data;
using System.Collections.Specialized;
using System.ComponentModel;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid.Internal;

namespace DevExpress.Maui.DataGrid.Internal
{
    abstract class SortingColumnManager : IDisposable
    {
        public static SortingColumnManager Create(GridColumnCollection columns, IDataGridDataProvider dataProvider, GridSortMode sortMode, bool canProcess)
        {
            SortingColumnManager result = sortMode == GridSortMode.Single ? new SingleSortingColumnManager(dataProvider) : (SortingColumnManager)new MultipleSortingColumnManager(dataProvider);
            result.SetColumnsCollection(columns, canProcess);
            return result;
        }
        readonly IDataGridDataProvider dataControllerWrapper;
        GridColumnCollection columns;
        protected GridColumnCollection Columns
        {
            get { return columns; }
            // Subscriptions move with the collection, so the old collection stops driving this
            // manager; assigning the same collection does nothing.
            private set
            {
                if (columns == value) return;
                UnsubscribeColumnsEvents();
                columns = value;
                SubscribeColumnsEvents();
            }
        }
        /// <summary>
        /// Set while PrepareGrouping rewrites IsGrouped on other columns; the change events this
        /// triggers, and GroupAndSortData, see the flag and skip their work, which prevents
        /// re-entry.
        /// </summary>
        protected bool IsProcessing { get; set; }

        public GridColumn GroupColumn { get; private set; }
        public SortingColumnManager(IDataGridDataProvider dataProvider)
        {
            this.dataControllerWrapper = dataProvider;
            this.IsProcessing = false;
        }
        /// <summary>
        /// Only bound columns whose field the provider recognizes are updated; unbound columns and
        /// unknown fields keep their current FieldType and FieldIsReadOnly.
        /// </summary>
        void SetColumnPropertyAccessor(GridColumn column)
        {
            if(column.UnboundType != UnboundDataType.Bound)
                return;
            var dataColumn = dataControllerWrapper.GetDataColumnInfo(column.FieldName);
            if(dataColumn == null)
                return;
            column.FieldType = dataColumn.GetDataType();
            column.FieldIsReadOnly = dataColumn.ReadOnly;
        }
        GridColumn GetFirstGroupColumn()
        {
            foreach(GridColumn column in columns)
                if(column.IsGrouped)
                    return column;
            return null;
        }
        /// <summary>
        /// Leaves one grouped column: the given column if it is grouped, else the first grouped one
        /// in collection order. Example: with A grouped, setting B.IsGrouped to true keeps B and
        /// clears A, and A's resulting change event arrives while IsProcessing is set and is
        /// ignored.
        /// </summary>
        void PrepareGrouping(GridColumn column)
        {
            if(IsProcessing)
                return;
            IsProcessing = true;
            GroupColumn = column != null && column.IsGrouped ? column : null;
            if(Columns != null)
            {
                if(GroupColumn == null)
                    GroupColumn = GetFirstGroupColumn();
                foreach(GridColumn columnItem in Columns)
                    if(columnItem != GroupColumn)
                        columnItem.SetValue(GridColumn.IsGroupedProperty, false);
            }
            IsProcessing = false;
        }
        /// <summary>
        /// Accessors are refreshed before sorting and grouping are prepared, and data is regrouped
        /// and resorted only when canProcess is true.
        /// </summary>
        internal void ProcessGroupAndSort(GridColumn addedColumn, bool canProcess)
        {
            if(addedColumn != null)
                SetColumnPropertyAccessor(addedColumn);
            PrepareSorting(addedColumn);
            PrepareGrouping(addedColumn);
            if(canProcess)
                GroupAndSortData();
        }
        void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GridColumn column = sender as GridColumn;
            switch (e.PropertyName)
            {
                case "SortOrder": SortOrderChanged(column, column.SortOrder); break;
                case "SortIndex": SortIndexChanged(column, column.SortIndex); break;
                case "FieldName":
                case "ValueMember":
                case "DisplayMember":
                    SetColumnPropertyAccessor(column);
                    GroupAndSortData();
                    break;
                case "GroupInterval":
                case "IsGrouped":
                    if(IsProcessing)
                        break;
                    PrepareGrouping(column);
                    GroupAndSortData();
                    break;
                case "IsVisible":
                case "SortMode":
                    GroupAndSortData();
                    break;
            }
        }
        /// <summary>
        /// Add, Replace and Move pass the first new item as the added column; Remove and Reset pass
        /// null, so the group column is chosen again from the remaining columns.
        /// </summary>
        void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            dataControllerWrapper.LockLayoutUpdate();
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    ProcessGroupAndSort((GridColumn)e.NewItems[0], true);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    ProcessGroupAndSort(null, true);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ProcessGroupAndSort(null, true);
                    break;
            }
            dataControllerWrapper.UnlockLayoutUpdate();
        }
        internal void SubscribeColumnsEvents()
        {
            if (Columns == null) return;
            Columns.CollectionChanged += OnColumnsCollectionChanged;
            Columns.ColumnPropertyChanged += OnColumnPropertyChanged;
        }
        internal void UnsubscribeColumnsEvents()
        {
            if (Columns == null) return;
            Columns.CollectionChanged -= OnColumnsCollectionChanged;
            Columns.ColumnPropertyChanged -= OnColumnPropertyChanged;
        }
        /// <summary>
        /// Only detaches from the columns collection; the collection itself is left as is.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
                UnsubscribeColumnsEvents();
        }
        public void Dispose()
        {
            Dispose(true);
        }

        protected abstract void SortOrderChanged(GridColumn sender, DataSortOrder sortOrder);
        protected abstract void SortIndexChanged(GridColumn sender, int sortIndex);
        protected abstract IList<GridColumn> GetSortColumns();
        protected abstract void PrepareSorting(GridColumn addedColumn);
        public void GroupAndSortData()
        {
            if(IsProcessing) return;
            dataControllerWrapper.GroupAndSortData(GetSortColumns());
        }

        /// <summary>
        /// Assigning the collection subscribes to it, then every column's accessor is refreshed
        /// before the initial group-and-sort pass, which touches data only when canProcess is true.
        /// </summary>
        public void SetColumnsCollection(GridColumnCollection columns, bool canProcess)
        {
            this.Columns = columns;
            if(Columns != null)
                foreach(GridColumn column in Columns)
                    SetColumnPropertyAccessor(column);
            ProcessGroupAndSort(null, canProcess);
        }
    }
}
