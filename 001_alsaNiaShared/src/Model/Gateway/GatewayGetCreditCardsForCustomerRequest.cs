/*
 * Asks for a customer's stored cards by identifier and a list of card references. The list is held
 * as the same reference that was passed in, so later changes by the caller show here.
 */
namespace alsaNia.Shared.Model.Gateway
{
    using System.Collections.Generic;

    public class GatewayGetCreditCardsForCustomerRequest
    {
        public string Identifier { get; }
        public List<string> CreditCardTransactionReferences { get; }

        public GatewayGetCreditCardsForCustomerRequest(string identifier,
                                                       List<string> creditCardTransactionReferences)
        {
            Identifier = identifier;
            CreditCardTransactionReferences = creditCardTransactionReferences;
        }
    }
}
