/*
 * Groups help entries by form type, used as an exactly matched dictionary key, and derives event
 * filters, button lookups and free button UIDs from them.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;

namespace Toolbox.Model
{
    public class HelpSystemConfigurationCollection : Dictionary<string, List<HelpSystemEntry>>
    {
        /// <summary>
        /// Builds one filter per configured form type, each with an empty item array.
        /// </summary>
        public List<B1EventFilterForm> GetFormLoadingEventFilter()
        {
            var forms = new List<string>();
            forms.AddRange(Keys);
            return forms.Select(x => new B1EventFilterForm(x, new B1EventFilterItem[0])).ToList();
        }
        
        /// <summary>
        /// Builds one filter per form type, listing the HelpEntryUid of each of its entries; an
        /// empty entry list gives an empty item array.
        /// </summary>
        public List<B1EventFilterForm> GetHelpButtonPressedEventFilter()
        {
            var filters = new List<B1EventFilterForm>();
            foreach (var entry in this)
            {
                var formType = entry.Key;
                var helpEntries = entry.Value;
                var itemUidFilterList = helpEntries.Select(x => new B1EventFilterItem(x.HelpEntryUid)).ToArray();
                filters.Add(new B1EventFilterForm(formType, itemUidFilterList));
            }

            return filters;
        }

        /// <summary>
        /// Returns the entry whose HelpEntryUid equals itemUid exactly, case included. It returns
        /// null when the form type is unknown or nothing matches.
        /// </summary>
        public HelpSystemEntry IsHelpSystemButton(string formType, string itemUid)
        {
            if (!Keys.Contains(formType))
            {
                return null;
            }

            return this[formType].FirstOrDefault(x => x.HelpEntryUid == itemUid);
        }

        /// <summary>
        /// Returns the lowest free BOY_HS&lt;n&gt;, counting from 1 and comparing
        /// case-insensitively. With entries boy_hs1 and BOY_HS3, BOY_HS1 is rejected and BOY_HS2
        /// returned. Every entry's HelpEntryUid must be non-null here.
        /// </summary>
        public string GetNextAvailbleHelpButtonUid(string formType)
        {
            int itemNumber = 1;
            string suggestedItemUid = "BOY_HS" + itemNumber;

            if (!Keys.Contains(formType))
            {
                return suggestedItemUid;
            }

            var helpEntries = this[formType];
            while (helpEntries.Any(x => x.HelpEntryUid.ToUpperInvariant() == suggestedItemUid.ToUpperInvariant()))
            {
                itemNumber++;
                suggestedItemUid = "BOY_HS" + itemNumber;
            }

            return suggestedItemUid;
        }
    }
}
