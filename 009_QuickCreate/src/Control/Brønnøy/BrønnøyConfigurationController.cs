/*
 * Reads and saves the Brønnøysundregistrene settings row of the provider table, keyed by that
 * provider's code.
 */
using QuickCreate.Model.Brønnøy;
using SBO.DI;

namespace QuickCreate.Control.Brønnøy
{
    public class BrønnøyConfigurationController
    {
        public static BrønnøyConfiguration GetConfiguration()
        {
            // The lambda gives GetRecord a way to add a default row for this code, with false as
            // its last argument, when no such row exists.
            return B1UserTable.ObjectGenerator<BrønnøyConfiguration>.GetRecord(
                Provider.Brønnøysundregistrene.Code, table => 
                    B1UserTable.AddRecordIfItDoesNotExist(new BrønnøyConfiguration(
                                                              Provider.Brønnøysundregistrene.Code, "Brønnøysundregistrene",
                                                              false)));
        }

        public static void UpdateConfiguration(BrønnøyConfiguration configuration)
        {
            B1UserTable.UpdateRecord(configuration);
        }
    }
}
