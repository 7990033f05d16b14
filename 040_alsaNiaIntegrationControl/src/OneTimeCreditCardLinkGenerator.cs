/*
 * Decides whether a one-time credit card link can be offered for a document, then produces or
 * reuses that link. IsalsaNiaInstalledAndValidVersion checks the add-on version and its setup.
 * CanGenerateAddOneTimeCreditCardLink applies the document, business partner and existing-card
 * rules. GenerateAddOneTimeCreditCardLink runs that same check first and returns an empty string
 * when it fails. Otherwise it returns a link already stored for the document, or asks the
 * SecureTrading browser controller for a new one and records the request. Each public method
 * builds its own controller graph from a fresh DataAccessController, so no state is shared between
 * calls.
 */
using System;
using Elderix.Utilities;
using alsaNia.Shared.Control;
using alsaNia.Shared.Control.CreditCards;
using alsaNia.Shared.Control.Helpers;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO;
using SBO.QuariFen.Control;
using SBO.DataAccess;

namespace alsaNia.Integration.Control
{
    public class OneTimeCreditCardLinkGenerator
    {
        /// <summary>
        /// 24-hour, zero-padded timestamp format used for the request time stored with a new link.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Four-part minimum version: an add-on reporting 2015.5.0.0 fails the check, while
        /// 2016.1.0.0 and anything later pass on to the next checks.
        /// </summary>
        private readonly Version _minimumVersion = new Version(2016, 1, 0, 0);

        public bool IsalsaNiaInstalledAndValidVersion()
        {
            var addonVersion = AddonVersionController.GetAddonVersionFromDatabase("BOY_E0_MODIFICATIONS");

            if (addonVersion.Version < _minimumVersion) { return false; }

            var hasAddOneTimeColumns = new SqlBuilder();
            // Counts CUFD rows whose TableID equals the bound parameter; the table name is passed
            // as a parameter rather than placed in the SQL text.
            hasAddOneTimeColumns.AppendFormat("SELECT COUNT(*) FROM CUFD WHERE TableID = @TableName");
            var hasAddOneTimeColumnsCommand = new DataLayerCommand(hasAddOneTimeColumns.ToString());
            hasAddOneTimeColumnsCommand.AddParameter("@TableName", "@BOY_E0_CONFIG");

            var dataAccessController = new DataAccessController();
            // Any nonzero count is enough to return true without loading the configuration.
            if (dataAccessController.Instance.GetValueAsInteger(hasAddOneTimeColumnsCommand, QueryParsingOptions.DoesNotMatter) != 0)
            {
                return true;
            }

            var configurationController = new ConfigurationController(dataAccessController);
            // With no matching CUFD rows, true is returned only when the configured gateway is
            // SecureTrading.
            if (configurationController.GetConfiguration().Gateway == Gateways.SecureTrading)
            {
                return true;
            }
            return false;
        }

        public bool CanGenerateAddOneTimeCreditCardLink(int docEntry, string objectType, string cardCode)
        {
            var dataAccessController = new DataAccessController();
            var configurationController = new ConfigurationController(dataAccessController);
            var currencyLimiterController = new CurrencyLimiterController(configurationController);
            var documentsRepositoryController = new DocumentsRepositoryController(dataAccessController, currencyLimiterController);

            // Every later check sits behind this document and currency test, so a document that
            // fails it returns false without the business partner being read.
            if (documentsRepositoryController.IsCreditCardEnabledForDocumentIsCurrencyOk(docEntry, objectType))
            {
                var paymentTermsConfigurationController = new PaymentTermsConfigurationController(dataAccessController);
                var businessPartnerController = new SecureTradingBusinessPartnerController(dataAccessController, configurationController, paymentTermsConfigurationController);
                // The false argument is passed through as given to the business partner lookup.
                var businessPartner = businessPartnerController.GetBusinessPartnerInformation(cardCode, false);
                var document = documentsRepositoryController.GetDbDocumentFromDocEntryAndType(docEntry, objectType);

                // Either flag qualifies: a one-time customer, or a document marked for a one-time
                // credit card.
                if (businessPartner.OneTimeCustomer || document.OneTimeCreditCard)
                {
                    var oneTimeCreditCardRepositoryController = new OneTimeCreditCardRepositoryController(
                        dataAccessController,
                        configurationController,
                        new DocumentRelationController(new DocumentRelationRepositoryController(dataAccessController))
                        );

                    var oneTimeCreditCard = oneTimeCreditCardRepositoryController.GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, false);
                    // A card already exists for this document, so no new link is offered and the
                    // result is false; true is returned only when no card is found.
                    if(oneTimeCreditCard != null)
                    {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        public string GenerateAddOneTimeCreditCardLink(int docEntry, string objectType, string cardCode, string currentSapUsername)
        {
            // The eligibility check runs before the stored-link lookup, so an existing link is
            // returned only while the document is still eligible.
            if (!CanGenerateAddOneTimeCreditCardLink(docEntry, objectType, cardCode))
            {
                return string.Empty;
            }

            var dataAccessController = new DataAccessController();
            // The document entry in decimal text, for example 125 becomes "125", is the key for
            // both the lookup and the stored request, so later calls find the same record.
            var id = docEntry.ToString();
            var oneTimeCreditCardLinkController =
                new OneTimeCreditCardLinkController(new OneTimeCreditCardLinkRepositoryController(dataAccessController));

            var configurationController = new ConfigurationController(dataAccessController);
            var oneTimeCreditCardRepositoryController = new OneTimeCreditCardRepositoryController(
                dataAccessController,
                configurationController,
                new DocumentRelationController(new DocumentRelationRepositoryController(dataAccessController))
                );

            var oneTimeCreditCardLink = oneTimeCreditCardLinkController.GetByIdentifierAndObjectType(id, objectType);
            if (oneTimeCreditCardLink != null)
            {
                // Reuses the stored link instead of requesting a new one from the gateway.
                return oneTimeCreditCardLink.CreditCardLink;
            }

            var currencyController = new CurrencyController(dataAccessController, configurationController);
            var browserController = new SecureTradingCreditCardsBrowserController(
                currencyController,
                configurationController,
                new SecureTradingGatewayController(configurationController),
                oneTimeCreditCardRepositoryController,
                new OneTimeCreditCardIncomingPaymentRepositoryController(dataAccessController, configurationController)
                );

            // The link is requested in the business partner's currency, not in the document's.
            var currencyCode = currencyController.GetCurrencyFromBusinessPartner(cardCode);
            var creditCardsFromLinkResponse = browserController.GetAddOneTimeCreditCardLink(docEntry, objectType, currencyCode);

            // Stores the link together with the requesting user, the token-creation transaction
            // reference, the unique identifier and the local time, so the next call for this
            // document and object type returns it from the lookup above.
            oneTimeCreditCardLinkController.AddOrUpdateRequest(new OneTimeCreditCardLinkRequest(
                id,
                objectType,
                creditCardsFromLinkResponse.Link,
                currentSapUsername,
                creditCardsFromLinkResponse.TransactionReferenceForTokenCreation,
                creditCardsFromLinkResponse.SapUniqueIdentifier,
                DateTime.Now.ToString(DateTimeFormat)
                ));

            return creditCardsFromLinkResponse.Link;
        }
    }
}
