/*
 * Runs DatabaseController against a TdsServer started fresh for each test, with no VELREVIK
 * database at first. The constructor starts the server and clears the controller's static cache,
 * and Dispose stops the server and clears the cache again, so no connection outlives its test.
 * Scalar and ColumnCount send their commands over the connection from ConnectToDatabase. That
 * connect creates the database and its tables and adds newer columns to older tables.
 */
using System;
using System.Data.SqlClient;
using SqlServer;
using VELREVIK.Control;
using VELREVIK.Model;
using Xunit;

// DatabaseController keeps its connection in static fields: its tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELREVIK.Control.Tests
{
    /// <summary>022 against the SQL Server stand-in: a fresh server (with no VELREVIK database yet) per test.</summary>
    public sealed class SqlServerTests : IDisposable
    {
        /// <summary>
        /// The login here must match the DatabaseInformation built in the constructor.
        /// </summary>
        private readonly TdsServer _server = new TdsServer("velrevik", "Secret-1");
        private readonly DatabaseInformation _information;

        public SqlServerTests()
        {
            _server.Start();
            _information = new DatabaseInformation("velrevik", "Secret-1", _server.DataSource, false, 5);
            // Cleared so a connection cached by an earlier test, pointing at that test's stopped
            // server, is not reused.
            DatabaseController.ClearCache();
        }

        public void Dispose()
        {
            _server.Dispose();
            DatabaseController.ClearCache();
        }

        private object Scalar(string sql, params object[] parameters)
        {
            var command = new SqlCommand(sql, DatabaseController.ConnectToDatabase(_information, false));
            // Parameters come as name, value pairs: "@t", table, "@c", column gives two
            // parameters. An odd last element is left out, since i + 1 must stay in range.
            for (var i = 0; i + 1 < parameters.Length; i += 2) command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
            return DatabaseController.ExecuteSqlScalar(command);
        }

        private int ColumnCount(string table, string column)
        {
            // Gives 1 when the column exists and 0 when not, which lets the tests prove a column
            // is added exactly once.
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @t AND COLUMN_NAME = @c", "@t", table, "@c", column));
        }

        [Fact]
        public void ConnectingCreatesTheDatabaseItsTablesAndTheNewerScheduleColumns()
        {
            // Before any connect the database does not exist yet.
            Assert.False(DatabaseController.CheckDatabaseExists(_information));

            var connection = DatabaseController.ConnectToDatabase(_information, false);

            Assert.Equal("VELREVIK", new SqlConnectionStringBuilder(connection.ConnectionString).InitialCatalog);
            Assert.True(DatabaseController.CheckDatabaseExists(_information));
            foreach (var table in new[] { "Plugins", "Config", "Schedules", "Company", "ExtendedStorage" })
            {
                Assert.True(DatabaseController.DoesTableExist("VELREVIK", table), table);
            }
            // A name that is not a table gives false.
            Assert.False(DatabaseController.DoesTableExist("VELREVIK", "Missing"));
            // Created without them, the schedules table gets the kill flag and retry count added.
            Assert.Equal(1, ColumnCount("Schedules", "KillIfNotFinished"));
            Assert.Equal(1, ColumnCount("Schedules", "RetryCountBeforeKill"));
            // The configuration row is seeded once with the installation's Guid.
            Assert.True(Guid.TryParse((string)Scalar("SELECT Guid FROM Config WHERE Id = 1"), out _));
        }

        [Fact]
        public void AnOlderCompanyTableGetsItsNewerColumnsOnceAndKeepsItsRows()
        {
            // A database made before the Company table had HumanName, RemoteAccess and OverwrittenGuid.
            using (var connection = new SqlConnection(DatabaseController.CreateConnectionString(_information, false)))
            {
                connection.Open();
                new SqlCommand("CREATE DATABASE [VELREVIK]", connection).ExecuteNonQuery();
                // Only the four older columns are created. The row inserted next must survive the
                // upgrade.
                new SqlCommand("USE [VELREVIK] CREATE TABLE [dbo].[Company]( [Id] [int] IDENTITY(1,1) PRIMARY KEY, [Username] [nvarchar](254) NOT NULL, [Password] [nvarchar](3000) NOT NULL, [DatabaseName] [nvarchar](254) NOT NULL ) ON [PRIMARY]", connection).ExecuteNonQuery();
                new SqlCommand("USE [VELREVIK] INSERT INTO Company (Username, Password, DatabaseName) VALUES ('manager', 'x', 'SBODEMO')", connection).ExecuteNonQuery();
            }

            // The connect finds the old Company table and adds the three missing columns.
            DatabaseController.ConnectToDatabase(_information, false);

            foreach (var column in new[] { "HumanName", "RemoteAccess", "OverwrittenGuid" })
            {
                Assert.Equal(1, ColumnCount("Company", column));
            }
            Assert.Equal("manager", Scalar("SELECT Username FROM Company WHERE DatabaseName = 'SBODEMO'"));

            // Verified again, the columns that are there now are not added a second time.
            DatabaseController.ClearCache();
            // ClearCache makes this call check the schema again. ColumnCount staying at 1 shows no
            // duplicate column was added.
            Assert.True(DatabaseController.CanConnectToDatabase(_information, false));
            Assert.Equal(1, ColumnCount("Company", "HumanName"));
        }

        [Fact]
        public void CommandsAndScalarsRunInTheVelrevikDatabase()
        {
            var connection = DatabaseController.ConnectToDatabase(_information, false);
            var insert = new SqlCommand("INSERT INTO [dbo].[Company] (Username, Password, DatabaseName, HumanName) VALUES (@u, @p, @d, @h)", connection);
            insert.Parameters.AddWithValue("@u", "manager");
            insert.Parameters.AddWithValue("@p", "secret");
            insert.Parameters.AddWithValue("@d", "SBODEMO");
            insert.Parameters.AddWithValue("@h", "Demo company");

            DatabaseController.ExecuteSqlCommand(insert);

            // The identity column starts at 1, so the first company inserted gets Id 1.
            Assert.Equal(1, Scalar("SELECT Id FROM [dbo].[Company] WHERE DatabaseName = @d", "@d", "SBODEMO"));
            // A leading USE of the same database works as well.
            Assert.Equal("Demo company", Scalar("USE [VELREVIK] SELECT HumanName FROM Company WHERE Id = 1"));
            // No matching row gives null from the scalar.
            Assert.Null(Scalar("SELECT Id FROM [dbo].[Company] WHERE DatabaseName = @d", "@d", "OTHER"));
            // A table the database doesn't hold is SQL Server's error 208.
            Assert.Equal(208, Assert.Throws<SqlException>(() => Scalar("SELECT 1 FROM Missing")).Number);
        }
    }
}
