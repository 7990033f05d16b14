/*
 * Declares business-partner operations keyed by a string cardCode. These cover reading its
 * PaymentTermsConfiguration, getting and setting a gateway identifier, choosing a default card,
 * and reading partner information.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IBusinessPartnerController
    {
        PaymentTermsConfiguration GetAuthorizationSetup(string cardCode);
        string GetGatewayBusinessPartnerIdentifier(string cardCode);
        void UpdateGatewayBusinessPartnerIdentifier(string cardCode, string identifier);
        void SetDefaultCreditCard(string cardCode, string defaultCardIdentifier);
        void UpdateCreditCardAsDefaultPaymentMethod(string cardCode, bool useAsDefault);
        string GetUniqueSapBusinessPartnerIdentifier(string cardCode);
        BusinessPartnerInformation GetBusinessPartnerInformation(string cardCode, bool returnConsolidatedIfAny);
        /// <summary>
        /// This is the batch form of the previous member, taking many card codes with the same
        /// returnConsolidatedIfAny switch.
        /// </summary>
        List<BusinessPartnerInformation> GetBusinessPartnerInformation(List<string> cardCodes, bool returnConsolidatedIfAny);
    }
}
