// Stand-in for Silverlight's System.Windows.ResourceDictionary: keyed resources of an element or of the application (App.xaml).
using System.Collections;
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Resources by key. Reading a key that is not there gives null (XAML's {StaticResource} fails
    /// instead: see the XAML loader).
    /// </summary>
    public class ResourceDictionary : DependencyObject, IEnumerable
    {
        private readonly Dictionary<object, object> items = new Dictionary<object, object>();

        public int Count
        {
            get { return this.items.Count; }
        }

        public ICollection<object> Keys
        {
            get { return this.items.Keys; }
        }

        public object this[object key]
        {
            get
            {
                object value;
                this.items.TryGetValue(key, out value);
                return value;
            }

            set
            {
                this.items[key] = value;
            }
        }

        public void Add(object key, object value)
        {
            this.items.Add(key, value);
        }

        public bool Contains(object key)
        {
            return this.items.ContainsKey(key);
        }

        public void Remove(object key)
        {
            this.items.Remove(key);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
