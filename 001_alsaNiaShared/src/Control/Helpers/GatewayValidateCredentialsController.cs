/*
 * Checks a set of gateway login details by making one harmless call through that gateway's
 * controller. The outcome becomes a GatewayValidateCredentialsResult holding a success flag and a
 * message. The methods hold no state and are independent of each other. The Secure Trading,
 * Authorize.Net and CyberSource checks turn exceptions into failed results. The eWAY and Moneris
 * checks rely on IsLoginValid and report failure with an empty message.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using alsaNia.Gateway.Authorize.Control;
using alsaNia.Gateway.Authorize.Model;
using alsaNia.Gateway.CyberSource.Control;
using alsaNia.Gateway.CyberSource.Model;
using alsaNia.Gateway.eWay.Control;
using alsaNia.Gateway.eWay.Model;
using alsaNia.Gateway.Moneris.Control;
using alsaNia.Gateway.Moneris.Model;
using alsaNia.Gateway.SecureTrading.Control;
using alsaNia.Gateway.SecureTrading.Model;
using alsaNia.Shared.LRF;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;


namespace alsaNia.Shared.Control.Helpers
{
    public class GatewayValidateCredentialsController : IGatewayValidateCredentialsController
    {
        public GatewayValidateCredentialsResult TestSecureTradingCredentials(
            SecureTradingLoginDetails credentials)
        {
            try
            {
                // The controller is built from the credentials under test, so every call below
                // authenticates with them.
                SecureTradingController controller = new SecureTradingController(credentials);

                // The search uses empty fields and DateTime.MinValue dates. It serves only as a
                // probe, and its results are ignored.
                SecureTradingSearchRequest searchRequest = new SecureTradingSearchRequest("", "", "", "", "", "", "", "",
                                                                                          "", DateTime.MinValue, "", "",
                                                                                          "", "", "", DateTime.MinValue,
                                                                                          "");

                var response = controller.Search(searchRequest);
                // A rejected request comes back as a response of type "ERROR" instead of an
                // exception, and its error message is passed on.
                if (response.Response.Type == "ERROR")
                {
                    return new GatewayValidateCredentialsResult(false, response.Response.Error.Message);
                }

                return new GatewayValidateCredentialsResult(true, string.Empty);
            }
            catch (WebException e)
            {
                // HTTP 401 is reported as a bad username or password. Any other status, or no HTTP
                // response at all (such as a failed connection), is reported as a connection
                // failure with the exception message appended.
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return new GatewayValidateCredentialsResult(false,
                                                                    Translation.InvalidUsernameOrPassword);
                    }
                    else
                    {
                        return new GatewayValidateCredentialsResult(false,
                                                                    Translation.CouldNotConnectToSecureTrading +
                                                                    e.Message);
                    }
                }
                else
                {
                    return new GatewayValidateCredentialsResult(false,
                                                                Translation.CouldNotConnectToSecureTrading + e.Message);
                }
            }
            catch (Exception e)
            {
                // Concatenating the exception itself puts its full ToString text, stack trace
                // included, into the message.
                return new GatewayValidateCredentialsResult(false, "Could not connect: " + e);
            }
        }

        public GatewayValidateCredentialsResult TestAuthorizeNetCredentials(
            AuthorizeNetLoginDetails credentials)
        {
            try
            {
                AuthorizeNetController controller = new AuthorizeNetController(credentials);

                // The returned ids are discarded, because only whether the call throws matters.
                controller.GetCustomerIds();
                return new GatewayValidateCredentialsResult(true, string.Empty);
            }
            catch (Exception e)
            {
                return new GatewayValidateCredentialsResult(false, e.Message);
            }
        }

        public GatewayValidateCredentialsResult TestCyberSourceCredentials(
            CyberSourceLoginDetails credentials)
        {
            try
            {
                CyberSourceController controller = new CyberSourceController(credentials);
                // Success is judged only by TestLogin returning without an exception.
                controller.TestLogin();
                return new GatewayValidateCredentialsResult(true, string.Empty);
            }
            catch (CryptographicException e)
            {
                // A CryptographicException gives the same result as any other exception: failure
                // with its message.
                return new GatewayValidateCredentialsResult(false,
                                                            e.Message);
            }
            catch (Exception e)
            {
                return new GatewayValidateCredentialsResult(false, e.Message);
            }
        }

        public GatewayValidateCredentialsResult TestEwayCredentials(
            EwayLoginDetails credentials)
        {
            // With no try block here, any exception from the constructor or IsLoginValid reaches
            // the caller.
            EwayController controller = new EwayController(credentials, s => { });
            if (!controller.IsLoginValid())
            {
                // A failed check carries an empty message, so the caller gets no reason.
                return new GatewayValidateCredentialsResult(false, string.Empty);
            }

            return new GatewayValidateCredentialsResult(true, string.Empty);
        }

        public GatewayValidateCredentialsResult TestMonerisCredentials(
           MonerisLoginDetails credentials)
        {
            // As with eWAY, exceptions are not caught and a failure carries no message.
            MonerisController controller = new MonerisController(credentials, s => { });
            if( !controller.IsLoginValid())
            {
                return new GatewayValidateCredentialsResult(false, string.Empty);
            }

            return new GatewayValidateCredentialsResult(true, string.Empty);
        }
    }
}
