/*
 * Lets code react to changes of a bindable property on an element by binding that property to a
 * newly registered attached property whose metadata carries the caller's callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalsaTia.Helpers
{
    public static class AlnebexListenToDependencyPropertyChange
    {
        public static void RegisterForNotification(string propertyName, FrameworkElement element, PropertyChangedCallback callback)
        {
            var b = new Binding(propertyName) { Source = element };
            DependencyProperty prop = DependencyProperty.RegisterAttached("ListenAttached" + propertyName, typeof(object), typeof(UserControl), new PropertyMetadata(callback));
            element.SetBinding(prop, b);
        }
    }
}
