using SBO.QuariFen;
using Xunit;

namespace SBO.Tests
{
    /// <summary>Starts the framework once on the stand-in host, as 020 does, without the message loop.</summary>
    public class StartedHost
    {
        public StartedHost()
        {
            // A fresh user folder (event log, cached form XML) for each run, not the real profile's.
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            // The SQL Server the client reports: the stand-in, with one login.
            SqlServer = new global::SqlServer.TdsServer(SqlLogin, SqlPassword);
            SqlServer.Start();
            System.Environment.SetEnvironmentVariable("SBO_STANDIN_SQLSERVER", SqlServer.DataSource);
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            var licenceChecked = false;
            Addon.LicenseCheckCompleted += e => licenceChecked = true;
            Addon.Start(new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm"), new AddonModules());
            App = SAPbouiCOM.Application.Current;
            // The licence check runs in the background and reports to the client's message loop: let it
            // finish here, declining its offer to open the online licence administration.
            App.MessageBoxAnswers.Enqueue(2);
            var wait = System.Diagnostics.Stopwatch.StartNew();
            while (!licenceChecked && wait.Elapsed.TotalSeconds < 60)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            System.Windows.Forms.Application.DoEvents();
            App.MessageBoxAnswers.Clear();
        }

        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        public SAPbouiCOM.Application App { get; }
        public global::SqlServer.TdsServer SqlServer { get; }

        public static bool TableExists(string table)
        {
            return SAPbobsCOM.StandInDatabase.Query("SELECT name FROM sqlite_master WHERE name = '" + table + "'").Rows.Count == 1;
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }
}
