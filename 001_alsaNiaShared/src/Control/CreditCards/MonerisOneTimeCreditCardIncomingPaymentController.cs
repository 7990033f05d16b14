/*
 * Registers a one-time card for an incoming payment that has no document. It generates a payment
 * identifier, adds the card at the gateway, logs the action and stores a repository line with
 * empty document fields. It then reads that line back by the gateway's card reference and returns
 * it. Unlike the document variant, it makes no duplicate check, asks the gateway for no masked
 * number and sends currency and email empty.
 */
using System;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class MonerisOneTimeCreditCardIncomingPaymentController : OneTimeCreditCardIncomingPaymentController
    {
        private readonly IOneTimeCreditCardIncomingPaymentRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly IConfigurationController _configurationController;
        private readonly ILogController _logController;

        public MonerisOneTimeCreditCardIncomingPaymentController(IOneTimeCreditCardIncomingPaymentRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, ILogController logController, IDocumentsController documentsController, IConfigurationController configurationController) : base(oneTimeCreditCardRepository, gatewayController, logController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _configurationController = configurationController;
            _logController = logController;
        }

        public override OneTimeCreditCardIncomingPaymentLine CreateOnTimeCreditCardForIncomingPayment(OneTimeCreditCardIncomingPaymentAddModel add)
        {
            var uniqueIdentifier = GenerateUniqueIdentifierForPayment();

            var request = new GatewayAddCreditCardRequest(string.Empty, uniqueIdentifier, uniqueIdentifier, add.FirstName, add.LastName, add.Premise, add.Street, add.StreetNumber, add.CityTown, add.StateCounty, add.ZipCode, add.Country, add.CardNumber, add.CardType, add.ExpiryDateMonth, add.ExpiryDateYear, add.SecurityCode, string.Empty, string.Empty, string.Empty);

            // The log line and the repository line are written only after this call succeeds. If
            // the gateway call throws, nothing is recorded locally.
            var response = _gatewayController.AddCreditCard(request);

            //Log things! - and hope that SAP does not fail.
            var cardNumber = "XXXX" + add.CardNumber.Substring(add.CardNumber.Length - 4);

            // The masked number logged here is always built from the last four characters of the
            // input, so a number ending 3456 is logged as XXXX3456.
            var logLine = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardIncomingPaymentSap);

            logLine.TransactionReference = response.CreditCardTransactionReference;
            logLine.CustomerProfileTransactionReference = response.CustomerProfileTransactionReference;
            logLine.CardNumber = cardNumber;
            logLine.CardType = add.CardType;
            logLine.OnTimeCreditCard = true;

            //8) Log things! - and hope that SAP does not fail.
            _logController.SaveToLog(logLine);

            // The document entry and object type are empty strings, the card reference fills two
            // columns, and the expiry is the first day of the card's month.
            _oneTimeCreditCardRepository.AddOneTimeCard(new OneTimeCreditCardIncomingPaymentLine(string.Empty, string.Empty, uniqueIdentifier, response.CreditCardTransactionReference, response.CreditCardTransactionReference, DateTime.Now, new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth, 1), add.CardType, cardNumber, _configurationController.GetConfiguration().Gateway));

            // The method returns the line as the repository now holds it for the new card
            // reference, not the object built on the line above.
            return _oneTimeCreditCardRepository.GetOneTimeCreditCardsLine(response.CreditCardTransactionReference);
        }
    }
}
