/*
 * Builds and runs parameterized INSERT, UPDATE, DELETE and COUNT statements against a user table
 * for a mapped object, through the provider's Execute and Fill. Each operation first flattens the
 * object and its non-null sub-objects into an ordered list of column/value pairs. The pairs come
 * from reflection maps; values are converted to their stored form, and a property equal to its
 * DoNotSetIfThisValue is skipped. Code, found in that list ignoring case, keys every statement.
 * Table names come from the class attribute with exactly one leading "@", and identifiers are
 * bracket-quoted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using static SBO.ObjectGeneratorHelper;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// Writes IB1Object rows to their user table with INSERT, UPDATE and DELETE statements keyed
    /// by Code. Every mapped property of the object and of its sub-objects is a column; a
    /// property holding its DoNotSetIfThisValue is left out.
    /// </summary>
    internal class AdoNetDataLayerUserTable : DataLayerUserTable
    {
        private readonly AdoNetDataLayerProvider _provider;

        public AdoNetDataLayerUserTable(AdoNetDataLayerProvider provider)
        {
            _provider = provider;
        }

        /// <summary>
        /// Default keeps the object's own Code and Name and fills an empty one; UseGUID writes a new
        /// unique Code (and the same text as Name when the object has none).
        /// </summary>
        public override string AddRecord(IB1Object @object, UserTableAddOption option = UserTableAddOption.Default)
        {
            // GetText returns null both when a column is absent and when its value is null, so the
            // checks below treat both as empty.
            var values = GetColumnValues(@object);
            var code = GetText(values, "Code");
            var name = GetText(values, "Name");

            switch (option)
            {
                case UserTableAddOption.Default:
                    // As the DI provider: an empty Code becomes the next free number (eight digits) and
                    // an empty Name takes the Code.
                    if (string.IsNullOrEmpty(code))
                    {
                        // The new code is the highest purely numeric Code plus one. For example,
                        // with the Codes 00000007 and ABC in the table, the new code is 00000008.
                        code = GetNextAutoCode(@object.GetType());
                        // SetValue moves Code to the front of the list. That changes the column
                        // order of the INSERT, but each value stays paired with its own column.
                        SetValue(values, "Code", code);
                    }

                    if (string.IsNullOrEmpty(name))
                    {
                        SetValue(values, "Name", code);
                    }

                    break;
                case UserTableAddOption.UseGUID:
                    // A GUID's 16 bytes encode to 24 Base64 characters, which may include '+', '/'
                    // and '='.
                    code = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                    SetValue(values, "Code", code);
                    if (string.IsNullOrEmpty(name))
                    {
                        SetValue(values, "Name", code);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException("option", option, null);
            }

            var sql = new StringBuilder();
            sql.Append("INSERT INTO ").Append(Quote(GetTableName(@object.GetType())));
            sql.Append(" (").Append(string.Join(", ", values.Select(x => Quote(x.Key)))).Append(")");
            // Values are bound by position as @p0, @p1 and so on, in the same order as the column
            // list above, so no value text is written into the SQL.
            sql.Append(" VALUES (").Append(string.Join(", ", values.Select((x, i) => "@p" + i))).Append(")");

            _provider.Execute(sql.ToString(), values.Select((x, i) => new KeyValuePair<string, object>("@p" + i, x.Value)));
            // Returns the Code actually written, which differs from the object's own when it was
            // generated here.
            return code;
        }

        public override void AddRecordIfItDoesNotExist(IB1Object @object)
        {
            var code = GetText(GetColumnValues(@object), "Code");
            // A null Code is looked up as an empty string. If no such row exists, AddRecord then
            // generates a fresh code under the Default option.
            if (!Exists(@object.GetType(), code))
            {
                AddRecord(@object);
            }
        }

        /// <summary>Rewrites the row with the object's Code; without a Code nothing happens.</summary>
        public override void UpdateRecord(IB1Object @object)
        {
            var values = GetColumnValues(@object);
            var code = GetText(values, "Code");
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            // Code is the key, so it is left out of the SET list and bound separately as @code.
            var columns = values.Where(x => !string.Equals(x.Key, "Code", StringComparison.OrdinalIgnoreCase)).ToList();
            // When Code is the only column left, the method returns without checking whether the
            // row exists.
            if (columns.Count == 0)
            {
                return;
            }

            var sql = new StringBuilder();
            sql.Append("UPDATE ").Append(Quote(GetTableName(@object.GetType()))).Append(" SET ");
            sql.Append(string.Join(", ", columns.Select((x, i) => Quote(x.Key) + " = @p" + i)));
            sql.Append(" WHERE [Code] = @code");

            var parameters = columns.Select((x, i) => new KeyValuePair<string, object>("@p" + i, x.Value)).ToList();
            parameters.Add(new KeyValuePair<string, object>("@code", code));

            // Execute's result is compared to zero, and zero means no row had this Code.
            if (_provider.Execute(sql.ToString(), parameters) == 0)
            {
                throw new Exception("Could not update record as it was not found");
            }
        }

        public override void RemoveRecord(IB1Object @object)
        {
            var code = GetText(GetColumnValues(@object), "Code");
            if (string.IsNullOrEmpty(code))
            {
                throw new Exception("Could not remove record: Code was not defined");
            }

            // The affected-row count is not checked, so removing a Code that is not in the table
            // raises nothing.
            _provider.Execute("DELETE FROM " + Quote(GetTableName(@object.GetType())) + " WHERE [Code] = @code",
                              new[] { new KeyValuePair<string, object>("@code", code) });
        }

        private bool Exists(Type type, string code)
        {
            using (var table = _provider.Fill("SELECT COUNT(*) FROM " + Quote(GetTableName(type)) + " WHERE [Code] = @code",
                                              new[] { new KeyValuePair<string, object>("@code", code ?? string.Empty) }))
            {
                // COUNT(*) always yields exactly one row, so Rows[0] exists even when nothing
                // matches.
                return AdoNetDataLayerReaderRow.ToInteger(table.Rows[0][0]) > 0;
            }
        }

        private string GetNextAutoCode(Type type)
        {
            var next = 1;
            // Reads every Code in the table, so the work grows with the table's size.
            using (var table = _provider.Fill("SELECT [Code] FROM " + Quote(GetTableName(type)), new KeyValuePair<string, object>[0]))
            {
                foreach (System.Data.DataRow row in table.Rows)
                {
                    int number;
                    // NumberStyles.None accepts digits only, so codes with a sign, spaces or
                    // letters are ignored. Numbers too large for int fail TryParse and are ignored
                    // too. Leading zeros are accepted: "00000042" gives 42, so next becomes 43.
                    if (int.TryParse(Convert.ToString(row[0], CultureInfo.InvariantCulture), NumberStyles.None, CultureInfo.InvariantCulture, out number) && number >= next)
                    {
                        next = number + 1;
                    }
                }
            }

            // Pads to eight digits, so 43 becomes "00000043". A number longer than eight digits is
            // kept whole.
            return next.ToString(CultureInfo.InvariantCulture).PadLeft(8, '0');
        }

        private static string GetTableName(Type type)
        {
            var table = GetInformationFromClassAttribute(type, B1ClassIdentifierType.Table).Uid;
            // An id mapped either with or without the "@" prefix ends up with exactly one.
            return table.StartsWith("@") ? table : "@" + table;
        }

        private static List<KeyValuePair<string, object>> GetColumnValues(object @object)
        {
            var values = new List<KeyValuePair<string, object>>();
            AddColumnValues(@object, values);

            foreach (var subObjectMap in GetB1PropertySubObjectMap(@object.GetType()))
            {
                var subObject = subObjectMap.PropertyInfo.GetValue(@object, null);
                if (subObject != null)
                {
                    AddColumnValues(subObject, values);
                }
            }

            return values;
        }

        private static void AddColumnValues(object @object, List<KeyValuePair<string, object>> values)
        {
            foreach (var map in GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.FieldFlag, true))
            {
                var value = map.PropertyInfo.GetValue(@object, null);
                var skipValue = map.PropertyIdentifier.DoNotSetIfThisValue;
                if (skipValue != null && Equals(value, skipValue))
                {
                    continue;
                }

                // The object's own properties are added before its sub-objects'. So when names
                // match, ignoring case, the first value added wins and later ones are dropped.
                if (values.Any(x => string.Equals(x.Key, map.PropertyIdentifier.Uid, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                values.Add(new KeyValuePair<string, object>(map.PropertyIdentifier.Uid, ToColumnValue(map.ValueType, value)));
            }
        }

        /// <summary>The value as the user table stores it: enums as their number, booleans as Y/N, times as HHmm.</summary>
        private static object ToColumnValue(B1ValueType valueType, object value)
        {
            if (value == null)
            {
                // A null string property is written as "", while null values of other types stay
                // null for the provider to bind.
                return valueType == B1ValueType.String ? string.Empty : null;
            }

            switch (valueType)
            {
                case B1ValueType.Enum:
                    // An enum is stored as the text of its number; a member with value 2 becomes
                    // "2".
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case B1ValueType.Boolean:
                case B1ValueType.NullableYesNoLetter:
                    // A null value has already returned above, so the cast here always sees a
                    // value.
                    return (bool)value ? "Y" : "N";
                case B1ValueType.B1Time:
                    // The value's text is parsed as an integer, so "1430" becomes 1430. Text that
                    // is not an integer throws.
                    return int.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                case B1ValueType.DateTime:
                case B1ValueType.NullableDateTime:
                    // DateTime.MinValue stands for "no date" and is written as null.
                    return (DateTime)value == DateTime.MinValue ? null : value;
                default:
                    return value;
            }
        }

        private static string GetText(List<KeyValuePair<string, object>> values, string column)
        {
            var pair = values.FirstOrDefault(x => string.Equals(x.Key, column, StringComparison.OrdinalIgnoreCase));
            // A missing column yields a default pair, whose Value is null, so null comes back.
            return pair.Value == null ? null : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
        }

        private static void SetValue(List<KeyValuePair<string, object>> values, string column, object value)
        {
            values.RemoveAll(x => string.Equals(x.Key, column, StringComparison.OrdinalIgnoreCase));
            // Removing every matching pair before inserting keeps a single entry for the column.
            values.Insert(0, new KeyValuePair<string, object>(column, value));
        }

        private static string Quote(string identifier)
        {
            // Closing brackets are doubled so that a name containing "]" cannot end the quoted
            // identifier early; a]b becomes [a]]b].
            return "[" + identifier.Replace("]", "]]") + "]";
        }
    }
}
