/*
 * Abstract stream reader with the same number and date helpers as ResponseData, a ParseUri that
 * returns null instead of throwing, an optional data-object reader, and a hex colour parser.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Media;

namespace SeldaRel.Services
{
    public abstract class ServiceResponse
    {
        public abstract void ReadFromStream(Stream stream);
        /// <summary>
        /// Empty by default, so only subclasses that override it read anything.
        /// </summary>
        public virtual void ReadFromDataObject(Object data) { }

        public static Uri ParseUri(string value)
        {
            Uri uri = null;

            try
            {
                // The catch swallows malformed strings, so the result is null both for null input
                // and for text that is not an absolute URI.
                uri = (null == value) ? null : new Uri(value);
            }
            catch (Exception)
            {
            }

            return uri;
        }

        public static double ParseDouble(string stringValue)
        {
            double value;
            Double.TryParse(stringValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static int ParseInt(string stringValue)
        {
            int value;
            Int32.TryParse(stringValue, out value);
            return value;
        }

        public static DateTime ParseW3CDateTime(string stringValue)
        {
            DateTime date;
            DateTime.TryParse(stringValue, out date);
            return date;
        }

        public static Color ParseColor(string color)
        {
            Color c = new Color();
            if (!string.IsNullOrEmpty(color) && color[0] == '#')
            {
                // The digits after '#' are read as AARRGGBB. For example, "#FF336699" gives A=255,
                // R=51, G=102, B=153, and "#336699" gives A=0. Non-hex digits throw
                // FormatException, and text without a leading '#' returns the default Color.
                uint hex = UInt32.Parse(color.Substring(1), NumberStyles.AllowHexSpecifier);
                c.A = (byte)(hex >> 24);
                c.R = (byte)(hex >> 16);
                c.G = (byte)(hex >> 8);
                c.B = (byte)(hex & 0xFF);
            }
            return c;
        }
    }
}
