/*
 * Gathers what is needed to settle one document: the identifier, the amount to settle and the
 * amount already authorized, currency, customer profile reference, the settlement intents, the
 * available credit cards and the document itself. The constructor stores the given lists and
 * document by reference, so changes made through the caller's references show here too. Clone
 * returns a copy with new lists whose intents, cards and document come from their own Clone
 * methods.
 */
using System.Collections.Generic;
using System.Linq;

namespace alsaNia.Shared.Model
{
    public class PreparedSettelmentLine
    {
        public string Identifier { get; }
        public decimal TotalAmountToSettle { get; private set; }
        public decimal AmountAlreadyAuthorized { get; private set; }
        public string Currency { get; private set; }
        public string CustomerProfileTransactionReference { get; set; }
        public bool OneTimeCustomer { get; set; }
        public List<GatewaySettlementInteractionIntent> InteractionIntents { get; private set; }
        public List<CreditCardDatabaseLine> AvaliableCreditCards { get; set; }
        public DocumentAvaliableForSettelment Document { get; private set; }


        public PreparedSettelmentLine(string identifier, decimal totalAmountToSettle, decimal amountAlreadyAuthorized, string currency, string customerProfileTransactionReference, bool oneTimeCustomer, List<GatewaySettlementInteractionIntent> interactionIntents, List<CreditCardDatabaseLine> avaliableCreditCards, DocumentAvaliableForSettelment document)
        {
            Identifier = identifier;
            TotalAmountToSettle = totalAmountToSettle;
            AmountAlreadyAuthorized = amountAlreadyAuthorized;
            Currency = currency;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            OneTimeCustomer = oneTimeCustomer;
            InteractionIntents = interactionIntents;
            AvaliableCreditCards = avaliableCreditCards;
            Document = document;
        }

        /// <summary>
        /// InteractionIntents, AvaliableCreditCards and Document must not be null here: Select on a
        /// null list throws ArgumentNullException and a null Document throws
        /// NullReferenceException.
        /// </summary>
        public PreparedSettelmentLine Clone()
        {
            return new PreparedSettelmentLine(Identifier, TotalAmountToSettle, AmountAlreadyAuthorized, Currency, CustomerProfileTransactionReference, OneTimeCustomer, InteractionIntents.Select(intent => intent.Clone()).ToList(), AvaliableCreditCards.Select(x => x.Clone()).ToList(), Document.Clone());
        }
    }
}
