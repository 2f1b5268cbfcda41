using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// The spacing between a list's items: the parameter while the list holds items, else none.
/// </summary>
public class CollectionViewSpacingConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        double spacing = double.TryParse(parameter?.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var s) ? s : 0;
        return value is int count && count > 0 ? spacing : 0d;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
