// Stand-in for Silverlight's System.Windows.Shapes.Rectangle: a shape element (nothing is drawn).
namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
    }
}
