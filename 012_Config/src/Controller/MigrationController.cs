using System;
using Elderix.Plugin;
using SBO.Logging;

namespace Config.Controller
{
    internal class MigrationController
    {
        public void MigrateDatabaseInformationToSboFunctions()
        {
            try
            {
                var oldVersion = ConfigurationController.GetConfiguration().GetVersionObject();

                var noCredentialsInSboFunctionsVersion = new Version(3, 8, 0, 0);

                if (oldVersion < noCredentialsInSboFunctionsVersion)
                {
                    // Only fills a password that is empty or null, so values already entered there
                    // are not overwritten.
                    SBO.DataAccess.DataLayer.ExecuteCommand("UPDATE [@BOY_SBO_DBINFO] SET U_BOY_DB_USER = (SELECT TOP 1 T0.U_BOY_DBUSER FROM [@BOY_B1UP_CONFIG] T0), U_BOY_DB_PASS = (SELECT TOP 1 T0.U_BOY_DBPASS FROM [@BOY_B1UP_CONFIG] T0) WHERE (U_BOY_DB_PASS = '' OR U_BOY_DB_PASS IS NULL) AND Code = 'Setup'");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the caller carries on.
                Log.WriteDefaultLogEntry("Error during migration of DB Username and Password (" + ex + ")");
            }
        }
    }
}
