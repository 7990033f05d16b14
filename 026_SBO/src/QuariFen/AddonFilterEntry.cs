/*
 * Holds one event type together with the form types, and optionally item UIDs within each form
 * type, that the event is filtered to. The constructor and both Add overloads merge their input by
 * form type, so each form type appears once in Forms. For a form type, an empty item list takes
 * precedence over any item list and is never filled again. Passing no forms, or an empty array to
 * Add, makes the entry non-specific with no forms, after which Add calls with non-empty arrays
 * change nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SAPbouiCOM;

namespace SBO.QuariFen
{
    public class AddonFilterEntry
    {
        private readonly BoEventTypes _eventType;
        private readonly List<B1EventFilterForm> _forms;
        /// <summary>
        /// True while the entry is restricted to the form types in _forms; only the constructor and
        /// an empty-array Add set it, and once it is false no Add call sets it back.
        /// </summary>
        private bool _useSpecific;

        public AddonFilterEntry(SBO.UI.B1EventTypes eventType, params B1EventFilterForm[] forms)
            : this((BoEventTypes)eventType, forms)
        {
        }

        public AddonFilterEntry(SBO.UI.B1EventTypes eventType, string formType)
            : this((BoEventTypes)eventType, new B1EventFilterForm(formType))
        {
        }

        public AddonFilterEntry(BoEventTypes eventType, string formType)
            : this(eventType, new B1EventFilterForm(formType))
        {
        }

        /// <summary>
        /// Forms sharing a FormType merge into the first instance passed for that type, so that
        /// caller's Items list is changed in place. Example: forms "A"[x], "A"[y], "A"[] give one
        /// form "A" whose items go from [x] to [x, y] to [], because the item-less entry clears the
        /// list.
        /// </summary>
        public AddonFilterEntry(BoEventTypes eventType, params B1EventFilterForm[] forms)
        {
            _eventType = eventType;
            _forms = new List<B1EventFilterForm>();
            
            if (forms.Length == 0)
            {
                _useSpecific = false;
            }
            else
            {
                _useSpecific = true;

                foreach (var form in forms)
                {
                    var existing = _forms.FirstOrDefault(x => x.FormType == form.FormType);
                    if (existing == null)
                    {
                        _forms.Add(form);
                    }
                    else if (existing.Items.Count != 0)
                    {
                        // An item-less form clears the existing items; once the list is empty, the
                        // else-if above skips every later item list for this form type.
                        if (form.Items.Count == 0)
                        {
                            existing.Items.Clear();
                        }
                        else
                        {
                            // Only UIDs not already present are appended, so item UIDs stay unique
                            // within a form type.
                            foreach (var item in form.Items.Where(x => !string.IsNullOrEmpty(x.ItemUid)).Where(x => existing.Items.All(y => y.ItemUid != x.ItemUid)))
                            {
                                existing.Items.Add(item);
                            }
                        }
                    }
                }
            }
        }

        public void Add(string[] formTypes)
        {
            // An empty array drops every form and leaves the entry non-specific.
            if (formTypes.Length == 0)
            {
                _useSpecific = false;
                _forms.Clear();
            }
            else
            {
                // In non-specific mode a non-empty array is ignored entirely, so no form type can
                // be added back.
                if (_useSpecific)
                {
                    // Null or empty names are skipped. A known form type has its item list
                    // cleared, so it ends up with no items, the same as a newly added one.
                    foreach (var formType in formTypes.Where(formType => !string.IsNullOrEmpty(formType)))
                    {
                        var existing = _forms.FirstOrDefault(x => x.FormType == formType);
                        if (existing == null)
                        {
                            _forms.Add(new B1EventFilterForm(formType));
                        }
                        else
                        {
                            existing.Items.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the constructor's merge rules, but only while _useSpecific is true.
        /// </summary>
        public void Add(B1EventFilterForm[] forms)
        {
            if (forms.Length == 0)
            {
                _useSpecific = false;
                _forms.Clear();
            }
            else
            {
                if (_useSpecific)
                {
                    foreach (var form in forms)
                    {
                        var existing = _forms.FirstOrDefault(x => x.FormType == form.FormType);
                        if (existing == null)
                        {
                            _forms.Add(form);
                        }
                        else if (existing.Items.Count != 0)
                        {
                            if (form.Items.Count == 0)
                            {
                                existing.Items.Clear();
                            }
                            else
                            {
                                foreach (var item in form.Items.Where(x => !string.IsNullOrEmpty(x.ItemUid)).Where(x => existing.Items.All(y => y.ItemUid != x.ItemUid)))
                                {
                                    existing.Items.Add(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        public BoEventTypes EventType { get { return this._eventType; } }
        /// <summary>
        /// Returns the live list, so changes made by callers affect this entry directly.
        /// </summary>
        public List<B1EventFilterForm> Forms { get { return this._forms; } }
     
        public override string ToString()
        {
            // Falls back to the default type name if formatting throws.
            try
            {
                return string.Format("{0} - ({1} FormTypes)", _eventType, _forms.Count);
            }
            catch
            {
                return base.ToString();
            }
        }
    }
}
