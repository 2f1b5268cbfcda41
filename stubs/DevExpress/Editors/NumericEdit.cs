// Stand-in for the control suite's NumericEdit: a two-way decimal Value, clamped to MinValue and
// MaxValue when it is set, with the step and focus settings the app's pages set.
using System;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Editors;

public partial class NumericEdit : EditBase {
    public static readonly BindableProperty
        ValueProperty = Bp.Create<NumericEdit, decimal?>(nameof(Value), null, BindingMode.TwoWay, coerce: (b, v) => ((NumericEdit)b).Clamp((decimal?)v)),
        MinValueProperty = Bp.Create<NumericEdit, decimal?>(nameof(MinValue)),
        MaxValueProperty = Bp.Create<NumericEdit, decimal?>(nameof(MaxValue)),
        StepValueProperty = Bp.Create<NumericEdit, decimal>(nameof(StepValue), 1m),
        SelectValueOnFocusProperty = Bp.Create<NumericEdit, bool>(nameof(SelectValueOnFocus)),
        IsUpDownIconVisibleProperty = Bp.Create<NumericEdit, bool>(nameof(IsUpDownIconVisible));
    public decimal? Value { get => (decimal?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public decimal? MinValue { get => (decimal?)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
    public decimal? MaxValue { get => (decimal?)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
    public decimal StepValue { get => (decimal)GetValue(StepValueProperty); set => SetValue(StepValueProperty, value); }
    public bool SelectValueOnFocus { get => (bool)GetValue(SelectValueOnFocusProperty); set => SetValue(SelectValueOnFocusProperty, value); }
    public bool IsUpDownIconVisible { get => (bool)GetValue(IsUpDownIconVisibleProperty); set => SetValue(IsUpDownIconVisibleProperty, value); }

    decimal? Clamp(decimal? v) => v == null ? null : Math.Min(Math.Max(v.Value, MinValue ?? decimal.MinValue), MaxValue ?? decimal.MaxValue);
}
