// Stand-in for Silverlight's System.Windows.DependencyObject: holds each object's dependency-property values and raises the change callbacks.
using System;
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// An object whose dependency-property values are stored per instance. A property that was
    /// never set (or was cleared) reads as its registered default.
    /// </summary>
    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        protected DependencyObject()
        {
        }

        /// <summary>
        /// Returns the value set on this object, or the property's default when none is set.
        /// </summary>
        public object GetValue(DependencyProperty dp)
        {
            if (dp == null)
            {
                throw new ArgumentNullException("dp");
            }

            object value;
            if (this.values.TryGetValue(dp, out value))
            {
                return value;
            }

            return dp.DefaultValue;
        }

        /// <summary>
        /// Sets the value on this object; the change callback runs when the value differs from the
        /// one read before.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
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
            this.OnValueChanged(dp, oldValue, value);
        }

        /// <summary>
        /// Removes the value set on this object, so the property reads as its default again.
        /// </summary>
        public void ClearValue(DependencyProperty dp)
        {
            if (dp == null)
            {
                throw new ArgumentNullException("dp");
            }

            if (!this.values.ContainsKey(dp))
            {
                return;
            }

            object oldValue = this.GetValue(dp);
            this.values.Remove(dp);
            this.OnValueChanged(dp, oldValue, dp.DefaultValue);
        }

        private void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (DependencyProperty.AreEqual(oldValue, newValue))
            {
                return;
            }

            PropertyChangedCallback callback = dp.ChangedCallback;
            if (callback != null)
            {
                callback(this, new DependencyPropertyChangedEventArgs(dp, oldValue, newValue));
            }
        }
    }
}
