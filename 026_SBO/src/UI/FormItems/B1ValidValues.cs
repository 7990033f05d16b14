/*
 * Wraps a ValidValues collection with typed add, lookup and remove operations. Add and both
 * indexers wrap each ValidValue they return in a new B1ValidValue. Enumeration, by contrast, hands
 * back the raw collection's enumerator, so it yields unwrapped items. Clear empties the collection
 * by removing the item at position 0 over and over.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1ValidValues : IEnumerable
    {
        private ValidValues _innerValidValues;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ValidValues(ValidValues innerValidValues)
        {
            // The setter is private, so the wrapped collection cannot be swapped after
            // construction.
            InnerValidValues = innerValidValues;
        }

        public ValidValues InnerValidValues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerValidValues; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _innerValidValues = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveByValue(string value)
        {
            InnerValidValues.Remove(value, BoSearchKey.psk_ByValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveByDescription(string description)
        {
            InnerValidValues.Remove(description, BoSearchKey.psk_ByDescription);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveByIndex(int index)
        {
            InnerValidValues.Remove(index, BoSearchKey.psk_Index);
        }

        /// <summary>
        /// The key is an object so it can hold a string or a position. searchKey decides whether it
        /// is matched by value, by description or by index, which is what the three helpers above
        /// pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(object index, BoSearchKey searchKey)
        {
            InnerValidValues.Remove(index, searchKey);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadSeries(string objectType, BoSeriesMode mode)
        {
            InnerValidValues.LoadSeries(objectType, mode);
        }

        public int Count
        {
            // Read live from the collection, so it changes as items are added or removed.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerValidValues.Count; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ValidValue Add(string value, string description)
        {
            // Values longer than 30 characters are rejected, not shortened. A 31-character value
            // throws ArgumentException naming "value".
            if (value.Length > 30)
            {
                throw new ArgumentException("Value of a valid value can max be 30 chars", "value");
            }
            // Descriptions are cut, not rejected. A 120-character description keeps its first 100
            // characters.
            if (description.Length > 100)
            {
                description = description.Substring(0, 100);
            }

            return new B1ValidValue(InnerValidValues.Add(value, description));
        }

        public B1ValidValue this[string value]
        {
            // Looks up by the given string, whereas the int indexer below looks up by position.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1ValidValue(InnerValidValues.Item(value)); }
        }

        public B1ValidValue this[int index]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1ValidValue(InnerValidValues.Item(index)); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Yields the collection's own items, not B1ValidValue wrappers.
            return InnerValidValues.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            // Count is read once because every removal shrinks it. With 3 items, removing index 0
            // three times empties the list. Reading Count again as i grew would stop after
            // removing only some of them.
            var count = Count;
            for (var i = 0; i < count; i++)
            {
                Remove(0, BoSearchKey.psk_Index);
            }
        }
    }
}
