using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// A marker's colour: set markers stand out, others are grey.
/// </summary>
public class BoolToColorConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value is true ? Colors.DodgerBlue : Colors.Gray;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
