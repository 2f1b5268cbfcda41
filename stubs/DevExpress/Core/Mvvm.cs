// Stand-in for the suite's MVVM services and collection (DevExpress.Maui.Mvvm, .Mvvm.Internal): the
// services UseDevExpress registers, and a collection that reports the items added and removed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Maui.Mvvm {
    public interface ISaveFilePicker { }
    public interface IPrintService { }
    public interface INavigationService { }
    public interface ILocalizer { }

    public class ItemsChangedEventArgs<T> : EventArgs {
        public ItemsChangedEventArgs(IReadOnlyList<T> items) { Items = items; }
        public IReadOnlyList<T> Items { get; }
    }

    public class DXObservableCollection<T> : ObservableCollection<T> {
        public event EventHandler<ItemsChangedEventArgs<T>> ItemsAdded;
        public event EventHandler<ItemsChangedEventArgs<T>> ItemsRemoved;

        protected override void InsertItem(int index, T item) {
            base.InsertItem(index, item);
            ItemsAdded?.Invoke(this, new(new[] { item }));
        }
        protected override void RemoveItem(int index) {
            var item = this[index];
            base.RemoveItem(index);
            ItemsRemoved?.Invoke(this, new(new[] { item }));
        }
        protected override void SetItem(int index, T item) {
            var old = this[index];
            base.SetItem(index, item);
            ItemsRemoved?.Invoke(this, new(new[] { old }));
            ItemsAdded?.Invoke(this, new(new[] { item }));
        }
        protected override void ClearItems() {
            var old = new List<T>(this);
            base.ClearItems();
            ItemsRemoved?.Invoke(this, new(old));
        }
    }
}

namespace DevExpress.Maui.Mvvm.Internal {
    public class SaveFilePicker : ISaveFilePicker { }
    public class PrintService : IPrintService { }
    public class NavigationService : INavigationService { }
}
