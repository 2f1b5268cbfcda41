using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// Checks the radio button whose parameter equals the bound value; checking one sets the value to
/// its parameter.
/// </summary>
public class RadioButtonEqualityConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value?.ToString() == parameter?.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        return value is true ? parameter : Binding.DoNothing;
    }
}
