// Stand-in for the control suite's DXCollectionView: one view a row from ItemsSource through
// ItemTemplate, laid out in a stack (no virtualization), each item's view a child of this view.
using System.Collections;
using DevExpress.Maui.Controls;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.CollectionView;

public enum LayoutOrientation { Vertical, Horizontal }

public partial class DXCollectionView : ContentView {
    public static readonly BindableProperty
        ItemsSourceProperty = Bp.Create<DXCollectionView, IEnumerable>(nameof(ItemsSource), null, BindingMode.OneWay, (b, o, n) => BindableLayout.SetItemsSource(((DXCollectionView)b).items, (IEnumerable)n)),
        ItemTemplateProperty = Bp.Create<DXCollectionView, DataTemplate>(nameof(ItemTemplate), null, BindingMode.OneWay, (b, o, n) => BindableLayout.SetItemTemplate(((DXCollectionView)b).items, (DataTemplate)n)),
        OrientationProperty = Bp.Create<DXCollectionView, LayoutOrientation>(nameof(Orientation), LayoutOrientation.Vertical, BindingMode.OneWay,
            (b, o, n) => ((DXCollectionView)b).items.Orientation = (LayoutOrientation)n == LayoutOrientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical),
        ItemSpacingProperty = Bp.Create<DXCollectionView, double>(nameof(ItemSpacing), 0d, BindingMode.OneWay, (b, o, n) => ((DXCollectionView)b).items.Spacing = (double)n),
        ReduceSizeToContentProperty = Bp.Create<DXCollectionView, bool>(nameof(ReduceSizeToContent));
    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
    public LayoutOrientation Orientation { get => (LayoutOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
    /// <summary>
    /// No callback reads this value, so it only holds what was set. The StackLayout content sizes
    /// itself to its items either way, whereas the suite's control uses the value to decide whether
    /// to shrink to its items.
    /// </summary>
    public bool ReduceSizeToContent { get => (bool)GetValue(ReduceSizeToContentProperty); set => SetValue(ReduceSizeToContentProperty, value); }

    readonly StackLayout items = new() { Spacing = 0 };
    public DXCollectionView() => Content = items;
}
