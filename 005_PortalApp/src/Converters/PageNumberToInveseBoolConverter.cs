using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// False for the page button of the page on screen (parameter equals the page number), so only
/// the other pages' buttons are enabled.
/// </summary>
public class PageNumberToInveseBoolConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value?.ToString() != parameter?.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
