using System;
using System.Collections.Generic;
using System.Threading;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Base for form item collections. It creates items on the form and finds existing ones by uid,
    /// caching them per collection instance.
    /// </summary>
    public class ItemCollection
    {
        protected readonly B1Form InnerB1Form;
        /// <summary>
        /// The cache is created on first lookup and is never cleared, so an item removed from the
        /// form stays cached here.
        /// </summary>
        private Dictionary<string, Item> _cachedItems;

        public ItemCollection(B1Form innerB1Form)
        {
            InnerB1Form = innerB1Form;
        }

        /// <summary>
        /// Gets the item with the specifed index
        /// </summary>
        /// <param name="itemUid">Name of the item to get</param>
        public B1Item this[string itemUid]
        {
            get { return new B1Item(GetItem(itemUid), InnerB1Form); }
        }

        /// <summary>
        /// Gets the item with the specifed index
        /// </summary>
        /// <param name="index">Zero based index of the item to get</param>
        public B1Item this[int index]
        {
            get { return new B1Item(GetItem(index), InnerB1Form); }
        }

        /// <summary>
        /// Creates a new item on the form.
        /// </summary>
        /// <param name="itemUid">Name of the item</param>
        /// <param name="boFormItemType">Type of item to create (see sap documentation for enumeration) - please not that some types are not supported (i.e. fixed line)</param>
        /// <returns>The newly created item</returns>
        protected Item CreateItem(string itemUid, BoFormItemTypes boFormItemType)
        {
            return CreateItem(itemUid, boFormItemType, null);
        }

        /// <summary>
        /// Creates a new item on the form.
        /// </summary>
        /// <param name="itemUid">Name of the item</param>
        /// <param name="boFormItemType">Type of item to create (see sap documentation for enumeration) - please not that some types are not supported (i.e. fixed line)</param>
        /// <param name="panelevel">A panel id to use</param>
        /// <returns>The newly created item</returns>
        protected Item CreateItem(string itemUid, BoFormItemTypes boFormItemType, int? panelevel)
        {
            // Item uids are limited to ten characters. The check runs before Add, so nothing is
            // created on the form when it fails.
            if (itemUid.Length > 10) throw new UidToLongException(itemUid, 10, this);

            var item = InnerB1Form.InnerFormItems.Add(itemUid, boFormItemType);
            // Both a null pane and -1 leave the item visible on all panes; any other value pins
            // the item to exactly that one pane.
            if (panelevel != null && panelevel.Value != -1)
            {
                item.FromPane = panelevel.Value;
                item.ToPane = panelevel.Value;
            }
            return item;
        }

        /// <summary>
        /// Gets an item from the form
        /// </summary>
        /// <param name="itemUid">Name of the item to retrieve</param>
        /// <returns>Returns the SAP Item</returns>
        protected Item GetItem(string itemUid)
        {
            return GetItem(itemUid, true);
        }

        /// <summary>
        /// Gets an item from the form
        /// </summary>
        /// <param name="itemUid">Name of the item to retrieve</param>
        /// <param name="throwOnError">Whether to throw errors or not - if errors are not thrown the function will return null</param>
        /// <returns>Returns the SAP Item</returns>
        protected Item GetItem(string itemUid, bool throwOnError)
        {
            if (_cachedItems == null)
            {
                _cachedItems = new Dictionary<string, Item>();
            }

            // A cache hit skips the form entirely, so a stale item is returned without any error.
            if (_cachedItems.ContainsKey(itemUid))
            {
                return _cachedItems[itemUid];
            }

            try
            {
                // Up to three attempts with 10 ms pauses in between, so a missing uid blocks for
                // about 20 ms before failing.
                try
                {
                    Item item = InnerB1Form.InnerFormItems.Item(itemUid);
                    _cachedItems.Add(itemUid, item);
                    return item;
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        Item item = InnerB1Form.InnerFormItems.Item(itemUid);
                        _cachedItems.Add(itemUid, item);
                        return item;
                    }
                    catch
                    {
                        Thread.Sleep(10);
                        // The third failure is not caught here and goes to the outer catch below,
                        // where throwOnError decides the result.
                        Item item = InnerB1Form.InnerFormItems.Item(itemUid);
                        _cachedItems.Add(itemUid, item);
                        return item;
                    }
                }
            }
            catch (Exception ex)
            {
                if (!throwOnError)
                {
                    // Only successful lookups are cached, so a later call for a missing uid tries
                    // the form again.
                    return null;
                }

                throw new ItemException(itemUid, InnerB1Form, ex);
            }
        }

        public bool ExistItem(string itemUid)
        {
            // Checking a uid that exists also puts it in the cache as a side effect.
            return GetItem(itemUid, false) != null;
        }

        /// <summary>
        /// Gets an item from the form
        /// </summary>
        /// <param name="index">Index of the item to retrieve</param>
        /// <returns>Returns the SAP Item</returns>
        protected Item GetItem(int index)
        {
            // Lookups by index use the same three-try retry but are never cached, since indexes
            // shift as items are added.
            try
            {
                try
                {
                    return InnerB1Form.InnerFormItems.Item(index);
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        return InnerB1Form.InnerFormItems.Item(index);
                    }
                    catch
                    {
                        Thread.Sleep(10);
                        return InnerB1Form.InnerFormItems.Item(index);
                    }
                }

            }
            catch (Exception ex)
            {
                // The index overload has no non-throwing variant, so a bad index always ends in
                // ItemException.
                throw new ItemException(index, InnerB1Form, ex);
            }
        }

        /// <summary>
        /// Number of items in the collection
        /// </summary>
        public int Count
        {
            get { return InnerB1Form.InnerFormItems.Count; }
        }
    }
}
