/*
 * Builds the export output for the grid and declares the bindable properties behind its settings,
 * each exposed through a CLR property that only calls GetValue or SetValue. Export runs through
 * the five GetActual…PrintData methods, each for one kind of item: cell, column header, total
 * summary, group row and group summary. Each method gets the text, then merges an appearance from
 * the defaults, the grid-level property and, for column-bound items, the column's own property. If
 * no handler is subscribed, it returns the text and appearance as they are. Otherwise it fills a
 * cached event-args object, raises the event, and builds the result from whatever the handler left
 * in that object.
 */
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
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Core.Themes;
using System.Windows.Input;
using DevExpress.Data.Filtering.Helpers;
using System.Runtime.CompilerServices;
namespace DevExpress.Maui.DataGrid {
    [DXLicenseMAUI]
    [ContentProperty("Columns")]
    public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
        #region export
        /// <summary>
        /// Raised by GetActualCellPrintData once for each exported cell, and only if at least one
        /// handler is attached. Every call passes the same cached args instance, which is refilled
        /// for each cell. A handler that stores the args object will see it overwritten by the next
        /// cell.
        /// </summary>
        public event EventHandler<CustomCellExportEventArgs> CustomCellExport;
        public event EventHandler<CustomHeaderExportEventArgs> CustomColumnHeaderExport;
        public event EventHandler<CustomGroupRowExportEventArgs> CustomGroupRowExport;
        public event EventHandler<CustomTotalSummaryExportEventArgs> CustomTotalSummaryExport;
        public event EventHandler<CustomGroupSummaryExportEventArgs> CustomGroupSummaryExport;
        /// <summary>
        /// The export appearance properties form the grid-level layer of the appearance merge. For
        /// cells, headers and total summaries they are applied only when explicitly set. For group
        /// rows and group summaries they are applied on every call.
        /// </summary>
        public static readonly BindableProperty ExportColumnHeaderAppearanceProperty;
        public static readonly BindableProperty ExportTotalSummaryAppearanceProperty;
        public static readonly BindableProperty ExportGroupRowAppearanceProperty;
        public static readonly BindableProperty ExportCellAppearanceProperty;
        public static readonly BindableProperty ExportGroupSummaryAppearanceProperty;
        public static readonly BindableProperty ExportGroupSummaryProperty;
        public static readonly BindableProperty ExportTotalSummaryProperty;
        public static readonly BindableProperty ExportColumnHeaderModeProperty;

        /// <summary>
        /// Read by GetActualHeaderCellAppearance only when IsSet reports an explicit value, so
        /// leaving it unset keeps the default header appearance.
        /// </summary>
        public ExportBrickAppearance ExportColumnHeaderAppearance {
            get { return (ExportBrickAppearance)GetValue(ExportColumnHeaderAppearanceProperty); }
            set { SetValue(ExportColumnHeaderAppearanceProperty, value); }
        }
        /// <summary>
        /// Unlike the cell, header and total-summary variants, GetActualGroupRowAppearance applies
        /// this value without checking IsSet, so it is merged even when it was never assigned.
        /// </summary>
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

        /// <summary>
        /// Like ExportGroupRowAppearance, this is applied by GetActualGroupSummaryAppearance
        /// without an IsSet check.
        /// </summary>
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
        /// Backing field for a lazily created args object. It stays null until the first
        /// CustomCellExport raise and is reused for every later one. The same pattern is used for
        /// the header, group row, total summary and group summary args below.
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
        /// Null while no platform handler is attached, and passed unchanged into every
        /// CellPrintData built here. Export therefore gets whatever context the grid has at the
        /// time of the call.
        /// </summary>
        IMauiContext MauiContext {
            get { return Handler?.MauiContext; }
        }

        /// <summary>
        /// Builds print data for one cell from a visible row index and an index into Columns. The
        /// visible index is first converted to a row handle, because the display text, the value
        /// and the row item are all read by handle. If no handler is attached, the method stops
        /// after computing content and appearance. Otherwise it also reads the row item, the raw
        /// value and the source index, but only in that branch, so an unsubscribed export skips
        /// those lookups.
        /// </summary>
        internal CellPrintData GetActualCellPrintData(int visibleRowIndex, int columnIndex) {
            GridColumn column = Columns[columnIndex];
            int rowHandle = GetRowHandleByVisibleIndex(visibleRowIndex);
            string text = GetCellDisplayText(rowHandle, column);
            ExportBrickAppearance appearance = GetActualCellAppearance(visibleRowIndex, columnIndex);
            // An ImageColumn exports the raw cell value rather than its display text, since the
            // text form of an image is not usable output. Every other column exports the string.
            // Both branches are cast to object so that the conditional expression has one type.
            object content = column is ImageColumn ? (object)GetCellValue(rowHandle, column) : (object)text;
            if(CustomCellExport == null) {
                return new CellPrintData(content, appearance, MauiContext);
            }
            object item = GetRowItem(rowHandle);
            object value = GetCellValue(rowHandle, column);
            int sourceIndex = GetRowSourceIndex(rowHandle);
            // Set must run before the event is raised, so that handlers read this cell's data and
            // not the previous cell's. The handler gets a clone of the appearance, so edits it
            // makes apply to the clone and not to the object computed above.
            CustomCellExportEventArgs.Set(column, sourceIndex, item, value, content, appearance.Clone());
            CustomCellExport(this, CustomCellExportEventArgs);
            // The result reads Content and Appearance back from the args after the handler
            // returns. A handler can therefore replace the content, for example turning a number
            // into another string, or swap in a whole new appearance.
            return new CellPrintData(CustomCellExportEventArgs.Content, CustomCellExportEventArgs.Appearance, MauiContext);
        }
        /// <summary>
        /// Exports the header of Columns[columnIndex] using ActualCaption as its text. It follows
        /// the same shape as the cell method: a fast return without a handler, and otherwise Set,
        /// raise, then read back from the args.
        /// </summary>
        internal CellPrintData GetActualHeaderCellPrintData(int columnIndex) {
            GridColumn column = Columns[columnIndex];
            string text = column.ActualCaption;
            ExportBrickAppearance appearance = GetActualHeaderCellAppearance(columnIndex);
            if(CustomColumnHeaderExport == null) {
                return new CellPrintData(text, appearance, MauiContext);
            }
            CustomHeaderExportEventArgs.Set(column, text, appearance.Clone());
            CustomColumnHeaderExport(this, CustomHeaderExportEventArgs);
            return new CellPrintData(CustomHeaderExportEventArgs.Content, CustomHeaderExportEventArgs.Appearance, MauiContext);
        }
        /// <summary>
        /// Exports the total-summary cell under one column. The text comes from
        /// GetTotalSummaryDisplayText, and the appearance is merged from defaults, the grid level
        /// and the column level.
        /// </summary>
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
        /// Exports a group row. A group row spans the row and has no column argument, so the
        /// appearance depends only on the grid. The group value is read only when a handler is
        /// attached, and it is passed to the handler together with the row handle and the display
        /// text.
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
        /// Exports the group summary line of a group row, with its text taken from
        /// GetGroupSummariesDisplayText for that row's handle. The handler receives the row handle
        /// and text but no group value, unlike the group row export.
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
        /// Merges the export appearance for one cell in a fixed order: the default cell appearance,
        /// then the grid's ExportCellAppearance if explicitly set, then the column's own
        /// ExportCellAppearance if set on that column. Column settings are applied last. For
        /// example, with only a grid value set, the result is the default with the grid value
        /// applied once.
        /// </summary>
        ExportBrickAppearance GetActualCellAppearance(int visibleRowIndex, int columnIndex) {
            GridColumn column = Columns[columnIndex];
            ExportBrickAppearance appearance = ExportBrickDefaultAppearances.Cell;
            if(IsSet(ExportCellAppearanceProperty)) {
                appearance = appearance.Apply(ExportCellAppearance);
            }
            // IsSet is checked on the column's own bindable property, so a column whose value was
            // never assigned adds no layer of its own.
            if(column.IsSet(GridColumn.ExportCellAppearanceProperty)) {
                appearance = appearance.Apply(column.ExportCellAppearance);
            }
            return appearance;
        }
        /// <summary>
        /// Same three-layer merge as GetActualCellAppearance, starting from the default
        /// column-header appearance and using the header properties of the grid and the column.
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
        /// Group rows and group summaries have only two layers, the default and the grid property,
        /// and the grid property is applied without an IsSet guard.
        /// </summary>
        ExportBrickAppearance GetActualGroupRowAppearance() {
            return ExportBrickDefaultAppearances.GroupRow.Apply(ExportGroupRowAppearance);
        }
        ExportBrickAppearance GetActualGroupSummaryAppearance() {
            return ExportBrickDefaultAppearances.GroupSummary.Apply(ExportGroupSummaryAppearance);
        }
        /// <summary>
        /// Same three-layer merge as the cell and header methods, using the total-summary defaults
        /// and the grid's and column's total-summary properties.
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
        /// Two sentinel row handles at the bottom of the int range. AutoFilterRowHandle is
        /// InvalidRowHandle plus one, so the two never compare equal.
        /// </summary>
        public const int InvalidRowHandle = Int32.MinValue;
        public const int AutoFilterRowHandle = Int32.MinValue + 1;
        [Obsolete("This member is obsolete since v24.1 and may stop working in upcoming releases.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const double UnspecifiedHeight = -1;
        #region DPs
        /// <summary>
        /// The fields below are assigned, with their defaults and change callbacks, by the static
        /// constructor. ItemsSource is typed as object, so SetValue accepts any value.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty;
        public static readonly BindableProperty AllowLiveDataShapingProperty;
        public static readonly BindableProperty AutoGenerateColumnsModeProperty;
        public static readonly BindableProperty AllowSortProperty;
        public static readonly BindableProperty SortModeProperty;
        public static readonly BindableProperty AllowGroupCollapseProperty;
        /// <summary>
        /// AllowGroup, AllowDeleteRows and AllowResizeColumns are private bindable properties. They
        /// can be used inside this class, but no public field
        /// exposes them for outside code.
        /// </summary>
        static readonly BindableProperty AllowGroupProperty;
        /// <summary>
        /// Read-only, editor mode, delete and resize flags are plain bindable properties. Only the
        /// public ones have fields visible outside this class.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyProperty;
        public static readonly BindableProperty EditorShowModeProperty;
        static readonly BindableProperty AllowDeleteRowsProperty;
        static readonly BindableProperty AllowResizeColumnsProperty;
        public static readonly BindableProperty AutoExpandAllGroupsProperty;
        public static readonly BindableProperty AdvancedColumnLayoutProperty;
        public static readonly BindableProperty AutoBestFitColumnsProperty;
        public static readonly BindableProperty BestFitItemsCountProperty;
        public static readonly BindableProperty BestFitModeProperty;
        public static readonly BindableProperty AllowInitiallySelectedRowProperty;
        /// <summary>
        /// SelectionMode, SelectedRowHandle, SelectedItem and SelectedItems describe the selection
        /// state through separate bindable properties.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty;
        /// <summary>
        /// Every assignment passes through the coercion first, and
        /// OnSelectedRowHandleChanged sees the coerced handle, not necessarily the one assigned. If
        /// coercion yields the current value, no change callback runs.
        /// </summary>
        public static readonly BindableProperty SelectedRowHandleProperty;
        public static readonly BindableProperty SelectedItemProperty;
        public static readonly BindableProperty SelectedItemsProperty;
        public static readonly BindableProperty AllowCascadeUpdateProperty;
        public static readonly BindableProperty AllowCascadeTreeCreationProperty;
        public static readonly BindableProperty AllowVirtualHorizontalScrollingProperty;
        public static readonly BindableProperty IsVerticalScrollBarVisibleProperty;
        public static readonly BindableProperty IsHorizontalScrollBarVisibleProperty;
        public static readonly BindableProperty ReduceHeightToContentProperty;
        /// <summary>
        /// RowHeight and GroupRowHeight share OnRowHeightChanged.
        /// </summary>
        public static readonly BindableProperty RowHeightProperty;
        public static readonly BindableProperty GroupRowHeightProperty;
        public static readonly BindableProperty FullSwipeModeProperty;
        public static readonly BindableProperty ColumnHeaderHeightProperty;
        public static readonly BindableProperty IsColumnHeaderVisibleProperty;
        public static readonly BindableProperty ShowGroupedColumnsProperty;

        #endregion
        #region Events
        #region PullToRefresh & LoadMore
        /// <summary>
        /// Pull-to-refresh and load-more each pair a bool switch with an ICommand property.
        /// IsRefreshing holds the current refresh state as its own bindable value.
        /// </summary>
        public static readonly BindableProperty IsPullToRefreshEnabledProperty;
        public static readonly BindableProperty IsLoadMoreEnabledProperty;
        public static readonly BindableProperty IsRefreshingProperty;

        public static readonly BindableProperty PullToRefreshCommandProperty;
        public static readonly BindableProperty LoadMoreCommandProperty;
        #endregion PullToRefresh & LoadMore
        #region Taps
        /// <summary>
        /// Tap, confirmed tap, double tap and long press each take their own command property, so
        /// they can be bound independently.
        /// </summary>
        public static readonly BindableProperty RowTapCommandProperty;
        public static readonly BindableProperty RowTapConfirmedCommandProperty;
        public static readonly BindableProperty RowDoubleTapCommandProperty;
        public static readonly BindableProperty RowLongPressCommandProperty;
        #endregion Taps
        #region EDITING
        public static readonly BindableProperty EnableImmediatePostingProperty;
        /// <summary>
        /// Each editing state value comes as a private BindablePropertyKey and a public
        /// BindableProperty. The public field lets outside code read and bind the value, but only
        /// code holding the key, which is this class, can set it. Calling SetValue with the public
        /// property throws for read-only properties.
        /// </summary>
        static readonly BindablePropertyKey IsEditingPropertyKey;
        public static readonly BindableProperty IsEditingProperty;
        static readonly BindablePropertyKey EditColumnPropertyKey;
        public static readonly BindableProperty EditColumnProperty;
        static readonly BindablePropertyKey EditRowHandlePropertyKey;
        public static readonly BindableProperty EditRowHandleProperty;
        static readonly BindablePropertyKey EditItemPropertyKey;
        public static readonly BindableProperty EditItemProperty;
        static readonly BindablePropertyKey EditorPropertyKey;
        public static readonly BindableProperty EditorProperty;
        #endregion EDITING
        #endregion
        #region Style DPs
        public static readonly BindableProperty GroupRowTemplateProperty;
        public static readonly BindableProperty ColumnHeaderContentTemplateProperty;
        public static readonly BindableProperty TotalSummaryTemplateProperty;
        public static readonly BindableProperty GroupCaptionTemplateProperty;
        public static readonly BindableProperty SwipeItemTemplateProperty;

        public static readonly BindableProperty AllowDragDropRowsProperty;
        public static readonly BindableProperty AllowDragDropSortedRowsProperty;
        public static readonly BindableProperty RowDragPreviewTemplateProperty;
        /// <summary>
        /// The drop preview template is internal, so only code in this assembly can set it, unlike
        /// the public drag preview template.
        /// </summary>
        internal static readonly BindableProperty RowDropPreviewTemplateProperty;
        /// <summary>
        /// FilterString defaults to an empty string, not null.
        /// </summary>
        public static readonly BindableProperty FilterStringProperty;
        /// <summary>
        /// FilterExpression defaults to null.
        /// </summary>
        public static readonly BindableProperty FilterExpressionProperty;
        /// <summary>
        /// FilteringUIShowMode is internal, while the other filter properties here are public.
        /// </summary>
        internal static readonly BindableProperty FilteringUIShowModeProperty;
        public static readonly BindableProperty FilteringUITemplateProperty;
        public static readonly BindableProperty AutoFilterRowHeightProperty;
        public static readonly BindableProperty ShowAutoFilterRowProperty;
        public static readonly BindableProperty ShowFilterIconProperty;
        /// <summary>
        /// ActualFilterString uses the same private key and public property split, so bindings can
        /// observe it but only this class can change it.
        /// </summary>
        static readonly BindablePropertyKey ActualFilterStringPropertyKey;
        public static readonly BindableProperty ActualFilterStringProperty;
        public static readonly BindableProperty FilterIconColorProperty;
        public static readonly BindableProperty FixedColumnSeparatorThicknessProperty;
        /// <summary>
        /// This obsolete property copies each new value into FixedColumnSeparatorThickness.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use FixedColumnSeparatorThicknessProperty instead. This member is obsolete since v23.1 and may stop working in upcoming releases.", false)]
        public static readonly BindableProperty FixedColumnSeparatorWidthProperty;
        public static readonly BindableProperty BorderThicknessProperty;
        public static readonly BindableProperty BorderColorProperty;
        public static readonly BindableProperty VerticalLineThicknessProperty;
        public static readonly BindableProperty IndicatorColorProperty;
        public static readonly BindableProperty RowDragPreviewShadowColorProperty;

        public static readonly BindableProperty TotalSummaryHeightProperty;
        public static readonly BindableProperty TotalSummaryVisibilityProperty;

        public static readonly BindableProperty GroupSummaryTemplateProperty;

        public static readonly BindableProperty DetailFormTemplateProperty;
        public static readonly BindableProperty DetailEditFormTemplateProperty;
        public static readonly BindableProperty DetailNewItemFormTemplateProperty;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This member is obsolete since v24.1 and may stop working in upcoming releases.", false)]
        public static readonly BindableProperty RestoreCollectionsModeProperty;

        /// <summary>
        /// This key is internal rather than private, so other types in this assembly can also set
        /// VisibleRowCount. Outside the assembly it stays read-only.
        /// </summary>
        internal static readonly BindablePropertyKey VisibleRowCountPropertyKey;
        public static readonly BindableProperty VisibleRowCountProperty;

        /// <summary>
        /// ExtentWidth and ExtentHeight are read-only in the same way, settable only through their
        /// private keys.
        /// </summary>
        static readonly BindablePropertyKey ExtentWidthPropertyKey;
        public static readonly BindableProperty ExtentWidthProperty;

        static readonly BindablePropertyKey ExtentHeightPropertyKey;
        public static readonly BindableProperty ExtentHeightProperty;

        /// <summary>
        /// TopRowVisibleIndex can be changed only through its private key inside this class.
        /// </summary>
        static readonly BindablePropertyKey TopRowVisibleIndexPropertyKey;
        public static readonly BindableProperty TopRowVisibleIndexProperty;

        static readonly BPRegistrar<DataGridView> registrar;
        #endregion

        /// <summary>
        /// These appearance properties style the on-screen grid. The Export…Appearance properties
        /// above are used only by the export path.
        /// </summary>
        public static readonly BindableProperty SwipeItemAppearanceProperty;
        public static readonly BindableProperty ColumnHeaderAppearanceProperty;
        public static readonly BindableProperty CellAppearanceProperty;
        public static readonly BindableProperty GroupRowAppearanceProperty;
        public static readonly BindableProperty TotalSummaryAppearanceProperty;
        /// <summary>
        /// Backing delegate for an event declared with explicit add and remove accessors, rather
        /// than a field-like event.
        /// </summary>
        EventHandler<CustomCellAppearanceEventArgs> customCellAppearance;
        /// <summary>
        /// Event-args fields are declared here without initializers and start as null.
        /// </summary>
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
        /// <summary>
        /// Internal, so code outside this class in the same assembly can read or replace the edit
        /// row view model.
        /// </summary>
        internal EditRowViewModel currentEditRowViewModel;
        object editorInitialValue;
        bool areRowsMoving;

        /// <summary>
        /// Get-only, so it can be assigned only during construction. The ContentProperty attribute
        /// on the class sends XAML child elements of the grid into this collection.
        /// </summary>
        public GridColumnCollection Columns { get; }

        /// <summary>
        /// The body is empty. Calling it still forces the type's static constructor to run if it
        /// has not run yet, because accessing any static member triggers it.
        /// </summary>
        internal static void Init() {
        }

        /// <summary>
        /// Typed as object, so no type check happens when the value is assigned.
        /// </summary>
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
        /// <summary>
        /// A plain int wrapper; no range check appears in the getter or setter.
        /// </summary>
        public int BestFitItemsCount {
            get { return (int)GetValue(BestFitItemsCountProperty); }
            set { SetValue(BestFitItemsCountProperty, value); }
        }
        public BestFitMode BestFitMode {
            get { return (BestFitMode)GetValue(BestFitModeProperty); }
            set { SetValue(BestFitModeProperty, value); }
        }
        /// <summary>
        /// Private wrappers for the private bindable properties, so only members of this class can
        /// read or change these settings.
        /// </summary>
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
        /// <summary>
        /// The getter returns the stored value, which is the coerced handle rather than necessarily
        /// the one last assigned.
        /// </summary>
        public int SelectedRowHandle {
            get { return (int)GetValue(SelectedRowHandleProperty); }
            set { SetValue(SelectedRowHandleProperty, value); }
        }
        public object SelectedItem {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        /// <summary>
        /// Exposed as the non-generic IList, so its items are typed as object.
        /// </summary>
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
        /// <summary>
        /// Plain double wrapper. The setter forwards the value as is, and any normalization happens
        /// only in the property's own callbacks.
        /// </summary>
        public double RowHeight {
            get { return (double)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }
        public double GroupRowHeight {
            get { return (double)GetValue(GroupRowHeightProperty); }
            set { SetValue(GroupRowHeightProperty, value); }
        }
        /// <summary>
        /// Enum-typed wrapper. An out-of-range value assigned through the setter would reach
        /// SetValue unchanged, since no check happens here.
        /// </summary>
        public FullSwipeMode FullSwipeMode {
            get { return (FullSwipeMode)GetValue(FullSwipeModeProperty); }
            set { SetValue(FullSwipeModeProperty, value); }
        }
    }
}
