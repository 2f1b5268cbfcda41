// Stand-in for the control suite's chart series, their labels and the data adapters that hold
// each series' data source and the members its arguments and values are read from.
using DevExpress.Maui.Controls;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Charts;

public enum BarSeriesLabelPosition { InsideEnd, OutsideEnd }
/// <summary>
/// This stub defines only Value. The library's enumeration also names other values of a point, such
/// as High and Low for financial series.
/// </summary>
public enum ValueDataMemberType { Value }

public abstract class Series : Element {
    public static readonly BindableProperty
        DisplayNameProperty = Bp.Create<Series, string>(nameof(DisplayName)),
        VisibleProperty = Bp.Create<Series, bool>(nameof(Visible), true),
        VisibleInLegendProperty = Bp.Create<Series, bool>(nameof(VisibleInLegend), true),
        DataProperty = Bp.Child<Series, SeriesDataAdapterBase>(nameof(Data)),
        LabelProperty = Bp.Child<Series, SeriesLabel>(nameof(Label));
    public string DisplayName { get => (string)GetValue(DisplayNameProperty); set => SetValue(DisplayNameProperty, value); }
    public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
    public bool VisibleInLegend { get => (bool)GetValue(VisibleInLegendProperty); set => SetValue(VisibleInLegendProperty, value); }
    public SeriesDataAdapterBase Data { get => (SeriesDataAdapterBase)GetValue(DataProperty); set => SetValue(DataProperty, value); }
    public SeriesLabel Label { get => (SeriesLabel)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
}

public partial class LineSeries : Series {
    public static readonly BindableProperty
        MarkersVisibleProperty = Bp.Create<LineSeries, bool>(nameof(MarkersVisible)),
        AxisYProperty = Bp.Child<LineSeries, NumericAxisY>(nameof(AxisY));
    public bool MarkersVisible { get => (bool)GetValue(MarkersVisibleProperty); set => SetValue(MarkersVisibleProperty, value); }
    /// <summary>A second value axis for this series alone.</summary>
    public NumericAxisY AxisY { get => (NumericAxisY)GetValue(AxisYProperty); set => SetValue(AxisYProperty, value); }
}

public partial class StackedBarSeries : Series { }
/// <summary>Bars stacked to 100% of their argument's total.</summary>
public partial class FullStackedBarSeries : StackedBarSeries { }
public abstract class PieSeries : Series { }
public partial class DonutSeries : PieSeries { }

public abstract class SeriesLabel : Element {
    public static readonly BindableProperty VisibleProperty = Bp.Create<SeriesLabel, bool>(nameof(Visible));
    public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
}

public partial class MarkerSeriesLabel : SeriesLabel { }

public partial class StackedBarSeriesLabel : SeriesLabel {
    public static readonly BindableProperty
        PositionProperty = Bp.Create<StackedBarSeriesLabel, BarSeriesLabelPosition>(nameof(Position)),
        TextPatternProperty = Bp.Create<StackedBarSeriesLabel, string>(nameof(TextPattern));
    public BarSeriesLabelPosition Position { get => (BarSeriesLabelPosition)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
    public string TextPattern { get => (string)GetValue(TextPatternProperty); set => SetValue(TextPatternProperty, value); }
}

public abstract class SeriesDataAdapterBase : Element {
    public static readonly BindableProperty DataSourceProperty = Bp.Create<SeriesDataAdapterBase, object>(nameof(DataSource));
    public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
}

[ContentProperty(nameof(ValueDataMembers))]
public partial class SeriesDataAdapter : SeriesDataAdapterBase {
    public static readonly BindableProperty ArgumentDataMemberProperty = Bp.Create<SeriesDataAdapter, string>(nameof(ArgumentDataMember));
    public string ArgumentDataMember { get => (string)GetValue(ArgumentDataMemberProperty); set => SetValue(ArgumentDataMemberProperty, value); }
    public ElementCollection<ValueDataMember> ValueDataMembers { get; }
    public SeriesDataAdapter() => ValueDataMembers = new(this);
}

public partial class PieSeriesDataAdapter : SeriesDataAdapterBase {
    public static readonly BindableProperty
        LabelDataMemberProperty = Bp.Create<PieSeriesDataAdapter, string>(nameof(LabelDataMember)),
        ValueDataMemberProperty = Bp.Create<PieSeriesDataAdapter, string>(nameof(ValueDataMember));
    public string LabelDataMember { get => (string)GetValue(LabelDataMemberProperty); set => SetValue(LabelDataMemberProperty, value); }
    public string ValueDataMember { get => (string)GetValue(ValueDataMemberProperty); set => SetValue(ValueDataMemberProperty, value); }
}

/// <summary>Which of a point's values (Type) is read from which member of a data item (Member).</summary>
public partial class ValueDataMember : Element {
    public static readonly BindableProperty
        TypeProperty = Bp.Create<ValueDataMember, ValueDataMemberType>(nameof(Type)),
        MemberProperty = Bp.Create<ValueDataMember, string>(nameof(Member));
    public ValueDataMemberType Type { get => (ValueDataMemberType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
    public string Member { get => (string)GetValue(MemberProperty); set => SetValue(MemberProperty, value); }
}
