/*
 * Wraps the database data sources of a B1Form's inner form in B1DBDatasource objects. It adds them
 * by table name and finds them by name or position. Name lookups are cached in a dictionary
 * created on first use, while index lookups create a new wrapper on each call. Every failure from
 * the inner form is rethrown as DbDataSourceException.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class DbDatasourceCollection
    {
        private readonly B1Form _b1Form;
        private Dictionary<string, B1DBDatasource> _cached;

        public DbDatasourceCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        public B1DBDatasource Add(string tableName)
        {
            try
            {
                var innerDbDataSource = _b1Form.InnerFormDbDataSources.Add(tableName);
                return new B1DBDatasource(innerDbDataSource);
            }
            catch (Exception)
            {
                // The original exception is discarded, and only the table name reaches the caller.
                throw new DbDataSourceException(tableName);
            }
        }

        public void AddRange(params string[] tableNames)
        {
            // Tables are added in order and the loop stops at the first failure, so the tables
            // before it stay added to the form.
            foreach (var tableName in tableNames)
            {
                Add(tableName);
            }
        }

        public B1DBDatasource this[string tableName]
        {
            get
            {
                if (_cached == null)
                {
                    _cached = new Dictionary<string, B1DBDatasource>();
                }
                B1DBDatasource result;

                // A hit returns the wrapper stored by an earlier lookup, so each name is resolved
                // against the inner form only once per collection instance.
                if (_cached.ContainsKey(tableName))
                {
                    return _cached[tableName];
                }

                try
                {
                    result = new B1DBDatasource(_b1Form.InnerFormDbDataSources.Item(tableName));
                    _cached.Add(tableName, result);
                }
                catch (Exception)
                {
                    throw new DbDataSourceException(tableName);
                }

                return result;
            }
        }

        public B1DBDatasource this[int index]
        {
            get
            {
                try
                {
                    var item = _b1Form.InnerFormDbDataSources.Item(index);
                    return new B1DBDatasource(item);
                }
                catch (Exception)
                {
                    throw new DbDataSourceException(index);
                }
            }
        }

        public int Count
        {
            get { return _b1Form.InnerFormDbDataSources.Count; }
        }
    }
}
