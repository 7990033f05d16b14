/*
 * Pairs a required form type with a list of item UIDs, and removes duplicate items on construction
 * through B1EventFilterItem's UID-based equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.QuariFen
{
    public class B1EventFilterForm
    {
        private readonly string _formType;
        private readonly List<B1EventFilterItem> _items;

        public string FormType { get { return this._formType; } }
        public List<B1EventFilterItem> Items { get { return this._items; } }

        public B1EventFilterForm(string formType, params B1EventFilterItem[] items)
        {
            if (string.IsNullOrEmpty(formType))
            {
                throw new ArgumentNullException("formType");
            }

            this._formType = formType;
            // Distinct relies on B1EventFilterItem.Equals and GetHashCode, so items with the same
            // UID collapse into one; an explicit null array leaves Items null.
            this._items = items != null ? items.Distinct().ToList() : null;
        }
        public override string ToString()
        {
            return string.Format("{0} ({1} Items)",FormType, Items.Count);
        }
    }
}
