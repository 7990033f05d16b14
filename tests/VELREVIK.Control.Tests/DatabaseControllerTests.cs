/*
 * Checks DatabaseController's connection strings and its handling of a failed connect, with no
 * server running. CreateConnectionString adds the VELREVIK catalogue only when its second argument
 * is true, and switches to integrated security for a trusted connection. A failed connect surfaces
 * as a general exception wrapping the SqlException.
 */
using System;
using System.Data.SqlClient;
using VELREVIK.Control;
using VELREVIK.Model;
using Xunit;

namespace VELREVIK.Control.Tests
{
    // What needs no server; the database, its tables and commands run on the SQL Server stand-in in
    // SqlServerTests.
    public class DatabaseControllerTests
    {
        [Fact]
        public void ConnectionStringNamesTheVelrevikDatabaseOnlyWhenAsked()
        {
            // The last argument is the timeout, 15 here. Left out at the next test, it comes out
            // as 30.
            var information = new DatabaseInformation("sa", "secret", "sql01", false, 15);

            Assert.Equal("user id=sa;password=secret;server=sql01;database=VELREVIK;connection timeout=15",
                DatabaseController.CreateConnectionString(information, true));
            Assert.Equal("user id=sa;password=secret;server=sql01;connection timeout=15",
                DatabaseController.CreateConnectionString(information, false));
        }

        [Fact]
        public void TrustedConnectionLeavesThePasswordOutButKeepsTheServer()
        {
            // The fourth argument true asks for a trusted connection.
            var information = new DatabaseInformation("sa", "secret", "sql01", true);

            var builder = new SqlConnectionStringBuilder(DatabaseController.CreateConnectionString(information, true));

            Assert.True(builder.IntegratedSecurity);
            Assert.Equal(string.Empty, builder.Password);
            Assert.Equal("sql01", builder.DataSource);
            Assert.Equal("VELREVIK", builder.InitialCatalog);
            Assert.Equal(30, builder.ConnectTimeout);
        }

        [Fact]
        public void UnreachableServerThrowsWhenNotHandledAndIsRetriedNextTime()
        {
            // Port 1 on this machine: nothing listens there, so the connect fails at once.
            var information = new DatabaseInformation("sa", "secret", "127.0.0.1,1", false, 2);

            var first = Assert.Throws<Exception>(() => DatabaseController.ConnectToDatabase(information, false));
            Assert.Equal("Could not connect to database", first.Message);
            Assert.IsType<SqlException>(first.InnerException);
            // The failure leaves nothing cached, so the next call tries again and throws again.
            Assert.Throws<Exception>(() => DatabaseController.CanConnectToDatabase(information, false));
        }
    }
}
