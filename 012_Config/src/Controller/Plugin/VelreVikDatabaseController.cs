/*
 * Stores plugin packages in a Plugins table of a separate SQL Server database and reads them back,
 * keeping the list of plugin details in a static cache. Each database method first checks the
 * connection. When the database cannot be reached, it writes nothing, returns an empty result or
 * returns false. AddOrUpdatePlugin replaces an existing row by deleting it and inserting it again.
 * Every write clears the cache, so the next GetAllPlugins call reads the table again. The binary
 * package is loaded only on request, by identifier.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using VELREVIK.Control;
using VELREVIK.Model;
using Config.Model;
using SBO.QuariFen;
using SBO.QuariFen.Control;

namespace Config.Controller.Plugin
{
    public static class VelreVikDatabaseController
    {
        /// <summary>
        /// Null means not yet loaded. GetAllPlugins fills it and ResetCache clears it, and the one
        /// list is shared by all callers in the process.
        /// </summary>
        private static List<DatabasePlugin> _cachedPlugins;

        public static void AddOrUpdatePlugin(DatabasePlugin plugin, byte[] binaryData)
        {
            // Each helper below repeats this connectivity check, so one call can test the
            // connection several times. If this first check fails, nothing is written.
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                // Presence is decided by counting rows with the identifier. An update removes
                // every such row and then inserts one.
                if (IsPluginInDatabase(plugin))
                {
                    UpdatePlugin(plugin, binaryData);
                }
                else
                {
                    AddPlugin(plugin, binaryData);
                }
                ResetCache();
            }
        }

        public static DatabaseInformation GetConnection()
        {
            SBO.QuariFen.Model.DatabaseInformation databaseInformation = DatabaseInformationController.GetDatabaseInformation();

            // A new DatabaseInformation is built on each call from the server and credentials
            // stored for the host.
            return new DatabaseInformation(databaseInformation.DatabaseUsername,
                                           databaseInformation.DatabasePassword,
                                           databaseInformation.Server,
                                           databaseInformation.UseIntegratedSecurity,
                                           30);
        }

        private static void UpdatePlugin(DatabasePlugin plugin, byte[] binaryData)
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                // Delete and insert are used instead of an UPDATE statement, so every column,
                // including the binary, is rewritten.
                RemovePlugin(plugin.Identifier);
                AddPlugin(plugin, binaryData);
                ResetCache();
            }
        }

        public static void RemovePlugin(string identifier)
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                SqlCommand deleteCommand = new SqlCommand(
                    string.Format("DELETE FROM [dbo].[{0}] WHERE {1} = @Identifier", "Plugins", "Identifier"),
                    DatabaseController.ConnectToDatabase(GetConnection(), true));
                // A null identifier is sent as DBNull. Under the default ANSI null setting, the
                // WHERE clause then matches no row.
                deleteCommand.Parameters.Add("@Identifier", System.Data.SqlDbType.VarChar).Value = (object)identifier ?? DBNull.Value;

                DatabaseController.ExecuteSqlCommand(deleteCommand);

                ResetCache();
            }
        }

        public static bool IsPluginInDatabase(DatabasePlugin plugin)
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.AppendFormat("SELECT COUNT(*) ");
                queryBuilder.AppendFormat("FROM [dbo].[{0}] WHERE {1} = @Identifier", "Plugins", "Identifier");

                SqlCommand countCommand = new SqlCommand(
                    queryBuilder.ToString(),
                    DatabaseController.ConnectToDatabase(GetConnection(), true));
                countCommand.Parameters.Add("@Identifier", System.Data.SqlDbType.VarChar).Value = (object)plugin.Identifier ?? DBNull.Value;

                // Any count above zero means the plugin is present, including when the identifier
                // appears more than once.
                int amountOfPlugins = (int)DatabaseController.ExecuteSqlScalar(countCommand);
                return amountOfPlugins != 0;
            }
            return false;
        }

        private static void AddPlugin(DatabasePlugin plugin, byte[] binaryData)
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                StringBuilder queryBuilder = new StringBuilder();

                // Columns and placeholders are listed in the same order. The ParentMinVersion
                // column is filled from the @B1UPMinVersion parameter.
                queryBuilder.AppendFormat("INSERT INTO [dbo].[{0}](", "Plugins");

                queryBuilder.AppendFormat("{0}, ", "Identifier");
                queryBuilder.AppendFormat("{0}, ", "Name");
                queryBuilder.AppendFormat("{0}, ", "Description");
                queryBuilder.AppendFormat("{0}, ", "PartnerEmail");
                queryBuilder.AppendFormat("{0}, ", "MoreInformation");
                queryBuilder.AppendFormat("{0}, ", "Binary");
                queryBuilder.AppendFormat("{0}, ", "Version");
                queryBuilder.AppendFormat("{0}, ", "Dlls");
                queryBuilder.AppendFormat("{0}, ", "PartnerName");
                queryBuilder.AppendFormat("{0}, ", "IsElderixPlugin");
                queryBuilder.AppendFormat("{0}, ", "RequireLicense");
                queryBuilder.AppendFormat("{0}, ", "Is64BitPlugin");
                queryBuilder.AppendFormat("{0}) ", "ParentMinVersion");

                queryBuilder.AppendFormat("VALUES(");
                queryBuilder.AppendFormat("@PluginIdentifier,");
                queryBuilder.AppendFormat("@PluginName,");
                queryBuilder.AppendFormat("@PluginDescription,");
                queryBuilder.AppendFormat("@PartnerEmail,");
                queryBuilder.AppendFormat("@PluginMoreInformation,");
                queryBuilder.AppendFormat("@PluginBinary,");
                queryBuilder.AppendFormat("@PluginVersion,");
                queryBuilder.AppendFormat("@PluginDllName,");
                queryBuilder.AppendFormat("@PartnerName,");
                queryBuilder.AppendFormat("@IsElderixPlugin,");
                queryBuilder.AppendFormat("@PluginRequireLicense,");
                queryBuilder.AppendFormat("@Is64BitPlugin,");
                queryBuilder.AppendFormat("@B1UPMinVersion)");

                SqlCommand insertcommand = new SqlCommand(queryBuilder.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
                insertcommand.Parameters.Add("@PluginIdentifier", System.Data.SqlDbType.VarChar).Value = plugin.Identifier;
                insertcommand.Parameters.Add("@PluginName", System.Data.SqlDbType.VarChar).Value = plugin.Name;
                insertcommand.Parameters.Add("@PluginDescription", System.Data.SqlDbType.VarChar).Value = plugin.Description;
                insertcommand.Parameters.Add("@PartnerEmail", System.Data.SqlDbType.VarChar).Value = plugin.PartnerEmail;
                insertcommand.Parameters.Add("@PluginMoreInformation", System.Data.SqlDbType.VarChar).Value = plugin.MoreInformation;
                // The package goes in as SqlDbType.Binary. The three flags are stored as the
                // strings Y and N, which GetAllPluginsFromDatabase reads back by exact comparison
                // with "Y".
                insertcommand.Parameters.Add("@PluginBinary", System.Data.SqlDbType.Binary).Value = binaryData;
                // Versions are stored through Version.ToString, for example 1.2.3, and parsed back
                // with the Version constructor when read.
                insertcommand.Parameters.Add("@PluginVersion", System.Data.SqlDbType.VarChar).Value = plugin.Version.ToString();
                insertcommand.Parameters.Add("@PluginDllName", System.Data.SqlDbType.VarChar).Value = plugin.Dlls;
                insertcommand.Parameters.Add("@PartnerName", System.Data.SqlDbType.VarChar).Value = plugin.PartnerName;
                insertcommand.Parameters.Add("@IsElderixPlugin", System.Data.SqlDbType.VarChar).Value = plugin.IsElderixPlugin ? "Y" : "N";
                insertcommand.Parameters.Add("@PluginRequireLicense", System.Data.SqlDbType.VarChar).Value = plugin.RequireLicense ? "Y" : "N";
                insertcommand.Parameters.Add("@Is64BitPlugin", System.Data.SqlDbType.VarChar).Value = plugin.Is64BitPlugin ? "Y" : "N";
                insertcommand.Parameters.Add("@B1UPMinVersion", System.Data.SqlDbType.VarChar).Value = plugin.ParentMinVersion.ToString();

                DatabaseController.ExecuteSqlCommand(insertcommand);

                ResetCache();
            }
        }

        public static List<DatabasePlugin> GetAllPlugins()
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                // The cache is used only after a successful connectivity check. When the database
                // cannot be reached, an empty list is returned and the cache is left as it is.
                // Callers receive the cached list itself, not a copy, so any change they make to
                // it stays until the next write clears the cache.
                return _cachedPlugins ?? (_cachedPlugins = GetAllPluginsFromDatabase());
            }

            return new List<DatabasePlugin>();
        }

        private static void ResetCache()
        {
            _cachedPlugins = null;
        }

        private static List<DatabasePlugin> GetAllPluginsFromDatabase()
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.AppendFormat("SELECT {0}, ", "Identifier");
                queryBuilder.AppendFormat("{0}, ", "Name");
                queryBuilder.AppendFormat("{0}, ", "Version");
                queryBuilder.AppendFormat("{0}, ", "Dlls");
                queryBuilder.AppendFormat("{0}, ", "Description");
                queryBuilder.AppendFormat("{0}, ", "MoreInformation");
                queryBuilder.AppendFormat("{0}, ", "PartnerName");
                queryBuilder.AppendFormat("{0}, ", "PartnerEmail");
                queryBuilder.AppendFormat("{0}, ", "IsElderixPlugin");
                queryBuilder.AppendFormat("{0}, ", "RequireLicense");
                queryBuilder.AppendFormat("{0}, ", "Is64BitPlugin");
                queryBuilder.AppendFormat("{0} ", "ParentMinVersion");
                queryBuilder.AppendFormat("FROM [dbo].[{0}]", "Plugins");

                SqlConnection connection = DatabaseController.ConnectToDatabase(GetConnection(), true);

                List<DatabasePlugin> databasePlugins = new List<DatabasePlugin>();

                connection.Open();

                SqlCommand readcommand = new SqlCommand(queryBuilder.ToString(), connection);
                SqlDataReader reader = readcommand.ExecuteReader();

                // Columns are read by name, so their order in the SELECT does not have to match
                // the order of the DatabasePlugin constructor arguments.
                while (reader.Read())
                {
                    string identifier = reader["Identifier"].ToString();
                    string name = reader["Name"].ToString();
                    string description = reader["Description"].ToString();
                    string partnerEmail = reader["PartnerEmail"].ToString();
                    string moreInformation = reader["MoreInformation"].ToString();
                    // Version and ParentMinVersion must parse as System.Version. An empty or
                    // malformed value in any row throws, and no list is returned.
                    Version version = new Version(reader["Version"].ToString());
                    string dlls = reader["Dlls"].ToString();
                    Version parentMinVersion = new Version(reader["ParentMinVersion"].ToString());
                    string partnerName = reader["PartnerName"].ToString();
                    // Only an exact "Y" counts as true, so "y", NULL (read as an empty string) or
                    // any other value gives false.
                    bool isElderixPlugin = reader["IsElderixPlugin"].ToString() == "Y";
                    bool requireLicense = reader["RequireLicense"].ToString() == "Y";
                    bool is64BitPlugin = reader["Is64BitPlugin"].ToString() == "Y";
                    databasePlugins.Add(new DatabasePlugin(identifier, name, description, moreInformation,
                        dlls, version, parentMinVersion, partnerName, partnerEmail, isElderixPlugin, requireLicense, is64BitPlugin));
                }

                connection.Close();
                return databasePlugins;
            }

            return new List<DatabasePlugin>();
        }

        public static byte[] GetBinaryFromPluginIdentifier(string pluginIdentifier)
        {

            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                StringBuilder queryBuilder = new StringBuilder();

                queryBuilder.AppendFormat("SELECT {0} ", "Binary");
                queryBuilder.AppendFormat("FROM [dbo].[{0}] WHERE {1} = @Identifier", "Plugins", "Identifier");

                SqlCommand selectCommand = new SqlCommand(queryBuilder.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
                selectCommand.Parameters.Add("@Identifier", System.Data.SqlDbType.VarChar).Value = (object)pluginIdentifier ?? DBNull.Value;

                // The scalar result is cast directly to a byte array.
                return (byte[])DatabaseController.ExecuteSqlScalar(selectCommand);
            }
            // When the database cannot be reached, an empty array is returned, which has the same
            // length as an empty stored package.
            return new byte[0];
        }
    }
}
