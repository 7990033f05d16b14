/*
 * Wraps one DI API user table as a mutable current record and maps plain objects to and from its
 * rows by reflection. An instance loads a record with GetByKey or fills one through Code, Name and
 * cached field lookups. It then commits with Add, Update or Remove, each reporting success when
 * the DI call returns 0. The static AddRecord, UpdateRecord, RemoveRecord and AddOrUpdateRecord
 * helpers take the table from the object's class attribute, copy every mapped property,
 * sub-objects included, into a fresh instance with SetUserTableValues, and commit it.
 * GenerateObject and ObjectGenerator<T> run the same mapping backwards through GetValues, while
 * new numeric codes come from a SQL query or, on HANA, from scanning all Code and Name values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI.Metadata;
using Convert = System.Convert;
using Diagnostics = System.Diagnostics;
using Field = SAPbobsCOM.Field;
using Fields = SAPbobsCOM.Fields;

namespace SBO.DI
{
    /// <summary>
    /// Holds one DI user table object whose Code, Name and user field values form the record being
    /// built or read. GetByKey, value setting and Add, Update or Remove all act on that same
    /// object, so each call works on whatever record state the previous calls left behind.
    /// </summary>
    public class B1UserTable
    {
        /// <summary>
        /// The inner table's Fields collection, loaded on first use by InnerUserFields and then
        /// reused for every field lookup and for Reset.
        /// </summary>
        private Fields _innerFields;
        /// <summary>
        /// Field objects keyed by the upper-cased field name, so lookups that differ only in letter
        /// case share one entry; filled lazily under lock(this).
        /// </summary>
        private Dictionary<string, Field> _cachedFieldsByFieldName;
        /// <summary>
        /// Field objects keyed by position, kept apart from the name cache, so a field fetched both
        /// by name and by index is held in both dictionaries.
        /// </summary>
        private Dictionary<int, Field> _cachedFieldsByIndex;

        /// <summary>
        /// Strips any table prefix with MetaDataHelper, fetches the user table from the connected
        /// company, and empties Code and Name so the instance starts with no record key. Any
        /// failure, including one in the prefix step, is rethrown as a plain Exception naming the
        /// table, with the caught exception attached as inner exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserTable(string tableName)
        {
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);
                // The field collection belongs to the table object fetched next, so it stays unset
                // here and is resolved lazily by InnerUserFields.
                _innerFields = null;
                InnerUserTable = Connection.SboCompany.UserTables.Item(tableName);
                InnerUserTable.Code = string.Empty;
                InnerUserTable.Name = string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception("Could not find table: " + tableName, ex);
            }
        }

        /// <summary>
        /// Finalizer - Es ist wichtig das Objekt zu zerstören, sonst kann es zum Systemabsturz kommen, dass die Memoryleaks nicht freigegeben werden konnten. SAP-Hinweis 783488
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~B1UserTable()
        {
            // Drops this instance's references to the inner table and its field collection, then
            // requests a full garbage collection.
            _innerFields = null;
            InnerUserTable = null;
            GC.Collect();
        }

        /// <summary>
        /// Returns the field for a name and asks the DI collection only on the first request for
        /// that name in any letter case. Example: after "U_Qty" is requested, a later "U_QTY" maps
        /// to the same key "U_QTY" and reuses the Field fetched with "U_Qty". For an unknown name
        /// the DI lookup's exception escapes and nothing is cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Field GetCachedFieldByFieldName(string fieldName)
        {
            lock (this)
            {
                if (_cachedFieldsByFieldName == null)
                {
                    _cachedFieldsByFieldName = new Dictionary<string, Field>();
                }

                string uFieldName = fieldName.ToUpperInvariant();


                // The key is tested in upper case, but the DI lookup below uses the caller's
                // spelling; the Field it returns is then served to every later spelling of the
                // name.
                if (!_cachedFieldsByFieldName.ContainsKey(uFieldName))
                {
                    var innerField = InnerUserFields.Item(fieldName);
                    _cachedFieldsByFieldName.Add(uFieldName, innerField);
                }
                return _cachedFieldsByFieldName[uFieldName];

            }
        }

        /// <summary>
        /// Same lazy caching by position. The index goes to the DI collection unchanged, so the
        /// accepted range is whatever that collection allows, and a failing index leaves the cache
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Field GetCachedFieldByIndex(int index)
        {
            lock (this)
            {
                if (_cachedFieldsByIndex == null)
                {
                    _cachedFieldsByIndex = new Dictionary<int, Field>();
                }

                if (!_cachedFieldsByIndex.ContainsKey(index))
                {
                    var innerField = InnerUserFields.Item(index);
                    _cachedFieldsByIndex.Add(index, innerField);
                }
                return _cachedFieldsByIndex[index];

            }
        }

        /// <summary>
        /// Resolves the Fields collection through the table's UserFields object; the ?? assignment
        /// keeps the first result for the life of the instance.
        /// </summary>
        private Fields InnerUserFields
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _innerFields ?? (_innerFields = ((UserFields)InnerUserTable.UserFields).Fields);
            }
        }

        /// <summary>
        /// Number of user tables in the currently connected company; needs no instance and no table
        /// name.
        /// </summary>
        public static int UserTableCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Connection.SboCompany.UserTables.Count;
            }
        }

        /// <summary>
        /// Erstellt eine vom Kontext Feldunabhängige Instanz einer B1UserTable
        /// </summary>
        /// <param name="tableName">Tabellenname</param>
        /// <returns>B1UserTable</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static B1UserTable GetUserTable(string tableName)
        {
            // Removes the prefix and builds a new instance, which leaves Code and Name empty until
            // GetByKey or the setters fill them.
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);
                return new B1UserTable(tableName);
            }
            catch (COMException ce)
            {
                // A DI COM error is reported with the hint that user tables are referenced without
                // the leading @; only the message of the COMException is carried into the new
                // exception, not the exception itself.
                throw new Exception(string.Format("Error getting usertable: {0} (Usertables must be referenced without the @): {1}", tableName, ce.Message));
            }
        }

        /// <summary>
        /// The DI user table object behind this instance, set only by the constructor and cleared
        /// by the finalizer. The GUID add paths also use it as the lock object.
        /// </summary>
        public UserTable InnerUserTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        /// Speichert die aktuelle UserTable in XML-Format.
        /// </summary>
        /// <param name="fileName">Dateiname</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveXml(ref string fileName)
        {
            // The file name is passed by reference straight to the DI call, so whatever that call
            // leaves in it is what the caller sees.
            InnerUserTable.SaveXML(ref fileName);
        }

        /// <summary>
        /// Löscht den aktuellen Datensatz - Datensatz muss vorher aufgerufen werden
        /// </summary>
        /// <returns>true = geklappt</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove()
        {
            // A DI return code of 0 means success; any other code gives false, and the cause must
            // then be read from the last DI error, as the static helpers do through GetLastError.
            return (InnerUserTable.Remove()) == 0;
        }

        /// <summary>
        /// Code des Datensatzes
        /// </summary>
        public string Code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerUserTable.Code; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    // A COM error from the DI setter is rethrown with the table name and the
                    // rejected value, keeping the caught exception as inner exception.
                    InnerUserTable.Code = value;
                }
                catch (COMException e)
                {
                    throw new COMException(string.Format("Error setting code in usertable: '{0}' with value: '{1}' Remember that a name can max. be 30 chars", InnerUserTable.TableName, value), e);
                }
            }
        }

        public string TableName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerUserTable.TableName; }
        }

        /// <summary>
        /// Loads the record whose Code equals the key into the inner table and reports whether it
        /// was found. Update and Remove then act on that loaded record, and field reads return its
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetByKey(string code)
        {

            return InnerUserTable.GetByKey(code);
        }

        /// <summary>
        /// Name des Datensatzes
        /// </summary>
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerUserTable.Name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    // Same rewrapping as the Code setter: a COM error is rethrown with table name
                    // and value, the caught exception kept as inner exception.
                    InnerUserTable.Name = value;
                }
                catch (COMException e)
                {
                    throw new COMException("Error setting name in usertable: '" + InnerUserTable.TableName + "' with value: '" + value + "' Remember that a name can max. be 30 chars", e);
                }
            }
        }

        public string TableDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerUserTable.TableDescription; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetAsXml()
        {
            return InnerUserTable.GetAsXML();
        }

        /// <summary>
        /// Updated den aktuellen Datensatz - Es muss ein Datensatz vorhanden sein
        /// </summary>
        /// <returns>true wenn geklappt</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Update()
        {
            // Writes the values currently set on the loaded record back to the table; any nonzero
            // DI return code gives false.
            return ((InnerUserTable.Update()) == 0);
        }

        /// <summary>
        /// Fügt den aktuellen Datensatz der Tabelle hinzu
        /// </summary>
        /// <returns>true wenn geklappt</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Add()
        {
            // Inserts a new row built from the current Code, Name and field values; any nonzero DI
            // return code gives false.
            return (InnerUserTable.Add() == 0);
        }

        /// <summary>
        /// Generates the next eight-digit code, sets it as Code and optionally as Name, then adds
        /// the row. The same flag decides whether numeric Names are counted when the number is
        /// chosen, so an auto Name does not repeat an existing numeric Name. Example: highest
        /// numeric Code 41 and highest numeric Name 57 with the flag set give "00000058" for both.
        /// newCode is filled before Add, so it holds the code even when the add fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddWithAutoCode(bool alsoIncludeAutoName, out string newCode)
        {
            newCode = GetNextAutoCodeWithLeadingZeroes(alsoIncludeAutoName);
            InnerUserTable.Code = newCode;
            if (alsoIncludeAutoName)
            {
                InnerUserTable.Name = InnerUserTable.Code;
            }
            return InnerUserTable.Add() == 0;
        }

        /// <summary>
        /// Same steps as the overload with an out parameter; the generated code can still be read
        /// from Code afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddWithAutoCode(bool alsoIncludeAutoName)
        {
                string newCode = GetNextAutoCodeWithLeadingZeroes(alsoIncludeAutoName);
                InnerUserTable.Code = newCode;
                if (alsoIncludeAutoName)
                {
                    InnerUserTable.Name = InnerUserTable.Code;
                }
                return InnerUserTable.Add() == 0;
        }

        /// <summary>
        /// Delegates to the locked helper; newCode carries the generated code even when the add
        /// returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddWithGuidAsCode(bool alsoIncludeAutoName, out string newCode)
        {
            return AddWithGuidAsCodeRetrySystem(alsoIncludeAutoName, out newCode);
        }

        /// <summary>
        /// Under a lock on the inner table object, makes one Add attempt with a fresh value from
        /// GetNextGuid as Code and, if asked, as Name. Monitor locks are re-entrant, so a caller
        /// that already holds this lock, such as AddRecordWithGuidAsCode, does not block here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AddWithGuidAsCodeRetrySystem(bool alsoIncludeAutoName, out string newCode)
        {
            lock (InnerUserTable)
            {
                newCode = GetNextGuid();
                InnerUserTable.Code = newCode;
                if (alsoIncludeAutoName)
                {
                    InnerUserTable.Name = newCode;
                }
                int addResult = InnerUserTable.Add();
                return addResult == 0;

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddWithGuidAsCode(bool alsoIncludeAutoName)
        {
            string autoCode;
            return AddWithGuidAsCode(alsoIncludeAutoName, out autoCode);
        }

        /// <summary>
        /// Builds a 30-character code from a random GUID. The GUID's 16 bytes encode to 24 Base64
        /// characters, which may include '+', '/' and trailing '=' padding, so the loop inserts six
        /// random letters to reach 30. The substring step cuts any longer value down to 30.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNextGuid()
        {
            string value = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            while (value.Length < 30)
            {
                // Each pass seeds a new generator from another generator seeded with the current
                // Stopwatch timestamp, and uses it for both the letter and the insert position.
                var sharedRandom = new Random(new Random((int)Stopwatch.GetTimestamp()).Next());
                // 26 * NextDouble() lies in [0, 26), so after adding 65 and flooring the code is
                // 65 to 90, the upper-case letters A to Z; for example 0.5 gives 78, the letter N.
                char c = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * sharedRandom.NextDouble() + 65)));
                // Next(0, Length) picks an index below the current length, so each letter goes
                // before an existing character and is never appended after the last one.
                value = value.Insert(sharedRandom.Next(0, value.Length), c.ToString());
            }
            if (value.Length > 30)
            {
                value = value.Substring(0, 30);
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveToFile(string fileName)
        {
            InnerUserTable.SaveToFile(fileName);
        }

        /// <summary>
        /// Wraps the cached DI field in a new B1UserTableField on every call. Any failure, such as
        /// an unknown field name, surfaces as a COMException naming the field, with the caught
        /// exception as inner exception.
        /// </summary>
        public B1UserTableField this[string fieldName]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return new B1UserTableField(GetCachedFieldByFieldName(fieldName));
                }
                catch (Exception ex)
                {
                    throw new COMException(string.Format("Error getting field '{0}' for B1UserTable: {1}", fieldName, ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// Index counterpart of the name indexer, backed by the separate index cache and rewrapping
        /// failures the same way.
        /// </summary>
        public B1UserTableField this[int index]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return new B1UserTableField(GetCachedFieldByIndex(index));
                }
                catch (Exception ex)
                {
                    throw new COMException(string.Format("Error getting index {0} for B1UserTable: {1}", index, ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// Count reported by the lazily loaded Fields collection; Reset walks the same count to
        /// clear each field.
        /// </summary>
        public int UserFieldCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerUserFields.Count; }
        }

        /// <summary>
        /// Returns one more than the highest numeric Code. On HANA the Codes are scanned in .NET;
        /// otherwise SQL Server computes the maximum. The lock serializes calls on this instance
        /// only and is released before any Add that uses the number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNextAutoCode()
        {
            lock (this)
            {
                if (Addon.IsHanaConnection)
                {
                    return GetNextAutoCodeHana();
                }


                // The table is addressed as [@name] and only Codes that ISNUMERIC accepts are
                // cast. Example: Codes "00000007" and "ABC" leave 7, and the query returns 8. With
                // no numeric Code the maximum is NULL, so NULL + 1 is NULL too.
                string sqlStatement = string.Format("SELECT MAX(CAST(code AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Code)=1", InnerUserTable.TableName);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sqlStatement, QueryParsingOptions.None);

            }
        }

        /// <summary>
        /// With the flag set, returns one more than the larger of the highest numeric Code and the
        /// highest numeric Name, so the number is also free as a Name; without it, the Code-only
        /// GetNextAutoCode is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNextAutoCode(bool takeNameValueIntoAccount)
        {
            if (takeNameValueIntoAccount)
            {
                lock (this)
                {
                    if (Addon.IsHanaConnection)
                    {
                        return GetNextAutoCodeWithNameTakenIntoAccountHana();
                    }
                    var sqlStatement = new StringBuilder();
                    sqlStatement.AppendFormat(" DECLARE @NewCode INT");
                    // Both maxima use the same ISNUMERIC filter, one over Code and one over Name,
                    // and are held in separate variables until the comparison below.
                    sqlStatement.AppendFormat(" SET @NewCode = (SELECT MAX(CAST(Code AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Code)=1)", InnerUserTable.TableName);
                    sqlStatement.AppendFormat(" DECLARE @NewName INT");
                    sqlStatement.AppendFormat(" SET @NewName = (SELECT MAX(CAST(Name AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Name)=1)", InnerUserTable.TableName);
                    // Example: Code maximum 41 and Name maximum 57 give @NewCode 42 and @NewName
                    // 58; 42 is not greater than 58, so @NewName is selected.
                    sqlStatement.AppendFormat(" IF(@NewCode > @NewName OR @NewName IS NULL)");
                    // The numeric Code and numeric Name maxima are computed separately, and the
                    // larger one is returned, so a generated value collides with neither column.
                    // If @NewName is NULL (no numeric Names), @NewCode is selected, so only a
                    // table with neither numeric Codes nor numeric Names can yield NULL here.
                    sqlStatement.AppendFormat(" BEGIN");
                    // Whichever branch runs yields the single value that GetValueAsInteger reads.
                    sqlStatement.AppendFormat(" 	SELECT @NewCode");
                    sqlStatement.AppendFormat(" END");
                    sqlStatement.AppendFormat(" ELSE");
                    sqlStatement.AppendFormat(" BEGIN");
                    sqlStatement.AppendFormat("  SELECT @NewName");
                    sqlStatement.AppendFormat(" END");
                    return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sqlStatement.ToString(), QueryParsingOptions.None);
                }
            }
            else
            {
                return GetNextAutoCode();
            }
        }

        /// <summary>
        /// HANA path: loads every Code as a string and adds one to the highest integer among them.
        /// An empty table, or one with no integer Codes, yields 1 because the scan starts at 0,
        /// whereas the SQL Server query yields NULL there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetNextAutoCodeHana()
        {
            return GetHighestNumberFromStringArray(B1Recordset.GetArrayAsStrings(string.Format("SELECT \"Code\" FROM \"@{0}\"", InnerUserTable.TableName), QueryParsingOptions.NoParsing)) + 1;
        }

        /// <summary>
        /// Scans Codes and Names separately and adds one to the larger maximum. Example: Codes "3"
        /// and "X1" with Names "9" and "Z" give max(3, 9) + 1 = 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetNextAutoCodeWithNameTakenIntoAccountHana()
        {
            int maxCode = GetHighestNumberFromStringArray(B1Recordset.GetArrayAsStrings(string.Format("SELECT \"Code\" FROM \"@{0}\"", InnerUserTable.TableName), QueryParsingOptions.NoParsing));
            int maxName = GetHighestNumberFromStringArray(B1Recordset.GetArrayAsStrings(string.Format("SELECT \"Name\" FROM \"@{0}\"", InnerUserTable.TableName), QueryParsingOptions.NoParsing));
            return Math.Max(maxCode, maxName) + 1;
        }

        /// <summary>
        /// Keeps the largest value that int.TryParse accepts, starting from 0, so zero, negative,
        /// non-integer and out-of-range strings never raise the result. Example: {"00000012", "7",
        /// "AB", "-40"} returns 12, since the parser accepts leading zeroes; an empty array returns
        /// 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetHighestNumberFromStringArray(string[] stringNumbers)
        {
            int currentHighestReal = 0;
            foreach (var stringNumber in stringNumbers)
            {
                int value;
                if (int.TryParse(stringNumber, out value) && value > currentHighestReal)
                {
                    currentHighestReal = value;
                }
            }
            return currentHighestReal;
        }

        /// <summary>
        /// Next Code-only number in fixed-width form, for example 8 becomes "00000008".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetNextAutoCodeWithLeadingZeroes()
        {
            int next = GetNextAutoCode();
            return AddZeroesToNextCode(next);
        }

        /// <summary>
        /// Same formatting, with the flag deciding whether numeric Names are counted;
        /// AddWithAutoCode reaches the number generator through this overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetNextAutoCodeWithLeadingZeroes(bool takeNameIntoAccount)
        {
            int next = GetNextAutoCode(takeNameIntoAccount);
            return AddZeroesToNextCode(next);
        }

        /// <summary>
        /// Left-pads the decimal text of the number with zeroes to eight characters; longer numbers
        /// stay as they are, so 123456789 keeps nine characters. The fixed width keeps codes up to
        /// 99999999 in numeric order when they are sorted as text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AddZeroesToNextCode(int nextAutoCode)
        {
            return nextAutoCode.ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// Empties Code, Name and every user field value so the instance can be filled for a new
        /// record. The fields are reached through the collection directly, not through the caches,
        /// and each one is set to an empty string whatever its type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {

            InnerUserTable.Code = string.Empty;
            InnerUserTable.Name = string.Empty;

            for (int i = 0; i < InnerUserFields.Count; i++)
            {
                InnerUserFields.Item(i).Value = string.Empty;
            }

        }

        /// <summary>
        /// Adds the current usertable as a recordset in the db.
        /// </summary>
        /// <param name="object">B1-Object</param>
        /// <returns>Der VergebeneCode</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddRecord(IB1Object @object)
        {
            // Adds with exactly the Code and Name the object supplies; if either is empty, the
            // overload below throws before any DI call.
            return AddRecord(@object, false, false);
        }

        /// <summary>
        /// Adds the current usertable as a recordset in the db. Automatically sets the code value to be unique (max number +1)
        /// </summary>
        /// <param name="object">B1-Object</param>
        /// <param name="autoCode">Determines if the code should be auto generated</param>
        /// <param name="autoName">Determines if the name should be auto generated</param>
        /// <returns>Der Vergebene Code</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddRecord(IB1Object @object, bool autoCode, bool autoName)
        {
            // Forwards with onlyWhereEmpty false, so with autoCode set any Code the object
            // supplies is replaced by a generated one.
            return AddRecord(@object, autoCode, autoName, false);
        }

        /// <summary>
        /// As above; with onlyWhereEmpty the Code and Name the object sets are kept, and only an empty
        /// one is generated (an empty Name takes the Code).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddRecord(IB1Object @object, bool autoCode, bool autoName, bool onlyWhereEmpty)
        {
            Type objectType = @object.GetType();
            string tableName = GetTableName(objectType);


            // A new instance means a fresh inner record with empty Code and Name, so values from
            // earlier calls never carry over.
            var userTable = new B1UserTable(tableName);
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType, B1PropertyIdentifierType.FieldFlag, true);
            var subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(objectType);
            // Copies Code, Name and the mapped fields from the object. Sub-objects then write into
            // the same record, so a field mapped by both ends up with the sub-object's value.
            SetUserTableValues(@object, userTable, propertyMap);

            //Check if object has subobject (e.g. FormTypeRights which require another "submap" to don't overcomplicate the current logic)
            foreach (var subObject in subObjectMap)
            {
                // Each sub-object property must hold a non-null value, because its runtime type is
                // read to build its map.
                object subObj = subObject.PropertyInfo.GetValue(@object, null);
                var subObjPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObj.GetType(), B1PropertyIdentifierType.FieldFlag, true);
                SetUserTableValues(subObj, userTable, subObjPropertyMap);

            }


            // Example: autoCode and autoName set, object Code "A1" and empty Name. autoCode turns
            // false, autoName stays true, and Name becomes "A1", so the row is added as Code A1,
            // Name A1.
            if (onlyWhereEmpty)
            {
                autoCode = autoCode && string.IsNullOrEmpty(userTable.Code);
                autoName = autoName && string.IsNullOrEmpty(userTable.Name);
                if (autoName && !autoCode)
                {
                    userTable.Name = userTable.Code;
                }
            }

            // A row is added only when Code and Name are each already set or due to be generated.
            // Example: autoCode true, autoName false and no Name fails with the "not defined"
            // message before any DI call.
            if ((!string.IsNullOrEmpty(userTable.Code) || autoCode) && (!string.IsNullOrEmpty(userTable.Name) || autoName))
            {
                if (autoCode)
                {
                    // With autoCode, the object's Code is overwritten by the next eight-digit
                    // number. autoName makes that number the Name as well and lets numeric Names
                    // count when it is chosen.
                    if (!userTable.AddWithAutoCode(autoName))
                    {
                        throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
                else if (!userTable.Add())
                {
                    throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            else
            {
                throw new Exception("Could not add record: Code or name was not defined");
            }
            // After a successful add, Code holds the value actually stored, generated or supplied,
            // and that is what callers receive.
            string autoCodeCode = userTable.Code;
            GC.Collect();
            return autoCodeCode;

        }

        /// <summary>
        /// Adds the object under a 30-character GUID-based Code that replaces any Code the object
        /// sets. A Name is required unless autoName is set, in which case the Name becomes that
        /// same code. The lock covers copying the values and the add; the nested lock in
        /// AddWithGuidAsCodeRetrySystem re-enters it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddRecordWithGuidAsCode(IB1Object @object, bool autoName)
        {
            Type objectType = @object.GetType();
            string tableName = GetTableName(objectType);

            var userTable = new B1UserTable(tableName);

            lock (userTable.InnerUserTable)
            {
                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType, B1PropertyIdentifierType.FieldFlag, true);
                var subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(objectType);

                SetUserTableValues(@object, userTable, propertyMap);

                //Check if object has subobject (e.g. FormTypeRights which require another "submap" to don't overcomplicate the current logic)
                foreach (var subObject in subObjectMap)
                {
                    object subObj = subObject.PropertyInfo.GetValue(@object, null);
                    var subObjPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObj.GetType(), B1PropertyIdentifierType.FieldFlag, true);
                    SetUserTableValues(subObj, userTable, subObjPropertyMap);

                }

                if (!string.IsNullOrEmpty(userTable.Name) || autoName)
                {
                    if (!userTable.AddWithGuidAsCode(autoName))
                    {
                        throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
                else
                {
                    throw new Exception("Could not add record: Code or name was not defined");
                }
                string autoCodeCode = userTable.Code;
                GC.Collect();
                return autoCodeCode;
            }
        }

        /// <summary>
        /// Aktualisiert den Record in der Tabelle. Der Code-Wert muss gesetzt sein!
        /// </summary>
        /// <param name="object">Das B1-Object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateRecord(IB1Object @object)
        {
            Type objectType = @object.GetType();
            string tableName = GetTableName(objectType);


            var userTable = new B1UserTable(tableName);
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType, B1PropertyIdentifierType.FieldFlag, true);
            // The key comes from the property mapped to CODE. An empty or missing key turns the
            // whole method into a no-op apart from the collection, without raising an exception.
            string code = GetCode(@object, propertyMap);
            if (!string.IsNullOrEmpty(code))
            {
                // The stored row is loaded first, so fields the object does not map keep their
                // stored contents when Update writes the record back.
                if (userTable.GetByKey(code))
                {
                    var subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(objectType);
                    SetUserTableValues(@object, userTable, propertyMap);

                    //Check if object has subobject (e.g. FormTypeRights which require another "submap" to don't overcomplicate the current logic)
                    foreach (var subObject in subObjectMap)
                    {
                        object subObj = subObject.PropertyInfo.GetValue(@object, null);
                        var subObjPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObj.GetType(), B1PropertyIdentifierType.FieldFlag, true);
                        SetUserTableValues(subObj, userTable, subObjPropertyMap);

                    }
                    // The Name after copying must be non-empty; the Code was already confirmed by
                    // the lookup above.
                    if (!string.IsNullOrEmpty(userTable.Name))
                    {
                        if (!userTable.Update())
                        {
                            throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                        }
                    }
                    else
                    {
                        throw new Exception("Could not add record: Name was not defined");
                    }
                }
                else
                {
                    throw new Exception("Could not update record as it was not found");
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// /Entfernt den Record aus der Tabelle. Der Code-Wert muss gesetzt sein!
        /// </summary>
        /// <param name="object">Das B1-Object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveRecord(IB1Object @object)
        {
            Type objectType = @object.GetType();
            string tableName = GetTableName(objectType);


            var userTable = new B1UserTable(tableName);
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType, B1PropertyIdentifierType.FieldFlag, true);
            string code = GetCode(@object, propertyMap);
            // Unlike UpdateRecord, an empty key throws here, while a key with no stored row is
            // passed over silently.
            if (!string.IsNullOrEmpty(code))
            {
                if (userTable.GetByKey(code))
                {
                    if (!userTable.Remove())
                    {
                        throw new Exception("Could not remove record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }

            }
            else
            {
                throw new Exception("Could not remove record: Code was not defined");
            }
            GC.Collect();

        }

        /// <summary>
        /// /Fügt den Record hinzu, falls es nicht in der Tabelle vorhanden ist. Der Code-Wert muss gesetzt sein!
        /// </summary>
        /// <param name="object">Das B1-Object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddRecordIfItDoesNotExist(IB1Object @object)
        {
            var objectType = @object.GetType();
            string tableName = GetTableName(objectType);

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType, B1PropertyIdentifierType.FieldFlag, true);
            string code = GetCode(@object, propertyMap);
            var userTable = new B1UserTable(tableName);
            // Only the key's existence is tested. When it is missing, AddRecord builds its own
            // table instance and needs both Code and Name from the object; an existing row is left
            // unchanged.
            if (!userTable.GetByKey(code))
            {
                AddRecord(@object);
            }
            GC.Collect();

        }

        /// <summary>
        /// Fügt ein Record hinzu oder aktualisiert ihn. Ist kein Code-Wert vorhanden, wird er automatisch vergeben.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddOrUpdateRecord(IB1Object @object)
        {
            Type objectType = @object.GetType();
            string tableName = GetTableName(objectType);

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType, B1PropertyIdentifierType.FieldFlag, true);
            string code = GetCode(@object, propertyMap);

            var userTable = new B1UserTable(tableName);

            // Three cases. No Code gives a new row with a generated Code, plus a generated Name
            // only when the object has none. A Code not yet stored gives a plain add, and a stored
            // Code gives an update. Example: empty Code and Name "Box" produce a Code such as
            // "00000042" with "Box" kept.
            if (string.IsNullOrEmpty(code))
            {
                string name = GetName(@object, propertyMap);
                AddRecord(@object, true, string.IsNullOrEmpty(name));
            }
            else if (!userTable.GetByKey(code))
            {
                AddRecord(@object);
            }
            else
            {
                // UpdateRecord loads the row again in its own instance; the lookup here only picks
                // the branch.
                UpdateRecord(@object);
            }
            GC.Collect();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTableName(Type type)
        {
            string tableName = ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.Table).Uid;
            if (tableName.StartsWith("@"))
            {
                tableName = tableName.Substring(1);
            }
            return tableName;
        }

        /// <summary>
        /// Returns the value of the first mapped property whose Uid is CODE in any letter case, or
        /// null when none is mapped; the property must hold a string, since its value is cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCode(IB1Object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            string code = null;
            var propMap = propertyMap.FirstOrDefault(x => x.PropertyIdentifier.Uid.ToUpperInvariant() == "CODE");
            if (propMap != null)
            {
                code = GetPropertyValueAsString(propMap.PropertyInfo, @object);
            }
            return code;
        }

        /// <summary>
        /// Same lookup for the property whose Uid is NAME, returning null when none is mapped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetName(IB1Object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            string name = null;
            var propMap = propertyMap.FirstOrDefault(x => x.PropertyIdentifier.Uid.ToUpperInvariant() == "NAME");
            if (propMap != null)
            {
                name = GetPropertyValueAsString(propMap.PropertyInfo, @object);
            }
            return name;
        }

        /// <summary>
        /// Writes each mapped property of an object into the table's current record. CODE and NAME
        /// go to Code and Name; every other Uid is looked up as a user field and set through the
        /// typed setter for its value type. Properties are handled in map order, and the first
        /// failure stops the loop with the earlier values already set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetUserTableValues(object @object, B1UserTable ut, List<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            foreach (var prop in propertyMap)
            {
                string propertyUid = prop.PropertyIdentifier.Uid.ToUpperInvariant();
                switch (propertyUid)
                {
                    case "CODE":
                        {
                            ut.Code = GetPropertyValueAsString(prop.PropertyInfo, @object);
                            // continue skips the user-field lookup, since Code and Name are set
                            // through the table itself rather than as user fields.
                            continue;
                        }
                    case "NAME":
                        {
                            ut.Name = GetPropertyValueAsString(prop.PropertyInfo, @object);
                            continue;
                        }
                }

                // The lookup goes through the name cache, so repeated writes to one Uid on the
                // same instance reuse one DI Field.
                B1UserTableField utField = ut[prop.PropertyIdentifier.Uid];

                switch (prop.ValueType)
                {
                    case B1ValueType.String:
                        {
                            // A null string is written as an empty string.
                            string value = (string)prop.PropertyInfo.GetValue(@object, null) ?? string.Empty;
                            try
                            {
                                utField.ValueAsString = value;
                            }
                            catch (COMException comex)
                            {
                                // The message sets the field size against the value length, for
                                // example 12 characters for a 10-character field; only the message
                                // of the COM error is kept, not the exception itself.
                                throw new COMException(string.Format(@"Error setting field '{0}' with string-value '{1}' [Max Lenght: {2} - Used Lenght: {3}] ({4})",
                                                                       prop.PropertyIdentifier.Uid, value, utField.Size, value.Length, comex.Message));
                            }
                            break;
                        }
                    case B1ValueType.Int:
                        {
                            // Unboxing needs the property to hold exactly an int; a null or
                            // differently typed value throws before the DI call and is not
                            // rewrapped by the catch below.
                            var value = (int)prop.PropertyInfo.GetValue(@object, null);
                            try
                            {
                                utField.ValueAsInteger = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with integer-value '{1}' ({2})",
                                                                      prop.PropertyIdentifier.Uid, value, comex.Message));
                            }
                            break;
                        }
                    case B1ValueType.Enum:
                        {
                            // The enum is stored as its decimal text, so a member with value 3 is
                            // written as "3"; the cast needs an enum whose underlying type is int.
                            string value = ((int)prop.PropertyInfo.GetValue(@object, null)).ToString();

                            try
                            {
                                utField.Value = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with enum-value '{1}' ({2})",
                                                                     prop.PropertyIdentifier.Uid, value, comex.Message));
                            }

                            break;
                        }
                    case B1ValueType.Double:
                        {
                            var value = (double)prop.PropertyInfo.GetValue(@object, null);
                            try
                            {
                                utField.ValueAsDouble = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with double-value '{1}' ({2})",
                                                                     prop.PropertyIdentifier.Uid, value, comex.Message));
                            }
                            break;
                        }
                    case B1ValueType.Decimal:
                        {
                            var value = (decimal)prop.PropertyInfo.GetValue(@object, null);
                            try
                            {
                                utField.ValueAsDecimal = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with decimal-value '{1}' ({2})",
                                                                     prop.PropertyIdentifier.Uid, value, comex.Message));
                            }
                            break;
                        }
                    case B1ValueType.DateTime:
                        {
                            var value = (DateTime)prop.PropertyInfo.GetValue(@object, null);
                            try
                            {
                                utField.ValueAsDateTimeEx = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with DateTime-value '{1}' ({2})",
                                                                               prop.PropertyIdentifier.Uid, value, comex.Message));
                            }
                            break;
                        }
                    case B1ValueType.B1Time:
                        {
                            var value = (B1Time)prop.PropertyInfo.GetValue(@object, null);
                            try
                            {
                                utField.ValueAsB1Time = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with B1Time-value '{1}' ({2})",
                                                                     prop.PropertyIdentifier.Uid, value, comex.Message));
                            }
                            break;
                        }
                    case B1ValueType.Boolean:
                        {
                            var value = (bool)prop.PropertyInfo.GetValue(@object, null);
                            try
                            {
                                utField.ValueAsBool = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with bool-value '{1}' ({2})",
                                                                     prop.PropertyIdentifier.Uid, value, comex.Message));
                            }
                            break;
                        }
                    case B1ValueType.Object:
                        {
                            // Object values reach the field's Value unchanged, null included.
                            var value = prop.PropertyInfo.GetValue(@object, null);
                            try
                            {
                                utField.Value = value;
                            }
                            catch (COMException comex)
                            {
                                throw new COMException(string.Format(@"Error setting field '{0}' with object-value '{1}' ({2})",
                                                                     prop.PropertyIdentifier.Uid, value, comex.Message));
                            }
                            break;
                        }
                    default:
                        {
                            // A value type without a case here ends the copy with an exception.
                            throw new ArgumentOutOfRangeException();
                        }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPropertyValueAsString(System.Reflection.PropertyInfo property, object @object)
        {
            // Plain cast: null stays null, and a non-string value throws InvalidCastException.
            return (string)property.GetValue(@object, null);
        }

        /// <summary>
        /// Erstellt die Klasse T und initialisiert die Werte von B1 in die Klasse.
        /// </summary>
        /// <typeparam name="T">Klasse T die intialisiert wird</typeparam>
        /// <returns>Intialisierte Klasse T</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GenerateObject<T>()
            where T : new()
        {
            // Reads the record currently loaded in this instance into a new T, so GetByKey must
            // have positioned it first. The interface is checked at run time because the
            // constraint only demands a parameterless constructor.
            var newTObject = new T();

            if (!(newTObject is IB1Object))
            {
                throw new Exception("T does not have the correct interface implementation");
            }

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(newTObject.GetType(), B1PropertyIdentifierType.FieldFlag, true);
            var subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(newTObject.GetType());
            ObjectGenerator<T>.GetValues(this, newTObject, propertyMap);

            //Check if object has subobject (e.g. FormTypeRights which require another "submap" to don't overcomplicate the current logic)
            foreach (var subObject in subObjectMap)
            {
                // Each sub-object is created with its parameterless constructor and attached
                // before it is filled, replacing any instance the T constructor made.
                var subObj = Activator.CreateInstance(subObject.PropertyInfo.PropertyType);
                subObject.PropertyInfo.SetValue(newTObject, subObj, null);
                var subObjPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObj.GetType(), B1PropertyIdentifierType.FieldFlag, true);
                ObjectGenerator<T>.GetValues(this, subObj, subObjPropertyMap);
            }

            GC.Collect();
            return newTObject;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillFromObject(IB1Object @object)
        {
            // Copies the object's mapped values, sub-objects included, into this instance's
            // current record without committing; Add or Update must follow for anything to be
            // stored.
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.FieldFlag, true);
            var subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());
            SetUserTableValues(@object, this, propertyMap);

            //Check if object has subobject (e.g. FormTypeRights which require another "submap" to don't overcomplicate the current logic)
            foreach (var subObject in subObjectMap)
            {
                object subObj = subObject.PropertyInfo.GetValue(@object, null);
                var subObjPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObj.GetType(), B1PropertyIdentifierType.FieldFlag, true);
                SetUserTableValues(subObj, this, subObjPropertyMap);
            }
        }

        /// <summary>
        /// Returns true if the userTable has rows. False if it's free.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasRows(string tableName)
        {
            // Unlike the paths that strip the @, this adds one when missing, so "MYTAB" becomes
            // "@MYTAB" before the data layer check.
            if (!tableName.StartsWith("@"))
                tableName = "@" + tableName;
            return DataLayerHelper.GetBestPossibleDataLayerInstance().HasRows(tableName);
        }

        /// <summary>
        /// Reads user table rows into instances of T. GetValues is the reverse of
        /// SetUserTableValues and also serves GenerateObject.
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            /// <summary>
            /// Loads the row with the given Code into a new T through a fresh table instance. If
            /// the code is missing and actionIfNotFound is given, that action receives the table,
            /// for example to add the record, and the lookup is retried once. A second miss, or a
            /// miss with no action, throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static T GetRecord(string code, Action<B1UserTable> actionIfNotFound = null)
            {
                var newTObject = new T();

                if (!(newTObject is IB1Object))
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                var userTable = new B1UserTable(GetTableName(newTObject.GetType()));
                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(newTObject.GetType(), B1PropertyIdentifierType.FieldFlag, false);
                var subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(newTObject.GetType());
                if (!userTable.GetByKey(code))
                {
                    if (actionIfNotFound != null)
                    {
                        actionIfNotFound(userTable);
                        // Only one retry is made; whatever the action leaves in the table's
                        // current record is overwritten by this lookup when it succeeds.
                        if (!userTable.GetByKey(code))
                            throw new Exception(string.Format("Record with code {0} was not found", code));
                    }
                    else
                    {
                        throw new Exception(string.Format("Record with code {0} was not found", code));
                    }
                }

                GetValues(userTable, newTObject, propertyMap);

                //Check if object has subobject (e.g. FormTypeRights which require another "submap" to don't overcomplicate the current logic)
                foreach (var subObject in subObjectMap)
                {
                    // As in GenerateObject, each sub-object is created fresh and attached before
                    // its values are read from the same record.
                    var subObj = Activator.CreateInstance(subObject.PropertyInfo.PropertyType);
                    subObject.PropertyInfo.SetValue(newTObject, subObj, null);
                    var subObjPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObj.GetType(), B1PropertyIdentifierType.FieldFlag, false);
                    GetValues(userTable, subObj, subObjPropertyMap);
                }
                GC.Collect();
                return newTObject;

            }

            /// <summary>
            /// Sets each mapped property from the table's current record, choosing the typed getter
            /// from the property's value type. CODE and NAME come from Code and Name instead of
            /// user fields. Each getter's result is passed to SetValue as is, so the property type
            /// has to accept it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void GetValues(B1UserTable ut, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
            {
                foreach (var prop in propertyMap)
                {
                    string propertyUid = prop.PropertyIdentifier.Uid.ToUpperInvariant();
                    switch (propertyUid)
                    {
                        case "CODE":
                            {
                                prop.PropertyInfo.SetValue(@object, ut.Code, null);
                                continue;
                            }
                        case "NAME":
                            {
                                prop.PropertyInfo.SetValue(@object, ut.Name, null);
                                continue;
                            }
                    }

                    // Same cached field lookup as on the writing side, so an unknown Uid surfaces
                    // as the indexer's COMException.
                    B1UserTableField utField = ut[prop.PropertyIdentifier.Uid];

                    switch (prop.ValueType)
                    {
                        case B1ValueType.String:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsString, null);
                                break;
                            }
                        case B1ValueType.Int:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsInteger, null);
                                break;
                            }
                        case B1ValueType.Enum:
                            {
                                // Enum properties receive the integer from ValueAsInteger, the
                                // counterpart of the decimal text written by SetUserTableValues.
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsInteger, null);
                                break;
                            }
                        case B1ValueType.Double:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsDouble, null);
                                break;
                            }
                        case B1ValueType.Decimal:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsDecimal, null);
                                break;
                            }
                        case B1ValueType.DateTime:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsDateTimeEx, null);
                                break;
                            }
                        case B1ValueType.B1Time:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsB1Time, null);
                                break;
                            }
                        case B1ValueType.Boolean:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.ValueAsBool, null);
                                break;
                            }
                        case B1ValueType.Object:
                            {
                                prop.PropertyInfo.SetValue(@object, utField.Value, null);
                                break;
                            }
                        default:
                            {
                                // An unknown value type ends the read with an exception;
                                // properties set before it keep their values.
                                throw new ArgumentOutOfRangeException();
                            }
                    }
                }
            }


        }
    }
}
