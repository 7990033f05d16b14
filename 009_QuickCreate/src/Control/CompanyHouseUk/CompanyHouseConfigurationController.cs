/*
 * Loads and saves the Companies House settings row through the IConfigurationController contract
 * that the search controller uses.
 */
using SBO.DI;

namespace QuickCreate.Control.CompanyHouseUk
{
    public class CompanyHouseConfigurationController : IConfigurationController
    {
        #region IConfigurationController Members

        public IConfiguration GetConfiguration()
        {
            // The default row has no sender id or password and sets transaction id "1".
            return B1UserTable.ObjectGenerator<CompanyHouseConfiguration>.GetRecord(
                Provider.CompanyHouse.Code,
                table => B1UserTable.AddRecordIfItDoesNotExist(new CompanyHouseConfiguration(
                                                                Provider.CompanyHouse.Code, "Company Houses", null,
                                                                null, "1")));
        }

        public void UpdateConfiguration(IConfiguration configuration)
        {
            // Only a CompanyHouseConfiguration is accepted; any other IConfiguration makes the
            // cast throw.
            B1UserTable.UpdateRecord((CompanyHouseConfiguration) configuration);
        }

        #endregion IConfigurationController Members
    }
}
