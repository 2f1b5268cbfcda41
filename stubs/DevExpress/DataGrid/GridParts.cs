// Stand-ins for the suite's grid parts around the columns: summaries and their collection, swipe items,
// cell data handed to templates and commands, the in-place edit model, the detail-form helper, the
// appearance objects, the advanced column layout, the grid's XAML namespace and its builder extension.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Hosting;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.DataGrid")]
// The start's screen and touch, and the tests, stand where the native grid view does: they tap rows and headers.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PortalApp.Host")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PortalApp.Tests")]

namespace DevExpress.Maui {
    public static class DataGridBuilderExtensions {
        /// <summary>Makes the grid and its column types ready before the first page is built.</summary>
        public static MauiAppBuilder UseDevExpressDataGrid(this MauiAppBuilder builder) {
            DataGridView.Init();
            TextColumn.Init();
            TemplateColumn.Init();
            return builder;
        }
    }
}

namespace DevExpress.Maui.Mvvm {
    public class DXObservableCollectionChangedEventArgs<T> : EventArgs {
        public DXObservableCollectionChangedEventArgs(IReadOnlyList<T> items) { Items = items; }
        public IReadOnlyList<T> Items { get; }
    }
}

namespace DevExpress.Maui.DataGrid {
    /// <summary>A collection that tells its owner of items before they are added and before they are removed.</summary>
    public class GridItemCollection<T> : DXObservableCollection<T> {
        public event EventHandler<DXObservableCollectionChangedEventArgs<T>> ItemsAdding;
        public event EventHandler<DXObservableCollectionChangedEventArgs<T>> ItemsRemoving;
        protected override void InsertItem(int index, T item) {
            ItemsAdding?.Invoke(this, new(new[] { item }));
            base.InsertItem(index, item);
        }
        protected override void RemoveItem(int index) {
            ItemsRemoving?.Invoke(this, new(new[] { this[index] }));
            base.RemoveItem(index);
        }
        protected override void SetItem(int index, T item) {
            ItemsRemoving?.Invoke(this, new(new[] { this[index] }));
            ItemsAdding?.Invoke(this, new(new[] { item }));
            base.SetItem(index, item);
        }
        protected override void ClearItems() {
            ItemsRemoving?.Invoke(this, new(this.ToList()));
            base.ClearItems();
        }
    }
    public class SummaryCollection : GridItemCollection<GridColumnSummary> { }
    public class SwipeItemCollection : GridItemCollection<GridSwipeItem> { }

    /// <summary>A total or group summary: what to compute over which field, and the value last computed.</summary>
    public class GridColumnSummary : BindableObject, IDataGrid.ITotalSummary, IDataGrid.IGroupSummary {
        public static readonly BindableProperty FieldNameProperty = BindableProperty.Create(nameof(FieldName), typeof(string), typeof(GridColumnSummary), null);
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(DataSummaryType), typeof(GridColumnSummary), DataSummaryType.None);
        public static readonly BindableProperty DisplayFormatProperty = BindableProperty.Create(nameof(DisplayFormat), typeof(string), typeof(GridColumnSummary), null);
        public static readonly BindableProperty IgnoreNullValuesProperty = BindableProperty.Create(nameof(IgnoreNullValues), typeof(bool), typeof(GridColumnSummary), true);
        public static readonly BindableProperty SummaryValueProperty = BindableProperty.Create(nameof(SummaryValue), typeof(object), typeof(GridColumnSummary), null);
        DataSummary dataSummary;
        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public DataSummaryType Type { get => (DataSummaryType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
        public string DisplayFormat { get => (string)GetValue(DisplayFormatProperty); set => SetValue(DisplayFormatProperty, value); }
        public bool IgnoreNullValues { get => (bool)GetValue(IgnoreNullValuesProperty); set => SetValue(IgnoreNullValuesProperty, value); }
        public object SummaryValue { get => GetValue(SummaryValueProperty); private set => SetValue(SummaryValueProperty, value); }
        public DataGridView Parent { get; internal set; }
        /// <summary>The data side of this summary; rebuilt when its settings change, keeping the value.</summary>
        internal DataSummary GetDataSummary() {
            if(dataSummary == null || dataSummary.FieldName != FieldName || dataSummary.Type != Type || dataSummary.DisplayFormat != DisplayFormat) {
                object value = dataSummary?.GetSummaryValue();
                dataSummary = new DataSummary(FieldName, Type, DisplayFormat, v => SummaryValue = v);
                if(value != null) dataSummary.SetSummaryValueForce(value);
            }
            return dataSummary;
        }
    }

    public class GridSwipeItem : BindableObject, IAppearanceOwner {
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(nameof(Caption), typeof(string), typeof(GridSwipeItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(GridSwipeItem), null);
        public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public System.Windows.Input.ICommand Command { get => (System.Windows.Input.ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public DataGridView Parent { get; internal set; }
        internal SwipeButtonLocation Location { get; set; }
        void IAppearanceOwner.OnAppearanceChanged(bool isThemeChanged) { }
    }

    /// <summary>A cell handed to a template or a command: its row, field, value and text.</summary>
    public class CellData : BindableObject {
        public CellIndex Index { get; internal set; }
        public int RowHandle => Index.RowHandle;
        public string FieldName => Index.FieldName;
        public object Item { get; internal set; }
        public object Value { get; internal set; }
        public string DisplayText { get; internal set; }
        public bool IsSelected { get; internal set; }
        internal bool IsValueChanged { get; set; }
    }
    public struct CellIndex : IEquatable<CellIndex> {
        public static readonly CellIndex InvalidIndex = new CellIndex(DataGridView.InvalidRowHandle, null);
        public CellIndex(int rowHandle, string fieldName) { RowHandle = rowHandle; FieldName = fieldName; ColumnIndex = -1; }
        public int RowHandle { get; }
        public string FieldName { get; }
        public int ColumnIndex { get; set; }
        public bool Equals(CellIndex other) => RowHandle == other.RowHandle && FieldName == other.FieldName;
        public override bool Equals(object obj) => obj is CellIndex c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(RowHandle, FieldName);
        public override string ToString() => RowHandle + ":" + FieldName;
    }

    public abstract class DataGridItemAppearanceBase : BindableObject, IAppearanceElement {
        IAppearanceOwner owner;
        public Color BackgroundColor { get; set; }
        public Color FontColor { get; set; }
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public Thickness Padding { get; set; } = new Thickness(12, 0);
        void IAppearanceElement.Attach(IAppearanceOwner owner) { this.owner = owner; }
        void IAppearanceElement.Detach() { owner = null; }
        protected override void OnPropertyChanged(string propertyName = null) {
            base.OnPropertyChanged(propertyName);
            owner?.OnAppearanceChanged(false);
        }
    }
    public class CellAppearance : DataGridItemAppearanceBase { }
    public class ColumnHeaderAppearance : DataGridItemAppearanceBase { }
    public class GroupRowAppearance : DataGridItemAppearanceBase { }
    public class TotalSummaryAppearance : DataGridItemAppearanceBase { }
    public class SwipeItemAppearance : DataGridItemAppearanceBase { }
    /// <summary>The grid's line and separator widths as drawn: its own settings, or none.</summary>
    public class DataGridViewActualAppearance : IPickerContainerActualAppearance {
        readonly DataGridView grid;
        internal DataGridViewActualAppearance(DataGridView grid) { this.grid = grid; }
        public double VerticalLineThickness => Math.Max(0, grid.VerticalLineThickness);
        public double FixedColumnSeparatorThickness => Math.Max(0, grid.FixedColumnSeparatorThickness);
    }
    /// <summary>Places columns in a grid of rows and columns instead of one line.</summary>
    public class AdvancedColumnLayout : BindableObject {
        public AdvancedColumnLayout() {
            RowDefinitions.ItemSizeChanged += (s, e) => LayoutChanged?.Invoke(this, EventArgs.Empty);
            ColumnDefinitions.ItemSizeChanged += (s, e) => LayoutChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler LayoutChanged;
        public RowDefinitionCollection RowDefinitions { get; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; } = new ColumnDefinitionCollection();
    }
}

namespace DevExpress.Maui.DataGrid.Internal {
    /// <summary>One column's auto filter row condition.</summary>
    class GridAutoFilter {
        public GridColumn Column { get; set; }
        public CriteriaOperator FilterExpression { get; set; }
    }
    /// <summary>The row being edited: its values by field, their errors, and which of them changed.</summary>
    public class EditRowViewModel : BindableObject {
        public EditRowViewModel(DataGridView grid) {
            Grid = grid;
            InternalValues.ValueChanged += (s, e) => ChangedValues.Add(e.Key);
        }
        public DataGridView Grid { get; }
        public CellIndex CellIndex { get; set; }
        public int RowHandle { get; set; }
        public object Item { get; set; }
        internal ObservableDictionary<string, object> InternalValues { get; } = new ObservableDictionary<string, object>();
        public ObservableDictionary<string, object> Values => InternalValues;
        public Dictionary<string, string> Errors { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> ColumnReadOnly { get; } = new Dictionary<string, bool>();
        internal HashSet<string> ChangedValues { get; } = new HashSet<string>();
        public void Raise() => OnPropertyChanged(nameof(Values));
    }
    /// <summary>Opens the detail forms: the template's content for the row's item, pushed as a page.</summary>
    class CrudHelper {
        readonly Func<int, object> getRowItem;
        readonly Func<object, DetailFormType, DetailFormViewModelBase> createViewModel;
        readonly Func<object, DetailFormViewModelBase, DetailFormType, bool> showing;
        readonly Func<DataTemplate> editTemplate, viewTemplate, newItemTemplate;
        readonly Func<INavigation> navigation;
        public CrudHelper(Func<object> itemsSource, Func<int, object> getRowItem, Func<object, DetailFormType, DetailFormViewModelBase> createViewModel,
            Func<DataGridDataProvider> data, Func<object, DetailFormViewModelBase, DetailFormType, bool> showing, Func<DataTemplate> editTemplate,
            Func<DataTemplate> viewTemplate, Func<DataTemplate> newItemTemplate, Func<INavigation> navigation, Func<BindableObject> owner, Func<int, ExpandoObject> unboundData) {
            this.getRowItem = getRowItem; this.createViewModel = createViewModel; this.showing = showing;
            this.editTemplate = editTemplate; this.viewTemplate = viewTemplate; this.newItemTemplate = newItemTemplate; this.navigation = navigation;
        }
        public void ShowDetailForm(int rowHandle, bool animated) => Show(getRowItem(rowHandle), viewTemplate(), DetailFormType.View, animated);
        public void ShowDetailEditForm(int rowHandle, bool animated) => Show(getRowItem(rowHandle), editTemplate() ?? viewTemplate(), DetailFormType.Edit, animated);
        public void ShowDetailEditForm(int rowHandle, bool animated, DetailFormOwner owner, DetailFormViewModelBase parentViewModel) => ShowDetailEditForm(rowHandle, animated);
        public void ShowDetailNewItemForm(bool animated) => Show(null, newItemTemplate() ?? editTemplate(), DetailFormType.New, animated);
        void Show(object item, DataTemplate template, DetailFormType type, bool animated) {
            if(template == null || navigation() == null) return;
            var viewModel = createViewModel(item, type);
            object content = template.CreateContent();
            if(!showing(content, viewModel, type)) return;
            var page = content as Page ?? new ContentPage { Content = content as View };
            page.BindingContext = (object)viewModel ?? item;
            navigation().PushAsync(page, animated);
        }
    }
}

namespace DevExpress.Maui.Core.Internal {
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue> {
        public class ObservableDictionaryEventHandlerArgs : EventArgs {
            public ObservableDictionaryEventHandlerArgs(TKey key) { Key = key; }
            public TKey Key { get; }
        }
        public event EventHandler<ObservableDictionaryEventHandlerArgs> ValueChanged;
        public new TValue this[TKey key] {
            get => base[key];
            set { base[key] = value; ValueChanged?.Invoke(this, new ObservableDictionaryEventHandlerArgs(key)); }
        }
    }
    /// <summary>Filtering form support for a data control: the form isn't drawn here, so only the filter itself is served.</summary>
    public class FilteringUIContext {
        readonly FilteringUIContextClient client;
        public FilteringUIContext(FilteringUIContextClient client, IFilteringUIFormOwner owner) { this.client = client; }
        public object DataControlContext { get; set; }
        /// <summary>The part of the control's filter that names this field alone.</summary>
        public CriteriaOperator GetFilter(string fieldName) =>
            CriteriaColumnAffinityResolver.SplitByColumnsWithOptionalLegacyFallback(client.GetFilter())
                .TryGetValue(new OperandProperty(fieldName), out var filter) ? filter : null;
        public void SetFilter() { }
        public void NotifyEndDataUpdate() { }
        public void NotifyItemsSourceChanged() { }
        public void NotifyListChanged(ListChangedEventArgs e) { }
        public void NotifyFilterChanged() { }
        public void NotifyDataColumnsPopulated() { }
    }
    public class FilteringUIContextClient {
        public FilteringUIContextClient(Func<CriteriaOperator> getFilter, Action<CriteriaOperator> setFilter, Func<string, FilteringColumn> createColumn, Action<Action> dispatch) {
            GetFilter = getFilter; SetFilter = setFilter; CreateColumn = createColumn;
        }
        public Func<CriteriaOperator> GetFilter { get; }
        public Action<CriteriaOperator> SetFilter { get; }
        public Func<string, FilteringColumn> CreateColumn { get; }
    }
    public enum CountsIncludeMode { WithoutCounts, WithCounts }
    public class FilterRestrictions {
        public static FilterRestrictions All() => new FilterRestrictions();
    }
    public class SummaryFilterInfo {
        public DataSummaryType SummaryType { get; set; }
        public CriteriaOperator Filter { get; set; }
        public bool IgnoreNulls { get; set; }
    }
    public class ValueAndCount {
        public object Value { get; set; }
        public int Count { get; set; }
    }
    /// <summary>A column's distinct values, with or without how often each occurs.</summary>
    public class UniqueValues {
        public static UniqueValues Empty { get; } = new UniqueValues(Array.Empty<object>(), null);
        UniqueValues(object[] values, int[] counts) { Values = values; Counts = counts; }
        public object[] Values { get; }
        public int[] Counts { get; }
        public static UniqueValues FromValues(object[] values) => new UniqueValues(values, null);
        public static UniqueValues FromValuesAndCounts(ValueAndCount[] values) => new UniqueValues(values.Select(x => x.Value).ToArray(), values.Select(x => x.Count).ToArray());
    }
    /// <summary>Values with counts (left) or values alone (right).</summary>
    public struct UniqueValuesResult {
        readonly ValueAndCount[] left;
        readonly object[] right;
        public UniqueValuesResult(ValueAndCount[] left) { this.left = left; right = null; }
        public UniqueValuesResult(object[] right) { left = null; this.right = right; }
        public object[] RightOrDefault() => right;
        public T Match<T>(Func<ValueAndCount[], T> onLeft, Func<object[], T> onRight) => left != null ? onLeft(left) : onRight(right ?? Array.Empty<object>());
    }
    public class FilteringColumn {
        public FilteringColumn(string fieldName, Type type, int index, DataFilterMode filterMode, bool allowFiltering, Func<bool> getRoundDateTime,
            Func<object, string> getDisplayText, Func<FilterRestrictions> getRestrictions, Func<object> getImages,
            Func<CriteriaOperator, bool, CountsIncludeMode, DevExpress.Data.Async.FilterValuesThrottleMode, System.Threading.Tasks.Task<UniqueValues>> getUniqueValues,
            Func<IFilterFieldSettingsOwner> getSettingsOwner, Func<SummaryFilterInfo[], object[]> getSummaries, Func<object> getFormat) {
            FieldName = fieldName; Type = type; GetDisplayText = getDisplayText; GetUniqueValues = getUniqueValues;
        }
        public string FieldName { get; }
        public Type Type { get; }
        public Func<object, string> GetDisplayText { get; }
        public Func<CriteriaOperator, bool, CountsIncludeMode, DevExpress.Data.Async.FilterValuesThrottleMode, System.Threading.Tasks.Task<UniqueValues>> GetUniqueValues { get; }
    }
}
