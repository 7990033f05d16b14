/*
 * Builds the UI event filter that decides which event types, forms and items the application
 * passes to the add-on. Entries are collected in memory and merged so each event type has one
 * entry. They reach the application only when ApplyToSap serializes them to XML and passes the
 * result to SetFilter. The two static methods instead work on the filter the application currently
 * holds: they add or remove form types for one event type and write the filter back only when
 * something changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.UI;
using System.Xml.Serialization;
using SAPbouiCOM;
using System.Xml.Linq;
using SBO.Enviroment;

namespace SBO.QuariFen
{
    public class AddonEventFilter
    {
        /// <summary>
        /// Holds at most one entry per event type, because the Add overloads merge forms into an
        /// existing entry instead of appending a second one.
        /// </summary>
        private readonly List<AddonFilterEntry> _entries;
        private bool _catchStatusbarEvent;
        private bool _catchProgressbarEvent;

        #region Constructor
        
        public AddonEventFilter()
        {
            _entries = new List<AddonFilterEntry>();
            CatchProgressbarEvent = false;
            CatchStatusbarEvent = false;
        }

        #endregion

        #region Add methods [1]

        /// <summary>
        /// Copies the entry's forms into an array and routes them through the merging overload, so
        /// the passed entry object itself is never stored.
        /// </summary>
        public void Add(AddonFilterEntry entry)
        {
            B1EventFilterForm[] forms = new B1EventFilterForm[entry.Forms.Count];

            for (int i = 0; i < entry.Forms.Count; i++)
            {
                B1EventFilterForm eventFilterForm = entry.Forms[i];
                forms[i] = eventFilterForm;
            }

            Add((B1EventTypes)entry.EventType, forms);
        }

        /// <summary>
        /// Searches the entries in order by event type. On a match the forms are added to that
        /// entry; otherwise a new entry is appended. Two calls for the same event type, say with
        /// forms "A" and then "B", leave one entry holding both.
        /// </summary>
        public void Add(B1EventTypes eventType, params B1EventFilterForm[] forms)
        {
            AddonFilterEntry existingEntry = null;
            int i = 0;
            bool found = false;

            while (!found && i < _entries.Count)
            {
                existingEntry = _entries[i];

                if (existingEntry.EventType == (BoEventTypes)eventType)
                    found = true;
                else
                    i++;
            }

            if (found)
                existingEntry.Add(forms);
            else
                _entries.Add(new AddonFilterEntry(eventType, forms));
        }

        public void Add(BoEventTypes eventType, params string[] formTypes)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // Wraps each form type string in a B1EventFilterForm through a constructor marked
            // obsolete, and suppresses the warning for this line only.
            Add((B1EventTypes)eventType, formTypes.Select(x => new B1EventFilterForm(x)).ToArray());
#pragma warning restore CS0618 // Type or member is obsolete
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indexes straight into the list, so an index outside 0..Count-1 throws.
        /// </summary>
        public AddonFilterEntry this[int index]
        {
            get { return _entries[index]; }
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        #endregion

        #region Reset methods

        /// <summary>
        /// Clears only the collected entries. The Catch flags keep their values, and the
        /// application's filter stays as it is until ApplyToSap runs again.
        /// </summary>
        public void Reset()
        {
            _entries.Clear();
        }

        public bool CatchStatusbarEvent
        {
            get { return _catchStatusbarEvent; }
            set { _catchStatusbarEvent = value; }
        }

        public bool CatchProgressbarEvent
        {
            get { return _catchProgressbarEvent; }
            set { _catchProgressbarEvent = value; }
        }

        #endregion

        #region Apply methods

        /// <summary>
        /// Builds a new EventFilters object from _entries alone and hands it to SetFilter. Changes
        /// made earlier through the static methods are therefore not merged in.
        /// </summary>
        public void ApplyToSap()
        {
            StringBuilder xmlBuilder = new StringBuilder();
            xmlBuilder.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\"?><filter><events>");

            foreach (AddonFilterEntry entry in _entries)
            {
                // Event types are written as their integer value, e.g. an EventType that converts
                // to 1 gives <event type="1">.
                xmlBuilder.AppendFormat("<event type=\"{0}\">", Convert.ToInt32(entry.EventType));
                xmlBuilder.AppendFormat("<forms>");

                if (entry.Forms.Count > 0)
                {
                    foreach (B1EventFilterForm form in entry.Forms)
                    {
                        bool supported = false;

                        // Item-level filtering needs both a DI connection and version support.
                        // Without both, a form that lists items is written as a plain form element
                        // and its items are dropped.
                        if (Addon.AddonData.ConnectedToDi)
                        {
                            supported = SboVersion.IsItemLevelEventFilterSupported();
                        }

                        if (form.Items.Count > 0 & supported)
                        {
                            // Example: form "139" with item "1", when supported, gives <form
                            // form_id="139"><items><item item_id="1"/></items></form>.
                            xmlBuilder.AppendFormat("<form form_id=\"{0}\">", TransformIllegalXmlChars(form.FormType));
                            xmlBuilder.Append("<items>");

                            foreach (B1EventFilterItem item in form.Items)
                            {
                                xmlBuilder.AppendFormat("<item item_id=\"{0}\"/>", TransformIllegalXmlChars(item.ItemUid));
                            }

                            xmlBuilder.Append("</items>");
                            xmlBuilder.AppendFormat("</form>");
                        }
                        else
                        {
                            xmlBuilder.AppendFormat("<form form_id=\"{0}\"/>", TransformIllegalXmlChars(form.FormType));
                        }
                    }
                }
                else
                {
                    // An entry with no forms is written as the ALL_FORMS placeholder for its event
                    // type.
                    xmlBuilder.AppendFormat("<form form_id=\"ALL_FORMS\"/>");
                }

                xmlBuilder.AppendFormat("</forms>");
                xmlBuilder.AppendFormat("</event>");
            }

            xmlBuilder.AppendFormat("</events></filter>");

            EventFilters filters = new EventFilters();
            string xml = xmlBuilder.ToString();
            filters.LoadFromXML(xml);
            Connection.SboApplication.SetFilter(filters);
        }

        /// <summary>
        /// Escapes the five XML special characters for use in attribute values. Each replacement
        /// first produces a $AND$ placeholder instead of a real ampersand, so the later &amp;
        /// replacement cannot escape it a second time. For example, a&lt;b&amp;c becomes
        /// a$AND$lt;b$AND$amp;c and then a&amp;lt;b&amp;amp;c.
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            return data
            .Replace("<", "$AND$lt;")
            .Replace(">", "$AND$gt;")
            .Replace("'", "$AND$apos;")
            .Replace("\"", "$AND$quot;")
            .Replace("&", "$AND$amp;")
            .Replace("$AND$", "&");
        }

        /// <summary>
        /// Finds the application's EventFilter for eventType, or adds one if none exists. It then
        /// adds only the form types not already listed, comparing exact strings.
        /// </summary>
        public static void AddToCurrentEventFilter(BoEventTypes eventType, params string[] formTypes)
        {
            EventFilters currentFilters = Connection.SboApplication.GetFilter();
            EventFilter existingFilter = null;

            for (int i = 0; i < currentFilters.Count; i++)
            {
                EventFilter eventFilter = currentFilters.Item(i);

                if (eventFilter.EventType == eventType)
                {
                    existingFilter = eventFilter;
                    break;
                }

            }

            if (existingFilter == null)
                existingFilter = currentFilters.Add(eventType);

            // Snapshot of the form types already in the filter, read through each item's
            // StringValue.
            List<string> existingFilterFormTypes = new List<string>();
            for (int i = 0; i < existingFilter.Count; i++)
            {
                existingFilterFormTypes.Add(existingFilter.Item(i).StringValue);
            }

            // Add the filters which already isn't added
            bool newFiltersHasBeenAdded = false;
            foreach (string formType in formTypes)
            {
                if (!existingFilterFormTypes.Contains(formType))
                {
                    existingFilter.AddEx(formType);
                    newFiltersHasBeenAdded = true;
                }
            }

            // Calls SetFilter only when at least one form type was added, so repeating a call with
            // the same arguments leaves the application alone.
            if (newFiltersHasBeenAdded)
                Connection.SboApplication.SetFilter(currentFilters); // Apply filters
        }

        /// <summary>
        /// Counterpart of AddToCurrentEventFilter. Nothing is written back when the event type has
        /// no filter or when none of the given form types is listed in it.
        /// </summary>
        public static void RemoveFromCurrentEventFilter(BoEventTypes eventType, params string[] formTypes)
        {
            EventFilters currentFilters = Connection.SboApplication.GetFilter();
            EventFilter existingFilter = null;

            for (int i = 0; i < currentFilters.Count; i++)
            {
                EventFilter eventFilter = currentFilters.Item(i);

                if (eventFilter.EventType == eventType)
                {
                    existingFilter = eventFilter;
                    break;
                }

            }

            if (existingFilter == null)
                return;

            List<string> existingFilterFormTypes = new List<string>();
            for (int i = 0; i < existingFilter.Count; i++)
            {
                existingFilterFormTypes.Add(existingFilter.Item(i).StringValue);
            }

            // Remove the filters which already is added
            bool filtersHasBeenRemoved = false;
            foreach (string formType in formTypes)
            {
                if (existingFilterFormTypes.Contains(formType))
                {
                    existingFilter.RemoveEx(formType);

                    // Once the last form type is removed, the whole event type is dropped from the
                    // filter.
                    if (existingFilter.Count == 0)
                        currentFilters.Remove(eventType);

                    filtersHasBeenRemoved = true;
                }
            }

            if (filtersHasBeenRemoved)
                Connection.SboApplication.SetFilter(currentFilters);
        }

        #endregion

        /// <summary>
        /// Produces one text block per collected entry, with a separator line after each. Any
        /// exception is caught and gives an empty string.
        /// </summary>
        public override string ToString()
        {
            try
            {
                StringBuilder builder = new StringBuilder();

                foreach (var entry in _entries)
                {
                    builder.AppendLine("Event: " + entry.EventType);

                    if (entry.Forms.Count == 0)
                    {
                        builder.AppendLine("Formtypes: All forms");
                    }
                    else
                    {
                        B1EventFilterForm[] forms = entry.Forms.ToArray();
                        builder.AppendLine("- Formtypes: " + string.Join(", ", forms.Select(x => x.FormType)));
                        builder.AppendLine("- Formtypes: " + string.Join(", ", forms.Select(x => x.FormType)));
                    }

                    builder.AppendLine("-----------------------------------------------------------------------");
                }

                return builder.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
