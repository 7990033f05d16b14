/*
 * Supplies the base mapping controller with the gateway's card type codes, each mapped to a
 * display name.
 */
using System.Collections.Generic;
 
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.CreditCards
{
    public class SecureTradingCreditCardMappingController : CreditCardMappingController
    {
        public SecureTradingCreditCardMappingController(IConfigurationController configurationController, IDataAccessController dataAccessController) : base(configurationController, dataAccessController)
        {
        }

        /// <summary>
        /// A new dictionary with twelve entries is built on each call, keyed by uppercase code.
        /// Unknown codes are not present.
        /// </summary>
        public override Dictionary<string, string> GetGatewayCreditCardTypes()
        {
            return new Dictionary<string, string>
            {
                {"VISA", "Visa"}, {"DELTA", "Delta"},
                {"PURCHASING", "Purchasing"}, {"ELECTRON", "Electron"},
                {"MASTERCARD", "Master Card"},
                {"MASTERCARDDEBIT", "Master Card Debit"} , {"MAESTRO", "Maestro"},
                {"DINERS","Diners Club"},{"DISCOVER", "Discover"},{"JCB", "JCB"} ,{"AMEX","Amex"},
                {"VPAY", "VPay"}
            };
        }
    }
}
