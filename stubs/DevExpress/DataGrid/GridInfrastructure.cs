// Stand-ins for the suite's core pieces that only the data grid uses: the contracts between the grid, its
// data controller and its native view (IDataGrid, IGridDataProvider, IGridView...), the bindable-property
// factory, the data enums, display-text formatting and the small helpers the grid's files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.DataGrid.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Core {
    public enum DataSortOrder { None, Ascending, Descending }
    public enum DataFilterCondition { Default, Equals, Contains, StartsWith, Like }
    public enum DataFilterMode { Value, DisplayText, Display }
    public enum DataGroupInterval { Default, Value, Date, DateMonth, DateYear, Alphabetical, DateRange }
    public enum VisibilityState { Default, Visible, Hidden }
    public enum PickerShowMode { Default, Popup, BottomSheet, Page }
    public enum DetailFormType { View, Edit, New }
    public enum DataChangeType { Added, Updated, Deleted }
    public class DetailFormViewModelBase : BindableObject { }
    /// <summary>The view model the filtering form shows; without the form it holds nothing else.</summary>
    public class FilteringUIFormViewModel {
        public object Form { get; set; }
    }
    public class ValidateItemEventArgs : EventArgs {
        public ValidateItemEventArgs(object item, int sourceIndex, object context, DataChangeType dataChangeType, Action onForceUpdate) {
            Item = item; SourceIndex = sourceIndex; Context = context; DataChangeType = dataChangeType; ForceUpdate = onForceUpdate;
        }
        public object Item { get; }
        public int SourceIndex { get; }
        public object Context { get; }
        public DataChangeType DataChangeType { get; }
        public Action ForceUpdate { get; }
        public bool IsValid { get; set; } = true;
        public Task<bool> IsValidAsync { get; set; }
    }
}

namespace DevExpress.Maui.Core {
    /// <summary>Formats values, totals and group summaries with a column's or a summary's display format.</summary>
    public class DisplayTextHelper {
        public static DisplayTextHelper Instance { get; } = new DisplayTextHelper();
        /// <summary>A format with "{0" is a composite format; any other is a format string for the value, e.g. "0" or "N2".</summary>
        public string GetDisplayText(string format, object value) {
            if(value == null) return string.Empty;
            if(string.IsNullOrEmpty(format)) return Convert.ToString(value, CultureInfo.CurrentCulture);
            if(format.Contains("{0")) return string.Format(CultureInfo.CurrentCulture, format, value);
            return value is IFormattable f ? f.ToString(format, CultureInfo.CurrentCulture) : value.ToString();
        }
        public string GetTotalSummaryString(string columnFormat, DataSummary summary, object value) {
            if(!string.IsNullOrEmpty(summary.DisplayFormat)) return GetDisplayText(summary.DisplayFormat, value);
            string text = summary.Type == DataSummaryType.Count ? GetDisplayText(null, value) : GetDisplayText(columnFormat, value);
            return string.Format(CultureInfo.CurrentCulture, GridLocalizer.GetString(GridStringId.TotalSummaryDisplayFormat), GridLocalizer.GetSummaryCaption(summary.Type), text);
        }
        public string GetGroupSummaryString(string columnFormat, string summaryFormat, string fieldName, DataSummaryType type, object value, string header) {
            if(!string.IsNullOrEmpty(summaryFormat)) return GetDisplayText(summaryFormat, value);
            string text = type == DataSummaryType.Count ? GetDisplayText(null, value) : GetDisplayText(columnFormat, value);
            return type == DataSummaryType.Count
                ? string.Format(CultureInfo.CurrentCulture, GridLocalizer.GetString(GridStringId.GroupSummaryCountDisplayFormat), text)
                : string.Format(CultureInfo.CurrentCulture, GridLocalizer.GetString(GridStringId.GroupSummaryDisplayFormat), GridLocalizer.GetSummaryCaption(type), header, text);
        }
    }
}

namespace DevExpress.Maui.Core.Internal {
    /// <summary>What the data controller asks of the grid that owns it.</summary>
    public interface IDataGrid {
        public interface IColumn {
            string FieldName { get; }
            DataGroupInterval GroupInterval { get; }
            UnboundDataType UnboundType { get; }
        }
        public interface ISummary {
            string FieldName { get; }
            DataSummaryType Type { get; }
            bool IgnoreNullValues { get; }
        }
        public interface IGroupSummary : ISummary { }
        public interface ITotalSummary : ISummary { }
        bool IsLoaded { get; }
        CriteriaOperator FilterCriteria { get; }
        IEnumerable<IGroupSummary> GroupSummaries { get; }
        IEnumerable<ITotalSummary> TotalSummaries { get; }
        IColumn GroupColumn { get; }
        IEnumerable<IColumn> Columns { get; }
        bool HasUserFilter { get; }
        ValidateItemEventArgs RaiseValidateAndSave(object item, int sourceIndex, object context, DataChangeType dataChangeType, Action onForceUpdate);
        void CloseEditor(bool applyChanges);
        void CloseEditorOnUpdateRows();
        IColumn GetColumnByFieldName(string fieldName);
        string GetDisplayText(object value, int rowHandle, string fieldName);
        bool IsLocked();
        void OnDataControllerSelectionChanged();
        void OnCurrentControllerRowHandleChanged(int rowHandle);
        void OnCurrentControllerRowItemChanged(object item);
        string[] GetOutlookLocalizedGroupIntervals();
        void RaiseCalculateCustomSummary(DevExpress.Data.CustomSummaryEventArgs e);
        void ShowDetailEditForm(int rowHandle, bool animated, DetailFormOwner detailFormOwner, DetailFormViewModelBase parentViewModel);
        bool? RaiseCustomColumnGroup(IColumn column, int sourceIndex1, int sourceIndex2, object value1, object value2);
        int? RaiseCustomColumnSort(IColumn column, int sourceIndex1, int sourceIndex2, object value1, object value2);
        bool RaiseCustomRowFilter(int listSourceRow, bool fit);
        object RaiseGetCustomUnboundColumnData(string fieldName, int sourceIndex, object value);
        void RaiseSetCustomUnboundColumnData(string fieldName, int sourceIndex, object value);
        void RaiseValidationError(string error);
        void OnDataColumnsChanged();
        void UpdateHeaders();
        void UpdateRow(int controllerRowHandle);
        void UpdateRows();
        void UpdateRowsOrScheduleRebuild();
        void UpdateTotalSummariesInNative();
        void UpdateTotalSummaryValues();
        void UpdateVisibleColumns(bool force);
        void OnListChanged(ListChangedEventArgs e);
    }
    public class DetailFormOwner { }
    public interface IAppearanceOwner {
        void OnAppearanceChanged(bool isThemeChanged);
    }
    public interface IAppearanceElement {
        void Attach(IAppearanceOwner owner);
        void Detach();
    }
    public interface IPickerContainerActualAppearance { }
    public interface IFilterFieldSettingsOwner { }
    public interface IFilteringUIFormOwner {
        PickerShowMode PickerShowMode { get; }
        FilteringUIContext FilteringContext { get; }
        DataTemplate FilteringUITemplate { get; }
        INavigation Navigation { get; }
        object BindingContext { get; }
        IPickerContainerActualAppearance ActualAppearance { get; }
        bool RaiseFilteringUIFormShowing(FilteringUIFormViewModel viewModel);
        BindableObject DataControl { get; }
    }
    public interface IFilteringUIContentContainerController {
        void Show();
    }
    /// <summary>Creates the container the filtering form opens in; no form is drawn here, so showing it does nothing.</summary>
    public static class DynamicServices {
        public static class ContainerService {
            public static IFilteringUIContentContainerController CreateController(IFilteringUIFormOwner owner) => new Controller();
            class Controller : IFilteringUIContentContainerController { public void Show() { } }
        }
    }

    /// <summary>Creates the grid's bindable properties from typed defaults and callbacks.</summary>
    public class BindingUtils {
        public static BindingUtils Instance { get; } = new BindingUtils();
        public BindableProperty CreateBindableProperty<TOwner, T>(string name, T defaultValue, BindingMode mode = BindingMode.OneWay,
            BindableProperty.ValidateValueDelegate validateValue = null, BindableProperty.BindingPropertyChangedDelegate propertyChanged = null,
            BindableProperty.CoerceValueDelegate coerceValue = null, BindableProperty.BindingPropertyChangingDelegate propertyChanging = null,
            BindableProperty.CreateDefaultValueDelegate defaultValueCreator = null) =>
            BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, mode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
        public BindablePropertyKey CreateBindablePropertyReadOnly<TOwner, T>(string name, T defaultValue, BindingMode mode = BindingMode.OneWay,
            BindableProperty.ValidateValueDelegate validateValue = null, BindableProperty.BindingPropertyChangedDelegate propertyChanged = null,
            BindableProperty.CoerceValueDelegate coerceValue = null) =>
            BindableProperty.CreateReadOnly(name, typeof(T), typeof(TOwner), defaultValue, mode, validateValue, propertyChanged, null, coerceValue);
    }
    public static class GridRegistrarExtensions {
        /// <summary>The grid's appearance properties: a default, a change callback, no validation or coercion.</summary>
        public static BindableProperty Create<TProperty>(this BPRegistrar<DataGridView> registrar, string name, TProperty defaultValue,
            Action<DataGridView, TProperty, TProperty> changed, BindableProperty.ValidateValueDelegate validateValue, BindableProperty.CoerceValueDelegate coerceValue, BindingMode mode) =>
            BindableProperty.Create(name, typeof(TProperty), typeof(DataGridView), defaultValue, mode, validateValue,
                (s, o, n) => changed((DataGridView)s, (TProperty)o, (TProperty)n), null, coerceValue);
    }
    /// <summary>A nesting lock: held while its count is above zero.</summary>
    public class Locker {
        int count;
        public bool IsLocked => count > 0;
        public void Lock() => count++;
        public void Unlock() { if(count > 0) count--; }
        public void DoIfNotLocked(Action action) { if(!IsLocked) action(); }
        public static implicit operator bool(Locker locker) => locker.IsLocked;
    }
    public static class DXColor {
        public static Color Default => null;
    }
    public static class ListHelper {
        public static bool AreEqual<T>(IReadOnlyList<T> a, IReadOnlyList<T> b) => a.Count == b.Count && a.SequenceEqual(b);
    }
    public static class CollectionExtensions {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action, bool copy = true) {
            foreach(var item in copy ? items.ToList() : items) action(item);
        }
    }
    public static class DiagnosticsHelper {
        public static void ThrowWarning(string message) => System.Diagnostics.Debug.WriteLine(message);
    }
    public static class InputHelper {
        public static void HideKeyboardOnAndroid() { }
        public static void FocusFirstFocusable(VisualElement element, bool showKeyboard) => element.Focus();
    }
    public static class DataTemplateExtensions {
        /// <summary>A selector's choice for the item, or the template itself.</summary>
        public static DataTemplate SelectTemplate(this DataTemplate template, object item, BindableObject container) =>
            template is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : template;
    }
    public static class ON {
        public static bool Android => OperatingSystem.IsAndroid();
    }
    public static class ViewHelper {
        /// <summary>Gives a view with no handler the measuring stand-in below, so it can be measured off screen.</summary>
        public static void ToHandler(VisualElement view) {
            if(view.Handler == null) view.Handler = new MeasureHandler();
        }
        /// <summary>
        /// Stand-in for the platform's measuring of views that are never shown: layouts and content
        /// views measure their children (giving them this handler too), text is estimated by MeasureTextHelper.
        /// </summary>
        class MeasureHandler : Microsoft.Maui.Handlers.ViewHandler<IView, object> {
            public MeasureHandler() : base(new PropertyMapper<IView, IViewHandler>()) { }
            protected override object CreatePlatformView() => new object();
            public override Size GetDesiredSize(double widthConstraint, double heightConstraint) {
                foreach(var child in (VirtualView as IVisualTreeElement)?.GetVisualChildren().OfType<VisualElement>() ?? Enumerable.Empty<VisualElement>())
                    ToHandler(child);
                switch(VirtualView) {
                    case Microsoft.Maui.ILayout layout: return layout.CrossPlatformMeasure(widthConstraint, heightConstraint);
                    case IContentView content: return content.CrossPlatformMeasure(widthConstraint, heightConstraint);
                    case Label label:
                        var font = Microsoft.Maui.Font.OfSize(label.FontFamily, label.FontSize);
                        return new Size(Math.Min(widthConstraint, MeasureTextHelper.MeasureText(label.Text ?? string.Empty, font, label) + label.Padding.HorizontalThickness), Math.Ceiling(font.Size * 1.2) + label.Padding.VerticalThickness);
                    default: return Size.Zero;
                }
            }
        }
    }
    /// <summary>Estimates a text's width from its font size: no platform renderer measures text here.</summary>
    public static class MeasureTextHelper {
        public static double MeasureText(string text, Microsoft.Maui.Font font, VisualElement context) => Math.Ceiling(text.Length * (font.Size > 0 ? font.Size : 14) * 0.55);
    }
    public static class ExceptionValidationMessageHelper {
        public static string GetMessage(Exception ex) => (ex.InnerException ?? ex).Message;
    }
}

namespace DevExpress.Maui.DataGrid {
    using DevExpress.Maui.Core;
    /// <summary>The grid's texts.</summary>
    public static class GridLocalizer {
        static readonly Dictionary<GridStringId, string> strings = new() {
            [GridStringId.GridOutlookIntervals] = "Older;Last Month;Earlier this Month;Three Weeks Ago;Two Weeks Ago;Last Week;;;;;;;;Yesterday;Today;Tomorrow;;;;;;;;Next Week;Two Weeks Away;Three Weeks Away;Later this Month;Next Month;Beyond Next Month;",
            [GridStringId.TotalSummaryDisplayFormat] = "{0}={1}",
            [GridStringId.GroupSummaryCountDisplayFormat] = "Count={0}",
            [GridStringId.GroupCaptionDisplayFormat] = "{0}: {1}",
            [GridStringId.GroupSummaryShortDisplayFormat] = "{0}",
            [GridStringId.GroupSummaryDisplayFormat] = "{0} of {1}={2}",
            [GridStringId.Caption_SummaryNone] = "", [GridStringId.Caption_SummarySum] = "Sum", [GridStringId.Caption_SummaryMin] = "Min",
            [GridStringId.Caption_SummaryMax] = "Max", [GridStringId.Caption_SummaryCount] = "Count", [GridStringId.Caption_SummaryAverage] = "Avg",
            [GridStringId.Caption_SummaryCustom] = "",
        };
        public static string GetString(GridStringId id) => strings.TryGetValue(id, out var s) ? s : id.ToString();
        internal static string GetSummaryCaption(DataSummaryType type) => GetString(GridStringId.Caption_SummaryNone + (int)type);
    }
    /// <summary>A cell's text as its column shows it.</summary>
    static class EditorDisplayTextHelper {
        public static string GetDisplayText(GridColumn column, object value) => DevExpress.Maui.Core.DisplayTextHelper.Instance.GetDisplayText(column.DisplayFormat, value);
    }
    /// <summary>Picks a column type for a field's type when the grid makes its columns itself.</summary>
    static class GridColumnAutoGenerator {
        public static GridColumn TryCreateColumnByValueType(Type type, string fieldName, string caption) {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            GridColumn column = t == typeof(bool) ? new CheckBoxColumn()
                : t == typeof(DateTime) || t == typeof(DateOnly) ? new DateColumn()
                : t == typeof(TimeSpan) || t == typeof(TimeOnly) ? new TimeColumn()
                : t.IsPrimitive || t == typeof(decimal) ? new NumberColumn()
                : typeof(ImageSource).IsAssignableFrom(t) || t == typeof(byte[]) ? new ImageColumn()
                : new TextColumn();
            column.FieldName = fieldName;
            if(caption != null) column.Caption = caption;
            column.IsAutoGenerated = true;
            return column;
        }
    }
    static class DataGridTestInitializer {
        public static bool AllowCascadeUpdateDefaultValue => true;
    }
    public class DataGridViewCommands {
        public DataGridViewCommands(DataGridView grid) { }
    }
    /// <summary>A row's item and handle.</summary>
    public class RowData {
        public object Item { get; set; }
        public int RowHandle { get; set; }
    }
}

namespace DevExpress.Maui.DataGrid.Internal {
    using DevExpress.Maui.Core;
    /// <summary>What the native grid view reads from the grid: rows by visible index.</summary>
    public interface IGridDataProvider {
        bool IsDataObjectSupportValidation();
        int VisibleRowCount { get; }
        Type GetColumnType(string fieldName);
        bool IsGroupRow(int visibleIndex);
        bool IsSelected(int visibleIndex);
        GroupRowData GetGroupRowData(int visibleIndex, GroupRowData cachedData);
        object GetCellValue(string fieldName, int visibleIndex);
        string GetCellDisplayText(string fieldName, int visibleIndex);
        string GetDisplayText(object value, string fieldName, int visibleIndex);
        string SetCellValue(string fieldName, int visibleIndex, object value);
        string GetCellErrorText(string fieldName, int visibleIndex);
        string[] GetTotalSummary(int columnVisibleIndex);
    }
    /// <summary>The native view the grid drives; a platform handler supplies it.</summary>
    public interface IGridView : IDisposable {
        bool IsDisposed();
        void Rebuild(DataGridView grid);
        void UpdateShouldRequestCustomCellAppearance(bool value);
        void UpdateAppearance(DataGridView grid);
        void UpdateColumnLayout(DataGridView grid);
        void UpdateGridStyle(DataGridView grid);
        void UpdateHeaders(DataGridView grid);
        void UpdateHeaderSettings(DataGridView grid);
        void UpdateRows();
        void UpdateRowSettings(DataGridView grid);
        void UpdateTotalSummaries();
        void UpdateTotalSummaryPanel(DataGridView grid);
        void UpdateShowFilterIcon(bool value);
        void UpdateShowFilterIcon(bool? value, int columnIndex);
        void UpdateShowFilterRow(bool value);
        void UpdateSwipeItemsAppearance(DataGridView grid);
        void SetReduceHeightToContent(bool value);
        void SetAutoBestFitColumns(bool value);
        void UpdateAllowCascadeUpdate(bool value);
        void UpdateAllowVirtualHorizontalScrolling(bool value);
        void UpdateFilterRowHeight(double value);
        void UpdateMaximumHeight(double value);
        void UpdateMaximumWidth(double value);
        void UpdateLoadMore(bool value);
        void UpdatePullToRefresh(bool value);
        void UpdateTemplateColumn(DataGridView grid);
        void ScrollToColumn(int index);
        void ScrollToRow(int index);
        void UpdateSelectedRows();
        void UpdateRow(int visibleIndex);
        void MoveRow(int fromIndex, int toIndex, Action completion);
        bool OpenInplaceEditor(EditRowViewModel viewModel, int rowVisibleIndex, int columnIndex);
        bool CloseInplaceEditor(bool applyChanges);
        void EndRefreshing();
    }
    /// <summary>A group row's caption, value and summaries as the native view draws them.</summary>
    public class GroupRowData {
        public GroupRowData(DataGridView grid) { Grid = grid; }
        public DataGridView Grid { get; }
        public int RowHandle { get; private set; }
        public string Caption { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; private set; }
        public string SummaryText { get; private set; }
        public bool IsCollapsed { get; private set; }
        public string Text { get; private set; }
        public IReadOnlyList<DataSummary> Summaries { get; private set; }
        public DataGroupInterval GroupInterval { get; private set; }
        internal void Set(int rowHandle, string caption, object value, string displayText, string format, string summaryText, bool isCollapsed, IReadOnlyList<DataSummary> summaries, DataGroupInterval groupInterval) {
            RowHandle = rowHandle; Caption = caption; Value = value; DisplayText = displayText; SummaryText = summaryText;
            IsCollapsed = isCollapsed; Summaries = summaries; GroupInterval = groupInterval;
            Text = string.Format(CultureInfo.CurrentCulture, format, caption, displayText);
        }
    }
    public class TotalSummaryData {
        public GridColumn Column { get; set; }
        public string Summary { get; set; }
    }
    public class SwipeItemData {
        public SwipeItemData(GridSwipeItem swipeItem, object item) { SwipeItem = swipeItem; Item = item; }
        public GridSwipeItem SwipeItem { get; }
        public object Item { get; }
    }
}
