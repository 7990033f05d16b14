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
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm"), new AddonModules());
            App = SAPbouiCOM.Application.Current;
        }

        public SAPbouiCOM.Application App { get; }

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
