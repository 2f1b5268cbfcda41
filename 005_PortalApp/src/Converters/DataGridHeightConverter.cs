using System.Globalization;

namespace PortalApp.Converters;

/// <summary>
/// A grid's height from its row count: the parameter is the height of one row, and one row more
/// is added for the column header.
/// </summary>
public class DataGridHeightConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        int rows = value is int count ? count : 0;
        double rowHeight = double.TryParse(parameter?.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var height) ? height : 40;
        return (rows + 1) * rowHeight;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
