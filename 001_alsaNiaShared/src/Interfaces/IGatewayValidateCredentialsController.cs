/*
 * Declares one credential test per gateway, for SecureTrading and Authorize.Net. Each takes that
 * gateway's login-details type and returns GatewayValidateCredentialsResult.
 */
using alsaNia.Gateway.Authorize.Model;
using alsaNia.Gateway.SecureTrading.Model;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IGatewayValidateCredentialsController
    {
        GatewayValidateCredentialsResult TestSecureTradingCredentials(SecureTradingLoginDetails credentials);
        GatewayValidateCredentialsResult TestAuthorizeNetCredentials(AuthorizeNetLoginDetails credentials);
    }
}
