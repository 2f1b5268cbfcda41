using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// A page indicator's colour: the active page's dot (parameter equals the active page) stands out.
/// </summary>
public class PageIndicatorColorConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value?.ToString() == parameter?.ToString() ? Colors.White : Colors.Gray;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
