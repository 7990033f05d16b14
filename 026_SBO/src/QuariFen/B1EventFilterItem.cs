/*
 * Wraps a non-empty item UID and defines equality and hashing by that UID alone, so Distinct
 * treats two instances with the same UID as one item.
 */
using System;

namespace SBO.QuariFen
{
    public class B1EventFilterItem
    {
        private readonly string _itemUid;
        public string ItemUid { get { return this._itemUid; } }

        public B1EventFilterItem(string itemUid)
        {
            if (string.IsNullOrEmpty(itemUid))
            {
                throw new ArgumentNullException("itemUid");
            }

            this._itemUid = itemUid;
        }

        public override string ToString()
        {
            return ItemUid;
        }
        public override bool Equals(object obj)
        {
            var other = obj as B1EventFilterItem;
            // The UIDs are compared case-sensitively and ordinally; any argument that is not a
            // B1EventFilterItem, null included, is unequal.
            return (other != null && ItemUid.Equals(other.ItemUid));
        }
        public override int GetHashCode()
        {
            return ItemUid.GetHashCode();
        }
    }
}
