/*
 * Two string collections: ConditionPairs is a Dictionary keyed by alias, and TabNames is a
 * CollectionBase list of tab names read by index. Their indexers, Add and Remove forward directly
 * to the base storage.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SBO.UI.Collections
{
    /// <summary>
    /// Collection for Condition Pairs
    /// </summary>
    public class ConditionPairs : Dictionary<string, string>
    {
        /// <summary>
        /// This hides the base indexer with `new`, so calls made through a plain
        /// Dictionary&lt;string, string&gt; reference skip it. Reading a missing alias throws
        /// KeyNotFoundException, and setting a value adds or overwrites.
        /// </summary>
        public new string this[string alias]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base[alias]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base[alias] = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public new void Add(string alias, string value)
        {
            // This throws ArgumentException if the alias is already present, unlike the indexer
            // setter, which overwrites.
            base.Add(alias, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public new void Remove(string alias)
        {
            base.Remove(alias);
        }
    }

    /// <summary>
    /// Collection for TabNames
    /// </summary>
    public class TabNames : CollectionBase
    {
        public string this[int index]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerList[index].ToString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerList[index] = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string tabName)
        {
            InnerList.Add(tabName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(string tabName)
        {
            // Only the first equal name is removed, and a name that is not in the list is ignored.
            InnerList.Remove(tabName);
        }
    }
}
