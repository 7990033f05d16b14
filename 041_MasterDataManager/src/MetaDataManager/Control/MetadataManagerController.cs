/*
 * Loads metadata about user-defined tables, fields, objects and keys by building SQL text against
 * OUTB, CUFD, UFD1, OUDO, UDO2, OUKD and UKD1, running it through the data layer from
 * DataLayerHelper, and turning each row into a model object. Results sit in static lists that
 * every caller shares until ResetCache clears them, so a repeat call with the same arguments
 * returns the same list instance without a query. Field loading runs two queries and joins valid
 * values onto fields in memory. Object and key loading run one extra query per row, for search
 * fields or column aliases. Two helpers return fixed lookup data: table labels and object-type
 * labels.
 */
using System.Collections.Generic;
using System.Text;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI.Metadata;
using MasterDataManager.MetaDataManager.Model;

namespace MasterDataManager.MetaDataManager.Control
{
    /// <summary>
    /// All state is static, so every caller in the process sees the same cached lists. A list
    /// handed out by a getter is the cached instance itself, so a caller that changes it changes
    /// what later callers get.
    /// </summary>
    public static class MetadataManagerController
    {
        /// <summary>
        /// Each cache field is null until its first load. A non-null list, even an empty one,
        /// counts as loaded and is returned without a new query, unless it was loaded for another
        /// includeElderix value.
        /// </summary>
        private static List<UdfTable> _cachedUdfTables;
        /// <summary>
        /// Records which includeElderix value _cachedUdfTables was built for. GetAllUdfTables
        /// compares it with the requested value to decide whether the cached list can be reused.
        /// </summary>
        private static bool _cachedUdfTablesIncludeElderix;
        /// <summary>
        /// The four field caches each hold one combination of includeUdfTables and includeElderix.
        /// They are filled independently, so each combination is queried at most once between
        /// resets.
        /// </summary>
        private static List<UdfField> _cachedUdfFieldsWithoutUdfTables;
        private static List<UdfField> _cachedUdfFieldsWithUdfTables;
        private static List<UdfField> _cachedUdfFieldsWithoutUdfTablesAndElderix;
        private static List<UdfField> _cachedUdfFieldsWithUdfTablesAndElderix;
        /// <summary>
        /// Unlike the field caches, there is one UDO list plus a flag. Switching includeElderix
        /// between calls therefore throws the old list away and queries again.
        /// </summary>
        private static List<Udo> _cachedUdos;
        private static bool _cachedUdosIncludeElderix;
        /// <summary>
        /// Key metadata takes no filter argument, so a single list is enough.
        /// </summary>
        private static List<UdfKeys> _cachedUdfKeys;

        /// <summary>
        /// Clears every list so the next getter call queries the database again. The two
        /// includeElderix flags are left as they are, which is harmless because the null check in
        /// each getter forces a reload whatever the flag holds.
        /// </summary>
        public static void ResetCache()
        {
            _cachedUdfTables = null;
            _cachedUdfFieldsWithoutUdfTables = null;
            _cachedUdfFieldsWithUdfTables = null;
            _cachedUdfFieldsWithoutUdfTablesAndElderix = null;
            _cachedUdfFieldsWithUdfTablesAndElderix = null;
            _cachedUdos = null;
            _cachedUdfKeys = null;
        }

        /// <summary>
        /// Reads custom tables from OUTB. When includeElderix is false, tables whose names start
        /// with "BOY_" are left out.
        /// </summary>
        public static IEnumerable<UdfTable> GetAllUdfTables(bool includeElderix)
        {
            // Reloads when nothing is cached or when the cached list was built for the other flag
            // value. For example, calls with true, then false, then true run three queries,
            // because only one variant is kept.
            if (_cachedUdfTables == null || _cachedUdfTablesIncludeElderix != includeElderix)
            {
                // The new list and its flag are stored before the query runs. The loop below adds
                // rows straight into the cached field.
                _cachedUdfTables = new List<UdfTable>();
                _cachedUdfTablesIncludeElderix = includeElderix;
                // The query text has no external input. Its only format argument is the constant
                // table name, so no escaping is needed here.
                var sb = new StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("T0.[TableName], ");
                sb.AppendFormat("T0.[Descr], ");
                sb.AppendFormat("T0.[ObjectType], ");
                sb.AppendFormat("T0.[UsedInObj], ");
                sb.AppendFormat("T0.[LogTable] ");
                sb.AppendFormat("FROM [{0}] T0 ", "OUTB");
                // With no WHERE clause every OUTB row is read. The filter string carries its own
                // WHERE because it is the only condition in this query.
                if (!includeElderix)
                {
                    sb.AppendFormat("WHERE T0.TableName NOT LIKE 'BOY_%'");
                }
                // GetBestPossibleDataLayerInstance is asked for a data layer on every query, not
                // held in a field.
                var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
                try
                {
                    // Column names passed to the getters must match the aliases in the SELECT
                    // above, since rows are read by name.
                    foreach (var recordSetRow in recordSet.Rows)
                    {
                        // ObjectType is read as an integer and cast to BoUTBTableType. A number
                        // outside the enum still casts without error, and GetHumanObjectType later
                        // reports it as "Unknown".
                        _cachedUdfTables.Add(new UdfTable(
                                                 recordSetRow.GetValueAsString("TableName"),
                                                 recordSetRow.GetValueAsString("Descr"),
                                                 (BoUTBTableType)recordSetRow.GetValueAsInteger("ObjectType"),
                                                 recordSetRow.GetValueAsString("UsedInObj"),
                                                 recordSetRow.GetValueAsString("LogTable")));
                    }
                }
                finally
                {
                    // Close runs in finally, so the record set is released even when reading a row
                    // or building a UdfTable throws.
                    recordSet.Close();
                }
            }

            // Callers get the cached list typed as IEnumerable. Nothing copies it, so every caller
            // shares it.
            return _cachedUdfTables;
        }

        /// <summary>
        /// Chooses one of four cache fields by the two flags, loads that field from the database on
        /// first use, and returns the cached list. Each branch returns, so exactly one field is
        /// read or filled per call.
        /// </summary>
        public static List<UdfField> GetAllUdfFields(bool includeUdfTables, bool includeElderix)
        {
            // This branch covers includeElderix false. It picks between the with-tables and
            // without-tables caches and loads with the matching includeUdfTables argument.
            if (!includeElderix)
            {
                if (includeUdfTables)
                {
                    if (_cachedUdfFieldsWithUdfTables == null)
                    {
                        _cachedUdfFieldsWithUdfTables = GetUdfFieldsFromDatabase(true, false);
                    }
                    return _cachedUdfFieldsWithUdfTables;
                }

                if (_cachedUdfFieldsWithoutUdfTables == null)
                {
                    _cachedUdfFieldsWithoutUdfTables = GetUdfFieldsFromDatabase(false, false);
                }
                return _cachedUdfFieldsWithoutUdfTables;
            }

            // This branch covers includeElderix true. Here includeUdfTables true loads
            // GetUdfFieldsFromDatabase(true, true) into
            // _cachedUdfFieldsWithoutUdfTablesAndElderix, so the field is picked by this code
            // path, not by its name.
            if (includeUdfTables)
            {
                if (_cachedUdfFieldsWithoutUdfTablesAndElderix == null)
                {
                    _cachedUdfFieldsWithoutUdfTablesAndElderix = GetUdfFieldsFromDatabase(true, true);
                }
                return _cachedUdfFieldsWithoutUdfTablesAndElderix;
            }

            // This is the last combination, includeUdfTables false with includeElderix true. It is
            // cached in _cachedUdfFieldsWithUdfTablesAndElderix.
            if (_cachedUdfFieldsWithUdfTablesAndElderix == null)
            {
                _cachedUdfFieldsWithUdfTablesAndElderix = GetUdfFieldsFromDatabase(false, true);
            }
            return _cachedUdfFieldsWithUdfTablesAndElderix;
        }

        /// <summary>
        /// Builds a fresh list on every call and never touches the caches; GetAllUdfFields does the
        /// caching. It first reads field definitions from CUFD, then all valid values from UFD1,
        /// then attaches the values to fields that have no linked table.
        /// </summary>
        private static List<UdfField> GetUdfFieldsFromDatabase(bool includeUdfTables, bool includeElderix)
        {
            // Fields are collected here first because valid values can only be attached once every
            // field and every value have been read.
            var udfFields = new List<UdfField>();
            var sb1 = new StringBuilder();
            sb1.AppendFormat("SELECT ");
            sb1.AppendFormat("T0.[TableID], ");
            sb1.AppendFormat("T0.[FieldID], ");
            sb1.AppendFormat("T0.[AliasID], ");
            sb1.AppendFormat("T0.[Descr], ");
            sb1.AppendFormat("T0.[TypeID], ");
            sb1.AppendFormat("T0.[EditType], ");
            sb1.AppendFormat("T0.[EditSize], ");
            sb1.AppendFormat("T0.[Dflt], ");
            sb1.AppendFormat("T0.[NotNull], ");
            sb1.AppendFormat("T0.[RTable] ");
            sb1.AppendFormat("FROM [{0}] T0 ", "CUFD");
            // A WHERE clause is always written, even when only the 'A%' condition applies, because
            // the includeElderix filter below begins with AND and needs it. Example:
            // includeUdfTables true with includeElderix false gives WHERE T0.[TableID] NOT LIKE
            // 'A%' AND T0.TableID NOT LIKE '@BOY_%' AND T0.AliasID NOT LIKE 'BOY_%'. With
            // includeUdfTables false, table IDs starting with '@' are also dropped.
            sb1.AppendFormat(includeUdfTables ? "WHERE T0.[TableID] NOT LIKE 'A%' " : "WHERE T0.[TableID] NOT LIKE '@%' AND T0.[TableID] NOT LIKE 'A%' ");
            // This filter checks both the table ID, with its '@' prefix, and the field alias. A
            // field is dropped if either one starts with the prefix.
            if (!includeElderix)
            {
                sb1.AppendFormat("AND T0.TableID NOT LIKE '@BOY_%' ");
                sb1.AppendFormat("AND T0.AliasID NOT LIKE 'BOY_%' ");
            }
            // The first record set is closed in finally before the second query starts, so only
            // one is open at a time in this method.
            var recordSet1 = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb1.ToString());
            try
            {
                foreach (var recordSetRow in recordSet1.Rows)
                {
                    var tableId = recordSetRow.GetValueAsString("TableID");
                    // Rows that pass the SQL filter are filtered again in memory by ShouldInclude.
                    // For example, a row with TableID "RDR1" is skipped here, while "OCRD" is
                    // kept.
                    if (ShouldInclude(tableId))
                    {
                        var aliasId = recordSetRow.GetValueAsString("AliasID");
                        var description = recordSetRow.GetValueAsString("Descr");
                        var typeId = recordSetRow.GetValueAsString("TypeID");
                        var editType = recordSetRow.GetValueAsString("EditType");
                        var editSize = recordSetRow.GetValueAsInteger("EditSize");
                        var defaultValue = recordSetRow.GetValueAsString("Dflt");
                        var notNull = recordSetRow.GetValueAsString("NotNull");
                        var rtable = recordSetRow.GetValueAsString("RTable");
                        var fieldId = recordSetRow.GetValueAsInteger("FieldId");
                        // Each field starts with an empty dictionary. The merge loop after the
                        // UFD1 query fills it, so the field must be built before its values are
                        // known.
                        Dictionary<string, string> validValues = new Dictionary<string, string>();
                        udfFields.Add(new UdfField(tableId, fieldId, aliasId, description, typeId, editType, editSize, defaultValue, notNull, rtable, validValues));
                    }
                }
            }
            finally
            {
                recordSet1.Close();
            }

            // Reads every UFD1 row with no filter, whatever the flags are, so the merge step below
            // decides which rows are used.
            var sb2 = new StringBuilder();
            sb2.AppendFormat("SELECT ");
            sb2.AppendFormat("TableID, ");
            sb2.AppendFormat("FieldID, ");
            sb2.AppendFormat("FldValue, ");
            sb2.AppendFormat("Descr ");
            sb2.AppendFormat("FROM UFD1 ");
            // Sorting by IndexID inside each table and field means the values of one field are
            // added to its dictionary in index order.
            sb2.AppendFormat("ORDER BY TableID, FieldID, IndexID ");

            // All values are buffered in this list, so the record set can be closed before any
            // matching is done.
            var validValuesList = new List<UdfFieldValidValue>();
            var recordSet2 = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb2.ToString());
            try
            {
                foreach (var recordSetRow in recordSet2.Rows)
                {
                    var tableId = recordSetRow.GetValueAsString("TableID");
                    var fieldId = recordSetRow.GetValueAsInteger("FieldID");
                    var value = recordSetRow.GetValueAsString("FldValue");
                    var description = recordSetRow.GetValueAsString("Descr");
                    validValuesList.Add(new UdfFieldValidValue(tableId, fieldId, value, description));
                }
            }
            finally
            {
                recordSet2.Close();
            }

            // Matching is a nested scan, comparing every field with every valid value. Cost grows
            // with fields times values.
            foreach (var udfField in udfFields)
            {
                // Only fields with an empty or null RTable get valid values; fields that point to
                // a linked table keep an empty dictionary.
                if (string.IsNullOrEmpty(udfField.RTable))
                {
                    // Rows whose table and field match no loaded field, for example those of
                    // fields removed by the filters above, are simply never used.
                    foreach (var validValue in validValuesList)
                    {
                        if (udfField.TableId == validValue.TableId &&
                            udfField.FieldId == validValue.FieldId)
                        {
                            // A value is matched on both TableId and FieldId, since a FieldID
                            // number alone repeats across tables. Example: a field on "OCRD" with
                            // FieldId 3 takes only UFD1 rows that have TableID "OCRD" and FieldID
                            // 3.
                            udfField.ValidValues.Add(validValue.Value, validValue.Description);
                        }
                    }
                }
            }

            // Returns the new list. GetAllUdfFields stores it as the shared cache instance for
            // that flag combination.
            return udfFields;
        }

        /// <summary>
        /// Reads custom objects from OUDO together with the search fields of each object. When
        /// includeElderix is false, codes starting with "BOY_" are left out.
        /// </summary>
        public static List<Udo> GetAllUdos(bool includeElderix)
        {
            // Uses the same reuse rule as GetAllUdfTables: reload when nothing is cached or when
            // the flag differs from the one the list was built for.
            if (_cachedUdos == null || _cachedUdosIncludeElderix != includeElderix)
            {
                // The list and its flag are stored first, and rows are appended into the cached
                // field while the OUDO record set is read.
                _cachedUdos = new List<Udo>();
                _cachedUdosIncludeElderix = includeElderix;
                var sb = new StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("T0.[Code], ");
                sb.AppendFormat("T0.[Name], ");
                sb.AppendFormat("T0.[TableName], ");
                sb.AppendFormat("T0.[LogTable], ");
                sb.AppendFormat("T0.[TYPE], ");
                sb.AppendFormat("T0.[MngSeries], ");
                sb.AppendFormat("T0.[CanDelete], ");
                sb.AppendFormat("T0.[CanClose], ");
                sb.AppendFormat("T0.[CanCancel], ");
                sb.AppendFormat("T0.[CanYrTrnsf] ");
                sb.AppendFormat("FROM [{0}] T0 ", "OUDO");
                // Without the filter the SELECT has no WHERE, so every OUDO row is loaded.
                if (!includeElderix)
                {
                    sb.AppendFormat("WHERE T0.Code NOT LIKE 'BOY_%'");
                }
                // This record set stays open while GetUdoSearchFields runs its own query for each
                // row, so one extra query runs per object.
                var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
                try
                {
                    foreach (var recordSetRow in recordSet.Rows)
                    {
                        var code = recordSetRow.GetValueAsString("Code");
                        var name = recordSetRow.GetValueAsString("Name");
                        var tableName = recordSetRow.GetValueAsString("TableName");
                        var logTable = recordSetRow.GetValueAsString("LogTable");
                        // TYPE is cast to BoUTBTableType the same way ObjectType is in
                        // GetAllUdfTables, with no range check.
                        var typeId = (BoUTBTableType)recordSetRow.GetValueAsInteger("TYPE");
                        var mngSeries = recordSetRow.GetValueAsString("MngSeries");
                        var canDelete = recordSetRow.GetValueAsString("CanDelete");
                        var canClose = recordSetRow.GetValueAsString("CanClose");
                        var canCancel = recordSetRow.GetValueAsString("CanCancel");
                        var canYrTrnsf = recordSetRow.GetValueAsString("CanYrTrnsf");
                        // Runs one UDO2 query per object. With 20 objects, loading costs 21
                        // queries in total.
                        var udoSearchFields = GetUdoSearchFields(code);

                        _cachedUdos.Add(new Udo(code, name, tableName, logTable, typeId, mngSeries, canDelete, canClose, canCancel, canYrTrnsf, udoSearchFields));
                    }
                }
                finally
                {
                    recordSet.Close();
                }
            }

            // Returns the cached list itself, shared with all callers until ResetCache or a flag
            // change replaces it.
            return _cachedUdos;
        }

        /// <summary>
        /// Collects the UDO2 search columns for one object code into a
        /// UserDefinedObjectsSearchFields built through its Add method. An object with no UDO2 rows
        /// gets an empty collection.
        /// </summary>
        private static UserDefinedObjectsSearchFields GetUdoSearchFields(string code)
        {
            var userDefinedObjectsSearchFields = new UserDefinedObjectsSearchFields();
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.[ColAlias], ");
            sb.AppendFormat("T0.[ColumnDesc] ");
            sb.AppendFormat("FROM [{0}] T0 ", "UDO2");
            // The code is put straight into the SQL text, so quotes are doubled first. For
            // example, O'X becomes O''X, and the literal still ends at the right quote. A null
            // code formats as an empty string, giving WHERE T0.[Code] = ''.
            sb.AppendFormat("WHERE T0.[Code] = '{0}'", EscapeSqlString(code));
            var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
            try
            {
                foreach (var recordSetRow in recordSet.Rows)
                {
                    // Each row adds its column alias together with that column's description, in
                    // the order the rows are returned.
                    userDefinedObjectsSearchFields.Add(recordSetRow.GetValueAsString("ColAlias"), recordSetRow.GetValueAsString("ColumnDesc"));
                }
            }
            finally
            {
                recordSet.Close();
            }
            // A new collection is built on every call, so one object's search fields are never
            // shared with another's.
            return userDefinedObjectsSearchFields;
        }

        /// <summary>
        /// Loads every OUKD key once and caches it. There is no filter argument, so the cache is
        /// reused until ResetCache.
        /// </summary>
        public static IEnumerable<UdfKeys> GetAllUdfKeys()
        {
            if (_cachedUdfKeys == null)
            {
                // The list is stored in the cache field before querying and filled in place as
                // rows are read.
                _cachedUdfKeys = new List<UdfKeys>();

                var sb = new StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("T0.[TableName], ");
                sb.AppendFormat("T0.[KeyName], ");
                sb.AppendFormat("T0.[KeyId], ");
                sb.AppendFormat("T0.[UniqueKey] ");
                // No WHERE clause, so all keys in OUKD are read.
                sb.AppendFormat("FROM [{0}] T0", "OUKD");

                var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
                try
                {
                    foreach (var recordSetRow in recordSet.Rows)
                    {

                        // KeyId is read as a string and passed to GetAllColAlias, which opens a
                        // second record set while this one stays open, so there is one UKD1 query
                        // per key.
                        var colAliasList = GetAllColAlias(recordSetRow.GetValueAsString("KeyId"));

                        _cachedUdfKeys.Add(new UdfKeys(recordSetRow.GetValueAsString("TableName"),
                                                       recordSetRow.GetValueAsString("KeyName"),
                                                       recordSetRow.GetValueAsString("UniqueKey"),
                                                       colAliasList));
                    }
                }
                finally
                {
                    recordSet.Close();
                }
            }

            // Returned as IEnumerable, but it is the shared cached list.
            return _cachedUdfKeys;
        }

        /// <summary>
        /// Returns the UKD1 column aliases for one key, in the order the database returns them. An
        /// empty list means the key has no UKD1 rows.
        /// </summary>
        private static List<string> GetAllColAlias(string keyId)
        {
            var colAliases = new List<string>();

            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.[ColAlias] ");
            // Format argument 0 is the constant table name and argument 1 is the escaped key ID,
            // inside single quotes in the SQL text.
            sb.AppendFormat("FROM [{0}] T0 WHERE T0.[KeyId] = '{1}'", "UKD1", EscapeSqlString(keyId));

            var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
            try
            {
                foreach (var recordSetRow in recordSet.Rows)
                {
                    colAliases.Add(recordSetRow.GetValueAsString("ColAlias"));
                }
            }
            finally
            {
                recordSet.Close();
            }
            return colAliases;
        }

        /// <summary>
        /// Makes a value usable inside a single-quoted SQL literal by doubling each quote. For
        /// example, a'b becomes a''b.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            // A null input stays null. When it is passed to AppendFormat, String.Format writes an
            // empty string in its place.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns a fixed map from table code to display label. A new dictionary is built on every
        /// call, so callers may change their copy without affecting anyone else.
        /// </summary>
        public static Dictionary<string, string> GetTableNameValidValues()
        {
            // Keys must be unique, because a repeated key in this collection initializer throws
            // when the dictionary is built.
            return new Dictionary<string, string>
                       {
                           { "OADM", "Administration" },
                           { "OCRD", "Business Partner" },
                           { "CRD1", "Business Partner - Address" },
                           { "CRD2", "Business Partner - Payment Methods" },
                           { "CRD3", "Business Partner - Control Account" },
                           { "OCLG", "Activity" },
                           { "OCPR", "Contact Persons" },
                           { "OINV", "Marketing Documents" },
                           { "INV1", "Marketing Documents - Lines" },
                           { "INV3", "Marketing Documents - Freight" },
                           { "INV7", "Marketing Documents - Package Content" },
                           { "INV6", "Marketing Documents - Installments" },
                           { "INV14", "Marketing Documents - Assembly Rows" },
                           { "INV5", "Marketing Documents - WTax Info" },
                           { "OCRG", "Card Groups" },
                           { "OCRN", "Currency Code" },
                           { "OCRY", "Countries" },
                           { "OHEM", "Employees" },
                           { "HEM1", "Employees - Absence" },
                           { "HEM2", "Employees - Education" },
                           { "HEM3", "Employees - Reviews" },
                           { "HEM4", "Employees - Previous Employment" },
                           { "HEM6", "Employees - Roles" },
                           { "HEM5", "Employees - Data Ownership" },
                           { "OITB", "Item Groups" },
                           { "OITM", "Items" },
                           { "OITW", "Items - Warehouses" },
                           { "OPLN", "Price Lists" },
                           { "OSLP", "Sales Employees" },
                           { "OSCL", "Service Call" },
                           { "SCL5", "Service Call - Activities" },
                           { "SCL4", "Service Call - Expense documents" },
                           { "SCL2", "Service Call - Inventory Expenses" },
                           { "SCL1", "Service Call Lines" },
                           { "SCL3", "Service Call - Travel Expenses" },
                           { "OPKL", "Pick List" },
                           { "PKL1", "Pick List Lines" },
                           { "OJDT", "Journal entries" },
                           { "JDT1", "Journal entry lines" },
                           { "ORCT", "Payments" },
                           { "RCT4", "Payments - Accounts" },
                           { "RCT1", "Payments - Checks" },
                           { "RCT3", "Payments - Credit Vouchers" },
                           { "RCT2", "Payments - Invoices" }, 
                           { "RCT7", "Payments - Tax Amount Per Document" },
                           { "RCT6", "Payments - WTax Rows" },
                           { "ODPS", "Payments - Deposit" }, 
                           { "DPS1", "Payments - Deposit lines" },
                           { "ODSC", "Bank-codes" }, 
                           { "OOPR", "Sales Opportunity" },
                           { "OPR3", "Sales Opportunity - Competitors" },
                           { "OPR4", "Sales Opportunity - Interests" },
                           { "OPR2", "Sales Opportunity - Partners" }, 
                           { "OPR5", "Sales Opportunity - Reasons" }, 
                           { "OPR1", "Sales Opportunity - Stages" }, 
                           { "OWOR", "Production Order" },
                           { "WOR1", "Production Order lines" },
                           { "OITT", "BoM" },
                           { "ITT1", "BoM Lines" },
                           { "OCTR", "Service Contract" }, 
                           { "CTR1", "Service Contract - Item lines" },
                           { "OSLT", "Service Call Solutions" },
                           { "OPRJ", "Project" },
                           { "OPRC", "Profit Center" },
                           { "OUSR", "Users" },
                           { "OSRL", "Serial Numbers" },
                           { "OSRI", "Serial Numbers For Items" },
                           { "OSRD", "Batches and Serial Numbers" },
                           { "OIBT", "Batch Numbers For Items" }, 
                           { "IBT1", "Batch Number Transactions" }, 
                           { "OINS", "Customer Equipment Card" },
                           { "OOCR", "Distribution Rules" },
                           { "OCR1", "Distribution Rules lines" },
                           { "OFCT", "Sales Forcast" }, 
                           { "FCT1", "Sales Forcast Lines" },
                       };
        }

        /// <summary>
        /// Turns a BoUTBTableType into a display label, such as bott_Document into "Document".
        /// </summary>
        public static string GetHumanObjectType(BoUTBTableType boUtbTableType)
        {
            // Only these five values are mapped. Any other value, including an integer cast from
            // the database that has no enum member, falls through to default.
            switch (boUtbTableType)
            {
                case BoUTBTableType.bott_NoObject:
                    return "No Object";

                case BoUTBTableType.bott_MasterData:
                    return "Master Data";

                case BoUTBTableType.bott_MasterDataLines:
                    return "Master Data Rows";

                case BoUTBTableType.bott_Document:
                    return "Document";

                case BoUTBTableType.bott_DocumentLines:
                    return "Document Rows";

                // This is the fallback for unmapped values, so display code always gets a non-null
                // string.
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Used by GetUdfFieldsFromDatabase after the SQL filter: returns false for every table ID
        /// listed below, so that table's fields are left out of the field lists.
        /// </summary>
        static bool ShouldInclude(string tableId)
        {
            // A C# string switch compares ordinally and is case-sensitive, so "rdr1" does not
            // match "RDR1". A null tableId matches no case and reaches default.
            switch (tableId)
            {
                case "OQUT":
                case "QUT9":
                case "QUT7":
                case "QUT3":
                case "QUT2":
                case "QUT6":
                case "QUT8":
                case "QUT1":
                case "QUT10":
                case "QUT5":
                case "QUT4":
                case "QUT12":
                case "QUT14":
                case "ORDR":
                case "RDR9":
                case "RDR7":
                case "RDR3":
                case "RDR2":
                case "RDR6":
                case "RDR8":
                case "RDR1":
                case "RDR10":
                case "RDR5":
                case "RDR4":
                case "RDR12":
                case "RDR14":
                case "ODLN":
                case "DLN9":
                case "DLN7":
                case "DLN3":
                case "DLN2":
                case "DLN6":
                case "DLN8":
                case "DLN1":
                case "DLN10":
                case "DLN5":
                case "DLN4":
                case "DLN12":
                case "DLN14":
                case "ORDN":
                case "RDN9":
                case "RDN7":
                case "RDN3":
                case "RDN2":
                case "RDN6":
                case "RDN8":
                case "RDN1":
                case "RDN10":
                case "RDN5":
                case "RDN4":
                case "RDN12":
                case "RDN14":
                case "ODPI":
                case "DPI9":
                case "DPI7":
                case "DPI3":
                case "DPI2":
                case "DPI6":
                case "DPI8":
                case "DPI1":
                case "DPI10":
                case "DPI5":
                case "DPI4":
                case "DPI12":
                case "DPI14":
                case "ORIN":
                case "RIN9":
                case "RIN7":
                case "RIN3":
                case "RIN2":
                case "RIN6":
                case "RIN8":
                case "RIN1":
                case "RIN10":
                case "RIN5":
                case "RIN4":
                case "RIN12":
                case "RIN14":
                case "ODRF":
                case "DRF9":
                case "DRF7":
                case "DRF3":
                case "DRF2":
                case "DRF6":
                case "DRF8":
                case "DRF1":
                case "DRF10":
                case "DRF5":
                case "DRF4":
                case "DRF12":
                case "DRF14":
                case "OIGN":
                case "IGN9":
                case "IGN7":
                case "IGN3":
                case "IGN2":
                case "IGN6":
                case "IGN8":
                case "IGN1":
                case "IGN10":
                case "IGN5":
                case "IGN4":
                case "IGN12":
                case "IGN14":
                case "OIGE":
                case "IGE9":
                case "IGE7":
                case "IGE3":
                case "IGE2":
                case "IGE6":
                case "IGE8":
                case "IGE1":
                case "IGE10":
                case "IGE5":
                case "IGE4":
                case "IGE12":
                case "IGE14":
                case "OWTR":
                case "WTR9":
                case "WTR7":
                case "WTR3":
                case "WTR2":
                case "WTR6":
                case "WTR8":
                case "WTR1":
                case "WTR10":
                case "WTR5":
                case "WTR4":
                case "WTR12":
                case "WTR14":
                case "OOEI":
                case "OEI9":
                case "OEI7":
                case "OEI3":
                case "OEI2":
                case "OEI6":
                case "OEI8":
                case "OEI1":
                case "OEI10":
                case "OEI5":
                case "OEI4":
                case "OEI12":
                case "OEI14":
                case "OCSI":
                case "CSI9":
                case "CSI7":
                case "CSI3":
                case "CSI2":
                case "CSI6":
                case "CSI8":
                case "CSI1":
                case "CSI10":
                case "CSI5":
                case "CSI4":
                case "CSI12":
                case "CSI14":
                case "OCSV":
                case "CSV9":
                case "CSV7":
                case "CSV3":
                case "CSV2":
                case "CSV6":
                case "CSV8":
                case "CSV1":
                case "CSV10":
                case "CSV5":
                case "CSV4":
                case "CSV12":
                case "CSV14":
                case "OIEI":
                case "IEI9":
                case "IEI7":
                case "IEI3":
                case "IEI2":
                case "IEI6":
                case "IEI8":
                case "IEI1":
                case "IEI10":
                case "IEI5":
                case "IEI4":
                case "IEI12":
                case "IEI14":
                case "OPQT":
                case "PQT9":
                case "PQT7":
                case "PQT3":
                case "PQT2":
                case "PQT6":
                case "PQT8":
                case "PQT1":
                case "PQT10":
                case "PQT5":
                case "PQT4":
                case "PQT12":
                case "PQT14":
                case "OPOR":
                case "POR9":
                case "POR7":
                case "POR3":
                case "POR2":
                case "POR6":
                case "POR8":
                case "POR1":
                case "POR10":
                case "POR5":
                case "POR4":
                case "POR12":
                case "POR14":
                case "OIPF":
                case "IPF1":
                case "ORPD":
                case "RPD9":
                case "RPD7":
                case "RPD3":
                case "RPD2":
                case "RPD6":
                case "RPD8":
                case "RPD1":
                case "RPD10":
                case "RPD5":
                case "RPD4":
                case "RPD12":
                case "RPD14":
                case "OPDN":
                case "PDN9":
                case "PDN7":
                case "PDN3":
                case "PDN2":
                case "PDN6":
                case "PDN8":
                case "PDN1":
                case "PDN10":
                case "PDN5":
                case "PDN4":
                case "PDN12":
                case "PDN14":
                case "ODPO":
                case "DPO9":
                case "DPO7":
                case "DPO3":
                case "DPO2":
                case "DPO6":
                case "DPO8":
                case "DPO1":
                case "DPO10":
                case "DPO5":
                case "DPO4":
                case "DPO14":
                case "OPCH":
                case "PCH9":
                case "PCH7":
                case "PCH3":
                case "PCH2":
                case "PCH6":
                case "PCH8":
                case "PCH1":
                case "PCH10":
                case "PCH5":
                case "PCH4":
                case "PCH12":
                case "PCH14":
                case "ORPC":
                case "RPC9":
                case "RPC7":
                case "RPC3":
                case "RPC2":
                case "RPC6":
                case "RPC8":
                case "RPC1":
                case "RPC10":
                case "RPC5":
                case "RPC4":
                case "RPC12":
                case "RPC14":
                case "OCPI":
                case "CPI9":
                case "CPI7":
                case "CPI3":
                case "CPI2":
                case "CPI6":
                case "CPI8":
                case "CPI1":
                case "CPI10":
                case "CPI5":
                case "CPI4":
                case "CPI12":
                case "CPI14":
                case "OCPV":
                case "CPV9":
                case "CPV7":
                case "CPV3":
                case "CPV2":
                case "CPV6":
                case "CPV8":
                case "CPV1":
                case "CPV10":
                case "CPV5":
                case "CPV4":
                case "CPV12":
                case "CPV14":
                case "OCIN":
                case "CIN9":
                case "CIN7":
                case "CIN3":
                case "CIN2":
                case "CIN6":
                case "CIN8":
                case "CIN1":
                case "CIN10":
                case "CIN5":
                case "CIN4":
                case "CIN12":
                case "CIN14":
                case "UITM":
                case "SITM":
                case "TMP1":
                case "UITW":
                case "UWOR":
                case "OBTF":
                case "OVPM":
                case "VPM4":
                case "VPM1":
                case "VPM3":
                case "VPM2":
                case "VPM7":
                case "VPM6":
                case "VPM5":
                case "OPDF":
                    // All the cases above share this one return, so adding a table ID to the list
                    // is enough to exclude its fields.
                    return false;
                // Any table ID not listed, such as "OCRD", is kept.
                default:
                    return true;
            }
        }
    }
}
