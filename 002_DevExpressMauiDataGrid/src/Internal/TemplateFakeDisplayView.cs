/*
 * Shows a cell or a header through a DataTemplate. Each update first gets a binding context and
 * selects a template for it. A new view is built only when the selected template differs from the
 * last one, and then that view is bound. HeaderTemplateFakeDisplayView binds the column itself and
 * adds header padding, plus 28 units for sortable columns. TemplateFakeDisplayView binds a cell
 * data object that the grid returns for the row.
 */
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid.Internal;
public abstract class TemplateFakeDisplayViewBase : FakeDisplayView {
    /// <summary>
    /// Holds the last selected template. It is compared by reference, so a repeated template reuses
    /// the existing view.
    /// </summary>
    DataTemplate? template;
    protected abstract DataTemplate? GetTemplate(GridColumn column);
    protected abstract object? GetBindingContext(GridColumn column, int rowHandle);
    protected new VisualElement? Content {
        get { return base.Content; }
    }
    protected object? BindingContext {
        get { return Content?.BindingContext; }
    }
    /// <summary>
    /// The view starts empty and is created on the first update.
    /// </summary>
    public TemplateFakeDisplayViewBase() : base(null) { }
    public override void Clear() {
        // Clearing the template along with the view forces the next update to rebuild.
        if(Content is not null) {
            template = null;
            Content.BindingContext = null;
            SetView(null);
        }
    }
    protected override void UpdateCore(GridColumn column, int rowHandle) {
        // The context is obtained first because template selection receives it.
        object? bindingContext = GetBindingContext(column, rowHandle);
        UpdateTemplate(GetTemplate(column), bindingContext, column.Parent);
        if(Content is null)
            return;
        Content.BindingContext = bindingContext;
    }
    void UpdateTemplate(DataTemplate? value, object? bindingContext, BindableObject? container) {
        DataTemplate? selectedTemplate = value.SelectTemplate(bindingContext, container);
        if(template == selectedTemplate)
            return;
        template = selectedTemplate;
        SetView((View)selectedTemplate!.CreateContent());
    }
}
public class HeaderTemplateFakeDisplayView : TemplateFakeDisplayViewBase {
    protected override DataTemplate? GetTemplate(GridColumn column) {
        return column.ActualHeaderContentTemplate;
    }
    protected override object GetBindingContext(GridColumn column, int rowHandle) {
        return column;
    }
    protected override double CalcAdditionalSize(GridColumn column) {
        return column.ActualAllowSort ? 28 : 0;
    }
    protected override Microsoft.Maui.Thickness CalcPadding(GridColumn column) {
        return column.ActualAppearance.HeaderPadding;
    }
}
public class TemplateFakeDisplayView : TemplateFakeDisplayViewBase {
    protected override DataTemplate? GetTemplate(GridColumn column) {
        return ((TemplateColumn)column).DisplayTemplate;
    }
    protected override object GetBindingContext(GridColumn column, int rowHandle) {
        // The current binding context is passed along with the row handle and field name.
        return column.Parent.UpdateOrCreateCellDataRowHandle(rowHandle, column.FieldName, BindingContext);
    }
}
