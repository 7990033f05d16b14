using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.DataAccess.DI;
using Elderix.TSQLToHANA;

namespace SBO.DI
{
    public partial class B1Recordset
    {
        /// <summary>
        /// Thin wrapper over a DI API recordset that caches record count, field count and field
        /// lookups, and keeps its own row counter so EoF and BoF can be answered without asking the
        /// COM object.
        /// </summary>
        private readonly Recordset _innerRecordset;
        private Fields _cachedfieldCollection;
        private int? _cachedRecordCount;
        private int? _cachedFieldsCount;
        private static B1RecordsetHanaQueryCacheOptions _queryCacheOptionsHana;

        private int CachedFieldsCount
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
                if (_cachedFieldsCount == null)
                {
                    lock (this)
                    {
                        // The record count and field count are read once and then frozen. If the
                        // inner recordset is requeried through InnerRecordset, these values go
                        // stale until ResetCache runs.
                        _cachedFieldsCount = CachedFieldCollection.Count;
                    }
                }

                return _cachedFieldsCount.Value;
            }
        }

        private int CachedRecordCount
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
                if (_cachedRecordCount == null)
                {
                    lock (this)
                    {
                        // RecordCount is taken once from the COM object. All later EoF checks rely
                        // on this snapshot.
                        _cachedRecordCount = _innerRecordset.RecordCount;
                    }
                }

                return _cachedRecordCount.Value;
            }
        }

        private Fields CachedFieldCollection
        {
            // Field objects are fetched from this one Fields collection and reused. They are not
            // re-read from the COM object on each access.
            get { return _cachedfieldCollection ?? (_cachedfieldCollection = _innerRecordset.Fields); }
        }

        //Fast access to field
        private Dictionary<string, Field> _cachedFieldsByFieldName;
        private Dictionary<int, Field> _cachedFieldsByIndex;

        internal static bool SaveInQueryCache = true;

        private Field GetCachedFieldByFieldName(string fieldName)
        {
            lock (this)
            {
                if (_cachedFieldsByFieldName == null)
                {
                    _cachedFieldsByFieldName = new Dictionary<string, Field>();
                }

                // Names are upper-cased for the dictionary key, so "CardCode" and "CARDCODE" share
                // one cache entry. The COM lookup itself still receives the name as it was passed
                // in.
                string key = fieldName.ToUpperInvariant();
                if (!_cachedFieldsByFieldName.ContainsKey(key))
                {
                    // Caching depends on the Field object tracking the current row, because the
                    // same Field instance is read again after every MoveNext. An unknown field
                    // name makes the COM Item call throw before anything is added to the cache.
                    Field field = CachedFieldCollection.Item(fieldName);
                    _cachedFieldsByFieldName.Add(key, field);
                }

                return _cachedFieldsByFieldName[key];
            }
        }

        private Field GetCachedFieldByIndex(Int32 index)
        {
            lock (this)
            {
                if (_cachedFieldsByIndex == null)
                {
                    _cachedFieldsByIndex = new Dictionary<int, Field>();
                }

                if (!_cachedFieldsByIndex.ContainsKey(index))
                {
                    // Index lookups are cached separately from name lookups, so the same column
                    // can be held once under each kind of key.
                    Field field = CachedFieldCollection.Item(index);
                    _cachedFieldsByIndex.Add(index, field);
                }

                return _cachedFieldsByIndex[index];
            }
        }

        private void ResetCache()
        {
            _cachedFieldsByFieldName = null;
            _cachedFieldsByIndex = null;

            _cachedfieldCollection = null;
            _cachedRecordCount = null;
            _cachedFieldsCount = null;
            // The counter is part of the cached state. Resetting it keeps EoF and BoF consistent
            // with a freshly created inner recordset.
            _counter = 0;
        }

        [Obsolete("Please contact EVVABEX if you see this message. Candidate to be internal")]
        public B1Recordset(Recordset recordset)
        {
            // This constructor wraps a recordset that already exists. Its record count is read
            // from that recordset the first time it is needed.
            ResetCache();
            _innerRecordset = recordset;
        }

        public B1Recordset(System.Text.StringBuilder sql, QueryParsingOptions options = QueryParsingOptions.AllowAll) : this(sql.ToString(), options) { }

        public B1Recordset(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            string sqlToExecute = sql;
            lock (this)
            {
                try
                {
                    try
                    {
                        ResetCache();
                        _innerRecordset = (Recordset) Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(10);
                            ResetCache();
                            _innerRecordset = (Recordset)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                        }
                        catch (Exception)
                        {
                            System.Threading.Thread.Sleep(10);
                            ResetCache();
                            _innerRecordset = (Recordset)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    // The original COM exception is not kept as the inner exception. Only its
                    // message is copied into the new exception.
                    throw new Exception(string.Format("Could not prepare recordset for SQL: {0} ({1})", sql, comException.Message));
                }

                try
                {
                    //Only take cache into account when query is not no_cache - and when using HANA connection
                    if (Addon.IsHanaConnection && options == QueryParsingOptions.AllowAll && SaveInQueryCache)
                    {
                        //Figure out what kind of cache is to be used
                        switch (QueryCacheOptionsHana) 
                        {
                            // The static QueryCacheOptionsHana picks which controller translates
                            // the T-SQL. Any value other than File or None falls through to the
                            // database controller.
                            case B1RecordsetHanaQueryCacheOptions.File:
                                sqlToExecute = QueryCacheFileController.GetHanaFromTsql(sqlToExecute);
                                break;
                            case B1RecordsetHanaQueryCacheOptions.None:
                                sqlToExecute = QueryCacheNoneController.GetHanaFromTsql(sqlToExecute);
                                break;
                            default:
                                sqlToExecute = QueryCacheDatabaseController.GetHanaFromTsql(sqlToExecute);
                                break;
                        }

                        //Update SQL to be the mapped sql - oldschool
                        sql = sqlToExecute;
                    }

                    // Errors from DoQuery are rewrapped. Any non-COM exception thrown during
                    // translation passes through unchanged.
                    _innerRecordset.DoQuery(sqlToExecute);
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    throw new Exception(string.Format("Could not execute SQL: {0} ({1})", sql, comException.Message));
                }
            }
        }

        public Recordset InnerRecordset
        {
            get { return _innerRecordset; }
        }

        /// <summary>
        /// Property signalizing if the current poition in the recordset
        /// is at the end record
        /// </summary>
        public bool EoF
        {
            // EoF compares the local counter with the cached record count. It is only correct
            // while every move goes through MoveNext, MovePrevious, MoveFirst or MoveLast on this
            // wrapper, because moves made directly on InnerRecordset do not update the counter.
            get { return RecordCount == _counter; }
        }

        /// <summary>
        /// Property singalizing if the current postion in the recordset
        /// is at the first recordset.
        /// </summary>
        public bool BoF
        {
            get { return _counter == 0; }
        }

        public Command Command
        {
            get
            {
                lock (this)
                {
                    return _innerRecordset.Command;
                }
            }
        }

        /// <summary>
        /// Property signalizing the number of records in the recordset
        /// </summary>
        public int RecordCount
        {
            get { return CachedRecordCount; }
        }


        int _counter;

        /// <summary>
        /// Move to the next record
        /// </summary>
        public void MoveNext()
        {
            lock (this)
            {
                // The counter is raised before the COM move. If MoveNext throws, the counter is
                // already one ahead of the real position.
                _counter = _counter + 1;
                _innerRecordset.MoveNext();
            }
        }

        /// <summary>
        /// Move to the previous record
        /// </summary>
        public void MovePrevious()
        {
            lock (this)
            {
                // There is no lower bound here. Calling this at the first row makes the counter
                // -1, so BoF turns false.
                _counter = _counter - 1;
                _innerRecordset.MovePrevious();
            }
        }

        /// <summary>
        /// Move to the first record
        /// </summary>
        public void MoveFirst()
        {
            lock (this)
            {
                _counter = 0;
                _innerRecordset.MoveFirst();
            }
        }

        /// <summary>
        /// Move to the last record
        /// </summary>
        public void MoveLast()
        {
            lock (this)
            {
                // The counter is set to RecordCount - 1, so EoF stays false while the inner
                // recordset sits on the last row. With 5 rows the counter becomes 4; with no
                // rows it stays 0 and EoF reports true.
                _counter = Math.Max(0, RecordCount - 1);
                _innerRecordset.MoveLast();
            }
        }

        /// <summary>
        /// Returns an Xml string containing all the records in the recordset
        /// </summary>
        /// <returns>The recordset in the form of an Xml string</returns>
        /// <remarks>Useful when building SalesOrders from other applications</remarks>
        public string GetAsXml()
        {
            lock (this)
            {
                return _innerRecordset.GetAsXML();
            }
        }

        /// <summary>
        /// Saves the recordset as a file.
        /// </summary>
        /// <param name="fileName">The filename you want to use for your file.</param>
        public void SaveToFile(string fileName)
        {
            lock (this)
            {
                _innerRecordset.SaveToFile(fileName);
            }
        }

        /// <summary>
        /// Saves the recordset as an file containing an xml representation of all records in the recordset
        /// </summary>
        /// <param name="fileName">The filename you want to use for your file</param>
        public void SaveXml(ref string fileName)
        {
            lock (this)
            {
                _innerRecordset.SaveXML(ref fileName);
            }
        }

        /// <summary>
        /// Not tested and used yet!! USE WITH CAUTION!
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static B1Recordset DoQuery(System.Text.StringBuilder sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            return DoQuery(sql.ToString(), options);
        }

        public static B1Recordset DoQuery(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            // Each call locks a brand-new object, so this lock never blocks another thread.
            lock (new object())
            {
                try
                {
                    // The constructor already turns COM errors into plain Exceptions, so this
                    // catch only sees COM errors raised outside those wrapped blocks.
                    return new B1Recordset(sql, options);
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    throw new Exception(string.Format("Could not execute SQL: {0} ({1})", sql, comException.Message));
                }
            }
        }

        /// <summary>
        /// The number of fields in the recordset
        /// </summary>
        public int FieldsCount
        {
            get
            {
                return CachedFieldsCount;
            }
        }

        public B1RecordsetEnumearble Rows
        {
            get { return new B1RecordsetEnumearble(this); }
        }

        public static B1RecordsetHanaQueryCacheOptions QueryCacheOptionsHana
        {
            get { return _queryCacheOptionsHana; }
            set { _queryCacheOptionsHana = value; }
        }

        /// <summary>
        /// Field of the recordset by field name - cached for speed.
        /// </summary>
        public Field this[string fieldName]
        {
            get { return GetCachedFieldByFieldName(fieldName); }
        }

        /// <summary>
        /// Field of the recordset by index - cached for speed.
        /// </summary>
        public Field this[int index]
        {
            get { return GetCachedFieldByIndex(index); }
        }

        /// <summary>
        /// Returns the object name from a column containing an object type.<br/>
        /// cSupplier, cCustomer etc. will return Supplier and Customer.<br/>
        /// When no match is found an empty string is returned.
        /// </summary>
        /// <param name="value">The value e.g. cCustomer</param>
        /// <param name="objectType">The type of the object for the column value</param>
        /// <param name="language">The language to use when looking up the names</param>
        /// <returns>The name of the value, null if the object type is not supported</returns>
        [Obsolete("20110905: Candidate for deletion - Contact EVVABEX if you see this message")]
        public static object GetNameFromValue(object value, ObjectValueTypes objectType, SAPbouiCOM.BoLanguages language)
        {
            // The lock is on a new object, so it does not serialize callers.
            lock (new object())
            {
                int code;
                switch (objectType)
                {
                    case ObjectValueTypes.BusinesspartnerType:
                        // Unrecognized business partner types return an empty string, while
                        // unsupported object types return null.
                        switch (value.ToString())
                        {
                            case "cCustomer":
                                return language == SAPbouiCOM.BoLanguages.ln_Danish ? "Kunde" : "Customer";
                            case "cSupplier":
                                return language == SAPbouiCOM.BoLanguages.ln_Danish ? "Leverandør" : "Supplier";
                            case "cLid":
                                return language == SAPbouiCOM.BoLanguages.ln_Danish ? "Kundeemne" : "Lead";
                            default:
                                return string.Empty;
                        }
                    case ObjectValueTypes.BusinesspartnerGroup:
                        // Text values have their single quotes doubled before they are put inside
                        // a quoted literal.
                        return GetStringValueFromSQL("SELECT GroupName FROM OCRG WHERE GroupCode='" + EscapeSqlText(value) + "'");
                    case ObjectValueTypes.SalesEmployee:
                        // Numeric codes that do not parse produce an empty result instead of a
                        // query. Parsed values are formatted with the invariant culture, so the
                        // SQL never contains culture-specific digits.
                        if (!int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), out code)) return string.Empty;
                        return GetStringValueFromSQL("SELECT SlpName FROM OSLP WHERE SlpCode=" + code.ToString(CultureInfo.InvariantCulture));
                    case ObjectValueTypes.ShippingType:
                        if (!int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), out code)) return string.Empty;
                        return GetStringValueFromSQL("SELECT TrnspName FROM OSHP WHERE TrnspCode=" + code.ToString(CultureInfo.InvariantCulture));
                    case ObjectValueTypes.Indicator:
                        return GetStringValueFromSQL("SELECT Name FROM OIDC WHERE Code='" + EscapeSqlText(value) + "'");
                    case ObjectValueTypes.Project:
                        return GetStringValueFromSQL("SELECT PrjName FROM OPRJ WHERE PrjCode='" + EscapeSqlText(value) + "'");
                    default:
                        return null;
                }
            }
        }

        private static string EscapeSqlText(object value)
        {
            // Quotes are doubled, so O'Hara becomes O''Hara. A null value converts to an empty
            // string.
            return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''");
        }

        /// <summary>
        /// Intended for internal use only in this class.
        /// 
        /// Execute any query, that (in T-SQL, MS SQL Server) when converted to json, is an array of strings:
        /// <code>
        /// ["True","Hello","TestSet","Arrays","are nice"]
        /// </code>
        /// </summary>
        /// <param name="sql">The sql to execute</param>
        /// <param name="options">The query parsing options</param>
        /// <returns>Strings array</returns>
        private static IEnumerable<object> GetArrayAsObjects(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            lock (new object())
            {
                B1Recordset rs = null;
                try
                {
                    rs = B1Recordset.DoQuery(sql, options);

                    // An empty result returns an empty string array, which is still a valid
                    // IEnumerable<object> for callers.
                    if (rs.RecordCount == 0)
                    {
                        return new string[] { };
                    }

                    object[] result = new object[rs.RecordCount];
                    int i = 0;
                    // Only the first column is read. Any other columns in the query are ignored.
                    var nameField = rs[0];
                    while (!rs.EoF)
                    {
                        // The array is sized from RecordCount, so the loop depends on EoF turning
                        // true after exactly RecordCount moves.
                        result[i] = nameField.Value;
                        rs.MoveNext();
                        i++;
                    }
                    return result;
                }
                finally
                {
                    rs = null;
                    // A full garbage collection runs on every call so the COM recordset can be
                    // released promptly. This costs time on each query.
                    GC.Collect();
                }
            }
        }

        /// <summary>
        ///  Execute any query, that (in T-SQL, MS SQL Server) when converted to json, 
        ///  is an array of strings: <code>["True","Hello","TestSet","Arrays","are nice"]</code>
        /// </summary>
        /// <param name="sql">The sql to execute</param>
        /// <param name="options">The query parsing options</param>
        /// <returns>Strings array</returns>
        public static string[] GetArrayAsStrings(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            return GetArrayAsObjects(sql, options).Select(x => x.ToString()).ToArray();
        }

        /// <summary>
        ///  Execute any query, that (in T-SQL, MS SQL Server) when converted to json, 
        ///  is an array of integers: <code>[1,2,3,4,5,6]</code>
        /// </summary>
        /// <param name="sql">The sql to execute</param>
        /// <param name="options">The query parsing options</param>
        /// <returns>Integers array</returns>
        public static int[] GetArrayAsIntegers(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            return GetArrayAsObjects(sql, options).Select(
                x => x.ToString() == string.Empty ? 0 : Convert.ToInt32(x, CultureInfo.InvariantCulture)).ToArray();
        }

        
        /// <summary>
        ///  Execute any query, that (in T-SQL, MS SQL Server) when converted to json, 
        ///  is an array of integers: <code>[1,2.3244,3,4,5.0,6]</code>
        /// </summary>
        /// <param name="sql">The sql to execute</param>
        /// <param name="options">The query parsing options</param>
        /// <returns>Integers array</returns>
        public static double[] GetArrayAsDoubles(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            return GetArrayAsObjects(sql, options).Select(
                x => x.ToString() == string.Empty ? 0 : Convert.ToDouble(x, CultureInfo.InvariantCulture)).ToArray();
        }


        /// <summary>
        /// Gets the value of a given field as an object.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>The value of the field</returns>
        internal object GetValueAsObject(string fieldName)
        {
            lock (this)
            {
                try
                {
                    // Past the last row this returns an empty string instead of touching the COM
                    // field. Every typed getter then treats that as its empty default.
                    return EoF ? string.Empty : GetCachedFieldByFieldName(fieldName).Value;
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    throw new Exception(string.Format("Error getting fieldname {0} ({1})", fieldName, comException.Message));
                }
            }
        }

        /// <summary>
        /// Gets the value of the given field as a string.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>The value of the field</returns>
        public string GetValueAsString(string fieldName)
        {
            return GetValueAsObject(fieldName).ToString();
        }

        /// <summary>
        /// Gets the value of the given field as a bool indicating if
        /// the value read is Y
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>True if the value is Y otherwise false</returns>
        public bool GetValueAsBoolean(string fieldName)
        {
            var value = GetValueAsObject(fieldName);
            // Only Y or y counts as true. N, an empty value and any other text are false.
            return value.ToString().ToUpperInvariant() == "Y";
        }

        /// <summary>
        /// Gets the value of the given field as a DateTime.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>The value of the field</returns>
        public DateTime GetValueAsDateTime(string fieldName)
        {
            object value = GetValueAsObject(fieldName);
            // An empty value becomes DateTime.MinValue, so callers should test for MinValue rather
            // than null.
            return (string.IsNullOrEmpty(value.ToString()))
                       ? DateTime.MinValue
                       : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the given field as a DateTime. 
        /// 
        /// Checks if the given datetime equal => New DateTime(1899, 12, 30) and if it does returns DateTime.MinValue
        /// as SAP doesn't have descent support of nullable date
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>The value of the field</returns>
        public DateTime GetValueAsDateTimeEx(string fieldName)
        {
            var value = GetValueAsObject(fieldName);
            //Handle null date
            if (string.IsNullOrEmpty(value.ToString()))
            {
                return DateTime.MinValue;
            }
            else
            {
                var dateTime = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                // 1899-12-30 is treated as a missing date and mapped to MinValue, as the summary
                // above explains.
                if (dateTime == new DateTime(1899, 12, 30)) return DateTime.MinValue;
                return dateTime;
            }
        }

        /// <summary>
        /// Gets the value of the given field as an integer.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>The value of the field</returns>
        public int GetValueAsInteger(string fieldName)
        {
            object value = GetValueAsObject(fieldName);
            return (string.IsNullOrEmpty(value.ToString())) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the given field as a double.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>The value of the field</returns>
        public double GetValueAsDouble(string fieldName)
        {
            object value = GetValueAsObject(fieldName);
            return (string.IsNullOrEmpty(value.ToString()))
                       ? 0
                       : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the given field as a decimal.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <returns>The value of the field</returns>
        public decimal GetValueAsDecimal(string fieldName)
        {
            // The value goes through double first, so it only keeps double precision. A value such
            // as 0.1 may not survive as an exact decimal.
            return Convert.ToDecimal(GetValueAsDouble(fieldName));
        }

        public Businesslogic.B1Time GetValueAsB1Time(string fieldName)
        {
            // The string is left-padded to four digits, so a stored value of 930 becomes "0930"
            // before it reaches B1Time.
            return new Businesslogic.B1Time(GetValueAsString(fieldName).PadLeft(4,'0'));
        }

        /// <summary>
        /// Execute a query and returns the result in an object.
        /// </summary>
        /// <param name="sql">The sql to be executed.</param>
        /// <returns>The first value of the recordset in object format</returns>
        private static object GetObjectValueFromSql(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            lock (new object())
            {
                B1Recordset rs = null;
                try
                {
                    rs = DoQuery(sql, options);

                    // On an empty result this returns an empty string, which the typed callers
                    // turn into 0, MinValue or "".
                    return rs.EoF
                               ? string.Empty
                               : rs[0].Value;
                }
                finally
                {
                    rs = null;
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Execute a SQL query and return the first value as a string value.
        /// </summary>
        /// <param name="sql">The sql used to get the value i.e. "select slpName from osle where slpcode = '1'"</param>
        /// <param name="options"></param>
        /// <returns>The value in the first query in string format</returns>
        public static string GetStringValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            return GetObjectValueFromSql(sql, options).ToString();
        }

        public static Businesslogic.B1Time GetB1TimeValueFromSql(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            string time = GetStringValueFromSQL(sql, options);
            if (!string.IsNullOrEmpty(time)) return new Businesslogic.B1Time(time.PadLeft(4, '0'));
            // An empty or missing value becomes time 0:00.
            return new Businesslogic.B1Time(0, 0);
        }

        /// <summary>
        /// Execute a SQL query and return the first value as an integer value.
        /// </summary>
        /// <param name="sql">The sql used to get the value i.e. "SELECT parent FROM ocrG WHERE groupCode = [COnnector].[GetValue('List' & 1)]" </param>
        /// <param name="options"></param>
         /// <returns>The value in the first column of the first row as an int</returns>
        public static int GetIntegerValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            object value = GetObjectValueFromSql(sql, options);
            return (string.IsNullOrEmpty(value.ToString())) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Execute a SQL query and return the first value as a double value.
        /// </summary>
        /// <param name="sql">The sql used to get the value i.e. "SELECT cast(ocrDCode as float) FROM oinv;" </param>
        /// <param name="options"></param>
        /// <returns>The value in the first column of the first row as a double</returns>
        public static double GetDoubleValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            object value = GetObjectValueFromSql(sql, options);
            return (string.IsNullOrEmpty(value.ToString())) ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Execute a SQL query and return the first value as a DateTime value.
        /// </summary>
        /// <param name="sql">The sql used to get the value i.e. "SELECT TaxDate FROM oinv where docentry = '1'"</param>
        /// <param name="options"></param>
        /// <returns>The value in the first query in DateTime format</returns>
        public static DateTime GetDateTimeValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            object value = GetObjectValueFromSql(sql, options);
            // Unlike the instance getters, this conversion uses the current culture.
            return (string.IsNullOrEmpty(value.ToString())) ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        /// <summary>
        /// Execute a SQL query and return the first value as a DateTime value.
        /// 
        /// Checks if the given datetime equal => New DateTime(1899, 12, 30) and if it does returns DateTime.MinValue
        /// as SAP doesn't have descent support of nullable date
        /// </summary>
        /// <param name="sql">The sql used to get the value i.e. "SELECT TaxDate FROM oinv where docentry = '1'"</param>
        /// <param name="options"></param>
        /// <returns>The value in the first query in DateTime format</returns>
        public static DateTime GetDateTimeValueFromSQLEx(string sql, QueryParsingOptions options = QueryParsingOptions.AllowAll)
        {
            var value = GetObjectValueFromSql(sql, options);
            //Handle null date
            if (string.IsNullOrEmpty(value.ToString()))
            {
                return DateTime.MinValue;
            }
            else
            {
                // This uses the current culture here as well, unlike GetValueAsDateTimeEx.
                var dateTime = Convert.ToDateTime(value);
                if (dateTime == new DateTime(1899, 12, 30)) return DateTime.MinValue;
                return dateTime;
            }
        }

        public static int GetNextAutoCode(string userTable)
        {
            // The table name is inserted into the SQL unquoted, so it must already carry its
            // bracket form, for example [@MYTABLE].
            if (!userTable.StartsWith("[@"))
                throw new Exception(@"When calling getNextAutoCode the table must be written [@TABLENAME]: " + userTable);

            // On HANA the maximum is computed client-side from every Code value.
            if (Addon.IsHanaConnection) return GetNextAutoCodeWithNameTakenIntoAccountHana(userTable);

            // Only numeric codes are counted. If the table has no numeric code, MAX returns NULL,
            // the read yields an empty value, and the method returns 0 rather than 1. The HANA
            // path returns 1 in that case.
            return GetIntegerValueFromSQL(string.Format("SELECT MAX(CAST(code AS INT))+1 as nextcode FROM {0} WHERE ISNUMERIC(Code)=1", userTable));
        }

        private static int GetNextAutoCodeWithNameTakenIntoAccountHana(string userTable)
        {
            //hana dosen't support cast - and all code string fields must be numeric - to be numeric and max(dig_4)+1 gives next
            return GetHighestNumberFromStringArray(GetArrayAsStrings(string.Format("SELECT Code FROM {0}", userTable)));
        }

        /// <summary>
        /// Helpermethod for Hana not supporting casting varchar to integer used to getNextAutoCode
        /// </summary>
        /// <param name="stringNumbers">Array of numbers in string format</param>
        /// <returns>Integer representing next (max+1) from a set</returns>
        private static int GetHighestNumberFromStringArray(string[] stringNumbers)
        {
            int result = 0;
            foreach (string stringNumber in stringNumbers)
            {
                int numberAsInt;
                // Codes that do not parse as Int32 are skipped. For codes "00000007", "A1" and
                // "12" the result is 13.
                if (int.TryParse(stringNumber, out numberAsInt))
                {
                    if (numberAsInt > result) result = numberAsInt;
                }
            }
            // When no numeric code exists the result is 1.
            result = result + 1; //For next
            return result;
        }

        /// <summary>
        /// Returns the next available number for use with udttables - 8 digits long, prefixed with zeroes.
        /// </summary>
        /// <param name="userTable">The userTable in SAP written as [@TABLENAME]</param>
        /// <returns>The next available number</returns>
        public static string GetNextAutoCodeWithLeadingZeroes(string userTable)
        {
            return AddZeroesToNextCode(GetNextAutoCode(userTable));
        }

        public static string AddZeroesToNextCode(Int32 nextCode) 
        {
            // Values are left-padded to eight digits, so 13 becomes "00000013". Values that
            // already have more than eight digits are not truncated.
            return nextCode.ToString().PadLeft(8, '0');
        }


        /// <summary>
        /// Each property runs a new query on every access and returns the raw DI recordset.
        /// </summary>
        public struct Browsers
        {
            public static Recordset Warehouses
            {
                get
                {
                    return new B1BOB().GetWareHouseList().InnerRecordset;
                }
            }

            public static Recordset Employees
            {
                get { return DoQuery("SELECT empId FROM OHEM").InnerRecordset; }
            }

            public static Recordset Itemgroups
            {
                get { return DoQuery("SELECT ItmsGrpCod FROM OITB").InnerRecordset; }
            }

            public static Recordset PaymentTerms
            {
                get { return DoQuery("SELECT GroupNum FROM OCTG").InnerRecordset; }
            }

            public static Recordset Items
            {
                get
                {
                    return new B1BOB().GetItemList().InnerRecordset;
                }
            }

            public static Recordset BusinessPartners
            {
                get { return DoQuery("SELECT CardCode, CardName, CardType FROM OCRD").InnerRecordset; }
            }

            public static Recordset GetBusinessPartners(BoCardTypes fpType)
            {
                return new B1BOB().GetBpList(fpType).InnerRecordset;
            }

            public static Recordset GlAccounts
            {
                get { return DoQuery("SELECT AcctCode FROM OACT").InnerRecordset; }
            }

            public static Recordset Users
            {
                get { return new B1BOB().GetUserList().InnerRecordset; }
            }

            public static Recordset Pricelists
            {
                get { return DoQuery("SELECT ListNum FROM OPLN").InnerRecordset; }
            }

            public static Recordset QueryGroups
            {
                get
                {
                    return DoQuery("SELECT CategoryId FROM OQCN").InnerRecordset;
                }
            }
        }

        /// <summary>
        /// Lists return recordsets whose columns are aliased to Code and Name, so callers can bind
        /// them generically. Holidays uses HldCode for both columns.
        /// </summary>
        public struct Lists
        {
            public static B1Recordset LengthAndWidthUoM
            {
                get
                {
                    return DoQuery(String.Format("SELECT UnitCode AS Code, UnitName AS Name FROM {0} ORDER BY UnitCode",
                                                 "OLGT"));
                }
            }

            public static B1Recordset WeightUoM
            {
                get
                {
                    return DoQuery(String.Format("SELECT UnitCode AS Code, UnitName AS Name FROM {0} ORDER BY UnitCode",
                                                 "OWGT"));
                }
            }

            public static B1Recordset InventoryCycles
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0}", "OCYC"));
                }
            }

            public static B1Recordset Pricelists
            {
                get
                {
                    return DoQuery(String.Format("SELECT ListNum AS Code, ListName AS Name FROM {0}", "OPLN"));
                }
            }

            public static B1Recordset Territories
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT territryID AS Code, descript AS Name FROM {0} ORDER BY territryID", "OTER"));
                }
            }

            public static B1Recordset CustomsGroups
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT CstGrpCode AS Code, CstGrpName AS Name FROM {0} ORDER BY CstGrpCode", "OARG"));
                }
            }

            public static B1Recordset BpProperties
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0} ORDER BY GroupCode", "OCQG"));
                }
            }

            public static B1Recordset ItemProperties
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT ItmsTypCod AS Code, ItmsGrpNam AS Name FROM {0} ORDER BY ItmsTypCod", "OITG"));
                }
            }

            public static B1Recordset UserQueryGroups
            {
                get
                {
                    return DoQuery(String.Format("SELECT CategoryId AS Code, CatName AS Name FROM {0}",
                                                 "OQCN"));
                }
            }

            public static B1Recordset Holidays
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT HldCode AS Code, HldCode AS Name FROM {0}",
                                              "OHLD"));
                }
            }

            public static B1Recordset DunningTerms
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT TermCode AS Code, TermName AS Name FROM {0}",
                                              "ODUT"));
                }
            }

            public static B1Recordset GlAccounts
            {
                get { return DoQuery(String.Format("SELECT AcctCode AS Code, AcctName AS Name FROM {0}", "OACT")); }
            }

            public static B1Recordset Countries
            {
                get { return DoQuery(String.Format("SELECT Code, Name FROM {0}", "OCRY")); }
            }
            
            public static B1Recordset BusinessPartners
            {
                get
                {
                    return DoQuery(String.Format("SELECT CardCode AS Code, CardName AS Name FROM {0}",
                                                 "OCRD"));
                }
            }

            public static B1Recordset Customers
            {
                get
                {
                    return DoQuery(String.Format("SELECT CardCode AS Code, CardName AS Name FROM {0} WHERE CardType='C'",
                                                 "OCRD"));
                }
            }

            public static B1Recordset Suppliers
            {
                get
                {
                    return DoQuery(String.Format("SELECT CardCode AS Code, CardName AS Name FROM {0} WHERE CardType='S'",
                                                 "OCRD"));
                }
            }

            public static B1Recordset Leads
            {
                get
                {
                    return DoQuery(String.Format("SELECT CardCode AS Code, CardName AS Name FROM {0} WHERE CardType='L'",
                                                 "OCRD"));
                }
            }

            public static B1Recordset Items
            {
                get
                {
                    return DoQuery(String.Format("SELECT ItemCode AS Code, ItemName AS Name FROM {0}",
                                                 "OITM"));
                }
            }

            public static B1Recordset ItemGroups
            {
                get
                {
                    return DoQuery(String.Format("SELECT ItmsGrpCod AS Code, ItmsGrpNam AS Name FROM {0}", "OITB"));
                }
            }

            public static B1Recordset PaymentTerms
            {
                get
                {
                    return DoQuery(String.Format("SELECT GroupNum AS Code, PymntGroup AS Name FROM {0}",
                                                 "OCTG"));
                }
            }

            public static B1Recordset Currencies
            {
                get
                {
                    return DoQuery(String.Format("SELECT CurrCode AS Code, CurrName AS Name FROM {0}",
                                                 "OCRN"));
                }
            }

            public static B1Recordset SalesEmployees
            {
                get
                {
                    return DoQuery(String.Format("SELECT SlpCode AS Code, SlpName AS Name FROM {0} ORDER BY SlpCode", "OSLP"));
                }
            }

            public static B1Recordset BusinessPartnerGroups
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0}",
                                              "OCRG"));
                }
            }

            public static B1Recordset CustomerGroups
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0} WHERE GroupType='C'",
                                              "OCRG"));
                }
            }

            public static B1Recordset SupplierGroups
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0} WHERE GroupType='S'",
                                              "OCRG"));
                }
            }

            public static B1Recordset BpPriorities
            {
                get
                {
                    return
                        DoQuery(String.Format("SELECT PrioCode AS Code, PrioDesc AS Name FROM {0}",
                                              "OBPP"));
                }
            }

            public static B1Recordset TaxGroupsEu
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0}",
                                                 "OVTG"));
                }
            }

            public static B1Recordset Languages
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0}",
                        "OLNG"));
                }
            }

            public static B1Recordset Manufacturers
            {
                get
                {
                    return DoQuery(String.Format("SELECT FirmCode AS Code, FirmName AS Name FROM {0}",
                                                 "OMRC"));
                }
            }

            public static B1Recordset TaxGroupsSales
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0} WHERE Category='O'",
                                                 "OVTG"));
                }
            }

            public static B1Recordset TaxGroupsSalesUs
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0} WHERE ValidForAR='Y'",
                                                 "OSTC"));
                }
            }

            public static B1Recordset TaxGroupsPurchase
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0} WHERE Category='I'",
                                                 "OVTG"));
                }
            }

            public static B1Recordset JournalEntrySeries
            {
                get
                {
                    // This lists the document series defined for object code 30.
                    return DoQuery("SELECT Series AS Code, SeriesName AS Name FROM NNM1 WHERE ObjectCode='30' ORDER BY Series");
                }
            }

            public static B1Recordset Projects
            {
                get
                {
                    return DoQuery(String.Format("SELECT PrjCode AS Code, PrjName AS Name FROM {0}",
                                                 "OPRJ"));
                }
            }

            public static B1Recordset DistributionRules
            {
                get
                {
                    return DoQuery(String.Format("SELECT OcrCode AS Code, OcrName AS Name FROM {0}", "OOCR"));
                }
            }

            public static B1Recordset ShippingTypes
            {
                get
                {
                    return DoQuery(String.Format("SELECT TrnspCode AS Code, TrnspName AS Name FROM {0}",
                                                 "OSHP"));
                }
            }

            public static B1Recordset FactoringIndicators
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0}",
                                                 "OIDC"));
                }
            }

            public static B1Recordset PaymentMethods
            {
                get
                {
                    // These three lists keep their original column names and do not use the
                    // Code/Name aliases.
                    return DoQuery("SELECT PayMethCod, Descript FROM OPYM");
                }
            }

            public static B1Recordset PaymentMethodsIn
            {
                get
                {
                    return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='I'");
                }
            }

            public static B1Recordset PaymentMethodsOut
            {
                get
                {
                    return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='O'");
                }
            }

            public static B1Recordset ActivityTypes
            {
                get
                {
                    return DoQuery(String.Format("SELECT Code, Name FROM {0}", "OCLT"));
                }
            }

            public static B1Recordset ActivityAssignedTo
            {
                get
                {
                    // This list returns INTERNAL_K and U_NAME without aliases, and leaves out
                    // users whose GROUPS value is 99.
                    return DoQuery(String.Format("SELECT T0.INTERNAL_K, T0.U_NAME FROM {0} T0 WHERE T0.GROUPS!='99'", "OUSR"));
                }
            }

            public static B1Recordset EmployeeDepartments
            {
                get { return DoQuery(String.Format("SELECT Code, Name FROM {0}", "OUDP")); }
            }

            public static B1Recordset EmployeeTerminationReason
            {
                get
                {
                    return DoQuery(String.Format("SELECT reasonID AS Code, name AS Name FROM {0}", "OHTR"));
                }
            }

            public static B1Recordset EmployeeBranches
            {
                get { return DoQuery(String.Format("SELECT Code, Name  FROM {0}", "OUBR")); }
            }

            public static B1Recordset EmployeeRoles
            {
                get { return DoQuery(String.Format("SELECT typeID AS Code, name AS Name FROM {0} ORDER BY name", "OHTY")); }
            }

            public static B1Recordset EmployeeTeams
            {
                get { return DoQuery(String.Format("SELECT teamID AS Code, name AS Name FROM {0} ORDER BY name", "OHTM")); }
            }

            public static B1Recordset EmployeePosition
            {
                get { return DoQuery(String.Format("SELECT posID AS Code, name AS Name FROM {0}", "OHPS")); }
            }

            public static B1Recordset EmployeeStatus
            {
                get { return DoQuery(String.Format("SELECT statusID AS Code, name AS Name FROM {0}", "OHST")); }
            }

            public static B1Recordset EmployeeEducationType
            {
                get { return DoQuery(String.Format("SELECT edType AS Code, name AS Name FROM {0}", "OHED")); }
            }

            public static B1Recordset BudgetDistributionMethods
            {
                get
                {
                    return DoQuery(String.Format("SELECT BgdCode AS Code, BgdName AS Name FROM {0} Order BY BgdCode ", "OBGD"));
                }
            }

            public static B1Recordset Users
            {
                get
                {
                    return DoQuery(String.Format("SELECT USER_CODE AS Code, U_NAME AS Name FROM {0} Order BY U_NAME", "OUSR"));
                }
            }

            public static B1Recordset Warehouses
            {
                get
                {
                    return DoQuery(String.Format("SELECT WhsCode AS Code, WhsName AS Name FROM {0}", "OWHS"));
                }
            }

            public static B1Recordset Freight
            {
                get { return DoQuery(String.Format("SELECT ExpnsCode AS Code, ExpnsName AS Name FROM {0}", "OEXD")); }
            }
        }

 

        /// <summary>
        /// Class used internally in the B1Recordset class to map results into .net objects
        /// </summary>
        public static class ObjectGenerator<T> where T : IB1Object, new()
        {

            #region Public functions

            /// <summary>
            /// Returns a IB1 user table record from the code in the table
            /// </summary>
            /// <param name="code">The code in the table</param>
            /// <returns>The record - if found (no *real* overrides)</returns>
            public static T GetUserTableRecord(string code)
            {
                if (Addon.IsHanaConnection)
                    return GetUserTableRecords(string.Format(" WHERE \"Code\" = N'{0}' ", code.Replace("'", "''"))).FirstOrDefault();
                return GetUserTableRecords(string.Format(" WHERE [Code] = N'{0}' ", code.Replace("'", "''"))).FirstOrDefault();
            }
            
            public static List<T> GetRecords()
            {
                return GetUserTableRecords(null);
            }

            public static List<T> GetRecords(string whereCondition)
            {
                return GetUserTableRecords(whereCondition);
            }

            public static List<T> GetRecords(string whereCondition, List<B1RecordsetCommandParameter> parameters)
            {
                return GetUserTableRecords(whereCondition, parameters);
            }

            private static List<T> GetUserTableRecords(string whereCondition,
                                                       List<B1RecordsetCommandParameter> parameters = null)
            {
                // Results are keyed by the upper-cased header key, so headers whose keys differ
                // only in case collide, and Add throws on a duplicate key.
                var records = new Dictionary<string, object>();
                var @object = new T();

                //Type checking
                if (null == @object)
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                //Get all the required stuff from the attributes
                var classAttribute = ObjectGeneratorHelper.GetInformationFromClassAttribute(@object.GetType(),
                                                                                            B1ClassIdentifierType.
                                                                                                UserTable);
                var headerPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(),
                                                                                        B1PropertyIdentifierType.Header);
                var subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());
                var subObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

                //Collect header data
                if (headerPropertyMap.Count > 0 || subObjectPropertyMap.Count > 0)
                {
                    var sqlHeader = ObjectGeneratorHelper.BuildHeaderSql(Addon.IsHanaConnection, whereCondition, headerPropertyMap,
                                                                         classAttribute, subObjectPropertyMap);

                    //Execute sql
                    if (null != parameters)
                    {
                        // Parameters are merged into the SQL text by the command before execution.
                        var parameterLessCommand = new B1RecordsetCommand(sqlHeader)
                                                       {
                                                           Parameters = parameters
                                                       };

                        //Create objects and put into the results
                        B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(typeof (T),
                                                                              parameterLessCommand.GetSqlToExecute(),
                                                                              headerPropertyMap,
                                                                              subTablePropertyMap,
                                                                              records,
                                                                              subObjectPropertyMap);
                    }
                    else
                    {
                        //Create objects and put into the results
                        B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(typeof (T),
                                                                              sqlHeader,
                                                                              headerPropertyMap,
                                                                              subTablePropertyMap,
                                                                              records,
                                                                              subObjectPropertyMap);
                    }
                }

                //Collect lines data
                if (subTablePropertyMap.Count > 0 && records.Count > 0)
                {
                    B1RecordSetObjectGeneratorHelper.CollectSubTableData(subTablePropertyMap, records);
                }

                //Cast
                return records.Values.Select(x => (T) x).ToList();
            }

            public static List<T> GetRecordsFromQuery(B1RecordsetCommand command)
            {
                return GetRecordsFromQuery(command.GetSqlToExecute().ToString());
            }

            /// <summary>
            /// The SQL is run as given and receives no where condition. It must return the columns
            /// named in T's header map.
            /// </summary>
            public static List<T> GetRecordsFromQuery(string sql)
            {
                var records = new Dictionary<string, object>();
                var @object = new T();

                //Type checking
                if (null == @object)
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                //Get all the required stuff from the attributes
                var headerPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(),
                                                                                        B1PropertyIdentifierType.Header);
                var subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());
                var subObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

                //Collect header data
                if (headerPropertyMap.Count > 0 || subObjectPropertyMap.Count > 0)
                {
                    //Create objects and put into the results
                    B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(typeof (T),
                                                                          new System.Text.StringBuilder(sql),
                                                                          headerPropertyMap,
                                                                          subTablePropertyMap,
                                                                          records,
                                                                          subObjectPropertyMap);
                }

                //Collect lines data
                if (subTablePropertyMap.Count > 0 && records.Count > 0)
                {
                    B1RecordSetObjectGeneratorHelper.CollectSubTableData(subTablePropertyMap, records);
                }

                //Cast
                return records.Values.Select(x => (T) x).ToList();
            }

            #endregion Public functions


        }

        /// <summary>
        /// Helper file taking care of mapping recordset information into classes proved by the user using the B1Recordset.ObjectGenerator<> generic mergetype
        /// </summary>
        internal static class B1RecordSetObjectGeneratorHelper
        {

            /// <summary>
            /// Executes the sql in sql, and creates the header data for the records
            /// </summary>
            /// <param name="type">The type to use when generating output</param>
            /// <param name="sql">The sql - containing header data</param>
            /// <param name="fieldPropertyMap">Header map between propertyname and columname in sql</param>
            /// <param name="subTablePropertyMap">Subtables maps</param>
            /// <param name="results">Results (either true results if there are no lines
            /// or a first level dictionary that will later get into the header properties.</param>
            /// <param name="subObjectMaps">The sub object maps - ie. places in the record that can take sub information</param>
            internal static void MapHeaderIntoRecords(System.Type type,
                                                    System.Text.StringBuilder sql,
                                                    List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap,
                                                    List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap,
                                                    Dictionary<string, object> results,
                                                    List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps)
            {
                // Headers is passed here, so no HANA translation or query caching is applied to
                // this statement.
                var recordSet = new B1Recordset(sql, QueryParsingOptions.Headers);

                while (!recordSet.EoF)
                {
                    // Create the instance of T class type.
                    var objectToApplyDataTo = Activator.CreateInstance(type); //as T;

                    //Get values and master id - string shouldn't ever be null so contains is always safe
                    var key = GetValues(recordSet, objectToApplyDataTo, fieldPropertyMap, (subTablePropertyMap.Count > 0) ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null);

                    //Create subobjects
                    foreach (var subObjectMap in subObjectMaps)
                    {
                        //Instantiate and apply the object to T
                        var instance = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                        subObjectMap.PropertyInfo.SetValue(objectToApplyDataTo, instance, null);

                        //Apply values to it
                        var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(instance.GetType(), B1PropertyIdentifierType.Header);
                        // Sub-objects read from the same row, and their own key result is
                        // discarded.
                        GetValues(recordSet, instance, propertyMap, (subTablePropertyMap.Count > 0) ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null);
                    }

                    //If there are lines then instantiate the properties
                    InstantiateSubLinesProperties(objectToApplyDataTo, subTablePropertyMap);

                    //Next
                    recordSet.MoveNext();

                    //Add result
                    results.Add(key.ToUpperInvariant(), objectToApplyDataTo);
                }

                recordSet = null;
                GC.Collect();
            }

            /// <summary>
            /// Sorts out the subtables data / content and updates the result set
            /// </summary>
            /// <param name="subTablePropertyMap">Places to store data</param>
            /// <param name="results">Results to murder</param>
            internal static void CollectSubTableData(
                IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap,
                Dictionary<string, object> results)
            {
                foreach (var subTableMap in subTablePropertyMap)
                {
                    //Get type of class and property maps
                    var classType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
                    var linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(classType,
                        B1PropertyIdentifierType.Header);
                    var subObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(classType);
                    // Line types with no mapped properties are skipped, leaving their collections
                    // empty.
                    if (linesFieldPropertyMap.Count != 0 || subObjectPropertyMap.Count != 0)
                    {
                        //Get sql
                        var sqlLines = ObjectGeneratorHelper.BuildLineSql(Addon.IsHanaConnection, results, linesFieldPropertyMap, subTableMap,
                            subObjectPropertyMap, out var lineParameters);
                        // The headers' keys go in as parameters; the SQL is already written for the
                        // connected database, so it is not translated again.
                        var linesCommand = new B1RecordsetCommand(sqlLines, Addon.IsHanaConnection ? QueryParsingOptions.OnlyHana : QueryParsingOptions.Headers);
                        foreach (var parameter in lineParameters)
                        {
                            if (parameter.Value is int)
                                linesCommand.AddParameter(parameter.Key, (int)parameter.Value);
                            else
                                linesCommand.AddParameter(parameter.Key, (string)parameter.Value);
                        }
                        MapLinesIntoRecords(results, linesCommand.GetSqlToExecute(), classType, linesFieldPropertyMap, subTableMap,
                            subObjectPropertyMap);
                    }
                }

            }

            /// <summary>
            /// Maps lines inside the results
            /// </summary>
            /// <param name="results">The results to append info to and take info from</param>
            /// <param name="sqlLines">The select for all the records needed</param>
            /// <param name="genericArgumentType">The type of the generic argument type</param>
            /// <param name="linesFieldPropertyMap">The property map between column and non column property</param>
            /// <param name="subTableMap">The subtable (sub ObservableCollection place holder)</param>
            /// <param name="subObjectMaps">The sub objects (not observable collection holders) - ie. places in the record that can take sub information</param>
            private static void MapLinesIntoRecords(Dictionary<string, object> results, System.Text.StringBuilder sqlLines, System.Type genericArgumentType, List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps)
            {
                // Each line's match column must equal a header key, compared case-insensitively. A
                // line with no matching header throws.
                var childRecordSet = new B1Recordset(sqlLines, QueryParsingOptions.Headers);
                while (!childRecordSet.EoF)
                {
                    //Create t
                    var objectToApplyDataTo = Activator.CreateInstance(genericArgumentType);

                    //Populate attributes and get master id key
                    var key = GetValues(childRecordSet, objectToApplyDataTo, linesFieldPropertyMap, subTableMap.LinesPropertyUidToMatch);

                    //Create subobjects
                    foreach (var subObjectMap in subObjectMaps)
                    {
                        //Instantiate and apply the object to T
                        var instance = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                        subObjectMap.PropertyInfo.SetValue(objectToApplyDataTo, instance, null);

                        //Apply values to it
                        var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(instance.GetType(), B1PropertyIdentifierType.Header);
                        GetValues(childRecordSet, instance, propertyMap, subTableMap.LinesPropertyUidToMatch);
                    }

                    //assign lines
                    if (!results.ContainsKey(key.ToUpperInvariant())) throw new Exception("Could not map lines data as header result did not contain key: " + key);
                    var lines = subTableMap.PropertyInfo.GetValue(results[key.ToUpperInvariant()], null);
                    // Lines are added by reflecting on the collection's Add method, so the
                    // property type must expose a single public Add.
                    subTableMap.PropertyInfo.PropertyType.GetMethod("Add").Invoke(lines, new[] { objectToApplyDataTo });

                    //Update record set
                    childRecordSet.MoveNext();
                }

                //Dispose
                childRecordSet = null;
                GC.Collect();
            }

            /// <summary>
            /// Instantianate the properties setting the subtable values - if there are any
            /// </summary>
            /// <param name="objectToApplyDataTo">The object to apply to</param>
            /// <param name="subTablePropertyMap">The collection of properties to apply to</param>
            private static void InstantiateSubLinesProperties(object objectToApplyDataTo, ICollection<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap)
            {
                if (subTablePropertyMap.Count == 0) return;
                foreach (var subTableMap in subTablePropertyMap)
                {
                    //Set an empty collection of linetype <T>
                    subTableMap.PropertyInfo.SetValue(objectToApplyDataTo, Activator.CreateInstance(subTableMap.PropertyInfo.PropertyType), null);
                }
            }


            /// <summary>
            /// Gets the values from rs and adds them to object propertymaps is a list of property and 
            /// their representation in the rs.
            /// </summary>
            /// <param name="rs">The recordset, positioned on the appropriate record</param>
            /// <param name="object">The object to set values on</param>
            /// <param name="propertyMap">The property map between columnames in rs and properties on object</param>
            /// <param name="headerPropertyUid">The header property to return value of (null or empty if task is not needed (saves time)</param>
            /// <returns>Value of propert</returns>
            private static string GetValues(B1Recordset rs, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string headerPropertyUid)
            {
                // A GUID default gives each row a unique key when no match column is requested or
                // none is found among the mapped properties.
                var result = Guid.NewGuid().ToString(); //JIC the masterkey doesn't have a value hasn't been set (temp record)
                foreach (var item in propertyMap)
                {
                    switch (item.ValueType)
                    {
                        case B1ValueType.SystemString:
                        case B1ValueType.UserString:
                            var stringValue = rs.GetValueAsString(item.PropertyIdentifier.Uid);
                            item.PropertyInfo.SetValue(@object, stringValue, null);
                            // Only string and integer columns may act as the match key. Matching
                            // any other type as the key throws.
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == (item.PropertyIdentifier.Uid.ToUpperInvariant()))
                            {
                                result = stringValue;
                            }
                            break;
                        case B1ValueType.SystemInteger:
                        case B1ValueType.UserInteger:
                        case B1ValueType.DocumentEntry:
                            var intValue = rs.GetValueAsInteger(item.PropertyIdentifier.Uid);
                            item.PropertyInfo.SetValue(@object, intValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == (item.PropertyIdentifier.Uid.ToUpperInvariant()))
                            {
                                // Integer keys are formatted with the invariant culture so they
                                // line up with the string form of the lines' match column.
                                result = intValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            break;
                        case B1ValueType.SystemDouble:
                        case B1ValueType.UserDouble:
                            var doubleValue = rs.GetValueAsDouble(item.PropertyIdentifier.Uid);
                            item.PropertyInfo.SetValue(@object, doubleValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == (item.PropertyIdentifier.Uid.ToUpperInvariant()))
                            {
                                throw new Exception(
                                    "HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        case B1ValueType.SystemDecimal:
                        case B1ValueType.UserDecimal:
                            var decimalValue = rs.GetValueAsDecimal(item.PropertyIdentifier.Uid);
                            item.PropertyInfo.SetValue(@object, decimalValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == (item.PropertyIdentifier.Uid.ToUpperInvariant()))
                            {
                                throw new Exception(
                                    "HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        case B1ValueType.SystemDateTime:
                        case B1ValueType.UserDatetime:
                            var dateTimeValue = rs.GetValueAsDateTimeEx(item.PropertyIdentifier.Uid);
                            item.PropertyInfo.SetValue(@object, dateTimeValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == (item.PropertyIdentifier.Uid.ToUpperInvariant()))
                            {
                                throw new Exception(
                                    "HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        case B1ValueType.SystemTime:
                            var dateTimeValueInt = rs.GetValueAsB1Time(item.PropertyIdentifier.Uid);
                            item.PropertyInfo.SetValue(@object, dateTimeValueInt, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == (item.PropertyIdentifier.Uid.ToUpperInvariant()))
                            {
                                throw new Exception(
                                    "HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        case B1ValueType.SystemBoolean:
                        case B1ValueType.UserBoolean:
                            var booleanValue = rs.GetValueAsBoolean(item.PropertyIdentifier.Uid);
                            item.PropertyInfo.SetValue(@object, booleanValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == (item.PropertyIdentifier.Uid.ToUpperInvariant()))
                            {
                                throw new Exception(
                                    "HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        default:
                            // Every B1ValueType in the map must be handled above. Unknown types
                            // abort the whole mapping.
                            throw new ArgumentOutOfRangeException();
                    }
                }
                return result;
            }

        }
    }
}
