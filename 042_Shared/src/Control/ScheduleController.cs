/*
 * Reads and writes rows of the Schedules table in the VELREVIK database through ADO.NET commands,
 * and every statement begins with a USE prefix. Each call builds its connection details from the
 * stored database information. The company is found in the Company table by matching its database
 * name. Two static caches are shared by all callers: the list of all schedules, which every
 * insert, update and delete clears, and the current company id, which is kept for the life of the
 * process once found. IsReadyForSchedules runs the connection, database and company checks in
 * order before any schedule work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELREVIK.Control;
using VELREVIK.Model;
using SBO.Logging;
using Shared.LRF;
using SBO.QuariFen.Control;
using SBO.UI;
using Shared.Model;
using System.Data.SqlClient;
using SBO.DI;

namespace Shared.Control
{
    /// <summary>
    /// All members are static and share the two cache fields below, so every caller in the process
    /// sees the same cached data.
    /// </summary>
    [Obsolete("Use RecurringScheduleController instead")]
    public static class ScheduleController
    {
        /// <summary>
        /// Clears only the schedule list and leaves _cachedId as it is, so the next GetSchedule or
        /// GetSchedules call reloads every schedule row.
        /// </summary>
        private static void ResetCache()
        {
            _cachedSchedules = null;
        }

        /// <summary>
        /// Returns null when the server can't be reached, when the id is null or empty, or when the
        /// Company table has no row for the database name. Otherwise it returns the cached schedule
        /// that matches both the configuration id and that company's id. For example, id "C1" in a
        /// database whose Company row has Id 3 matches only a schedule with CompanyId 3.
        /// </summary>
        public static ScheduleModel GetSchedule(string configurationId, string databaseName)
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                if (String.IsNullOrEmpty(configurationId))
                    return null;

                if (_cachedSchedules == null)
                {
                    // Loaded on first use and reused until ResetCache runs. It holds schedules for
                    // every company, which is why the code below filters by company.
                    _cachedSchedules = GetSchedulesFromDatabase();
                }

                // Unlike GetCompanyId, this lookup keeps no cache and queries the database on
                // every call.
                int? companyId = GetCompanyIdFromDatabaseName(databaseName);
                if (!companyId.HasValue)
                {
                    // A schedule that points at a database with no Company row is logged and
                    // treated as missing.
                    Log.WriteDefaultLogEntry("Schedule is linked to a company that no longer exist: " + databaseName);
                    return null;
                }

                // FirstOrDefault returns null when nothing matches; if several rows share both
                // ids, only the first is returned.
                return _cachedSchedules.FirstOrDefault(x => x.ConfigurationId == configurationId && x.CompanyId == companyId.Value);
            }

            return null;
        }

        /// <summary>
        /// Returns the Id of the Company row whose DatabaseName equals the argument, or null when
        /// no row matches. The finally block closes the connection if it is open, including after
        /// an exception.
        /// </summary>
        private static int? GetCompanyIdFromDatabaseName(string databaseName)
        {
            SqlConnection con = null;
            try
            {
                var sql = new StringBuilder();

                // Each statement starts with USE [VELREVIK], so it runs against that database
                // whatever the connection's default database is.
                sql.AppendFormat(" USE [{0}]", "VELREVIK");
                sql.AppendFormat(" SELECT {0} ", "Id");
                sql.AppendFormat(" FROM [dbo].[{0}]", "Company");
                sql.AppendFormat(" WHERE {0} = @DatabaseName", "DatabaseName");

                con = DatabaseController.ConnectToDatabase(GetConnection(), true);

                var command = new SqlCommand(sql.ToString(), con);
                command.Parameters.Add("@DatabaseName", System.Data.SqlDbType.NVarChar).Value = databaseName;

                con.Open();

                using (SqlDataReader rdr = command.ExecuteReader())
                {
                    // HasRows means at least one row exists; if several Company rows share the
                    // name, only the first row read is used.
                    if (rdr.HasRows)
                    {
                        rdr.Read();

                        return Convert.ToInt32(rdr["Id"]);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            finally
            {
                if (con != null && con.State == System.Data.ConnectionState.Open)
                {
                    con.Close();
                }
            }
        }
        
        /// <summary>
        /// Loads every row of the Schedules table, for all companies, into new ScheduleModel
        /// objects in the order the server returns them. The connection is closed in finally even
        /// when reading fails.
        /// </summary>
        private static List<ScheduleModel> GetSchedulesFromDatabase()
        {
            SqlConnection con = null;
            try
            {
                StringBuilder sql = new StringBuilder();

                sql.AppendFormat("USE [{0}] ", "VELREVIK");
                sql.AppendFormat("SELECT {0}, ", "Id");
                sql.AppendFormat("{0}, ", "Name");
                sql.AppendFormat("{0}, ", "ComponentName");
                sql.AppendFormat("{0}, ", "RecuringType");
                sql.AppendFormat("{0}, ", "EndType");
                sql.AppendFormat("{0}, ", "StartDate");
                sql.AppendFormat("{0}, ", "Interval");
                sql.AppendFormat("{0}, ", "EndDate");
                sql.AppendFormat("{0}, ", "Monday");
                sql.AppendFormat("{0}, ", "Tuesday");
                sql.AppendFormat("{0}, ", "Wednesday");
                sql.AppendFormat("{0}, ", "Thursday");
                sql.AppendFormat("{0}, ", "Friday");
                sql.AppendFormat("{0}, ", "Saturday");
                sql.AppendFormat("{0}, ", "Sunday");
                sql.AppendFormat("{0}, ", "KillIfNotFinished");
                sql.AppendFormat("{0}, ", "RetryCountBeforeKill");
                sql.AppendFormat("{0}, ", "DayInMonth");
                sql.AppendFormat("{0}, ", "CompanyId");
                sql.AppendFormat("{0}, ", "ConfigurationId");
                sql.AppendFormat("{0}, ", "ComponentRelativePath");
                sql.AppendFormat("{0}, ", "SuccessEmail");
                sql.AppendFormat("{0} ", "ErrorEmail");
                sql.AppendFormat("FROM [dbo].[{0}]", "Schedules");

                con = DatabaseController.ConnectToDatabase(GetConnection(), true);

                List<ScheduleModel> schedules = new List<ScheduleModel>();

                con.Open();
                using (SqlDataReader rdr = new SqlCommand(sql.ToString(), con).ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // Id and RetryCountBeforeKill are unboxed with a direct (int) cast, so
                        // those columns must hold exact int values; the other numeric columns go
                        // through Convert.ToInt32.
                        var scheduleId = (int)rdr["Id"];
                        var name = rdr["Name"].ToString();
                        var componentName = rdr["ComponentName"].ToString();
                        var recuringType = (RecuringTypeEnum)Convert.ToInt32(rdr["RecuringType"]);
                        var endType = (EndTypeEnum)Convert.ToInt32(rdr["EndType"]);
                        var startDate = Convert.ToDateTime(rdr["StartDate"]);
                        var endDate = Convert.ToDateTime(rdr["EndDate"]);
                        var interval = Convert.ToInt32(rdr["Interval"]);
                        // Day flags are stored as text, and only an exact "Y" reads as true, so
                        // "y", "N" or any other value becomes false.
                        var monday = rdr["Monday"].ToString() == "Y";
                        var tuesday = rdr["Tuesday"].ToString() == "Y";
                        var wednesday = rdr["Wednesday"].ToString() == "Y";
                        var thursday = rdr["Thursday"].ToString() == "Y";
                        var friday = rdr["Friday"].ToString() == "Y";
                        var saturday = rdr["Saturday"].ToString() == "Y";
                        var sunday = rdr["Sunday"].ToString() == "Y";
                        var dayInMonth = Convert.ToInt32(rdr["DayInMonth"]);
                        // CompanyId and ConfigurationId together are the key that GetSchedule
                        // searches on.
                        var companyId = Convert.ToInt32(rdr["CompanyId"]);
                        var serverPath = rdr["ComponentRelativePath"].ToString();
                        var successEmail = rdr["SuccessEmail"].ToString();
                        var errorEmail = rdr["ErrorEmail"].ToString();
                        var configurationId = rdr["ConfigurationId"].ToString();
                        var killIfNotFinished = rdr["KillIfNotFinished"].ToString() == "Y";
                        var retryCount = (int) rdr["RetryCountBeforeKill"];

                        // Arguments follow the ScheduleModel constructor's order, not the SELECT
                        // list; for example, serverPath comes after configurationId.
                        schedules.Add(new ScheduleModel(scheduleId, name, componentName, recuringType, endType, startDate, endDate, interval, monday, tuesday, wednesday, thursday, friday, saturday, sunday, dayInMonth, companyId, successEmail, errorEmail, configurationId, serverPath, killIfNotFinished, retryCount));
                    }
                }

                return schedules;
            }
            finally
            {
                if (con != null && con.State == System.Data.ConnectionState.Open)
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the rows with this configuration id in the logged-in company only.
        /// A null id is sent as an empty string.
        /// </summary>
        public static void Remove(string configurationId)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("USE [{0}] ", "VELREVIK");
            sql.AppendFormat("DELETE FROM [dbo].[{0}] WHERE {1} = @ConfigurationId AND {2} = @CompanyId", "Schedules", "ConfigurationId", "CompanyId");

            SqlConnection con = DatabaseController.ConnectToDatabase(GetConnection(), true);

            SqlCommand command = new SqlCommand(sql.ToString(), con);
            command.Parameters.Add("@ConfigurationId", System.Data.SqlDbType.VarChar).Value = configurationId ?? string.Empty;
            // The company id comes from GetCompanyId, which either returns its cached value or
            // looks up the logged-in company's database name once.
            command.Parameters.Add("@CompanyId", System.Data.SqlDbType.Int).Value = GetCompanyId();
            DatabaseController.ExecuteSqlCommand(command);

            // The cache is cleared after the command runs, so if ExecuteSqlCommand throws, the
            // cache keeps its old rows. InsertSchedule and UpdateSchedule clear it before running
            // instead.
            ResetCache();   // DELETE
        }

        

        /// <summary>
        /// Adds one Schedules row from the model. Day flags are stored as "Y"/"N", the enums as
        /// their int values, and the current local time as LastUpdated. The cache is cleared before
        /// the statement runs, so it is empty afterwards even if the insert fails.
        /// </summary>
        public static void InsertSchedule(ScheduleModel schedule)
        {
            ResetCache();   // INSERT

            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("USE [{0}] ", "VELREVIK");
            sql.AppendFormat("INSERT INTO [dbo].[{0}](", "Schedules");
            sql.AppendFormat("{0}, ", "Name");
            sql.AppendFormat("{0}, ", "ComponentName");
            sql.AppendFormat("{0}, ", "ConfigurationId");
            sql.AppendFormat("{0}, ", "RecuringType");
            sql.AppendFormat("{0}, ", "EndType");
            sql.AppendFormat("{0}, ", "StartDate");
            sql.AppendFormat("{0}, ", "EndDate");
            sql.AppendFormat("{0}, ", "Interval");
            sql.AppendFormat("{0}, ", "Monday");
            sql.AppendFormat("{0}, ", "Tuesday");
            sql.AppendFormat("{0}, ", "Wednesday");
            sql.AppendFormat("{0}, ", "Thursday");
            sql.AppendFormat("{0}, ", "Friday");
            sql.AppendFormat("{0}, ", "Saturday");
            sql.AppendFormat("{0}, ", "Sunday");
            sql.AppendFormat("{0}, ", "DayInMonth");
            sql.AppendFormat("{0}, ", "CompanyId");
            sql.AppendFormat("{0}, ", "ComponentRelativePath");
            sql.AppendFormat("{0}, ", "LastUpdated");
            sql.AppendFormat("{0}, ", "SuccessEmail");
            sql.AppendFormat("{0})", "ErrorEmail");
            sql.AppendFormat("VALUES(");
            sql.AppendFormat("@Name,");
            sql.AppendFormat("@ComponentName,");
            sql.AppendFormat("@ConfigurationId,");
            sql.AppendFormat("@RecuringType,");
            sql.AppendFormat("@EndType,");
            sql.AppendFormat("@StartDate,");
            sql.AppendFormat("@EndDate,");
            sql.AppendFormat("@Interval,");
            sql.AppendFormat("@Monday,");
            sql.AppendFormat("@Tuesday,");
            sql.AppendFormat("@Wednesday,");
            sql.AppendFormat("@Thursday,");
            sql.AppendFormat("@Friday,");
            sql.AppendFormat("@Saturday,");
            sql.AppendFormat("@Sunday,");
            sql.AppendFormat("@DayInMonth,");
            sql.AppendFormat("@CompanyId,");
            sql.AppendFormat("@ComponentRelativePath,");
            sql.AppendFormat("@LastUpdated,");
            // The placeholder @SucessEmail is paired with the parameter added for SuccessEmail
            // below, and the two names must stay identical.
            sql.AppendFormat("@SucessEmail,");
            sql.AppendFormat("@ErrorEmail)");

            SqlConnection con = DatabaseController.ConnectToDatabase(GetConnection(), true);

            SqlCommand command = new SqlCommand(sql.ToString(), con);
            command.Parameters.Add("@Name", System.Data.SqlDbType.VarChar).Value = schedule.Name;
            command.Parameters.Add("@ComponentName", System.Data.SqlDbType.VarChar).Value = schedule.ComponentName;
            command.Parameters.Add("@ConfigurationId", System.Data.SqlDbType.VarChar).Value = schedule.ConfigurationId;
            command.Parameters.Add("@RecuringType", System.Data.SqlDbType.Int).Value = (int) schedule.RecuringType;
            command.Parameters.Add("@EndType", System.Data.SqlDbType.Int).Value = (int) schedule.EndType;
            command.Parameters.Add("@StartDate", System.Data.SqlDbType.DateTime).Value = schedule.StartDate;
            command.Parameters.Add("@EndDate", System.Data.SqlDbType.DateTime).Value = schedule.EndDate;
            command.Parameters.Add("@Interval", System.Data.SqlDbType.Int).Value = schedule.Interval;
            // Booleans are written as "Y"/"N", the form that GetSchedulesFromDatabase turns back
            // into bool.
            command.Parameters.Add("@Monday", System.Data.SqlDbType.VarChar).Value = schedule.Monday ? "Y" : "N";
            command.Parameters.Add("@Tuesday", System.Data.SqlDbType.VarChar).Value = schedule.Tuesday ? "Y" : "N";
            command.Parameters.Add("@Wednesday", System.Data.SqlDbType.VarChar).Value = schedule.Wednesday ? "Y" : "N";
            command.Parameters.Add("@Thursday", System.Data.SqlDbType.VarChar).Value = schedule.Thursday ? "Y" : "N";
            command.Parameters.Add("@Friday", System.Data.SqlDbType.VarChar).Value = schedule.Friday ? "Y" : "N";
            command.Parameters.Add("@Saturday", System.Data.SqlDbType.VarChar).Value = schedule.Saturday ? "Y" : "N";
            command.Parameters.Add("@Sunday", System.Data.SqlDbType.VarChar).Value = schedule.Sunday ? "Y" : "N";
            command.Parameters.Add("@DayInMonth", System.Data.SqlDbType.Int).Value = schedule.DayInMonth;
            command.Parameters.Add("@CompanyId", System.Data.SqlDbType.Int).Value = schedule.CompanyId;
            command.Parameters.Add("@ComponentRelativePath", System.Data.SqlDbType.VarChar).Value = schedule.ServerPath;
            // DateTime.Now is the local time of the machine running this code, not of the database
            // server.
            command.Parameters.Add("@LastUpdated", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
            command.Parameters.Add("@SucessEmail", System.Data.SqlDbType.VarChar).Value = schedule.SuccessEmail;
            command.Parameters.Add("@ErrorEmail", System.Data.SqlDbType.VarChar).Value = schedule.ErrorEmail;
            DatabaseController.ExecuteSqlCommand(command);
        }

        /// <summary>
        /// Updates the row with this configuration id in the model's company. CompanyId is matched
        /// on the model's value, so the update keeps the schedule in its company.
        /// </summary>
        public static void UpdateSchedule(ScheduleModel schedule)
        {
            // Cleared before the statement runs, as in InsertSchedule.
            ResetCache();   // UPDATE

            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("USE [{0}] ", "VELREVIK");
            sql.AppendFormat("UPDATE [dbo].[{0}] SET", "Schedules");
            sql.AppendFormat(" {0} = @Name,", "Name");
            sql.AppendFormat(" {0} = @ComponentName,", "ComponentName");
            sql.AppendFormat(" {0} = @RecuringType,", "RecuringType");
            sql.AppendFormat(" {0} = @EndType,", "EndType");
            sql.AppendFormat(" {0} = @StartDate,", "StartDate");
            sql.AppendFormat(" {0} = @EndDate,", "EndDate");
            sql.AppendFormat(" {0} = @Interval,", "Interval");
            sql.AppendFormat(" {0} = @Monday,", "Monday");
            sql.AppendFormat(" {0} = @Tuesday,", "Tuesday");
            sql.AppendFormat(" {0} = @Wednesday,", "Wednesday");
            sql.AppendFormat(" {0} = @Thursday,", "Thursday");
            sql.AppendFormat(" {0} = @Friday,", "Friday");
            sql.AppendFormat(" {0} = @Saturday,", "Saturday");
            sql.AppendFormat(" {0} = @Sunday,", "Sunday");
            sql.AppendFormat(" {0} = @DayInMonth,", "DayInMonth");
            sql.AppendFormat(" {0} = @CompanyId,", "CompanyId");
            sql.AppendFormat(" {0} = @ComponentRelativePath,", "ComponentRelativePath");
            sql.AppendFormat(" {0} = @LastUpdated,", "LastUpdated");
            sql.AppendFormat(" {0} = @SucessEmail,", "SuccessEmail");
            sql.AppendFormat(" {0} = @ErrorEmail", "ErrorEmail");
            // ConfigurationId appears only in the WHERE clause, so an update never changes it;
            // when no row matches, the statement changes nothing.
            sql.AppendFormat(" WHERE {0} = @ConfigurationId AND {1} = @CompanyId", "ConfigurationId", "CompanyId");

            SqlConnection con = DatabaseController.ConnectToDatabase(GetConnection(), true);

            SqlCommand command = new SqlCommand(sql.ToString(), con);
            command.Parameters.Add("@Name", System.Data.SqlDbType.VarChar).Value = schedule.Name;
            command.Parameters.Add("@ComponentName", System.Data.SqlDbType.VarChar).Value = schedule.ComponentName;
            command.Parameters.Add("@ConfigurationId", System.Data.SqlDbType.VarChar).Value = schedule.ConfigurationId;
            command.Parameters.Add("@RecuringType", System.Data.SqlDbType.Int).Value = (int)schedule.RecuringType;
            command.Parameters.Add("@EndType", System.Data.SqlDbType.Int).Value = (int)schedule.EndType;
            command.Parameters.Add("@StartDate", System.Data.SqlDbType.DateTime).Value = schedule.StartDate;
            command.Parameters.Add("@EndDate", System.Data.SqlDbType.DateTime).Value = schedule.EndDate;
            command.Parameters.Add("@Interval", System.Data.SqlDbType.Int).Value = schedule.Interval;
            command.Parameters.Add("@Monday", System.Data.SqlDbType.VarChar).Value = schedule.Monday ? "Y" : "N";
            command.Parameters.Add("@Tuesday", System.Data.SqlDbType.VarChar).Value = schedule.Tuesday ? "Y" : "N";
            command.Parameters.Add("@Wednesday", System.Data.SqlDbType.VarChar).Value = schedule.Wednesday ? "Y" : "N";
            command.Parameters.Add("@Thursday", System.Data.SqlDbType.VarChar).Value = schedule.Thursday ? "Y" : "N";
            command.Parameters.Add("@Friday", System.Data.SqlDbType.VarChar).Value = schedule.Friday ? "Y" : "N";
            command.Parameters.Add("@Saturday", System.Data.SqlDbType.VarChar).Value = schedule.Saturday ? "Y" : "N";
            command.Parameters.Add("@Sunday", System.Data.SqlDbType.VarChar).Value = schedule.Sunday ? "Y" : "N";
            command.Parameters.Add("@DayInMonth", System.Data.SqlDbType.Int).Value = schedule.DayInMonth;
            command.Parameters.Add("@CompanyId", System.Data.SqlDbType.Int).Value = schedule.CompanyId;
            command.Parameters.Add("@ComponentRelativePath", System.Data.SqlDbType.VarChar).Value = schedule.ServerPath;
            command.Parameters.Add("@LastUpdated", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
            command.Parameters.Add("@SucessEmail", System.Data.SqlDbType.VarChar).Value = schedule.SuccessEmail;
            command.Parameters.Add("@ErrorEmail", System.Data.SqlDbType.VarChar).Value = schedule.ErrorEmail;
            DatabaseController.ExecuteSqlCommand(command);
        }

        /// <summary>
        /// The value -1 means the id has not been looked up yet. GetCompanyId and
        /// HasProvidedCredentialsForDatabase set it, and ResetCache never clears it, so the first
        /// company found is kept for the rest of the process.
        /// </summary>
        private static int _cachedId = -1;

        /// <summary>
        /// Looks up, once, the Company row whose DatabaseName equals the logged-in company
        /// database, then caches its Id; a null database name is sent as an empty string. If
        /// ExecuteSqlScalar returns null, the direct (int) unboxing throws instead of returning.
        /// </summary>
        public static int GetCompanyId()
        {
            if (_cachedId == -1)
            {
                var sql = new StringBuilder();

                sql.AppendFormat("USE [{0}]", "VELREVIK");
                sql.AppendFormat("SELECT {0} FROM [dbo].[{1}] WHERE {2} = @DatabaseName", "Id", "Company", "DatabaseName");

                var command = new SqlCommand(sql.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
                command.Parameters.Add("@DatabaseName", System.Data.SqlDbType.NVarChar).Value = SBO.DI.Connection.SboCompany.CompanyDB ?? string.Empty;

                _cachedId = (int)DatabaseController.ExecuteSqlScalar(command);
            }

            return _cachedId;
        }

        /// <summary>
        /// Runs three checks in order and stops at the first one that fails, showing its translated
        /// message and returning false. The order decides the message: with no usable credentials
        /// the user sees the credentials message, not the missing-database one.
        /// </summary>
        public static bool IsReadyForSchedules()
        {
            if (!CanConnect())
            {
                Notification.MessageBox(Translation.YouHaveNotProvidedCredentialsForConnectingToTheSqlServerPleaseProvideCredentialsUsingSetDatabaseInformation);
                return false;
            }

            if (!DoesVelreVikExist())
            {
                Notification.MessageBox(Translation.YouHaveNotSetupTheServerServiceYetPleaseSetupTheServerFirst);
                return false;
            }

            if(!HasProvidedCredentialsForDatabase())
            {
                Notification.MessageBox(Translation.YouHaveNotProvidedCredentialsForThisDatabaseOnTheServerPleaseRunTheElderixItServiceConfigurationToolOnTheServerAndProvideCredentials);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports whether the stored database information allows a connection. Any exception,
        /// including one from reading that information, is swallowed and reported as false.
        /// </summary>
        public static bool CanConnect()
        {
            try
            {
                bool hasConnection = DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation()).CanConnect;

                if (hasConnection)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the stored information allows a connection and
        /// CheckDatabaseExists succeeds for GetConnection; any exception gives false.
        /// </summary>
        public static bool DoesVelreVikExist()
        {
            try
            {
                SBO.QuariFen.Model.DatabaseInformation dbInformation = DatabaseInformationController.GetDatabaseInformation();

                bool hasConnection = DatabaseInformationController.CanConnect(dbInformation).CanConnect;

                // The && skips the existence check when no connection is possible.
                if (hasConnection && DatabaseController.CheckDatabaseExists(GetConnection()))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns true when the Company table has a row for the logged-in company database. Unlike
        /// the other two checks it has no catch, so exceptions reach the caller. On success it
        /// stores the Id in _cachedId, and GetCompanyId then returns that value without querying.
        /// </summary>
        public static bool HasProvidedCredentialsForDatabase()
        {
            var sql = new StringBuilder();

            sql.AppendFormat("USE [{0}]", "VELREVIK");
            sql.AppendFormat("SELECT {0} FROM [dbo].[{1}] WHERE {2} = @DatabaseName", "Id", "Company", "DatabaseName");
                
            DatabaseInformation credentials = GetConnection();

            SqlConnection conn = DatabaseController.ConnectToDatabase(credentials, true);

            // Returns false rather than building a command on a null connection.
            if (conn == null)
            {
                return false;
            }

            var command = new SqlCommand(sql.ToString(), conn);
            // Uses the same query and parameter as GetCompanyId, so both find the same company
            // row.
            command.Parameters.Add("@DatabaseName", System.Data.SqlDbType.NVarChar).Value = SBO.DI.Connection.SboCompany.CompanyDB ?? string.Empty;

            object scalarResult = DatabaseController.ExecuteSqlScalar(command);
            
            if (scalarResult != null)
            {
                _cachedId = Convert.ToInt32(scalarResult);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh connection object on every call from the stored user name, password,
        /// server and integrated-security flag, passing 30 as the last constructor argument.
        /// </summary>
        private static DatabaseInformation GetConnection()
        {
            SBO.QuariFen.Model.DatabaseInformation dbInformation = DatabaseInformationController.GetDatabaseInformation();

            return new VELREVIK.Model.DatabaseInformation(dbInformation.DatabaseUsername, dbInformation.DatabasePassword, dbInformation.Server, dbInformation.UseIntegratedSecurity, 30);
        }

        /// <summary>
        /// Shared with GetSchedule; null means the list has not been loaded yet or ResetCache has
        /// cleared it.
        /// </summary>
        private static List<ScheduleModel> _cachedSchedules;
        /// <summary>
        /// Returns the cached list instance itself, loading it first when null, so changes a caller
        /// makes to the returned list show in later calls. When the server can't be reached it
        /// returns a new empty list and leaves the cache unchanged.
        /// </summary>
        public static List<ScheduleModel> GetSchedules()
        {
            if (DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                return _cachedSchedules ?? (_cachedSchedules = GetSchedulesFromDatabase());
            }

            return new List<ScheduleModel>();
        }
    }
}
