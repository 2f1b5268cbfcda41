// Stand-in for the suite's grid column base (GridColumn) and its collection: the bindable settings the
// grid's own files and the app read and bind (field, caption, width, sorting, grouping, auto filter,
// appearance, best fit), and the editor hooks the column types override.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.DataGrid {
    public abstract class GridColumn : BindableObject, IDataGrid.IColumn {
        static readonly string[] UnboundProperties = { nameof(UnboundType), nameof(UnboundExpression) };
        static readonly string[] StyleProperties = { nameof(BackgroundColor), nameof(HorizontalContentAlignment), nameof(VerticalContentAlignment), nameof(HeaderFontSize), nameof(HeaderFontAttributes), nameof(HeaderFontColor) };
        static readonly string[] FilterProperties = { nameof(AutoFilterValue), nameof(AllowAutoFilter), nameof(AutoFilterCondition), nameof(FilterMode) };
        public static readonly BindableProperty FieldNameProperty = Create(nameof(FieldName), typeof(string), null);
        public static readonly BindableProperty CaptionProperty = Create(nameof(Caption), typeof(string), null);
        public static readonly BindableProperty IsVisibleProperty = Create(nameof(IsVisible), typeof(bool), true);
        public static readonly BindableProperty WidthProperty = Create(nameof(Width), typeof(GridLength), GridLength.Auto);
        public static readonly BindableProperty MinWidthProperty = Create(nameof(MinWidth), typeof(double), 0d);
        public static readonly BindableProperty MaxWidthProperty = Create(nameof(MaxWidth), typeof(double), double.PositiveInfinity);
        public static readonly BindableProperty SortOrderProperty = Create(nameof(SortOrder), typeof(DataSortOrder), DataSortOrder.None);
        public static readonly BindableProperty SortIndexProperty = Create(nameof(SortIndex), typeof(int), -1);
        public static readonly BindableProperty IsGroupedProperty = Create(nameof(IsGrouped), typeof(bool), false);
        public static readonly BindableProperty GroupIntervalProperty = Create(nameof(GroupInterval), typeof(DataGroupInterval), DataGroupInterval.Default);
        public static readonly BindableProperty AllowSortProperty = Create(nameof(AllowSort), typeof(bool?), null);
        public static readonly BindableProperty IsReadOnlyProperty = Create(nameof(IsReadOnly), typeof(bool), false);
        public static readonly BindableProperty DisplayFormatProperty = Create(nameof(DisplayFormat), typeof(string), null);
        public static readonly BindableProperty GroupCaptionDisplayFormatProperty = Create(nameof(GroupCaptionDisplayFormat), typeof(string), null);
        public static readonly BindableProperty UnboundTypeProperty = Create(nameof(UnboundType), typeof(UnboundDataType), UnboundDataType.Bound);
        public static readonly BindableProperty UnboundExpressionProperty = Create(nameof(UnboundExpression), typeof(string), null);
        public static readonly BindableProperty AllowAutoFilterProperty = Create(nameof(AllowAutoFilter), typeof(bool), true);
        public static readonly BindableProperty AutoFilterValueProperty = Create(nameof(AutoFilterValue), typeof(object), null);
        public static readonly BindableProperty AutoFilterConditionProperty = Create(nameof(AutoFilterCondition), typeof(DataFilterCondition?), null);
        public static readonly BindableProperty ImmediateUpdateAutoFilterProperty = Create(nameof(ImmediateUpdateAutoFilter), typeof(bool), true);
        public static readonly BindableProperty FilterModeProperty = Create(nameof(FilterMode), typeof(DataFilterMode), DataFilterMode.Value);
        public static readonly BindableProperty ShowFilterIconProperty = Create(nameof(ShowFilterIcon), typeof(bool?), null);
        public static readonly BindableProperty FixedStyleProperty = Create(nameof(FixedStyle), typeof(FixedStyle), FixedStyle.None);
        public static readonly BindableProperty RowProperty = Create(nameof(Row), typeof(int), 0);
        public static readonly BindableProperty ColumnProperty = Create(nameof(Column), typeof(int), 0);
        public static readonly BindableProperty RowSpanProperty = Create(nameof(RowSpan), typeof(int), 1);
        public static readonly BindableProperty ColumnSpanProperty = Create(nameof(ColumnSpan), typeof(int), 1);
        public static readonly BindableProperty HeaderContentTemplateProperty = Create(nameof(HeaderContentTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty GroupCaptionTemplateProperty = Create(nameof(GroupCaptionTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty TotalSummaryTemplateProperty = Create(nameof(TotalSummaryTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty HeaderCaptionLineBreakModeProperty = Create(nameof(HeaderCaptionLineBreakMode), typeof(LineBreakMode), LineBreakMode.TailTruncation);
        public static readonly BindableProperty HeaderFontSizeProperty = Create(nameof(HeaderFontSize), typeof(double), -1d);
        public static readonly BindableProperty HeaderFontAttributesProperty = Create(nameof(HeaderFontAttributes), typeof(FontAttributes), FontAttributes.None);
        public static readonly BindableProperty HeaderFontColorProperty = Create(nameof(HeaderFontColor), typeof(Color), null);
        public static readonly BindableProperty BackgroundColorProperty = Create(nameof(BackgroundColor), typeof(Color), null);
        public static readonly BindableProperty HorizontalContentAlignmentProperty = Create(nameof(HorizontalContentAlignment), typeof(TextAlignment), TextAlignment.Start);
        public static readonly BindableProperty VerticalContentAlignmentProperty = Create(nameof(VerticalContentAlignment), typeof(TextAlignment), TextAlignment.Center);
        public static readonly BindableProperty ExportCellAppearanceProperty = Create(nameof(ExportCellAppearance), typeof(ExportBrickAppearance), null);
        public static readonly BindableProperty ExportColumnHeaderAppearanceProperty = Create(nameof(ExportColumnHeaderAppearance), typeof(ExportBrickAppearance), null);
        public static readonly BindableProperty ExportTotalSummaryAppearanceProperty = Create(nameof(ExportTotalSummaryAppearance), typeof(ExportBrickAppearance), null);
        static BindableProperty Create(string name, Type type, object defaultValue) => BindableProperty.Create(name, type, typeof(GridColumn), defaultValue);

        protected GridColumn() { ActualAppearance = new GridColumnActualAppearance(this); }

        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        /// <summary>The caption, or the field name split at its capitals when no caption is set.</summary>
        public string ActualCaption => Caption ?? System.Text.RegularExpressions.Regex.Replace(FieldName ?? string.Empty, "(?<=[a-z])(?=[A-Z])", " ");
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double MinWidth { get => (double)GetValue(MinWidthProperty); set => SetValue(MinWidthProperty, value); }
        public double MaxWidth { get => (double)GetValue(MaxWidthProperty); set => SetValue(MaxWidthProperty, value); }
        internal GridLength ActualWidth => Width;
        /// <summary>The width the last best-fit pass measured for an Auto column.</summary>
        public double BestFitWidth { get; internal set; } = -1;
        public DataSortOrder SortOrder { get => (DataSortOrder)GetValue(SortOrderProperty); set => SetValue(SortOrderProperty, value); }
        public int SortIndex { get => (int)GetValue(SortIndexProperty); set => SetValue(SortIndexProperty, value); }
        public bool IsGrouped { get => (bool)GetValue(IsGroupedProperty); set => SetValue(IsGroupedProperty, value); }
        public DataGroupInterval GroupInterval { get => (DataGroupInterval)GetValue(GroupIntervalProperty); set => SetValue(GroupIntervalProperty, value); }
        public bool? AllowSort { get => (bool?)GetValue(AllowSortProperty); set => SetValue(AllowSortProperty, value); }
        internal bool ActualAllowSort => AllowSort ?? Parent?.AllowSort ?? true;
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        internal bool IsParentReadOnly { get; set; }
        internal bool FieldIsReadOnly { get; set; }
        internal bool ActualIsReadOnly => IsReadOnly || IsParentReadOnly || FieldIsReadOnly;
        internal Type FieldType { get; set; }
        public string DisplayFormat { get => (string)GetValue(DisplayFormatProperty); set => SetValue(DisplayFormatProperty, value); }
        public string GroupCaptionDisplayFormat { get => (string)GetValue(GroupCaptionDisplayFormatProperty); set => SetValue(GroupCaptionDisplayFormatProperty, value); }
        public UnboundDataType UnboundType { get => (UnboundDataType)GetValue(UnboundTypeProperty); set => SetValue(UnboundTypeProperty, value); }
        public string UnboundExpression { get => (string)GetValue(UnboundExpressionProperty); set => SetValue(UnboundExpressionProperty, value); }
        internal bool IsUnbound => UnboundType != UnboundDataType.Bound;
        public bool AllowAutoFilter { get => (bool)GetValue(AllowAutoFilterProperty); set => SetValue(AllowAutoFilterProperty, value); }
        public object AutoFilterValue { get => GetValue(AutoFilterValueProperty); set => SetValue(AutoFilterValueProperty, value); }
        public DataFilterCondition? AutoFilterCondition { get => (DataFilterCondition?)GetValue(AutoFilterConditionProperty); set => SetValue(AutoFilterConditionProperty, value); }
        /// <summary>Text is matched by its start; the value columns override this with Equals.</summary>
        protected virtual DataFilterCondition DefaultAutoFilterCondition => DataFilterCondition.Default;
        internal DataFilterCondition ActualAutoFilterCondition => AutoFilterCondition ?? DefaultAutoFilterCondition;
        public bool ImmediateUpdateAutoFilter { get => (bool)GetValue(ImmediateUpdateAutoFilterProperty); set => SetValue(ImmediateUpdateAutoFilterProperty, value); }
        public DataFilterMode FilterMode { get => (DataFilterMode)GetValue(FilterModeProperty); set => SetValue(FilterModeProperty, value); }
        public bool? ShowFilterIcon { get => (bool?)GetValue(ShowFilterIconProperty); set => SetValue(ShowFilterIconProperty, value); }
        public FixedStyle FixedStyle { get => (FixedStyle)GetValue(FixedStyleProperty); set => SetValue(FixedStyleProperty, value); }
        internal bool HasFixedSeparator { get; set; }
        public int Row { get => (int)GetValue(RowProperty); set => SetValue(RowProperty, value); }
        public int Column { get => (int)GetValue(ColumnProperty); set => SetValue(ColumnProperty, value); }
        public int RowSpan { get => (int)GetValue(RowSpanProperty); set => SetValue(RowSpanProperty, value); }
        public int ColumnSpan { get => (int)GetValue(ColumnSpanProperty); set => SetValue(ColumnSpanProperty, value); }
        public DataTemplate HeaderContentTemplate { get => (DataTemplate)GetValue(HeaderContentTemplateProperty); set => SetValue(HeaderContentTemplateProperty, value); }
        internal DataTemplate ActualHeaderContentTemplate => HeaderContentTemplate ?? Parent?.ColumnHeaderContentTemplate;
        public DataTemplate GroupCaptionTemplate { get => (DataTemplate)GetValue(GroupCaptionTemplateProperty); set => SetValue(GroupCaptionTemplateProperty, value); }
        public DataTemplate TotalSummaryTemplate { get => (DataTemplate)GetValue(TotalSummaryTemplateProperty); set => SetValue(TotalSummaryTemplateProperty, value); }
        public LineBreakMode HeaderCaptionLineBreakMode { get => (LineBreakMode)GetValue(HeaderCaptionLineBreakModeProperty); set => SetValue(HeaderCaptionLineBreakModeProperty, value); }
        public double HeaderFontSize { get => (double)GetValue(HeaderFontSizeProperty); set => SetValue(HeaderFontSizeProperty, value); }
        public FontAttributes HeaderFontAttributes { get => (FontAttributes)GetValue(HeaderFontAttributesProperty); set => SetValue(HeaderFontAttributesProperty, value); }
        public Color HeaderFontColor { get => (Color)GetValue(HeaderFontColorProperty); set => SetValue(HeaderFontColorProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public TextAlignment HorizontalContentAlignment { get => (TextAlignment)GetValue(HorizontalContentAlignmentProperty); set => SetValue(HorizontalContentAlignmentProperty, value); }
        public TextAlignment VerticalContentAlignment { get => (TextAlignment)GetValue(VerticalContentAlignmentProperty); set => SetValue(VerticalContentAlignmentProperty, value); }
        public ExportBrickAppearance ExportCellAppearance { get => (ExportBrickAppearance)GetValue(ExportCellAppearanceProperty); set => SetValue(ExportCellAppearanceProperty, value); }
        public ExportBrickAppearance ExportColumnHeaderAppearance { get => (ExportBrickAppearance)GetValue(ExportColumnHeaderAppearanceProperty); set => SetValue(ExportColumnHeaderAppearanceProperty, value); }
        public ExportBrickAppearance ExportTotalSummaryAppearance { get => (ExportBrickAppearance)GetValue(ExportTotalSummaryAppearanceProperty); set => SetValue(ExportTotalSummaryAppearanceProperty, value); }
        // Kept on the base so the grid can name them for any column; the column types that show them override.
        public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;
        public DataTemplate DisplayTemplate { get; set; }
        public DataTemplate EditTemplate { get; set; }
        public DataTemplate FilterDisplayTemplate { get; set; }
        public DataTemplate FilterEditTemplate { get; set; }

        public DataGridView Parent { get; internal set; }
        internal bool IsAutoGenerated { get; set; }
        public GridColumnActualAppearance ActualAppearance { get; }
        internal VisualElement Editor { get; set; }

        public int? BestFitItemsCount { get; set; }
        public BestFitMode? BestFitMode { get; set; }
        public double BestFitMaxWidth { get; set; } = double.PositiveInfinity;
        internal BestFitMeasureMode? BestFitMeasureMode { get; set; }
        protected internal virtual int ActualBestFitItemsCount => BestFitItemsCount ?? Parent?.BestFitItemsCount ?? 20;
        internal BestFitMode ActualBestFitMode => BestFitMode ?? Parent?.BestFitMode ?? DataGrid.BestFitMode.All;
        internal double ActualBestFitMaxWidth => BestFitMaxWidth;
        internal virtual BestFitMeasureMode ActualBestFitMeasureMode => BestFitMeasureMode ?? Parent?.BestFitMeasureMode ?? DataGrid.BestFitMeasureMode.Full;

        CustomSortEventArgs customSortEventArgs;
        CustomGroupEventArgs customGroupEventArgs;
        CustomUnboundDataEventArgs customUnboundDataEventArgs;
        CustomGroupDisplayTextEventArgs customGroupDisplayTextEventArgs;
        CustomCellDisplayTextEventArgs customCellDisplayTextEventArgs;
        internal CustomSortEventArgs CustomSortEventArgs => customSortEventArgs ??= new CustomSortEventArgs(this);
        internal CustomGroupEventArgs CustomGroupEventArgs => customGroupEventArgs ??= new CustomGroupEventArgs(this);
        internal CustomUnboundDataEventArgs CustomUnboundDataEventArgs => customUnboundDataEventArgs ??= new CustomUnboundDataEventArgs(this);
        internal CustomGroupDisplayTextEventArgs CustomGroupDisplayTextEventArgs => customGroupDisplayTextEventArgs ??= new CustomGroupDisplayTextEventArgs(this);
        internal CustomCellDisplayTextEventArgs CustomCellDisplayTextEventArgs => customCellDisplayTextEventArgs ??= new CustomCellDisplayTextEventArgs(this);

        internal static bool IsPropertyAffectsUnboundFields(string propertyName) => UnboundProperties.Contains(propertyName);
        internal static bool IsPropertyAffectsStyle(string propertyName) => StyleProperties.Contains(propertyName);
        internal static bool IsPropertyAffectsFilter(string propertyName) => FilterProperties.Contains(propertyName);

        internal Type GetColumnDataType() => FieldType ?? typeof(object);
        internal void RaiseAfterPropertyChanged(string propertyName) => OnPropertyChanged(propertyName);
        /// <summary>An auto filter row edit: the value becomes the column's filter value.</summary>
        internal void ApplyAutoFilterValue(object value, bool force) {
            if(force || ImmediateUpdateAutoFilter) AutoFilterValue = value is string s && s.Length == 0 ? null : value;
        }

        internal virtual Color GetActuaFontColor() => Parent?.CellAppearance?.FontColor;
        internal virtual double GetActuaFontSize() => Parent?.CellAppearance?.FontSize ?? 14;
        internal virtual string GetActualFontFamily() => Parent?.CellAppearance?.FontFamily;
        internal virtual FontAttributes GetActualFontAttributes() => Parent?.CellAppearance?.FontAttributes ?? FontAttributes.None;
        internal virtual TextDecorations GetActualTextDecorations() => TextDecorations.None;

        internal virtual VisualElement CreateEditor(int rowIndex, object context) {
            bool isAutoRow = rowIndex == DataGridView.AutoFilterRowHandle;
            var editor = CreateEditorCore(isAutoRow);
            editor.BindingContext = context;
            SetupEditor(editor, isAutoRow);
            SubscribeEditor(editor, isAutoRow);
            Editor = editor;
            return editor;
        }
        protected abstract VisualElement CreateEditorCore(bool isAutoRow);
        protected virtual void SetupEditor(VisualElement editableView, bool isAutoRow) { }
        protected virtual void SubscribeEditor(VisualElement editableView, bool isAutoRow) { }
        internal virtual object GetEditValue(VisualElement editableView) => null;
        internal virtual void UpdateEditableViewContent(VisualElement editableView, object value) { }
        internal virtual void OnOpenEditableView(VisualElement editableView) { }
        /// <summary>A cell editor's value change: the grid writes it to the edited row.</summary>
        internal void OnValueChanged(object sender, EventArgs e) {
            if(Parent != null && sender is VisualElement editor && Parent.EnableImmediatePosting)
                Parent.SetCellValue(Parent.EditRowHandle, this, GetEditValue(editor));
        }
        /// <summary>An auto filter row editor's change: the column filters at once.</summary>
        internal void OnEditorValueChanged(VisualElement editor) => ApplyAutoFilterValue(GetEditValue(editor), false);
        internal abstract void Accept(IGridColumnVisitor visitor);
    }

    /// <summary>The grid's columns: reachable by field name, and telling the grid of each column's changes.</summary>
    public class GridColumnCollection : GridItemCollection<GridColumn> {
        public event PropertyChangedEventHandler ColumnPropertyChanged;
        public GridColumn this[string fieldName] => this.FirstOrDefault(x => x.FieldName == fieldName);
        public GridColumn GetColumnByFieldName(string fieldName) => this[fieldName];
        protected override void InsertItem(int index, GridColumn item) {
            item.PropertyChanged += OnItemPropertyChanged;
            base.InsertItem(index, item);
        }
        protected override void RemoveItem(int index) {
            this[index].PropertyChanged -= OnItemPropertyChanged;
            base.RemoveItem(index);
        }
        protected override void ClearItems() {
            foreach(var item in this) item.PropertyChanged -= OnItemPropertyChanged;
            base.ClearItems();
        }
        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) => ColumnPropertyChanged?.Invoke(sender, e);
    }

    /// <summary>A column's appearance as drawn: its own settings over the grid's.</summary>
    public class GridColumnActualAppearance {
        readonly GridColumn column;
        internal GridColumnActualAppearance(GridColumn column) { this.column = column; }
        CellAppearance Cell => column.Parent?.CellAppearance;
        ColumnHeaderAppearance Header => column.Parent?.ColumnHeaderAppearance;
        public Thickness Padding => Cell?.Padding ?? new Thickness(12, 0);
        public Thickness HeaderPadding => Header?.Padding ?? new Thickness(12, 0);
        public Color FontColor => column.GetActuaFontColor();
        public double FontSize => column.GetActuaFontSize();
        public string FontFamily => column.GetActualFontFamily();
        public FontAttributes FontAttributes => column.GetActualFontAttributes();
        public TextDecorations TextDecorations => column.GetActualTextDecorations();
        public Color BackgroundColor => column.BackgroundColor ?? Cell?.BackgroundColor;
        public double HeaderFontSize => column.HeaderFontSize > 0 ? column.HeaderFontSize : Header?.FontSize ?? 14;
        public FontAttributes HeaderFontAttributes => column.IsSet(GridColumn.HeaderFontAttributesProperty) ? column.HeaderFontAttributes : Header?.FontAttributes ?? FontAttributes.None;
        public string HeaderFontFamily => Header?.FontFamily;
        public TextDecorations HeaderTextDecorations => TextDecorations.None;
    }
}
