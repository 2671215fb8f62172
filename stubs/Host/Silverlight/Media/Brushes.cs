// Stand-in for Silverlight's System.Windows.Media brushes, image sources, stretch and transforms: plain values, nothing is drawn.
namespace System.Windows.Media
{
    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill,
    }

    public abstract class Brush : DependencyObject
    {
        /// <summary>
        /// Opacity starts at 0 in this stub, while Silverlight's Brush.Opacity defaults to 1.
        /// </summary>
        public double Opacity { get; set; }
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            this.Color = color;
        }

        public Color Color { get; set; }
    }

    public sealed class ImageBrush : Brush
    {
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(
            "ImageSource", typeof(ImageSource), typeof(ImageBrush), null);

        public ImageSource ImageSource
        {
            get { return (ImageSource)this.GetValue(ImageSourceProperty); }
            set { this.SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Stretch starts at None here, while Silverlight's ImageBrush (a TileBrush) defaults to
        /// Fill.
        /// </summary>
        public Stretch Stretch { get; set; }
    }

    public abstract class ImageSource : DependencyObject
    {
    }

    /// <summary>
    /// Maps points from one element to another.
    /// </summary>
    public abstract class GeneralTransform : DependencyObject
    {
        public abstract Point Transform(Point point);
    }

    public abstract class Transform : GeneralTransform
    {
    }

    public sealed class ScaleTransform : Transform
    {
        public ScaleTransform()
        {
            this.ScaleX = 1;
            this.ScaleY = 1;
        }

        public double ScaleX { get; set; }

        public double ScaleY { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        public override Point Transform(Point point)
        {
            return new Point(this.CenterX + ((point.X - this.CenterX) * this.ScaleX), this.CenterY + ((point.Y - this.CenterY) * this.ScaleY));
        }
    }
}
