/*
 * Maps a Gateways value to a display name: a translated text for None, fixed spellings for the
 * five known gateways, and the enum name for anything else.
 */
using alsaNia.Shared.LRF;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
    public class GatewayNameController : IGatewayNameController
    {
        public string GetGatewayName(Gateways gateway)
        {
            switch (gateway)
            {
                case Gateways.None:
                    return Translation.NoGatewaySelectedYet;
                case Gateways.SecureTrading:
                    return "Secure Trading";
                case Gateways.AuthorizeNet:
                    return "Authorize.Net";
                case Gateways.CyberSource:
                    return "CyberSource";
                case Gateways.Eway:
                    return "eWAY";
                case Gateways.Moneris:
                    return "Moneris";
                default:
                    // Values without their own case fall back to the enum member name.
                    return gateway.ToString();
            }
        }
    }
}
