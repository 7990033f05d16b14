using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Elderix.TSQLToHANA;
using SAPbobsCOM;

namespace SBO.DI.Metadata
{
	/// <summary>
	/// Payload for the KeyAdded event, raised only after the DI API has accepted a new key.
	/// </summary>
	internal class KeyAddedEventArgs : EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
        public KeyAddedEventArgs(string key, string table, string[] fields)
		{
            Table = table;
            Key = key;
            // Holds the same field aliases that were passed to the DI API, after their prefixes
            // were removed.
            Field = fields;
		}

		public string Table { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		public string Key { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		public string[] Field { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
	}

	/// <summary>
	/// Provides functionality for adding, removing and checking for existence of user defined keys
	/// </summary>
	public abstract class UserDefinedKeys
	{
		internal delegate void KeyAddedDelegate(KeyAddedEventArgs e);

		internal static event KeyAddedDelegate KeyAdded;

		/// <summary>
		/// Null means not loaded yet. GetAllUserDefinedKeys fills it on first use and ClearCache
		/// resets it, so keys created outside this class stay unseen until the cache is cleared.
		/// </summary>
		private static List<KeyEntry> _cachedUserDefinedKeys;
		
		/// <summary>
		/// Adds a user defined key to the specified table.
		/// </summary>
		/// <param name="keyName">The name of the key (max 16 chracters)</param>
		/// <param name="tableName">The table to add the key to. Accepts tables with or without the leading '@'character.</param>
		/// <param name="field">The field used for the key</param>
		/// <param name="unique">Whether the key is to be unique or not.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Add(string keyName, string tableName, string field, bool unique, ref bool metadataChanges)
		{
            // Wraps the single field in a list so both overloads share one code path, and keeps
            // retry enabled.
            Add(keyName, tableName, new List<string> { field }, unique, ref metadataChanges, true);
        }

        /// <summary>
        /// Adds a user defined key to the specified table.
        /// </summary>
        /// <param name="keyName">The name of the key (max 16 chracters)</param>
        /// <param name="tableName">The table to add the key to. Accepts tables with or without the leading '@'character.</param>
        /// <param name="field">The field used for the key</param>
        /// <param name="unique">Whether the key is to be unique or not.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Add(string keyName, string tableName, List<string> field, bool unique, ref bool metadataChanges, bool retry = true)
        {
            // Strips the prefixes before the existence check, so "@TBL" and "TBL" count as the
            // same table for the cache lookup.
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

            field = MetaDataHelper.RemoveFieldPrefix(field);

            // An existing key with this name on this table makes the call a no-op. metadataChanges
            // is then left untouched and no event is raised.
            if (ExistKey(tableName, keyName))
                return;

            UserKeysMD userKeysMd = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);

            try
            {
                userKeysMd.TableName = tableName;
                userKeysMd.KeyName = keyName;

                // The Elements collection already holds one empty element. Only the second and
                // later fields call Add(), which avoids an empty trailing column.
                var first = true;
                UserKeysMD_Elements elements = userKeysMd.Elements;
                foreach (string currentField in field)
                {
                    if (first)
                        first = false;
                    else
                        elements.Add();
                    elements.ColumnAlias = currentField;
                }
                userKeysMd.Unique = unique ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                // Zero means success. Any other value is a DI API error code, read through
                // GetLastError.
                if (userKeysMd.Add() == 0)
                {
                    // Keeps the cache in step without a reload. The entry is stored upper-cased to
                    // match the normalisation done in GetAllUserDefinedKeysFromDatabase.
                    if (!GetAllUserDefinedKeys().Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) && userDefinedField.KeyAlias == keyName.ToUpperInvariant()))
                        _cachedUserDefinedKeys.Add(new KeyEntry(tableName.ToUpperInvariant(), keyName.ToUpperInvariant()));

                    metadataChanges = true;
                    if (KeyAdded != null)
                        KeyAdded(new KeyAddedEventArgs(keyName, tableName, field.ToArray()));
                }
                else
                {
                    // Error -1120 gets exactly one more attempt. The recursive call passes
                    // retry=false, so a second failure throws instead of looping.
                    if (retry && GetLastError.ErrorNumber == -1120)
                    {
                        // Drops the reference and forces a collection so the COM object is
                        // released before the recursive call creates another one.
                        userKeysMd = null;
                        GC.Collect();
                        Logging.Log.WriteDefaultLogEntry("Retry of creating key: " + keyName);
                        Add(keyName, tableName, field, unique, ref metadataChanges, false);
                    }
                    else
                        throw new UdkException("Error adding udk", keyName, tableName, string.Join(",", field), unique, GetLastError.ErrorNumberAndDescription);
                }
            }

            finally
            {
                // Always runs, so the UserKeysMD COM object is released on both success and
                // failure.
                userKeysMd = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Determines whether the key exists
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>
        /// 	<c>true</c> if [is exist key] [the specified table name]; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExistKey(string tableName, string keyName)
        {
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);

            // The match is EndsWith on the table, not equality, because the stored TableId may
            // still carry the '@' prefix that RemoveTablePrefix stripped. Both sides are
            // upper-cased, so the match ignores case.
            return GetAllUserDefinedKeys().Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) && userDefinedField.KeyAlias == keyName.ToUpperInvariant());
        }

        /// <summary>
        /// Removes a user defined key from the specified table.
        /// </summary>
        /// <param name="tableName">The table to remove the key from. Accepts tables with or without the '@' prefix</param>
        /// <param name="keyName">The name of the key to remove.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Remove(string tableName, string keyName, ref bool metadataChanges)
        {
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);

                var keyId = GetKeyId(tableName, keyName);

                // A key that cannot be found by name is silently ignored, and metadataChanges
                // stays false.
                if (keyId.HasValue)
                {
                    UserKeysMD userKeysMd = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);

                    // If GetByKey returns false, the key is treated as already gone and no error
                    // is raised. A successful removal here clears the cache.
                    if (userKeysMd.GetByKey(tableName, keyId.Value))
                    {
                        if (userKeysMd.Remove() != 0)
                            throw new UdkException("Error removing udk", tableName, keyName, GetLastError.ErrorNumberAndDescription);

                        ClearCache();
                        metadataChanges = true;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Removes a user defined key from the specified table.
        /// </summary>
        /// <param name="tableName">The table to remove the key from. Accepts tables with or without the '@' prefix</param>
        /// <param name="keyId">The Key ID of the key to remove.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Remove(string tableName, int keyId, ref bool metadataChanges)
        {
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);

                // Negative ids are ignored with no error.
                if (keyId >= 0)
                {
                    UserKeysMD userKeysMd = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);

                    if (userKeysMd.GetByKey(tableName, keyId))
                    {
                        if (userKeysMd.Remove() != 0)
                            throw new UdkException("Error removing udk", tableName, keyId.ToString(), GetLastError.ErrorNumberAndDescription);

                        ClearCache();
                        metadataChanges = true;
                    }
               }
            }
            finally
            {
                GC.Collect();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int? GetKeyId(string tableName, string keyName)
        {

            // A fresh lock object is never shared between calls, so this block gives no mutual
            // exclusion.
            lock (new object())
            {
                // Single quotes are doubled because both values are concatenated into the SQL
                // literal. Null becomes an empty string.
                var safeTableName = (tableName ?? string.Empty).Replace("'", "''");
                var safeKeyName = (keyName ?? string.Empty).Replace("'", "''");
                // The table name arrives without its prefix, while OUKD stores a user table's name
                // with the '@', so both spellings are looked up.
                var value = B1Recordset.GetStringValueFromSQL("SELECT KeyId FROM OUKD WHERE (TableName = '" + safeTableName + "' OR TableName = '@" + safeTableName + "') and KeyName = '" + safeKeyName + "'", (QueryParsingOptions)0);

                GC.Collect();
                // No row gives an empty or null value, which is returned as null instead of a key
                // id.
                if (!String.IsNullOrEmpty(value))
                    return Convert.ToInt32(value);

                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<KeyEntry> GetAllUserDefinedKeys()
        {
            return _cachedUserDefinedKeys ?? (_cachedUserDefinedKeys = GetAllUserDefinedKeysFromDatabase());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<KeyEntry> GetAllUserDefinedKeysFromDatabase()
        {
            var value = B1Recordset.ObjectGenerator<KeyEntry>.GetRecords();

            foreach (var udf in value)
            {
                // Upper-cases the values once at load so the lookups can compare with == against
                // upper-cased input.
                udf.KeyAlias = udf.KeyAlias.ToUpperInvariant();
                udf.TableId = udf.TableId.ToUpperInvariant();
            }

            return value;
        }

        /// <summary>
        /// Clears the cache of user defined keys
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearCache()
        {
            _cachedUserDefinedKeys = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected UserDefinedKeys()
        {
        }

        /// <summary>
        /// Maps rows of OUKD: TableName becomes TableId and KeyName becomes KeyAlias.
        /// </summary>
        [B1Table("OUKD")]
        private class KeyEntry : IB1Object
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public KeyEntry()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public KeyEntry(string tableId, string keyAlias) : this()
            {
                TableId = tableId;
                KeyAlias = keyAlias;
            }

            [B1Field("TableName")]
            public string TableId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

            [B1Field("KeyName")]
            public string KeyAlias { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }
        }
	}
}
