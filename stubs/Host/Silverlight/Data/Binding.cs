// Stand-in for Silverlight's System.Windows.Data bindings (Binding, BindingMode, RelativeSource, PropertyPath, BindingExpression): one-way and two-way bindings that follow INotifyPropertyChanged and dependency properties.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Data
{
    public enum BindingMode
    {
        OneWay = 1,
        OneTime = 2,
        TwoWay = 3,
    }

    public enum RelativeSourceMode
    {
        TemplatedParent = 1,
        Self = 2,
        FindAncestor = 3,
    }

    public sealed class PropertyPath
    {
        public PropertyPath(string path)
        {
            this.Path = path ?? string.Empty;
        }

        public string Path { get; private set; }
    }

    public class RelativeSource
    {
        public RelativeSource()
        {
        }

        public RelativeSource(RelativeSourceMode mode)
        {
            this.Mode = mode;
        }

        public RelativeSourceMode Mode { get; set; }

        public Type AncestorType { get; set; }
    }

    /// <summary>
    /// Where a bound value comes from: Source, else the element named ElementName, else
    /// RelativeSource, else the target's DataContext; Path ("A.B", empty for the source itself)
    /// is read from there.
    /// </summary>
    public class Binding
    {
        public Binding()
        {
            this.Mode = BindingMode.OneWay;
            this.Path = new PropertyPath(string.Empty);
        }

        public Binding(string path)
            : this()
        {
            this.Path = new PropertyPath(path);
        }

        public PropertyPath Path { get; set; }

        public BindingMode Mode { get; set; }

        public object Source { get; set; }

        public string ElementName { get; set; }

        public RelativeSource RelativeSource { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public object FallbackValue { get; set; }
    }

    /// <summary>
    /// A binding at work on one property of one object. It reads the path again whenever the
    /// source, the DataContext or any object along the path changes (INotifyPropertyChanged or a
    /// dependency property); changes from other threads are applied on the UI thread. A missing
    /// property gives the FallbackValue (else the property's default), as on the console.
    /// TwoWay bindings write the target's changes back to the path's last property.
    /// </summary>
    public sealed class BindingExpression
    {
        private readonly DependencyObject target;
        private readonly DependencyProperty property;
        private readonly Binding binding;
        private readonly List<Action> unsubscribe = new List<Action>();
        private object leaf;
        private string leafName;
        private bool updating;

        internal BindingExpression(DependencyObject target, DependencyProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        public Binding ParentBinding
        {
            get { return this.binding; }
        }

        internal bool IsTwoWay
        {
            get { return this.binding.Mode == BindingMode.TwoWay; }
        }

        public void UpdateSource()
        {
            if (this.leaf == null || this.leafName == null)
            {
                return;
            }

            object value = this.target.GetValue(this.property);
            if (this.binding.Converter != null)
            {
                // The converter is always given typeof(object) as the target type here, whereas
                // Silverlight passes the type of the source property being written.
                value = this.binding.Converter.ConvertBack(value, typeof(object), this.binding.ConverterParameter, CultureInfo.CurrentCulture);
            }

            DependencyProperty dp = this.leaf is DependencyObject ? FindProperty(this.leaf.GetType(), this.leafName) : null;
            if (dp != null)
            {
                ((DependencyObject)this.leaf).SetValue(dp, XamlLoader.ConvertValue(value, dp.PropertyType));
                return;
            }

            PropertyInfo info = this.leaf.GetType().GetProperty(this.leafName);
            if (info != null && info.CanWrite)
            {
                info.SetValue(this.leaf, XamlLoader.ConvertValue(value, info.PropertyType), null);
            }
        }

        /// <summary>
        /// Reads the path again for every binding of the element (its place in the tree changed).
        /// </summary>
        internal static void RefreshAll(DependencyObject element)
        {
            foreach (DependencyProperty dp in new List<DependencyProperty>(element.BoundProperties()))
            {
                BindingExpression expression = element.GetBindingExpression(dp);
                if (expression != null)
                {
                    expression.Refresh();
                }
            }
        }

        internal void Attach()
        {
            this.target.AnyValueChanged += this.OnTargetChanged;
            this.Refresh();
        }

        internal void Detach()
        {
            this.target.AnyValueChanged -= this.OnTargetChanged;
            this.Unsubscribe();
        }

        private void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == FrameworkElement.DataContextProperty && this.UsesDataContext())
            {
                this.Refresh();
            }
            else if (e.Property == this.property && this.IsTwoWay && !this.updating)
            {
                // Every change of the target property is written back at once in this stub, which
                // has no UpdateSourceTrigger; in Silverlight, a TwoWay binding on TextBox.Text
                // writes back only when the box loses focus.
                this.UpdateSource();
            }
        }

        private bool UsesDataContext()
        {
            return this.binding.Source == null && this.binding.ElementName == null && this.binding.RelativeSource == null;
        }

        private void Refresh()
        {
            if (!this.target.Dispatcher.CheckAccess())
            {
                this.target.Dispatcher.BeginInvoke(new Action(this.Refresh));
                return;
            }

            this.Unsubscribe();
            object value;
            bool found = this.Evaluate(out value);
            if (found && this.binding.Converter != null)
            {
                value = this.binding.Converter.Convert(value, this.property.PropertyType, this.binding.ConverterParameter, CultureInfo.CurrentCulture);
            }

            if (!found)
            {
                value = this.binding.FallbackValue ?? this.property.DefaultValue;
            }

            try
            {
                value = XamlLoader.ConvertValue(value, this.property.PropertyType);
            }
            catch (Exception)
            {
                value = this.property.DefaultValue;
            }

            this.updating = true;
            try
            {
                this.target.SetValueCore(this.property, value);
            }
            finally
            {
                this.updating = false;
            }
        }

        private bool Evaluate(out object value)
        {
            value = this.ResolveSource();
            this.leaf = null;
            this.leafName = null;
            if (value == null)
            {
                return false;
            }

            string path = this.binding.Path == null ? string.Empty : this.binding.Path.Path;
            if (path.Length == 0 || path == ".")
            {
                return true;
            }

            // Each part is taken as a plain property name, so an indexer step such as Items[0]
            // finds no property and the binding falls back; Silverlight paths accept indexers.
            foreach (string name in path.Split('.'))
            {
                if (value == null)
                {
                    return false;
                }

                object owner = value;
                // Subscriptions are made whatever the Mode, so a OneTime binding here keeps
                // following property changes of the source objects, whereas Silverlight reads a
                // OneTime binding only once.
                this.Subscribe(owner, name);
                this.leaf = owner;
                this.leafName = name;
                DependencyProperty dp = owner is DependencyObject ? FindProperty(owner.GetType(), name) : null;
                PropertyInfo info = dp == null ? owner.GetType().GetProperty(name) : null;
                if (dp != null)
                {
                    value = ((DependencyObject)owner).GetValue(dp);
                }
                else if (info != null && info.GetIndexParameters().Length == 0)
                {
                    try
                    {
                        value = info.GetValue(owner, null);
                    }
                    catch (TargetInvocationException)
                    {
                        // As on the console, a source property that throws leaves the target at
                        // its fallback value.
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        private object ResolveSource()
        {
            if (this.binding.Source != null)
            {
                return this.binding.Source;
            }

            var element = this.target as FrameworkElement;
            if (this.binding.ElementName != null)
            {
                return element == null ? null : element.FindName(this.binding.ElementName);
            }

            RelativeSource relative = this.binding.RelativeSource;
            if (relative != null)
            {
                if (relative.Mode == RelativeSourceMode.Self)
                {
                    return this.target;
                }

                // A TemplatedParent source has no AncestorType, so this walk finds no match and
                // gives null, whereas Silverlight gives the control the template is applied to;
                // AncestorLevel is not supported either, so the nearest matching ancestor always
                // wins.
                for (DependencyObject parent = element == null ? null : element.Parent; parent != null; parent = ((FrameworkElement)parent).Parent)
                {
                    if (relative.AncestorType != null && relative.AncestorType.IsInstanceOfType(parent))
                    {
                        return parent;
                    }
                }

                return null;
            }

            if (element == null)
            {
                return null;
            }

            // A binding of DataContext itself reads the parent's.
            var parentElement = element.Parent as FrameworkElement;
            return this.property == FrameworkElement.DataContextProperty ? (parentElement == null ? null : parentElement.DataContext) : element.DataContext;
        }

        private void Subscribe(object owner, string name)
        {
            var notifier = owner as INotifyPropertyChanged;
            if (notifier != null)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    {
                        this.Refresh();
                    }
                };
                notifier.PropertyChanged += handler;
                this.unsubscribe.Add(() => notifier.PropertyChanged -= handler);
            }

            var dependencyObject = owner as DependencyObject;
            DependencyProperty dp = FindProperty(owner.GetType(), name);
            if (dependencyObject != null && dp != null)
            {
                PropertyChangedCallback handler = (d, e) =>
                {
                    if (e.Property == dp)
                    {
                        this.Refresh();
                    }
                };
                dependencyObject.AnyValueChanged += handler;
                this.unsubscribe.Add(() => dependencyObject.AnyValueChanged -= handler);
            }
        }

        private void Unsubscribe()
        {
            foreach (Action action in this.unsubscribe)
            {
                action();
            }

            this.unsubscribe.Clear();
        }

        /// <summary>
        /// The dependency property "Name" of the type (or of an attached property's owner): its
        /// public static NameProperty field.
        /// </summary>
        internal static DependencyProperty FindProperty(Type type, string name)
        {
            FieldInfo field = type.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field == null ? null : field.GetValue(null) as DependencyProperty;
        }
    }
}
