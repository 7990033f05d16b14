/*
 * Runs a SQL statement through B1Recordset and reads the whole result at once as fixed XML from
 * the DI recordset. It copies the result into a list of rows, each a dictionary from upper-cased
 * column alias to string value. A single cursor, _counter, picks the current row for the instance
 * getters and indexers; the Move methods change it and EoF and BoF test it. Static helpers wrap
 * the same constructor to return one scalar, a first-column array, or a fixed lookup query from
 * Lists. ObjectGenerator<T> builds SELECT statements from attribute metadata, runs them through
 * this class and fills T objects and their line collections by reflection. Every value is stored
 * as text and converted only when read: "Y" means true, dates use yyyyMMdd and most numbers use
 * the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using SBO.Businesslogic;

namespace SBO.DI
{
    /// <summary>
    ///     Recordset using XML as direct access to memorystream instead of using the RecordsetWrapper (ADO) from Dataservices (Fastest Recordset
    ///     implementation).
    ///     Equivalent to
    ///     "SQLRecordset = mService.GetRecordSet("SQLService")" + Environment.NewLine + "SQLRecordset.DoQuery(SQLString)
    /// </summary>
    [Obsolete ("DEV:20140405 - Candidate for deletion. Please contact maintainer@vendor.example if you see this message")]
    public partial class B1XmlRecordset
    {
        #region Startup, Dispose and classes

        /// <summary>
        /// Index into Rows of the current row, shared by every instance getter, both indexers and
        /// ObjectGenerator's GetValues. No Move method checks bounds. During a normal loop it runs
        /// from 0 to Rows.Count, where Rows.Count means EoF. Reading at Rows.Count, or at -1 after
        /// MovePrevious from row 0, throws from the List indexer.
        /// </summary>
        private int _counter;

        /// <summary>
        ///     Prepares the Recordset Directly from the XML Stream (Fastest method), equivalent to:
        ///     "SQLRecordset = mService.GetRecordSet("SQLService")" + Environment.NewLine + "SQLRecordset.DoQuery(SQLString)
        ///         " +
        ///         Environment.NewLine + "SQLRecordset.GetValue(SQLRecordset.Fields.Item("ValueName").Value);"
        /// </summary>
        /// <param name="sql"></param>
        public B1XmlRecordset(System.Text.StringBuilder sql) : this(sql.ToString()) { }

        /// <summary>
        /// Reads the complete result eagerly: the query runs once, and every value is copied into
        /// the row dictionaries. Reading fresh data needs a new instance.
        /// </summary>
        public B1XmlRecordset(string sql)
        {
            try
            {
                _counter = 0;
                Rows = new List<B1XmlRecordsetRow>();

                //Do Query (Assume we have been logged in to the correct database already!
                var innerResultset = new B1Recordset(sql, QueryParsingOptions.None);
                
                // The B1Recordset is cast to its inner IRecordset to reach GetFixedXML in rxmData
                // mode, which returns the rows as one XML string. The full result is then held in
                // memory three times over: as text, as an XDocument and as the row dictionaries.
                var xdoc =
                    XDocument.Parse(((SAPbobsCOM.IRecordset)innerResultset.InnerRecordset).GetFixedXML(SAPbobsCOM.RecordsetXMLModeEnum.rxmData));

                // Row and Field elements are matched by local name in the DI SDK namespace, so
                // elements in any other namespace are ignored. Descendants finds them at any
                // depth. A result with no Row elements leaves Rows empty rather than failing.
                foreach (var rowElement in xdoc.Descendants(XName.Get("Row", "http://www.sap.com/SBO/SDK/DI")))
                {
                    var fields = new Dictionary<string, string>();
                    foreach (var fieldElement in rowElement.Descendants(XName.Get("Field", "http://www.sap.com/SBO/SDK/DI")))
                    {
                        // If a Field has no Alias or Value child, Element returns null and reading
                        // .Value throws. The catch below turns that into the "Could not execute
                        // SQL" exception.
                        var fieldName = fieldElement.Element(XName.Get("Alias", "http://www.sap.com/SBO/SDK/DI")).Value;
                        var value = fieldElement.Element(XName.Get("Value", "http://www.sap.com/SBO/SDK/DI")).Value;
                        // Keys are upper-cased with the invariant culture, and every getter
                        // upper-cases its argument the same way, so field lookups ignore case.
                        var upperFieldName = fieldName.ToUpperInvariant();
                        // A repeated alias gets a GUID suffix, so Add does not throw on a
                        // duplicate key. For example, two columns both aliased "Code" are stored
                        // as "CODE" and "CODE_" followed by a GUID. Only the first can be read by
                        // name; the second is reachable only through GetFieldUids or the integer
                        // indexer.
                        fields.Add(
                            (!fields.ContainsKey(upperFieldName))
                                ? upperFieldName
                                : string.Format("{0}_{1}", upperFieldName, Guid.NewGuid()), value);
                    }
                    Rows.Add(new B1XmlRecordsetRow(fields));
                }
            }
            catch (Exception ex)
            {
                // Any failure while running the query or reading the XML is rethrown as a plain
                // Exception. Its message contains the SQL text and the original message; the
                // original exception object and its stack trace are not attached.
                throw new Exception("Could not execute SQL: " + sql + " (" + ex.Message + ")");
            }
            finally
            {
                // Forces a full garbage collection after every query, whether it succeeded or
                // failed. The static helpers and ObjectGenerator call GC.Collect again after their
                // own work.
                GC.Collect();
            }
        }
        #endregion

        #region Getters
        /// <summary>
        ///     Get Value from column fieldname as string
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetValueAsString(string fieldName)
        {
            // Reads from the row under the cursor. On an empty result, or after stepping past the
            // last row, Rows[_counter] throws ArgumentOutOfRangeException before any field lookup.
            // An unknown field name throws the row's "Error getting fieldname" exception instead.
            return (Rows[_counter].GetValueAsString(fieldName.ToUpperInvariant()));
        }

        /// <summary>
        ///     Get Value from column fieldname as bool
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool GetValueAsBoolean(string fieldName)
        {
            // Only an exact upper-case "Y" is true; "y", "N", an empty value and any other text
            // all give false.
            return (GetValueAsString(fieldName) == "Y");
        }

        /// <summary>
        ///     Get Value from column fieldname as DateTime (If null, equals zero-datetime (1899,12,30))
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(string fieldName)
        {
            string returnString = GetValueAsString(fieldName);
            if (string.IsNullOrEmpty(returnString))
            {
                // For an empty value, this getter and GetValueAsDateTimeEx return different
                // defaults. GetDateTimeValueFromSQL and GetDateTimeValueFromSQLEx differ only in
                // which of the two they call.
                return new DateTime(1899, 12, 30);
            }
            // The text must match yyyyMMdd exactly: eight digits, with no separators and no time
            // part. Anything else makes ParseExact throw FormatException, which is not caught
            // here.
            return (DateTime.ParseExact(returnString, "yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///     Get Value from column fieldname as DateTime (If null, equals DateTime.Min)
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetValueAsDateTimeEx(string fieldName)
        {
            string returnString = GetValueAsString(fieldName);
            if (string.IsNullOrEmpty(returnString))
            {
                return DateTime.MinValue;
            }
            // Parses exactly as GetValueAsDateTime does; only the value returned for an empty
            // field differs.
            return (DateTime.ParseExact(returnString, "yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///     Get Value from column fieldname as int
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetValueAsInteger(string fieldName)
        {
            // Converts with the current culture. Unlike the row's GetValueAsInteger, an empty
            // value is not mapped to 0, so an empty field throws FormatException here.
            return (Convert.ToInt32(GetValueAsString(fieldName)));
        }

        /// <summary>
        ///     Get Value from column fieldname as double
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public double GetValueAsDouble(string fieldName)
        {
            // Parses with the invariant culture, so "12.5" gives 12.5 whatever the machine's
            // regional settings are. An empty value throws FormatException; the row's
            // GetValueAsDouble returns 0 instead.
            return Convert.ToDouble(GetValueAsString(fieldName), CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Get Value from column fieldname as decimal
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public decimal GetValueAsDecimal(string fieldName)
        {
            // The value passes through a double first. Convert.ToDecimal(double) keeps at most 15
            // significant digits, so the decimal carries no more precision than the double did,
            // and empty text throws as it does in GetValueAsDouble.
            return Convert.ToDecimal(GetValueAsDouble(fieldName), CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Get Value from column fieldname as B1Time
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <returns></returns>
        public B1Time GetValueAsB1Time(string fieldName)
        {
            // Left-pads the raw text with zeros to four characters before B1Time receives it:
            // "930" becomes "0930" and "5" becomes "0005". Text that is already four or more
            // characters long is passed on unchanged.
            return new B1Time(this.GetValueAsString(fieldName).PadLeft(4, '0'));
        }
        #endregion

        #region Recordset
        /// <summary>
        /// True once MoveNext has stepped past the last row, so that _counter equals Rows.Count,
        /// and true at once for an empty result. The expected loop is while (!EoF) { read;
        /// MoveNext(); }, as ObjectGenerator uses it.
        /// </summary>
        public bool EoF
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (Rows.Count == _counter); }
        }

        /// <summary>
        /// True only when _counter is exactly 0, so a freshly built empty recordset is both BoF and
        /// EoF.
        /// </summary>
        public bool BoF
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { lock (this) { return (_counter == 0); } }
        }

        /// <summary>
        /// Counts the rows read by the constructor. The static single-value helpers check it for 0
        /// before reading Rows[0], which would otherwise throw.
        /// </summary>
        public int RecordCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { lock (this) { return (Rows.Count); } }
        }

        /// <summary>
        /// Moving on from the last row sets _counter to Rows.Count, which makes EoF true; reads at
        /// that position throw.
        /// </summary>
        public void MoveNext()
        {
            _counter++;
        }

        /// <summary>
        /// Moving back from row 0 sets _counter to -1; BoF and EoF are then both false, and reads
        /// throw.
        /// </summary>
        public void MovePrevious()
        {
            _counter--;
        }

        public void MoveFirst()
        {
            // Rewinds to the first row, so the same result can be walked again without running the
            // query again.
            _counter = 0;
        }

        public void MoveLast()
        {
            // The index of the last row; for an empty result this is -1.
            _counter = Rows.Count - 1;
        }

        /// <summary>
        ///     As buissness1 Command "dotQuery"
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static B1XmlRecordset DoQuery(string sql)
        {
            // Just calls the constructor, so the query runs at once and the recordset comes back
            // positioned on the first row.
            return (new B1XmlRecordset(sql));
        }

        /// <summary>
        ///     As buissness1 Command "dotQuery"
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static B1XmlRecordset DoQuery(StringBuilder sql)
        {
            return (new B1XmlRecordset(sql));
        }

        /// <summary>
        /// Taken from the first row only, so it counts any GUID-suffixed duplicate columns as well.
        /// An empty result reports 0, even if the query selected columns.
        /// </summary>
        public int FieldsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (Rows.Count == 0) ? 0 : Rows.First().GetFieldCount(); }
        }
        /// <summary>
        /// Filled once, in the constructor. The private setter prevents reassignment, but the list
        /// itself can still be changed through this property, which shifts the row that _counter
        /// points at.
        /// </summary>
        public List<B1XmlRecordsetRow> Rows { get; private set; }
        #endregion

        #region SBO particular types
        #region Strings
        /// <summary>
        /// Gets the strings as an array from the given sql.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static string[] GetArrayAsStrings(string sql)
        {
            try
            {
                var returnList = new List<string>();
                var rs = new B1XmlRecordset(sql);

                // Walks Rows directly, ignoring the cursor, and takes the first key each row
                // reports from GetFieldUids; for a single-column query that is the only column. An
                // empty result gives an empty array.
                foreach (B1XmlRecordset.B1XmlRecordsetRow row in rs.Rows)
                {
                    string uid = row.GetFieldUids().First();
                    returnList.Add(row.GetValueAsString(uid));
                }

                return returnList.ToArray();
            }

            finally
            {
                // Runs whether or not the query threw; there is no catch, so exceptions from the
                // constructor still reach the caller.
                GC.Collect();
            }
        }

        /// <summary>
        /// Gets the integers as an array from the given sql.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static int[] GetArrayAsIntegers(string sql)
        {
            // An empty string becomes 0 instead of throwing: "3", "" and "12" map to 3, 0 and 12.
            // Any other non-numeric text throws FormatException.
            return GetArrayAsStrings(sql).Select(x => (x != string.Empty) ? Convert.ToInt32(x, CultureInfo.InvariantCulture) : 0).ToArray();
        }

        /// <summary>
        /// Gets the doubles as an array from the given sql.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static double[] GetArrayAsDoubles(string sql)
        {
            // Same mapping as GetArrayAsIntegers but for doubles: "2.5" gives 2.5 under the
            // invariant culture, and an empty string gives 0.
            return GetArrayAsStrings(sql).Select(x => (x != string.Empty) ? Convert.ToDouble(x, CultureInfo.InvariantCulture) : 0).ToArray();
        }

        /// <summary>
        /// Gets the string value from the given sql.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static string GetStringValueFromSQL(string sql)
        {
            var rs = new B1XmlRecordset(sql);

            // Returns an empty string when there is no row. Callers therefore cannot tell "no row"
            // from "a row with an empty value", and the typed wrappers below turn both cases into
            // their default.
            if (rs.RecordCount == 0)
            {
                return string.Empty;
            }

            // Reads only the first column of the first row; any further rows and columns are
            // ignored. The cursor is still 0 after construction, so rs.GetValueAsString reads the
            // same row as Rows[0].
            string uid = rs.Rows[0].GetFieldUids().First();
            return rs.GetValueAsString(uid);
        }
        #endregion

        #region B1 Time
        /// <summary>
        /// Gets the B1Time Value from the given SQL.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static B1Time GetB1TimeValueFromSql(string sql)
        {
            string timeInt = GetStringValueFromSQL(sql);
            
            // A missing row and an empty value both give B1Time(0, 0). Otherwise the text is
            // zero-padded to four characters, so "45" becomes "0045".
            if (!string.IsNullOrEmpty(timeInt))
            {
                return new B1Time(timeInt.PadLeft(4, '0'));
            }

            return new B1Time(0, 0);
        }
        #endregion

        #region Integer
        /// <summary>
        /// Gets the integer value from the given sql.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static int GetIntegerValueFromSQL(string sql)
        {
            string testValue = GetStringValueFromSQL(sql);

            // A missing row and an empty value both give 0; "17" gives 17. Any other non-numeric
            // text throws FormatException.
            if (!string.IsNullOrEmpty(testValue))
            {
                return Convert.ToInt32(testValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }
        #endregion

        #region Double
        /// <summary>
        /// Gets the double value from the given sql.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static double GetDoubleValueFromSQL(string sql)
        {
            string testValue = GetStringValueFromSQL(sql);

            // A missing row and an empty value both give 0; "0.25" gives 0.25 under the invariant
            // culture, whatever the machine's settings.
            if (!string.IsNullOrEmpty(testValue))
            {
                return Convert.ToDouble(testValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }
        #endregion

        #region DateTime
        /// <summary>
        /// Gets the DateTime value from sql.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static DateTime GetDateTimeValueFromSQL(string sql)
        {
            B1XmlRecordset rs = new B1XmlRecordset(sql);

            // No rows returns DateTime.MinValue. A row whose value is empty goes through
            // GetValueAsDateTime and returns 30 December 1899 instead. The Ex variant below
            // returns MinValue in both cases.
            if (rs.RecordCount == 0)
            {
                return DateTime.MinValue;
            }

            var uid = rs.Rows[0].GetFieldUids().First();
            return rs.GetValueAsDateTime(uid);
        }

        /// <summary>
        /// Gets the DateTime value from sql. If not exists, returns DateTime.Min
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        public static DateTime GetDateTimeValueFromSQLEx(string sql)
        {
            B1XmlRecordset rs = new B1XmlRecordset(sql);

            if (rs.RecordCount == 0)
            {
                return DateTime.MinValue;
            }

            // Uses the Ex getter, so an empty value also yields DateTime.MinValue and matches the
            // no-row result.
            var uid = rs.Rows[0].GetFieldUids().First();
            return rs.GetValueAsDateTimeEx(uid);
        }
        #endregion
        #endregion
        #region Arrays
        /// <summary>
        /// The name is passed on as given and the row upper-cases it for the lookup. The returned
        /// field keeps the caller's spelling as its Name. It is a new object on each call, so
        /// setting its Value leaves the row unchanged.
        /// </summary>
        public B1XmlRecordsetField this[string fieldName]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                B1XmlRecordsetRow currentRow = Rows[_counter];
                return new B1XmlRecordsetField(fieldName, currentRow.GetValueAsString(fieldName));
            }
        }
        /// <summary>
        /// The index follows the order of GetFieldUids. Name is the stored upper-cased key, such as
        /// "CODE" rather than "Code", including any GUID suffix. An index outside 0 to FieldsCount
        /// - 1 throws ArgumentOutOfRangeException.
        /// </summary>
        public B1XmlRecordsetField this[int index]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                B1XmlRecordsetRow currentRow = Rows[_counter];
                var fieldUid = currentRow.GetFieldUids()[index];
                return new B1XmlRecordsetField(fieldUid, currentRow.GetValueAsString(fieldUid));
            }
        }
        #endregion

        #region Internal
        #region Reusable Lists
        /// <summary>
        /// Each property runs its query again on every read and returns a new recordset positioned
        /// on the first row, so a value needed more than once is best kept in a local. Most queries
        /// alias their columns to Code and Name, which the case-insensitive getters read as "Code"
        /// and "Name". PaymentMethods, PaymentMethodsIn, PaymentMethodsOut and ActivityAssignedTo
        /// keep their own column names.
        /// </summary>
        public struct Lists
        {
            /// <summary>
            /// Gets the length and width unit of messure.
            /// </summary>
            public static B1XmlRecordset LengthAndWidthUoM
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OLGT ORDER BY UnitCode"); }
            }

            /// <summary>
            /// Gets the weight unit of messure.
            /// </summary>
            public static B1XmlRecordset WeightUoM
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OWGT ORDER BY UnitCode"); }
            }

            /// <summary>
            /// Gets all available inventory cycles in the current database.
            /// </summary>
            public static B1XmlRecordset InventoryCycles
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OCYC"); }
            }

            /// <summary>
            /// Gets all the Pricelists in the current database.
            /// </summary>
            public static B1XmlRecordset Pricelists
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT ListNum AS Code, ListName AS Name FROM OPLN"); }
            }

            /// <summary>
            /// Gets all territories in the current database.
            /// </summary>
            public static B1XmlRecordset Territories
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT territryID AS Code, descript AS Name FROM OTER ORDER BY territryID"); }
            }

            /// <summary>
            /// Gets all the customs group in the current database.
            /// </summary>
            public static B1XmlRecordset CustomsGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT CstGrpCode AS Code, CstGrpName AS Name FROM OARG ORDER BY CstGrpCode"); }
            }

            /// <summary>
            /// Gets all characteristics for Business Partners in the current database.
            /// </summary>
            public static B1XmlRecordset BpProperties
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCQG ORDER BY GroupCode"); }
            }

            /// <summary>
            /// Gets all item types in the current database.
            /// </summary>
            public static B1XmlRecordset ItemProperties
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT ItmsTypCod AS Code, ItmsGrpNam AS Name FROM OITG ORDER BY ItmsTypCod"); }
            }

            /// <summary>
            /// Gets all user Query groups in the current database.
            /// </summary>
            public static B1XmlRecordset UserQueryGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT CategoryId AS Code, CatName AS Name FROM OQCN"); }
            }

            /// <summary>
            /// Gets all holidays in the current database.
            /// </summary>
            public static B1XmlRecordset Holidays
            {
                // HldCode fills both columns, so Code and Name hold the same text.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT HldCode AS Code, HldCode AS Name FROM OHLD"); }
            }

            /// <summary>
            /// Gets all Dunning Terms in the current database.
            /// </summary>
            public static B1XmlRecordset DunningTerms
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT TermCode AS Code, TermName AS Name FROM ODUT"); }
            }

            /// <summary>
            /// Gets all G/L Accounts in the current database.
            /// </summary>
            public static B1XmlRecordset GlAccounts
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT AcctCode AS Code, AcctName AS Name FROM OACT"); }
            }

            /// <summary>
            /// Gets all countries in the current database.
            /// </summary>
            public static B1XmlRecordset Countries
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OCRY"); }
            }

            /// <summary>
            /// Gets all Business Partners in the database.
            /// </summary>
            public static B1XmlRecordset BusinessPartners
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD"); }
            }

            /// <summary>
            /// Gets all customers in the database.
            /// </summary>
            public static B1XmlRecordset Customers
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='C'"); }
            }

            /// <summary>
            /// Gets all suppliers in the database.
            /// </summary>
            public static B1XmlRecordset Suppliers
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='S'"); }
            }

            /// <summary>
            /// Gets all leads in the database.
            /// </summary>
            public static B1XmlRecordset Leads
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='L'"); }
            }

            /// <summary>
            /// Gets all items in the database.
            /// </summary>
            public static B1XmlRecordset Items
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT ItemCode AS Code, ItemName AS Name FROM OITM"); }
            }

            /// <summary>
            /// Gets all item groups in the database.
            /// </summary>
            public static B1XmlRecordset ItemGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT ItmsGrpCod AS Code, ItmsGrpNam AS Name FROM OITB"); }
            }

            /// <summary>
            /// Gets all payment terms in the database.
            /// </summary>
            public static B1XmlRecordset PaymentTerms
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT GroupNum AS Code, PymntGroup AS Name FROM OCTG"); }
            }

            /// <summary>
            /// Gets all currencies in the database.
            /// </summary>
            public static B1XmlRecordset Currencies
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT CurrCode AS Code, CurrName AS Name FROM OCRN"); }
            }

            /// <summary>
            /// Gets all sales employees in the database.
            /// </summary>
            public static B1XmlRecordset SalesEmployees
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT SlpCode AS Code, SlpName AS Name FROM OSLP ORDER BY SlpCode"); }
            }

            /// <summary>
            /// Gets all Business Partner groups in the database.
            /// </summary>
            public static B1XmlRecordset BusinessPartnerGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG"); }
            }

            /// <summary>
            /// Gets all customer groups in the database.
            /// </summary>
            public static B1XmlRecordset CustomerGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='C'"); }
            }

            /// <summary>
            /// Gets all supplier groups in the database.
            /// </summary>
            public static B1XmlRecordset SupplierGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='S'"); }
            }

            /// <summary>
            /// Gets all Business Partner priorities in the database.
            /// </summary>
            public static B1XmlRecordset BpPriorities
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT PrioCode AS Code, PrioDesc AS Name FROM OBPP"); }
            }

            /// <summary>
            /// Gets all Tax Groups EU (Tax rates) in the database.
            /// </summary>
            public static B1XmlRecordset TaxGroupsEu
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OVTG"); }
            }

            /// <summary>
            /// Gets languages
            /// </summary>
            public static B1XmlRecordset Languages
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OLNG"); }
            }

            /// <summary>
            /// Gets all Manufacturers in the database.
            /// </summary>
            public static B1XmlRecordset Manufacturers
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT FirmCode AS Code, FirmName AS Name FROM OMRC"); }
            }

            /// <summary>
            /// Gets all Tax Groups (Tax rates) in the database.
            /// </summary>
            public static B1XmlRecordset TaxGroupsSales
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='O'"); }
            }

            /// <summary>
            /// Tax Groups Sales US
            /// </summary>
            public static B1XmlRecordset TaxGroupsSalesUs
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OSTC WHERE ValidForAR='Y'"); }
            }

            /// <summary>
            /// Tax Groups Purchase
            /// </summary>
            public static B1XmlRecordset TaxGroupsPurchase
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='I'"); }
            }

            /// <summary>
            /// Journal Entry Series
            /// </summary>
            public static B1XmlRecordset JournalEntrySeries
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Series AS Code, SeriesName AS Name FROM NNM1 WHERE ObjectCode='30' ORDER BY Series"); }
            }

            /// <summary>
            /// Projects
            /// </summary>
            public static B1XmlRecordset Projects
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT PrjCode AS Code, PrjName AS Name FROM OPRJ"); }
            }

            /// <summary>
            /// Cost Center
            /// </summary>
            public static B1XmlRecordset DistributionRules
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT OcrCode AS Code, OcrName AS Name FROM OOCR"); }
            }

            /// <summary>
            /// Shipping types
            /// </summary>
            public static B1XmlRecordset ShippingTypes
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT TrnspCode AS Code, TrnspName AS Name FROM OSHP"); }
            }

            /// <summary>
            /// Indicators
            /// </summary>
            public static B1XmlRecordset FactoringIndicators
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OIDC"); }
            }

            /// <summary>
            /// Payment methods
            /// </summary>
            public static B1XmlRecordset PaymentMethods
            {
                // The columns are not aliased, so callers read them by the names PayMethCod and
                // Descript rather than Code and Name.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM"); }
            }

            /// <summary>
            /// Payment methods In
            /// </summary>
            public static B1XmlRecordset PaymentMethodsIn
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='I'"); }
            }

            /// <summary>
            /// Payment methods Out
            /// </summary>
            public static B1XmlRecordset PaymentMethodsOut
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='O'"); }
            }

            /// <summary>
            /// ActivityTypes
            /// </summary>
            public static B1XmlRecordset ActivityTypes
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OCLT"); }
            }

            /// <summary>
            /// Activity AssignTo
            /// </summary>
            public static B1XmlRecordset ActivityAssignedTo
            {
                // Returns the columns INTERNAL_K and U_NAME, not Code and Name.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT T0.INTERNAL_K, T0.U_NAME FROM OUSR T0 WHERE T0.GROUPS!='99'"); }
            }

            /// <summary>
            /// Employee Departments
            /// </summary>
            public static B1XmlRecordset EmployeeDepartments
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT Code, Name FROM OUDP"); }
            }

            /// <summary>
            /// Employee Positions
            /// </summary>
            public static B1XmlRecordset EmployeePosition
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT posID AS Code, name AS Name FROM OHPS"); }
            }

            /// <summary>
            /// Employee Work status List
            /// </summary>
            public static B1XmlRecordset EmployeeStatus
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT statusID AS Code, name AS Name FROM OHST"); }
            }

            /// <summary>
            /// Gets the budget distribution methods.
            /// </summary>
            public static B1XmlRecordset BudgetDistributionMethods
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT BgdCode AS Code, BgdName AS Name FROM OBGD Order BY BgdCode "); }
            }

            /// <summary>
            /// Users list
            /// </summary>
            public static B1XmlRecordset Users
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT USER_CODE AS Code, U_NAME AS Name FROM OUSR Order BY U_NAME"); }
            }

            public static B1XmlRecordset Warehouses
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT WhsCode AS Code, WhsName AS Name FROM OWHS"); }
            }

            public static B1XmlRecordset Freight
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return DoQuery("SELECT ExpnsCode AS Code, ExpnsName AS Name FROM OEXD"); }
            }
        }
        #endregion
        #region Special recordset functions
        /// <summary>
        ///     return the next UserTable Autocode (8 figures with leading zeroes)
        ///     ie return 00000015 if the highest code is 00000014
        /// </summary>
        /// <param name="userTable"></param>
        /// <returns></returns>
        public static int GetNextAutoCode(string userTable)
        {
            // The name must start with "[@" and its first ']' must be its last character.
            // "[@MYTABLE]" passes; "@MYTABLE" and "[@A]B]" both throw. The name is then
            // concatenated directly into the SQL text.
            if (!userTable.StartsWith("[@") || userTable.IndexOf(']') != userTable.Length - 1)
                throw new Exception("When calling getNextAutoCode the table must be written [@TABLENAME]: " + userTable);

            // Following the XML doc comment's example, a highest code of "00000014" yields 15. An
            // empty result value becomes 0 through GetIntegerValueFromSQL.
            return GetIntegerValueFromSQL("SELECT MAX(code)+1 as nextcode FROM " + userTable);
        }

        /// <summary>
        ///     The table must be written like this: [@TABLENAME]
        ///     return a next number with leading zeroes ie 00000029
        /// </summary>
        /// <param name="userTable"></param>
        /// <returns></returns>
        public static string GetNextAutoCodeWithLeadingZeroes(string userTable)
        {
            var code = GetNextAutoCode(userTable);
            // Combines the name check and MAX+1 query with padding, so the result is, for example,
            // "00000015" rather than 15.
            return AddZeroesToNextCode(code);
        }

        /// <summary>
        /// Add 0's to next code
        /// </summary>
        /// <param name="nextCode">The next code.</param>
        /// <returns></returns>
        public static string AddZeroesToNextCode(int nextCode)
        {
            string returnString = nextCode.ToString();
            // Pads on the left to at least eight characters: 15 becomes "00000015", and 123456789
            // stays "123456789". The number is formatted with the current culture.
            while (returnString.Length < 8)
                returnString = "0" + returnString;

            return returnString;
        }
        #endregion
        #endregion

        #region ObjectGenerator
        /// <summary>
        /// This maps user-table rows onto T through attribute metadata. T must implement
        /// IB1Object, or the call throws at run time.
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            #region GetRecords
            /// <summary>
            /// Doubles each single quote in code before embedding it, so A'B becomes N'A''B'. The
            /// condition starts with " WHERE" because GetUserTableRecords appends it straight after
            /// the FROM clause. Returns default(T), which is null for a reference type, when no row
            /// matches.
            /// </summary>
            public static T GetUserTableRecord(string code)
            {
                //Build query
                return GetUserTableRecords(string.Format(" WHERE [Code] = N'{0}' ", code.Replace("'", "''"))).FirstOrDefault();
            }

            public static List<T> GetRecords()
            {
                // Passing null skips the filter, so every row of the table is read.
                return GetUserTableRecords(null);
            }

            public static List<T> GetRecords(string whereCondition)
            {
                // The condition is appended unchanged after "FROM [table] ", so it must contain
                // the WHERE keyword and any quoting itself, as GetUserTableRecord does.
                return GetUserTableRecords(whereCondition);
            }
            #endregion

            #region GetUserTableRecords (Private)
            /// <summary>
            /// Runs one query for the header table and then one per sub-table, and joins lines to
            /// headers in memory by key. Headers are stored in a dictionary keyed by each header's
            /// key value, so two headers with the same key make results.Add throw
            /// ArgumentException. The returned list is results.Values.
            /// </summary>
            private static List<T> GetUserTableRecords(string whereCondition)
            {
                var results = new Dictionary<string, T>();

                //Exctract header definition from class attributes
                var t = new T();

                //This class can only operate on values implementing IB1Object
                if (!typeof (IB1Object).IsAssignableFrom(t.GetType()))
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                // The class attribute supplies the table name used in each column prefix and in
                // the FROM clause. The header map gives each mapped property its column Uid and
                // its B1ValueType.
                var classIdentifier = ObjectGeneratorHelper.GetInformationFromClassAttribute(t.GetType(), B1ClassIdentifierType.UserTable);
                var headerPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(t.GetType(), B1PropertyIdentifierType.Header, false);

                // Each sub-table entry names the line table, the collection property to fill, and
                // the header and line columns whose values must be equal for a line to belong to a
                // header.
                var subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(t.GetType());

                //Step 1: Collect data for head
                if (headerPropertyMap.Count > 0)
                {
                    //Build query
                    var headerQuery = new StringBuilder();
                    headerQuery.AppendFormat("SELECT ");
                    foreach (var propertyMap in headerPropertyMap)
                    {
                        headerQuery.AppendFormat("[{0}].",
                                                 classIdentifier.Uid);
                        headerQuery.AppendFormat("[{0}], ",
                                                 propertyMap.PropertyIdentifier.Uid);
                    }
                    // Removes only the comma of the trailing ", ": "SELECT [T].[A], [T].[B], "
                    // becomes "SELECT [T].[A], [T].[B] ". The space is kept before " FROM".
                    headerQuery.Remove(headerQuery.Length - 2, 1);
                    headerQuery.AppendFormat(" FROM [{0}] ",
                                             classIdentifier.Uid);

                    if (!string.IsNullOrEmpty(whereCondition))
                    {
                        headerQuery.AppendFormat(whereCondition);
                    }

                    //Execute query and spool data
                    var rsHeader = new B1XmlRecordset(headerQuery);
                    while (!rsHeader.EoF)
                    {
                        //Instantiate new object
                        var objectToApplyDataTo = new T();
                        // The key comes from the column named by the first sub-table's
                        // HeaderPropertyUidToMatch; any other sub-tables are not used here. If no
                        // mapped property has that name, or there are no sub-tables, the key is a
                        // fresh GUID. If the property is mapped as Double, Decimal, DateTime, Time
                        // or Boolean, GetValues throws.
                        var lineKey = GetValues(rsHeader, objectToApplyDataTo, headerPropertyMap, subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null);

                        //Also instantiate line table properties
                        InstantiateSubLinesProperties(objectToApplyDataTo, subTablePropertyMap);

                        // GetValues and InstantiateSubLinesProperties have already read the row
                        // under rsHeader's cursor, so the cursor advances only after both.
                        rsHeader.MoveNext();

                        //Add data to results queue
                        results.Add(lineKey, objectToApplyDataTo);
                    }

                    GC.Collect();
                }

                //Step 2: Collect data for lines
                if (subTablePropertyMap.Count > 0)
                {
                    // Lines are read only after every header exists, because the line query
                    // filters on the complete set of header keys.
                    CollectSubTableData(subTablePropertyMap, results);
                }

                return results.Values.ToList();
            }

            /// <summary>
            /// For each sub-table, one query reads every line whose match column is in the set of
            /// header keys. A line object is built for each row and added to the collection
            /// property of every header whose key equals the line's key, compared without regard to
            /// case.
            /// </summary>
            private static void CollectSubTableData(IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results)
            {
                foreach (var subTable in subTablePropertyMap)
                {
                    //Determine sub type of property
                    var collectionType = subTable.PropertyInfo.PropertyType.GetGenericArguments()[0];

                    //Collect line mapped queries
                    var linePropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(collectionType, B1PropertyIdentifierType.Header, false);

                    // A line type with no mapped properties is skipped. Its collection stays empty
                    // but not null, because InstantiateSubLinesProperties created it.
                    if (linePropertyMap.Count > 0)
                    {
                        //Build query
                        var lineQuery = new StringBuilder();
                        lineQuery.AppendFormat("SELECT ");
                        foreach (var propertyMap in linePropertyMap)
                        {
                            lineQuery.AppendFormat("[{0}].",
                                                   subTable.Uid);
                            lineQuery.AppendFormat("[{0}], ",
                                                   propertyMap.PropertyIdentifier.Uid);
                        }
                        lineQuery.Remove(lineQuery.Length - 2, 1);
                        lineQuery.AppendFormat(" FROM [{0}] ",
                                               subTable.Uid);
                        // Quotes each key as N'...' with single quotes doubled, so keys A and B'C
                        // give N'A',N'B''C'. Headers keyed by a GUID also go into the IN list.
                        var finalKeysSplittedByComma = string.Join(",", results.Keys.Select(x => string.Format("N'{0}'", x.Replace("'", "''"))).ToArray());
                        lineQuery.AppendFormat(" WHERE [{0}].[{1}] IN ({2})",
                                               subTable.Uid, subTable.LinesPropertyUidToMatch, finalKeysSplittedByComma);

                        //Execute query and spool data
                        var rsLine = new B1XmlRecordset(lineQuery);
                        while (!rsLine.EoF)
                        {
                            // Activator.CreateInstance needs a public parameterless constructor on
                            // the collection's element type.
                            var lineObject = Activator.CreateInstance(collectionType);
                            // Returns the value of LinesPropertyUidToMatch for this line when that
                            // column is mapped as String, Enum or Integer. Otherwise it returns a
                            // new GUID, which matches no header.
                            var lineKey = GetValues(rsLine, lineObject,
                                            linePropertyMap, subTable.LinesPropertyUidToMatch);

                            // Scans every header for each line and compares upper-cased keys, so
                            // line key "abc" attaches to header "ABC". The loop below adds the
                            // line to each match, however many there are.
                            var requiredObjectDescriptor =
                                results.Where(result => result.Key.ToUpperInvariant() == lineKey.ToUpperInvariant()).ToList();
                            
                            foreach (var objectDescriptor in requiredObjectDescriptor)
                            {
                                var requiredLists = subTable.PropertyInfo.GetValue(objectDescriptor.Value, null);
                                // Add is looked up by name, through reflection, on the property's
                                // declared type. The collection instance must not be null;
                                // InstantiateSubLinesProperties ensures that for every header
                                // built in step 1.
                                subTable.PropertyInfo.PropertyType.GetMethod("Add").Invoke(requiredLists, new object[] { lineObject });
                            }

                            //Move next row
                            rsLine.MoveNext();
                        }

                        GC.Collect();
                    }
                }
            }

            /// <summary>
            /// Gives each header object a new, empty instance of each sub-table collection property
            /// type, so CollectSubTableData can add lines to it. A header with no matching line
            /// ends up with an empty collection.
            /// </summary>
            private static void InstantiateSubLinesProperties(T objectToApplyDataTo, ICollection<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap)
            {
                if (subTablePropertyMap.Count == 0)
                {
                    return;
                }

                foreach (var subProperty in subTablePropertyMap)
                {
                    subProperty.PropertyInfo.SetValue(objectToApplyDataTo, Activator.CreateInstance(subProperty.PropertyInfo.PropertyType), null);
                }
            }

            private static string GetValues(B1XmlRecordset rs, object @object,
                                            IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string headerPropertyUid)
            {
                // The GUID default keeps keys unique when there is no match column, so results.Add
                // does not collide.
                var lineKey = Guid.NewGuid().ToString();

                foreach (var map in propertyMap)
                {
                    var valueType = map.ValueType;
                    switch (valueType)
                    {
                        case B1ValueType.String:
                        case B1ValueType.Enum:
                            {
                                // String and Enum properties both receive the raw text read from
                                // the row.
                                var value = rs.GetValueAsString(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    lineKey = value;
                                }

                                break;
                            }


                        case B1ValueType.Integer:
                        case B1ValueType.IntegerNullable:
                            {
                                // Goes through the row's GetValueAsInteger, so an empty column
                                // gives 0 rather than throwing; an IntegerNullable property
                                // therefore gets 0, not null. _counter is private, but this nested
                                // class can read it.
                                var value = rs.Rows[rs._counter].GetValueAsInteger(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    // An integer key becomes its decimal string, so 7 becomes "7".
                                    // That form matches both the dictionary's string keys and the
                                    // N'...' entries of the line query's IN list.
                                    lineKey = value.ToString();
                                }
                                break;
                            }


                        case B1ValueType.Double:
                            {
                                // Uses the row getter, so an empty column gives 0.0; other text is
                                // parsed with the invariant culture.
                                var value = rs.Rows[rs._counter].GetValueAsDouble(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }


                        case B1ValueType.Decimal:
                            {
                                var value = rs.Rows[rs._counter].GetValueAsDecimal(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }


                        case B1ValueType.DateTime:
                            {
                                // Uses the Ex getter, so an empty column gives DateTime.MinValue
                                // rather than the 1899 value.
                                var value = rs.GetValueAsDateTimeEx(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }


                        case B1ValueType.Time:
                            {
                                // Zero-pads the text to four characters before building the
                                // B1Time, as GetValueAsB1Time does.
                                var value = rs.GetValueAsB1Time(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }


                        case B1ValueType.Boolean:
                            {
                                // Only an exact "Y" sets the property to true.
                                var value = rs.GetValueAsBoolean(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }


                        default:
                            // A B1ValueType with no case here stops the whole mapping for this
                            // query.
                            throw new ArgumentOutOfRangeException();

                    }
                }
                return lineKey;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Holds one column of the cursor row and is created anew by each indexer call. Value is
        /// the string read from the row; setting it changes only this object. The constructor is
        /// internal, so outside code receives these objects but cannot create them.
        /// </summary>
        public class B1XmlRecordsetField
        {
            internal B1XmlRecordsetField(string name, object value)
            {
                
                this.Name = name;
                this.Value = value;
            }

            public string Name { get; private set; }
            public object Value { get; set; }
        }

        /// <summary>
        /// Holds one result row as upper-cased alias mapped to string value. The dictionary passed
        /// to the constructor is stored as it is, not copied, and the row itself offers no way to
        /// change it.
        /// </summary>
        public class B1XmlRecordsetRow 
        {
            private readonly Dictionary<string, string> _values;

            internal B1XmlRecordsetRow(Dictionary<string, string> values)
            {
                
                _values = values;
            }

            public string GetValueAsString(string fieldName)
            {
                try
                {
                    // Upper-cases the name here as well, so any spelling of a column name finds
                    // it. A missing name raises KeyNotFoundException, which is rethrown with the
                    // field name in its message; the original exception is not attached.
                    return (_values[fieldName.ToUpperInvariant()]);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error getting fieldname " + fieldName + " (" + ex.Message + ")");
                }
            }

            public bool GetValueAsBoolean(string fieldName)
            {
                // Same rule as the recordset getter: only "Y" is true.
                return (GetValueAsString(fieldName) == "Y");
            }

            public DateTime GetValueAsDateTime(string fieldName)
            {
                string returnString = GetValueAsString(fieldName);
                // An empty value gives 30 December 1899; non-empty text must be exactly yyyyMMdd
                // or ParseExact throws.
                if (string.IsNullOrEmpty(returnString))
                {
                    return new DateTime(1899, 12, 30);
                }
                return (DateTime.ParseExact(returnString, "yyyyMMdd", CultureInfo.InvariantCulture));
            }

            public DateTime GetValueAsDateTimeEx(string fieldName)
            {
                string returnString = GetValueAsString(fieldName);
                if (string.IsNullOrEmpty(returnString))
                {
                    // The Ex variant returns DateTime.MinValue for an empty value; ObjectGenerator
                    // uses it for DateTime properties.
                    return DateTime.MinValue;
                }
                return (DateTime.ParseExact(returnString, "yyyyMMdd", CultureInfo.InvariantCulture));
            }

            public int GetValueAsInteger(string fieldName)
            {
                string value = GetValueAsString(fieldName);

                // Unlike B1XmlRecordset.GetValueAsInteger, an empty value gives 0 here. Non-empty
                // text is parsed with the current culture.
                if (!string.IsNullOrEmpty(value))
                {
                    return (Convert.ToInt32(value));
                }

                return 0;
            }

            public double GetValueAsDouble(string fieldName)
            {
                string value = GetValueAsString(fieldName);

                if (!string.IsNullOrEmpty(value))
                {
                    // An empty value gives 0; "3.75" gives 3.75 under the invariant culture.
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }

                return 0;
            }

            public decimal GetValueAsDecimal(string fieldName)
            {
                // Keeps GetValueAsDouble's empty-means-0 rule, so "" gives 0m and "0.1" gives
                // 0.1m, limited to double precision.
                return Convert.ToDecimal(GetValueAsDouble(fieldName), CultureInfo.InvariantCulture);
            }

            /// <summary>
            ///     Get Value from column fieldname as B1Time
            /// </summary>
            /// <param name="fieldName">The field name.</param>
            /// <returns></returns>
            public B1Time GetValueAsB1Time(string fieldName)
            {
                return new B1Time(this.GetValueAsString(fieldName).PadLeft(4, '0'));
            }

            internal int GetFieldCount()
            {
                // Includes duplicate columns stored under GUID-suffixed keys.
                return _values.Count;
            }

            public List<string> GetFieldUids()
            {
                // Returns a new list on each call, holding the upper-cased keys and any
                // GUID-suffixed duplicates. Its first entry is the column that the single-value
                // and array helpers read.
                return _values.Keys.ToList();
            }
        }
    }
}
