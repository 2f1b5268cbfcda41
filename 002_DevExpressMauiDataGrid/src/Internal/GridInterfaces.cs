/*
 * Internal grid contracts: reading, writing and validating cell values by field name and visible
 * row index, committing and revalidating an edit form, and a visitor with one overload per
 * concrete column type.
 */
using DevExpress.Maui.DataGrid.Internal;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using DevExpress.Data.Filtering;
using DevExpress.Maui.Core.Internal;

namespace DevExpress.Maui.DataGrid.Internal
{
    public interface ICellDataProvider
    {
        string SetValue(string fieldName, int visibleIndex, object value);
        object GetValue(string fieldName, int visibleIndex);
        string GetError(string fieldName, int visibleIndex);
    }
    public interface IEditFormController
    {
        void Commit();
        void UpdateValidation();
    }
    /// <summary>
    /// Adding a column type means a new overload here, which every implementer must then provide.
    /// </summary>
    interface IGridColumnVisitor {
        void Visit(AutoCompleteColumn column);
        void Visit(CheckBoxColumn column);
        void Visit(ComboBoxColumn column);
        void Visit(DateColumn column);
        void Visit(NumberColumn column);
        void Visit(TextColumn column);
        void Visit(MultilineTextColumn column);
        void Visit(TimeColumn column);
        void Visit(ImageColumn column);
        void Visit(PickerColumn column);
        void Visit(TemplateColumn column);
    }
}
