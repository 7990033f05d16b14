/*
 * Update strategy for provider id "4": it reads the form's current record, normalises its
 * transaction id, then saves it through a new controller.
 */
using QuickCreate.Control.CompanyHouseUk;

using SBO.UI;
using SBO.UI.FormItems;

using System;

namespace QuickCreate.Model.Common
{
    public class CompanyHouseUpdateStrategy : IConfigurationUpdateStrategy
    {
        #region Public

        public void UpdateConfiguration(B1Form eventForm)
        {
            var configurationController = new CompanyHouseConfigurationController();
            var configuration = B1DBDatasource.ObjectGenerator<CompanyHouseConfiguration>.GetCurrentRecord(eventForm);
            // Parsing and reformatting turns, for example, " 07" into "7". Text that
            // Convert.ToInt32 rejects, such as an empty string or a value out of range, becomes
            // "1"; a null id becomes "0".
            try
            {
                var lastTransaction = Convert.ToInt32(configuration.TransactionId);
                configuration.TransactionId = lastTransaction.ToString();
            }
            catch
            {
                configuration.TransactionId = "1";
            }

            configurationController.UpdateConfiguration(configuration);
        }

        public string ProviderId
        {
            get { return "4"; }
        }


        #endregion
    }
}
