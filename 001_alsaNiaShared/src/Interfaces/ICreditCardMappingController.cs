/*
 * Declares reading and replacing the CreditCardMappingLine list and listing SAP cards and gateway
 * card types. It also resolves one mapping from a gateway card string plus a transaction
 * reference.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ICreditCardMappingController
    {
        List<CreditCardMappingLine> GetCreditCardMapping();
        void UpdateCreditCardMapping(List<CreditCardMappingLine> mappings);
        List<SapCreditCard> GetSapCreditCards();
        Dictionary<string, string> GetGatewayCreditCardTypes();
        CreditCardMappingLine GetSapCreditCardFromGatewayCard(string gatewayCard, string transactionReference);
    }
}
