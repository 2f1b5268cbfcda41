using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// True when the bound value, as text, equals the parameter.
/// </summary>
public class EqualityConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value?.ToString() == parameter?.ToString();
    }

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
