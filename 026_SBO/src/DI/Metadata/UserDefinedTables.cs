/*
 * Creates, removes and looks up SAP Business One user-defined tables through the DI API, backed by
 * a static cache that maps each table name, prefix removed and upper-cased, to its table type. The
 * cache loads lazily from the OUTB records on the first lookup, Add and Remove keep it current,
 * and ClearCache drops it so the next lookup reads the database again. Every table name passed in
 * is first stripped with MetaDataHelper, so prefixed and bare names reach the same entry. An
 * instance is bound to one existing table and forwards field-creation calls to UserDefinedFields
 * with that name, while changes are reported through a ref metadataChanges flag that is only ever
 * set to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.Logging;

namespace SBO.DI.Metadata
{
    public class UserDefinedTables
    {
	    /// <summary>
	    /// Raised only after the DI API creates a table, with the stripped name and the
	    /// description; being static, one set of handlers serves the whole process.
	    /// </summary>
	    internal delegate void TableAddedDelegate(TableAddedEventArgs e);
	    internal static event TableAddedDelegate TableAdded;

	    private readonly string _tableName;
        /// <summary>
        /// Null until first read by GetAllUdfTables and again after ClearCache; keys are
        /// upper-cased with ToUpperInvariant so lookups ignore case.
        /// </summary>
        private static Dictionary<string, BoUTBTableType> _cachedUdfTables;

		/// <summary>
		/// Row shape read from OUTB: the TableName column fills Uid and ObjectType fills Type;
		/// GetAllUdfTablesFromDatabase builds the cache from these rows.
		/// </summary>
		[B1Table("OUTB")]
		private class UserTableEntry : IB1Object
		{
			private string _uid;
			private BoUTBTableType _type;

			[B1Field("TableName")]
			public string Uid
			{
				get { return _uid; }
				set { _uid = value; }
			}

			[B1Field("ObjectType")]
			public BoUTBTableType Type
			{
				get { return _type; }
				set { _type = value; }
			}
		}

		/// <summary>
		/// Throws unless the stripped name is in the cache, so an instance refers to a table known
		/// at construction; _tableName keeps the stripped form that every AddField call passes on.
		/// </summary>
		public UserDefinedTables(string tableName)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

			if (ExistTable(tableName))
			{
				_tableName = tableName;
			}
			else
			{
				throw new Exception("Error getting userdefined table with tablename: " + tableName);

			}
		}

		/// <summary>
		/// Returns silently when the table already exists, so calling it twice is harmless and
		/// leaves metadataChanges untouched. findAliasType is named by the framework's own table
		/// set-up; the table type is used as given either way. addDefaultFields asks for a user
		/// table's default fields, Code and Name: the DI API creates them with every table without
		/// an object, the only type its callers pass, so they come with the table.
		/// </summary>
		public static void Add(string tableName, string tableDescription, BoUTBTableType tableType, ref bool metadataChanges, bool retry = true, bool findAliasType = false, bool addDefaultFields = false)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

			// Cancel of the creation of the table if it already exist in the database...
			if (ExistTable(tableName))
			{
				return;
			}

			// Runs only after the existence check, so an already existing table with an overlong
			// name or description returns without error.
			CheckInput(tableName, tableDescription);

            // Creates user table...
			var udtCreate = (UserTablesMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserTables);

			// The finally drops the business object reference and forces a collection on success,
			// on failure and after the retry alike.
			try
			{
				udtCreate.TableName = tableName;
				udtCreate.TableDescription = tableDescription;
				udtCreate.TableType = tableType;

				// The DI API's Add returns 0 on success; any other code is looked up through
				// GetLastError.
				if (udtCreate.Add() == 0)
				{
					// Add new created udf into the dictionary...
					if (!_cachedUdfTables.ContainsKey(tableName.ToUpperInvariant()))
					{
						// The cache cannot be null here because ExistTable above loaded it through
						// GetAllUdfTables.
						_cachedUdfTables.Add(tableName.ToUpperInvariant(), tableType);
					}

					metadataChanges = true;

					// Handlers run synchronously, so an exception from one leaves Add after the
					// table exists and metadataChanges is already true.
					if (TableAdded != null)
					{
						TableAdded(new TableAddedEventArgs(tableName, tableDescription));
					}
				}
				else if (retry && GetLastError.ErrorNumber == -1120) //Offline... release memory and retry...
				{
					udtCreate = null;
					GC.Collect();

					Log.WriteDefaultLogEntry("Retry of creating table: " + tableName);
					// Passing retry as false gives error -1120 exactly one more attempt; a second
					// -1120 falls to the throw below. The recursive call repeats the existence
					// check and CheckInput.
					Add(tableName, tableDescription, tableType, ref metadataChanges, false);
				}
				else
				{
					// Any other failure, or -1120 when retry is false, throws UdtException with
					// the DI API error number and description; the finally still runs.
					throw new UdtException("Error creating table", tableName, GetLastError.ErrorNumberAndDescription);
				}
			}
			finally
			{
				udtCreate = null;
				GC.Collect();
			}
		}

		/// <summary>
		/// Rejects names over 19 characters and descriptions over 30, before any DI API call: a
		/// 20-character name throws, a 19-character one passes.
		/// </summary>
		private static void CheckInput(string tableName, string tableDescription)
		{
			if (tableName.Length > 19)
			{
				throw new Exception("Error in adding of: " + tableName + " - " + tableDescription + " (The tableName is too long)");
			}

			if (tableDescription.Length > 30)
			{
				throw new Exception("Error in adding of: " + tableName + " - " + tableDescription + " (The tableDescription is too long)");
			}
		}

        /// <summary>
        /// Returns the live cached dictionary, not a copy, so edits made by Add and Remove are seen
        /// by every caller holding it.
        /// </summary>
        internal static Dictionary<string, BoUTBTableType> GetAllUdfTables()
        {
            if (_cachedUdfTables == null)
            {
                _cachedUdfTables = GetAllUdfTablesFromDatabase();
            }
            return _cachedUdfTables;
        }

        private static Dictionary<string, BoUTBTableType> GetAllUdfTablesFromDatabase()
        {
            // ToDictionary throws ArgumentException if two OUTB rows differ only in case, since
            // their keys collide after upper-casing.
            return B1Recordset.ObjectGenerator<UserTableEntry>.GetRecords().ToDictionary(userTable => userTable.Uid.ToUpperInvariant(), userTable => userTable.Type);
        }

		/// <summary>
		/// Case-insensitive, so "abc" and "ABC" find the same key. Only the cache is consulted, so
		/// tables created outside this class are missed until ClearCache.
		/// </summary>
		public static bool ExistTable(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);

		    return GetAllUdfTables().ContainsKey(tableName.ToUpperInvariant());
		}

		/// <summary>
		/// Returns false both for a missing table and for a table of another type; the other Is
		/// checks below follow the same rule.
		/// </summary>
		public static bool IsTableMasterDataType(string tableName)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

		    var cachedUdfTables = GetAllUdfTables();

		    var check = cachedUdfTables.ContainsKey(tableName.ToUpperInvariant());
		    if (check)
			{
			    return cachedUdfTables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_MasterData;
            }

            return false;
		}

		public static bool IsTableMasterDataLinesType(string tableName)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

		    var cachedUdfTables = GetAllUdfTables();

		    var check = cachedUdfTables.ContainsKey(tableName.ToUpperInvariant());
		    if (check)
		    {
		        return cachedUdfTables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_MasterDataLines;
		    }

            return false;
		}

		/// <summary>
		/// A missing table gives false here, although GetTableType reports bott_NoObject for it.
		/// </summary>
		public static bool IsTableNoObjectType(string tableName)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

		    var cachedUdfTables = GetAllUdfTables();

		    var check = cachedUdfTables.ContainsKey(tableName.ToUpperInvariant());
		    if (check)
		    {
		        return cachedUdfTables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_NoObject;
		    }

            return false;
		}

		public static bool IsTableDocumentType(string tableName)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

		    var cachedUdfTables = GetAllUdfTables();

		    var check = cachedUdfTables.ContainsKey(tableName.ToUpperInvariant());
		    if (check)
		    {
		        return cachedUdfTables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_Document;
		    }

            return false;
		}

		public static bool IsTableDocumentLinesType(string tableName)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

		    var cachedUdfTables = GetAllUdfTables();

		    var check = cachedUdfTables.ContainsKey(tableName.ToUpperInvariant());
		    if (check)
		    {
		        return cachedUdfTables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_DocumentLines;
		    }

            return false;
		}

        /// <summary>
        /// Falls back to bott_NoObject for unknown names, so a missing table and a real no-object
        /// table look alike; call ExistTable first to tell them apart.
        /// </summary>
        public static BoUTBTableType GetTableType(string tableName)
        {
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

			var cachedUdfTables = GetAllUdfTables();
			var check = cachedUdfTables.ContainsKey(tableName.ToUpperInvariant());
			if (check)
			{
				return cachedUdfTables[tableName.ToUpperInvariant()];
			}

			return BoUTBTableType.bott_NoObject;
        }

		/// <summary>
		/// A table the DI API cannot find by key is left alone: no exception, no cache change, and
		/// metadataChanges keeps its value.
		/// </summary>
		public static void Remove(string tableName, ref bool metadataChanges)
		{
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

			try
			{
				var udtRemove = (UserTablesMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserTables);

				if (udtRemove.GetByKey(tableName))
				{
					// On a non-zero return the exception leaves both the cache and the flag
					// untouched.
					if (udtRemove.Remove() != 0)
					{
						throw new UdtException("Error removing udf", tableName, GetLastError.ErrorNumberAndDescription);
					}
					// The removed table is dropped from the cache, so ExistTable no longer reports it.
					if (_cachedUdfTables != null)
					{
						// Dictionary.Remove ignores a missing key, so an entry absent from the
						// cache does not throw.
						_cachedUdfTables.Remove(tableName.ToUpperInvariant());
					}
					metadataChanges = true;
				}
			}
			finally
			{
				// Runs whether GetByKey finds nothing, Remove succeeds or the exception above is
				// thrown.
				GC.Collect();
			}
		}

		[Obsolete("Please contact JDX if you use this method (Candidate for deletion)")]
		public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, string linkedTable, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, defaultValue, mandatory, linkedTable, ref metadataChanges);
		}

		/// <summary>
		/// Each instance AddField method forwards to the matching UserDefinedFields method with
		/// _tableName; field checks and setting metadataChanges happen there.
		/// </summary>
		public void AddFieldAlphaRegular(string fieldName, string description, int size, string linkedTable, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, linkedTable, ref metadataChanges);
		}

		public void AddFieldAlphaRegular(string fieldName, string description, int size, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, ref metadataChanges);
		}

		public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, ref metadataChanges);
		}

		public void AddFieldAlphaRegular(string fieldName, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, defaultValue, mandatory, ref metadataChanges);
		}

        public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldAddresse(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddAddress(_tableName, fieldName, description, ref metadataChanges);
		}

        public void AddFieldAddresse(string fieldName, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            UserDefinedFields.AddAddress(_tableName, fieldName, description, validValues, ref metadataChanges);
        }

        public void AddFieldAddresse(string fieldName, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddAddress(_tableName, fieldName, description, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldPhone(string fieldName, string description, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddPhone(_tableName, fieldName, description, validValues, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldPhone(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddPhone(_tableName, fieldName, description, ref metadataChanges);
		}

        public void AddFieldPhone(string fieldName, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            UserDefinedFields.AddPhone(_tableName, fieldName, description, validValues, ref metadataChanges);
        }

        public void AddFieldPhone(string fieldName, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddPhone(_tableName, fieldName, description, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldText(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddText(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldNumeric(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, validValues, defaultValue, mandatory, ref metadataChanges);
		}

		public void AddFieldNumeric(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldNumeric(string fieldName, string description, int size, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, ref metadataChanges);
		}

		public void AddFieldNumeric(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, validValues, ref metadataChanges);
		}

		public void AddFieldNumeric(string fieldName, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, defaultValue, mandatory, ref metadataChanges);
		}

		public void AddFieldDate(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddDate(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldTime(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddTime(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldRate(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddRate(_tableName, fieldName, description, ref metadataChanges);
		}
		
		public void AddFieldSum(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddSum(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldPrice(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddPrice(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldQuantity(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddQuantity(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldPercentage(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddPercentage(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldMeasure(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddMeasure(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldLink(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddLink(_tableName, fieldName, description, ref metadataChanges);
		}

		public void AddFieldImage(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddImage(_tableName, fieldName, description, ref metadataChanges);
		}

		/// <summary>
		/// Forces the next lookup to reload from the database; needed when tables change outside
		/// Add and Remove, the only code here that edits the cache.
		/// </summary>
		public static void ClearCache()
		{
			_cachedUdfTables = null;
		}
	}
}
