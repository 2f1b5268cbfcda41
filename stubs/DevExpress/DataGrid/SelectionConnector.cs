// Stand-in for the suite's selection connector (DXMultiSelectionConnector): keeps an owner's SelectedItem
// and SelectedItems in step for its selection mode and reports each change to the owner.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Core.Internal {
    public class DXMultiSelectionConnector {
        public interface IOwner {
            bool AllowDeselectSingleItem { get; }
            SelectionMode SelectionMode { get; }
            object SelectedItem { get; set; }
            IList SelectedItems { get; set; }
            void RaiseSelectionChanging(List<object> newItems, List<object> oldItems, out bool cancel);
            void RaiseSelectionChanged(IEnumerable<object> newItems, IEnumerable<object> oldItems);
        }
        readonly IOwner owner;
        bool locked;
        public DXMultiSelectionConnector(IOwner owner) { this.owner = owner; }
        IList Items {
            get {
                if(owner.SelectedItems == null) Locked(() => owner.SelectedItems = new ObservableCollection<object>());
                return owner.SelectedItems;
            }
        }
        void Locked(System.Action action) {
            bool old = locked;
            locked = true;
            try { action(); } finally { locked = old; }
        }
        public void Init() {
            if(owner.SelectedItem != null && !Items.Contains(owner.SelectedItem)) Items.Add(owner.SelectedItem);
        }
        /// <summary>A tap: Single selects the item (or deselects it where allowed), Multiple toggles it.</summary>
        public void SelectOrDeselect(object item) {
            if(item == null || owner.SelectionMode == SelectionMode.None) return;
            bool selected = owner.SelectionMode == SelectionMode.Multiple ? Items.Contains(item) : Equals(owner.SelectedItem, item);
            if(!selected) Select(item, true);
            else if(owner.SelectionMode == SelectionMode.Multiple || owner.AllowDeselectSingleItem) Deselect(item, true, false);
        }
        public void Select(object item, bool raise) {
            if(item == null) return;
            if(owner.SelectionMode == SelectionMode.Multiple) ChangeSelection(new List<object> { item }, new List<object>(), raise, true);
            else owner.SelectedItem = item;
        }
        public void Deselect(object item, bool raise, bool keepCurrent) {
            if(owner.SelectionMode == SelectionMode.Multiple) ChangeSelection(new List<object>(), new List<object> { item }, raise, keepCurrent);
            else if(Equals(owner.SelectedItem, item)) owner.SelectedItem = null;
        }
        public void Clear(bool raise) {
            var old = Items.Cast<object>().ToList();
            Locked(() => { Items.Clear(); owner.SelectedItem = null; });
            if(raise && old.Count > 0) owner.RaiseSelectionChanged(new List<object>(), old);
        }
        /// <summary>Adds and removes items; the current item follows: the last added, else the last still selected.</summary>
        public void ChangeSelection(List<object> addedItems, List<object> removedItems, bool raise, bool updateCurrent) {
            addedItems = addedItems.Where(x => x != null && !Items.Contains(x)).ToList();
            removedItems = removedItems.Where(Items.Contains).ToList();
            if(addedItems.Count == 0 && removedItems.Count == 0) return;
            owner.RaiseSelectionChanging(addedItems, removedItems, out bool cancel);
            if(cancel) return;
            Locked(() => {
                foreach(var item in removedItems) Items.Remove(item);
                foreach(var item in addedItems) Items.Add(item);
                if(addedItems.Count > 0 && updateCurrent) owner.SelectedItem = addedItems[addedItems.Count - 1];
                else if(owner.SelectedItem != null && !Items.Contains(owner.SelectedItem)) owner.SelectedItem = Items.Count > 0 ? Items[Items.Count - 1] : null;
            });
            if(raise) owner.RaiseSelectionChanged(addedItems, removedItems);
        }
        /// <summary>SelectedItem set from outside: in Single mode it becomes the only selected item.</summary>
        public void OnSelectedItemChanged(object oldValue, object newValue) {
            if(locked) return;
            if(owner.SelectionMode == SelectionMode.Multiple) {
                if(newValue != null) ChangeSelection(new List<object> { newValue }, new List<object>(), true, false);
                return;
            }
            var old = Items.Cast<object>().ToList();
            Locked(() => { Items.Clear(); if(newValue != null) Items.Add(newValue); });
            owner.RaiseSelectionChanged(newValue == null ? new List<object>() : new List<object> { newValue }, old);
        }
        /// <summary>SelectedItems replaced from outside: the difference is reported and the current item kept when still selected.</summary>
        public void OnSelectedItemsChanged(IList oldValue, IList newValue) {
            if(locked) return;
            var oldItems = oldValue?.Cast<object>().ToList() ?? new List<object>();
            var newItems = newValue?.Cast<object>().ToList() ?? new List<object>();
            if(owner.SelectedItem != null && !newItems.Contains(owner.SelectedItem))
                Locked(() => owner.SelectedItem = newItems.LastOrDefault());
            owner.RaiseSelectionChanged(newItems.Except(oldItems).ToList(), oldItems.Except(newItems).ToList());
        }
    }
}
