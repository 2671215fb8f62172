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
    }
}
