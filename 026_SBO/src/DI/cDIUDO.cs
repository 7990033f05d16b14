using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SAPbobsCOM;
using SBO.DI.Metadata;

namespace SBO.DI
{
    /// <summary>
    /// Wraps one child table of a user-defined object and exposes its lines.
    /// </summary>
    public class B1UserObjectChild
    {

        #region Internal Members

        private readonly GeneralDataCollection _innerCollection;

        #endregion

        #region Public Methods

        /// <summary>
        /// B1UserObjectChild ctor
        /// </summary>
        /// <param name="innerCollection">SBO Inner collection</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserObjectChild(GeneralDataCollection innerCollection)
        {
            _innerCollection = innerCollection;
        }

        /// <summary>
        /// Returns the lines of the child table
        /// </summary>
        public B1UserObjectLineCollection Lines
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A new collection wrapper is created on every read; all wrappers share the same
                // underlying DI collection, so additions through one are seen by the others.
                return new B1UserObjectLineCollection(_innerCollection);
            }
        }

        #endregion
    }

    /// <summary>
    /// Looks up child tables of a line by name, accepting names with or without the table prefix.
    /// </summary>
    public class B1UserObjectChildCollection
    {
        private readonly B1UserObjectLine _innerRecord;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserObjectChildCollection(B1UserObjectLine record)
        {
            _innerRecord = record;
        }

        public B1UserObjectChild this[string childUid]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The table prefix is removed because the DI child lookup expects the bare child
                // table name; both prefixed and bare names therefore resolve to the same child.
                childUid = MetaDataHelper.RemoveTablePrefix(childUid);

                // Each access builds a new wrapper around the child collection, so holding the
                // returned object does not cache the child's lines.
                return _innerRecord.Child(childUid);
            }
        }
    }

    public class B1UserObjectCollection
    {
        #region Internal Members

        private readonly GeneralCollectionParams _innerCollection;

        #endregion

        #region Public Methods

        /// <summary>
        /// UserObjectCollection ctor
        /// </summary>
        /// <param name="innerCollection">SBO Inner collection</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal B1UserObjectCollection(GeneralCollectionParams innerCollection)
        {
            _innerCollection = innerCollection;
        }

        /// <summary>
        /// Returns the count of the collection
        /// </summary>
        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _innerCollection.Count;
            }
        }

        /// <summary>
        /// Adding sub rows collection data - row is UserObjectColChild
        /// </summary>
        /// <returns>Collection data line</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeneralDataParams Add()
        {
            // Returns the raw DI parameter object rather than a wrapper, so callers set its values
            // through the DI API directly.
            return _innerCollection.Add();
        }

        /// <summary>
        /// Returns the collection data line at level 0 - line is UserObjectColChild
        /// </summary>
        public GeneralDataParams this[int index]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Index is passed straight to the DI collection; the summary calls this the
                // level-0 line.
                return _innerCollection.Item(index);
            }
        }

        #endregion
    }

    /// <summary>
    /// A lightweight handle that reads and writes one named field of a line in a chosen type on
    /// each access; it stores no value of its own.
    /// </summary>
    public class B1UserObjectField
    {

        #region Internal Members

        private readonly B1UserObjectLine _innerGeneralData;
        private readonly string _fieldUid;

        #endregion

        #region Public Methods

        /// <summary>
        /// B1UserObjectField ctor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserObjectField(B1UserObjectLine generalData, string fieldUid)
        {
            _innerGeneralData = generalData;
            _fieldUid = fieldUid;
        }

        /// <summary>
        /// Gets and sets the value of a field as a string
        /// </summary>
        public string ValueAsString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _innerGeneralData.GetPropertyAsString(_fieldUid);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _innerGeneralData.SetProperty(_fieldUid, value);
            }
        }

        /// <summary>
        /// Gets and sets the value of a field as a boolean
        /// </summary>
        public bool ValueAsBoolean
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Should be 'Y' or 'N'
                return ValueAsString.ToUpperInvariant() == "Y";
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Writes the uppercase "Y"/"N" pair that the getter recognises, so a value set
                // here reads back unchanged.
                _innerGeneralData.SetProperty(_fieldUid, value ? "Y" : "N");
            }
        }

        /// <summary>
        /// Gets and sets the value of a field as an integer
        /// </summary>
        public int ValueAsInteger
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _innerGeneralData.GetPropertyAsInteger(_fieldUid);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _innerGeneralData.SetProperty(_fieldUid, value);
            }
        }

        /// <summary>
        /// Gets and sets the value of a field as a double
        /// </summary>
        public double ValueAsDouble
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _innerGeneralData.GetPropertyAsDouble(_fieldUid);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _innerGeneralData.SetProperty(_fieldUid, value);
            }
        }

        /// <summary>
        /// Gets and sets the value of a field as a decimal
        /// </summary>
        public decimal ValueAsDecimal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Decimals round-trip through double, so values with more significant digits than
                // a double holds lose precision, e.g. 0.1m is stored as the nearest double and
                // read back through Convert.ToDecimal.
                return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The field is always written through the double overload; there is no decimal
                // path to the DI layer.
                ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets and sets the value of a field as a DateTime
        /// </summary>
        public DateTime ValueAsDateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _innerGeneralData.GetPropertyAsDateTime(_fieldUid);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _innerGeneralData.SetProperty(_fieldUid, value);
            }
        }

        #endregion
    }

    /// <summary>
    /// Wraps one DI GeneralData record and routes every typed read and write to its GetProperty and
    /// SetProperty calls.
    /// </summary>
    public class B1UserObjectLine
    {
        #region Internal Members

        private readonly GeneralData _innerGeneralData;

        #endregion

        #region Internal Properties

        /// <summary>
        /// Inner GeneralData
        /// </summary>
        internal GeneralData InnerGeneralData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerGeneralData; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// B1UserObjectLine ctor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserObjectLine(GeneralData innerGeneralData)
        {
            _innerGeneralData = innerGeneralData;
        }

        /// <summary>
        /// Sets a property value by the SBO logic:
        ///     SetProperty or .Item
        /// </summary>
        /// <param name="fieldUid">The field to set</param>
        /// <param name="value">The value to set</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetProperty(string fieldUid, string value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        /// <summary>
        /// Sets a property value by the SBO logic:
        ///     SetProperty or .Item
        /// </summary>
        /// <param name="fieldUid">The field to set</param>
        /// <param name="value">The value to set</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetProperty(string fieldUid, int value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        /// <summary>
        /// Sets a property value by the SBO logic:
        ///     SetProperty or .Item
        /// </summary>
        /// <param name="fieldUid">The field to set</param>
        /// <param name="value">The value to set</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetProperty(string fieldUid, double value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        /// <summary>
        /// Sets a property value by the SBO logic:
        ///     SetProperty or .Item
        /// </summary>
        /// <param name="fieldUid">The field to set</param>
        /// <param name="value">The value to set</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetProperty(string fieldUid, DateTime value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        /// <summary>
        /// Gets a property value as a string
        /// </summary>
        /// <param name="fieldUid">The field to get</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetPropertyAsString(string fieldUid)
        {
            // Throws NullReferenceException if the DI layer returns null for the field, because
            // ToString is called on the result directly.
            return _innerGeneralData.GetProperty(fieldUid).ToString();
        }

        /// <summary>
        /// Gets a property value as an integer
        /// </summary>
        /// <param name="fieldUid">The field to get</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetPropertyAsInteger(string fieldUid)
        {
            // Conversion uses the invariant culture so a string value such as "1,5" is not parsed
            // with the machine's regional separators; a value outside the Int32 range throws
            // OverflowException.
            return Convert.ToInt32(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a property value as a double
        /// </summary>
        /// <param name="fieldUid">The field to get</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double GetPropertyAsDouble(string fieldUid)
        {
            // Invariant culture means a string field holding "3.5" converts to 3.5 regardless of
            // the thread culture.
            return Convert.ToDouble(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a property value as a DateTime
        /// </summary>
        /// <param name="fieldUid">The field to get</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DateTime GetPropertyAsDateTime(string fieldUid)
        {
            // A string date is parsed with invariant rules, so day/month order follows the
            // invariant format rather than the user's locale.
            return Convert.ToDateTime(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a field of the line by the SBO logic:
        ///	    .Item
        /// </summary>
        /// <param name="fieldUid">The field to get</param>
        public B1UserObjectField this[string fieldUid]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The field wrapper holds only the line and the field name; nothing is read until
                // one of its Value properties is used, so an unknown field name fails there, not
                // here.
                return new B1UserObjectField(this, fieldUid);
            }
        }

        #endregion

        #region Internal Functions

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal B1UserObjectChild Child(string lineUid)
        {
            // The child name is passed to the DI layer unchanged; callers going through
            // B1UserObjectChildCollection have the table prefix stripped first.
            return new B1UserObjectChild(_innerGeneralData.Child(lineUid));
        }
        #endregion        
    }

    /// <summary>
    /// Zero-based wrapper over the lines of a child table.
    /// </summary>
    public class B1UserObjectLineCollection
    {
        #region Internal Members

        private readonly GeneralDataCollection _innerCollection;

        #endregion

        #region Public Methods

        /// <summary>
        /// UserObjectCollection ctor
        /// </summary>
        /// <param name="generalDataCollection">SBO Inner collection</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserObjectLineCollection(GeneralDataCollection generalDataCollection)
        {
            _innerCollection = generalDataCollection;
        }

        /// <summary>
        /// Adds a new record to the collection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserObjectLine Add()
        {
            // The new line is appended to the DI collection immediately and becomes visible
            // through Count and the indexer.
            return new B1UserObjectLine(_innerCollection.Add());
        }

        /// <summary>
        /// Returns the count of the collection
        /// </summary>
        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _innerCollection.Count;
            }
        }

        /// <summary>
        /// Returns an item at a specified 0-index based
        /// </summary>
        /// <param name="index">0 index based</param>
        /// <returns>Collection data line</returns>
        public B1UserObjectLine this[int index]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Index is zero-based; each read wraps the DI line in a new B1UserObjectLine, so
                // two reads of the same index give distinct wrappers over the same data.
                return new B1UserObjectLine(_innerCollection.Item(index));
            }
        }

        /// <summary>
        /// Removes an item from the collection by a given index
        /// </summary>
        /// <param name="index">0 index based</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(int index)
        {
            // Removing a line shifts later lines down by one, so when removing several lines by
            // index, go from the highest index to the lowest.
            _innerCollection.Remove(index);
        }

        #endregion

    }

    /// <summary>
    /// A user for master data UDO
    /// </summary>
    public class B1UserObjectMasterData : B1UserObject
    {

        #region Public Methods

        /// <summary>
        /// B1UserMasterData ctor
        /// </summary>
        /// <param name="uid">UDO UID</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserObjectMasterData(string uid)
            : base(uid)
        {
        }

        /// <summary>
        /// Gets the UDO by an Unique key
        /// </summary>
        /// <param name="code">Code</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetByKey(string code)
        {
            // Master-data objects are keyed by "Code", so the plain key is routed to the named-key
            // overload of the base class.
            GetByKey("Code", code);
        }

        /// <summary>
        /// Adds a new record to the UDO
        /// and returns the Code
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Add()
        {
            // The base Add returns the key parameters of the new record; for master-data objects
            // the key is read from the "Code" property.
            return base.Add().GetProperty("Code").ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ExistRecord(string code)
        {
            try
            {
                // Loads the record into this object as a side effect, so a true result leaves the
                // found record as the current data.
                GetByKey(code);
                return true;
            }
            catch (COMException)
            {
                // Any COMException raised by the lookup is read as "no record", so a lost
                // connection or other DI failure also yields false rather than propagating.
                return false;
            }
        }

        #endregion
    }
}
