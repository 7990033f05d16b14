#if GATEWAY_AUTHORIZENET
using alsaNia.Gateway.Authorize.Model;
#endif
using alsaNia.Gateway.SecureTrading.Model;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    /// <summary>
    /// Checks credentials before saving them, one method for each supported gateway.
    /// </summary>
    public interface IGatewayValidateCredentialsController
    {
        /// <summary>
        /// Returns a result object instead of throwing.
        /// </summary>
        GatewayValidateCredentialsResult TestSecureTradingCredentials(SecureTradingLoginDetails credentials);
#if GATEWAY_AUTHORIZENET
        GatewayValidateCredentialsResult TestAuthorizeNetCredentials(AuthorizeNetLoginDetails credentials);
#endif
    }
}
