// Stand-in for Silverlight's System.Windows.Media.Color: an ARGB color value.
namespace System.Windows.Media
{
    /// <summary>
    /// A color as alpha, red, green and blue bytes.
    /// </summary>
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        /// <summary>
        /// Reads XAML's "#AARRGGBB", "#RRGGBB" or a color name ("White").
        /// </summary>
        internal static Color Parse(string text)
        {
            text = text.Trim();
            if (text.StartsWith("#", StringComparison.Ordinal))
            {
                uint n = Convert.ToUInt32(text.Substring(1), 16);
                if (text.Length <= 7)
                {
                    n |= 0xFF000000;
                }

                return FromArgb((byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n);
            }

            System.Drawing.Color named = System.Drawing.Color.FromName(text);
            if (!named.IsKnownColor)
            {
                throw new FormatException("'" + text + "' is not a color.");
            }

            return FromArgb(named.A, named.R, named.G, named.B);
        }
    }
}
