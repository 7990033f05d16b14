/*
 * Upgrades stored placement settings in the database. ConvertOldSettingsToUserSpecific fills an
 * empty field from each row's Code. MigrateOver1000Panelevels moves lines stored on panes 1000 to
 * 1009 down to 100 to 109 and then reloads the cached configurations.
 */
using SBO.DataAccess;
using ItemPlacementTool.Model;
using SBO.Logging;
using SBO.QuariFen;
using System.Linq;
using SAPbobsCOM;

namespace ItemPlacementTool.Control
{
    public static class MigrationController
    {
        public static void ConvertOldSettingsToUserSpecific()
        {
            // All three field placeholders resolve to the same field. Each row where that field is
            // empty or null gets its own Code copied in, and rows already filled are left
            // untouched.
            string sqlToExecute = string.Format("UPDATE [@{0}] SET U_{1}=Code WHERE (U_{2}='' OR U_{3} IS NULL)", 
                "BOY_IPT", 
                "BOY_FTEX", 
                "BOY_FTEX", 
                "BOY_FTEX");

            DataLayer.ExecuteCommand(sqlToExecute);

            // Remember to free the ADO connection
            System.GC.Collect();
        }

        public static void MigrateOver1000Panelevels()
        {
            try
            {
                var configurations = ConfigurationController.Instance.GetConfigurations();

                // True when some configuration has a system line on a pane above 999 and none of
                // its system lines uses panes 100 to 110, so configurations already on the low
                // range do not trigger the move. The next line checks UDF lines the same way.
                bool containsFieldsAtPane1000 = configurations.Any(x => x.SystemLines.Any(y => y.FromPane > 999 || y.ToPane > 999) && !x.SystemLines.Any(y => y.FromPane == 100 || y.ToPane == 100 || y.FromPane == 101 || y.ToPane == 101 || y.FromPane == 102 || y.ToPane == 102 || y.FromPane == 103 || y.ToPane == 103 || y.FromPane == 104 || y.ToPane == 104 || y.FromPane == 105 || y.ToPane == 105 || y.FromPane == 106 || y.ToPane == 106 || y.FromPane == 107 || y.ToPane == 107 || y.FromPane == 108 || y.ToPane == 108 || y.FromPane == 109 || y.ToPane == 109 || y.FromPane == 110 || y.ToPane == 110));
                bool containsUdfsAtPane1000 = configurations.Any(x => x.UdfLines.Any(y => y.FromPane > 999 || y.ToPane > 999) && !x.UdfLines.Any(y => y.FromPane == 100 || y.ToPane == 100 || y.FromPane == 101 || y.ToPane == 101 || y.FromPane == 102 || y.ToPane == 102 || y.FromPane == 103 || y.ToPane == 103 || y.FromPane == 104 || y.ToPane == 104 || y.FromPane == 105 || y.ToPane == 105 || y.FromPane == 106 || y.ToPane == 106 || y.FromPane == 107 || y.ToPane == 107 || y.FromPane == 108 || y.ToPane == 108 || y.FromPane == 109 || y.ToPane == 109 || y.FromPane == 110 || y.ToPane == 110));

                if (containsFieldsAtPane1000 || containsUdfsAtPane1000)
                {
                    DataLayerInstance dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

                    int from = 1000;
                    int to = 100;

                    // Ten passes map 1000→100 up to 1009→109 in both tables and both pane columns.
                    // The updates cover all rows, not only the configurations that triggered them,
                    // and panes from 1010 upward stay as they are.
                    for (int i = 0; i < 10; i++)
                    {
                        dataLayer.ExecuteCommand("UPDATE [@BOY_IPT_SYS] SET U_BOY_PANE = " + to + " WHERE U_BOY_PANE = " + from);
                        dataLayer.ExecuteCommand("UPDATE [@BOY_IPT_SYS] SET U_BOY_PAN2 = " + to + " WHERE U_BOY_PAN2 = " + from);

                        dataLayer.ExecuteCommand("UPDATE [@BOY_IPT_UDF] SET U_BOY_PANE = " + to + " WHERE U_BOY_PANE = " + from);
                        dataLayer.ExecuteCommand("UPDATE [@BOY_IPT_UDF] SET U_BOY_PAN2 = " + to + " WHERE U_BOY_PAN2 = " + from);
                        from++;
                        to++;
                    }

                    // Reloads the configurations so later reads see the moved panes.
                    ConfigurationController.Instance.Refresh();
                }
            }
            catch (System.Exception e)
            {
                // Failures are logged and swallowed, so the caller carries on with the data as it
                // was left.
                Log.WriteDefaultLogEntry("Could not migrate 1000 panelevel issue: " + e, SBO.Logging.LogEntryType.Error);
            }
        }
    }
}
