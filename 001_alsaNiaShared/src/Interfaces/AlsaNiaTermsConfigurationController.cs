/*
 * Declares read, save-or-update and delete of PaymentTermsConfiguration records. The read is keyed
 * by a string group number, while both writes take the whole object.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface AlsaNiaTermsConfigurationController
    {
        PaymentTermsConfiguration GetConfiguration(string groupNum);
        void SaveOrUpdateConfiguration(PaymentTermsConfiguration config);
        void DeleteConfiguration(PaymentTermsConfiguration config);
    }
}
