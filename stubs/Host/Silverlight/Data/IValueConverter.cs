// Stand-in for Silverlight's System.Windows.Data.IValueConverter: converts a bound value on its way to and from the element.
using System.Globalization;

namespace System.Windows.Data
{
    /// <summary>
    /// Converts a value between its source form and the form the element shows.
    /// </summary>
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
