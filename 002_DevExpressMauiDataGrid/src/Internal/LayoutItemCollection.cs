/*
 * Keeps a collection of bindable items in step with one shared binding context and forwards their
 * property changes. Items receive the collection's BindingContext and a PropertyChanged
 * subscription when they enter. They lose both when they leave, whether by insert, replace, remove
 * or clear.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid.Internal {
    class LayoutItemCollection<T> : ObservableCollection<T> where T : BindableObject {
        object bindingContext;
        /// <summary>
        /// Raised with the collection, not the item, as sender, so handlers see only the property
        /// name.
        /// </summary>
        public event PropertyChangedEventHandler ItemPropertyChanged;
        public object BindingContext {
            get { return bindingContext; }
            set {
                // Uses reference comparison, so assigning the same object does not touch the
                // items.
                if(bindingContext == value)
                    return;
                bindingContext = value;
                foreach(T item in this)
                    item.BindingContext = bindingContext;
            }
        }
        /// <summary>
        /// The item is prepared before the base insert, so CollectionChanged handlers already see
        /// its binding context.
        /// </summary>
        protected override void InsertItem(int index, T item) {
            OnItemAdded(item);
            base.InsertItem(index, item);
        }
        protected override void SetItem(int index, T item) {
            OnItemRemoved(this[index]);
            base.SetItem(index, item);
            OnItemAdded(item);
        }
        protected override void RemoveItem(int index) {
            OnItemRemoved(this[index]);
            base.RemoveItem(index);
        }
        protected override void ClearItems() {
            for(int i = 0; i < Count; i++)
                OnItemRemoved(this[i]);
            base.ClearItems();
        }
        void OnItemAdded(T item) {
            item.BindingContext = BindingContext;
            item.PropertyChanged += OnItemPropertyChanged;
        }
        void OnItemRemoved(T item) {
            item.PropertyChanged -= OnItemPropertyChanged;
            item.BindingContext = null;
        }
        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            ItemPropertyChanged?.Invoke(this, e);
        }
    }
}
