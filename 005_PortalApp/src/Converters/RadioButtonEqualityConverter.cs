using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// Checks the radio button whose parameter equals the bound value; checking one sets the value to
/// its parameter.
/// </summary>
public class RadioButtonEqualityConverter : EqualityConverter {
    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        return value is true ? parameter : Binding.DoNothing;
    }
}
