/*
 * Turns DateTime binding values into upper-cased strings using the invariant culture and a format
 * chosen per class. Any other value, including null, becomes an empty string. The subclasses only
 * swap the format string, and conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Microsoft.Xbox.Samples.Video.Controls.QuickJump
{
    public class DateTimeValueConverter : IValueConverter
    {
        public DateTimeValueConverter()
        {
            Format = "g";
        }

        public string Format { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime))
                return string.Empty;
            
            // For example, 14:05 with the format "h:mmtt" gives "2:05PM", and a Monday with "ddd"
            // gives "MON".
            return ((DateTime)value).ToString(Format, CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding that writes back through this converter throws here.
            throw new NotImplementedException();
        }
    }

    public class ShortTimeValueConverter : DateTimeValueConverter
    {
        public ShortTimeValueConverter()
        {
            Format = "h:mmtt";
        }
    }

    public class ShortDateValueConverter : DateTimeValueConverter
    {
        public ShortDateValueConverter()
        {
            Format = "MM/dd";
        }
    }

    public class AbbreviatedDayOfWeekValueConverter : DateTimeValueConverter
    {
        public AbbreviatedDayOfWeekValueConverter()
        {
            Format = "ddd";
        }
    }
}
