/*
 * Reads mapped objects of T through the provider's ObjectGenerator* calls or, once
 * OverrideObjectTable has produced a copy bound to another table, through a header SELECT that
 * ObjectGeneratorHelper builds for that table and the provider runs as a finished query. The table
 * choice sits in _overriddenTable and is fixed at construction, so each repository reads from one
 * source for its whole lifetime. Key lookups bind the value as a @key parameter on the provider
 * path. On the overridden path they read every row and compare the value in memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SBO.DataAccess.QueryProvider
{
    /// <summary>
    /// Object generator of a provider: reads the objects of T through the provider's
    /// ObjectGenerator* methods, or, when the table is overridden, from a SELECT built on the
    /// overriding table.
    /// </summary>
    public class SqlRepository<T> : IBasicObjectGeneratorFromDBTable<T> where T : IB1Object, new()
    {
        private readonly IDataLayerProvider _provider;
        /// <summary>
        /// Null means the class's own table. Only the private constructor sets it, called by
        /// OverrideObjectTable.
        /// </summary>
        private readonly string _overriddenTable;

        public SqlRepository(IDataLayerProvider provider)
            : this(provider, null)
        {
        }

        private SqlRepository(IDataLayerProvider provider, string overriddenTable)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            _provider = provider;
            _overriddenTable = overriddenTable;
        }

        public List<T> GetRecords()
        {
            return _overriddenTable == null
                ? _provider.ObjectGeneratorGetRecords<T>()
                : GetRecordsFromOverriddenTable(null);
        }

        public List<T> GetRecords(string whereCondition)
        {
            return _overriddenTable == null
                ? _provider.ObjectGeneratorGetRecords<T>(whereCondition)
                : GetRecordsFromOverriddenTable(whereCondition);
        }

        public List<T> GetRecords(string whereCondition, List<IDataLayerCommandParameter> parameters)
        {
            if (_overriddenTable != null)
            {
                // The overridden path hands the provider a finished SQL string with no parameter
                // list, so the parameters would have nowhere to bind.
                throw new NotSupportedException("Parameters cannot be combined with an overridden table");
            }

            return _provider.ObjectGeneratorGetRecords<T>(whereCondition, parameters);
        }

        public T GetRecordByKey(string field, string value)
        {
            return GetRecordByKey(field, DataLayerCommandParameter.CreateParameter("@key", value), value);
        }

        public T GetRecordByKey(string field, int value)
        {
            return GetRecordByKey(field, DataLayerCommandParameter.CreateParameter("@key", value), value);
        }

        public IBasicObjectGeneratorFromDBTable<T> OverrideObjectTable(string table)
        {
            // Returns a new repository on the same provider and leaves this instance on its own
            // table. Passing null gives a repository that reads the class's own table again.
            return new SqlRepository<T>(_provider, table);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Each enumeration runs a fresh read of all rows. Nothing is cached between
            // enumerations.
            return GetRecords().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private T GetRecordByKey(string field, IDataLayerCommandParameter parameter, object value)
        {
            if (_overriddenTable != null)
            {
                // The overridden path has no parameter binding; the key is compared in memory.
                var map = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Header)
                    .FirstOrDefault(x => string.Equals(x.PropertyIdentifier.Uid, field, StringComparison.OrdinalIgnoreCase));
                if (map == null)
                {
                    throw new ArgumentException(string.Format("{0} has no property mapped to {1}", typeof(T).Name, field), "field");
                }

                // Equals compares the boxed values, so the key's type must match the property's
                // type. An int key of 5 never matches a property that holds the string "5".
                return GetRecords().FirstOrDefault(x => Equals(map.PropertyInfo.GetValue(x, null), value));
            }

            // The field is quoted as an identifier, and any closing quote inside it is doubled so
            // it cannot end the identifier early. On HANA, CardCode becomes "CardCode"; elsewhere,
            // ab]c becomes [ab]]c.
            var column = _provider.IsHanaConnection
                ? "\"" + field.Replace("\"", "\"\"") + "\""
                : "[" + field.Replace("]", "]]") + "]";
            var whereCondition = "WHERE " + column + " = " + parameter.Name;

            // Every matching row is read, but only the first is returned. When no row matches, the
            // result is default, which is null for a reference type.
            return _provider.ObjectGeneratorGetRecords<T>(whereCondition, new List<IDataLayerCommandParameter> { parameter }).FirstOrDefault();
        }

        private List<T> GetRecordsFromOverriddenTable(string whereCondition)
        {
            var type = typeof(T);
            var sql = ObjectGeneratorHelper.BuildHeaderSql(_provider.IsHanaConnection,
                                                           whereCondition,
                                                           ObjectGeneratorHelper.GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Header),
                                                           new B1Table(_overriddenTable),
                                                           ObjectGeneratorHelper.GetB1PropertySubObjectMap(type));

            return _provider.ObjectGeneratorGetRecordsFromQuery<T>(sql.ToString());
        }
    }
}
