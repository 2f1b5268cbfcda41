/*
 * Lays out three labels in a horizontal stack: prefix, main text and suffix. The main label is the
 * one the base text view updates, through the Label override. After that update, the affix labels
 * are filled from an affix text column. The suffix copies its font from the prefix, so both
 * affixes look alike. ComplexTextFakeDisplayView keeps the main text on one line.
 */
using DevExpress.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui;

namespace DevExpress.Maui.DataGrid.Internal;
public abstract class ComplexTextFakeDisplayViewBase : TextFakeDisplayViewBase {
    readonly Label suffixLabel = new Label();
    readonly Label prefixLabel = new Label();
    readonly Label mainLabel = new Label();
    protected new DXStackLayout Content {
        get { return (DXStackLayout)base.Content; }
    }
    protected override Label Label {
        get { return MainLabel; }
    }
    Label SuffixLabel {
        get { return suffixLabel; }
    }
    Label PrefixLabel {
        get { return prefixLabel; }
    }
    Label MainLabel {
        get { return mainLabel; }
    }
    /// <summary>
    /// The order in which the children are added fixes the display order: prefix, main text,
    /// suffix.
    /// </summary>
    protected ComplexTextFakeDisplayViewBase() : base(new DXStackLayout() { Orientation = StackOrientation.Horizontal }) {
        Content.Children.Add(PrefixLabel);
        Content.Children.Add(MainLabel);
        Content.Children.Add(SuffixLabel);
    }
    protected override void UpdateCore(GridColumn column, int rowHandle) {
        base.UpdateCore(column, rowHandle);
        // Columns that do not derive from AffixTextColumnBase fail this cast.
        AffixTextColumnBase affixColumn = (AffixTextColumnBase)column;
        PrefixLabel.Text = affixColumn.Prefix;
        PrefixLabel.FontSize = affixColumn.GetActualAffixFontSize();
        PrefixLabel.FontAttributes = affixColumn.GetActualAffixFontAttributes();
        PrefixLabel.FontFamily = affixColumn.GetActualAffixFontFamily();
        // The indent goes on the side facing the main text, and only when there is a prefix. For
        // example, prefix "$" with AffixIndent 4 gives a right padding of 4, while an empty prefix
        // gives 0.
        PrefixLabel.Padding = new Thickness(0, 0, string.IsNullOrEmpty(affixColumn.Prefix) ? 0 : affixColumn.AffixIndent, 0);
        SuffixLabel.Text = affixColumn.Suffix;
        // These are the prefix values that were just read from the column, so the suffix's font
        // matches the prefix without a second lookup.
        SuffixLabel.FontSize = PrefixLabel.FontSize;
        SuffixLabel.FontAttributes = PrefixLabel.FontAttributes;
        SuffixLabel.FontFamily = PrefixLabel.FontFamily;
        SuffixLabel.Padding = new Thickness(string.IsNullOrEmpty(affixColumn.Suffix) ? 0 : affixColumn.AffixIndent, 0, 0, 0);
    }
}
public class ComplexTextFakeDisplayView : ComplexTextFakeDisplayViewBase {
    public ComplexTextFakeDisplayView() {
        Label.LineBreakMode = LineBreakMode.NoWrap;
    }
}
