// Stand-in for Silverlight's System.Windows layout values (Visibility, alignments, text wrapping, Thickness, Point, Size, GridLength): plain values, nothing is laid out.
using System.Globalization;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }

    public enum TextWrapping
    {
        NoWrap = 1,
        Wrap = 2,
    }

    public enum TextTrimming
    {
        None,
        WordEllipsis,
    }

    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star,
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
            : this()
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        /// <summary>
        /// Reads XAML's "uniform", "horizontal,vertical" or "left,top,right,bottom".
        /// </summary>
        public static Thickness Parse(string text)
        {
            string[] parts = text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double[] n = Array.ConvertAll(parts, p => double.Parse(p, CultureInfo.InvariantCulture));
            switch (n.Length)
            {
                case 1: return new Thickness(n[0]);
                case 2: return new Thickness(n[0], n[1], n[0], n[1]);
                case 4: return new Thickness(n[0], n[1], n[2], n[3]);
                default: throw new FormatException("'" + text + "' is not a Thickness.");
            }
        }
    }

    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height)
            : this()
        {
            this.Width = width;
            this.Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    /// <summary>
    /// A grid row's height or column's width: "Auto", "*", "2*" or pixels.
    /// </summary>
    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
            : this()
        {
            // Values are stored unchecked here, whereas Silverlight's GridLength throws
            // ArgumentException for a negative or NaN value.
            this.Value = value;
            this.GridUnitType = type;
        }

        public double Value { get; private set; }

        public GridUnitType GridUnitType { get; private set; }

        public static GridLength Parse(string text)
        {
            text = text.Trim();
            if (string.Equals(text, "Auto", StringComparison.OrdinalIgnoreCase))
            {
                return new GridLength(1, GridUnitType.Auto);
            }

            if (text.EndsWith("*", StringComparison.Ordinal))
            {
                string factor = text.Substring(0, text.Length - 1);
                return new GridLength(factor.Length == 0 ? 1 : double.Parse(factor, CultureInfo.InvariantCulture), GridUnitType.Star);
            }

            return new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Pixel);
        }
    }
}
