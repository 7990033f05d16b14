/*
 * Declares reading and replacing the Config object and listing forms for authorization and for
 * settlement as string dictionaries. It also offers a live-mode check and a forced cache refresh.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IConfigurationController
    {
        Config GetConfiguration();
        void UpdateConfiguration(Config configuration);
        Dictionary<string, string> GetDictionaryOfAvailableFormsToAuthorizeOn();
        Dictionary<string, string> GetDictionaryOfAvailableFormsToSettelOn();
        bool IsRunningGatewayInLiveMode();
        void ForceRefreshCache();
    }
}
