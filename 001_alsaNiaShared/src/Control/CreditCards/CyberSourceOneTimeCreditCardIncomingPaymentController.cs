/*
 * Adds a one-time card for an incoming payment at the gateway, then logs it, stores it and returns
 * the stored line. The payment identifier is used for the first three request fields and is also
 * kept as the line's customer profile reference. Later lookups through
 * GetExistingCreditCardDataForIncomingPayment therefore query the gateway with it.
 */
using System;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class CyberSourceOneTimeCreditCardIncomingPaymentController : OneTimeCreditCardIncomingPaymentController
    {
        private readonly IOneTimeCreditCardIncomingPaymentRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly IConfigurationController _configurationController;
        private readonly ILogController _logController;

        public CyberSourceOneTimeCreditCardIncomingPaymentController(IOneTimeCreditCardIncomingPaymentRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, IConfigurationController configurationController, ILogController logController, IDocumentsController documentsController) : base(oneTimeCreditCardRepository, gatewayController, logController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _configurationController = configurationController;
            _logController = logController;
        }

        public override OneTimeCreditCardIncomingPaymentLine CreateOnTimeCreditCardForIncomingPayment(OneTimeCreditCardIncomingPaymentAddModel add)
        {
            // The identifier comes from the repository. The shown implementation turns the current
            // tick count into hex and cuts it to at most 15 characters.
            var paymentUniqueIdentifier = GenerateUniqueIdentifierForPayment();
            var gatewayAddCreditCardReponse = _gatewayController.AddCreditCard(
                new GatewayAddCreditCardRequest(paymentUniqueIdentifier, paymentUniqueIdentifier, paymentUniqueIdentifier, add.FirstName,
                add.LastName, add.Premise, add.Street, string.Empty, add.CityTown, add.StateCounty, add.ZipCode, add.Country,
                add.CardNumber, add.CardType, add.ExpiryDateMonth, add.ExpiryDateYear, add.SecurityCode, add.Currency, string.Empty, add.Email));

            // The log entry is saved before the repository write, so a failed write still leaves a
            // log entry with the gateway's card reference.
            var logEntry = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardIncomingPaymentSap);
            logEntry.TransactionReference = gatewayAddCreditCardReponse.CreditCardTransactionReference;
            logEntry.CustomerProfileTransactionReference = paymentUniqueIdentifier;
            logEntry.CardNumber = gatewayAddCreditCardReponse.CreditCardNumber;
            logEntry.CardType = gatewayAddCreditCardReponse.CreditCardType;
            logEntry.OnTimeCreditCard = true;

            _logController.SaveToLog(logEntry);

            // This overwrites whatever profile reference the gateway returned, so the stored line
            // pairs the payment identifier with the gateway's card reference.
            gatewayAddCreditCardReponse.CustomerProfileTransactionReference = paymentUniqueIdentifier;

            // Expiry is stored as the first day of the card's month: month 7 and year 2027 give 1
            // July 2027. A month outside 1 to 12 makes the DateTime constructor throw, by which
            // point the gateway has already added the card.
            _oneTimeCreditCardRepository.AddOneTimeCard(
                new OneTimeCreditCardIncomingPaymentLine(string.Empty, string.Empty, paymentUniqueIdentifier,
                gatewayAddCreditCardReponse.CustomerProfileTransactionReference,
                gatewayAddCreditCardReponse.CreditCardTransactionReference, DateTime.Now, new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth,1), gatewayAddCreditCardReponse.CreditCardType,
    gatewayAddCreditCardReponse.CreditCardNumber, _configurationController.GetConfiguration().Gateway));

            // The line is read back by card reference instead of returning the constructed object,
            // so the caller gets what was stored. The shown repository returns null when nothing
            // matches.
            return _oneTimeCreditCardRepository.GetOneTimeCreditCardsLine(gatewayAddCreditCardReponse.CreditCardTransactionReference);
        }
    }
}
