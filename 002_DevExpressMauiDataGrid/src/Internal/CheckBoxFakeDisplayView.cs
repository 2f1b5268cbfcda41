/*
 * Fills a CheckEdit with one grid cell's value and the checkbox column's settings, so the view
 * draws that cell as a checkbox with no indent or padding.
 */
using DevExpress.Maui.Editors;
using Microsoft.Maui;

namespace DevExpress.Maui.DataGrid.Internal;
public class CheckBoxFakeDisplayView : FakeDisplayView {
    protected new CheckEdit Content {
        get { return (CheckEdit)base.Content; }
    }
    public CheckBoxFakeDisplayView() : base(new CheckEdit()) { }
    protected override void UpdateCore(GridColumn column, int rowHandle) {
        // The cell value is read with "as bool?", so a null or non-bool value leaves IsChecked
        // null.
        Content.IsChecked = column.Parent.GetCellValue(rowHandle, column) as bool?;
        Content.CheckBoxIndent = 0;
        Content.Padding = new Thickness(0);
        // Only CheckBoxColumn instances can reach this method, because any other column type fails
        // this cast.
        CheckBoxColumn checkBoxColumn = (CheckBoxColumn)column;
        Content.AllowIndeterminateInput = checkBoxColumn.AllowIndeterminateInput;
        Content.CheckBoxPosition = Editors.CheckBoxPosition.Left;
        Content.CheckBoxAlignment = checkBoxColumn.HorizontalContentAlignment;
    }
}
