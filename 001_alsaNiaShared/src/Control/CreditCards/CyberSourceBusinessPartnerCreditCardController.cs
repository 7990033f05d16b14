/*
 * Extends the base refresh for a gateway whose cards are found one at a time through stored token
 * requests instead of by customer. The base reconciliation runs first, then each token request
 * returned by the repository is resolved at the gateway into a card reference. Resolved requests
 * are deleted, and unresolved ones stay for a later refresh. The resolved cards are fetched,
 * filtered against the deleted list, and only those not yet cached are inserted, with no update or
 * removal in this pass.
 */
namespace alsaNia.Shared.Control.CreditCards
{
	using System.Collections.Generic;
	using System.Linq;

	using alsaNia.Shared.Interfaces;
	using alsaNia.Shared.Model;
	using alsaNia.Shared.Model.Gateway;

	public class CyberSourceBusinessPartnerCreditCardController : BusinessPartnerCreditCardController
	{
		/// <summary>The gateway controller.</summary>
		private readonly IGatewayController _gatewayController;

		private readonly ITokenRequestRepositoryController _tokenRequestRepositoryController;

		public CyberSourceBusinessPartnerCreditCardController(
			IGatewayController gatewayGatewayController,
			ITokenRequestRepositoryController tokenRequestRepositoryController,
			IBusinessPartnerCreditCardRepositoryController businessPartnerCreditCardRepositoryController,
			IBusinessPartnerController businessPartnerController,
			ICreditCardDatabaseDeletedController creditCardDatabaseDeletedController,
			ILogController logController)
			: base(gatewayGatewayController, businessPartnerCreditCardRepositoryController, businessPartnerController, creditCardDatabaseDeletedController, logController)
		{
			this._gatewayController = gatewayGatewayController;
			this._tokenRequestRepositoryController = tokenRequestRepositoryController;
		}

		public override void RefreshCreditCardDataFromGateway(string cardCode)
		{
			// The base pass runs first, so cards inserted below are not removed by its
			// reconciliation during this call.
			base.RefreshCreditCardDataFromGateway(cardCode);

			// Cybersource don't have any customer level, we have to look up the transaction id for each credit card in their web service!
			List<TokenRequest> tokenRequests = this._tokenRequestRepositoryController.GetTokenRequests(cardCode, "2");

			List<string> creditCardTransactionReferences = new List<string>();
			foreach (TokenRequest tokenRequest in tokenRequests)
			{
				GatewayGetCreditCardFromWebUsingIdentifierResponse response = this._gatewayController.GetCreditCardTransactionReferenceFromWebUsingIdentifier(new GatewayGetCreditCardFromWebUsingIdentifierRequest(tokenRequest.Reference));

				// An empty reference leaves the token request in place so a later refresh can try
				// it again.
				if (!string.IsNullOrEmpty(response.CreditCardTransactionReference))
				{
					creditCardTransactionReferences.Add(response.CreditCardTransactionReference);

					this._tokenRequestRepositoryController.DeleteTokenRequest(tokenRequest);
				}
			}

			// Get the credit cards from the gateway
			List<CreditCardLine> cardsFromScope = new List<CreditCardLine>();
			// The customer identifier is empty; the cards are requested only by the resolved
			// references.
			List<CreditCardLine> cardsLines = this._gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(string.Empty, creditCardTransactionReferences));
			List<string> deletedCreditCards = this.CreditCardDatabaseDeletedController.GetDeletedCreditCards();
			foreach (CreditCardLine line in cardsLines)
			{
				if (deletedCreditCards.All(x => x != line.TransactionReference))
				{
					cardsFromScope.Add(line);
				}
			}

			List<CreditCardDatabaseLine> cachedCards = this.BusinessPartnerCreditCardRepositoryController.GetCreditCardsFromDatabase(cardCode);

			foreach (CreditCardLine card in cardsFromScope)
			{
				if (cachedCards.All(x => x.TransactionReference != card.TransactionReference))
				{
					this.BusinessPartnerCreditCardRepositoryController.SaveCardToDatabase(cardCode, card);
				}
			}

			if (cardsFromScope.Count > 0)
			{
				// Passes the first resolved card, which becomes default only if the cache now
				// holds exactly one card.
				this.SetDefaultCardIfNeeded(cardCode, cardsFromScope[0].TransactionReference);
			}
		}
	}
}
