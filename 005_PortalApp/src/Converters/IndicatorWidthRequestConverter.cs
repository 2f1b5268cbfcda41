using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// A page indicator's width: the active page's dot (parameter equals the active page) is drawn
/// as a wider bar.
/// </summary>
public class IndicatorWidthRequestConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value?.ToString() == parameter?.ToString() ? 30d : 10d;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
