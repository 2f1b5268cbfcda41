// Stand-in for the control suite's chart views (ChartView, PieChartView) with their legend, axes
// and styles. Each part is a logical child of its chart, so bindings on it use the chart's
// binding context. Drawing is the renderer's.
using System;
using DevExpress.Maui.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Charts;

/// <summary>
/// These enums hold fewer values than the control suite's. Its DateTimeMeasureUnit, for one, also
/// has units such as Month and Year, and its AggregationType has more ways to join a group than
/// Sum.
/// </summary>
public enum LegendOrientation { TopToBottom }
public enum LegendHorizontalPosition { Right }
public enum LegendVerticalPosition { Top, Center }
public enum DateTimeMeasureUnit { Day }
public enum AggregationType { Sum }

public abstract class ChartBaseView : View {
    public static readonly BindableProperty LegendProperty = Bp.Child<ChartBaseView, Legend>(nameof(Legend));
    public Legend Legend { get => (Legend)GetValue(LegendProperty); set => SetValue(LegendProperty, value); }
}

[ContentProperty(nameof(Series))]
public partial class ChartView : ChartBaseView {
    public static readonly BindableProperty
        AxisXProperty = Bp.Child<ChartView, AxisBase>(nameof(AxisX)),
        AxisYProperty = Bp.Child<ChartView, AxisBase>(nameof(AxisY)),
        ChartStyleProperty = Bp.Child<ChartView, ChartStyle>(nameof(ChartStyle));
    public AxisBase AxisX { get => (AxisBase)GetValue(AxisXProperty); set => SetValue(AxisXProperty, value); }
    public AxisBase AxisY { get => (AxisBase)GetValue(AxisYProperty); set => SetValue(AxisYProperty, value); }
    public ChartStyle ChartStyle { get => (ChartStyle)GetValue(ChartStyleProperty); set => SetValue(ChartStyleProperty, value); }
    public ElementCollection<Series> Series { get; }
    public ChartView() => Series = new(this);
}

[ContentProperty(nameof(Series))]
public partial class PieChartView : ChartBaseView {
    public static readonly BindableProperty ChartStyleProperty = Bp.Child<PieChartView, PieChartStyle>(nameof(ChartStyle));
    public PieChartStyle ChartStyle { get => (PieChartStyle)GetValue(ChartStyleProperty); set => SetValue(ChartStyleProperty, value); }
    public ElementCollection<PieSeries> Series { get; }
    public PieChartView() => Series = new(this);
}

public partial class Legend : Element {
    public static readonly BindableProperty
        VisibleProperty = Bp.Create<Legend, bool>(nameof(Visible), true),
        OrientationProperty = Bp.Create<Legend, LegendOrientation>(nameof(Orientation)),
        HorizontalPositionProperty = Bp.Create<Legend, LegendHorizontalPosition>(nameof(HorizontalPosition)),
        VerticalPositionProperty = Bp.Create<Legend, LegendVerticalPosition>(nameof(VerticalPosition));
    public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
    public LegendOrientation Orientation { get => (LegendOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    public LegendHorizontalPosition HorizontalPosition { get => (LegendHorizontalPosition)GetValue(HorizontalPositionProperty); set => SetValue(HorizontalPositionProperty, value); }
    public LegendVerticalPosition VerticalPosition { get => (LegendVerticalPosition)GetValue(VerticalPositionProperty); set => SetValue(VerticalPositionProperty, value); }
}

/// <summary>Series colours, in series (or slice) order.</summary>
public partial class ChartStyle : Element {
    public static readonly BindableProperty PaletteProperty = Bp.Create<ChartStyle, Color[]>(nameof(Palette));
    public Color[] Palette { get => (Color[])GetValue(PaletteProperty); set => SetValue(PaletteProperty, value); }
}

public partial class PieChartStyle : Element {
    public static readonly BindableProperty PaletteProperty = Bp.Create<PieChartStyle, Color[]>(nameof(Palette));
    public Color[] Palette { get => (Color[])GetValue(PaletteProperty); set => SetValue(PaletteProperty, value); }
}

public abstract class AxisBase : Element {
    public static readonly BindableProperty VisibleProperty = Bp.Create<AxisBase, bool>(nameof(Visible), true);
    public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
}

public partial class NumericAxisY : AxisBase {
    public static readonly BindableProperty DisplayPositionProperty = Bp.Child<NumericAxisY, AxisDisplayPositionBase>(nameof(DisplayPosition));
    public AxisDisplayPositionBase DisplayPosition { get => (AxisDisplayPositionBase)GetValue(DisplayPositionProperty); set => SetValue(DisplayPositionProperty, value); }
}

/// <summary>Groups the points' dates by MeasureUnit, joining a group's values by AggregationType, within Range.</summary>
public partial class DateTimeAxisX : AxisBase {
    public static readonly BindableProperty
        MeasureUnitProperty = Bp.Create<DateTimeAxisX, DateTimeMeasureUnit>(nameof(MeasureUnit)),
        AggregationTypeProperty = Bp.Create<DateTimeAxisX, AggregationType>(nameof(AggregationType)),
        RangeProperty = Bp.Child<DateTimeAxisX, DateRange>(nameof(Range));
    public DateTimeMeasureUnit MeasureUnit { get => (DateTimeMeasureUnit)GetValue(MeasureUnitProperty); set => SetValue(MeasureUnitProperty, value); }
    public AggregationType AggregationType { get => (AggregationType)GetValue(AggregationTypeProperty); set => SetValue(AggregationTypeProperty, value); }
    public DateRange Range { get => (DateRange)GetValue(RangeProperty); set => SetValue(RangeProperty, value); }
}

public partial class DateRange : Element {
    public static readonly BindableProperty
        MinProperty = Bp.Create<DateRange, DateTime>(nameof(Min)),
        MaxProperty = Bp.Create<DateRange, DateTime>(nameof(Max));
    public DateTime Min { get => (DateTime)GetValue(MinProperty); set => SetValue(MinProperty, value); }
    public DateTime Max { get => (DateTime)GetValue(MaxProperty); set => SetValue(MaxProperty, value); }
}

public abstract class AxisDisplayPositionBase : Element { }
/// <summary>Places the axis on the far side of the chart.</summary>
public class AxisDisplayPositionFar : AxisDisplayPositionBase { }
