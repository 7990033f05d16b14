/*
 * Builds IB1Object instances from query results by reflection. GetRecords builds a header
 * statement from T's table and mapped properties, while GetRecordsFromQuery takes the caller's
 * statement. Both go through Generate, which first reads the header rows into a dictionary keyed
 * by the upper-cased key column. CollectSubTableData then runs one statement per sub-table and
 * appends each line to the header whose key matches. The dictionary is the state shared between
 * the two phases, so headers must be loaded before lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static SBO.ObjectGeneratorHelper;

namespace SBO.DataAccess
{
    /// <summary>
    /// Object generator over any provider's readers: the header rows become objects, the
    /// sub-object properties are filled from the same row, and the sub-table lines are loaded
    /// with one statement per sub-table and added to their header's list.
    /// </summary>
    internal class ReaderQueryMapper : IQueryMapper
    {
        private readonly IDataLayerProvider _provider;

        public ReaderQueryMapper(IDataLayerProvider provider)
        {
            _provider = provider;
        }

        public List<T> GetRecords<T>(string whereCondition, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new()
        {
            var type = typeof(T);
            // The sub-object map goes into the header statement too, so that CreateFromRow can
            // fill sub-objects from the same row as their owner. whereCondition is handed to
            // BuildHeaderSql as given.
            var sql = BuildHeaderSql(_provider.IsHanaConnection, whereCondition,
                                     GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Header),
                                     GetInformationFromClassAttribute(type, B1ClassIdentifierType.UserTable),
                                     GetB1PropertySubObjectMap(type));

            var command = new DataLayerCommand(sql.ToString());
            // A null list is allowed and simply adds no parameters.
            if (parameters != null)
            {
                command.Parameters.AddRange(parameters);
            }

            return Generate<T>(command);
        }

        /// <summary>
        /// SetValues reads every mapped column by name from each row, so the caller's statement is
        /// expected to return all of T's mapped columns and, when T has sub-tables, the key column.
        /// </summary>
        public List<T> GetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            return Generate<T>(new DataLayerCommand(commandText));
        }

        /// <summary>
        /// IQueryMapper entry point: wraps the SQL text in a command without parameters and uses
        /// the private overload.
        /// </summary>
        public void MapHeaderIntoRecords(Type type, string sql, List<PropertyMap> fieldPropertyMap, List<SubTablePropertyMap> subTablePropertyMap,
                                         Dictionary<string, object> results, List<SubObjectMap> subObjectMaps)
        {
            MapHeaderIntoRecords(type, new DataLayerCommand(sql), fieldPropertyMap, subTablePropertyMap, results, subObjectMaps);
        }

        public void CollectSubTableData(IEnumerable<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results)
        {
            foreach (var subTableMap in subTablePropertyMap)
            {
                // The sub-table property type is treated as generic with the line type as its
                // first argument, for example List<Line> gives Line.
                var lineType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
                var linesFieldPropertyMap = GetB1PropertyIdentiferMap(lineType, B1PropertyIdentifierType.Header);
                var subObjectMaps = GetB1PropertySubObjectMap(lineType);
                // A line type with no mapped fields and no sub-objects has nothing to read, so no
                // statement runs and the headers keep their empty lists.
                if (linesFieldPropertyMap.Count == 0 && subObjectMaps.Count == 0)
                {
                    continue;
                }

                // BuildLineSql is given every loaded header and returns the statement's parameters
                // as name-to-value pairs, which are added to the command next.
                var sql = BuildLineSql(_provider.IsHanaConnection, results, linesFieldPropertyMap, subTableMap, subObjectMaps, out var parameters);
                var command = new DataLayerCommand(sql.ToString());
                foreach (var parameter in parameters)
                {
                    // Only int values use the integer overload; any other value is cast to string,
                    // which throws InvalidCastException when it is not a string.
                    if (parameter.Value is int)
                    {
                        command.AddParameter(parameter.Key, (int)parameter.Value);
                    }
                    else
                    {
                        command.AddParameter(parameter.Key, (string)parameter.Value);
                    }
                }

                using (var reader = _provider.GetRecords(command, QueryParsingOptions.Headers))
                {
                    foreach (var row in reader.Rows)
                    {
                        // The line's key is the value of its LinesPropertyUidToMatch column. If
                        // the line type maps no string, integer or enum property to that column,
                        // the key stays a fresh GUID and the lookup below throws.
                        var line = CreateFromRow(lineType, row, linesFieldPropertyMap, subObjectMaps, subTableMap.LinesPropertyUidToMatch, out var key);
                        object header;
                        // Upper-casing matches how header keys were stored, so a line key "c001"
                        // finds the header stored as "C001".
                        if (!results.TryGetValue(key.ToUpperInvariant(), out header))
                        {
                            // A line without a loaded header stops the whole load instead of being
                            // skipped.
                            throw new Exception("Could not map lines data as header result did not contain key: " + key);
                        }

                        // MapHeaderIntoRecords created this list on every header. Add is found by
                        // reflection because the list's element type is only known at run time.
                        var lines = subTableMap.PropertyInfo.GetValue(header, null);
                        subTableMap.PropertyInfo.PropertyType.GetMethod("Add").Invoke(lines, new[] { line });
                    }
                }
            }
        }

        private List<T> Generate<T>(IDataLayerCommand command) where T : IB1Object, new()
        {
            var type = typeof(T);
            var headerPropertyMap = GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Header);
            var subTablePropertyMap = GetB1PropertySubTableMap(type);
            var subObjectPropertyMap = GetB1PropertySubObjectMap(type);
            var results = new Dictionary<string, object>();

            // A type with neither mapped fields nor sub-objects runs no query and yields an empty
            // list.
            if (headerPropertyMap.Count > 0 || subObjectPropertyMap.Count > 0)
            {
                MapHeaderIntoRecords(type, command, headerPropertyMap, subTablePropertyMap, results, subObjectPropertyMap);
            }

            // Lines are fetched only when there are headers to attach them to.
            if (subTablePropertyMap.Count > 0 && results.Count > 0)
            {
                CollectSubTableData(subTablePropertyMap, results);
            }

            // Dictionary does not document an enumeration order, so callers should not rely on the
            // results following the query's row order.
            return results.Values.Cast<T>().ToList();
        }

        private void MapHeaderIntoRecords(Type type, IDataLayerCommand command, List<PropertyMap> fieldPropertyMap, List<SubTablePropertyMap> subTablePropertyMap,
                                          Dictionary<string, object> results, List<SubObjectMap> subObjectMaps)
        {
            // Only the first sub-table's header column becomes the key, and lines of every
            // sub-table are matched against it. Without sub-tables the key column is null and each
            // row gets a GUID key.
            var headerUid = subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null;

            using (var reader = _provider.GetRecords(command, QueryParsingOptions.Headers))
            {
                foreach (var row in reader.Rows)
                {
                    var header = CreateFromRow(type, row, fieldPropertyMap, subObjectMaps, headerUid, out var key);
                    foreach (var subTableMap in subTablePropertyMap)
                    {
                        // Every sub-table list starts empty on every header, so lines can be
                        // appended later and headers without lines still hold an empty list. The
                        // property type needs a parameterless constructor.
                        subTableMap.PropertyInfo.SetValue(header, Activator.CreateInstance(subTableMap.PropertyInfo.PropertyType), null);
                    }

                    // Add throws ArgumentException when two rows share a key regardless of case,
                    // for example "A1" and "a1".
                    results.Add(key.ToUpperInvariant(), header);
                }
            }
        }

        private static object CreateFromRow(Type type, IDataLayerReaderRow row, List<PropertyMap> propertyMap, List<SubObjectMap> subObjectMaps,
                                            string keyUid, out string key)
        {
            var instance = Activator.CreateInstance(type);
            key = SetValues(row, instance, propertyMap, keyUid);

            foreach (var subObjectMap in subObjectMaps)
            {
                var subObject = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                subObjectMap.PropertyInfo.SetValue(instance, subObject, null);
                // Sub-objects are read from the same row with no key column, so their returned key
                // is discarded. Their own sub-objects and sub-tables are not filled.
                SetValues(row, subObject, GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Header), null);
            }

            return instance;
        }

        /// <summary>
        /// Sets the mapped properties from the row and returns the value of column keyUid (a
        /// string, integer or enum column); without one the key is a new GUID, so every row is
        /// kept.
        /// </summary>
        private static string SetValues(IDataLayerReaderRow row, object instance, IEnumerable<PropertyMap> propertyMap, string keyUid)
        {
            // The default key is a fresh GUID, which keeps rows apart when no key column applies.
            var key = Guid.NewGuid().ToString();

            foreach (var map in propertyMap)
            {
                var uid = map.PropertyIdentifier.Uid;
                // The match ignores case, so a B1SubTable naming "code" matches a B1Field "Code".
                var isKey = keyUid != null && string.Equals(keyUid, uid, StringComparison.OrdinalIgnoreCase);
                object value;

                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        value = row.GetValueAsString(uid);
                        if (isKey) key = (string)value;
                        break;
                    case B1ValueType.Integer:
                    case B1ValueType.Enum:
                        value = row.GetValueAsInteger(uid);
                        // Invariant formatting keeps keys culture-independent, so 1234 always
                        // becomes "1234".
                        if (isKey) key = ((int)value).ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1ValueType.Double:
                        value = row.GetValueAsDouble(uid);
                        break;
                    case B1ValueType.Decimal:
                        value = row.GetValueAsDecimal(uid);
                        break;
                    case B1ValueType.DateTime:
                        value = row.GetValueAsDateTime(uid);
                        break;
                    case B1ValueType.Boolean:
                        value = row.GetValueAsBoolean(uid);
                        break;
                    case B1ValueType.B1Time:
                        // The time is read as text and left-padded to four digits before being
                        // passed to the property type's string constructor, so 930 becomes "0930".
                        value = Activator.CreateInstance(map.PropertyInfo.PropertyType, row.GetValueAsString(uid).PadLeft(4, '0'));
                        break;
                    case B1ValueType.NullableInteger:
                        // The nullable cases check DBNull first, so a null column yields null
                        // instead of going through the typed getter.
                        value = row.IsDbNull(uid) ? (int?)null : row.GetValueAsInteger(uid);
                        break;
                    case B1ValueType.NullableFloat:
                        value = row.IsDbNull(uid) ? (double?)null : row.GetValueAsDouble(uid);
                        break;
                    case B1ValueType.NullableCurrency:
                        value = row.IsDbNull(uid) ? (decimal?)null : row.GetValueAsDecimal(uid);
                        break;
                    case B1ValueType.NullableDateTime:
                        value = row.IsDbNull(uid) ? (DateTime?)null : row.GetValueAsDateTime(uid);
                        break;
                    case B1ValueType.NullableYesNoLetter:
                        value = row.IsDbNull(uid) ? (bool?)null : row.GetValueAsBoolean(uid);
                        break;
                    case B1ValueType.Object:
                        value = row.IsDbNull(uid) ? null : row.GetValueAsObject(uid);
                        break;
                    // Value types with no case here, such as Hour or ReadOnly, throw and end the
                    // whole read.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // A key column may only be a string, integer or enum; any other type throws here
                // before the property is set.
                if (isKey && !(map.ValueType == B1ValueType.String || map.ValueType == B1ValueType.Integer || map.ValueType == B1ValueType.Enum))
                {
                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                }

                map.PropertyInfo.SetValue(instance, value, null);
            }

            return key;
        }
    }
}
