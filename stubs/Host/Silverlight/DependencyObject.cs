// Stand-in for Silverlight's System.Windows.DependencyObject: holds each object's dependency-property values and bindings, and raises the change callbacks.
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// An object whose dependency-property values are stored per instance. A property that was
    /// never set (or was cleared) reads as its inherited value (DataContext) or its registered default.
    /// </summary>
    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        private Dictionary<DependencyProperty, BindingExpression> bindings;

        protected DependencyObject()
        {
        }

        /// <summary>
        /// Raised after any property of this object changed; bindings listen here.
        /// </summary>
        internal event PropertyChangedCallback AnyValueChanged;

        /// <summary>
        /// The UI thread's dispatcher (there is one).
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }

        public bool CheckAccess()
        {
            return this.Dispatcher.CheckAccess();
        }

        /// <summary>
        /// Returns the value set on this object, else the inherited one, else the property's default.
        /// </summary>
        public object GetValue(DependencyProperty dp)
        {
            if (dp == null)
            {
                throw new ArgumentNullException("dp");
            }

            object value;
            if (this.values.TryGetValue(dp, out value) || this.TryGetInheritedValue(dp, out value))
            {
                return value;
            }

            return dp.DefaultValue;
        }

        /// <summary>
        /// Sets the value on this object; the change callback runs when the value differs from the
        /// one read before. A one-way binding on the property is replaced, a two-way one writes back.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            BindingExpression binding;
            if (this.bindings != null && this.bindings.TryGetValue(dp, out binding) && !binding.IsTwoWay)
            {
                this.ClearBinding(dp);
            }

            this.SetValueCore(dp, value);
        }

        /// <summary>
        /// Removes the value and binding set on this object, so the property reads as its default again.
        /// </summary>
        public void ClearValue(DependencyProperty dp)
        {
            if (dp == null)
            {
                throw new ArgumentNullException("dp");
            }

            this.ClearBinding(dp);
            if (!this.values.ContainsKey(dp))
            {
                return;
            }

            object oldValue = this.GetValue(dp);
            this.values.Remove(dp);
            this.RaiseValueChanged(dp, oldValue, this.GetValue(dp));
        }

        public object ReadLocalValue(DependencyProperty dp)
        {
            object value;
            return this.values.TryGetValue(dp, out value) ? value : DependencyProperty.UnsetValue;
        }

        internal bool HasLocalValue(DependencyProperty dp)
        {
            return this.values.ContainsKey(dp);
        }

        internal void SetValueCore(DependencyProperty dp, object value)
        {
            if (dp == null)
            {
                throw new ArgumentNullException("dp");
            }

            if (!dp.IsValidValue(value))
            {
                throw new ArgumentException(string.Format("A value of type '{0}' cannot be set on the '{1}' property of type '{2}'.",
                    value == null ? "null" : value.GetType().FullName, dp.Name, dp.PropertyType.FullName));
            }

            object oldValue = this.GetValue(dp);
            this.values[dp] = value;
            this.RaiseValueChanged(dp, oldValue, value);
        }

        internal void SetBindingExpression(DependencyProperty dp, BindingExpression binding)
        {
            this.ClearBinding(dp);
            if (this.bindings == null)
            {
                this.bindings = new Dictionary<DependencyProperty, BindingExpression>();
            }

            this.bindings[dp] = binding;
            binding.Attach();
        }

        internal BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            BindingExpression binding = null;
            if (this.bindings != null)
            {
                this.bindings.TryGetValue(dp, out binding);
            }

            return binding;
        }

        internal IEnumerable<DependencyProperty> BoundProperties()
        {
            return this.bindings == null ? (IEnumerable<DependencyProperty>)new DependencyProperty[0] : this.bindings.Keys;
        }

        private void ClearBinding(DependencyProperty dp)
        {
            BindingExpression binding;
            if (this.bindings != null && this.bindings.TryGetValue(dp, out binding))
            {
                this.bindings.Remove(dp);
                binding.Detach();
            }
        }

        /// <summary>
        /// Runs the callback, the class hook and the listeners when the value really changed.
        /// </summary>
        internal void RaiseValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (DependencyProperty.AreEqual(oldValue, newValue))
            {
                return;
            }

            var args = new DependencyPropertyChangedEventArgs(dp, oldValue, newValue);
            if (dp.ChangedCallback != null)
            {
                dp.ChangedCallback(this, args);
            }

            this.OnPropertyChangedCore(args);
            if (this.AnyValueChanged != null)
            {
                this.AnyValueChanged(this, args);
            }
        }

        internal virtual bool TryGetInheritedValue(DependencyProperty dp, out object value)
        {
            value = null;
            return false;
        }

        internal virtual void OnPropertyChangedCore(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
