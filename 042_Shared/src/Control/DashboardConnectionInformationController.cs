/*
 * Turns a dashboard's connection key into DatabaseInformation. The "-1" key yields the current
 * company database, and any other key is looked up among the additional database records. A
 * missing record or one on a HANA server shows a status bar error and returns null, so callers
 * must handle null.
 */
namespace Shared.Control
{
    using SBO;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using Shared.LRF;
    using SAPbobsCOM;

    public static class DashboardConnectionInformationController
    {
        public static DatabaseInformation GetDatabaseInformationFromKey(string key)
        {
            if (key == AdditionalDatabaseInformationController
                .ThisDatabaseValidValueKey)
            {
                return SBO.QuariFen.Control.DatabaseInformationController
                    .GetDatabaseInformation();
            }
            
            var configuration =
                AdditionalDatabaseInformationController.GetByKey(key);

            if (configuration == null ||
                configuration.ServerTypeAsEnum ==
                BoDataServerTypes.dst_HANADB)
            {
                Notification.StatusbarError(
                    Translation
                        .InvalidConnectionInformationPleaseSelectAValidConnection);
                return null;
            }

            // The password comes from the cached record, which holds it already decrypted.
            var databaseInformation =
                new DatabaseInformation(
                    configuration.DatabaseUsername,
                    configuration.DatabasePassword,
                    configuration.UseIntegratedSecurity,
                    configuration.DatabaseServer,
                    configuration.Database,
                    configuration.ServerTypeAsEnum);

            return databaseInformation;
        }
    }
}
