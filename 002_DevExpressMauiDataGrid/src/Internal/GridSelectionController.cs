/*
 * Keeps the grid's SelectedRowHandle, SelectedItem and SelectedItems consistent with the data
 * controller's per-row selection. Item-level changes go through a multi-selection connector, which
 * calls back through the IOwner members at the bottom. In Multiple mode those callbacks copy each
 * change into the data controller by row handle, and data controller events are copied back into
 * the connector by item. Two lock flags stop each direction from echoing the other. Init sets up
 * the connector, and InitSelection applies the first selection once the grid has rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Core;

namespace DevExpress.Maui.DataGrid.Internal
{
    class GridSelectionController : DXMultiSelectionConnector.IOwner {
        public GridSelectionController(DataGridView grid) {
            Grid = grid;
            Connector = new DXMultiSelectionConnector(this);
        }

        DataGridView Grid { get; }
        DXMultiSelectionConnector Connector { get; }

        DataGridDataProvider Data => Grid.Data;
        global::DevExpress.Data.Selection.SelectionController Controller => Data.Selection;
        int SelectedRowHandle {
            get { return Grid.SelectedRowHandle; }
            set { Grid.SelectedRowHandle = value; }
        }
        object SelectedItem {
            get { return Grid.SelectedItem; }
            set { Grid.SelectedItem = value; }
        }
        IList SelectedItems {
            get { return Grid.SelectedItems; }
            set { Grid.SelectedItems = value; }
        }
        SelectionMode SelectionMode => Grid.SelectionMode;

        public void Init() {
            this.Connector.Init();
        }
        public void InitSelection() {
            // Row 0 is preselected only when AllowInitiallySelectedRow is on and rows are visible;
            // otherwise int.MinValue, the no-row value this class also assigns in None mode.
            var rowHandle = Grid.AllowInitiallySelectedRow && Data.VisibleRowCount > 0 ? 0 : int.MinValue;
            if(!(this.Grid.IsSet(DataGridView.SelectedRowHandleProperty) || this.Grid.IsSet(DataGridView.SelectedItemProperty)) || this.SelectedItem == null) {
                SelectedRowHandle = rowHandle;
                return;
            }
            // The items are copied before Clear so they survive it. Clear(false) raises no
            // SelectionChanged, and the copy is re-applied only on the first initialized pass with
            // rows, so the data controller receives the explicitly set selection.
            var selectedItems = this.SelectedItems?.Cast<object>().ToList();
            Clear(false);
            if(Grid.IsInitialized && Data.VisibleRowCount > 0 && !this.isInitialized) {
                this.ChangeSelection(selectedItems, new List<object>(0));
                isInitialized = true;
                return;
            }
            SelectedRowHandle = rowHandle;
        }
        public bool IsSelected(int rowHandle) {
            switch(Grid.SelectionMode) {
                case SelectionMode.Single:
                    return SelectedRowHandle == rowHandle;
                case SelectionMode.Multiple:
                    return Controller.GetSelected(rowHandle);
                default: return false;
            }
        }
        public void SelectOrDeselect(object item) {
            Connector.SelectOrDeselect(item);
        }
        public void OnSelectedItemChanged(object oldValue, object newValue) {
            Connector.OnSelectedItemChanged(oldValue, newValue);
        }
        public void OnSelectedItemsChanged(IList oldValue, IList newValue) {
            Connector.OnSelectedItemsChanged(oldValue, newValue);
        }
        public void OnSelectionModeChanged(SelectionMode oldValue, SelectionMode newValue) {
            if(oldValue == newValue)
                return;
            // Switching to Single keeps only SelectedItem: with SelectedItems {A, B, C} and
            // SelectedItem B, A and C are removed. Switching to None clears the row handle, and
            // Multiple needs no change.
            switch(newValue) {
                case SelectionMode.Single:
                    if (SelectedItem == null)
                        break;
                    var selectedItems = SelectedItems?.Cast<object>().Except(new [] { SelectedItem })?.ToList();
                    if(selectedItems?.Count > 0)
                        ChangeSelection(new List<object>(0), selectedItems);
                    break;
                case SelectionMode.None:
                    SelectedRowHandle = int.MinValue;
                    break;
                case SelectionMode.Multiple:
                    break;
            }
        }

        /// <summary>
        /// No handles when nothing is selected, the grid's single handle in Single mode, otherwise
        /// the rows the data controller marks as selected.
        /// </summary>
        public int[] GetSelectedRowHandles() {
            if(SelectedItems == null || SelectedItems.Count == 0)
                return Array.Empty<int>();
            if(SelectionMode == SelectionMode.Single)
                return new[] { Grid.SelectedRowHandle };
            return Controller.GetSelectedRows();
        }
        /// <summary>
        /// Only Single mode assigns the item; None and Multiple ignore the call.
        /// </summary>
        public void UpdateSelectedItem(object item) {   
            if(SelectionMode == SelectionMode.None) return;
            if(SelectionMode == SelectionMode.Single) {
                SelectedItem = item;
                return;
            }
        }
        public void UpdateSelectedRowHandle(int rowHandle) {
            if(SelectionMode == SelectionMode.None) return;
            if(SelectionMode == SelectionMode.Single) {
                SelectedRowHandle = rowHandle;
                return;
            }
            // In Multiple mode the handle is accepted only if its row holds SelectedItem;
            // otherwise the handle follows SelectedItem to its current row, and an item that can
            // no longer be found leaves the old handle unchanged.
            if(SelectedItem == Grid.GetRowItem(rowHandle)) {
                SelectedRowHandle = rowHandle;
                return;
            }

            var selectedRowHandle = Grid.FindRowHandle(SelectedItem);
            if(SelectedItem != null && selectedRowHandle == int.MinValue)
                return;
            SelectedRowHandle = selectedRowHandle; 
        }
        public void OnDataControllerSelectionChanged(DevExpress.Data.SelectionChangedEventArgs e) {
            // Acts only on an initialized grid in Multiple mode, and not while this class is
            // writing connector changes into the data controller; group rows carry no item and are
            // skipped.
            if(!Grid.IsInitialized || lockUpdateSelectionByDataController || SelectionMode != SelectionMode.Multiple) return;
            if(Grid.IsGroupRow(e.ControllerRow))
                return;
            switch(e.Action) {
                case CollectionChangeAction.Add:
                    if(e.ControllerRow >= 0)
                        SelectByItem(Grid.GetRowItem(e.ControllerRow));
                    return;
                case CollectionChangeAction.Remove:
                    DeselectByItem(Grid.GetRowItem(e.ControllerRow));
                    return;
            }
            // Any other action resynchronizes in bulk: if the controller's rows hold {A, B} and
            // SelectedItems is {B, C}, A is added and C removed, then the row handle moves to
            // SelectedItem's row if it no longer matches.
            var rows = GetSelectedRowHandles().Select(x => Grid.GetRowItem(x)).Where(x => x != null).ToList();
            var items = SelectedItems.Cast<object>().ToList();
            ChangeSelection(rows.Except(items).ToList(), items.Except(rows).ToList());
            if(SelectedItem == Grid.GetRowItem(SelectedRowHandle))
                return;
            SelectedRowHandle = Grid.FindRowHandle(SelectedItem); 
        }

        /// <summary>
        /// While set, RaiseSelectionChanged does not copy connector changes into the data
        /// controller.
        /// </summary>
        bool lockUpdateSelectionByConnector = false;
        void SelectByRowHandle(int rowHandle) {
            lockUpdateSelectionByConnector = true;
            Controller.SetSelected(rowHandle, true);
            lockUpdateSelectionByConnector = false;
        }
        void DeselectByRowHandle(int rowHandle) {
            lockUpdateSelectionByConnector = true;
            Controller.SetSelected(rowHandle, false);
            lockUpdateSelectionByConnector = false;
        }
        void SelectByItem(object item) {
            Connector.Select(item, true);
        }
        void DeselectByItem(object item) {
            Connector.Deselect(item, true, false);
        }
        void Clear(bool raiseSelectionChanged = true) {
            Connector.Clear(raiseSelectionChanged);
        }
        void ChangeSelection(List<object> addedItems, List<object> removedItems) {
            Connector.ChangeSelection(addedItems, removedItems, true, true);
        }

        /// <summary>
        /// isInitialized makes InitSelection re-apply explicit items only once; the other flag
        /// blocks OnDataControllerSelectionChanged while this class writes to the data controller.
        /// </summary>
        bool isInitialized, lockUpdateSelectionByDataController = false;
        bool DXMultiSelectionConnector.IOwner.AllowDeselectSingleItem { get { return SelectionMode == SelectionMode.Multiple; } }
        /// <summary>
        /// Grid modes map one to one onto MAUI selection modes; any other value falls back to
        /// Single.
        /// </summary>
        Microsoft.Maui.Controls.SelectionMode DXMultiSelectionConnector.IOwner.SelectionMode {
            get {
                switch(Grid.SelectionMode) {
                    case SelectionMode.None: return Microsoft.Maui.Controls.SelectionMode.None;
                    case SelectionMode.Multiple: return Microsoft.Maui.Controls.SelectionMode.Multiple;
                    case SelectionMode.Single: return Microsoft.Maui.Controls.SelectionMode.Single;
                }
                return Microsoft.Maui.Controls.SelectionMode.Single;
            }
        }
        object DXMultiSelectionConnector.IOwner.SelectedItem { get { return SelectedItem; } set { SelectedItem = value; } }
        IList DXMultiSelectionConnector.IOwner.SelectedItems { get { return SelectedItems; } set { SelectedItems = value; } }
        /// <summary>
        /// Selection changes are never cancelled here.
        /// </summary>
        void DXMultiSelectionConnector.IOwner.RaiseSelectionChanging(List<object> newItems, List<object> oldItems, out bool cancel) {
            cancel = false;
        }
        /// <summary>
        /// Ignored until the grid is initialized. In Multiple mode, removed items are deselected
        /// before added items are selected in the data controller, with the data controller lock
        /// held so its events are not fed back; the grid then raises its own event and refreshes
        /// its selected rows.
        /// </summary>
        void DXMultiSelectionConnector.IOwner.RaiseSelectionChanged(IEnumerable<object> newItems, IEnumerable<object> oldItems) {
            if(!Grid.IsInitialized)
                return;
            isInitialized = true;
            if(!lockUpdateSelectionByConnector && SelectionMode == SelectionMode.Multiple) {
                lockUpdateSelectionByDataController = true;
                foreach(var item in oldItems)
                    DeselectByRowHandle(Grid.FindRowHandle(item));
                foreach(var item in newItems)
                    SelectByRowHandle(Grid.FindRowHandle(item));
                lockUpdateSelectionByDataController = false;
            }
            Grid.RaiseSelectionChanged(oldItems, newItems);
            Grid.UpdateSelectedRows();
        }
    }
}
