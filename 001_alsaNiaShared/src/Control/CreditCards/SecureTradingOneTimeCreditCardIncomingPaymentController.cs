/*
 * Registers a one-time Secure Trading card for an incoming payment rather than a document, then
 * returns the stored line. The steps are: generate a payment identifier, add the card at the
 * gateway, log the addition, write the repository line, and reload it by the card transaction
 * reference. Unlike the document variant, it makes no duplicate check, and the card number and
 * type it logs and stores come from the gateway response, not from the input.
 */
using System;
using Elderix.Utilities;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    /// <summary>
    /// Marks the type for JetBrains analysis as instantiated without a direct reference in code.
    /// </summary>
    [JetBrains.Annotations.UsedImplicitly]
    public class SecureTradingOneTimeCreditCardIncomingPaymentController : OneTimeCreditCardIncomingPaymentController
    {
        private readonly IOneTimeCreditCardIncomingPaymentRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly IConfigurationController _configurationController;
        private readonly ILogController _logController;

        public SecureTradingOneTimeCreditCardIncomingPaymentController(IOneTimeCreditCardIncomingPaymentRepositoryController oneTimeCreditCardRepository,
               IGatewayController gatewayController, IConfigurationController configurationController,
             ILogController logController, IDocumentsController documentsController)
            : base(oneTimeCreditCardRepository, gatewayController, logController)
        {
            // The base receives the repository, gateway and log controllers; the configuration
            // controller is held only here and is used to read the gateway name when the line is
            // saved.
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _configurationController = configurationController;
            _logController = logController;
        }

        public override OneTimeCreditCardIncomingPaymentLine CreateOnTimeCreditCardForIncomingPayment(OneTimeCreditCardIncomingPaymentAddModel add)
        {
            // The identifier is generated without document keys, since a payment has no DocEntry
            // or ObjectType.
            var uniqueIdentifier = GenerateUniqueIdentifierForPayment();

            // The same identifier fills all three reference slots. Email and street number are
            // always sent empty.
            var response = _gatewayController.AddCreditCard(new GatewayAddCreditCardRequest(
                           customerProfileTransactionReference: uniqueIdentifier,
                           uniqueIdentifierForLinkedType: uniqueIdentifier,
                           identifier: uniqueIdentifier,
                           firstName: add.FirstName,
                           lastName: add.LastName,
                           premise: add.Premise,
                           street: add.Street,
                           streetNumber: string.Empty,
                           city: add.CityTown,
                           state: add.StateCounty,
                           zipCode: add.ZipCode,
                           country: add.Country,
                           cardNumber: add.CardNumber,
                           cardType: add.CardType,
                           expiryDateMonth: add.ExpiryDateMonth,
                           expiryDateYear: add.ExpiryDateYear,
                           securityCode: add.SecurityCode,
                           currencyCode: add.Currency,
                           cardnameForInformation: string.Empty,
                           email: string.Empty
                           ));

            //Log the addition of the card
            var log = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardIncomingPaymentSap);
            // Number and type are taken from the gateway response, so the log holds the form the
            // gateway returns, not the number as typed.
            log.TransactionReference = response.CreditCardTransactionReference;
            log.CustomerProfileTransactionReference = uniqueIdentifier;
            log.CardNumber = response.CreditCardNumber;
            log.CardType = response.CreditCardType;
            log.OnTimeCreditCard = true;

            // Saved before the repository write, so a failed insert still leaves a log entry.
            _logController.SaveToLog(log);

            // The overwrite makes the stored line use the generated identifier as its profile
            // reference.
            response.CustomerProfileTransactionReference = uniqueIdentifier;


            // Code and name are left empty, and the expiry is stored as the first day of the given
            // month and year.
            _oneTimeCreditCardRepository.AddOneTimeCard(new OneTimeCreditCardIncomingPaymentLine(
                 code: string.Empty,
                    name: string.Empty,
                    sapUniqueIdentifier: uniqueIdentifier,
                    customerProfileTransactionReference: response.CustomerProfileTransactionReference,
                    creditCardTransactionReference: response.CreditCardTransactionReference,
                    date: DateTime.Now,
                    expiration: new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth, 1),
                    creditCardType: response.CreditCardType,
                    creditCardNumber: response.CreditCardNumber,
                    gateway: _configurationController.GetConfiguration().Gateway
                    ));

            // Returns the record as reloaded from the repository by the gateway card reference,
            // not the object built above.
            return _oneTimeCreditCardRepository.GetOneTimeCreditCardsLine(response.CreditCardTransactionReference);
        }
    }
}
