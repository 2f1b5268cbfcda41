using PortalApp.Models;

namespace PortalApp.Views;

public partial class WarehouseInspectionPage : ContentPage {
    /// <summary>
    /// Round marker for one section of the form; its colour follows whether
    /// the section is currently active.
    /// </summary>
    private DataTemplate SectionIndicatorTemplate => new(() => {
        // Radius 6 is half of 12, so the box draws as a circle.
        var indicator = new BoxView {
            WidthRequest = 12, HeightRequest = 12, CornerRadius = 6, Margin = new Thickness(4),
        };
        indicator.SetBinding(BoxView.ColorProperty,
            new Binding(nameof(SectionIndicator.IsActive), converter: FindConverter("BooltoColorConverter")));
        return indicator;
    });

    private IValueConverter? FindConverter(string key) {
        // Page resources shadow application resources with the same key; a missing key or a
        // non-converter value gives null, so the binding applies no conversion.
        if (Resources.TryGetValue(key, out var local))
            return local as IValueConverter;

        return Application.Current?.Resources.TryGetValue(key, out var shared) == true
            ? shared as IValueConverter
            : null;
    }
}
