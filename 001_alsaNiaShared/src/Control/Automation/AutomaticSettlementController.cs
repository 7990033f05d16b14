/*
 * Settles a newly added document automatically when the configuration switches this on for its
 * object type and its total is above zero. DoAutomaticSettlementIfNeededAndEnabled checks the
 * switch through IsEnabledFor and then a card-and-currency check in the documents repository. It
 * then reads the authorization data and builds one SettelmentRequest from that data, the stored
 * document and the business partner. It returns the settlement controller's error list. Every
 * early stop returns an empty list, so a skipped document and a settlement without errors look the
 * same to the caller.
 */
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Automation
{
    /// <summary>
    /// Settles a down payment invoice, invoice or reserve invoice when it is added, if automatic
    /// settlement is switched on for that kind of document and an amount is still open.
    /// </summary>
    public class AutomaticSettlementController : IAutomaticSettlementController
    {
        private readonly IConfigurationController _configurationController;
        private readonly IDocumentsRepositoryController _documentsRepositoryController;
        private readonly IAuthorizationGatewayInteractionRepositoryController _gatewayInteractionRepository;
        private readonly IBusinessPartnerController _businessPartnerController;
        private readonly ISettlementController _settlementController;

        public AutomaticSettlementController(IConfigurationController configurationController,
                                             IDocumentsRepositoryController documentsRepositoryController,
                                             IAuthorizationGatewayInteractionRepositoryController gatewayInteractionRepository,
                                             IBusinessPartnerController businessPartnerController,
                                             ISettlementController settlementController)
        {
            _configurationController = configurationController;
            _documentsRepositoryController = documentsRepositoryController;
            _gatewayInteractionRepository = gatewayInteractionRepository;
            _businessPartnerController = businessPartnerController;
            _settlementController = settlementController;
        }

        public List<SecurityCheckErrorResponse> DoAutomaticSettlementIfNeededAndEnabled(int docEntry, int docNum, string objectType)
        {
            // IsEnabledFor runs first, and the `||` short-circuits, so the currency check only
            // runs for an enabled object type.
            if (!IsEnabledFor(docEntry, objectType)
                || !_documentsRepositoryController.IsCreditCardEnabledForDocumentIsCurrencyOk(docEntry, objectType))
            {
                return new List<SecurityCheckErrorResponse>();
            }

            // Amount, currency and card code come from the authorization data, not from the
            // DbDocument read below.
            AuthorizationData document = _gatewayInteractionRepository.GetAuthorizationDataFromDocument(docEntry, objectType);
            // A total of zero or less stops here, before the document and business partner are
            // loaded; for example, a total of 0 returns an empty list.
            if (document.DocTotal <= 0)
            {
                return new List<SecurityCheckErrorResponse>();
            }

            // Only the due date is taken from this document; for an invoice it has already been
            // read once inside IsEnabledFor.
            DbDocument dbDocument = _documentsRepositoryController.GetDbDocumentFromDocEntryAndType(docEntry, objectType);
            BusinessPartnerInformation businessPartner = _businessPartnerController.GetBusinessPartnerInformation(document.CardCode, true);

            // Card code, name, both transaction references and the one-time flag come from the
            // business partner, so the request always uses its current stored data.
            return _settlementController.DoSettlementForDocument(new SettelmentRequest(docEntry,
                                                                                       docNum,
                                                                                       objectType,
                                                                                       businessPartner.CardCode,
                                                                                       businessPartner.CardName,
                                                                                       businessPartner.CustomerProfileTransactionReference,
                                                                                       dbDocument.DocDueDate,
                                                                                       document.DocTotal,
                                                                                       document.DocCurrency,
                                                                                       businessPartner.DefaultCreditCardTransactionReference,
                                                                                       businessPartner.OneTimeCustomer));
        }

        /// <summary>
        /// Only down payment invoices and invoices can be enabled; any other object type gives
        /// false. An invoice needs the stored document to choose between the reserve-invoice and
        /// the invoice switch.
        /// </summary>
        private bool IsEnabledFor(int docEntry, string objectType)
        {
            // The configuration is read on every call, so a changed switch applies to the next
            // document added.
            Config config = _configurationController.GetConfiguration();
            switch (objectType)
            {
                case ObjectsTypes.ODPI:
                    return config.AutomaticSettlementDownPaymentInvoice;
                case ObjectsTypes.OINV:
                    // An invoice and a reserve invoice share the object type; isIns tells them apart.
                    return _documentsRepositoryController.GetDbDocumentFromDocEntryAndType(docEntry, objectType).IsReserveInvoice
                        ? config.AutomaticSettlementReserveInvoice
                        : config.AutomaticSettlementInvoice;
                default:
                    return false;
            }
        }
    }
}
