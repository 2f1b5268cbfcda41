// Stand-in for the control suite's CheckEdit: a labelled check box whose two-way IsChecked may be
// null (indeterminate), with the layout settings the grid's check box cells use.
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Editors;

public partial class CheckEdit : ContentView {
    public static readonly BindableProperty
        IsCheckedProperty = Bp.Create<CheckEdit, bool?>(nameof(IsChecked), false, BindingMode.TwoWay, (b, o, n) => ((CheckEdit)b).CheckedChanged?.Invoke(b, EventArgs.Empty)),
        LabelProperty = Bp.Create<CheckEdit, string>(nameof(Label)),
        AllowIndeterminateInputProperty = Bp.Create<CheckEdit, bool>(nameof(AllowIndeterminateInput)),
        CheckBoxPositionProperty = Bp.Create<CheckEdit, CheckBoxPosition>(nameof(CheckBoxPosition)),
        CheckBoxAlignmentProperty = Bp.Create<CheckEdit, TextAlignment>(nameof(CheckBoxAlignment)),
        CheckBoxIndentProperty = Bp.Create<CheckEdit, double>(nameof(CheckBoxIndent));
    public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
    public bool AllowIndeterminateInput { get => (bool)GetValue(AllowIndeterminateInputProperty); set => SetValue(AllowIndeterminateInputProperty, value); }
    public CheckBoxPosition CheckBoxPosition { get => (CheckBoxPosition)GetValue(CheckBoxPositionProperty); set => SetValue(CheckBoxPositionProperty, value); }
    public TextAlignment CheckBoxAlignment { get => (TextAlignment)GetValue(CheckBoxAlignmentProperty); set => SetValue(CheckBoxAlignmentProperty, value); }
    public double CheckBoxIndent { get => (double)GetValue(CheckBoxIndentProperty); set => SetValue(CheckBoxIndentProperty, value); }
    public event EventHandler CheckedChanged;
}
