/*
 * Makes sure a SQL Server database named by Tables.DatabaseName exists with the expected tables
 * and columns, then hands out a connection to it. ConnectToDatabase drives the sequence. It builds
 * a server-level connection, creates the database and any missing tables, adds columns that older
 * schemas lack, then swaps in a connection that names the database and records success in a static
 * flag. All schema steps share the static _connection field. Each helper opens that connection for
 * one command and closes it again, so it must be closed between calls. Table and column names come
 * from the nested Tables constants and are placed directly into the SQL text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using VELREVIK.Model;

namespace VELREVIK.Control
{
    public class DatabaseController
    {
        /// <summary>
        /// Constant table and column names used to build every SQL statement in this class; each
        /// value must match the real name in the database, since it is placed into the SQL text as
        /// written.
        /// </summary>
        public struct Tables
        {
            /// <summary>
            /// The database created by VerifyDatabaseExistAndCreateIfNot and named in connection
            /// strings; the CREATE DATABASE text and some USE statements write the same name
            /// literally, so a rename has to change them too.
            /// </summary>
            public const string DatabaseName = "VELREVIK";
            public struct Company
            {
                public const string Uid = "Company";

                public struct Fields
                {
                    public const string Id = "Id";
                    public const string Username = "Username";
                    public const string Password = "Password";
                    public const string DatabaseName = "DatabaseName";
                    public const string HumanName = "HumanName";
                    public const string RemoteAccess = "RemoteAccess";
                    public const string OverwrittenGuid = "OverwrittenGuid";
                }
            }

            public struct Config
            {
                public const string Uid = "Config";

                public struct Fields
                {
                    public const string Id = "Id";
                    public const string Guid = "Guid";                 
                    public const string RemoteAccessUri = "RemoteAccessUri";
                    public const string RemoteAccessPassword = "RemoteAccessPassword";
                }
            }

            public struct ExtendedStorage
            {
                public const string Uid = "ExtendedStorage";

                public struct Fields
                {
                    public const string Key = "Key";
                    public const string Value = "Value";
                }
            }

            public struct PluginTable
            {
                public const string Uid = "Plugins";

                public struct Fields
                {
                    public const string Identifier = "Identifier";
                    public const string Name = "Name";
                    public const string Binary = "Binary";
                    public const string Version = "Version";
                    public const string Dlls = "Dlls";
                    public const string Description = "Description";
                    public const string MoreInformation = "MoreInformation";
                    public const string RequireLicense = "RequireLicense";
                    public const string PartnerName = "PartnerName";
                    public const string PartnerEmail = "PartnerEmail";
                    public const string ParentMinVersion = "ParentMinVersion";
                    public const string IsElderixPlugin = "IsElderixPlugin";
                    public const string Is64BitPlugin = "Is64BitPlugin";
                }
            }

            public struct Schedules
            {
                public const string Uid = "Schedules";

                public struct Fields
                {
                    public const string Id = "Id";
                    public const string Name = "Name";
                    public const string ComponentName = "ComponentName";
                    public const string RecuringType = "RecuringType";
                    public const string EndType = "EndType";
                    public const string StartDate = "StartDate";
                    public const string Interval = "Interval";
                    public const string EndDate = "EndDate";
                    public const string Monday = "Monday";
                    public const string Tuesday = "Tuesday";
                    public const string Wednesday = "Wednesday";
                    public const string Thursday = "Thursday";
                    public const string Friday = "Friday";
                    public const string Saturday = "Saturday";
                    public const string Sunday = "Sunday";
                    public const string DayInMonth = "DayInMonth";
                    public const string CompanyId = "CompanyId";
                    public const string ComponentRelativePath = "ComponentRelativePath";
                    public const string SuccessEmail = "SuccessEmail";
                    public const string ErrorEmail = "ErrorEmail";
                    public const string LastUpdated = "LastUpdated";
                    public const string ConfigurationId = "ConfigurationId";
                    public const string KillIfNotFinished = "KillIfNotFinished";
                    public const string RetryCountBeforeKill = "RetryCountBeforeKill";
                }
            }

        }

        /// <summary>
        /// Shared by all schema helpers and DoesTableExist. During verification it has no database
        /// part and relies on USE statements; after success it is replaced by one that names the
        /// database.
        /// </summary>
        private static SqlConnection _connection = null;
        /// <summary>
        /// Once true, ConnectToDatabase returns the cached connection and skips every schema check
        /// until ClearCache resets it.
        /// </summary>
        private static Boolean _connectionOk = false;

        /// <summary>
        /// Forces the next ConnectToDatabase call to rebuild the connection and run all existence
        /// and column checks again.
        /// </summary>
        public static void ClearCache()
        {
            _connectionOk = false;
        }

        /// <summary>
        /// Returns the cached connection, or null after a failure that was shown to the user. With
        /// handleException false, or when the process is not interactive, a failure is wrapped and
        /// rethrown instead.
        /// </summary>
        public static SqlConnection ConnectToDatabase(DatabaseInformation databaseInformation, Boolean handleException = true)
        {
            if (!_connectionOk)
            {
                try
                {
                    // Leaves out the database part so the connection can open even before the
                    // database exists; the schema steps below switch to it with USE.
                    _connection = new SqlConnection(CreateConnectionString(databaseInformation, false));

                    // Must run before the column checks. If a table were missing, COL_LENGTH would
                    // return NULL and the following ALTER TABLE would fail on the absent table.
                    VerifyDatabaseExistAndCreateIfNot(databaseInformation);
                    // The column checks add columns to tables created by older schemas; on a
                    // freshly created table they mostly find the column present and do nothing.
                    VerifyDatabaseColumnsForB1Time();
                    VerifyDatabaseColumns64BitProcess();
                    VerifyDatabaseColumnsKillIfNotFinished();
                    VerifyDatabaseColumnsRetryCountBeforeKill();
                    // Replaces the server-level connection with one that names the database;
                    // callers receive this one.
                    _connection = new SqlConnection(CreateConnectionString(databaseInformation, true));

                    
                    // Set only after every step above succeeded, so a partial failure leaves the
                    // next call to retry the whole sequence.
                    _connectionOk = true;
                }
                catch (Exception ex)
                {
                    _connectionOk = false;
                    
                    // Environment.UserInteractive is false when no desktop is present, for example
                    // in a Windows service; there a dialog could not be answered, so the error is
                    // thrown instead.
                    if (handleException && Environment.UserInteractive)
                    {
                        // Both sides are upper-cased so the match ignores case differences in the
                        // SQL Server message text.
                        if (ex.Message.ToUpperInvariant().Contains("CREATE DATABASE permission denied".ToUpperInvariant()))
                        {
                            DialogResult result = MessageBox.Show("Could not create VELREVIK database - do not have the permissions needed for creating a database. Please change the permissions to allow database creation. View extendend error?", "Error", MessageBoxButtons.YesNo);
                            if (result == DialogResult.Yes)
                            {
                                MessageBox.Show(ex.ToString());
                            }
                        }
                        else
                        {
                            MessageBox.Show("Could not connect to VELREVIK database: " + ex.Message);
                        }
                    }
                    else
                    {
                        // Wraps the original exception as InnerException so callers can still
                        // inspect the SQL error.
                        throw new Exception("Could not connect to database", ex);
                    }

                    // Reached only after a dialog was shown; CanConnectToDatabase turns this null
                    // into false.
                    return null;
                }
            }

            // On a cache hit this returns the connection built on the earlier successful call,
            // without contacting the server.
            return _connection;
        }

        /// <summary>
        /// Adds the HumanName, RemoteAccess and OverwrittenGuid columns to Company in one ALTER
        /// TABLE when HumanName is missing.
        /// </summary>
        private static void VerifyDatabaseColumnsForB1Time()
        {
            StringBuilder query = new StringBuilder();

            query.AppendFormat("USE [{0}]", Tables.DatabaseName);

            // Only HumanName is tested. A table that already has HumanName is left alone whether
            // or not the other two columns exist.
            query.AppendFormat(" IF COL_LENGTH('{0}','{1}') IS NULL", Tables.Company.Uid, Tables.Company.Fields.HumanName);
            query.AppendFormat(" BEGIN", Tables.Company.Uid);
            query.AppendFormat(" ALTER TABLE {0}", Tables.Company.Uid);
            query.AppendFormat(" ADD ");
            query.AppendFormat(" {0} nvarchar(128),", Tables.Company.Fields.HumanName); 
             query.AppendFormat(" {0} char(1),", Tables.Company.Fields.RemoteAccess); 
                    query.AppendFormat(" {0} nvarchar(38)", Tables.Company.Fields.OverwrittenGuid); 
            query.AppendFormat(" END");


            

            // ExecuteSqlCommand opens and closes _connection itself; this finally also leaves it
            // closed if the command fails, so the next helper can open it.
            try
            {
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
            finally 
            {
                if (_connection.State == ConnectionState.Open)
                {
                    _connection.Close();
                }
            
            }
        }


        /// <summary>
        /// Adds Is64BitPlugin to Plugins when absent. CreatePluginTable already includes the
        /// column, so a newly created table passes the check untouched.
        /// </summary>
        private static void VerifyDatabaseColumns64BitProcess()
        {
            StringBuilder query = new StringBuilder();

            query.AppendFormat("USE [{0}]", Tables.DatabaseName);

            query.AppendFormat(" IF COL_LENGTH('{0}','{1}') IS NULL", Tables.PluginTable.Uid, Tables.PluginTable.Fields.Is64BitPlugin);
            query.AppendFormat(" BEGIN", Tables.PluginTable.Fields.ParentMinVersion);
            query.AppendFormat(" ALTER TABLE {0}", Tables.PluginTable.Uid);
            query.AppendFormat(" ADD ");
            // With NOT NULL plus a default, SQL Server fills existing rows with 'N' while adding
            // the column, so older plugin rows stay valid.
            query.AppendFormat(" {0} nvarchar(1) NOT NULL DEFAULT 'N' ", Tables.PluginTable.Fields.Is64BitPlugin); 
            query.AppendFormat(" END");


            

            try
            {
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
            finally
            {
                if (_connection.State == ConnectionState.Open)
                {
                    _connection.Close();
                }

            }
        }

        /// <summary>
        /// CreateSchedulesTable does not define KillIfNotFinished, so this step adds it to new and
        /// old Schedules tables alike.
        /// </summary>
        private static void VerifyDatabaseColumnsKillIfNotFinished()
        {
            StringBuilder query = new StringBuilder();

            query.AppendFormat("USE [{0}]", Tables.DatabaseName);

            query.AppendFormat(" IF COL_LENGTH('{0}','{1}') IS NULL", Tables.Schedules.Uid, Tables.Schedules.Fields.KillIfNotFinished);
            query.AppendFormat(" BEGIN");
            query.AppendFormat(" ALTER TABLE {0}", Tables.Schedules.Uid);
            query.AppendFormat(" ADD ");
            // Existing schedule rows receive 'N' as the column is added, which satisfies NOT NULL.
            query.AppendFormat(" {0} nvarchar(1) NOT NULL DEFAULT 'N' ", Tables.Schedules.Fields.KillIfNotFinished); 
            query.AppendFormat(" END");


            

            try
            {
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
            finally
            {
                if (_connection.State == ConnectionState.Open)
                {
                    _connection.Close();
                }

            }
        }

        /// <summary>
        /// Like KillIfNotFinished, RetryCountBeforeKill is absent from the CREATE TABLE and comes
        /// only from this step.
        /// </summary>
        private static void VerifyDatabaseColumnsRetryCountBeforeKill()
        {
            StringBuilder query = new StringBuilder();

            query.AppendFormat("USE [{0}]", Tables.DatabaseName);

            query.AppendFormat(" IF COL_LENGTH('{0}','{1}') IS NULL", Tables.Schedules.Uid, Tables.Schedules.Fields.RetryCountBeforeKill);
            query.AppendFormat(" BEGIN");
            query.AppendFormat(" ALTER TABLE {0}", Tables.Schedules.Uid);
            query.AppendFormat(" ADD ");
            // Existing rows get 0; for example, a table holding three schedules ends up with
            // RetryCountBeforeKill = 0 on all three.
            query.AppendFormat(" {0} int NOT NULL DEFAULT 0", Tables.Schedules.Fields.RetryCountBeforeKill); 
            query.AppendFormat(" END");


            

            try
            {
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
            finally
            {
                if (_connection.State == ConnectionState.Open)
                {
                    _connection.Close();
                }

            }
        }


        /// <summary>
        /// Any failure shown to the user gives false. With handleException false, or in a
        /// non-interactive process, the exception propagates instead of returning false.
        /// </summary>
        public static bool CanConnectToDatabase(DatabaseInformation databaseInformation, Boolean handleException = true)
        {
            return ConnectToDatabase(databaseInformation, handleException) != null;
        }

        /// <summary>
        /// Creates the database if needed, then calls each table creator in turn; each creator
        /// checks for its own table, so a repeat run creates nothing.
        /// </summary>
        private static void VerifyDatabaseExistAndCreateIfNot(DatabaseInformation databaseInformation)
        {
            // CheckDatabaseExists uses its own server-level connection, so this test does not
            // depend on the state of _connection.
            if (!CheckDatabaseExists(databaseInformation))
            {
                try
                {
                    // Opened by hand rather than through ExecuteSqlCommand because ChangeDatabase
                    // below needs the same open connection.
                    _connection.Open();

                    string query = "CREATE DATABASE [VELREVIK]";

                    SqlCommand command = new SqlCommand(query, _connection);
                    command.ExecuteNonQuery();

                    // The effect lasts only while the connection is open; the finally block closes
                    // it, and the later steps rely on their own USE statements.
                    _connection.ChangeDatabase(Tables.DatabaseName);
                }
                finally
                {
                    if (_connection.State == ConnectionState.Open)
                    {
                        _connection.Close();
                    }
                }
            }

            // Plugins is created before the others, but the order among these five does not
            // matter, since none of the CREATE statements refers to another table.
            CreatePluginTable();
            CreateConfigTable();
            CreateSchedulesTable();
            CreateCompanyTable();
            CreateExtendedStorageTable();
        }

        /// <summary>
        /// Answers by running a query that selects the string 'true' or 'false', which
        /// Convert.ToBoolean then parses. It runs on _connection, so ConnectToDatabase must have
        /// set that field first.
        /// </summary>
        public static bool DoesTableExist(string databaseName, string tableName)
        {
            StringBuilder query = new StringBuilder();

            // Doubling ']' keeps the name inside its brackets. A null name becomes empty, which
            // makes USE fail rather than format a null.
            query.AppendFormat(" USE [{0}] ", (databaseName ?? string.Empty).Replace("]", "]]"));
            query.AppendFormat(" IF EXISTS (SELECT 1 ");
            query.AppendFormat("     FROM INFORMATION_SCHEMA.TABLES ");
            // INFORMATION_SCHEMA.TABLES is filtered by name only, so a table of that name in any
            // schema counts as existing.
            query.AppendFormat("     WHERE TABLE_NAME=@tableName) ");
            query.AppendFormat("         SELECT 'true' ");
            query.AppendFormat(" ELSE ");
            query.AppendFormat("         SELECT 'false' ");

            SqlCommand command = new SqlCommand(query.ToString(), _connection);
            command.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);

            // For example, when the Config table is present the batch selects 'true' and this
            // returns true.
            return Convert.ToBoolean(ExecuteSqlScalar(command));
        }


        /// <summary>
        /// Creates Config and seeds it with one row, Id 1 and a new GUID, only at creation time, so
        /// the GUID stays the same across later runs.
        /// </summary>
        private static void CreateConfigTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.Config.Uid))
            {
                StringBuilder query = new StringBuilder();

                query.AppendFormat("USE [{0}]", Tables.DatabaseName);
                query.AppendFormat("CREATE TABLE [dbo].[{0}](", Tables.Config.Uid);
                query.AppendFormat("[{0}] [int],", Tables.Config.Fields.Id);
                query.AppendFormat("[{0}] [nvarchar](38),", Tables.Config.Fields.Guid);
                query.AppendFormat("[{0}] [nvarchar](max),", Tables.Config.Fields.RemoteAccessUri);
                query.AppendFormat("[{0}] [nvarchar](254)", Tables.Config.Fields.RemoteAccessPassword);
                query.AppendFormat(") ON [PRIMARY]");
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));

                query = new StringBuilder();
                query.AppendFormat("USE [{0}]", Tables.DatabaseName);
                // Guid.ToString() gives the 36-character hyphenated form, which fits the
                // nvarchar(38) Guid column.
                query.AppendFormat("INSERT INTO [{0}] ({1}, {2}) VALUES ({3}, '{4}')", Tables.Config.Uid, Tables.Config.Fields.Id, Tables.Config.Fields.Guid, 1, Guid.NewGuid());
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }
        

        /// <summary>
        /// Creates the plugin store with the assembly bytes in varbinary(max). A UNIQUE Identifier
        /// makes a second insert with the same identifier fail.
        /// </summary>
        private static void CreatePluginTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.PluginTable.Uid))
            {
                StringBuilder query = new StringBuilder();

                query.AppendFormat("USE [{0}]", Tables.DatabaseName);
                query.AppendFormat("CREATE TABLE [dbo].[{0}](", Tables.PluginTable.Uid);
                query.AppendFormat("[{0}] [nvarchar](100) NOT NULL UNIQUE,", Tables.PluginTable.Fields.Identifier);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.Name);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.Description);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.MoreInformation);
                query.AppendFormat("[{0}] [varbinary](max) NOT NULL,", Tables.PluginTable.Fields.Binary);
                query.AppendFormat("[{0}] [nvarchar](50) NOT NULL,", Tables.PluginTable.Fields.Version);
                query.AppendFormat("[{0}] [nvarchar](max) NOT NULL,", Tables.PluginTable.Fields.Dlls);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.PartnerName);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.PartnerEmail);
                query.AppendFormat("[{0}] [nvarchar](50) NOT NULL,", Tables.PluginTable.Fields.ParentMinVersion);
                query.AppendFormat("[{0}] [nvarchar](1) NOT NULL,", Tables.PluginTable.Fields.IsElderixPlugin);
                // Included here, so VerifyDatabaseColumns64BitProcess finds the column on a new
                // table and skips its ALTER.
                query.AppendFormat("[{0}] [nvarchar](1) NOT NULL,", Tables.PluginTable.Fields.Is64BitPlugin);
                query.AppendFormat("[{0}] [nvarchar](1) NOT NULL", Tables.PluginTable.Fields.RequireLicense);
                query.AppendFormat(") ON [PRIMARY]");
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }

        /// <summary>
        /// Creates the schedule table without KillIfNotFinished and RetryCountBeforeKill;
        /// ConnectToDatabase adds those two columns right after the table exists.
        /// </summary>
        private static void CreateSchedulesTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.Schedules.Uid))
            {
                StringBuilder query = new StringBuilder();

                query.AppendFormat(" USE [VELREVIK]");
                query.AppendFormat(" CREATE TABLE [dbo].[{0}](", Tables.Schedules.Uid);
                // IDENTITY(1,1) numbers rows 1, 2, 3 and so on, so inserts must leave Id out.
                query.AppendFormat(" [{0}] [int] IDENTITY(1,1) PRIMARY KEY,", Tables.Schedules.Fields.Id);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.Name);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.ComponentName);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.RecuringType);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.EndType);
                query.AppendFormat(" [{0}] [datetime] NOT NULL,", Tables.Schedules.Fields.StartDate);
                query.AppendFormat(" [{0}] [datetime] NOT NULL,", Tables.Schedules.Fields.EndDate);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Monday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Tuesday);

                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Wednesday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Thursday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Friday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Saturday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Sunday);
                query.AppendFormat(" [{0}] [int] NOT NULL, ", Tables.Schedules.Fields.DayInMonth);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.CompanyId);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.Interval);
                query.AppendFormat(" [{0}] [datetime] NOT NULL, ", Tables.Schedules.Fields.LastUpdated);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.ComponentRelativePath);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.SuccessEmail);
                query.AppendFormat(" [{0}] [nvarchar](100) NOT NULL,", Tables.Schedules.Fields.ConfigurationId);
                query.AppendFormat(" [{0}] [nvarchar](254)) ON [PRIMARY]", Tables.Schedules.Fields.ErrorEmail);
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            
            }
        }

        /// <summary>
        /// Includes HumanName, RemoteAccess and OverwrittenGuid at creation, so
        /// VerifyDatabaseColumnsForB1Time does nothing on a new table.
        /// </summary>
        private static void CreateCompanyTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.Company.Uid))
            {
                StringBuilder query = new StringBuilder();

                query.AppendFormat(" USE [VELREVIK]");
                query.AppendFormat(" CREATE TABLE [dbo].[{0}](", Tables.Company.Uid);
                // Server-generated identity key, starting at 1.
                query.AppendFormat(" [{0}] [int] IDENTITY(1,1) PRIMARY KEY,", Tables.Company.Fields.Id);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Company.Fields.Username);
                query.AppendFormat(" [{0}] [nvarchar](3000) NOT NULL,", Tables.Company.Fields.Password);
                query.AppendFormat(" [{0}] [nvarchar](128),", Tables.Company.Fields.HumanName);
                query.AppendFormat(" [{0}] [char](1),", Tables.Company.Fields.RemoteAccess);
                query.AppendFormat(" [{0}] [nvarchar](38),", Tables.Company.Fields.OverwrittenGuid);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL", Tables.Company.Fields.DatabaseName);
                query.AppendFormat(" ) ON [PRIMARY]");
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }

        /// <summary>
        /// Creates a key/value table. The constraint added in the same batch rejects a second row
        /// with an existing Key, so each key holds at most one value.
        /// </summary>
        private static void CreateExtendedStorageTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.ExtendedStorage.Uid))
            {
                StringBuilder query = new StringBuilder();

                query.AppendFormat(" USE [VELREVIK]");
                query.AppendFormat(" CREATE TABLE [dbo].[{0}](", Tables.ExtendedStorage.Uid);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.ExtendedStorage.Fields.Key);
                query.AppendFormat(" [{0}] [nvarchar](max) NOT NULL", Tables.ExtendedStorage.Fields.Value);
                query.AppendFormat(" ) ON [PRIMARY]");
                // Runs in the same batch as CREATE TABLE, so the table exists before the
                // constraint is added.
                query.AppendFormat("ALTER TABLE [dbo].[{0}] ADD CONSTRAINT UniqueKey UNIQUE([{1}])", Tables.ExtendedStorage.Uid, Tables.ExtendedStorage.Fields.Key);
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }


        /// <summary>
        /// Queries sys.databases at server level; ExecuteScalar returns null when no row matches,
        /// which this method reports as false.
        /// </summary>
        public static bool CheckDatabaseExists(DatabaseInformation databaseInformation)
        {
            string query;

            // A separate connection without the database part, since the database may not exist
            // yet.
            SqlConnection con = new SqlConnection(CreateConnectionString(databaseInformation, false));

            query = string.Format("SELECT database_id FROM sys.databases WHERE Name = '{0}'", Tables.DatabaseName);

            return ExecuteSqlScalar(new SqlCommand(query, con)) != null;
        }

        /// <summary>
        /// Opens the command's connection, runs the statement and closes the connection even if it
        /// throws; the exception still reaches the caller. The connection must be closed on entry,
        /// because opening an already open SqlConnection throws InvalidOperationException.
        /// </summary>
        public static void ExecuteSqlCommand(SqlCommand command)
        {
            try
            {
                command.ToString();
                command.Connection.Open();
                command.ExecuteNonQuery();
            }
            finally 
            {
                // The State check avoids closing a connection that never opened, for example after
                // Open itself failed.
                if (command.Connection.State == ConnectionState.Open)
                {
                    command.Connection.Close();
                }
            
            }
                
        }

        /// <summary>
        /// Same open, run, close pattern as ExecuteSqlCommand; returns the first column of the
        /// first row, or null when there are no rows.
        /// </summary>
        public static object ExecuteSqlScalar(SqlCommand command)
        {
            try
            {
                command.Connection.Open();
                // The finally block still runs after this return, so the connection is closed
                // before the caller sees the value.
                return command.ExecuteScalar();
            }
            finally
            {
                if (command.Connection.State == ConnectionState.Open)
                {
                    command.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Builds a new, unopened connection that names the database. It is separate from the
        /// cached _connection and does not run any schema checks.
        /// </summary>
        public static SqlConnection GetConnection(DatabaseInformation databaseInformation, Boolean initalCatalog)
        {
            return new SqlConnection(CreateConnectionString(databaseInformation, true));
        }

        

        /// <summary>
        /// Builds a semicolon-separated string, e.g. user
        /// id=u;password=p;server=h;database=VELREVIK;connection timeout=15. With initalCatalog
        /// false, the database part is left out so the connection works before the database exists.
        /// </summary>
        public static string CreateConnectionString(DatabaseInformation databaseInformation, bool initalCatalog)
        { 
            StringBuilder query = new StringBuilder();

            // The user id is written in both modes; in the trusted branch no password is added.
            query.AppendFormat("user id={0};", databaseInformation.Username);

            if (databaseInformation.TrustedConnection)
            {
                query.AppendFormat("Trusted_Connection=True;");
            }
            else
            {
                query.AppendFormat("password={0};", databaseInformation.Password);
            }

            // The server is named in both modes; without it a trusted connection would go to the
            // local default instance instead of the stored server.
            query.AppendFormat("server={0};", databaseInformation.ServerUrl);

            if (initalCatalog)
            {
                query.AppendFormat("database={0};", Tables.DatabaseName);
            }

            // SqlClient reads this value as seconds to wait for the connection to open.
            query.AppendFormat("connection timeout={0}", databaseInformation.Timeout);

            return query.ToString();
        }
    }
}
