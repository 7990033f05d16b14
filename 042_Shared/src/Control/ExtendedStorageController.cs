/*
 * Reads and writes key-value rows of the ExtendedStorage table in the VELREVIK database, and keeps
 * an in-memory list of those rows. Reads go through GetExtendedStorageAsList, which loads the
 * table once through GetExtendedStorageFromDatabase and then serves the same list. Each insert,
 * update and delete runs a parameterized command and then calls ClearCache, so the next read
 * reloads. Every command takes its connection settings from GetConnection. IsReadyForConnection
 * and CanConnect let callers check the credentials first.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using VELREVIK.Control;
using VELREVIK.Model;
using Shared.LRF;
using Shared.Model;
using DatabaseInformationController = SBO.QuariFen.Control.DatabaseInformationController;
using SBO.UI;

namespace Shared.Control
{
    /// <summary>
    /// Cache of every key-value row in the VELREVIK database, loaded on first read and dropped
    /// after each write so the next read reloads it.
    /// </summary>
    [System.Obsolete("Use DataStorage instead")]
    public static class ExtendedStorageController
    {
        /// <summary>
        /// Null means not loaded. An empty list means either a table with no rows or a failed
        /// connection check, and it stays cached until ClearCache runs.
        /// </summary>
        private static List<ExtendedStorage> _extendedStorages;

        /// <summary>
        /// Returns the first row whose key equals the argument by case-sensitive string comparison,
        /// or null when none matches.
        /// </summary>
        public static ExtendedStorage GetExtendedStorageByKey(string key)
        {
            return GetExtendedStorageAsList().FirstOrDefault(x => x.Key == key);
        }

        /// <summary>
        /// Every caller gets the same list instance until the cache is cleared. Changes a caller
        /// makes to it are seen by later reads but are never written to the database.
        /// </summary>
        public static List<ExtendedStorage> GetExtendedStorageAsList()
        {
            return _extendedStorages ?? (_extendedStorages = GetExtendedStorageFromDatabase());
        }

        public static void ClearCache()
        {
            _extendedStorages = null;
        }

        /// <summary>
        /// Inserts a row under a freshly generated GUID key and returns that key, which is how the
        /// caller learns it. The AppendFormat calls below without format items append their text
        /// unchanged.
        /// </summary>
        public static string SaveExtendedStorageValue(string value)
        {
            var generatedKey = System.Guid.NewGuid().ToString();
            var sql = new StringBuilder();
            // USE switches the command to the VELREVIK database so the unqualified table name
            // resolves there.
            sql.AppendFormat("USE [{0}]", "VELREVIK");
            sql.AppendFormat("INSERT INTO [dbo].[{0}](", "ExtendedStorage");
            sql.AppendFormat("[{0}], ", "Key");
            sql.AppendFormat("[{0}])", "Value");
            sql.AppendFormat("VALUES(", new object[] { });
            sql.AppendFormat("@KeyGuid,", new object[] { });
            sql.AppendFormat("@Value)", new object[] { });
            var sqlCommand = new SqlCommand(sql.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
            sqlCommand.Parameters.Add("@KeyGuid", System.Data.SqlDbType.NVarChar).Value = generatedKey;
            sqlCommand.Parameters.Add("@Value", System.Data.SqlDbType.NVarChar).Value = value;
            DatabaseController.ExecuteSqlCommand(sqlCommand);
            // Dropping the cache here makes the next read reload and include the new row.
            ClearCache();
            return generatedKey;
        }

        /// <summary>
        /// Overwrites the value of the row whose key matches extendedStorage.Key. When no row
        /// matches, the statement affects no rows.
        /// </summary>
        public static void UpdateExtendedStorageValue(ExtendedStorage extendedStorage)
        {
            var sql = new StringBuilder();
            sql.AppendFormat("USE [{0}]", "VELREVIK");
            sql.AppendFormat("UPDATE [dbo].[{0}] SET", "ExtendedStorage");
            sql.AppendFormat(" [{0}] = @Value ", "Value");
            sql.AppendFormat(" WHERE [{0}] = @Id", "Key");
            var sqlCommand = new SqlCommand(sql.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
            sqlCommand.Parameters.Add("@Id", System.Data.SqlDbType.NVarChar).Value = extendedStorage.Key;
            sqlCommand.Parameters.Add("@Value", System.Data.SqlDbType.NVarChar).Value = extendedStorage.Value;
            DatabaseController.ExecuteSqlCommand(sqlCommand);
            ClearCache();
        }

        public static void DeleteExtendedStorageValue(string key)
        {
            var sqlCommand = new SqlCommand(
                string.Format("DELETE FROM [dbo].[{0}] WHERE [{1}] = @Key",
                              "ExtendedStorage",
                              "Key"),
                DatabaseController.ConnectToDatabase(GetConnection(), true));
            // A null key is sent as an empty string, so it deletes only rows whose key is empty.
            sqlCommand.Parameters.Add("@Key", System.Data.SqlDbType.NVarChar).Value = key ?? string.Empty;
            DatabaseController.ExecuteSqlCommand(sqlCommand);
            ClearCache();
        }

        /// <summary>
        /// Opens its own connection, reads every row and closes the connection in finally, also
        /// when the query throws.
        /// </summary>
        private static List<ExtendedStorage> GetExtendedStorageFromDatabase()
        {
            // skip if no database is defined
            if (!DatabaseController.CanConnectToDatabase(GetConnection(), true)) return new List<ExtendedStorage>();

            SqlConnection databaseConnection = null;
            try
            {
                // SQL query
                var sql = new StringBuilder();
                sql.AppendFormat("USE [{0}]", "VELREVIK");
                sql.AppendFormat("SELECT [{0}], ", "Key");
                sql.AppendFormat("{0} ", "Value");
                sql.AppendFormat("FROM [dbo].[{0}]", "ExtendedStorage");

                // connection, reader and list
                databaseConnection = DatabaseController.ConnectToDatabase(GetConnection(), true);
                var extendedStorageAsList = new List<ExtendedStorage>();
                databaseConnection.Open();
                var reader = new SqlCommand(sql.ToString(), databaseConnection).ExecuteReader();

                //build list
                while (reader.Read())
                {
                    var key = reader["Key"].ToString();
                    // A NULL column comes back as DBNull, whose ToString gives an empty string, so
                    // such rows are kept with an empty key or value.
                    var value = reader["Value"].ToString();
                    extendedStorageAsList.Add(new ExtendedStorage(key, value));
                }
                return extendedStorageAsList;
            }
            finally
            {
                if (databaseConnection != null && databaseConnection.State == System.Data.ConnectionState.Open)
                    databaseConnection.Close();
            }
        }

        /// <summary>
        /// When CanConnect fails, shows a message, opens the form for entering SQL credentials and
        /// returns false. Otherwise it obtains a connection with the current settings, closes it
        /// and returns true.
        /// </summary>
        public static bool IsReadyForConnection()
        {
            if (!CanConnect())
            {
                Notification.MessageBox(Translation.YouHaveNotProvidedCredentialsForConnectingToTheSqlServerPleaseProvideCredentialsUsingSetDatabaseInformation);
                SBO.QuariFen.View.DatabaseInformationInternalForm.OpenForm();
                return false;
            }
            DatabaseController.ConnectToDatabase(GetConnection(), true).Close();
            return true;
        }

        // note that timeout is hard coded in this implementation
        private static DatabaseInformation GetConnection()
        {
            var databaseInformation = DatabaseInformationController.GetDatabaseInformation();
            // Username, password, server and the integrated-security flag are copied from the
            // stored information. The timeout argument is always 30, whatever was stored.
            return new DatabaseInformation(databaseInformation.DatabaseUsername, databaseInformation.DatabasePassword, databaseInformation.Server, databaseInformation.UseIntegratedSecurity, 30);
        }

        /// <summary>
        /// Any exception from reading or testing the stored information is swallowed and reported
        /// as false.
        /// </summary>
        public static bool CanConnect()
        {
            try
            {
                if (DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation()).CanConnect)
                    return true;
            }
            catch { /*ignored*/}

            return false;
        }
    }
}
