// Stand-in for the control suite's ItemsEditBase and ComboBoxEdit: an items source with display
// and value members, whose SelectedItem, SelectedValue and SelectedIndex stay in step both ways.
// The drop-down list itself is the renderer's.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Editors;

public abstract partial class ItemsEditBase : EditBase {
    public static readonly BindableProperty
        ItemsSourceProperty = Bp.Create<ItemsEditBase, IEnumerable>(nameof(ItemsSource), null, BindingMode.OneWay, (b, o, n) => ((ItemsEditBase)b).OnItemsSourceChanged(o, n)),
        DisplayMemberProperty = Bp.Create<ItemsEditBase, string>(nameof(DisplayMember)),
        ValueMemberProperty = Bp.Create<ItemsEditBase, string>(nameof(ValueMember)),
        ItemTemplateProperty = Bp.Create<ItemsEditBase, DataTemplate>(nameof(ItemTemplate));
    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
    public string ValueMember { get => (string)GetValue(ValueMemberProperty); set => SetValue(ValueMemberProperty, value); }
    public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

    // Items added to an observable source later count as a new source.
    void OnItemsSourceChanged(object oldSource, object newSource) {
        if(oldSource is INotifyCollectionChanged o) o.CollectionChanged -= OnItemsChanged;
        if(newSource is INotifyCollectionChanged n) n.CollectionChanged += OnItemsChanged;
        OnItemsSourceChanged();
    }
    void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => OnItemsSourceChanged();
    protected virtual void OnItemsSourceChanged() { }
    /// <summary>The item's value under ValueMember, or the item itself when no member is set.</summary>
    public object GetItemValue(object item) => GetMember(item, ValueMember);
    /// <summary>The item's text under DisplayMember, as a list shows it.</summary>
    public string GetDisplayText(object item) => GetMember(item, DisplayMember)?.ToString();
    static object GetMember(object item, string member)
        => item == null || string.IsNullOrEmpty(member) ? item : item.GetType().GetProperty(member)?.GetValue(item);
}

public partial class ComboBoxEdit : ItemsEditBase {
    public static readonly BindableProperty
        SelectedItemProperty = Bp.Create<ComboBoxEdit, object>(nameof(SelectedItem), null, BindingMode.TwoWay, (b, o, n) => ((ComboBoxEdit)b).OnSelectedItemChanged(n)),
        SelectedValueProperty = Bp.Create<ComboBoxEdit, object>(nameof(SelectedValue), null, BindingMode.TwoWay, (b, o, n) => ((ComboBoxEdit)b).OnSelectedValueChanged()),
        SelectedIndexProperty = Bp.Create<ComboBoxEdit, int>(nameof(SelectedIndex), -1, BindingMode.TwoWay, (b, o, n) => ((ComboBoxEdit)b).OnSelectedIndexChanged()),
        IsDropDownOpenProperty = Bp.Create<ComboBoxEdit, bool>(nameof(IsDropDownOpen), false, BindingMode.TwoWay),
        IsFilterEnabledProperty = Bp.Create<ComboBoxEdit, bool>(nameof(IsFilterEnabled)),
        FilterConditionProperty = Bp.Create<ComboBoxEdit, FilterCondition>(nameof(FilterCondition)),
        KeepFocusOnItemSelectionProperty = Bp.Create<ComboBoxEdit, bool>(nameof(KeepFocusOnItemSelection), true);
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
    public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
    public bool IsDropDownOpen { get => (bool)GetValue(IsDropDownOpenProperty); set => SetValue(IsDropDownOpenProperty, value); }
    public bool IsFilterEnabled { get => (bool)GetValue(IsFilterEnabledProperty); set => SetValue(IsFilterEnabledProperty, value); }
    public FilterCondition FilterCondition { get => (FilterCondition)GetValue(FilterConditionProperty); set => SetValue(FilterConditionProperty, value); }
    public bool KeepFocusOnItemSelection { get => (bool)GetValue(KeepFocusOnItemSelectionProperty); set => SetValue(KeepFocusOnItemSelectionProperty, value); }
    public event EventHandler SelectionChanged;

    bool syncing;
    object[] Items => ItemsSource?.Cast<object>().ToArray() ?? Array.Empty<object>();
    void OnSelectedItemChanged(object item) {
        if(!syncing) Select(item, GetItemValue(item));
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
    void OnSelectedValueChanged() {
        if(!syncing) Select(Items.FirstOrDefault(i => Equals(GetItemValue(i), SelectedValue)), SelectedValue);
    }
    void OnSelectedIndexChanged() {
        var items = Items;
        var item = SelectedIndex >= 0 && SelectedIndex < items.Length ? items[SelectedIndex] : null;
        if(!syncing) Select(item, GetItemValue(item));
    }
    // A value set before its item arrives is matched once it does.
    protected override void OnItemsSourceChanged() {
        if(SelectedValue != null) OnSelectedValueChanged();
    }
    // Sets the three together; a value with no matching item is kept as given.
    void Select(object item, object value) {
        syncing = true;
        try {
            SelectedItem = item;
            SelectedIndex = item == null ? -1 : Array.IndexOf(Items, item);
            SelectedValue = value;
        }
        finally { syncing = false; }
    }
}
