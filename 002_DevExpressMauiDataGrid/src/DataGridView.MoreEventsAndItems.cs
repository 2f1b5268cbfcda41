/*
 * Raises the grid's events and keeps older public members working as thin forwarders to their
 * newer counterparts. Most Raise methods reuse one shared event-args object per event: they fill
 * it with Set, invoke the handlers and call Clear in a finally block, so a throwing handler still
 * leaves the args empty. Methods that report cancellation return true when nothing is subscribed,
 * so callers go ahead by default. The legacy events are adapted through a single bridging handler,
 * attached to the newer event on first subscription, which copies values between the two args
 * types.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Data;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.DataGrid {
    public partial class DataGridView : View, IDataGrid, IAppearanceOwner, IGridDataProvider, ICellDataProvider, IFilteringUIFormOwner {
        /// <summary>
        /// Does nothing when no handler is attached; otherwise the shared args carry both row
        /// handles to the handlers and are cleared afterwards, even if a handler throws.
        /// </summary>
        void RaiseCompleteRowDragDrop(int fromRowHandle, int toRowHandle) {
            if (CompleteRowDragDrop == null) return;
            try {
                CompleteRowDragDropEventArgs.Set(this, fromRowHandle, toRowHandle);
                CompleteRowDragDrop(this, CompleteRowDragDropEventArgs);
            }
            finally {
                CompleteRowDragDropEventArgs.Clear();
            }
        }

        /// <summary>
        /// Returns whether the swipe item may be shown: true with no subscribers, otherwise the
        /// negation of Cancel as the handlers left it. Cancel is read inside the try because Clear
        /// in the finally block runs after that value has been captured.
        /// </summary>
        internal bool RaiseSwipeItemShowing(GridSwipeItem swipeItem, int rowHandle, object item, bool isStartSwipeItem) {
            if(SwipeItemShowing == null) 
                return true;
            try {
                SwipeItemShowingEventArgs.Set(swipeItem, rowHandle, item, isStartSwipeItem);
                SwipeItemShowing(this, SwipeItemShowingEventArgs);
                return !SwipeItemShowingEventArgs.Cancel;
            }
            finally {
                SwipeItemShowingEventArgs.Clear();
            }
        }

        /// <summary>
        /// Returns the handlers' ErrorContent, or null when no one subscribes. The caller cannot
        /// tell that case from handlers that left ErrorContent unset, since both yield null.
        /// </summary>
        string RaiseValidateCell(object value, object oldValue, object rowItem, string fieldName, int rowHandle) {
            if (ValidateCell == null) return null;
            try {
                ValidateCellEventArgs.Set(value, oldValue, rowItem, fieldName, rowHandle);
                ValidateCell(this, ValidateCellEventArgs);
                return ValidateCellEventArgs.ErrorContent;
            }
            finally {
                ValidateCellEventArgs.Clear();
            }
        }

        /// <summary>
        /// Fills the shared args and invokes the handlers, with no try/finally and no Clear, so the
        /// args keep the error text after the call.
        /// </summary>
        void RaiseValidationError(string errorContent) {
            if (ValidationError == null) return;
            ValidationErrorEventArgs.Set(errorContent);
            ValidationError(this, ValidationErrorEventArgs);
        }

        /// <summary>
        /// The row item is looked up only when a handler exists, so an unsubscribed grid skips
        /// GetRowItem entirely. Returns true to allow the editor unless a handler sets Cancel.
        /// </summary>
        bool RaiseEditorShowing(int rowHandle, string fieldName) {
            if (EditorShowing == null) return true;
            try {
                object item = GetRowItem(rowHandle);
                EditorShowingEventArgs.Set(rowHandle, fieldName, item);
                EditorShowing(this, EditorShowingEventArgs);
                return !EditorShowingEventArgs.Cancel;
            }
            finally {
                EditorShowingEventArgs.Clear();
            }
        }

        /// <summary>
        /// Needs both a subscriber and an active Editor. The args take the edit row handle, edit
        /// column field name and edit item from the grid's current edit state, so this must run
        /// while that state is set.
        /// </summary>
        internal void RaiseEditorShown(object value) {
            if (EditorShown == null || (object)Editor == null) return;
            try {
                EditorShownEventArgs.Set(Editor, EditRowHandle, EditColumn.FieldName, EditItem, value);
                EditorShown(this, EditorShownEventArgs);
            }
            finally {
                EditorShownEventArgs.Clear();
            }
        }

        /// <summary>
        /// Turns a visible column index into a column, then hands off to the row-visible-index
        /// overload. That overload converts the row index to a handle and calls the row-handle
        /// version, where the work happens.
        /// </summary>
        internal CustomCellAppearanceEventArgs RaiseCustomCellAppearance(int rowVisibleIndex, int columnIndex) {
            var column = GetColumnByVisibleIndex(columnIndex);
            return RaiseCustomCellAppearanceForRowVisibleIndex(rowVisibleIndex, column);
        }

        internal CustomCellAppearanceEventArgs RaiseCustomCellAppearanceForRowVisibleIndex(int rowVisibleIndex, GridColumn column) {
            return RaiseCustomCellAppearanceForRowHandle(GetRowHandleByVisibleIndex(rowVisibleIndex), column); ;
        }

        /// <summary>
        /// Starts the args from the column's ActualAppearance, the row's selection state and a
        /// lambda that returns the already fetched item. Unlike the other raisers, this one fills
        /// the args even when no handler subscribes.
        /// </summary>
        internal CustomCellAppearanceEventArgs RaiseCustomCellAppearanceForRowHandle(int rowHandle, GridColumn column) {
            try {
                object item = GetRowItem(rowHandle);
                CustomCellAppearanceEventArgs.Set(column.ActualAppearance, rowHandle, column, SelectionController.IsSelected(rowHandle), () => item);
                if(customCellAppearance != null)
                    customCellAppearance(this, CustomCellAppearanceEventArgs);
            }
            finally {
                CustomCellAppearanceEventArgs.Clear();
            }
            // The shared args object itself is returned, and this line runs after the finally
            // block has called Clear on it.
            return CustomCellAppearanceEventArgs;
        }

        /// <summary>
        /// Builds a fresh args object on every call instead of reusing a shared one, and returns it
        /// whether or not a handler ran. The caller therefore always gets the item, source index,
        /// context, change type and update callback back.
        /// </summary>
        ValidateItemEventArgs RaiseValidateAndSave(object item, int sourceIndex, object context, DataChangeType dataChangeType, Action onForceUpdate) {
            var args = new ValidateItemEventArgs(item, sourceIndex, context, dataChangeType, onForceUpdate);
            if(ValidateAndSave != null)
                ValidateAndSave(this, args);
            return args;
        }
        /// <summary>
        /// Returns null when unsubscribed; otherwise returns whatever Result the handlers set on a
        /// new args object.
        /// </summary>
        DetailFormViewModelBase RaiseCreateDetailFormViewModel(object item, DetailFormType detailFormType) {
            if(CreateDetailFormViewModel == null)
                return null;
            var args = new CreateDetailFormViewModelEventArgs(item, detailFormType);
            CreateDetailFormViewModel(this, args);
            return args.Result;
        }
        /// <summary>
        /// Uses a new args object per call; true means the detail form may be shown.
        /// </summary>
        bool RaiseDetailFormShowing(object content, DetailFormViewModelBase viewModel, DetailFormType detailFormType) {
            if (DetailFormShowing == null) return true;
            var args = new DetailFormShowingEventArgs(content, viewModel, detailFormType);
            DetailFormShowing(this, args);
            return !args.Cancel;
        }
        /// <summary>
        /// The form is read from the view model and passed alongside it; true lets the filtering
        /// form open unless a handler cancels.
        /// </summary>
        bool RaiseFilteringUIFormShowing(DevExpress.Maui.Core.FilteringUIFormViewModel viewModel) {
            if(FilteringUIFormShowing == null)
                return true;
            try {
                FilteringUIFormShowingEventArgs.Set(viewModel.Form, viewModel);
                FilteringUIFormShowing(this, FilteringUIFormShowingEventArgs);
                return !FilteringUIFormShowingEventArgs.Cancel;
            } finally {
                FilteringUIFormShowingEventArgs.Clear();
            }
        }
        /// <summary>
        /// The caller passes first and last visible row indexes, and both are turned into row
        /// handles before the args are filled. The shared args are not cleared afterwards.
        /// </summary>
        internal void RaiseScrolled(double deltaX, double deltaY, double offsetX, double offsetY, int firstVisibleRowIndex, int lastVisibleRowIndex, double viewportWidth, double viewportHeight, double extentWidth, double extentHeight) {
            if (Scrolled == null)
                return;
            ScrolledEventArgs.Set(deltaX, deltaY, offsetX, offsetY, GetRowHandleByVisibleIndex(firstVisibleRowIndex), GetRowHandleByVisibleIndex(lastVisibleRowIndex), viewportWidth, viewportHeight, extentWidth, extentHeight);
            Scrolled(this, ScrolledEventArgs);
        }

        /// <summary>
        /// Wraps a bindable property, so reads and writes go through GetValue and SetValue on
        /// FixedColumnSeparatorWidthProperty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use FixedColumnSeparatorThickness instead. This member is obsolete since v23.1 and may stop working in upcoming releases.", false)]
        public double FixedColumnSeparatorWidth {
            get { return (double)GetValue(FixedColumnSeparatorWidthProperty); }
            set { SetValue(FixedColumnSeparatorWidthProperty, value); }
        }

        /// <summary>
        /// The Obsolete attribute's error flag is true, so any use fails to compile. Reflection
        /// access reaches a getter that throws NotSupportedException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use VisibleRowCount instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", true)]
        public int RowCount { get { throw new NotSupportedException(); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use AutoExpandAllGroups instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public bool GroupsInitiallyExpanded { get => AutoExpandAllGroups; set => AutoExpandAllGroups = value; }
        /// <summary>
        /// An auto-property that no code in this class reads, so setting it changes nothing here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This property is not used anymore. The view is now updated asynchronously through Dispatcher. So, you can safely remove this property from your code. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public bool IsUpdateLocked { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use GetRowItem instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public object GetItem(int itemHandle) => GetRowItem(itemHandle);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use GetRowItemBySourceIndex instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public object GetItemBySourceIndex(int sourceItemIndex) => GetRowItemBySourceIndex(sourceItemIndex);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use GetRowVisibleIndex instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public int GetVisibleIndexByRowHandle(int rowHandle) => GetRowVisibleIndex(rowHandle);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use GetRowSourceIndex instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public int GetSourceRowIndex(int rowHandle) => GetRowSourceIndex(rowHandle);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use FindRowHandle instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public int FindRowByValue(string fieldName, object value) => FindRowHandle(fieldName, value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use FindRowHandle instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public int FindRowByItem(object item) => FindRowHandle(item);

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use FindRowHandle instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public int FindRow(Predicate<object> predicate) => FindRowHandle(predicate);

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use MoveRow instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public void MoveItem(int fromRowHandle, int toRowHandle, Action completion = null) => MoveRow(fromRowHandle, toRowHandle, completion);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use GetGroupDisplayText instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public string GetGroupDisplayValue(int groupRowHandle) => GetGroupDisplayText(groupRowHandle);

        /// <summary>
        /// The first add subscribes one bridging lambda to CustomUnboundData, and the flag stops
        /// later adds from attaching more. The bridge turns the source index into a row handle,
        /// runs the legacy handlers and copies args.Value back into e.Value. Remove only detaches
        /// from the legacy delegate; the bridge stays on CustomUnboundData. With no legacy handlers
        /// left, ?.Invoke skips the call and the bridge writes back the args' Value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use CustomUnboundData instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public event EventHandler<GridColumnDataEventArgs> CustomUnboundColumnData {
            add {
                if (!useCustomUnboundColumnData) {
                    useCustomUnboundColumnData = true;
                    CustomUnboundData += (s, e) => {
                        GridColumnDataEventArgs args = new GridColumnDataEventArgs(e.Column, e.Item, GetRowHandle(e.SourceIndex), e.Value, e.IsGetData);
                        customUnboundColumnData?.Invoke(s, args);
                        e.Value = args.Value;
                    };
                }
                customUnboundColumnData += value;
            }
            remove {
                customUnboundColumnData -= value;
            }
        }

        /// <summary>
        /// Works like the unbound-data adapter above. The legacy args start with the current
        /// display text and value plus a cell index built from row handle and field name. Only
        /// DisplayText is copied back, so a handler's change to Value is dropped. With no handlers
        /// left, the original text is written back unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use CustomCellDisplayText instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public event EventHandler<CustomizeCellDisplayTextEventArgs> CustomizeCellDisplayText {
            add {
                if (!useCustomizeCellDisplayText) {
                    useCustomizeCellDisplayText = true;
                    CustomCellDisplayText += (s, e) => {
                        CustomizeCellDisplayTextEventArgs args = new CustomizeCellDisplayTextEventArgs {
                            DisplayText = e.DisplayText,
                            Value = e.Value,
                            Index = new CellIndex(e.RowHandle, e.Column.FieldName)
                        };
                        customizeCellDisplayText?.Invoke(s, args);
                        e.DisplayText = args.DisplayText;
                    };
                }
                customizeCellDisplayText += value;
            }
            remove {
                customizeCellDisplayText -= value;
            }
        }
        /// <summary>
        /// Needs no adapter because both events share the same args type, so add and remove forward
        /// directly to CustomSummary.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use CustomSummary instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public event EventHandler<CustomSummaryEventArgs> CalculateCustomSummary {
            add { CustomSummary += value; }
            remove { CustomSummary -= value; }
        }
        /// <summary>
        /// The bridge copies the legacy args' Cancel back to EditorShowing. RaiseEditorShowing then
        /// negates it: a legacy handler that sets Cancel stops the editor, and the bridge alone
        /// leaves Cancel as the legacy args' initial value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use EditorShowing instead. This member is obsolete since v22.2 and may stop working in upcoming releases.", false)]
        public event EventHandler<ShowingEditorEventArgs> ShowingEditor {
            add {
                if (!useShowingEditor) {
                    useShowingEditor = true;
                    EditorShowing += (s, e) => {
                        ShowingEditorEventArgs args = new ShowingEditorEventArgs(e.RowHandle, e.FieldName, e.Item);
                        showingEditor?.Invoke(s, args);
                        e.Cancel = args.Cancel;
                    };
                }
                showingEditor += value;
            }
            remove {
                showingEditor -= value;
            }
        }
    }
}
