/*
 * Decides whether a document still needs a credit card authorization and, for the automatic path,
 * requests that authorization from the gateway controller. Both public methods follow the same
 * path. They read the document's customer, currency and total, and load the customer's markup
 * setup. They then take a card reference from either the document's one-time card or its default
 * card, and ask the gateway controller how much of the document is still unauthorized. Only the
 * amount without markup decides whether anything happens; the markup travels alongside it as a
 * separate value.
 */
using System;
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.LRF;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control
{
	public class AuthorizationController : IAuthorizationController
	{
		private readonly IAuthorizationGatewayInteractionController _gatewayInteractionController;
		private readonly IAuthorizationGatewayInteractionRepositoryController _gatewayInteractionRepository;
		private readonly IBusinessPartnerController _businessPartnerController;
		private readonly IDocumentsRepositoryController _documentsRepositoryController;
		private readonly IOneTimeCreditCardController _oneTimeCreditCardController;
		private readonly IDocumentOneTimeCreditCardRepositoryController _documentOneTimeCreditCardController;
		private readonly IDefaultCreditCardRepositoryController _defaultCreditCardRepositoryController;

		/// <summary>
		/// Every collaborator is injected and stored as given, with no null checks in this
		/// constructor.
		/// </summary>
		public AuthorizationController(IAuthorizationGatewayInteractionController gatewayInteractionController,
		                               IAuthorizationGatewayInteractionRepositoryController gatewayInteractionRepository,
		                               IBusinessPartnerController businessPartnerController,
		                               IDocumentsRepositoryController documentsRepositoryController,
		                               IOneTimeCreditCardController oneTimeCreditCardController,
		                               IDocumentOneTimeCreditCardRepositoryController documentOneTimeCreditCardController,
		                               IDefaultCreditCardRepositoryController defaultCreditCardRepositoryController)
		{
			_gatewayInteractionController = gatewayInteractionController;
			_gatewayInteractionRepository = gatewayInteractionRepository;
			_businessPartnerController = businessPartnerController;
			_documentsRepositoryController = documentsRepositoryController;
			_oneTimeCreditCardController = oneTimeCreditCardController;
			_documentOneTimeCreditCardController = documentOneTimeCreditCardController;
			_defaultCreditCardRepositoryController = defaultCreditCardRepositoryController;
		}

		/// <summary>
		/// Returns true only when the gateway reports a positive unauthorized amount without
		/// markup. A document that fails the credit card and currency check returns false before
		/// any other lookup runs.
		/// </summary>
		public bool DoesDocumentNeedAuthorization(int docEntry, string objectType)
		{
			if (_documentsRepositoryController.IsCreditCardEnabledForDocumentIsCurrencyOk(docEntry, objectType) == false)
			{
				return false;
			}

			// The document's customer code, currency and total read here feed both the markup
			// request and the remaining-authorization request.
			AuthorizationData authorizationInput = _gatewayInteractionRepository.GetAuthorizationDataFromDocument(docEntry, objectType);
			BusinessPartnerInformation businessPartner = _businessPartnerController.GetBusinessPartnerInformation(authorizationInput.CardCode, true);
			PaymentTermsConfiguration paymentTermsConfiguration = _businessPartnerController.GetAuthorizationSetup(businessPartner.CardCode);

			// Combines the customer's markup type, currency and value with the document currency
			// and total, so the gateway controller can size a markup on top of the document
			// amount.
			MarkupTotalRequest markupTotalRequest = new MarkupTotalRequest(paymentTermsConfiguration.AuthorizationMarkupType,
			                                                               paymentTermsConfiguration.AuthorizationMarkupCurrency,
			                                                               paymentTermsConfiguration.AuthorizationMarkupValue, authorizationInput.DocCurrency,
			                                                               authorizationInput.DocTotal);

			string creditCardReferenceNumberToUse;
			// A one-time card document takes its reference from its one-time card line. When no
			// line is found, the null-conditional access leaves the reference null, and this
			// method passes that null on without checking it.
			if (_documentOneTimeCreditCardController.IsOneTimeCreditCardDocument(docEntry, objectType) == true)
			{
				OneTimeCreditCardsLine oneTimeCreditCard = _oneTimeCreditCardController.GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, false);
				creditCardReferenceNumberToUse = oneTimeCreditCard?.CreditCardTransactionReference;
			}
			else
			{
				// Documents without a one-time card use the card reference from the default card
				// lookup for this document.
				DefaultCreditCard defaultCreditCard = _defaultCreditCardRepositoryController.GetDefaultCreditCard(docEntry, objectType);
				creditCardReferenceNumberToUse = defaultCreditCard.TransactionReference;
			}

			RemainingAuthorizationResult result = _gatewayInteractionController.GetRemainingAuthorization(new RemainingAuthorizationRequest(docEntry,
			                                                                                                                               objectType,
			                                                                                                                               authorizationInput.DocTotal,
			                                                                                                                               markupTotalRequest,
			                                                                                                                               creditCardReferenceNumberToUse));

			// Example: if the remaining amount without markup is 0 but the result carries a
			// positive markup, the method still returns false.
			if (result.AmountRequiringAuthorizationWithoutMarkup > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Authorizes the document's remaining unauthorized amount and returns the gateway's error
		/// responses. When nothing is left to authorize, it returns an empty list instead.
		/// </summary>
		public List<SecurityCheckErrorResponse> DoAutomaticAuthorizationIfNeededAndEnabled(int docEntry, string objectType)
		{
			AuthorizationData authorizationInput = _gatewayInteractionRepository.GetAuthorizationDataFromDocument(docEntry, objectType);
			BusinessPartnerInformation businessPartner = _businessPartnerController.GetBusinessPartnerInformation(authorizationInput.CardCode, true);

			string creditCardReferenceNumberToUse;
			// The card reference is resolved and validated before the payment terms are read, so a
			// document without a usable card fails before any setup or gateway call.
			if (_documentOneTimeCreditCardController.IsOneTimeCreditCardDocument(docEntry, objectType) == true)
			{
				OneTimeCreditCardsLine oneTimeCreditCard = _oneTimeCreditCardController.GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, false);
				creditCardReferenceNumberToUse = oneTimeCreditCard?.CreditCardTransactionReference;
				// A null or empty reference throws ArgumentOutOfRangeException, so no gateway
				// request is made without a card.
				if (string.IsNullOrEmpty(creditCardReferenceNumberToUse))
				{
					throw new ArgumentOutOfRangeException(Translation.OneTimeCustomerUsedButNoCreditCardIsAssociatedWithTheDocument);
				}
			}
			else
			{
				DefaultCreditCard defaultCreditCard = _defaultCreditCardRepositoryController.GetDefaultCreditCard(docEntry, objectType);
				creditCardReferenceNumberToUse = defaultCreditCard.TransactionReference;
				if (string.IsNullOrEmpty(creditCardReferenceNumberToUse))
				{
					// The business partner object is appended to the message through its string
					// conversion.
					throw new ArgumentOutOfRangeException(Translation.CouldNotDoAutomaticAuthorization + " : " + businessPartner);
				}
			}

			PaymentTermsConfiguration paymentTermsConfiguration = _businessPartnerController.GetAuthorizationSetup(businessPartner.CardCode);

			MarkupTotalRequest markupTotalRequest = new MarkupTotalRequest(paymentTermsConfiguration.AuthorizationMarkupType,
			                                                               paymentTermsConfiguration.AuthorizationMarkupCurrency,
			                                                               paymentTermsConfiguration.AuthorizationMarkupValue, authorizationInput.DocCurrency,
			                                                               authorizationInput.DocTotal);

			RemainingAuthorizationResult result = _gatewayInteractionController.GetRemainingAuthorization(new RemainingAuthorizationRequest(docEntry,
			                                                                                                                               objectType,
			                                                                                                                               authorizationInput.DocTotal,
			                                                                                                                               markupTotalRequest,
			                                                                                                                               creditCardReferenceNumberToUse));

			// Only the amount without markup decides whether to authorize. Example: a result of
			// 100 without markup and 5 markup sends both values, while 0 without markup sends
			// nothing, whatever the markup is.
			if (result.AmountRequiringAuthorizationWithoutMarkup > 0)
			{
				// docEntry fills both document positions of the request. The amount without markup
				// and the markup go in as separate values, together with the document currency.
				return _gatewayInteractionController.DoAuthorization(new AuthorizationRequest(businessPartner.CardCode,
				                                                                              businessPartner.CardName,
				                                                                              docEntry,
				                                                                              docEntry,
				                                                                              objectType,
				                                                                              creditCardReferenceNumberToUse,
				                                                                              authorizationInput.DocCurrency,
				                                                                              result.AmountRequiringAuthorizationWithoutMarkup,
				                                                                              result.MarkupToAuthorize));
			}
			return new List<SecurityCheckErrorResponse>();
		}
	}
}
