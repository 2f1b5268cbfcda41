/*
 * Defines, in a static constructor, the data grid control's bindable properties: their names,
 * default values, default binding modes and the instance callbacks that run when a value changes.
 * Most are created through BindingUtils.Instance. Read-only ones come back as keys, and their
 * BindableProperty is then published separately. Five appearance properties use a BPRegistrar
 * created partway through. Change callbacks cast the bindable object back to DataGridView and
 * forward to instance methods, so behaviour lives in instance code while this constructor only
 * wires it. The constructor also registers DataGridViewHandler for the control type.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Internal;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Editors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace DevExpress.Maui.DataGrid {
    public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {

        #region static

        /// <summary>
        /// The runtime runs this once, before the first DataGridView is created or any static
        /// member is read, so the property fields set here exist before any XAML or code can bind
        /// to them. Statements run top to bottom, and later ones depend on earlier ones: each
        /// read-only key must be created before its BindableProperty is read, and registrar must
        /// exist before the appearance properties that use it.
        /// </summary>
        static DataGridView() {
            // In every CreateBindableProperty call here, the argument after the binding mode is
            // null. The next argument is the change callback, and the one after that is a
            // two-argument value delegate. The five export appearance properties default to null
            // and have no change callback, so a new value is only stored.
            ExportColumnHeaderAppearanceProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ExportBrickAppearance>(nameof(ExportColumnHeaderAppearance), (ExportBrickAppearance)null, BindingMode.OneWay, null, null, null, null, null);
            ExportTotalSummaryAppearanceProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ExportBrickAppearance>(nameof(ExportTotalSummaryAppearance), (ExportBrickAppearance)null, BindingMode.OneWay, null, null, null, null, null);
            ExportGroupRowAppearanceProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ExportBrickAppearance>(nameof(ExportGroupRowAppearance), (ExportBrickAppearance)null, BindingMode.OneWay, null, null, null, null, null);
            ExportCellAppearanceProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ExportBrickAppearance>(nameof(ExportCellAppearance), (ExportBrickAppearance)null, BindingMode.OneWay, null, null, null, null, null);
            ExportGroupSummaryAppearanceProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ExportBrickAppearance>(nameof(ExportGroupSummaryAppearance), (ExportBrickAppearance)null, BindingMode.OneWay, null, null, null, null, null);
            // Group and total summaries default to true for export, and, like the other export
            // settings, changing them calls no handler from this registration.
            ExportGroupSummaryProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(ExportGroupSummary), true, BindingMode.OneWay, null, null, null, null, null);
            ExportTotalSummaryProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(ExportTotalSummary), true, BindingMode.OneWay, null, null, null, null, null);
            // The default export header mode is OnlyFirstPage, with no change callback.
            ExportColumnHeaderModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ExportColumnHeaderMode>(nameof(ExportColumnHeaderMode), ExportColumnHeaderMode.OnlyFirstPage, BindingMode.OneWay, null, null, null, null, null);
            // Every new ItemsSource triggers OnItemsSourceChanged(true). The old and new values
            // are dropped, so the handler gets no values from this callback, and the same true
            // flag is passed on each change.
            ItemsSourceProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, object>(nameof(ItemsSource), (object)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnItemsSourceChanged(true), null, null, null);
            // Live data shaping is off by default, and toggling it calls
            // OnAllowLiveDataShapingChanged without arguments.
            AllowLiveDataShapingProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowLiveDataShaping), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnAllowLiveDataShapingChanged(), null, null, null);
            // AutoGenerateColumnsMode defaults to Auto, and changing it calls no handler from this
            // registration.
            AutoGenerateColumnsModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, AutoGenerateColumnsMode>(nameof(AutoGenerateColumnsMode), AutoGenerateColumnsMode.Auto, BindingMode.OneWay, null, null, null, null, null);
            AllowSortProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowSort), true, BindingMode.OneWay, null, null, null, null, null);
            // Sorting defaults to Single. OnSortModeChanged receives both the previous and the new
            // GridSortMode, cast back from object, so it can compare them.
            SortModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, GridSortMode>(nameof(SortMode), GridSortMode.Single, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnSortModeChanged((GridSortMode)oldValue, (GridSortMode)newValue), null, null, null);
            AllowGroupCollapseProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowGroupCollapse), true, BindingMode.OneWay, null, null, null, null, null);
            // IsReadOnly starts false, and both the old and new bools reach OnIsReadOnlyChanged.
            IsReadOnlyProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(IsReadOnly), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnIsReadOnlyChanged((bool)oldValue, (bool)newValue), null, null, null);
            // EditorShowMode defaults to Never and has no callback.
            EditorShowModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, EditorShowMode>(nameof(EditorShowMode), EditorShowMode.Never, BindingMode.OneWay, null, null, null, null, null);
            // AutoExpandAllGroups defaults to true, and OnAutoExpandAllGroupsChanged receives the
            // old and new values.
            AutoExpandAllGroupsProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AutoExpandAllGroups), true, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnAutoExpandAllGroupsChanged((bool)oldValue, (bool)newValue), null, null, null);
            // AdvancedColumnLayout defaults to null, and only the previous layout is passed to
            // OnAdvancedColumnLayoutChanged. The new one is not in its arguments.
            AdvancedColumnLayoutProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, AdvancedColumnLayout>(nameof(AdvancedColumnLayout), (AdvancedColumnLayout)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnAdvancedColumnLayoutChanged((AdvancedColumnLayout)oldValue), null, null, null);
            // Automatic best fit is off by default, and toggling it calls
            // OnAutoBestFitColumnsChanged. BestFitItemsCount and BestFitMode below have no
            // callbacks, so changing them alone starts nothing from this registration.
            AutoBestFitColumnsProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AutoBestFitColumns), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnAutoBestFitColumnsChanged(), null, null, null);
            // The default of 20 is stored as is. There is no validation or value delegate here, so
            // zero or negative counts are accepted at this level.
            BestFitItemsCountProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, int>(nameof(BestFitItemsCount), 20, BindingMode.OneWay, null, null, null, null, null);
            BestFitModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, BestFitMode>(nameof(BestFitMode), BestFitMode.All, BindingMode.OneWay, null, null, null, null, null);
            // These Allow flags (grouping, deleting rows, resizing columns, initially selected
            // row) all default to true and have no callbacks, so their values are only stored.
            AllowGroupProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowGroup), true, BindingMode.OneWay, null, null, null, null, null);
            AllowDeleteRowsProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowDeleteRows), true, BindingMode.OneWay, null, null, null, null, null);
            AllowResizeColumnsProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowResizeColumns), true, BindingMode.OneWay, null, null, null, null, null);
            AllowInitiallySelectedRowProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowInitiallySelectedRow), true, BindingMode.OneWay, null, null, null, null, null);
            // SelectionMode defaults to Single, and OnSelectionModeChanged gets the old and new
            // modes. The value delegates of SelectedRowHandle and SelectedItem read this property
            // at the moment a handle or item is set.
            SelectionModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, SelectionMode>(nameof(SelectionMode), SelectionMode.Single, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnSelectionModeChanged((SelectionMode)oldValue, (SelectionMode)newValue), null, null, null);
            // SelectedRowHandle is two-way, so a bound source both sets and receives the
            // selection. Its value delegate returns InvalidRowHandle when SelectionMode is None
            // and passes any other value through. For example, with mode None, setting 5 yields
            // InvalidRowHandle, while with Single, 5 stays 5. The default is also
            // InvalidRowHandle.
            SelectedRowHandleProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, int>(nameof(SelectedRowHandle), InvalidRowHandle, BindingMode.TwoWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnSelectedRowHandleChanged((int)oldValue, (int)newValue), (x, value) => ((DataGridView)x).SelectionMode == SelectionMode.None ? InvalidRowHandle : value, null, null);
            // SelectedItem follows the same rule with null in place of InvalidRowHandle: while
            // SelectionMode is None, its value delegate maps any item to null. It is also two-way,
            // and OnSelectedItemChanged gets old and new items.
            SelectedItemProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, object>(nameof(SelectedItem), (object)null, BindingMode.TwoWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnSelectedItemChanged(oldValue, newValue), (x, value) => ((DataGridView)x).SelectionMode == SelectionMode.None ? null : value, null, null);
            // SelectedItems is two-way but has no value delegate, so, unlike the two properties
            // above, SelectionMode None does not null it here. OnSelectedItemsChanged gets both
            // the old and the new list, and either may be null because null is the default.
            SelectedItemsProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, IList>(nameof(SelectedItems), (IList)null, BindingMode.TwoWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnSelectedItemsChanged((IList)oldValue, (IList)newValue), null, null, null);
            // The default comes from DataGridTestInitializer.AllowCascadeUpdateDefaultValue as
            // evaluated once when this constructor runs. Changing that value later does not alter
            // the registered default for grids created afterward.
            AllowCascadeUpdateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowCascadeUpdate), DataGridTestInitializer.AllowCascadeUpdateDefaultValue, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnAllowCascadeUpdateChanged(), null, null, null);
            // AllowCascadeTreeCreation is off by default and has no callback.
            AllowCascadeTreeCreationProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowCascadeTreeCreation), false, BindingMode.OneWay, null, null, null, null, null);
            // Virtual horizontal scrolling is off by default, and toggling it calls
            // OnAllowVirtualHorizontalScrollingChanged.
            AllowVirtualHorizontalScrollingProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowVirtualHorizontalScrolling), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnAllowVirtualHorizontalScrollingChanged(), null, null, null);
            // Both scroll-bar flags default to true and share the argument-less
            // OnScrollBarVisibilityChanged, so the handler gets no hint of which bar changed.
            IsVerticalScrollBarVisibleProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(IsVerticalScrollBarVisible), true, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnScrollBarVisibilityChanged(), null, null, null);
            IsHorizontalScrollBarVisibleProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(IsHorizontalScrollBarVisible), true, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnScrollBarVisibilityChanged(), null, null, null);
            // ReduceHeightToContent is off by default, and changes call
            // OnReduceHeightToContentChanged.
            ReduceHeightToContentProperty =
               BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(ReduceHeightToContent), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnReduceHeightToContentChanged(), null, null, null);
            // RowHeight and GroupRowHeight share OnRowHeightChanged and pass only the old and new
            // doubles, so the handler cannot tell from its arguments which of the two changed.
            // Both default to -1.0, so the first assignment reaches the handler with oldValue
            // -1.0.
            RowHeightProperty =
               BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(RowHeight), -1.0, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnRowHeightChanged((double)oldValue, (double)newValue), null, null, null);
            GroupRowHeightProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(GroupRowHeight), -1.0, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnRowHeightChanged((double)oldValue, (double)newValue), null, null, null);
            // FullSwipeMode defaults to Both and has no callback.
            FullSwipeModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, FullSwipeMode>(nameof(FullSwipeMode), FullSwipeMode.Both, BindingMode.OneWay, null, null, null, null, null);
            // Header height (default -1.0) and header visibility (default true) both call the
            // argument-less UpdateColumnHeaderSettings, so either change runs the same update.
            ColumnHeaderHeightProperty =
               BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(ColumnHeaderHeight), -1.0, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).UpdateColumnHeaderSettings(), null, null, null);
            IsColumnHeaderVisibleProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(IsColumnHeaderVisible), true, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).UpdateColumnHeaderSettings(), null, null, null);
            // ShowGroupedColumns defaults to false, and changes call OnShowGroupedColumnsChanged.
            ShowGroupedColumnsProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(ShowGroupedColumns), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnShowGroupedColumnsChanged(), null, null, null);
            // Pull-to-refresh and load-more are off by default, and each flag has its own change
            // handler.
            IsPullToRefreshEnabledProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(IsPullToRefreshEnabled), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnIsPullToRefreshEnabledChanged(), null, null, null);
            IsLoadMoreEnabledProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(IsLoadMoreEnabled), false, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnIsLoadMoreEnabledChanged(), null, null, null);
            // IsRefreshing is two-way, so values the grid writes reach the bound source and values
            // the source writes reach the grid. Each change calls OnIsRefreshingChanged.
            IsRefreshingProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(IsRefreshing), false, BindingMode.TwoWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnIsRefreshingChanged(), null, null, null);
            // Both command callbacks convert old and new values with "as ICommand", which yields
            // null instead of throwing when a value is not an ICommand.
            PullToRefreshCommandProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ICommand>(nameof(PullToRefreshCommand), (ICommand)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnPullToRefreshCommandChanged(oldValue as ICommand, newValue as ICommand), null, null, null);
            LoadMoreCommandProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ICommand>(nameof(LoadMoreCommand), (ICommand)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnLoadMoreCommandChanged(oldValue as ICommand, newValue as ICommand), null, null, null);
            // The four row gesture commands default to null and have no change callbacks.
            RowTapCommandProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ICommand>(nameof(RowTapCommand), (ICommand)null, BindingMode.OneWay, null, null, null, null, null);
            RowTapConfirmedCommandProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ICommand>(nameof(RowTapConfirmedCommand), (ICommand)null, BindingMode.OneWay, null, null, null, null, null);
            RowDoubleTapCommandProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ICommand>(nameof(RowDoubleTapCommand), (ICommand)null, BindingMode.OneWay, null, null, null, null, null);
            RowLongPressCommandProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, ICommand>(nameof(RowLongPressCommand), (ICommand)null, BindingMode.OneWay, null, null, null, null, null);
            // EnableImmediatePosting is off by default and has no callback.
            EnableImmediatePostingProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(EnableImmediatePosting), false, BindingMode.OneWay, null, null, null, null, null);
            // The editing state is read-only from outside: CreateBindablePropertyReadOnly returns
            // a key, and setting the value goes through IsEditingPropertyKey. IsEditingProperty,
            // taken from the key on the next line, is what bindings and readers use. The same
            // key-then-property pair repeats for EditColumn, EditRowHandle, EditItem, Editor,
            // ActualFilterString and the four view-state properties at the end.
            IsEditingPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, bool>(nameof(IsEditing), false, BindingMode.OneWay, null, null, null);
            // This read must follow the key's creation, because before that the key field is still
            // null.
            IsEditingProperty = IsEditingPropertyKey.BindableProperty;
            EditColumnPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, GridColumn>(nameof(EditColumn), (GridColumn)null, BindingMode.OneWay, null, null, null);
            EditColumnProperty = EditColumnPropertyKey.BindableProperty;
            // EditRowHandle starts at InvalidRowHandle, the same default as SelectedRowHandle, so
            // the two handles compare equal before any selection or edit.
            EditRowHandlePropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, int>(nameof(EditRowHandle), InvalidRowHandle, BindingMode.OneWay, null, null, null);
            EditRowHandleProperty = EditRowHandlePropertyKey.BindableProperty;
            EditItemPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, object>(nameof(EditItem), (object)null, BindingMode.OneWay, null, null, null);
            EditItemProperty = EditItemPropertyKey.BindableProperty;
            EditorPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, VisualElement>(nameof(Editor), (VisualElement)null, BindingMode.OneWay, null, null, null);
            EditorProperty = EditorPropertyKey.BindableProperty;
            // GroupRowTemplate, ColumnHeaderContentTemplate, TotalSummaryTemplate and
            // GroupCaptionTemplate each call their own argument-less handler on change.
            // SwipeItemTemplate below has none.
            GroupRowTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(GroupRowTemplate), (DataTemplate)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnGroupRowTemplateChanged(), null, null, null);
            ColumnHeaderContentTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(ColumnHeaderContentTemplate), (DataTemplate)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnColumnHeaderContentTemplateChanged(), null, null, null);
            TotalSummaryTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(TotalSummaryTemplate), (DataTemplate)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnTotalSummaryTemplateChanged(), null, null, null);
            GroupCaptionTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(GroupCaptionTemplate), (DataTemplate)null, BindingMode.OneWay, null, (x, oldValue, newValue) => ((DataGridView)x).OnGroupCaptionTemplateChanged(), null, null, null);
            SwipeItemTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(SwipeItemTemplate), (DataTemplate)null, BindingMode.OneWay, null, null, null, null, null);
            // Row drag and drop, including for sorted rows, is off by default. Neither flag nor
            // the two preview templates has a callback.
            AllowDragDropRowsProperty =
               BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowDragDropRows), false, BindingMode.OneWay, null, null, null, null, null);
            AllowDragDropSortedRowsProperty =
               BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(AllowDragDropSortedRows), false, BindingMode.OneWay, null, null, null, null, null);
            RowDragPreviewTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(RowDragPreviewTemplate), (DataTemplate)null, BindingMode.OneWay, null, null, null, null, null);
            RowDropPreviewTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(RowDropPreviewTemplate), (DataTemplate)null, BindingMode.OneWay, null, null, null, null, null);
            // FilterString is two-way and passes both the old and new strings to
            // OnFilterStringChanged. FilterExpression is also two-way, but its handler receives no
            // values.
            FilterStringProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, string>(nameof(FilterString), string.Empty, BindingMode.TwoWay, null, (x, ov, nv) => ((DataGridView)x).OnFilterStringChanged((string)ov, (string)nv), null, null, null);
            FilterExpressionProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, CriteriaOperator>(nameof(FilterExpression), (CriteriaOperator)null, BindingMode.TwoWay, null, (x, ov, nv) => ((DataGridView)x).OnFilterExpressionChanged(), null, null, null);
            // FilteringUIShowMode defaults to default(PickerShowMode), the enum's zero value, and,
            // like FilteringUITemplate, has no callback.
            FilteringUIShowModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, PickerShowMode>(nameof(FilteringUIShowMode), default(PickerShowMode), BindingMode.OneWay, null, null, null, null, null);
            FilteringUITemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(FilteringUITemplate), (DataTemplate)null, BindingMode.OneWay, null, null, null, null, null);
            // AutoFilterRowHeight passes old and new doubles to its own handler. ShowAutoFilterRow
            // defaults to false and ShowFilterIcon to true, each with an argument-less handler.
            AutoFilterRowHeightProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(AutoFilterRowHeight), -1.0, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAutoFilterRowHeightChanged((double)ov, (double)nv), null, null, null);
            ShowAutoFilterRowProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(ShowAutoFilterRow), false, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnShowAutoFilterRowChanged(), null, null, null);
            ShowFilterIconProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, bool>(nameof(ShowFilterIcon), true, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnShowFilterIconChanged(), null, null, null);
            // ActualFilterString is read-only, so bindings can observe it while writes go through
            // ActualFilterStringPropertyKey.
            ActualFilterStringPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, string>(nameof(ActualFilterString), string.Empty, BindingMode.OneWay, null, null, null);
            ActualFilterStringProperty = ActualFilterStringPropertyKey.BindableProperty;
            // FilterIconColor, FixedColumnSeparatorThickness, BorderThickness, BorderColor,
            // VerticalLineThickness, IndicatorColor and RowDragPreviewShadowColor all route to the
            // same argument-less OnAppearancePropertyChanged. Colors default to DXColor.Default,
            // and BorderThickness starts at new Thickness(0).
            FilterIconColorProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, Color>(nameof(FilterIconColor), DXColor.Default, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAppearancePropertyChanged(), null, null, null);
            FixedColumnSeparatorThicknessProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(FixedColumnSeparatorThickness), -1.0, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAppearancePropertyChanged(), null, null, null);
            BorderThicknessProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, Thickness>(nameof(BorderThickness), new Thickness(0), BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAppearancePropertyChanged(), null, null, null);
            BorderColorProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, Color>(nameof(BorderColor), DXColor.Default, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAppearancePropertyChanged(), null, null, null);
            VerticalLineThicknessProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(VerticalLineThickness), -1d, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAppearancePropertyChanged(), null, null, null);
            IndicatorColorProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, Color>(nameof(IndicatorColor), DXColor.Default, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAppearancePropertyChanged(), null, null, null);
            RowDragPreviewShadowColorProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, Color>(nameof(RowDragPreviewShadowColor), DXColor.Default, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).OnAppearancePropertyChanged(), null, null, null);
            // Summary height (default -1.0) and summary visibility (default(VisibilityState), the
            // enum's zero value) both call UpdateTotalSummaryPanel.
            TotalSummaryHeightProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(TotalSummaryHeight), -1.0, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).UpdateTotalSummaryPanel(), null, null, null);
            TotalSummaryVisibilityProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, VisibilityState>(nameof(TotalSummaryVisibility), default(VisibilityState), BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).UpdateTotalSummaryPanel(), null, null, null);
            // Because the call is null-conditional, a template change made while GridView is null
            // only stores the value. Once GridView is set, each change calls UpdateRows.
            GroupSummaryTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(GroupSummaryTemplate), (DataTemplate)null, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).GridView?.UpdateRows(), null, null, null);
            // The three detail form templates default to null and have no callbacks.
            DetailFormTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(DetailFormTemplate), (DataTemplate)null, BindingMode.OneWay, null, null, null, null, null);
            DetailEditFormTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(DetailEditFormTemplate), (DataTemplate)null, BindingMode.OneWay, null, null, null, null, null);
            DetailNewItemFormTemplateProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, DataTemplate>(nameof(DetailNewItemFormTemplate), (DataTemplate)null, BindingMode.OneWay, null, null, null, null, null);
            // RestoreCollectionsMode defaults to Reset and has no callback.
            RestoreCollectionsModeProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, RestoreCollectionsMode>(nameof(RestoreCollectionsMode), RestoreCollectionsMode.Reset, BindingMode.OneWay, null, null, null, null, null);
            // VisibleRowCount defaults to OneWayToSource, so a binding with no explicit mode
            // pushes the grid's count into the source instead of reading from it. The extent and
            // top-row properties below use OneWay instead.
            VisibleRowCountPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, int>(nameof(VisibleRowCount), 0, BindingMode.OneWayToSource, null, null, null);
            VisibleRowCountProperty = VisibleRowCountPropertyKey.BindableProperty;
            ExtentWidthPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, double>(nameof(ExtentWidth), 0d, BindingMode.OneWay, null, null, null);
            ExtentWidthProperty = ExtentWidthPropertyKey.BindableProperty;
            ExtentHeightPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, double>(nameof(ExtentHeight), 0d, BindingMode.OneWay, null, null, null);
            ExtentHeightProperty = ExtentHeightPropertyKey.BindableProperty;
            TopRowVisibleIndexPropertyKey =
                BindingUtils.Instance.CreateBindablePropertyReadOnly<DataGridView, int>(nameof(TopRowVisibleIndex), 0, BindingMode.OneWay, null, null, null);
            TopRowVisibleIndexProperty = TopRowVisibleIndexPropertyKey.BindableProperty;

            // The registrar is created after the BindingUtils registrations and before its first
            // use on the appearance lines. Moving those lines above this one would call Create on
            // a field that is still null.
            registrar = new BPRegistrar<DataGridView>();

            // FixedColumnSeparatorWidth has no behaviour of its own: its callback copies each new
            // value into FixedColumnSeparatorThickness, whose callback calls
            // OnAppearancePropertyChanged. The copy runs one way only. For example, setting Width
            // to 2 makes Thickness 2, but setting Thickness to 3 afterward leaves Width at 2.
            FixedColumnSeparatorWidthProperty =
                BindingUtils.Instance.CreateBindableProperty<DataGridView, double>(nameof(FixedColumnSeparatorWidth), -1.0, BindingMode.OneWay, null, (x, ov, nv) => ((DataGridView)x).FixedColumnSeparatorThickness = (double)nv, null, null, null);

            // Registers DataGridViewHandler for DataGridView. Placed in the static constructor, it
            // runs once, before any grid instance is built.
            DevExpressHandlers.TryAddHandler<DataGridView, DataGridViewHandler>();

            // These five appearance properties go through the registrar, whose callbacks already
            // receive a typed DataGridView, so no cast is needed. All five share
            // OnItemAppearanceChanged, which gets the old and new appearance objects; both default
            // to null, so either argument may be null.
            SwipeItemAppearanceProperty  = registrar.Create<SwipeItemAppearance>( nameof(SwipeItemAppearance), null,         (x, ov, nv) => x.OnItemAppearanceChanged(ov, nv), null, null, BindingMode.OneWay);
            ColumnHeaderAppearanceProperty = registrar.Create<ColumnHeaderAppearance>( nameof(ColumnHeaderAppearance), null,     (x, ov, nv) => x.OnItemAppearanceChanged(ov, nv), null, null, BindingMode.OneWay);
            CellAppearanceProperty = registrar.Create<CellAppearance>( nameof(CellAppearance), null,                     (x, ov, nv) => x.OnItemAppearanceChanged(ov, nv), null, null, BindingMode.OneWay);
            GroupRowAppearanceProperty = registrar.Create<GroupRowAppearance>( nameof(GroupRowAppearance), null,             (x, ov, nv) => x.OnItemAppearanceChanged(ov, nv), null, null, BindingMode.OneWay);
            TotalSummaryAppearanceProperty = registrar.Create<TotalSummaryAppearance>( nameof(TotalSummaryAppearance), null,     (x, ov, nv) => x.OnItemAppearanceChanged(ov, nv), null, null, BindingMode.OneWay);
        }

        #endregion
    }
}
