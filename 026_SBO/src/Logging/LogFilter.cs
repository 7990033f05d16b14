/*
 * Holds the settings of a log filter. Four flags say which event types to include, and three more
 * say whether entries lacking a user, database or source value are included, alongside a date,
 * user, database, source, event id and category value. The constructor fills every setting with a
 * starting value, and each property only stores or returns its backing field, with no checks. The
 * class applies no filtering itself; it is a bag of values for other code to read.
 */
using System;

namespace SBO.Logging
{
    public class LogFilter
    {
        /// <summary>
        /// Backing fields, each touched only by its own property; even the constructor goes through
        /// the properties.
        /// </summary>
        private bool _includeEventTypeError;
        private bool _includeEventTypeWarning;
        private bool _includeEventTypeInformation;
        private bool _includeEventTypeUnknown;
        private DateTime _date;
        private string _user;
        private string _source;
        private string _database;
        private int _eventId;
        private int _category;
        private bool _includeNoValueUserEntries;
        private bool _includeNoValueDatabaseEntries;
        private bool _includeNoValueSourceEntries;

        /// <summary>
        /// Every include flag starts true, the strings start empty, EventId and Category start at
        /// -1 and Date at DateTime.MinValue, all set through the properties. A fresh filter
        /// therefore differs from one left at field defaults, whose flags would be false and
        /// strings null.
        /// </summary>
        public LogFilter()
        {
            this.IncludeEventTypeError = true;
            this.IncludeEventTypeInformation = true;
            this.IncludeEventTypeUnknown = true;
            this.IncludeEventTypeWarning = true;
            this.IncludeNoValueDatabaseEntries = true;
            this.IncludeNoValueSourceEntries = true;
            this.IncludeNoValueUserEntries = true;
            this.Source = string.Empty;
            this.User = string.Empty;
            this.EventId = -1;
            this.Date = DateTime.MinValue;
            this.Database = string.Empty;
            this.Category = -1;
        }

        public bool IncludeEventTypeError
        {
            get
            {
                return _includeEventTypeError;
            }
            set
            {
                _includeEventTypeError = value;
            }
        }

        public bool IncludeEventTypeWarning
        {
            get
            {
                return _includeEventTypeWarning;
            }
            set
            {
                _includeEventTypeWarning = value;
            }
        }

        public bool IncludeEventTypeInformation
        {
            get
            {
                return _includeEventTypeInformation;
            }
            set
            {
                _includeEventTypeInformation = value;
            }
        }

        public bool IncludeEventTypeUnknown
        {
            get
            {
                return _includeEventTypeUnknown;
            }
            set
            {
                _includeEventTypeUnknown = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        /// <summary>
        /// User, Database and Source accept any string, null included; a null set here is returned
        /// unchanged and is not turned back into the empty string the constructor uses.
        /// </summary>
        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public string Database
        {
            get
            {
                return _database;
            }
            set
            {
                _database = value;
            }
        }

        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        /// <summary>
        /// EventId and Category take any int, negatives included; the -1 the constructor sets is
        /// just a starting number, and this class gives it no special meaning.
        /// </summary>
        public int EventId
        {
            get
            {
                return _eventId;
            }
            set
            {
                _eventId = value;
            }
        }

        public int Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
            }
        }

        public bool IncludeNoValueUserEntries
        {
            get
            {
                return _includeNoValueUserEntries;
            }
            set
            {
                _includeNoValueUserEntries = value;
            }
        }

        public bool IncludeNoValueDatabaseEntries
        {
            get
            {
                return _includeNoValueDatabaseEntries;
            }
            set
            {
                _includeNoValueDatabaseEntries = value;
            }
        }

        public bool IncludeNoValueSourceEntries
        {
            get
            {
                return _includeNoValueSourceEntries;
            }
            set
            {
                _includeNoValueSourceEntries = value;
            }
        }
    }
}
