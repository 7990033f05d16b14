/*
 * Maps classes to tables by reading their attributes through reflection, and writes the SELECT
 * texts used to load them. The GetB1Property methods turn a type's properties into PropertyMap,
 * SubTablePropertyMap and SubObjectMap lists, and GetInformationFromClassAttribute gives the table
 * name. BuildHeaderSql uses those lists and the class attribute to select the header rows.
 * BuildLineSql then needs the loaded headers, keyed in a dictionary, to select the matching rows
 * of one child table, and it returns the parameter values its IN list refers to. Identifiers are
 * quoted HANA style or SQL Server style, depending on isHana.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SBO
{
    /// <summary>
    /// Reads the mapping attributes of a class (B1Table/B1Udo/B1Data on the class, B1Field/
    /// B1DataColumn, B1SubTable and B1SubObject on its properties) and builds the SELECT
    /// statements the object generators run.
    /// </summary>
    public static class ObjectGeneratorHelper
    {
        /// <summary>
        /// Both public and non-public instance properties are scanned, so a private property with a
        /// mapping attribute is mapped too; static properties are not scanned.
        /// </summary>
        private const BindingFlags PropertyFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A property bound to a column.</summary>
        public class PropertyMap
        {
            /// <summary>
            /// Pairs a property with its attribute and with the value type that GetTypeOfProperty
            /// works out from the property's CLR type.
            /// </summary>
            public PropertyMap(PropertyInfo propertyInfo, B1PropertyIdentifier propertyIdentifier, B1ValueType valueType)
            {
                PropertyInfo = propertyInfo;
                PropertyIdentifier = propertyIdentifier;
                ValueType = valueType;
            }

            public PropertyInfo PropertyInfo { get; private set; }
            public B1PropertyIdentifier PropertyIdentifier { get; private set; }
            public B1ValueType ValueType { get; private set; }
        }

        /// <summary>A list property filled with the lines of a child table.</summary>
        public class SubTablePropertyMap
        {
            public SubTablePropertyMap(PropertyInfo propertyInfo, B1SubTable subTable)
            {
                PropertyInfo = propertyInfo;
                Uid = subTable.Uid;
                HeaderPropertyUidToMatch = subTable.HeaderPropertyUidToMatch;
                LinesPropertyUidToMatch = subTable.LinesPropertyUidToMatch;
            }

            public PropertyInfo PropertyInfo { get; private set; }

            /// <summary>The child table.</summary>
            public string Uid { get; private set; }

            public string HeaderPropertyUidToMatch { get; private set; }
            public string LinesPropertyUidToMatch { get; private set; }
        }

        /// <summary>A property whose own mapped properties are read from the same row.</summary>
        public class SubObjectMap
        {
            public SubObjectMap(PropertyInfo propertyInfo)
            {
                PropertyInfo = propertyInfo;
            }

            public PropertyInfo PropertyInfo { get; private set; }
        }

        /// <summary>
        /// Field, Header and FieldFlag share one value, so this overload and a lookup by Header
        /// return the same list.
        /// </summary>
        public static List<PropertyMap> GetB1PropertyIdentiferMap(Type type)
        {
            return GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Field, true);
        }

        public static List<PropertyMap> GetB1PropertyIdentiferMap(Type type, B1PropertyIdentifierType identifierType)
        {
            return GetB1PropertyIdentiferMap(type, identifierType, true);
        }

        /// <summary>
        /// The properties of type carrying a property attribute of the given kind, in declaration
        /// order. inherit is passed to the attribute lookup, so false ignores attributes declared
        /// only on an overridden base property.
        /// </summary>
        public static List<PropertyMap> GetB1PropertyIdentiferMap(Type type, B1PropertyIdentifierType identifierType, bool inherit)
        {
            var result = new List<PropertyMap>();

            foreach (var property in type.GetProperties(PropertyFlags))
            {
                // Looking up by the abstract base type finds every derived mapping attribute on
                // the property. Only the first one whose kind matches is kept, so a property
                // carrying attributes of two kinds appears only in the list for the requested
                // kind.
                var identifier = Attribute.GetCustomAttributes(property, typeof(B1PropertyIdentifier), inherit)
                                          .Cast<B1PropertyIdentifier>()
                                          .FirstOrDefault(x => x.IdentifierType == identifierType);
                if (identifier != null)
                {
                    result.Add(new PropertyMap(property, identifier, GetTypeOfProperty(property)));
                }
            }

            return result;
        }

        public static List<SubTablePropertyMap> GetB1PropertySubTableMap(Type type)
        {
            var result = new List<SubTablePropertyMap>();

            foreach (var property in type.GetProperties(PropertyFlags))
            {
                // Attribute inheritance is always on here, unlike the three-argument property
                // lookup.
                var subTable = (B1SubTable)Attribute.GetCustomAttribute(property, typeof(B1SubTable), true);
                if (subTable != null)
                {
                    result.Add(new SubTablePropertyMap(property, subTable));
                }
            }

            return result;
        }

        public static List<SubObjectMap> GetB1PropertySubObjectMap(Type type)
        {
            // A sub-object property is only recorded here; its own mapped properties are read from
            // its type when the SQL is built.
            return type.GetProperties(PropertyFlags)
                       .Where(property => Attribute.IsDefined(property, typeof(B1SubObject), true))
                       .Select(property => new SubObjectMap(property))
                       .ToList();
        }

        /// <summary>
        /// The class attribute of type. Without a kind a table binding is preferred, then any
        /// other class attribute.
        /// </summary>
        public static B1ClassIdentifier GetInformationFromClassAttribute(Type type)
        {
            var identifiers = Attribute.GetCustomAttributes(type, typeof(B1ClassIdentifier), true).Cast<B1ClassIdentifier>().ToList();
            // UserTable shares the value of Table, so an attribute built with either one counts as
            // a table binding here.
            var identifier = identifiers.FirstOrDefault(x => x.IdentifierType == B1ClassIdentifierType.Table) ?? identifiers.FirstOrDefault();
            if (identifier == null)
            {
                // A class with no class attribute at all throws here instead of returning null.
                throw new Exception(string.Format("Class {0} has no class identifier attribute", type.FullName));
            }

            return identifier;
        }

        public static B1ClassIdentifier GetInformationFromClassAttribute(Type type, B1ClassIdentifierType identifierType)
        {
            var identifier = Attribute.GetCustomAttributes(type, typeof(B1ClassIdentifier), true)
                                      .Cast<B1ClassIdentifier>()
                                      .FirstOrDefault(x => x.IdentifierType == identifierType);
            if (identifier == null)
            {
                // Unlike the overload without a kind, no other attribute is taken as a fallback.
                throw new Exception(string.Format("Class {0} has no {1} class identifier attribute", type.FullName, identifierType));
            }

            return identifier;
        }

        /// <summary>
        /// The value type for a property's CLR type. The framework's time type (B1Time) lives
        /// above this library, so it is recognised by name.
        /// </summary>
        public static B1ValueType GetTypeOfProperty(PropertyInfo propertyInfo)
        {
            var type = propertyInfo.PropertyType;
            // This is non-null only for Nullable<T>. Those types are checked first, because a
            // nullable int is not typeof(int).
            var underlying = Nullable.GetUnderlyingType(type);

            if (underlying != null)
            {
                if (underlying == typeof(int)) return B1ValueType.NullableInteger;
                if (underlying == typeof(double)) return B1ValueType.NullableFloat;
                if (underlying == typeof(decimal)) return B1ValueType.NullableCurrency;
                if (underlying == typeof(DateTime)) return B1ValueType.NullableDateTime;
                if (underlying == typeof(bool)) return B1ValueType.NullableYesNoLetter;
                // Other nullable types, such as long? or a nullable enum, become Object.
                return B1ValueType.Object;
            }

            if (type == typeof(string)) return B1ValueType.String;
            if (type == typeof(int)) return B1ValueType.Integer;
            // Enums are tested with IsEnum, because no enum type equals typeof(int), even when its
            // underlying type is int.
            if (type.IsEnum) return B1ValueType.Enum;
            if (type == typeof(double)) return B1ValueType.Double;
            if (type == typeof(decimal)) return B1ValueType.Decimal;
            if (type == typeof(DateTime)) return B1ValueType.DateTime;
            if (type == typeof(bool)) return B1ValueType.Boolean;
            // Only the simple type name is compared, so any class named B1Time, in any namespace,
            // matches.
            if (type.Name == "B1Time") return B1ValueType.B1Time;
            return B1ValueType.Object;
        }

        /// <summary>
        /// SELECT of every mapped column of the header and its sub-objects from the class's
        /// table, followed by whereCondition as given (it carries its own WHERE).
        /// </summary>
        public static StringBuilder BuildHeaderSql(bool isHana, string whereCondition, List<PropertyMap> headerPropertyMap,
                                                   B1ClassIdentifier classAttribute, List<SubObjectMap> subObjectPropertyMap)
        {
            // Sub-object columns are looked up by Header, which shares Field's value, so they come
            // from the B1Field attributes on the sub-object's type.
            var columns = headerPropertyMap.Select(x => x.PropertyIdentifier.Uid).ToList();
            // A null sub-object list counts as empty.
            foreach (var subObject in subObjectPropertyMap ?? new List<SubObjectMap>())
            {
                columns.AddRange(GetB1PropertyIdentiferMap(subObject.PropertyInfo.PropertyType, B1PropertyIdentifierType.Header)
                                     .Select(x => x.PropertyIdentifier.Uid));
            }

            var sql = BuildSelect(isHana, columns, classAttribute.Uid);
            if (!string.IsNullOrEmpty(whereCondition))
            {
                // The condition is appended after one space, unchanged and unparameterised. For
                // example, "WHERE [Code] = 'A'" gives "SELECT [Code], [Name] FROM [@BOY_CONFIG]
                // WHERE [Code] = 'A'".
                sql.Append(' ').Append(whereCondition);
            }

            return sql;
        }

        /// <summary>
        /// SELECT of the mapped line columns from the child table, limited to the lines whose
        /// match column holds one of the loaded headers' keys. The keys are the headers' own
        /// values of HeaderPropertyUidToMatch (int, or else string), given as the parameters
        /// @p0, @p1, ... that the caller adds to its command.
        /// </summary>
        public static StringBuilder BuildLineSql(bool isHana, Dictionary<string, object> results, List<PropertyMap> linesFieldPropertyMap,
                                                 SubTablePropertyMap subTableMap, List<SubObjectMap> subObjectPropertyMap,
                                                 out Dictionary<string, object> parameters)
        {
            var columns = linesFieldPropertyMap.Select(x => x.PropertyIdentifier.Uid).ToList();
            foreach (var subObject in subObjectPropertyMap ?? new List<SubObjectMap>())
            {
                columns.AddRange(GetB1PropertyIdentiferMap(subObject.PropertyInfo.PropertyType, B1PropertyIdentifierType.Header)
                                     .Select(x => x.PropertyIdentifier.Uid));
            }

            var sql = BuildSelect(isHana, columns, subTableMap.Uid);

            // Takes one key per loaded header, read from the header object itself. Distinct drops
            // repeats, so headers that share a key produce one parameter; an int 5 and a string
            // "5" stay distinct.
            var keys = results.Select(x => GetHeaderKey(x.Key, x.Value, subTableMap.HeaderPropertyUidToMatch)).Distinct().ToList();
            parameters = new Dictionary<string, object>();
            for (var i = 0; i < keys.Count; i++)
            {
                // Names follow the order of the keys: keys 5 and 7 give @p0 = 5 and @p1 = 7.
                parameters.Add("@p" + i.ToString(CultureInfo.InvariantCulture), keys[i]);
            }

            // The match column is quoted like the selected columns, giving for example "... FROM
            // [RDR1] WHERE [DocEntry] IN (@p0,@p1)".
            sql.Append(" WHERE ").Append(Quote(isHana, subTableMap.LinesPropertyUidToMatch));
            // With no headers the list becomes IN (NULL), which no row satisfies because a
            // comparison with NULL is never true. The statement stays valid and returns no lines.
            sql.Append(keys.Count == 0 ? " IN (NULL)" : " IN (" + string.Join(",", parameters.Keys) + ")");

            return sql;
        }

        private static StringBuilder BuildSelect(bool isHana, IEnumerable<string> columns, string table)
        {
            var distinct = new List<string>();
            foreach (var column in columns)
            {
                // Columns are compared case-insensitively and the first spelling is kept, so a
                // column mapped on both the header and a sub-object is selected once.
                if (!distinct.Any(x => string.Equals(x, column, StringComparison.OrdinalIgnoreCase)))
                {
                    distinct.Add(column);
                }
            }

            // For columns DocEntry and CardCode on table ORDR this gives SELECT [DocEntry],
            // [CardCode] FROM [ORDR], or the same with double quotes for HANA.
            var sql = new StringBuilder("SELECT ");
            sql.Append(string.Join(", ", distinct.Select(x => Quote(isHana, x))));
            sql.Append(" FROM ").Append(Quote(isHana, table));
            return sql;
        }

        private static string Quote(bool isHana, string identifier)
        {
            // Embedded closing characters are doubled so the name stays one identifier: a"b
            // becomes "a""b" on HANA, and a]b becomes [a]]b] otherwise.
            return isHana
                ? "\"" + identifier.Replace("\"", "\"\"") + "\""
                : "[" + identifier.Replace("]", "]]") + "]";
        }

        private static object GetHeaderKey(string resultKey, object header, string headerPropertyUid)
        {
            // The dictionary key is used as a fallback when the header type maps no property to
            // the match column, or when that property's value is null.
            object value = resultKey;
            var map = GetB1PropertyIdentiferMap(header.GetType(), B1PropertyIdentifierType.Header)
                .FirstOrDefault(x => string.Equals(x.PropertyIdentifier.Uid, headerPropertyUid, StringComparison.OrdinalIgnoreCase));
            if (map != null)
            {
                value = map.PropertyInfo.GetValue(header, null) ?? resultKey;
            }

            if (value is int || value is Enum)
            {
                // Ints and enums become Int32, so an enum key is sent as its number; an enum value
                // whose number is 3 gives 3.
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }

            // Any other value becomes invariant-culture text, so a decimal 1.5 gives "1.5"
            // whatever the current culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
