/*
 * Yields true only when the bound value and the converter parameter are both strings that are
 * equal, ignoring case.
 */
using System.Globalization;

namespace PortalApp.Converters;

public class InspectionResultVisibilityConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        // Null or non-string input gives false, while "PASS" against "pass" gives true.
        return value is string currentValue &&
               parameter is string expectedValue &&
               currentValue.Equals(expectedValue, StringComparison.OrdinalIgnoreCase);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
