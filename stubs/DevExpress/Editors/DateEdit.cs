// Stand-in for the control suite's DateEdit and TimeEdit: a two-way date, or a date and time whose time of
// day a picker (the renderer's) sets.
using System;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Editors;

public partial class DateEdit : EditBase {
    public static readonly BindableProperty DateProperty = Bp.Create<DateEdit, DateTime?>(nameof(Date), null, BindingMode.TwoWay);
    public DateTime? Date { get => (DateTime?)GetValue(DateProperty); set => SetValue(DateProperty, value); }
}

public partial class TimeEdit : EditBase {
    public static readonly BindableProperty TimeProperty = Bp.Create<TimeEdit, DateTime?>(nameof(Time), null, BindingMode.TwoWay);
    public DateTime? Time { get => (DateTime?)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }
}
