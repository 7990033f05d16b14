/*
 * Creates a one-time credit card for an incoming payment on the Authorize gateway, without tying
 * it to a document. It registers the card with the gateway under a newly generated payment key and
 * logs the addition with a masked number. It then stores a local line holding both gateway
 * references. The result is that line as read back from the repository by its card reference.
 */
using System;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class AuthorizeOneTimeCreditCardIncomingPaymentController : OneTimeCreditCardIncomingPaymentController
    {
        private readonly IOneTimeCreditCardIncomingPaymentRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly IConfigurationController _configurationController;
        private readonly ILogController _logController;


        /// <summary>
        /// The repository, gateway and log controllers are passed to the base class and also kept
        /// here. The configuration controller supplies the gateway value stored on each new line.
        /// </summary>
        public AuthorizeOneTimeCreditCardIncomingPaymentController(IOneTimeCreditCardIncomingPaymentRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, ILogController logController, IDocumentsController documentsController, IConfigurationController configurationController)
            : base(oneTimeCreditCardRepository, gatewayController, logController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _configurationController = configurationController;
            _logController = logController;
        }


        public override OneTimeCreditCardIncomingPaymentLine CreateOnTimeCreditCardForIncomingPayment(OneTimeCreditCardIncomingPaymentAddModel add)
        {
            // One generated key fills both identifier arguments of the gateway request and becomes
            // the stored line's unique key, linking the local line to the gateway profile.
            var uniqueKey = GenerateUniqueIdentifierForPayment();
            // Unlike the document variant, currency and email are not sent: their arguments are
            // empty strings here.
            var resp = _gatewayController.AddCreditCard(new GatewayAddCreditCardRequest(String.Empty, uniqueKey, uniqueKey,
                                                                                        add.FirstName,
                                                                                        add.LastName,
                                                                                        add.Premise,
                                                                                        add.Street,
                                                                                        string.Empty,
                                                                                        add.CityTown,
                                                                                        add.StateCounty,
                                                                                        add.ZipCode,
                                                                                        add.Country,
                                                                                        add.CardNumber,
                                                                                        add.CardType,
                                                                                        add.ExpiryDateMonth,
                                                                                        add.ExpiryDateYear,
                                                                                        add.SecurityCode,
                                                                                        String.Empty,
                                                                                        string.Empty,
                                                                                        string.Empty
                                                                            ));
            // The mask is built locally from the last four characters only, with no gateway
            // lookup, so 1234567890123456 becomes XXXX3456. Fewer than four characters make
            // Substring throw before anything is registered locally.
            var cardNumber = "XXXX" + add.CardNumber.Substring(add.CardNumber.Length-4);

            // No DocEntry or ObjectType is set on the log line, since this card belongs to no
            // document.
            var logLine = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardIncomingPaymentSap);
            
            // The card reference and the customer profile reference from the gateway response are
            // both recorded, so the log entry can be matched to the gateway profile.
            logLine.TransactionReference = resp.CreditCardTransactionReference;
            logLine.CustomerProfileTransactionReference = resp.CustomerProfileTransactionReference;
            
            logLine.CardNumber = cardNumber;
            logLine.CardType = add.CardType;
            logLine.OnTimeCreditCard = true;
            _logController.SaveToLog(logLine);

            // Empty strings fill the two leading positions that the document variant fills with
            // DocEntry and ObjectType. Expiration is day 1 of the given month and year, and a
            // month outside 1–12 throws before the line is saved.
            _oneTimeCreditCardRepository.AddOneTimeCard(new OneTimeCreditCardIncomingPaymentLine(string.Empty, string.Empty, uniqueKey, resp.CustomerProfileTransactionReference, resp.CreditCardTransactionReference, DateTime.Now, new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth, 1), add.CardType, cardNumber, _configurationController.GetConfiguration().Gateway));
            // The line is read back by card reference instead of returning the constructed object,
            // so the caller receives what the repository actually holds.
            return _oneTimeCreditCardRepository.GetOneTimeCreditCardsLine(resp.CreditCardTransactionReference);
        }
    }
}
