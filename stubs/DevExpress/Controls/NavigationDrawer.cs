// Stand-in for the control suite's navigation drawer header (with a badge view) and footer, as
// the shell's flyout shows them.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Controls;

public partial class NavigationDrawerBadgeHeader : ContentView {
    /// <summary>
    /// This stub only stores these properties and builds no content, so the header shows no title,
    /// description or badge, unlike the library's header, which displays them.
    /// </summary>
    public static readonly BindableProperty
        TitleProperty = Bp.Create<NavigationDrawerBadgeHeader, string>(nameof(Title)),
        DescriptionProperty = Bp.Create<NavigationDrawerBadgeHeader, string>(nameof(Description)),
        BadgeProperty = Bp.Child<NavigationDrawerBadgeHeader, View>(nameof(Badge)),
        BadgeBackgroundProperty = Bp.Create<NavigationDrawerBadgeHeader, Color>(nameof(BadgeBackground)),
        BadgeBorderThicknessProperty = Bp.Create<NavigationDrawerBadgeHeader, double>(nameof(BadgeBorderThickness)),
        BadgeMarginProperty = Bp.Create<NavigationDrawerBadgeHeader, Thickness>(nameof(BadgeMargin)),
        BadgePaddingProperty = Bp.Create<NavigationDrawerBadgeHeader, Thickness>(nameof(BadgePadding));
    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
    public View Badge { get => (View)GetValue(BadgeProperty); set => SetValue(BadgeProperty, value); }
    public Color BadgeBackground { get => (Color)GetValue(BadgeBackgroundProperty); set => SetValue(BadgeBackgroundProperty, value); }
    public double BadgeBorderThickness { get => (double)GetValue(BadgeBorderThicknessProperty); set => SetValue(BadgeBorderThicknessProperty, value); }
    public Thickness BadgeMargin { get => (Thickness)GetValue(BadgeMarginProperty); set => SetValue(BadgeMarginProperty, value); }
    public Thickness BadgePadding { get => (Thickness)GetValue(BadgePaddingProperty); set => SetValue(BadgePaddingProperty, value); }
}

public partial class NavigationDrawerFooter : ContentView {
    /// <summary>
    /// This stub only stores these properties and builds no content, so the footer shows no title,
    /// description or icon, unlike the library's footer, which displays them.
    /// </summary>
    public static readonly BindableProperty
        TitleProperty = Bp.Create<NavigationDrawerFooter, string>(nameof(Title)),
        DescriptionProperty = Bp.Create<NavigationDrawerFooter, string>(nameof(Description)),
        IconSourceProperty = Bp.Create<NavigationDrawerFooter, ImageSource>(nameof(IconSource));
    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
    public ImageSource IconSource { get => (ImageSource)GetValue(IconSourceProperty); set => SetValue(IconSourceProperty, value); }
}
