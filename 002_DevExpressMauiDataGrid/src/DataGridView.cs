using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DevExpress.Licensing;
using DevExpress.Maui.Core;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Controls.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Core.Themes;
using System.Windows.Input;
using DevExpress.Maui.Internal;
using DevExpress.Utils.Filtering;
using DevExpress.Data.Filtering.Helpers;
using System.Runtime.CompilerServices;
namespace DevExpress.Maui.DataGrid {
    [DXLicenseMAUI]
    [ContentProperty("Columns")]
    public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
        #region export
        /// <summary>
        /// Each export event is raised from the matching Get...PrintData method once per exported
        /// element of its kind. When no handler is subscribed, the default text and layered
        /// appearance are exported unchanged.
        /// </summary>
        public event EventHandler<CustomCellExportEventArgs> CustomCellExport;
        public event EventHandler<CustomHeaderExportEventArgs> CustomColumnHeaderExport;
        public event EventHandler<CustomGroupRowExportEventArgs> CustomGroupRowExport;
        public event EventHandler<CustomTotalSummaryExportEventArgs> CustomTotalSummaryExport;
        public event EventHandler<CustomGroupSummaryExportEventArgs> CustomGroupSummaryExport;
        public static readonly BindableProperty ExportColumnHeaderAppearanceProperty =
            BindableProperty.Create("ExportColumnHeaderAppearance", typeof(ExportBrickAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty ExportTotalSummaryAppearanceProperty =
            BindableProperty.Create("ExportTotalSummaryAppearance", typeof(ExportBrickAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty ExportGroupRowAppearanceProperty =
            BindableProperty.Create("ExportGroupRowAppearance", typeof(ExportBrickAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty ExportCellAppearanceProperty =
            BindableProperty.Create("ExportCellAppearance", typeof(ExportBrickAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty ExportGroupSummaryAppearanceProperty =
            BindableProperty.Create("ExportGroupSummaryAppearance", typeof(ExportBrickAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty ExportGroupSummaryProperty =
            BindableProperty.Create("ExportGroupSummary", typeof(bool), typeof(DataGridView), false);
        public static readonly BindableProperty ExportTotalSummaryProperty =
            BindableProperty.Create("ExportTotalSummary", typeof(bool), typeof(DataGridView), false);
        public static readonly BindableProperty ExportColumnHeaderModeProperty =
           BindableProperty.Create("ExportColumnHeaderMode", typeof(ExportColumnHeaderMode), typeof(DataGridView), ExportColumnHeaderMode.Top);

        public ExportBrickAppearance ExportColumnHeaderAppearance {
            get { return (ExportBrickAppearance)GetValue(ExportColumnHeaderAppearanceProperty); }
            set { SetValue(ExportColumnHeaderAppearanceProperty, value); }
        }
        public ExportBrickAppearance ExportGroupRowAppearance {
            get { return (ExportBrickAppearance)GetValue(ExportGroupRowAppearanceProperty); }
            set { SetValue(ExportGroupRowAppearanceProperty, value); }
        }
        public ExportBrickAppearance ExportTotalSummaryAppearance {
            get { return (ExportBrickAppearance)GetValue(ExportTotalSummaryAppearanceProperty); }
            set { SetValue(ExportTotalSummaryAppearanceProperty, value); }
        }
        public ExportBrickAppearance ExportCellAppearance {
            get { return (ExportBrickAppearance)GetValue(ExportCellAppearanceProperty); }
            set { SetValue(ExportCellAppearanceProperty, value); }
        }

        public ExportBrickAppearance ExportGroupSummaryAppearance {
            get { return (ExportBrickAppearance)GetValue(ExportGroupSummaryAppearanceProperty); }
            set { SetValue(ExportGroupSummaryAppearanceProperty, value); }
        }
        public bool ExportGroupSummary {
            get { return (bool)GetValue(ExportGroupSummaryProperty); }
            set { SetValue(ExportGroupSummaryProperty, value); }
        }
        public bool ExportTotalSummary {
            get { return (bool)GetValue(ExportTotalSummaryProperty); }
            set { SetValue(ExportTotalSummaryProperty, value); }
        }
        public ExportColumnHeaderMode ExportColumnHeaderMode {
            get { return (ExportColumnHeaderMode)GetValue(ExportColumnHeaderModeProperty); }
            set { SetValue(ExportColumnHeaderModeProperty, value); }
        }

        /// <summary>
        /// Each export args object is created on first use and then reused. Every call overwrites
        /// the same instance through Set before raising the event, so a handler that keeps a
        /// reference to the args sees the values of a later cell; anything needed after the call
        /// must be copied out.
        /// </summary>
        CustomCellExportEventArgs customCellExportEventArgs;
        CustomCellExportEventArgs CustomCellExportEventArgs {
            get { return customCellExportEventArgs ?? (customCellExportEventArgs = new CustomCellExportEventArgs()); }
        }
        CustomHeaderExportEventArgs customHeaderExportEventArgs;
        CustomHeaderExportEventArgs CustomHeaderExportEventArgs {
            get { return customHeaderExportEventArgs ?? (customHeaderExportEventArgs = new CustomHeaderExportEventArgs()); }
        }
        CustomGroupRowExportEventArgs customGroupRowExportEventArgs;
        CustomGroupRowExportEventArgs CustomGroupRowExportEventArgs {
            get { return customGroupRowExportEventArgs ?? (customGroupRowExportEventArgs = new CustomGroupRowExportEventArgs()); }
        }
        CustomTotalSummaryExportEventArgs customTotalSummaryExportEventArgs;
        CustomTotalSummaryExportEventArgs CustomTotalSummaryExportEventArgs {
            get { return customTotalSummaryExportEventArgs ?? (customTotalSummaryExportEventArgs = new CustomTotalSummaryExportEventArgs()); }
        }
        CustomGroupSummaryExportEventArgs customGroupSummaryExportEventArgs;
        CustomGroupSummaryExportEventArgs CustomGroupSummaryExportEventArgs {
            get { return customGroupSummaryExportEventArgs ?? (customGroupSummaryExportEventArgs = new CustomGroupSummaryExportEventArgs()); }
        }

        /// <summary>
        /// Handler is null until the view has a platform handler, so print data built before
        /// attachment, or after the handler is removed, carries a null context.
        /// </summary>
        IMauiContext MauiContext {
            get { return Handler?.MauiContext; }
        }

        /// <summary>
        /// Builds what one data cell prints as. With no CustomCellExport handler it returns the
        /// display text, or the raw cell value for an ImageColumn, with the layered appearance.
        /// With a handler, whatever the handler leaves in Content and Appearance is exported
        /// instead.
        /// </summary>
        internal CellPrintData GetActualCellPrintData(int visibleRowIndex, int columnIndex) {
            GridColumn column = Columns[columnIndex];
            int rowHandle = GetRowHandleByVisibleIndex(visibleRowIndex);
            string text = GetCellDisplayText(rowHandle, column);
            ExportBrickAppearance appearance = GetActualCellAppearance(visibleRowIndex, columnIndex);
            // Image columns export the cell value itself rather than its display text; every other
            // column exports text. The object casts give both branches of the conditional one
            // type.
            object content = column is ImageColumn ? (object)GetCellValue(rowHandle, column) : (object)text;
            // Item, value and source index are looked up only when someone listens, so an export
            // with no handler skips that work for every cell.
            if(CustomCellExport == null) {
                return new CellPrintData(content, appearance, MauiContext);
            }
            object item = GetRowItem(rowHandle);
            object value = GetCellValue(rowHandle, column);
            int sourceIndex = GetRowSourceIndex(rowHandle);
            // The handler gets a clone of the appearance, so its edits stay on that copy and do
            // not reach the object the layering produced. sourceIndex is taken from the row
            // handle, not from visibleRowIndex.
            CustomCellExportEventArgs.Set(column, sourceIndex, item, value, content, appearance.Clone());
            CustomCellExport(this, CustomCellExportEventArgs);
            return new CellPrintData(CustomCellExportEventArgs.Content, CustomCellExportEventArgs.Appearance, MauiContext);
        }
        /// <summary>
        /// Header text is the column's ActualCaption, which the handler may replace.
        /// </summary>
        internal CellPrintData GetActualHeaderCellPrintData(int columnIndex) {
            GridColumn column = Columns[columnIndex];
            string text = column.ActualCaption;
            ExportBrickAppearance appearance = GetActualHeaderCellAppearance(columnIndex);
            if(CustomColumnHeaderExport == null) {
                return new CellPrintData(text, appearance, MauiContext);
            }
            // As with cells, the handler receives a copy of the layered appearance.
            CustomHeaderExportEventArgs.Set(column, text, appearance.Clone());
            CustomColumnHeaderExport(this, CustomHeaderExportEventArgs);
            return new CellPrintData(CustomHeaderExportEventArgs.Content, CustomHeaderExportEventArgs.Appearance, MauiContext);
        }
        internal CellPrintData GetActualTotalSummaryCellPrintData(int columnIndex) {
            GridColumn column = Columns[columnIndex];
            string text = GetTotalSummaryDisplayText(column);
            ExportBrickAppearance appearance = GetActualTotalSummaryAppearance(columnIndex);
            if(CustomTotalSummaryExport == null) {
                return new CellPrintData(text, appearance, MauiContext);
            }
            CustomTotalSummaryExportEventArgs.Set(column, text, appearance.Clone());
            CustomTotalSummaryExport(this, CustomTotalSummaryExportEventArgs);
            return new CellPrintData(CustomTotalSummaryExportEventArgs.Content, CustomTotalSummaryExportEventArgs.Appearance, MauiContext);
        }
        /// <summary>
        /// A group row exports as one cell spanning the whole row, so no column index is taken.
        /// Only when a handler is subscribed is the group value read and passed to it along with
        /// the row handle.
        /// </summary>
        internal CellPrintData GetActualGroupRowCellPrintData(int visibleRowIndex) {
            int rowHandle = GetRowHandleByVisibleIndex(visibleRowIndex);
            string text = GetGroupDisplayText(rowHandle);
            ExportBrickAppearance appearance = GetActualGroupRowAppearance();
            if(CustomGroupRowExport == null) {
                return new CellPrintData(text, appearance, MauiContext);
            }
            object value = GetGroupValue(rowHandle);
            CustomGroupRowExportEventArgs.Set(rowHandle, value, text, appearance.Clone());
            CustomGroupRowExport(this, CustomGroupRowExportEventArgs);
            return new CellPrintData(CustomGroupRowExportEventArgs.Content, CustomGroupRowExportEventArgs.Appearance, MauiContext);
        }
        /// <summary>
        /// A group row's summaries also export as a single cell per row. The handler gets the row
        /// handle and text, but no value.
        /// </summary>
        internal CellPrintData GetActualGroupSummaryCellPrintData(int visibleRowIndex) {
            int rowHandle = GetRowHandleByVisibleIndex(visibleRowIndex);
            string text = GetGroupSummariesDisplayText(rowHandle);
            ExportBrickAppearance appearance = GetActualGroupSummaryAppearance();
            if(CustomGroupSummaryExport == null) {
                return new CellPrintData(text, appearance, MauiContext);
            }
            CustomGroupSummaryExportEventArgs.Set(rowHandle, text, appearance.Clone());
            CustomGroupSummaryExport(this, CustomGroupSummaryExportEventArgs);
            return new CellPrintData(CustomGroupSummaryExportEventArgs.Content, CustomGroupSummaryExportEventArgs.Appearance, MauiContext);
        }

        /// <summary>
        /// Cell appearance is built in three layers: the built-in cell default, then the grid's
        /// ExportCellAppearance, then the column's own ExportCellAppearance. A layer is applied
        /// only when its property was explicitly set, so an unset null value never reaches Apply.
        /// The column layer comes last, over the grid layer; swapping the two ifs changes which
        /// setting is applied on top.
        /// </summary>
        ExportBrickAppearance GetActualCellAppearance(int visibleRowIndex, int columnIndex) {
            GridColumn column = Columns[columnIndex];
            ExportBrickAppearance appearance = ExportBrickDefaultAppearances.Cell;
            if(IsSet(ExportCellAppearanceProperty)) {
                appearance = appearance.Apply(ExportCellAppearance);
            }
            if(column.IsSet(GridColumn.ExportCellAppearanceProperty)) {
                appearance = appearance.Apply(column.ExportCellAppearance);
            }
            return appearance;
        }
        /// <summary>
        /// Header appearance uses the same three layers: default, then the grid setting if set,
        /// then the column setting if set, applied last.
        /// </summary>
        ExportBrickAppearance GetActualHeaderCellAppearance(int columnIndex) {
            GridColumn column = Columns[columnIndex];
            ExportBrickAppearance appearance = ExportBrickDefaultAppearances.ColumnHeader;
            if(IsSet(ExportColumnHeaderAppearanceProperty)) {
                appearance = appearance.Apply(ExportColumnHeaderAppearance);
            }
            if(column.IsSet(GridColumn.ExportColumnHeaderAppearanceProperty)) {
                appearance = appearance.Apply(column.ExportColumnHeaderAppearance);
            }
            return appearance;
        }
        /// <summary>
        /// Group rows have only two layers and no column-level override. There is no IsSet check
        /// here: the grid property is passed to Apply even while it still holds its null default.
        /// </summary>
        ExportBrickAppearance GetActualGroupRowAppearance() {
            return ExportBrickDefaultAppearances.GroupRow.Apply(ExportGroupRowAppearance);
        }
        /// <summary>
        /// Same two-layer scheme as group rows, with no column-level override and no IsSet check.
        /// </summary>
        ExportBrickAppearance GetActualGroupSummaryAppearance() {
            return ExportBrickDefaultAppearances.GroupSummary.Apply(ExportGroupSummaryAppearance);
        }
        /// <summary>
        /// Same three layers as data cells: default, then the grid setting if set, then the column
        /// setting if set, applied last.
        /// </summary>
        ExportBrickAppearance GetActualTotalSummaryAppearance(int columnIndex) {
            GridColumn column = Columns[columnIndex];
            ExportBrickAppearance appearance = ExportBrickDefaultAppearances.TotalSummary;
            if(IsSet(ExportTotalSummaryAppearanceProperty)) {
                appearance = appearance.Apply(ExportTotalSummaryAppearance);
            }
            if(column.IsSet(GridColumn.ExportTotalSummaryAppearanceProperty)) {
                appearance = appearance.Apply(column.ExportTotalSummaryAppearance);
            }
            return appearance;
        }
        #endregion export

        internal const double HeaderSortIconSize = 28;
        /// <summary>
        /// Sentinel handles sit at the very bottom of the int range, one apart. InvalidRowHandle is
        /// the default of SelectedRowHandle and EditRowHandle, so "nothing selected" and "not
        /// editing" read as this value. Being public consts, both are compiled into calling
        /// assemblies, so changing either value needs those callers rebuilt.
        /// </summary>
        public const int InvalidRowHandle = Int32.MinValue;
        public const int AutoFilterRowHandle = Int32.MinValue + 1;
        [Obsolete("This member is obsolete since v24.1 and may stop working in upcoming releases.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const double UnspecifiedHeight = -1;
        #region DPs
        /// <summary>
        /// ItemsSource is typed as object, so SetValue accepts any value. OnDataChanged runs
        /// whenever the value changes.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(DataGridView), null, propertyChanged: OnDataChanged);
        public static readonly BindableProperty AllowLiveDataShapingProperty = BindableProperty.Create(nameof(AllowLiveDataShaping), typeof(bool), typeof(DataGridView), defaultValue: false);
        public static readonly BindableProperty AutoGenerateColumnsModeProperty = BindableProperty.Create(nameof(AutoGenerateColumnsMode), typeof(AutoGenerateColumnsMode), typeof(DataGridView), defaultValue: AutoGenerateColumnsMode.UseBindingContextType, propertyChanged: UpdateColumns);
        public static readonly BindableProperty AllowSortProperty = BindableProperty.Create(nameof(AllowSort), typeof(bool), typeof(DataGridView), true, propertyChanged: UpdateOptions);
        public static readonly BindableProperty SortModeProperty = BindableProperty.Create(nameof(SortMode), typeof(GridSortMode), typeof(DataGridView), GridSortMode.DefaultColumn, propertyChanged: OnSortModeChanged);
        public static readonly BindableProperty AllowGroupCollapseProperty = BindableProperty.Create(nameof(AllowGroupCollapse), typeof(bool), typeof(DataGridView), true, propertyChanged: UpdateOptions);
        /// <summary>
        /// AllowGroup, AllowDeleteRows and AllowResizeColumns are private bindable properties. They
        /// can be used inside this class and through the registrar by name, but no public field
        /// exposes them for outside code.
        /// </summary>
        static readonly BindableProperty AllowGroupProperty = BindableProperty.Create(nameof(AllowGroup), typeof(bool), typeof(DataGridView), true, propertyChanged: UpdateOptions);
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(DataGridView), false, propertyChanged: OnIsReadOnlyChanged);
        public static readonly BindableProperty EditorShowModeProperty = BindableProperty.Create(nameof(EditorShowMode), typeof(EditorShowMode), typeof(DataGridView), EditorShowMode.Default);
        static readonly BindableProperty AllowDeleteRowsProperty = BindableProperty.Create(nameof(AllowDeleteRows), typeof(bool), typeof(DataGridView), true, propertyChanged: UpdateOptions);
        static readonly BindableProperty AllowResizeColumnsProperty = BindableProperty.Create(nameof(AllowResizeColumns), typeof(bool), typeof(DataGridView), true);
        public static readonly BindableProperty AutoExpandAllGroupsProperty =
              BindableProperty.Create("AutoExpandAllGroups", typeof(bool), typeof(DataGridView), false);
        public static readonly BindableProperty AdvancedColumnLayoutProperty =
               BindableProperty.Create("AdvancedColumnLayout", typeof(AdvancedColumnLayout), typeof(DataGridView), AdvancedColumnLayout.Lazy);
        public static readonly BindableProperty AutoBestFitColumnsProperty = BindableProperty.Create(nameof(AutoBestFitColumns), typeof(bool), typeof(DataGridView), false);
        public static readonly BindableProperty BestFitItemsCountProperty = BindableProperty.Create(nameof(BestFitItemsCount), typeof(int), typeof(DataGridView));
        public static readonly BindableProperty BestFitModeProperty = BindableProperty.Create(nameof(BestFitMode), typeof(BestFitMode), typeof(DataGridView));
        public static readonly BindableProperty AllowInitiallySelectedRowProperty = BindableProperty.Create(nameof(AllowInitiallySelectedRow), typeof(bool), typeof(DataGridView), true);
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(DataGridView), SelectionMode.SingleRow, propertyChanged: OnSelectionModeChanged);
        /// <summary>
        /// Every assignment passes through CoerceSelectedRowHandle first, and
        /// OnSelectedRowHandleChanged sees the coerced handle, not necessarily the one assigned. If
        /// coercion yields the current value, no change callback runs.
        /// </summary>
        public static readonly BindableProperty SelectedRowHandleProperty = BindableProperty.Create(nameof(SelectedRowHandle), typeof(int), typeof(DataGridView), InvalidRowHandle, propertyChanged: OnSelectedRowHandleChanged, coerceValue: CoerceSelectedRowHandle);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DataGridView), null, propertyChanged: OnSelectedItemChanged);
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList), typeof(DataGridView), null, propertyChanged: OnSelectedItemsChanged);
        public static readonly BindableProperty AllowCascadeUpdateProperty = BindableProperty.Create(nameof(AllowCascadeUpdate), typeof(bool), typeof(DataGridView), false);
        public static readonly BindableProperty AllowCascadeTreeCreationProperty = BindableProperty.Create(nameof(AllowCascadeTreeCreation), typeof(bool), typeof(DataGridView), true);
        public static readonly BindableProperty AllowVirtualHorizontalScrollingProperty = BindableProperty.Create(nameof(AllowVirtualHorizontalScrolling), typeof(bool), typeof(DataGridView), true);
        public static readonly BindableProperty IsVerticalScrollBarVisibleProperty = BindableProperty.Create(nameof(IsVerticalScrollBarVisible), typeof(bool), typeof(DataGridView), true);
        public static readonly BindableProperty IsHorizontalScrollBarVisibleProperty = BindableProperty.Create(nameof(IsHorizontalScrollBarVisible), typeof(bool), typeof(DataGridView), true);
        public static readonly BindableProperty ReduceHeightToContentProperty = BindableProperty.Create(nameof(ReduceHeightToContent), typeof(bool), typeof(DataGridView), false);
        /// <summary>
        /// The default is read from AppTheme.Current once, when the type is initialized, and is
        /// never read again. Switching themes later does not change the default for grids created
        /// afterwards. RowHeight and GroupRowHeight share OnRowHeightChanged.
        /// </summary>
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(double), typeof(DataGridView), AppTheme.Current.GridDefaultRowHeight, propertyChanged: OnRowHeightChanged);
        public static readonly BindableProperty GroupRowHeightProperty = BindableProperty.Create(nameof(GroupRowHeight), typeof(double), typeof(DataGridView), AppTheme.Current.GridDefaultGroupRowHeight, propertyChanged: OnRowHeightChanged);
        public static readonly BindableProperty FullSwipeModeProperty = BindableProperty.Create(nameof(FullSwipeMode), typeof(FullSwipeMode), typeof(DataGridView), FullSwipeMode.Default);
        /// <summary>
        /// The header height default is 50, written as a double literal to match the property type.
        /// The same applies to 45d for AutoFilterRowHeight and 0.0 for the thickness defaults.
        /// </summary>
        public static readonly BindableProperty ColumnHeaderHeightProperty = BindableProperty.Create("ColumnHeaderHeight", typeof(double), typeof(DataGridView), 50.0);
        public static readonly BindableProperty IsColumnHeaderVisibleProperty = BindableProperty.Create("IsColumnHeaderVisible", typeof(bool), typeof(DataGridView), true);
        public static readonly BindableProperty ShowGroupedColumnsProperty = BindableProperty.Create("ShowGroupedColumns", typeof(bool), typeof(DataGridView), false);

        #endregion
        #region Events
        #region PullToRefresh & LoadMore
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(DataGridView), defaultValue: false, propertyChanged: OnIsPullToRefreshEnabledChanged);
        public static readonly BindableProperty IsLoadMoreEnabledProperty = BindableProperty.Create(nameof(IsLoadMoreEnabled), typeof(bool), typeof(DataGridView), defaultValue: false, propertyChanged: OnIsLoadMoreEnabledChanged);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(DataGridView), defaultValue: false, propertyChanged: OnIsRefreshingChanged);

        public static readonly BindableProperty PullToRefreshCommandProperty = BindableProperty.Create(nameof(PullToRefreshCommand), typeof(ICommand), typeof(DataGridView), defaultValue: null);
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(DataGridView), defaultValue: null);
        #endregion PullToRefresh & LoadMore
        #region Taps
        public static readonly BindableProperty RowTapCommandProperty = BindableProperty.Create(nameof(RowTapCommand), typeof(ICommand), typeof(DataGridView), defaultValue: null);
        public static readonly BindableProperty RowTapConfirmedCommandProperty = BindableProperty.Create(nameof(RowTapConfirmedCommand), typeof(ICommand), typeof(DataGridView), defaultValue: null);
        public static readonly BindableProperty RowDoubleTapCommandProperty = BindableProperty.Create(nameof(RowDoubleTapCommand), typeof(ICommand), typeof(DataGridView), defaultValue: null);
        public static readonly BindableProperty RowLongPressCommandProperty = BindableProperty.Create(nameof(RowLongPressCommand), typeof(ICommand), typeof(DataGridView), defaultValue: null);
        #endregion Taps
        #region EDITING
        public static readonly BindableProperty EnableImmediatePostingProperty = BindableProperty.Create(nameof(EnableImmediatePosting), typeof(bool), typeof(DataGridView), defaultValue: false);
        /// <summary>
        /// The key stays private, so only this class can set IsEditing. Outside code can read or
        /// bind to IsEditingProperty but cannot assign it. EditColumn, EditRowHandle, EditItem and
        /// Editor follow the same pattern, and EditRowHandle starts at InvalidRowHandle.
        /// </summary>
        static readonly BindablePropertyKey IsEditingPropertyKey = BindableProperty.CreateReadOnly(nameof(IsEditing), typeof(bool), typeof(DataGridView), defaultValue: false);
        public static readonly BindableProperty IsEditingProperty = IsEditingPropertyKey.BindableProperty;
        static readonly BindablePropertyKey EditColumnPropertyKey = BindableProperty.CreateReadOnly(nameof(EditColumn), typeof(GridColumn), typeof(DataGridView), null);
        public static readonly BindableProperty EditColumnProperty = EditColumnPropertyKey.BindableProperty;
        static readonly BindablePropertyKey EditRowHandlePropertyKey = BindableProperty.CreateReadOnly(nameof(EditRowHandle), typeof(int), typeof(DataGridView), InvalidRowHandle);
        public static readonly BindableProperty EditRowHandleProperty = EditRowHandlePropertyKey.BindableProperty;
        static readonly BindablePropertyKey EditItemPropertyKey = BindableProperty.CreateReadOnly(nameof(EditItem), typeof(object), typeof(DataGridView), null);
        public static readonly BindableProperty EditItemProperty = EditItemPropertyKey.BindableProperty;
        static readonly BindablePropertyKey EditorPropertyKey = BindableProperty.CreateReadOnly(nameof(Editor), typeof(View), typeof(DataGridView), null);
        public static readonly BindableProperty EditorProperty = EditorPropertyKey.BindableProperty;
        #endregion EDITING
        #endregion
        #region Style DPs
        public static readonly BindableProperty GroupRowTemplateProperty = BindableProperty.Create(nameof(GroupRowTemplate), typeof(DataTemplate), typeof(DataGridView), null);
        public static readonly BindableProperty ColumnHeaderContentTemplateProperty = BindableProperty.Create(nameof(ColumnHeaderContentTemplate), typeof(DataTemplate), typeof(DataGridView), null);
        public static readonly BindableProperty TotalSummaryTemplateProperty = BindableProperty.Create(nameof(TotalSummaryTemplate), typeof(DataTemplate), typeof(DataGridView), null);
        public static readonly BindableProperty GroupCaptionTemplateProperty = BindableProperty.Create(nameof(GroupCaptionTemplate), typeof(DataTemplate), typeof(DataGridView), null);
        public static readonly BindableProperty SwipeItemTemplateProperty = BindableProperty.Create(nameof(SwipeItemTemplate), typeof(DataTemplate), typeof(DataGridView), null);

        public static readonly BindableProperty AllowDragDropRowsProperty = BindableProperty.Create(nameof(AllowDragDropRows), typeof(bool), typeof(DataGridView), defaultValue: false);
        public static readonly BindableProperty AllowDragDropSortedRowsProperty = BindableProperty.Create(nameof(AllowDragDropSortedRows), typeof(bool), typeof(DataGridView), defaultValue: false);
        public static readonly BindableProperty RowDragPreviewTemplateProperty = BindableProperty.Create(nameof(RowDragPreviewTemplate), typeof(DataTemplate), typeof(DataGridView), null);
        internal static readonly BindableProperty RowDropPreviewTemplateProperty = BindableProperty.Create(nameof(RowDropPreviewTemplate), typeof(DataTemplate), typeof(DataGridView), null);
        /// <summary>
        /// FilterString defaults to an empty string, not null. A value that ValidateFilterString
        /// rejects makes SetValue throw an ArgumentException. An accepted value goes through
        /// CoerceFilterString, and OnFilterStringChanged receives the coerced result.
        /// </summary>
        public static readonly BindableProperty FilterStringProperty =
            BindableProperty.Create("FilterString", typeof(string), typeof(DataGridView), defaultValue: string.Empty, propertyChanged: OnFilterStringChanged, coerceValue: CoerceFilterString, validateValue: ValidateFilterString);
        /// <summary>
        /// FilterExpression is coerced the same way but has no validateValue callback; its default
        /// is null.
        /// </summary>
        public static readonly BindableProperty FilterExpressionProperty =
            BindableProperty.Create("FilterExpression", typeof(CriteriaOperator), typeof(DataGridView), defaultValue: null, propertyChanged: OnFilterExpressionChanged, coerceValue: CoerceFilterExpression);
        internal static readonly BindableProperty FilteringUIShowModeProperty =
            BindableProperty.Create("FilteringUIShowMode", typeof(FilteringUIShowMode), typeof(DataGridView), defaultValue: FilteringUIShowMode.Default);
        /// <summary>
        /// The default is a single FilteringUIContentTemplate created once when the type is
        /// initialized. Every grid that does not set its own template shares that one instance.
        /// </summary>
        public static readonly BindableProperty FilteringUITemplateProperty =
            BindableProperty.Create("FilteringUITemplate", typeof(DataTemplate), typeof(DataGridView), defaultValue: new FilteringUIContentTemplate());
        public static readonly BindableProperty AutoFilterRowHeightProperty =
            BindableProperty.Create("AutoFilterRowHeight", typeof(double), typeof(DataGridView), defaultValue: 45d);
        public static readonly BindableProperty ShowAutoFilterRowProperty =
           BindableProperty.Create("ShowAutoFilterRow", typeof(bool), typeof(DataGridView), defaultValue: false);
        public static readonly BindableProperty ShowFilterIconProperty =
        BindableProperty.Create("ShowFilterIcon", typeof(bool), typeof(DataGridView), defaultValue: true);
        static readonly BindablePropertyKey ActualFilterStringPropertyKey =
            BindableProperty.CreateReadOnly("ActualFilterString", typeof(string), typeof(DataGridView), string.Empty);
        public static readonly BindableProperty ActualFilterStringProperty = ActualFilterStringPropertyKey.BindableProperty;
        public static readonly BindableProperty FilterIconColorProperty =
            BindableProperty.Create("FilterIconColor", typeof(Color), typeof(DataGridView), defaultValue: null);
        public static readonly BindableProperty FixedColumnSeparatorThicknessProperty =
            BindableProperty.Create("FixedColumnSeparatorThickness", typeof(double), typeof(DataGridView), defaultValue: 0.0);
        /// <summary>
        /// This obsolete alias is the very same BindableProperty object as
        /// FixedColumnSeparatorThicknessProperty. Setting either name sets one value, and bindings
        /// to either see it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use FixedColumnSeparatorThicknessProperty instead. This member is obsolete since v23.1 and may stop working in upcoming releases.", false)]
        public static readonly BindableProperty FixedColumnSeparatorWidthProperty = FixedColumnSeparatorThicknessProperty;
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create("BorderThickness", typeof(double), typeof(DataGridView), defaultValue: 0.0);
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(DataGridView), defaultValue: Colors.Transparent);
        /// <summary>
        /// Like the row heights, this default is taken from the theme once at type initialization.
        /// </summary>
        public static readonly BindableProperty VerticalLineThicknessProperty =
           BindableProperty.Create("VerticalLineThickness", typeof(double), typeof(DataGridView), defaultValue: AppTheme.Current.GridDefaultVerticalLineThickness);
        public static readonly BindableProperty IndicatorColorProperty =
            BindableProperty.Create("IndicatorColor", typeof(Color), typeof(DataGridView), defaultValue: null);
        public static readonly BindableProperty RowDragPreviewShadowColorProperty = BindableProperty.Create(nameof(RowDragPreviewShadowColor), typeof(Color), typeof(DataGridView));

        public static readonly BindableProperty TotalSummaryHeightProperty = BindableProperty.Create(nameof(TotalSummaryHeight), typeof(double), typeof(DataGridView), 50.0);
        public static readonly BindableProperty TotalSummaryVisibilityProperty = BindableProperty.Create(nameof(TotalSummaryVisibility), typeof(DataGridSummaryVisibility), typeof(DataGridView), DataGridSummaryVisibility.None);

        public static readonly BindableProperty GroupSummaryTemplateProperty = BindableProperty.Create(nameof(GroupSummaryTemplate), typeof(DataTemplate), typeof(DataGridView), null);

        /// <summary>
        /// As with FilteringUITemplate, one EditFormContentTemplate instance made at type
        /// initialization is the shared default for all grids. The edit and new-item form templates
        /// below have no default.
        /// </summary>
        public static readonly BindableProperty DetailFormTemplateProperty =
            BindableProperty.Create("DetailFormTemplate", typeof(DataTemplate), typeof(DataGridView), defaultValue: new EditFormContentTemplate());
        public static readonly BindableProperty DetailEditFormTemplateProperty =
            BindableProperty.Create("DetailEditFormTemplate", typeof(DataTemplate), typeof(DataGridView));
        public static readonly BindableProperty DetailNewItemFormTemplateProperty =
            BindableProperty.Create("DetailNewItemFormTemplate", typeof(DataTemplate), typeof(DataGridView));
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This member is obsolete since v24.1 and may stop working in upcoming releases.", false)]
        public static readonly BindableProperty RestoreCollectionsModeProperty = BindableProperty.Create(
            "RestoreCollectionsMode", typeof(DataGridRestoreCollectionsMode), typeof(DataGridView), DataGridRestoreCollectionsMode.UseIndex);

        /// <summary>
        /// This key is internal rather than private, so other types in the assembly can also set
        /// VisibleRowCount.
        /// </summary>
        internal static readonly BindablePropertyKey VisibleRowCountPropertyKey =
            BindableProperty.CreateReadOnly(nameof(VisibleRowCount), typeof(int), typeof(DataGridView), 0);
        public static readonly BindableProperty VisibleRowCountProperty = VisibleRowCountPropertyKey.BindableProperty;

        static readonly BindablePropertyKey ExtentWidthPropertyKey =
           BindableProperty.CreateReadOnly(nameof(ExtentWidth), typeof(double), typeof(DataGridView), 0.0);
        public static readonly BindableProperty ExtentWidthProperty = ExtentWidthPropertyKey.BindableProperty;

        static readonly BindablePropertyKey ExtentHeightPropertyKey =
            BindableProperty.CreateReadOnly(nameof(ExtentHeight), typeof(double), typeof(DataGridView), 0.0);
        public static readonly BindableProperty ExtentHeightProperty = ExtentHeightPropertyKey.BindableProperty;

        /// <summary>
        /// TopRowVisibleIndex starts at -1. It can be changed only through its private key inside
        /// this class, and OnTopRowVisibleIndexChanged runs on each such change.
        /// </summary>
        static readonly BindablePropertyKey TopRowVisibleIndexPropertyKey =
            BindableProperty.CreateReadOnly(nameof(TopRowVisibleIndex), typeof(int), typeof(DataGridView), -1, propertyChanged: OnTopRowVisibleIndexChanged);
        public static readonly BindableProperty TopRowVisibleIndexProperty = TopRowVisibleIndexPropertyKey.BindableProperty;

        /// <summary>
        /// Read-only properties are registered here by their key, the rest by their public
        /// BindableProperty.
        /// </summary>
        static readonly BPRegistrar<DataGridView> registrar = new BPRegistrar<DataGridView>()
            //events
            .Register(nameof(IsPullToRefreshEnabled), IsPullToRefreshEnabledProperty)
            .Register(nameof(IsLoadMoreEnabled), IsLoadMoreEnabledProperty)
            .Register(nameof(IsRefreshing), IsRefreshingProperty)
            .Register(nameof(PullToRefreshCommand), PullToRefreshCommandProperty)
            .Register(nameof(LoadMoreCommand), LoadMoreCommandProperty)

            .Register(nameof(RowTapCommand), RowTapCommandProperty)
            .Register(nameof(RowTapConfirmedCommand), RowTapConfirmedCommandProperty)
            .Register(nameof(RowDoubleTapCommand), RowDoubleTapCommandProperty)
            .Register(nameof(RowLongPressCommand), RowLongPressCommandProperty)
            //props
            .Register(nameof(ItemsSource), ItemsSourceProperty)
            .Register(nameof(AllowLiveDataShaping), AllowLiveDataShapingProperty)
            .Register(nameof(AutoGenerateColumnsMode), AutoGenerateColumnsModeProperty)
            .Register(nameof(AllowSort), AllowSortProperty)
            .Register(nameof(SortMode), SortModeProperty)
            .Register(nameof(AllowGroupCollapse), AllowGroupCollapseProperty)
            .Register(nameof(IsReadOnly), IsReadOnlyProperty)
            .Register(nameof(EditorShowMode), EditorShowModeProperty)
            .Register(nameof(AutoExpandAllGroups), AutoExpandAllGroupsProperty)
            .Register(nameof(AdvancedColumnLayout), AdvancedColumnLayoutProperty)
            .Register(nameof(AutoBestFitColumns), AutoBestFitColumnsProperty)
            .Register(nameof(BestFitItemsCount), BestFitItemsCountProperty)
            .Register(nameof(BestFitMode), BestFitModeProperty)
            .Register("AllowGroup", AllowGroupProperty)
            .Register("AllowDeleteRows", AllowDeleteRowsProperty)
            .Register("AllowResizeColumns", AllowResizeColumnsProperty)
            .Register(nameof(AllowInitiallySelectedRow), AllowInitiallySelectedRowProperty)
            .Register(nameof(SelectionMode), SelectionModeProperty)
            .Register(nameof(SelectedRowHandle), SelectedRowHandleProperty)
            .Register(nameof(SelectedItem), SelectedItemProperty)
            .Register(nameof(SelectedItems), SelectedItemsProperty)
            .Register(nameof(AllowCascadeUpdate), AllowCascadeUpdateProperty)
            .Register(nameof(AllowCascadeTreeCreation), AllowCascadeTreeCreationProperty)
            .Register(nameof(AllowVirtualHorizontalScrolling), AllowVirtualHorizontalScrollingProperty)
            .Register(nameof(IsVerticalScrollBarVisible), IsVerticalScrollBarVisibleProperty)
            .Register(nameof(IsHorizontalScrollBarVisible), IsHorizontalScrollBarVisibleProperty)            
            .Register(nameof(ReduceHeightToContent), ReduceHeightToContentProperty)            
            .Register(nameof(RowHeight), RowHeightProperty)
            .Register(nameof(GroupRowHeight), GroupRowHeightProperty)
            .Register(nameof(FullSwipeMode), FullSwipeModeProperty)
            .Register(nameof(IsEditing), IsEditingPropertyKey)
            .Register(nameof(EditColumn), EditColumnPropertyKey)
            .Register(nameof(EditRowHandle), EditRowHandlePropertyKey)
            .Register(nameof(EditItem), EditItemPropertyKey)
            .Register(nameof(Editor), EditorPropertyKey)
            .Register(nameof(EnableImmediatePosting), EnableImmediatePostingProperty)
            //style
            .Register(nameof(ColumnHeaderHeightProperty), ColumnHeaderHeightProperty)
            .Register(nameof(IsColumnHeaderVisible), IsColumnHeaderVisibleProperty)
            .Register(nameof(ShowGroupedColumnsProperty), ShowGroupedColumnsProperty)
            .Register(nameof(GroupRowTemplate), GroupRowTemplateProperty)
            .Register(nameof(ColumnHeaderContentTemplate), ColumnHeaderContentTemplateProperty)
            .Register(nameof(TotalSummaryTemplate), TotalSummaryTemplateProperty)
            .Register(nameof(GroupCaptionTemplate), GroupCaptionTemplateProperty)
            .Register(nameof(SwipeItemTemplate), SwipeItemTemplateProperty)
            //drag drop
            .Register(nameof(AllowDragDropRows), AllowDragDropRowsProperty)
            .Register(nameof(AllowDragDropSortedRows), AllowDragDropSortedRowsProperty)
            .Register(nameof(RowDragPreviewTemplate), RowDragPreviewTemplateProperty)
            .Register(nameof(RowDropPreviewTemplateProperty), RowDropPreviewTemplateProperty)
            //filtering
            .Register(nameof(FilterString), FilterStringProperty)
            .Register(nameof(FilterExpression), FilterExpressionProperty)
            .Register(nameof(FilteringUIShowMode), FilteringUIShowModeProperty)
            .Register(nameof(FilteringUITemplate), FilteringUITemplateProperty)
            .Register(nameof(AutoFilterRowHeight), AutoFilterRowHeightProperty)
            .Register(nameof(ShowAutoFilterRow), ShowAutoFilterRowProperty)
            .Register(nameof(ShowFilterIcon), ShowFilterIconProperty)
            .Register(nameof(ActualFilterString), ActualFilterStringProperty)
            //appearance
            .Register(nameof(FilterIconColor), FilterIconColorProperty)
            .Register(nameof(FixedColumnSeparatorThickness), FixedColumnSeparatorThicknessProperty)
            .Register(nameof(BorderThickness), BorderThicknessProperty)
            .Register(nameof(BorderThickness), BorderThicknessProperty)
            .Register(nameof(BorderColor), BorderColorProperty)
            .Register(nameof(SwipeItemAppearance), SwipeItemAppearanceProperty)
            .Register(nameof(ColumnHeaderAppearance), ColumnHeaderAppearanceProperty)
            .Register(nameof(CellAppearance), CellAppearanceProperty)
            .Register(nameof(GroupRowAppearance), GroupRowAppearanceProperty)
            .Register(nameof(TotalSummaryAppearance), TotalSummaryAppearanceProperty)
            .Register(nameof(VerticalLineThickness), VerticalLineThicknessProperty)
            .Register(nameof(IndicatorColor), IndicatorColorProperty)
            .Register(nameof(RowDragPreviewShadowColor), RowDragPreviewShadowColorProperty)
            .Register(nameof(TotalSummaryHeight), TotalSummaryHeightProperty)
            .Register(nameof(TotalSummaryVisibility), TotalSummaryVisibilityProperty)
            //summary
            .Register(nameof(GroupSummaryTemplate), GroupSummaryTemplateProperty)
            //edit form
            .Register(nameof(DetailFormTemplate), DetailFormTemplateProperty)
            .Register(nameof(DetailEditFormTemplate), DetailEditFormTemplateProperty)
            .Register(nameof(DetailNewItemFormTemplate), DetailNewItemFormTemplateProperty)
            //other
            .Register(nameof(RestoreCollectionsMode), RestoreCollectionsModeProperty)
            .Register(nameof(VisibleRowCount), VisibleRowCountProperty)
            .Register(nameof(ExtentWidth), ExtentWidthProperty)
            .Register(nameof(ExtentHeight), ExtentHeightProperty)
            .Register(nameof(TopRowVisibleIndex), TopRowVisibleIndexProperty);
        #endregion

        public static readonly BindableProperty SwipeItemAppearanceProperty =
           BindableProperty.Create("SwipeItemAppearance", typeof(DataGridSwipeAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty ColumnHeaderAppearanceProperty =
           BindableProperty.Create("ColumnHeaderAppearance", typeof(DataGridViewAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty CellAppearanceProperty =
           BindableProperty.Create("CellAppearance", typeof(DataGridViewAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty GroupRowAppearanceProperty =
           BindableProperty.Create("GroupRowAppearance", typeof(DataGridViewAppearance), typeof(DataGridView), null);
        public static readonly BindableProperty TotalSummaryAppearanceProperty =
            BindableProperty.Create("TotalSummaryAppearance", typeof(DataGridViewAppearance), typeof(DataGridView), null);
        EventHandler<CustomCellAppearanceEventArgs> customCellAppearance;
        CustomFilterEventArgs customFilterEventArgs;
        CustomSummaryEventArgs customSummaryEventArgs;
        SelectionChangedEventArgs selectionChangedEventArgs;
        DataGridGestureEventArgs dataGridGestureEventArgs;
        CancelRowEventArgs cancelRowEventArgs;
        RowEventArgs rowEventArgs;
        DragRowEventArgs dragRowEventArgs;
        DropRowEventArgs dropRowEventArgs;
        CompleteRowDragDropEventArgs completeRowDragDropEventArgs;
        SwipeItemShowingEventArgs swipeItemShowingEventArgs;
        ValidateCellEventArgs validateCellEventArgs;
        ValidationErrorEventArgs validationErrorEventArgs;
        EditorShowingEventArgs editorShowingEventArgs;
        EditorShownEventArgs editorShownEventArgs;
        CustomCellAppearanceEventArgs customCellAppearanceEventArgs;
        FilteringUIFormShowingEventArgs filteringUIFormShowingEventArgs;
        DataGridViewScrolledEventArgs scrolledEventArgs;
        #region Obsolete
        [Obsolete]
        bool useCustomUnboundColumnData;
        [Obsolete]
        EventHandler<GridColumnDataEventArgs> customUnboundColumnData;
        [Obsolete]
        bool useCustomizeCellDisplayText;
        [Obsolete]
        EventHandler<CustomizeCellDisplayTextEventArgs> customizeCellDisplayText;
        [Obsolete]
        bool useShowingEditor;
        [Obsolete]
        EventHandler<ShowingEditorEventArgs> showingEditor;
        #endregion Obsolete

        FilteringUIContext filteringContext;
        Internal.BestFitCalculator columnWidthCalculator;
        readonly CrudHelper crudHelper;
        IList<GridColumn> autoGeneratedColumns = null;
        SortingColumnManager sortingColumnManager;
        bool lockOnColumnsCollectionChanged;
        bool updateRowHandleFromFilter;
        internal EditRowViewModel currentEditRowViewModel;
        object editorInitialValue;
        bool areRowsMoving;

        /// <summary>
        /// ContentProperty("Columns") on the class sends elements written directly inside the grid
        /// in XAML into this collection. It has no setter, so it can be assigned only in a
        /// constructor and the instance is fixed for the grid's lifetime.
        /// </summary>
        public GridColumnCollection Columns { get; }

        internal static void Init() {
        }

        public object ItemsSource {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public bool AllowLiveDataShaping {
            get { return (bool)GetValue(AllowLiveDataShapingProperty); }
            set { SetValue(AllowLiveDataShapingProperty, value); }
        }
        public AutoGenerateColumnsMode AutoGenerateColumnsMode {
            get { return (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsModeProperty); }
            set { SetValue(AutoGenerateColumnsModeProperty, value); }
        }
        public bool AllowSort {
            get { return (bool)GetValue(AllowSortProperty); }
            set { SetValue(AllowSortProperty, value); }
        }
        public GridSortMode SortMode {
            get { return (GridSortMode)GetValue(SortModeProperty); }
            set { SetValue(SortModeProperty, value); }
        }
        public bool AllowGroupCollapse {
            get { return (bool)GetValue(AllowGroupCollapseProperty); }
            set { SetValue(AllowGroupCollapseProperty, value); }
        }
        public bool IsReadOnly {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        public EditorShowMode EditorShowMode {
            get { return (EditorShowMode)GetValue(EditorShowModeProperty); }
            set { SetValue(EditorShowModeProperty, value); }
        }
        public bool AutoExpandAllGroups {
            get { return (bool)GetValue(AutoExpandAllGroupsProperty); }
            set { SetValue(AutoExpandAllGroupsProperty, value); }
        }
        public AdvancedColumnLayout AdvancedColumnLayout {
            get { return (AdvancedColumnLayout)GetValue(AdvancedColumnLayoutProperty); }
            set { SetValue(AdvancedColumnLayoutProperty, value); }
        }
        public bool AutoBestFitColumns {
            get { return (bool)GetValue(AutoBestFitColumnsProperty); }
            set { SetValue(AutoBestFitColumnsProperty, value); }
        }
        public int BestFitItemsCount {
            get { return (int)GetValue(BestFitItemsCountProperty); }
            set { SetValue(BestFitItemsCountProperty, value); }
        }
        public BestFitMode BestFitMode {
            get { return (BestFitMode)GetValue(BestFitModeProperty); }
            set { SetValue(BestFitModeProperty, value); }
        }
        bool AllowGroup {
            get { return (bool)GetValue(AllowGroupProperty); }
            set { SetValue(AllowGroupProperty, value); }
        }
        bool AllowDeleteRows {
            get { return (bool)GetValue(AllowDeleteRowsProperty); }
            set { SetValue(AllowDeleteRowsProperty, value); }
        }
        bool AllowResizeColumns {
            get { return (bool)GetValue(AllowResizeColumnsProperty); }
            set { SetValue(AllowResizeColumnsProperty, value); }
        }
        public bool AllowInitiallySelectedRow {
            get { return (bool)GetValue(AllowInitiallySelectedRowProperty); }
            set { SetValue(AllowInitiallySelectedRowProperty, value); }
        }
        public SelectionMode SelectionMode {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        public int SelectedRowHandle {
            get { return (int)GetValue(SelectedRowHandleProperty); }
            set { SetValue(SelectedRowHandleProperty, value); }
        }
        public object SelectedItem {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public IList SelectedItems {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }
        public bool AllowCascadeUpdate {
            get { return (bool)GetValue(AllowCascadeUpdateProperty); }
            set { SetValue(AllowCascadeUpdateProperty, value); }
        }
        public bool AllowCascadeTreeCreation {
            get { return (bool)GetValue(AllowCascadeTreeCreationProperty); }
            set { SetValue(AllowCascadeTreeCreationProperty, value); }
        }
        public bool AllowVirtualHorizontalScrolling {
            get { return (bool)GetValue(AllowVirtualHorizontalScrollingProperty); }
            set { SetValue(AllowVirtualHorizontalScrollingProperty, value); }
        }
        public bool IsVerticalScrollBarVisible {
            get { return (bool)GetValue(IsVerticalScrollBarVisibleProperty); }
            set { SetValue(IsVerticalScrollBarVisibleProperty, value); }
        }
        public bool IsHorizontalScrollBarVisible {
            get { return (bool)GetValue(IsHorizontalScrollBarVisibleProperty); }
            set { SetValue(IsHorizontalScrollBarVisibleProperty, value); }
        }
        public bool ReduceHeightToContent {
            get { return (bool)GetValue(ReduceHeightToContentProperty); }
            set { SetValue(ReduceHeightToContentProperty, value); }
        }
        public double RowHeight {
            get { return (double)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }
        public double GroupRowHeight {
            get { return (double)GetValue(GroupRowHeightProperty); }
            set { SetValue(GroupRowHeightProperty, value); }
        }
        public FullSwipeMode FullSwipeMode {
            get { return (FullSwipeMode)GetValue(FullSwipeModeProperty); }
            set { SetValue(FullSwipeModeProperty, value); }
        }
    }
}
