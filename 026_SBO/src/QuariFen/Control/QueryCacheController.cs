/*
 * Turns T-SQL text into HANA SQL through three interchangeable controllers: one converts every
 * time, one keeps a cache in an XML file beside the executable, and one keeps a cache in the
 * @BOY_SBO_QUERYCACHE user table. Each first flattens line breaks to spaces and trims, so "SELECT
 * 1\r\nFROM X" becomes "SELECT 1  FROM X", with two spaces. Both caching controllers purge entries
 * older than their version once per process before the first lookup, then look up by exact text.
 * On a miss they convert, store the new entry and return it.
 */
namespace SBO.QuariFen.Control {
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using DI;
    using Logging;
    using Model;
    using Elderix.TSQLToHANA;
    using System.Collections.Generic;

    internal static class QueryCacheNoneController {
        internal static string GetHanaFromTsql(string tsql)
        {
            tsql = tsql.Replace("\r",
                                " ")
                       .Replace("\n",
                                " ")
                       .Trim();

            // No cache is used, so every call runs the full conversion.
            return Converter.ConvertToHANA(tsql,
                                           fixCasing: true);
        }
    }

    internal static class QueryCacheFileController {
        /// <summary>
        /// Ensures the version purge runs at most once per process.
        /// </summary>
        private static bool _didRemoveOldVersions;

        // Change this if query caches should be purged, NOW
        internal const int TsqlToHanaVersion = 9;

        private static IEnumerable<FileQueryCacheHana> GetConfigurations()
        {
            return SerializationController.GetQueryCache();
        }

        internal static string GetHanaFromTsql(string tsql)
        {

            tsql = tsql.Replace("\r",
                                " ")
                       .Replace("\n",
                                " ")
                       .Trim();

            // Purging before the lookup stops entries written under an older version from being
            // matched.
            RemoveOldVersions();

            // Matching is by exact text after normalising, so queries that differ only in inner
            // spaces or casing get separate entries.
            FileQueryCacheHana cache = GetConfigurations().FirstOrDefault(x => x.Tsql == tsql);

            if (cache == null)
            {
                string hana = Converter.ConvertToHANA(tsql,
                                                      fixCasing: true);

                // The new entry is tagged with the current version so that later purges keep it.
                cache = new FileQueryCacheHana(tsql, hana, TsqlToHanaVersion);
                SerializationController.AddToQueryCache(cache);
            }

            return cache.Hana;
        }

        private static void RemoveOldVersions()
        {
            if (!_didRemoveOldVersions)
                SerializationController.ClearAllQueryCache(TsqlToHanaVersion);

            _didRemoveOldVersions = true;
        }

        #region Serialization controller

        private static class SerializationController {
            private static readonly object _lockObject = new object();
            /// <summary>
            /// Stays null until GetQueryCache first loads it; AddToQueryCache relies on that load
            /// having happened, which GetHanaFromTsql ensures by looking up before adding.
            /// </summary>
            private static List<FileQueryCacheHana> _caches;

            internal static List<FileQueryCacheHana> GetQueryCache()
            {
                if (_caches == null)
                {
                    lock (_lockObject)
                    {
                        string xmlPath = GetxmlPath();
                        if (File.Exists(xmlPath))
                        {
                            try
                            {
                                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<FileQueryCacheHana>));
                                using (TextReader tr = new StreamReader(xmlPath))
                                    _caches = (List<FileQueryCacheHana>)xmlSerializer.Deserialize(tr);
                            }
                            catch
                            {
                                // An unreadable file is deleted, and the cache starts empty rather
                                // than failing the conversion.
                                File.Delete(xmlPath);
                                _caches = new List<FileQueryCacheHana>();

                            }
                        }
                        else
                        {
                            _caches = new List<FileQueryCacheHana>();
                        }
                    }
                }

                return _caches;
            }

            /// <summary>
            /// The cache file lives in the application's startup folder.
            /// </summary>
            private static string GetxmlPath() => System.Windows.Forms.Application.StartupPath + "\\QueryCache.xml";

            internal static void AddToQueryCache(FileQueryCacheHana query)
            {
                lock (_lockObject)
                {
                    _caches.Add(query);
                    SaveCaches();
                }
            }

            private static void SaveCaches()
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<FileQueryCacheHana>));
                // The whole list is rewritten on every save; both callers hold the lock while
                // saving.
                using (TextWriter tw = new StreamWriter(GetxmlPath()))
                {
                    xmlSerializer.Serialize(tw, _caches);
                    tw.Close();
                }
            }

            internal static void ClearAllQueryCache(int currentVersion)
            {
                lock (_lockObject)
                {
                    // Only lower versions are removed: with a current version of 9, entries at 8
                    // go, while entries at 9 or higher stay.
                    GetQueryCache().RemoveAll(x => x.Version < currentVersion);
                    SaveCaches();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Uses public read-write properties and a public parameterless constructor, the shape
    /// XmlSerializer needs to read and write the entries.
    /// </summary>
    [Serializable]
    public class FileQueryCacheHana {
        private string _tsql;

        public string Tsql {
            get => _tsql;
            set => _tsql = value;
        }

        private string _hana;

        public string Hana {
            get => _hana;
            set => _hana = value;
        }

        private int _version;

        public int Version {
            get => _version;
            set => _version = value;
        }

        public FileQueryCacheHana() {

        }

        public FileQueryCacheHana(string tsql, string hana, int version) {
            Tsql = tsql;
            Hana = hana;
            Version = version;
        }
    }

    internal static class QueryCacheDatabaseController {
        private static List<QueryCache> _cachedConfigurations;
        private static bool _didRemoveOldVersions;

        /// <summary>
        /// Selects all configurations from the DB
        /// </summary>
        private static IEnumerable<QueryCache> GetConfigurations()
        {
            // Rows are read from the table once; rows added later by other sessions are not seen.
            return _cachedConfigurations ?? (_cachedConfigurations = GetDataFromDatabase());
        }

        private static List<QueryCache> GetDataFromDatabase()
        {
            return B1Recordset.ObjectGenerator<QueryCache>.GetRecords();
        }

        internal static string GetHanaFromTsql(string tsql)
        {
            // Without a HANA connection the input is returned unchanged, without even normalising
            // its line breaks.
            if (!Addon.IsHanaConnection)
                return tsql;

            tsql = tsql.Replace("\r",
                                " ")
                       .Replace("\n",
                                " ")
                       .Trim();

            RemoveOldVersions();

            var querycache = GetConfigurations().FirstOrDefault(x => x.Tsql == tsql);

            if (querycache == null)
            {

                string hana = Converter.ConvertToHANA(tsql,
                                                      fixCasing: true);

                // Version 5 matches the threshold in RemoveOldVersions, so new rows survive the
                // purge.
                querycache = new QueryCache(tsql, hana, 5);

                try
                {
                    Transactions.Start();

                    // Single quotes are doubled to fit the SQL literal, so O'Brien is written as
                    // O''Brien. A row is inserted only when no matching row exists yet.
                    if (B1Recordset.GetIntegerValueFromSQL("SELECT COUNT(*) FROM \"@BOY_SBO_QUERYCACHE\"" +
                                                           $" WHERE \"U_BOY_TSQL\" LIKE '{tsql.Replace("'", "''")}'",
                                                           QueryParsingOptions.NoneTSQL) == 0)
                        B1UserTable.AddRecordWithGuidAsCode(querycache, true);

                    // Added to the in-memory list even when the row already existed; the list is
                    // non-null here because GetConfigurations ran above.
                    _cachedConfigurations.Add(querycache);
                    Transactions.EndAndCommit();
                }
                catch (Exception exc)
                {
                    // The transaction is rolled back and the error logged, then rethrown, so a
                    // failed save fails the conversion call.
                    Transactions.EndAndRollback();
                    Log.WriteDefaultLogEntry("Error saving data to database (GetHanaFromTsql): " + exc);
                    throw;
                }
            }

            return querycache.Hana;
        }

        private static void RemoveOldVersions()
        {
            if (!_didRemoveOldVersions)
            {
                try
                {
                    B1Recordset.DoQuery("DELETE FROM \"@BOY_SBO_QUERYCACHE\"" +
                                        " WHERE \"U_BOY_VERSION\" < 5",
                                        QueryParsingOptions.NoneTSQL);
                }
                catch (Exception e)
                {
                    // A failed delete is only logged, and the flag below is still set, so it is
                    // not tried again in this process.
                    Log.WriteDefaultLogEntry("Could not remove old HANA sql's: " + e);
                }
            }

            _didRemoveOldVersions = true;
        }
    }
}
