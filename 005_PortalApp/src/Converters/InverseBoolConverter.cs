/*
 * Negates a bound flag both ways; any value other than boolean true, null included, becomes true.
 */
using System.Globalization;

namespace PortalApp.Converters;

public class InverseBoolConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value is not true;
    }

    /// <summary>
    /// Undoing a negation is the same negation, so two-way bindings write the inverted flag back.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        return value is not true;
    }
}
