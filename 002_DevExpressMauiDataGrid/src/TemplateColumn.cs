/*
 * Defines a grid column whose cells and editors can come from data templates, and otherwise falls
 * back to the text editing inherited from TextColumnBase. Each of the four template properties
 * raises a column-level after-property-changed notification with its own name when it changes.
 * CreateEditor picks the filter or regular edit template by row index, instantiates it for the row
 * context and stores the view in Editor. With no template it defers to the base CreateEditor, and
 * CreateEditorCore supplies a TextEdit. Text edits report changes through weak handlers, and
 * opening an editor focuses it and moves the caret to the end.
 */
using System;
using DevExpress.Data.Utils;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid;

public class TemplateColumn : TextColumnBase
{
    /// <summary>
    /// Row index of the auto filter row; GetEditTemplate compares against it to choose
    /// FilterEditTemplate instead of EditTemplate.
    /// </summary>
    const int AutoFilterRowHandle = int.MinValue + 1;

    public static readonly BindableProperty DisplayTemplateProperty = BindingUtils.Instance.CreateBindableProperty<TemplateColumn, DataTemplate>(nameof(DisplayTemplate), null, BindingMode.OneWay, propertyChanged: (column, _, _) => ((TemplateColumn)column).OnDisplayTemplateChanged());
    public static readonly BindableProperty EditTemplateProperty = BindingUtils.Instance.CreateBindableProperty<TemplateColumn, DataTemplate>(nameof(EditTemplate), null, BindingMode.OneWay, propertyChanged: (column, _, _) => ((TemplateColumn)column).RaiseAfterPropertyChanged(nameof(EditTemplate)));
    public static readonly BindableProperty FilterDisplayTemplateProperty = BindingUtils.Instance.CreateBindableProperty<TemplateColumn, DataTemplate>(nameof(FilterDisplayTemplate), null, BindingMode.OneWay, propertyChanged: (column, _, _) => ((TemplateColumn)column).RaiseAfterPropertyChanged(nameof(FilterDisplayTemplate)));
    public static readonly BindableProperty FilterEditTemplateProperty = BindingUtils.Instance.CreateBindableProperty<TemplateColumn, DataTemplate>(nameof(FilterEditTemplate), null, BindingMode.OneWay, propertyChanged: (column, _, _) => ((TemplateColumn)column).RaiseAfterPropertyChanged(nameof(FilterEditTemplate)));
    public DataTemplate DisplayTemplate { get => (DataTemplate)GetValue(DisplayTemplateProperty); set => SetValue(DisplayTemplateProperty, value); }
    public DataTemplate EditTemplate { get => (DataTemplate)GetValue(EditTemplateProperty); set => SetValue(EditTemplateProperty, value); }
    public DataTemplate FilterDisplayTemplate { get => (DataTemplate)GetValue(FilterDisplayTemplateProperty); set => SetValue(FilterDisplayTemplateProperty, value); }
    public DataTemplate FilterEditTemplate { get => (DataTemplate)GetValue(FilterEditTemplateProperty); set => SetValue(FilterEditTemplateProperty, value); }
    protected override DataFilterCondition DefaultAutoFilterCondition => (DataFilterCondition)4;
    /// <summary>
    /// An explicit BestFitItemsCount always wins. Otherwise a column with a DisplayTemplate
    /// measures one item, and a column without one takes the parent's count or 1. For example, with
    /// BestFitItemsCount null, a DisplayTemplate set and a parent count of 20, the result is 1.
    /// </summary>
    protected internal override int ActualBestFitItemsCount => BestFitItemsCount ?? (DisplayTemplate is not null? 1 : Parent?.BestFitItemsCount ?? 1);

    internal static void Init() { }
    internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);

    /// <summary>
    /// Every row index other than AutoFilterRowHandle, including ordinary data rows, gets
    /// EditTemplate; either template may be null, which CreateEditor treats as no template.
    /// </summary>
    internal DataTemplate GetEditTemplate(int rowIndex) => rowIndex == AutoFilterRowHandle ? FilterEditTemplate : EditTemplate;

    internal override VisualElement CreateEditor(int rowIndex, object context)
    {
        var editorTemplate = GetEditTemplate(rowIndex);
        if (editorTemplate is null)
            return base.CreateEditor(rowIndex, context);
        // SelectTemplate lets a DataTemplateSelector choose per context, with the grid Parent as
        // container; the template's root must be a VisualElement or the cast throws.
        var editor = (VisualElement) editorTemplate.SelectTemplate(context, Parent).CreateContent();
        // Template bindings resolve against the row context passed in, and parenting to the grid
        // places the view in the grid's element tree.
        editor.BindingContext = context;
        editor.Parent = Parent;
        Editor = editor;
        return editor;
    }

    protected override VisualElement CreateEditorCore(bool isAutoRow) => new TextEdit();

    protected override void SetupEditor(VisualElement editableView, bool isAutoRow)
    {
        base.SetupEditor(editableView, isAutoRow);
    }

    protected override void SubscribeEditorCore(VisualElement editableView, bool isAutoRow)
    {
        // The editor must be a TextEditBase. Both branches wrap this column in a WeakEventHandler
        // whose detach callback removes it from TextChanged. Regular rows forward sender and args
        // to OnValueChanged, while the auto row passes the editor to OnEditorValueChanged.
        var contentView = (TextEditBase) editableView;
        if (!isAutoRow)
            contentView.TextChanged += new WeakEventHandler<TemplateColumn, EventArgs, EventHandler>(this, (x, s, e) => x.OnValueChanged(s, e), (wh, x) => ((TextEditBase)x).TextChanged -= wh.Handler, wh => wh.OnEvent).Handler;
        else
            contentView.TextChanged += new WeakEventHandler<TemplateColumn, EventArgs, EventHandler>(this, (x, s, e) => x.OnEditorValueChanged((VisualElement)s), (wh, x) => ((TextEditBase)x).TextChanged -= wh.Handler, wh => wh.OnEvent).Handler;
    }

    /// <summary>
    /// The edit value is the raw text. When writing, a null value clears the text and any other
    /// value goes through ToString.
    /// </summary>
    internal override object GetEditValue(VisualElement editableView) => ((TextEditBase)editableView).Text;
    internal override void UpdateEditableViewContent(VisualElement editableView, object? value) => ((TextEditBase)editableView).Text = value?.ToString();

    internal override void OnOpenEditableView(VisualElement editableView)
    {
        // Focus goes to the first focusable element inside the view, which also reaches templated
        // editors. Then, for a TextEditBase with non-empty text, the caret moves past the last
        // character; for example, text "abc" gives CursorPosition 3.
        InputHelper.FocusFirstFocusable(editableView, true);
        if (editableView is TextEditBase textEdit && !string.IsNullOrEmpty(textEdit.Text))
            textEdit.CursorPosition = textEdit.Text.Length;
    }
    void OnDisplayTemplateChanged() => RaiseAfterPropertyChanged(nameof(DisplayTemplate));
}
