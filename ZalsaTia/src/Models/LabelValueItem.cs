/*
 * Holds a display label with an arbitrary value and an optional tag. Its == and != match items by
 * the text of Value and Tag rather than by reference.
 */
namespace ZalsaTia.Models
{
    using System;

    public class LabelValueItem
    {
        public string Label { get; set; }
        
        public Object Value { get; set; }
        
        public Object Tag { get; set; }

        public LabelValueItem(string label, Object value)
        {
            this.Label = label;
            this.Value = value;
        }

        public LabelValueItem(string label, Object value, Object tag)
            : this(label, value)
        {
            this.Tag = tag;
        }

        /// <summary>
        /// Label is never compared. An item with Value 5 (int) and one with Value "5" (string),
        /// both with null tags, are equal, since both values print as "5".
        /// </summary>
        public static bool operator ==(LabelValueItem a, LabelValueItem b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Identical references, including both being null, match without calling ToString.
            if (ReferenceEquals(a.Value, b.Value) && ReferenceEquals(a.Tag, b.Tag))
            {
                return true;
            }

            // When exactly one side is null, the items are unequal.
            if (!ReferenceEquals(a.Value, b.Value))
            {
                if ((a.Value == null) || (b.Value == null))
                {
                    return false;
                }
            }

            if (!ReferenceEquals(a.Tag, b.Tag))
            {
                if ((a.Tag == null) || (b.Tag == null))
                {
                    return false;
                }
            }
            
            // Here a null Value or Tag on a means both are null, since a mismatch already returned.
            return ((a.Value == null) || String.Equals(a.Value.ToString(), b.Value.ToString())) && ((a.Tag == null) || String.Equals(a.Tag.ToString(), b.Tag.ToString()));
        }

        public static bool operator !=(LabelValueItem a, LabelValueItem b)
        {
            return !(a == b); 
        }
    }
}
