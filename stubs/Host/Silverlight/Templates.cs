// Stand-in for Silverlight's System.Windows templates and styles (DataTemplate, ControlTemplate, Style): a DataTemplate makes its XAML content on demand; styles and control templates are kept but never applied.
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// XAML content kept unparsed until LoadContent makes it.
    /// </summary>
    public abstract class FrameworkTemplate : DependencyObject
    {
        internal XElement Content { get; set; }

        internal object[] ResourceScope { get; set; }
    }

    /// <summary>
    /// Makes the elements that show a data item (ContentControl.ContentTemplate, ItemsControl.ItemTemplate).
    /// </summary>
    public class DataTemplate : FrameworkTemplate
    {
        /// <summary>
        /// Makes a new copy of the template's root element, with its own namescope; null when the
        /// template is empty.
        /// </summary>
        public DependencyObject LoadContent()
        {
            return this.Content == null ? null : XamlLoader.LoadTemplateContent(this);
        }
    }

    /// <summary>
    /// Kept for code that reads it; styles are never applied.
    /// </summary>
    public class Style : DependencyObject
    {
        public Style()
        {
        }

        public Style(Type targetType)
        {
            this.TargetType = targetType;
        }

        public Type TargetType { get; set; }

        public Style BasedOn { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }

        public Type Type { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplateVisualStateAttribute : Attribute
    {
        public string Name { get; set; }

        public string GroupName { get; set; }
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// Kept for code that sets it; control templates are never applied.
    /// </summary>
    public class ControlTemplate : FrameworkTemplate
    {
        public Type TargetType { get; set; }
    }
}
