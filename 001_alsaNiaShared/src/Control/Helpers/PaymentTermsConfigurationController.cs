/*
 * Reads and writes configuration records for payment terms in a user table. A lookup by group
 * number returns the first matching record, or a new default object when none matches. Saving adds
 * the record when its code is empty and updates it otherwise, and deletion goes straight to the
 * user table.
 */
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;
using System.Linq;

namespace alsaNia.Shared.Control.Helpers
{
    public class PaymentTermsConfigurationController : AlsaNiaTermsConfigurationController
    {
        private readonly IDataAccessController _dataAccessController;

        public PaymentTermsConfigurationController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        public PaymentTermsConfiguration GetConfiguration(string groupNum)
        {
            // If several records share a group number, the first one returned wins.
            var result = _dataAccessController.Instance.ObjectGenerator<PaymentTermsConfiguration>()
                .FirstOrDefault(x => x.PaymentTermsGroupNum == groupNum);

            return result ?? new PaymentTermsConfiguration();
        }

        public void SaveOrUpdateConfiguration(PaymentTermsConfiguration config)
        {
            if (string.IsNullOrEmpty(config.Code))
            {
                _dataAccessController.Instance.UserTable.AddRecord(config, UserTableAddOption.URowCodeControlled);
            }
            else
            {
                _dataAccessController.Instance.UserTable.UpdateRecord(config);
            }
        }

        public void DeleteConfiguration(PaymentTermsConfiguration config)
        {
            _dataAccessController.Instance.UserTable.RemoveRecord(config);
        }
    }
}
