/*
 * An abstract stream reader plus parsing helpers that turn bad numeric or date text into default
 * values.
 */
using System;
using System.Globalization;
using System.IO;

namespace SeldaRel.Services
{
    public abstract class ResponseData
    {
        public abstract void ReadFromStream(Stream stream);

        public static Uri ParseUri(string value)
        {
            Uri uri = null;

            if (value != null)
            {
                // Null gives null, but a non-null string that is not an absolute URI throws
                // UriFormatException.
                uri = new Uri(value);
            }

            return uri;
        }

        public static double ParseDouble(string stringValue)
        {
            double value;
            // Uses the invariant culture and allows thousands separators, so "1,234.5" gives
            // 1234.5; failure gives 0. ParseInt below instead uses the current culture.
            double.TryParse(stringValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static int ParseInt(string stringValue)
        {
            int value;
            int.TryParse(stringValue, out value);
            return value;
        }

        public static DateTime ParseW3CDateTime(string stringValue)
        {
            DateTime date;
            // Unparsable text leaves DateTime.MinValue. Parsing follows the current culture's
            // rules.
            DateTime.TryParse(stringValue, out date);
            return date;
        }
    }
}
