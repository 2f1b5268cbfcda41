/*
 * Fills the base text view's label with a column's caption and header fonts. It sizes the header
 * with the header padding, plus 28 units of extra space when the column can be sorted.
 */
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid.Internal; 
public class HeaderTextFakeDisplayView : TextFakeDisplayView {
    /// <summary>
    /// base.UpdateCore is not called, so only the header caption and header appearance settings are
    /// applied.
    /// </summary>
    protected override void UpdateCore(GridColumn column, int rowHandle) {
        GridColumnActualAppearance appearance = column.ActualAppearance;
        this.Label.Text = column.ActualCaption;
        this.Label.FontSize = appearance.HeaderFontSize;
        this.Label.FontAttributes = appearance.HeaderFontAttributes;
        this.Label.FontFamily = appearance.HeaderFontFamily;
        this.Label.TextDecorations = appearance.HeaderTextDecorations;
    }
    protected override double CalcAdditionalSize(GridColumn column) {
        return column.ActualAllowSort ? 28 : 0;
    }
    protected override Microsoft.Maui.Thickness CalcPadding(GridColumn column) {
        return column.ActualAppearance.HeaderPadding;
    }
}
