namespace Elderix.Plugin
{
    using System.Linq;
    using System.Collections.Generic;

    using SAPbouiCOM;

    /// <summary>
    /// A helper class to simplify filtering
    /// </summary>
    public class AddonEventFilter
    {
        /// <summary>
        /// Holds at most one entry per BoEventTypes value, in the order the event types were first
        /// added.
        /// </summary>
        private readonly List<AddonFilterEntry> _entries;

        /// <summary>
        /// Creates a new instance of the <see cref="AddonEventFilter"/> class
        /// </summary>
        public AddonEventFilter()
        {
            this._entries = new List<AddonFilterEntry>();
            // Both bar events start switched off; a plugin must set these flags to receive them.
            CatchProgressbarEvent = false;
            CatchStatusbarEvent = false;
        }

        /// <summary>
        /// Adds a new <see cref="AddonFilterEntry"/> to a collection of filters
        /// </summary>
        /// <param name="entry"></param>
        public void Add(AddonFilterEntry entry)
        {
            // Form types are copied into a new array, so the entry's list is not shared with the
            // passed entry.
            this.Add(entry.EventType, entry.FormTypes.ToArray());
        }

        /// <summary>
        /// Adds a new <see cref="BoEventTypes"/> to a collection of filters
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="formTypes"></param>
        public void Add(BoEventTypes eventType, params string[] formTypes)
        {
            // Entries are kept one per event type, so a second Add for the same event type merges
            // into the existing entry instead of appending a duplicate.
            AddonFilterEntry filter = null;
            int entryCount = 0;
            bool isEntryFound = false;

            while (isEntryFound == false && entryCount < _entries.Count)
            {
                filter = _entries[entryCount];

                if (filter.EventType == eventType)
                    isEntryFound = true;
                else
                    entryCount++;
            }

            if (isEntryFound)
            {
                // Merging follows the entry's own rules: an empty formTypes array widens the entry
                // to all forms, and once it is widened, later form types are ignored.
                filter.Add(formTypes);
                return;
            }

            // Passing no form types creates an entry that matches every form of this event type.
            _entries.Add(new AddonFilterEntry(eventType, formTypes));
        }

        /// <summary>
        /// Gets an entry at a position
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public AddonFilterEntry this[int index]
        {
            get { return _entries[index]; }
        }

        /// <summary>
        /// Returns a count of filters
        /// </summary>
        public int Count
        {
            get { return _entries.Count; }
        }

        /// <summary>
        /// Resets all filters
        /// </summary>
        public void Reset()
        {
            // Only the entries are cleared; the status bar and progress bar flags keep their
            // values.
            _entries.Clear();
        }

        /// <summary>
        /// Specify if the event of Statusbar should be catched or not
        /// </summary>
        public bool CatchStatusbarEvent { get; set; }

        /// <summary>
        /// Specify if the event of Progressbar should be catched or not
        /// </summary>
        public bool CatchProgressbarEvent { get; set; }
    }

    /// <summary>
    /// Has a collection of BoEventTypes and FormTypes for filtering plugin events
    /// </summary>
    public class AddonFilterEntry
    {
        private readonly BoEventTypes _eventType;
        private readonly List<string> _formTypes;
        /// <summary>
        /// When false, the entry applies to all forms of the event type, and _formTypes stays
        /// empty.
        /// </summary>
        private bool _useSpecific;

        /// <summary>
        /// Creates a new instance of the <see cref="AddonFilterEntry"/> class
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="formTypes"></param>
        public AddonFilterEntry(BoEventTypes eventType, params string[] formTypes)
        {
            this._eventType = eventType;
            this._formTypes = new List<string>();

            // An empty array means "all forms". A null array is not handled and throws on Length.
            if (formTypes.Length == 0)
            {
                _useSpecific = false;
                return;
            }

            _useSpecific = true;

            // Null, empty and repeated form types are skipped. Contains sees items added earlier
            // in this loop, so duplicates within the same array are dropped too. If every value is
            // skipped, the entry stays specific with an empty list.
            foreach (string type in formTypes.Where(formType => !string.IsNullOrEmpty(formType) && !this._formTypes.Contains(formType)))
            {
                this._formTypes.Add(type);
            }
        }

        /// <summary>
        /// Allows to add a collection of formTypes to the event types already added
        /// </summary>
        /// <param name="formTypes"></param>
        public void Add(string[] formTypes)
        {
            // Widening to all forms is permanent for this entry, and the list is cleared so that
            // it matches the flag.
            if (formTypes.Length == 0)
            {
                _useSpecific = false;
                _formTypes.Clear();
                return;
            }

            // An entry that already covers all forms cannot be narrowed, so new form types are
            // ignored.
            if (this._useSpecific == false)
                return;

            foreach (string type in formTypes.Where(formType => !string.IsNullOrEmpty(formType) && !this._formTypes.Contains(formType)))
            {
                this._formTypes.Add(type);
            }
        }

        /// <summary>
        /// Gets the Event Type of the entry
        /// </summary>
        public BoEventTypes EventType
        {
            get { return _eventType; }
        }

        /// <summary>
        /// Gets the list of form types
        /// </summary>
        public List<string> FormTypes
        {
            // The live list is returned, so callers can change it directly and bypass the
            // filtering rules above.
            get { return _formTypes; }
        }

        /// <summary>
        /// Returns a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            try
            {
                return string.Format("{0} - ({1} FormTypes)", _eventType, _formTypes.Count);
            }
            catch
            {
                return base.ToString();
            }
        }
    }
}
