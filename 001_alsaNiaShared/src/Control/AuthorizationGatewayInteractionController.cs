/*
 * Authorizes card payments for documents against the configured payment gateway, stores each
 * attempt as a gateway interaction line with a log entry, and voids or reports on existing
 * authorizations. DoAuthorization picks the customer profile reference from either a one-time card
 * or the business partner's gateway identifier, calls the gateway, saves the result, then updates
 * document status and sales order approval. Authorization lookups collect lines for a document and
 * its base documents through the relation controller, keep only lines of the configured gateway
 * that are not voided, and feed the void and remaining-amount logic. Expiry checks and single-line
 * lookups are passed straight to the repository.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control
{
    /// <summary>
    /// Keeps no mutable state of its own; the configuration is read again on each use, so a gateway
    /// change takes effect on the next call.
    /// </summary>
    public class AuthorizationGatewayInteractionController : IAuthorizationGatewayInteractionController
    {
        /// <summary>
        /// "HH" is the 24-hour clock, so 09:00 and 21:00 give different text.
        /// </summary>
        private string GetTimestampFormat { get { return "yyyy-MM-dd HH:mm:ss"; } }

        /// <summary>
        /// Every dependency is supplied once by the constructor and never reassigned.
        /// </summary>
        private readonly IConfigurationController _configurationController;
        private readonly ICurrencyController _currencyController;
        private readonly IGatewayController _gatewayController;
        private readonly IAuthorizationGatewayInteractionRepositoryController _gatewayInteractionRepository;
        private readonly IDocumentsController _documentsController;
		private readonly IDocumentStatusController _documentStatusController;
        private readonly IMarkupController _markupController;
        private readonly IBusinessPartnerController _businessPartnerController;
        private readonly IOneTimeCreditCardController _oneTimeCreditCardController;
        private readonly ILogController _logController;
		private readonly IDocumentRelationController _documentRelationController;
		private readonly IAdditionalActionAfterTransactionController _additionalActionAfterTransactionController;
        private readonly IDocumentOneTimeCreditCardRepositoryController _documentOneTimeCreditCardController;
        private readonly IBusinessPartnerCreditCardController _businessPartnerCreditCardDatabaseController;

        /// <summary>
        /// Thrown by DoAuthorization only after the failed attempt has been saved and logged, so a
        /// caller that catches it does not need to record the attempt again.
        /// </summary>
        public class GatewayInteractionException : Exception
        {
            public string ErrorCode { get; private set; }
            public string ErrorMessage { get; private set; }

            /// <summary>
            /// The base message joins both values, e.g. code "2" with message "Declined" reads
            /// "Code: 2, message: Declined".
            /// </summary>
            public GatewayInteractionException(string code, string message)
                : base(string.Format("Code: {0}, message: {1}", code, message))
            {
                ErrorCode = code;
                ErrorMessage = message;
            }
        }

        public AuthorizationGatewayInteractionController(IConfigurationController configurationController, ICurrencyController currencyController, IGatewayController gatewayController, IAuthorizationGatewayInteractionRepositoryController gatewayInteractionRepository, IDocumentsController documentsController, IDocumentStatusController documentStatusController, IMarkupController markupController, IBusinessPartnerController businessPartnerController, IOneTimeCreditCardController oneTimeCreditCardController, ILogController logController, IDocumentRelationController documentRelationController, IAdditionalActionAfterTransactionController additionalActionAfterTransactionController, IDocumentOneTimeCreditCardRepositoryController documentOneTimeCreditCardController, IBusinessPartnerCreditCardController businessPartnerCreditCardDatabaseController)
        {
            _configurationController = configurationController;
            _currencyController = currencyController;
            _gatewayController = gatewayController;
            _gatewayInteractionRepository = gatewayInteractionRepository;
            _documentsController = documentsController;
			_documentStatusController = documentStatusController;
            _markupController = markupController;
            _businessPartnerController = businessPartnerController;
            _oneTimeCreditCardController = oneTimeCreditCardController;
            _logController = logController;
            _documentRelationController = documentRelationController;
            _additionalActionAfterTransactionController = additionalActionAfterTransactionController;
            _documentOneTimeCreditCardController = documentOneTimeCreditCardController;
            _businessPartnerCreditCardDatabaseController = businessPartnerCreditCardDatabaseController;
        }

		public bool DoesDocumentHaveAValidAuthorization(int docEntry, string objectType)
		{
            // Passing true skips expiry filtering in the lookup; the Where then drops expired
            // lines itself and keeps only those still in the Authorized stage, so the result is
            // true when at least one live authorization remains.
            var validAuthorizations = GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(docEntry, objectType, true).Where(x => !IsGatewayAuthorizationExpired(x) && x.GatewayStatus == SettleStages.Authorized).ToList();
            return validAuthorizations.Count != 0;
		}

        public void VoidAllAuthorizationsForDocument(int docEntry, string objectType, string cardCode)
        {
            // Same filter as DoesDocumentHaveAValidAuthorization, so only live authorizations are
            // sent to the gateway; expired, voided or already settled lines are left untouched.
            var authorizations = GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(docEntry, objectType, true).Where(x => !IsGatewayAuthorizationExpired(x) && x.GatewayStatus == SettleStages.Authorized).ToList();
	        string customerProfileTransactionReference;
            // The profile reference has to match the one used when authorizing: one-time card
            // documents use the card's own reference, all others the business partner's gateway
            // identifier for cardCode.
            var isOneTimeCreditCardDocument = _documentOneTimeCreditCardController.IsOneTimeCreditCardDocument(docEntry, objectType);
            if (isOneTimeCreditCardDocument)
            {
                customerProfileTransactionReference = _oneTimeCreditCardController.GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, false).CustomerProfileTransactionReference;
	        }
	        else
	        {
				customerProfileTransactionReference = _businessPartnerController.GetGatewayBusinessPartnerIdentifier(cardCode);
	        }
            // VoidAuthorization stores whatever response comes back without checking it, so the
            // loop continues past a rejected void; an exception from the gateway call would leave
            // later lines unvoided and the status unchanged.
            foreach (var authorization in authorizations)
            {
                VoidAuthorization(customerProfileTransactionReference, authorization);
            }
            // The document is marked Void even when no live authorization was found, i.e. when the
            // loop did nothing.
            _documentStatusController.InsertOrUpdateDocumentStatus(docEntry, objectType, AlsaNiaDocumentStatus.Void);

            // If the sales order is waiting for approval but has now been voided we have to updated the SO with the New author value.
            if (_configurationController.GetConfiguration().ControlSalesOrderApproval && objectType == "17")
            {
                _documentsController.UpdateSalesOrderApprovalStatus(new UpdateSalesOrderApprovalStatusRequest(docEntry, false));
            }
        }

        /// <summary>
        /// Expiry rules live in the repository; this method and the next three only forward to it.
        /// </summary>
        public bool IsGatewayAuthorizationExpired(GatewayInteractionLine line)
        {
            return _gatewayInteractionRepository.IsGatewayAuthorizationExpired(line);
        }

        public DateTime GetAuthorizationExpiryDate(GatewayInteractionLine line)
        {
            return _gatewayInteractionRepository.GetAuthorizationExpiryDate(line);
        }

        public AuthorizationData GetAuthorizationDataFromDocument(int docEntry, string objType)
        {
            return _gatewayInteractionRepository.GetAuthorizationDataFromDocument(docEntry, objType);
        }

        public GatewayInteractionLine GetInteractionLineFromCode(string code)
        {
            return _gatewayInteractionRepository.GetInteractionLineFromCode(code);
        }

        /// <summary>
        /// The repository returns expired lines for the object type regardless of gateway; only
        /// lines of the currently configured gateway are kept, so lines from a previously used
        /// gateway are not returned here.
        /// </summary>
        public List<GatewayInteractionLine> GetAllExpiredAuthorizations(string objectType)
        {
            var gateway = _configurationController.GetConfiguration().Gateway;
            var expiredAuths = _gatewayInteractionRepository.GetAllExpiredAuthorizations(objectType);
            return expiredAuths.Where(x => x.Gateway == gateway).ToList();
        }

        public List<SecurityCheckErrorResponse> DoAuthorization(AuthorizationRequest request)
        {
            var currencyThreeLetter = _currencyController.GetInternationalCurrencyCodeFromCurrencyCode(request.Currency);

            var config = _configurationController.GetConfiguration();
			// Example: DocEntry 42, ObjectType "17" and DatabaseIdentifier "DB1" give "42|17|DB1";
			// the invariant culture keeps the number's digits independent of the machine locale.
			var ownTransactionReference = request.DocEntry.ToString(CultureInfo.InvariantCulture) + '|' + request.ObjectType + '|' + config.DatabaseIdentifier;

            var guid = Guid.NewGuid();

            // A Guid's default text form is 36 characters, so the format becomes "D14" and DocNum
            // is zero-padded to 14 digits, giving 50 characters in total; e.g. DocNum 1234 becomes
            // ten zeros followed by 1234 after the guid.
            var generatedOrderNumm = guid + request.DocNum.ToString("D" + (50 - guid.ToString().Length));

            // The business partner is loaded only to supply its CardCode to the log entry below.
            var businessPartner = _businessPartnerController.GetBusinessPartnerInformation(request.CardCode, false);

            string customerProfileTransactionReference;
            var isOneTimeCreditCardDocument = _documentOneTimeCreditCardController.IsOneTimeCreditCardDocument(request.DocEntry, request.ObjectType);
            if (isOneTimeCreditCardDocument)
            {
                customerProfileTransactionReference = _oneTimeCreditCardController.GetOneTimeCreditCardForDocumentAndBase(request.DocEntry, request.ObjectType, false).CustomerProfileTransactionReference;
            }
            else
            {
                customerProfileTransactionReference = _businessPartnerController.GetGatewayBusinessPartnerIdentifier(request.CardCode);
            }

	        // The gateway receives document amount plus markup as one total, while the line stores
	        // the two separately so a later void can add them back together.
	        var response = _gatewayController.Authorize(new GatewayAuthorizationRequest(
				customerProfileTransactionReference,
				request.DocumentAmount + request.MarkupAmount,
                ownTransactionReference,
                request.CreditCardTransactionReference,
				currencyThreeLetter,
				request.DocEntry,
				request.DocNum,
                request.ObjectType,
                generatedOrderNumm));

			// Any gateway error code marks the stored line as Error instead of Authorized; there
			// is no other stage chosen here.
			var stage = SettleStages.Authorized;
			if (response.WasResponseAnErrorCode)
			{
				stage = SettleStages.Error;
			}

			// The line is built and saved whether or not the gateway returned an error, so failed
			// attempts stay in the history alongside successful ones.
			var line = new GatewayInteractionLine(
				string.Empty,
				string.Empty,
				request.ObjectType,
				request.DocEntry,
				_configurationController.GetConfiguration().Gateway,
				request.CreditCardTransactionReference,
				response.AuthorizationCode,
				DateTime.Today,
				response.TimeStamp.ToString(GetTimestampFormat),
				response.LiveTransactions,
				response.TransactionReference,
			    response.Currency,
				request.DocumentAmount,
				request.MarkupAmount,
				response.ResponseCode,
				response.Message,
				response.ResponseReasonCode,
				response.ParentTransactionReference,
				response.TransactionReference,
				DateTime.MinValue,
				stage,
				response.CardType,
				response.CardNumber,
				0,
                ownTransactionReference,
                isOneTimeCreditCardDocument,
                response.AVSCheckError,
                response.AVSCheckCode,
                response.AVSCheckMessage,
                response.CAVVCheckError,
                response.CAVVCheckCode,
                response.CAVVCheckMessage,
                response.CCVCheckError,
                response.CCVCheckCode,
                response.CCVCheckMessage,
				generatedOrderNumm);

			// Saving before logging and before any status change keeps the attempt stored even if
			// a later step throws.
			_gatewayInteractionRepository.SaveGatewayInteractionLine(line);

			// The log entry records whether a one-time card was used and which profile reference
			// was sent, which the gateway line alone does not carry.
			var logLine = _logController.GetPreFilledFromGatewayLine(LogActionType.AuthorizeCard, businessPartner.CardCode, line);
            logLine.OnTimeCreditCard = isOneTimeCreditCardDocument;
            logLine.CustomerProfileTransactionReference = customerProfileTransactionReference;
            _logController.SaveToLog(logLine);
            
            // Authorized status is written only on success; on error the document status is left
            // as it was.
            if (!response.WasResponseAnErrorCode)
			{
				_documentStatusController.InsertOrUpdateDocumentStatus(request.DocEntry, request.ObjectType, AlsaNiaDocumentStatus.Authorized);
			}

            // On a gateway error the sales order approval is set to false when approval control is
            // enabled, then the exception carries the gateway code and message to the caller.
            if (response.WasResponseAnErrorCode)
            {
				if (request.ObjectType == "17" && _configurationController.GetConfiguration().ControlSalesOrderApproval)
				{
					_documentsController.UpdateSalesOrderApprovalStatus(new UpdateSalesOrderApprovalStatusRequest(request.DocEntry, false));
				}
                throw new GatewayInteractionException(response.ResponseCode, response.Message);
            }
            // Reached only after a successful authorization, since the error path above always
            // throws.
            _additionalActionAfterTransactionController.PerformAdditionalAction(response.TransactionReference, customerProfileTransactionReference, request.CreditCardTransactionReference, isOneTimeCreditCardDocument);

            // Approval is set to true only once the authorization and the additional action have
            // both completed.
            if (request.ObjectType == "17" && _configurationController.GetConfiguration().ControlSalesOrderApproval)
            {
                _documentsController.UpdateSalesOrderApprovalStatus(new UpdateSalesOrderApprovalStatusRequest(request.DocEntry, true));
            }

            // AVS, CAVV and CCV failures do not fail the authorization; they are returned in that
            // order, and the list is empty when all three checks passed.
            var securityCheckErrors = new List<SecurityCheckErrorResponse>();
            if (response.AVSCheckError)
            {
                securityCheckErrors.Add(new SecurityCheckErrorResponse("AVS", response.AVSCheckMessage));
            }
            if (response.CAVVCheckError)
            {
                securityCheckErrors.Add(new SecurityCheckErrorResponse("CAVV", response.CAVVCheckMessage));
            }
            if (response.CCVCheckError)
            {
                securityCheckErrors.Add(new SecurityCheckErrorResponse("CCV", response.CCVCheckMessage));
            }
            return securityCheckErrors;
        }

        /// <summary>
        /// Collects authorizations for the document and every base document the relation controller
        /// returns; with includeLinesThatAreExpired true no expiry filter is applied, otherwise
        /// expired lines are dropped through the repository's rule.
        /// </summary>
        public List<GatewayInteractionLine> GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(int docEntry, string objType, bool includeLinesThatAreExpired)
        {
            var docNums = _documentRelationController.GetAllBaseDocumentsToFindAdditionalDataFor(docEntry, objType);
            var gateway = _configurationController.GetConfiguration().Gateway;
            List<GatewayInteractionLine> foundAuthorizations;

            if (includeLinesThatAreExpired)
            {
                foundAuthorizations = _gatewayInteractionRepository.GetAllSuccessfullAuthorizations(docNums).Where(x => x.Gateway == gateway && !x.IsVoided).ToList();
            }
            else
            {
                foundAuthorizations = _gatewayInteractionRepository.GetAllSuccessfullAuthorizations(docNums).Where(x => !IsGatewayAuthorizationExpired(x) && x.Gateway == gateway && !x.IsVoided).ToList();
            }


            var result = new List<GatewayInteractionLine>();

            // Results follow the order of docNums, and a line whose CurrentTransactionReference is
            // already in the result is skipped, so an authorization reached through two related
            // documents is counted once.
            foreach (var findFor in docNums)
            {
                var authLinesForTransaction = foundAuthorizations.Where(x => x.ObjectType == findFor.ObjectType && x.DocEntry == findFor.DocEntry && result.All(y => y.CurrentTransactionReference != x.CurrentTransactionReference));
                result.AddRange(authLinesForTransaction);
            }

            return result;
        }

        /// <summary>
        /// Works out how much is still to authorize and how the markup splits between already
        /// authorized and still due; the found lines are returned as well, without expired ones.
        /// </summary>
        public RemainingAuthorizationResult GetRemainingAuthorization(RemainingAuthorizationRequest request)
        {
            var markupTotal = _markupController.GetMarkupTotal(request.MarkupRequest);

            decimal additionalMarkup = 0.0m;
            var foundAuthorizations = GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(request.DocEntry, request.ObjectType, true);
            var isExisiting = false;
            // Once any authorization, expired or not, carries markup, no new markup is charged and
            // the authorized markup is reported as existing instead.
            if (foundAuthorizations.Any(x => x.AuthorizedMarkupAmount != 0.0m))
            {
                markupTotal = 0;
                additionalMarkup = foundAuthorizations.Sum(x => x.AuthorizedMarkupAmount);
                isExisiting = true;
            }

            var foundAuthorizationsWithoutExpired = GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(request.DocEntry, request.ObjectType, false);

            // Settled amounts count from expired lines too, but lines flagged with a transaction
            // error are excluded.
            var totalSettled = foundAuthorizations.Where(x => !x.WasErrorDuringTransaction).Sum(x => x.SettledAmount);

            // When expired lines carry markup, that part must be charged again: e.g. expired
            // markup 5 and live markup 3 first give markupTotal 0 and additionalMarkup 8, then the
            // sums 8 and 3 differ, so markupTotal becomes 5 and additionalMarkup 3.
            if (foundAuthorizations.Sum(x => x.AuthorizedMarkupAmount) != foundAuthorizationsWithoutExpired.Sum(x => x.AuthorizedMarkupAmount))
            {
                markupTotal = foundAuthorizations.Sum(x => x.AuthorizedMarkupAmount) - foundAuthorizationsWithoutExpired.Sum(x => x.AuthorizedMarkupAmount);
                additionalMarkup = foundAuthorizationsWithoutExpired.Sum(x => x.AuthorizedMarkupAmount);

                if (markupTotal < 0)
                {
                    markupTotal = 0m;
                }
            }

            // Also keeps the value from the markup controller at zero or above when the branch
            // above did not run.
            if (markupTotal < 0)
            {
                markupTotal = 0m;
            }
            
            var openDocTotal = request.OpenDocTotal;

            // The cap applies only when an expected card reference is given, the document is not a
            // one-time card document and the stored card is found; openDocTotal is then lowered to
            // the card's MaximumAmount when IsHigherThanMaximumAmount reports the total as too
            // high.
            if (!string.IsNullOrEmpty(request.ExpectedCreditCardTransactionReference))
            {
                var isOneTimeCreditCardDocument = _documentOneTimeCreditCardController.IsOneTimeCreditCardDocument(request.DocEntry, request.ObjectType);
                if (!isOneTimeCreditCardDocument)
                {
                    var expectedCreditCard = _businessPartnerCreditCardDatabaseController.GetCreditCardFromTransactionRefence(request.ExpectedCreditCardTransactionReference);
                    if (expectedCreditCard != null)
                    {
                        if (expectedCreditCard.IsHigherThanMaximumAmount(openDocTotal))
                        {
                            openDocTotal = expectedCreditCard.MaximumAmount;
                        }
                    }
                }
            }

            return new RemainingAuthorizationResult(openDocTotal, markupTotal, additionalMarkup, totalSettled, isExisiting, foundAuthorizationsWithoutExpired);
        }

        /// <summary>
        /// Voids the full authorized total, amount plus markup, using the references saved at
        /// authorization time. The passed line is changed in place and returned; the response code
        /// and message are copied, while the status becomes Void and the settled amount 0 whatever
        /// the response says.
        /// </summary>
        public GatewayInteractionLine VoidAuthorization(string customerProfileTransactionReference, GatewayInteractionLine line)
        {
	        var response = _gatewayController.VoidAuthorization(new GatewayVoidTransactionRequest(
		        customerProfileTransactionReference,
		        line.CreditCardTransactionReference,
                line.CurrentTransactionReference,
				line.AuthorizedAmount + line.AuthorizedMarkupAmount,
                line.Currency,
		        line.OwnTransactionReferenceForAuth,
				line.GeneratedOrderReference));

            line.ResponseCode = response.ResponseCode;
            line.ResponseMessage = response.ResponseMessage;
            line.GatewayStatus = SettleStages.Void;
            line.SettledAmount = 0;

            // The log entry is written before the repository update, so a failing update still
            // leaves the void attempt in the log.
            var logLine = _logController.GetPreFilledFromGatewayLine(LogActionType.VoidTransaction, string.Empty, line);
            logLine.CustomerProfileTransactionReference = customerProfileTransactionReference;
            _logController.SaveToLog(logLine);
            _gatewayInteractionRepository.UpdateGatewayInteractionLine(line);
            return line;
        }

        /// <summary>
        /// Marks a line void only in the database, with no gateway call, for use when
        /// re-authorizing; the response code is kept and, unlike VoidAuthorization, the log entry
        /// has no customer profile reference.
        /// </summary>
        public void VoidAuthorizationInDatabase(GatewayInteractionLine line)
        {
            line.ResponseMessage = "Void due to re-auth. Void against gateway was not performed.";
            line.GatewayStatus = SettleStages.Void;
            line.SettledAmount = 0;

            var logLine = _logController.GetPreFilledFromGatewayLine(LogActionType.VoidTransaction, string.Empty, line);
            _logController.SaveToLog(logLine);
            _gatewayInteractionRepository.UpdateGatewayInteractionLine(line);
        }
    }
}
