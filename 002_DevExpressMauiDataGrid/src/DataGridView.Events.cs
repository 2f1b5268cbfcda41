/*
 * Declares the grid's events, the bindable-property wrappers for its settings and state, and the
 * private Raise methods that fire those events. Most Raise methods return a default at once when
 * nothing is subscribed. Otherwise they fill an event-args object that is reused, invoke the
 * handlers and read back what a handler changed, such as visibility, a sort result, display text
 * or a Cancel flag. The reused args come either from lazily created fields on this grid or from
 * per-column objects on GridColumn. Many Raise methods reset those args in a finally block, even
 * when a handler throws. Subscribing to CustomCellAppearance sets a flag that the inner GridView
 * is told to re-read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Editors.Internal;
using DevExpress.Utils;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.DataGrid {
    public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
        public event EventHandler PullToRefresh;
        public event EventHandler LoadMore;
        public event EventHandler<AutoGeneratingColumnEventArgs> AutoGeneratingColumn;
        public event EventHandler<CustomFilterEventArgs> CustomFilter;
        public event EventHandler<CustomSortEventArgs> CustomSort;
        public event EventHandler<CustomGroupEventArgs> CustomGroup;
        public event EventHandler<CustomUnboundDataEventArgs> CustomUnboundData;
        public event EventHandler<CustomGroupDisplayTextEventArgs> CustomGroupDisplayText;
        public event EventHandler<CustomCellDisplayTextEventArgs> CustomCellDisplayText;
        public event EventHandler<CustomSummaryEventArgs> CustomSummary;
        /// <summary>
        /// Internal, and unlike most events here it has no cached args: RaiseCustomizeCell passes
        /// through whatever args object its caller built.
        /// </summary>
        internal event EventHandler<CustomizeCellEventArgs> CustomizeCell;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<DataGridGestureEventArgs> Tap;
        public event EventHandler<DataGridGestureEventArgs> TapConfirmed;
        public event EventHandler<DataGridGestureEventArgs> DoubleTap;
        public event EventHandler<DataGridGestureEventArgs> LongPress;
        public event EventHandler<DataGridViewScrolledEventArgs> Scrolled;
        public event EventHandler<CancelRowEventArgs> GroupCollapsing;
        public event EventHandler<RowEventArgs> GroupCollapsed;
        public event EventHandler<CancelRowEventArgs> GroupExpanding;
        public event EventHandler<RowEventArgs> GroupExpanded;
        public event EventHandler<DragRowEventArgs> DragRow;
        public event EventHandler<DropRowEventArgs> DragRowOver;
        public event EventHandler<DropRowEventArgs> DropRow;
        public event EventHandler<CompleteRowDragDropEventArgs> CompleteRowDragDrop;
        public event EventHandler<SwipeItemShowingEventArgs> SwipeItemShowing;
        public event EventHandler<ValidateCellEventArgs> ValidateCell;
        public event EventHandler<ValidationErrorEventArgs> ValidationError;
        public event EventHandler<EditorShowingEventArgs> EditorShowing;
        public event EventHandler<EditorShownEventArgs> EditorShown;
        /// <summary>
        /// Custom accessors keep ShouldRaiseCustomCellAppearance equal to whether at least one
        /// handler is attached, so GridView can be told when per-cell appearance requests start or
        /// stop being needed.
        /// </summary>
        public event EventHandler<CustomCellAppearanceEventArgs> CustomCellAppearance {
            add {
                customCellAppearance += value;
                // Only the first subscriber flips the flag and notifies GridView; later
                // subscribers skip that step but still trigger the appearance update below.
                if (!ShouldRaiseCustomCellAppearance) {
                    ShouldRaiseCustomCellAppearance = true;
                    // GridView can be null here, for example before the inner view exists; the
                    // null-conditional call then does nothing, but the flag is still stored on
                    // this grid.
                    GridView?.UpdateShouldRequestCustomCellAppearance();
                }
                // An appearance update is requested on every add, not only the first, because each
                // added handler can change the resulting cell appearance.
                GridView?.UpdateAppearance();
            }
            remove {
                customCellAppearance -= value;
                // The flag clears only when the invocation list becomes empty. Example: after two
                // handlers are added and one is removed, the list is non-null and the flag stays
                // true; removing the second makes it null and the flag becomes false.
                if (customCellAppearance == null) {
                    ShouldRaiseCustomCellAppearance = false;
                    GridView?.UpdateShouldRequestCustomCellAppearance();
                }
                GridView?.UpdateAppearance();
            }
        }
        public event EventHandler<CreateDetailFormViewModelEventArgs> CreateDetailFormViewModel;
        public event EventHandler<ValidateItemEventArgs> ValidateAndSave;
        public event EventHandler<DetailFormShowingEventArgs> DetailFormShowing;
        public event EventHandler<FilteringUIFormShowingEventArgs> FilteringUIFormShowing;

        /// <summary>
        /// Written only by the CustomCellAppearance accessors, so it mirrors whether that event has
        /// subscribers.
        /// </summary>
        internal bool ShouldRaiseCustomCellAppearance { get; private set; }
        /// <summary>
        /// Created on first use and then reused for every raise, so filtering many rows does not
        /// allocate one args object per row; the same lazy pattern is used by each args property
        /// below.
        /// </summary>
        CustomFilterEventArgs CustomFilterEventArgs {
            get => customFilterEventArgs ?? (customFilterEventArgs = new CustomFilterEventArgs());
        }
        CustomSummaryEventArgs CustomSummaryEventArgs {
            get => customSummaryEventArgs ?? (customSummaryEventArgs = new CustomSummaryEventArgs());
        }
        SelectionChangedEventArgs SelectionChangedEventArgs {
            get => selectionChangedEventArgs ?? (selectionChangedEventArgs = new SelectionChangedEventArgs());
        }
        DataGridGestureEventArgs DataGridGestureEventArgs {
            get => dataGridGestureEventArgs ?? (dataGridGestureEventArgs = new DataGridGestureEventArgs());
        }
        CancelRowEventArgs CancelRowEventArgs {
            get => cancelRowEventArgs ?? (cancelRowEventArgs = new CancelRowEventArgs());
        }
        RowEventArgs RowEventArgs {
            get => rowEventArgs ?? (rowEventArgs = new RowEventArgs());
        }
        DragRowEventArgs DragRowEventArgs {
            get => dragRowEventArgs ?? (dragRowEventArgs = new DragRowEventArgs());
        }
        DropRowEventArgs DropRowEventArgs {
            get => dropRowEventArgs ?? (dropRowEventArgs = new DropRowEventArgs());
        }
        CompleteRowDragDropEventArgs CompleteRowDragDropEventArgs {
            get => completeRowDragDropEventArgs ?? (completeRowDragDropEventArgs = new CompleteRowDragDropEventArgs());
        }
        SwipeItemShowingEventArgs SwipeItemShowingEventArgs {
            get => swipeItemShowingEventArgs ?? (swipeItemShowingEventArgs = new SwipeItemShowingEventArgs());
        }
        ValidateCellEventArgs ValidateCellEventArgs {
            get => validateCellEventArgs ?? (validateCellEventArgs = new ValidateCellEventArgs());
        }
        ValidationErrorEventArgs ValidationErrorEventArgs {
            get => validationErrorEventArgs ?? (validationErrorEventArgs = new ValidationErrorEventArgs());
        }
        EditorShowingEventArgs EditorShowingEventArgs {
            get => editorShowingEventArgs ?? (editorShowingEventArgs = new EditorShowingEventArgs());
        }
        EditorShownEventArgs EditorShownEventArgs {
            get => editorShownEventArgs ?? (editorShownEventArgs = new EditorShownEventArgs());
        }
        CustomCellAppearanceEventArgs CustomCellAppearanceEventArgs {
            get => customCellAppearanceEventArgs ?? (customCellAppearanceEventArgs = new CustomCellAppearanceEventArgs());
        }
        FilteringUIFormShowingEventArgs FilteringUIFormShowingEventArgs {
            get => filteringUIFormShowingEventArgs ?? (filteringUIFormShowingEventArgs = new FilteringUIFormShowingEventArgs());
        }
        /// <summary>
        /// Lazily created like the others; no Raise method for Scrolled uses it in this part of the
        /// class.
        /// </summary>
        DataGridViewScrolledEventArgs ScrolledEventArgs {
            get => scrolledEventArgs ?? (scrolledEventArgs = new DataGridViewScrolledEventArgs());
        }

        /// <summary>
        /// Each public setting is a thin wrapper over GetValue/SetValue on its bindable property,
        /// so bindings, styles and property-changed callbacks all go through the property system.
        /// </summary>
        public double ColumnHeaderHeight {
            get { return (double)GetValue(ColumnHeaderHeightProperty); }
            set { SetValue(ColumnHeaderHeightProperty, value); }
        }
        public bool IsColumnHeaderVisible {
            get { return (bool)GetValue(IsColumnHeaderVisibleProperty); }
            set { SetValue(IsColumnHeaderVisibleProperty, value); }
        }
        public bool ShowGroupedColumns {
            get { return (bool)GetValue(ShowGroupedColumnsProperty); }
            set { SetValue(ShowGroupedColumnsProperty, value); }
        }
        public bool IsPullToRefreshEnabled {
            get { return (bool)GetValue(IsPullToRefreshEnabledProperty); }
            set { SetValue(IsPullToRefreshEnabledProperty, value); }
        }
        public bool IsLoadMoreEnabled {
            get { return (bool)GetValue(IsLoadMoreEnabledProperty); }
            set { SetValue(IsLoadMoreEnabledProperty, value); }
        }
        public bool IsRefreshing {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }
        public ICommand PullToRefreshCommand {
            get { return (ICommand)GetValue(PullToRefreshCommandProperty); }
            set { SetValue(PullToRefreshCommandProperty, value); }
        }
        public ICommand LoadMoreCommand {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }
        public ICommand RowTapCommand {
            get { return (ICommand)GetValue(RowTapCommandProperty); }
            set { SetValue(RowTapCommandProperty, value); }
        }
        public ICommand RowTapConfirmedCommand {
            get { return (ICommand)GetValue(RowTapConfirmedCommandProperty); }
            set { SetValue(RowTapConfirmedCommandProperty, value); }
        }
        public ICommand RowDoubleTapCommand {
            get { return (ICommand)GetValue(RowDoubleTapCommandProperty); }
            set { SetValue(RowDoubleTapCommandProperty, value); }
        }
        public ICommand RowLongPressCommand {
            get { return (ICommand)GetValue(RowLongPressCommandProperty); }
            set { SetValue(RowLongPressCommandProperty, value); }
        }
        public bool EnableImmediatePosting {
            get { return (bool)GetValue(EnableImmediatePostingProperty); }
            set { SetValue(EnableImmediatePostingProperty, value); }
        }
        /// <summary>
        /// Read-only state: the private setter writes through a property key, so outside code can
        /// read and bind IsEditing but cannot assign it; the edit properties below follow the same
        /// pattern.
        /// </summary>
        public bool IsEditing {
            get { return (bool)GetValue(IsEditingProperty); }
            private set { SetValue(IsEditingPropertyKey, value); }
        }
        public GridColumn EditColumn {
            get { return (GridColumn)GetValue(EditColumnProperty); }
            private set { SetValue(EditColumnPropertyKey, value); }
        }
        public int EditRowHandle {
            get { return (int)GetValue(EditRowHandleProperty); }
            private set { SetValue(EditRowHandlePropertyKey, value); }
        }
        public object EditItem {
            get { return GetValue(EditItemProperty); }
            private set { SetValue(EditItemPropertyKey, value); }
        }
        public VisualElement Editor {
            get { return (VisualElement)GetValue(EditorProperty); }
            private set { SetValue(EditorPropertyKey, value); }
        }
        public DataTemplate GroupRowTemplate {
            get { return (DataTemplate)GetValue(GroupRowTemplateProperty); }
            set { SetValue(GroupRowTemplateProperty, value); }
        }
        public DataTemplate ColumnHeaderContentTemplate {
            get { return (DataTemplate)GetValue(ColumnHeaderContentTemplateProperty); }
            set { SetValue(ColumnHeaderContentTemplateProperty, value); }
        }
        public DataTemplate TotalSummaryTemplate {
            get { return (DataTemplate)GetValue(TotalSummaryTemplateProperty); }
            set { SetValue(TotalSummaryTemplateProperty, value); }
        }
        public DataTemplate GroupCaptionTemplate {
            get { return (DataTemplate)GetValue(GroupCaptionTemplateProperty); }
            set { SetValue(GroupCaptionTemplateProperty, value); }
        }
        public DataTemplate SwipeItemTemplate {
            get { return (DataTemplate)GetValue(SwipeItemTemplateProperty); }
            set { SetValue(SwipeItemTemplateProperty, value); }
        }
        public bool AllowDragDropRows {
            get { return (bool)GetValue(AllowDragDropRowsProperty); }
            set { SetValue(AllowDragDropRowsProperty, value); }
        }
        public bool AllowDragDropSortedRows {
            get { return (bool)GetValue(AllowDragDropSortedRowsProperty); }
            set { SetValue(AllowDragDropSortedRowsProperty, value); }
        }
        public DataTemplate RowDragPreviewTemplate {
            get { return (DataTemplate)GetValue(RowDragPreviewTemplateProperty); }
            set { SetValue(RowDragPreviewTemplateProperty, value); }
        }
        /// <summary>
        /// Internal, unlike the public drag preview template above, so it can be set only from
        /// inside the library.
        /// </summary>
        internal DataTemplate RowDropPreviewTemplate {
            get { return (DataTemplate)GetValue(RowDropPreviewTemplateProperty); }
            set { SetValue(RowDropPreviewTemplateProperty, value); }
        }
        public string FilterString {
            get { return (string)GetValue(FilterStringProperty); }
            set { SetValue(FilterStringProperty, value); }
        }
        public CriteriaOperator FilterExpression {
            get { return (CriteriaOperator)GetValue(FilterExpressionProperty); }
            set { SetValue(FilterExpressionProperty, value); }
        }
        internal PickerShowMode FilteringUIShowMode {
            get { return (PickerShowMode)GetValue(FilteringUIShowModeProperty); }
            set { SetValue(FilteringUIShowModeProperty, value); }
        }
        public DataTemplate FilteringUITemplate {
            get { return (DataTemplate)GetValue(FilteringUITemplateProperty); }
            set { SetValue(FilteringUITemplateProperty, value); }
        }
        /// <summary>
        /// Readable from outside, but only this class writes it, through its property key.
        /// </summary>
        public string ActualFilterString {
            get { return (string)GetValue(ActualFilterStringProperty); }
            private set { SetValue(ActualFilterStringPropertyKey, value); }
        }
        public bool ShowAutoFilterRow {
            get { return (bool)GetValue(ShowAutoFilterRowProperty); }
            set { SetValue(ShowAutoFilterRowProperty, value); }
        }
        public bool ShowFilterIcon {
            get { return (bool)GetValue(ShowFilterIconProperty); }
            set { SetValue(ShowFilterIconProperty, value); }
        }
        public double AutoFilterRowHeight {
            get { return (double)GetValue(AutoFilterRowHeightProperty); }
            set { SetValue(AutoFilterRowHeightProperty, value); }
        }
        public Color FilterIconColor {
            get { return (Color)GetValue(FilterIconColorProperty); }
            set { SetValue(FilterIconColorProperty, value); }
        }
        public double FixedColumnSeparatorThickness {
            get { return (double)GetValue(FixedColumnSeparatorThicknessProperty); }
            set { SetValue(FixedColumnSeparatorThicknessProperty, value); }
        }
        public Thickness BorderThickness {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }
        public Color BorderColor {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
        public double VerticalLineThickness {
            get { return (double)GetValue(VerticalLineThicknessProperty); }
            set { SetValue(VerticalLineThicknessProperty, value); }
        }
        public Color IndicatorColor {
            get { return (Color)GetValue(IndicatorColorProperty); }
            set { SetValue(IndicatorColorProperty, value); }
        }
        public Color RowDragPreviewShadowColor {
            get { return (Color)GetValue(RowDragPreviewShadowColorProperty); }
            set { SetValue(RowDragPreviewShadowColorProperty, value); }
        }
        public double TotalSummaryHeight {
            get { return (double)GetValue(TotalSummaryHeightProperty); }
            set { SetValue(TotalSummaryHeightProperty, value); }
        }
        public VisibilityState TotalSummaryVisibility {
            get { return (VisibilityState)GetValue(TotalSummaryVisibilityProperty); }
            set { SetValue(TotalSummaryVisibilityProperty, value); }
        }
        public DataTemplate GroupSummaryTemplate {
            get { return (DataTemplate)GetValue(GroupSummaryTemplateProperty); }
            set { SetValue(GroupSummaryTemplateProperty, value); }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("This member is obsolete since v24.1 and may stop working in upcoming releases.", false)]
        public RestoreCollectionsMode RestoreCollectionsMode {
            get { return (RestoreCollectionsMode)GetValue(RestoreCollectionsModeProperty); }
            set { SetValue(RestoreCollectionsModeProperty, value); }
        }
        public SwipeItemAppearance SwipeItemAppearance {
            get { return (SwipeItemAppearance)GetValue(SwipeItemAppearanceProperty); }
            set { SetValue(SwipeItemAppearanceProperty, value); }
        }
        public ColumnHeaderAppearance ColumnHeaderAppearance {
            get { return (ColumnHeaderAppearance)GetValue(ColumnHeaderAppearanceProperty); }
            set { SetValue(ColumnHeaderAppearanceProperty, value); }
        }
        public CellAppearance CellAppearance {
            get { return (CellAppearance)GetValue(CellAppearanceProperty); }
            set { SetValue(CellAppearanceProperty, value); }
        }
        public GroupRowAppearance GroupRowAppearance {
            get { return (GroupRowAppearance)GetValue(GroupRowAppearanceProperty); }
            set { SetValue(GroupRowAppearanceProperty, value); }
        }
        public TotalSummaryAppearance TotalSummaryAppearance {
            get { return (TotalSummaryAppearance)GetValue(TotalSummaryAppearanceProperty); }
            set { SetValue(TotalSummaryAppearanceProperty, value); }
        }
        public DataTemplate DetailFormTemplate {
            get { return (DataTemplate)GetValue(DetailFormTemplateProperty); }
            set { SetValue(DetailFormTemplateProperty, value); }
        }
        public DataTemplate DetailEditFormTemplate {
            get { return (DataTemplate)GetValue(DetailEditFormTemplateProperty); }
            set { SetValue(DetailEditFormTemplateProperty, value); }
        }
        public DataTemplate DetailNewItemFormTemplate {
            get { return (DataTemplate)GetValue(DetailNewItemFormTemplateProperty); }
            set { SetValue(DetailNewItemFormTemplateProperty, value); }
        }
        /// <summary>
        /// The setter is internal rather than private, so other library classes can update the
        /// visible row count and the extent sizes below.
        /// </summary>
        public int VisibleRowCount {
            get { return (int)GetValue(VisibleRowCountProperty); }
            internal set { SetValue(VisibleRowCountPropertyKey, value); }
        }
        public double ExtentWidth {
            get { return (double)GetValue(ExtentWidthProperty); }
            internal set { SetValue(ExtentWidthPropertyKey, value); }
        }
        public double ExtentHeight {
            get { return (double)GetValue(ExtentHeightProperty); }
            internal set { SetValue(ExtentHeightPropertyKey, value); }
        }
        /// <summary>
        /// Only this class can change the top visible row index; callers can read or bind it.
        /// </summary>
        public int TopRowVisibleIndex {
            get { return (int)GetValue(TopRowVisibleIndexProperty); }
            private set { SetValue(TopRowVisibleIndexPropertyKey, value); }
        }
        internal object FreeTemplatedViewsCache { get; set; }

        /// <summary>
        /// Both refresh and load-more carry EventArgs.Empty, so handlers get no data beyond the
        /// sender.
        /// </summary>
        void RaisePullToRefresh() {
            if(PullToRefresh != null) PullToRefresh(this, EventArgs.Empty);
        }
        void RaiseLoadMore() {
            if(LoadMore != null) LoadMore(this, EventArgs.Empty);
        }
        /// <summary>
        /// Builds fresh args for each column rather than reusing a cached instance. Returns true
        /// when nothing is subscribed or no handler set Cancel, and false only when Cancel was set.
        /// </summary>
        bool RaiseAutoGeneratingColumn(GridColumn gridColumn) {
            if(AutoGeneratingColumn != null) {
                AutoGeneratingColumnEventArgs args = new AutoGeneratingColumnEventArgs(gridColumn);
                AutoGeneratingColumn(this, args);
                return !args.Cancel;
            }
            return true;
        }
        /// <summary>
        /// Lets handlers override the built-in visibility of one source row. Example: the standard
        /// filter passes visible = true, a handler sets Visible = false, and the method returns
        /// false; with no subscribers the input true comes back unchanged.
        /// </summary>
        bool RaiseCustomRowFilter(int sourceIndex, object item, bool visible) {
            if(CustomFilter == null) return visible;
            try {
                // Set loads the row's index, item and current visibility into the shared args
                // before any handler sees them.
                CustomFilterEventArgs.Set(sourceIndex, item, visible);
                CustomFilter(this, CustomFilterEventArgs);
                return CustomFilterEventArgs.Visible;
            } finally {
                CustomFilterEventArgs.Clear();
            }
        }
        /// <summary>
        /// Returns null when nothing is subscribed, which lets the caller tell "no custom
        /// comparison" apart from any integer result. The args belong to the column, so each column
        /// keeps its own instance.
        /// </summary>
        int? RaiseCustomColumnSort(GridColumn column, int sourceIndex1, int sourceIndex2, object value1, object value2) {
            if(CustomSort == null) return null;
            CustomSortEventArgs args = column.CustomSortEventArgs;
            try {
                // Both rows' source indices and values go in together, because a handler compares
                // the two rows as a pair.
                args.Set(sourceIndex1, sourceIndex2, value1, value2);
                CustomSort(this, args);
                return args.Result;
            } finally {
                args.Clear();
            }
        }
        /// <summary>
        /// Same per-column, set-invoke-clear pattern as the sort raise. Null means no handler is
        /// attached; otherwise GroupsEqual is whatever the handler left there, which may itself be
        /// null.
        /// </summary>
        bool? RaiseCustomColumnGroup(GridColumn column, int sourceIndex1, int sourceIndex2, object value1, object value2) {
            if(CustomGroup == null) return null;
            CustomGroupEventArgs args = column.CustomGroupEventArgs;
            try {
                args.Set(sourceIndex1, sourceIndex2, value1, value2);
                CustomGroup(this, args);
                return args.GroupsEqual;
            } finally {
                args.Clear();
            }
        }
        /// <summary>
        /// Read path for unbound column values. The incoming value is returned unchanged when
        /// nothing is subscribed or when the field name matches no column. Example: a field absent
        /// from Columns returns its input value untouched.
        /// </summary>
        object RaiseGetCustomUnboundColumnData(string fieldName, int sourceIndex, object value) {
            if(CustomUnboundData == null) return value;
            GridColumn column = Columns[fieldName];
            if(column == null) return value;
            CustomUnboundDataEventArgs args = column.CustomUnboundDataEventArgs;
            try {
                // The trailing true marks this as a get request. The row item is looked up by
                // source index, so the handler sees the data object as well as the index.
                args.Set(sourceIndex, GetRowItemBySourceIndex(sourceIndex), value, true);
                CustomUnboundData(this, args);
                return args.Value;
            } finally {
                args.Clear();
            }
        }
        /// <summary>
        /// Write path: the same args are filled with false as the last argument, and nothing is
        /// read back afterwards. The handler alone decides what to do with the value.
        /// </summary>
        void RaiseSetCustomUnboundColumnData(string fieldName, int sourceIndex, object value) {
            if(CustomUnboundData == null) return;
            GridColumn column = Columns[fieldName];
            if(column == null) return;
            CustomUnboundDataEventArgs args = column.CustomUnboundDataEventArgs;
            try {
                args.Set(sourceIndex, GetRowItemBySourceIndex(sourceIndex), value, false);
                CustomUnboundData(this, args);
            } finally {
                args.Clear();
            }
        }
        /// <summary>
        /// With no subscribers, the text already formatted by the caller is returned as is;
        /// otherwise the handler may replace DisplayText for that group row.
        /// </summary>
        string RaiseCustomGroupDisplayText(GridColumn column, int rowHandle, object value, string displayText) {
            if(CustomGroupDisplayText == null) return displayText;
            CustomGroupDisplayTextEventArgs args = column.CustomGroupDisplayTextEventArgs;
            try {
                args.Set(rowHandle, value, displayText);
                CustomGroupDisplayText(this, args);
                return args.DisplayText;
            } finally {
                args.Clear();
            }
        }
        /// <summary>
        /// Same contract as the group display text raise, but for data cells. The args come from
        /// the column, so formatting a cell does not touch other columns' args.
        /// </summary>
        string RaiseCustomCellDisplayText(GridColumn column, int rowHandle, object value, string displayText) {
            if(CustomCellDisplayText == null) return displayText;
            CustomCellDisplayTextEventArgs args = column.CustomCellDisplayTextEventArgs;
            try {
                args.Set(rowHandle, value, displayText);
                CustomCellDisplayText(this, args);
                return args.DisplayText;
            } finally {
                args.Clear();
            }
        }
        /// <summary>
        /// No reuse or cleanup happens here; the caller creates and owns the args object.
        /// </summary>
        void RaiseCustomizeCell(CustomizeCellEventArgs args) {
            if(CustomizeCell != null) {
                CustomizeCell(this, args);
            }
        }
        /// <summary>
        /// Called once per summary stage and spans the whole calculation. The wrapper is filled
        /// only at Start and cleared only at Finalize, so calls in between see the state set at
        /// Start. There is no finally block, so if a handler throws, that state stays until the
        /// next Start.
        /// </summary>
        void RaiseCustomSummary(DevExpress.Data.CustomSummaryEventArgs e) {
            if(CustomSummary == null) return;
            if(e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start) CustomSummaryEventArgs.Set(e);
            CustomSummary(this, CustomSummaryEventArgs);
            if(e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize)
                CustomSummaryEventArgs.Clear();
        }
        /// <summary>
        /// Both sequences must be non-null, because ToList is called on them. ToList copies them
        /// into new lists, so later changes to the source collections do not alter what handlers
        /// receive. SelectedRowHandle and SelectedItem are read when the event is raised.
        /// </summary>
        internal void RaiseSelectionChanged(IEnumerable<object> oldValue, IEnumerable<object> newValue) {
            if(SelectionChanged == null) return;
            try {
                SelectionChangedEventArgs.Set(SelectedRowHandle, SelectedItem, newValue.ToList(), oldValue.ToList());
                SelectionChanged(this, SelectionChangedEventArgs);
            } finally {
                SelectionChangedEventArgs.Clear();
            }
        }
        /// <summary>
        /// The four gesture raises share one args instance. Each fills it with this grid, the row
        /// handle, the field name and the tapped element, then clears it in finally.
        /// </summary>
        void RaiseTap(int rowHandle, string fieldName, DataGridElement element) {
            if(Tap == null) return;
            try {
                DataGridGestureEventArgs.Set(this, rowHandle, fieldName, element);
                Tap(this, DataGridGestureEventArgs);
            } finally {
                DataGridGestureEventArgs.Clear();
            }
        }
        void RaiseTapConfirmed(int rowHandle, string fieldName, DataGridElement element) {
            if(TapConfirmed == null) return;
            try {
                DataGridGestureEventArgs.Set(this, rowHandle, fieldName, element);
                TapConfirmed(this, DataGridGestureEventArgs);
            } finally {
                DataGridGestureEventArgs.Clear();
            }
        }
        void RaiseDoubleTap(int rowHandle, string fieldName, DataGridElement element) {
            if(DoubleTap == null) return;
            try {
                DataGridGestureEventArgs.Set(this, rowHandle, fieldName, element);
                DoubleTap(this, DataGridGestureEventArgs);
            } finally {
                DataGridGestureEventArgs.Clear();
            }
        }
        void RaiseLongPress(int rowHandle, string fieldName, DataGridElement element) {
            if(LongPress == null) return;
            try {
                DataGridGestureEventArgs.Set(this, rowHandle, fieldName, element);
                LongPress(this, DataGridGestureEventArgs);
            } finally {
                DataGridGestureEventArgs.Clear();
            }
        }
        /// <summary>
        /// Returns true, meaning collapse goes ahead, when nothing is subscribed or no handler set
        /// Cancel. Nothing clears these args afterwards, so the row handle stays in them until the
        /// next Set.
        /// </summary>
        bool RaiseGroupCollapsing(int rowHandle) {
            if(GroupCollapsing == null) return true;
            CancelRowEventArgs.Set(rowHandle);
            GroupCollapsing(this, CancelRowEventArgs);
            return !CancelRowEventArgs.Cancel;
        }
        /// <summary>
        /// Notification only, raised with the shared RowEventArgs and with nothing read back.
        /// </summary>
        void RaiseGroupCollapsed(int rowHandle) {
            if(GroupCollapsed == null) return;
            RowEventArgs.Set(rowHandle);
            GroupCollapsed(this, RowEventArgs);
        }
        /// <summary>
        /// Uses the same CancelRowEventArgs instance as the collapsing event, filled for this row
        /// handle by Set before the handlers run.
        /// </summary>
        bool RaiseGroupExpanding(int rowHandle) {
            if(GroupExpanding == null) return true;
            CancelRowEventArgs.Set(rowHandle);
            GroupExpanding(this, CancelRowEventArgs);
            return !CancelRowEventArgs.Cancel;
        }
        /// <summary>
        /// Counterpart of the collapsed raise; it also shares the RowEventArgs instance.
        /// </summary>
        void RaiseGroupExpanded(int rowHandle) {
            if(GroupExpanded == null) return;
            RowEventArgs.Set(rowHandle);
            GroupExpanded(this, RowEventArgs);
        }
        /// <summary>
        /// Asked when a row drag starts. It returns true when nothing is subscribed, and false only
        /// if a handler sets Cancel.
        /// </summary>
        bool RaiseDragRow(int rowHandle) {
            if(DragRow == null) return true;
            try {
                DragRowEventArgs.Set(this, rowHandle);
                DragRow(this, DragRowEventArgs);
                return !DragRowEventArgs.Cancel;
            } finally {
                DragRowEventArgs.Clear();
            }
        }
        /// <summary>
        /// Asked while a dragged row is over a target. It shares DropRowEventArgs with the drop
        /// raise, and the finally block resets those args after each call so a drop never sees
        /// stale over-state.
        /// </summary>
        bool RaiseDragRowOver(int fromRowHandle, int toRowHandle) {
            if(DragRowOver == null) return true;
            try {
                DropRowEventArgs.Set(this, fromRowHandle, toRowHandle);
                DragRowOver(this, DropRowEventArgs);
                return !DropRowEventArgs.Cancel;
            } finally {
                DropRowEventArgs.Clear();
            }
        }
        /// <summary>
        /// Final drop check for the move from fromRowHandle to toRowHandle. With no subscribers the
        /// drop is allowed; a handler can refuse it by setting Cancel, and the method then returns
        /// false.
        /// </summary>
        bool RaiseDropRow(int fromRowHandle, int toRowHandle) {
            if(DropRow == null) return true;
            try {
                DropRowEventArgs.Set(this, fromRowHandle, toRowHandle);
                DropRow(this, DropRowEventArgs);
                return !DropRowEventArgs.Cancel;
            } finally {
                DropRowEventArgs.Clear();
            }
        }
    }
}
