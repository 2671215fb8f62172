// Stand-in for Silverlight's System.Windows.DependencyProperty: the identifier of a dependency or attached property with its type, owner and metadata.
using System;

namespace System.Windows
{
    /// <summary>
    /// Identifies a dependency property. Values live on each DependencyObject; this holds what is
    /// shared: the name, the value type, the owner, the default value and the change callback.
    /// </summary>
    public sealed class DependencyProperty
    {
        /// <summary>
        /// Stands for "no value": what ReadLocalValue returns for a property not set locally.
        /// </summary>
        public static readonly object UnsetValue = new object();

        private DependencyProperty(string name, Type propertyType, Type ownerType, PropertyMetadata metadata, bool isAttached)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (propertyType == null)
            {
                throw new ArgumentNullException("propertyType");
            }

            if (ownerType == null)
            {
                throw new ArgumentNullException("ownerType");
            }

            this.Name = name;
            this.PropertyType = propertyType;
            this.OwnerType = ownerType;
            this.IsAttached = isAttached;

            object defaultValue = metadata == null ? null : metadata.DefaultValue;
            // A value type never reads as null: without a default it reads as default(T).
            if (defaultValue == null && propertyType.IsValueType && Nullable.GetUnderlyingType(propertyType) == null)
            {
                defaultValue = Activator.CreateInstance(propertyType);
            }

            this.DefaultValue = defaultValue;
            this.ChangedCallback = metadata == null ? null : metadata.PropertyChangedCallback;
        }

        internal string Name { get; private set; }

        public override string ToString()
        {
            return this.OwnerType.Name + "." + this.Name;
        }

        internal Type PropertyType { get; private set; }

        internal Type OwnerType { get; private set; }

        internal bool IsAttached { get; private set; }

        internal object DefaultValue { get; private set; }

        internal PropertyChangedCallback ChangedCallback { get; private set; }

        /// <summary>
        /// Registers a dependency property of the owner type.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, typeMetadata, false);
        }

        /// <summary>
        /// Registers an attached property, which can be set on any DependencyObject. The same name may
        /// be registered again: each call makes a new, separate property.
        /// </summary>
        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, defaultMetadata, true);
        }

        /// <summary>
        /// Null fits any reference or nullable type; anything else must be of the property's type.
        /// </summary>
        internal bool IsValidValue(object value)
        {
            if (value == null)
            {
                return !this.PropertyType.IsValueType || Nullable.GetUnderlyingType(this.PropertyType) != null;
            }

            Type type = Nullable.GetUnderlyingType(this.PropertyType) ?? this.PropertyType;
            return type.IsInstanceOfType(value);
        }

        /// <summary>
        /// Values and strings compare by value; other objects by reference, so setting a new but
        /// equal object still counts as a change.
        /// </summary>
        internal static bool AreEqual(object oldValue, object newValue)
        {
            if (oldValue == null || newValue == null)
            {
                return oldValue == null && newValue == null;
            }

            if (oldValue.GetType().IsValueType || oldValue is string)
            {
                return oldValue.Equals(newValue);
            }

            return ReferenceEquals(oldValue, newValue);
        }
    }
}
