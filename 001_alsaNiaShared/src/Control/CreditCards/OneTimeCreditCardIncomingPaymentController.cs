/*
 * Manages one-time cards tied to an incoming payment instead of a document. Lines are found by the
 * card transaction reference, and card details are rebuilt from the stored line plus the gateway's
 * data. Derived classes implement adding a card at the gateway. Payment identifiers come from the
 * repository.
 */
using System;
using System.Linq;

using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public abstract class OneTimeCreditCardIncomingPaymentController : IOneTimeCreditCardIncomingPaymentController
    {
        private readonly IOneTimeCreditCardIncomingPaymentRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly ILogController _logController;

        public OneTimeCreditCardIncomingPaymentController(IOneTimeCreditCardIncomingPaymentRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, ILogController logController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _logController = logController;
        }

        /// <summary>
        /// Implementations add the card at the gateway, store the line and return it.
        /// </summary>
        public abstract OneTimeCreditCardIncomingPaymentLine CreateOnTimeCreditCardForIncomingPayment(OneTimeCreditCardIncomingPaymentAddModel add);

        /// <summary>
        /// Logs and stores an already created line. Unlike the derived create path, nothing is sent
        /// to the gateway.
        /// </summary>
        public void AddWebOneTimeCreditCard(OneTimeCreditCardIncomingPaymentLine add)
        {
            var logEntry = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardIncomingPaymentSap);
            logEntry.TransactionReference = add.CreditCardTransactionReference;
            logEntry.CustomerProfileTransactionReference = add.CustomerProfileTransactionReference;
            logEntry.CardNumber = add.CreditCardNumber;
            logEntry.CardType = add.CreditCardType;
            logEntry.OnTimeCreditCard = true;

            _logController.SaveToLog(logEntry);

            // The line is stored as passed. The shown repository overwrites its Gateway with the
            // configured one.
            _oneTimeCreditCardRepository.AddOneTimeCard(add);
        }

        public OneTimeCreditCardIncomingPaymentLine GetOneTimeCreditCardsLine(string transactionRef)
        {
            return _oneTimeCreditCardRepository.GetOneTimeCreditCardsLine(transactionRef);
        }

        
        /// <summary>
        /// The stored line supplies number, type and expiry, and the gateway supplies name, address
        /// and email. Both are looked up through the line's customer profile and card references.
        /// </summary>
        public OneTimeCreditCardIncomingPaymentAddModel GetExistingCreditCardDataForIncomingPayment(string existingTransactionReference)
        {
            var result = GetOneTimeCreditCardsLine(existingTransactionReference);

            GatewayGetCreditCardsForCustomerRequest request = new GatewayGetCreditCardsForCustomerRequest(result.CustomerProfileTransactionReference, new System.Collections.Generic.List<string> { result.CreditCardTransactionReference });

            var gatewayInfo = _gatewayController.GetCreditCardsFromIdentifier(
                 request);

            // Only the first gateway result is used. An empty result throws
            // ArgumentOutOfRangeException naming the reference.
            var firstCard = gatewayInfo.FirstOrDefault();
            if (firstCard != null)
            {
                var creditCardAddModel = new OneTimeCreditCardIncomingPaymentAddModel(firstCard.FirstName, firstCard.LastName, firstCard.Premise, firstCard.Street, firstCard.StreetNumber, firstCard.City, firstCard.State, firstCard.ZipCode,
                    firstCard.Country, result.CreditCardNumber, result.CreditCardType, result.Expiration.Month,
                    result.Expiration.Year, string.Empty, string.Empty,
                    firstCard.Email);
                return creditCardAddModel;
            }
            else
                throw new ArgumentOutOfRangeException("Could not find existing card for incoming payment: " + existingTransactionReference);

        }

        public string GenerateUniqueIdentifierForPayment()
        {
            return _oneTimeCreditCardRepository.GenerateUniqueIdentifierForPayment();
        }
    }
}
