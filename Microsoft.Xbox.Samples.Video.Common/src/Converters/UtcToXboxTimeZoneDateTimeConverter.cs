/*
 * Shifts bound DateTime values from UTC to the console's local time by adding the current
 * local-minus-UTC offset; any other value passes through unchanged, and ConvertBack is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Microsoft.Xbox.Samples.Video.Common.Converters
{
    public class UtcToXboxTimeZoneDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The offset is recomputed on each call, e.g. on a console set to UTC-8 it is about
            // minus eight hours, so 20:00 becomes 12:00.
            var offset = DateTime.Now - DateTime.UtcNow;
            if (value is DateTime)
            {
                return (DateTime)value + offset;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
