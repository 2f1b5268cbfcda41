using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// A row's background: shaded when the bound flag is set, else transparent.
/// </summary>
public class RowBackColorConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value is true ? Color.FromRgba(0.0, 200.0, 0.0, 0.3) : Colors.Transparent;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
