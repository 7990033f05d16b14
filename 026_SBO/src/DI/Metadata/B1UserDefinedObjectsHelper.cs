/*
 * Normalises user-defined table and field names by stripping their prefixes, and supplies
 * dictionary types that name their keys and values for UDO line tables, search fields and valid
 * values. The string helpers are applied element-wise by the list and line-table overloads, which
 * build new collections and leave their input untouched. The dictionary subclasses only rename
 * Add, Remove and the indexer, so duplicate keys, missing keys and enumeration keep Dictionary
 * behaviour. The two event-argument classes carry a table, field and description fixed at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SBO.Businesslogic;
using SBO.DI;

namespace SBO.DI.Metadata
{
    #region B1UserDefinedFieldsHelper

    internal static class MetaDataHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string RemoveFieldPrefix(string fieldUid)
        {
            // Null, empty and whitespace input come back exactly as given, so null stays null.
            if (string.IsNullOrWhiteSpace(fieldUid))
            {
                return fieldUid;
            }

            // The check is case-insensitive: "u_Price" becomes "Price", "U_" becomes an empty
            // string, and "Price" is unchanged.
            if (fieldUid.ToUpperInvariant().StartsWith("U_"))
            {
                fieldUid = fieldUid.Substring(2);
            }

            return fieldUid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string RemoveTablePrefix(string tableName)
        {
            if (string.IsNullOrWhiteSpace(tableName))
            {
                return tableName;
            }

            // "@MYTABLE" becomes "MYTABLE"; for "A@MYTABLE" Remove(1, 1) deletes only the '@' at
            // index 1, giving "AMYTABLE", and "a@x" gives "ax".
            if (tableName.ToUpperInvariant().StartsWith("@"))
            {
                tableName = tableName.Substring(1);
            }
            else if (tableName.ToUpperInvariant().StartsWith("A@"))
            {
                tableName = tableName.Remove(1, 1);
            }

            return tableName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<string> RemoveFieldPrefix(List<string> fields)
        {
            // A null list yields null; otherwise a new list of the same length with each entry
            // stripped by the string overload.
            return fields?.Select(RemoveFieldPrefix).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UserDefinedObjectsLines RemoveTablePrefix(UserDefinedObjectsLines udoLines)
        {
            if (udoLines == null)
            {
                return null;
            }

            // Built fresh, so keys that strip to the same name, such as "@T" and "T", make Add
            // throw ArgumentException. Empty log-table values pass through unchanged.
            var lines = new UserDefinedObjectsLines();

            foreach (var line in udoLines)
            {
                lines.Add(RemoveTablePrefix(line.Key), RemoveTablePrefix(line.Value));
            }

            return lines;
        }
    }

    /// <summary>
    /// Maps a table name to its log table name.
    /// </summary>
    public class UserDefinedObjectsLines : Dictionary<string, string>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string tableName)
        {
            // Stores string.Empty as the log table; a repeated table name throws
            // ArgumentException, as Dictionary.Add does.
            base.Add(tableName, string.Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string tableName, string logTable)
        {
            base.Add(tableName, logTable);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(string tableName)
        {
            // Removing a table that is absent does nothing; the bool from Dictionary.Remove is
            // discarded.
            base.Remove(tableName);
        }

        /// <summary>
        /// Hides the base indexer only when accessed through this type. Reading a missing table
        /// throws KeyNotFoundException, while assigning adds or replaces the entry.
        /// </summary>
        public new string this[string tableName]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base[tableName]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base[tableName] = value; }
        }
    }

    /// <summary>
    /// Maps a field alias to its description, with the same duplicate and missing-key behaviour as
    /// the line table.
    /// </summary>
    public class UserDefinedObjectsSearchFields : Dictionary<string, string>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string alias, string description)
        {
            base.Add(alias, description);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(string alias)
        {
            base.Remove(alias);
        }

        public new string this[string alias]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base[alias]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base[alias] = value; }
        }
    }

    /// <summary>
    /// Maps a stored value to its description, with the same duplicate and missing-key behaviour as
    /// the line table.
    /// </summary>
    public class UserDefinedFieldsValidValues : Dictionary<string, string>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string value, string description)
        {
            base.Add(value, description);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(string value)
        {
            base.Remove(value);
        }

        public new string this[string val]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base[val]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base[val] = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UserDefinedFieldsValidValues CreateValidValuesCollection(Dictionary<string, string> validValues)
        {
            var collection = new UserDefinedFieldsValidValues();

            // Copies entries in enumeration order; the result uses the default string comparer
            // whatever comparer the source dictionary had.
            foreach (var validValue in validValues)
            {
                collection.Add(validValue.Key, validValue.Value);
            }

            return collection;
        }

        /// <summary>
        /// Holds static members only and is never instantiated here.
        /// </summary>
        public struct Common
        {
            public static UserDefinedFieldsValidValues YesNo
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Each read builds a new collection, so a caller that edits the one it
                    // received does not change what later callers get.
                    var languageValidValues = ValidValuesHelper.Common.YesNo;

                    return CreateValidValuesCollection(languageValidValues);
                }
            }
        }
    }

    #endregion B1UserDefinedFieldsHelper

    #region Event Arguments

    /// <summary>
    /// Properties are set once in the constructor and cannot be changed afterwards.
    /// </summary>
    internal class FieldAddedEventArgs : System.EventArgs
    {
        public string Table { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public string Field { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public string Description { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FieldAddedEventArgs(string table, string field, string description)
        {
            Table = table;
            Field = field;
            Description = description;
        }
    }

    internal class FieldUpdatedEventArgs : System.EventArgs
    {
        public string Table { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public string Field { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public string Description { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FieldUpdatedEventArgs(string table, string field, string description)
        {
            Table = table;
            Field = field;
            Description = description;
        }
    }

    #endregion Event Arguments
}
