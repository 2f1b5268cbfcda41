/*
 * Reuses the affix-label layout but lets the main text wrap at word boundaries.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid.Internal; 
public class MultilineTextFakeDisplayView : ComplexTextFakeDisplayViewBase {
    public MultilineTextFakeDisplayView() {
        Label.LineBreakMode = LineBreakMode.WordWrap;
    }
}
