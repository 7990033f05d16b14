/*
 * Keeps a local cache of a business partner's saved credit cards in step with the payment gateway.
 * Read methods only query the repository, while add, import, edit and delete first go to the
 * gateway and then write the result into the repository; some of them also write a log entry.
 * Every add path stores the card and only then calls SetDefaultCardIfNeeded, which makes a card
 * the partner's default when it is the only cached one. RefreshCreditCardDataFromGateway pulls the
 * gateway's list, drops references on the deleted list, and hands the rest to
 * InsertOrUpdateCachedCards. That method inserts unknown cards, merges non-empty fields into known
 * ones and removes cached cards the gateway no longer returns.
 */
namespace alsaNia.Shared.Control.CreditCards
{
	using System.Collections.Generic;
	using System.Linq;

	using alsaNia.Shared.Interfaces;
	using alsaNia.Shared.Model;
	using alsaNia.Shared.Model.Gateway;

	/// <summary> The credit card controller. </summary>
	public class BusinessPartnerCreditCardController : IBusinessPartnerCreditCardController
	{
		/// <summary>The gateway controller.</summary>
		private readonly IGatewayController _gatewayController;

		/// <summary>The credit card repository controller.</summary>
		protected readonly IBusinessPartnerCreditCardRepositoryController BusinessPartnerCreditCardRepositoryController;

		/// <summary>The business partner controller.</summary>
		protected readonly IBusinessPartnerController BusinessPartnerController;

		/// <summary>The deleted credit card database controller.</summary>
		protected readonly ICreditCardDatabaseDeletedController CreditCardDatabaseDeletedController;

		/// <summary>The log controller.</summary>
		private readonly ILogController _logController;

		/// <summary>Initializes a new instance of the <see cref="BusinessPartnerCreditCardController"/> class.</summary>
		/// <param name="gatewayController">The gateway controller.</param>
		/// <param name="businessPartnerCreditCardRepositoryController">The credit card repository controller.</param>
		/// <param name="businessPartnerController">The business partner controller.</param>
		/// <param name="creditCardDatabaseDeletedController">The deleted credit card database controller.</param>
		/// <param name="logController">The log controller.</param>
		public BusinessPartnerCreditCardController(IGatewayController gatewayController, IBusinessPartnerCreditCardRepositoryController businessPartnerCreditCardRepositoryController, IBusinessPartnerController businessPartnerController, ICreditCardDatabaseDeletedController creditCardDatabaseDeletedController, ILogController logController)
		{
			// The gateway and log controllers stay private, while the repository, business partner
			// and deleted-card controllers are protected so a subclass's refresh logic can call
			// them directly.
			this._gatewayController = gatewayController;
			this.BusinessPartnerCreditCardRepositoryController = businessPartnerCreditCardRepositoryController;
			this.BusinessPartnerController = businessPartnerController;
			this.CreditCardDatabaseDeletedController = creditCardDatabaseDeletedController;
			this._logController = logController;
		}

		/// <summary>The get credit cards.</summary>
		/// <param name="cardCode">The card code.</param>
		/// <returns>The <see cref="List"/>.</returns>
		public virtual List<CreditCardDatabaseLine> GetCachedCreditCardsFromCardCode(string cardCode)
		{
			// Returns the stored rows unchanged with no gateway call, so the data is only as
			// current as the last refresh, add or edit.
			return this.BusinessPartnerCreditCardRepositoryController.GetCreditCardsFromDatabase(cardCode);
		}

		/// <summary>The get credit cards.</summary>
		/// <param name="cardCode">The card code.</param>
		/// <returns>The <see cref="List"/>.</returns>
		public virtual List<CreditCardLine> GetCachedCreditCardLines(string cardCode)
		{
			// An empty repository result yields an empty list, never null.
			List<CreditCardLine> creditCardsMapped = new List<CreditCardLine>();
			List<CreditCardDatabaseLine> creditCardsFromDatabase = this.BusinessPartnerCreditCardRepositoryController.GetCreditCardsFromDatabase(cardCode);
			foreach (CreditCardDatabaseLine cardDatabaseLine in creditCardsFromDatabase)
			{
				// Each stored row maps field for field into a CreditCardLine; the literal true in
				// one constructor position is the same for every line and is not read from the
				// row.
				creditCardsMapped.Add(new CreditCardLine(cardDatabaseLine.TransactionReference, cardDatabaseLine.Expiration, cardDatabaseLine.CreditCardType, cardDatabaseLine.CreditCardNumber, cardDatabaseLine.FirstName, cardDatabaseLine.LastName, cardDatabaseLine.Street, cardDatabaseLine.StreetNumber, cardDatabaseLine.Premise, cardDatabaseLine.State, cardDatabaseLine.County, cardDatabaseLine.ZipCode, cardDatabaseLine.City, cardDatabaseLine.Country, cardDatabaseLine.Email, true, cardDatabaseLine.CvvStatus, cardDatabaseLine.AvsStatus));
			}

			return creditCardsMapped;
		}

		/// <summary>
		/// The refresh credit card data from gateway.
		/// </summary>
		/// <param name="cardCode">The card code.</param>
		public virtual void RefreshCreditCardDataFromGateway(string cardCode)
		{
			// The gateway's customer identifier is looked up once and used for the whole refresh.
			string gatewayBusinessPartnerIdentifier = this.BusinessPartnerController.GetGatewayBusinessPartnerIdentifier(cardCode);

			List<string> cachedCards = new List<string>();
			// The references already cached are sent with the customer identifier in the gateway
			// request.
			cachedCards.AddRange(this.GetCachedCreditCardLines(cardCode).Select(x => x.TransactionReference));

			List<CreditCardLine> cards = this._gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(gatewayBusinessPartnerIdentifier, cachedCards));
			List<CreditCardLine> cardsNoDeleted = new List<CreditCardLine>();

			// The deleted list is read once, and a gateway card is kept only if its reference
			// matches none of it. Example: the gateway returns A, B and C and B is on the deleted
			// list, so only A and C go on; if B was cached, the reconcile step then removes it as
			// missing.
			List<string> deletedCreditCards = this.CreditCardDatabaseDeletedController.GetDeletedCreditCards();
			foreach (CreditCardLine line in cards)
			{
				if (deletedCreditCards.All(x => x != line.TransactionReference))
				{
					cardsNoDeleted.Add(line);
				}
			}

			// Reconciles the cache against the filtered list, which inserts, updates and deletes
			// rows and may clear the partner's default card.
			this.InsertOrUpdateCachedCards(cardCode, cardsNoDeleted);
		}

		/// <summary>
		/// The get cached credit cards that are not expire from card code.
		/// </summary>
		/// <param name="cardCode">
		/// The card code.
		/// </param>
		/// <returns>
		/// The <see cref="List"/>.
		/// </returns>
		public List<CreditCardLine> GetCachedCreditCardsThatAreNotExpiredFromCardCode(string cardCode)
		{
			// The comparison is strict against midnight today, so a card whose Expiration equals
			// today is left out; inactive lines are left out as well.
			return this.GetCachedCreditCardLines(cardCode).Where(x => x.Expiration > System.DateTime.Today && x.CreditCardActive).ToList();
		}

		/// <summary>
		/// The delete credit card.
		/// </summary>
		/// <param name="cardCode">
		/// The card code.
		/// </param>
		/// <param name="creditCardTransactionReference">
		/// The credit card transaction reference.
		/// </param>
		public void DeleteCreditCard(string cardCode, string creditCardTransactionReference)
		{
			// The identifier is read before any change because both the log entry and the gateway
			// delete request need it.
			string gatewayBusinessPartnerIdentifier = this.BusinessPartnerController.GetGatewayBusinessPartnerIdentifier(cardCode);

			var logEntry = this._logController.GetPreFilledLine(LogActionType.DeleteCard);
			logEntry.TransactionReference = creditCardTransactionReference;
			logEntry.Cardcode = cardCode;
			logEntry.CreditCardTransactionReference = creditCardTransactionReference;
			logEntry.CustomerProfileTransactionReference = gatewayBusinessPartnerIdentifier;
			// The log entry is saved before either deletion, so the attempt is recorded even if a
			// later step throws.
			this._logController.SaveToLog(logEntry);

			// The cached row is removed first and the gateway copy second.
			this.BusinessPartnerCreditCardRepositoryController.DeleteCard(cardCode, creditCardTransactionReference);
			this._gatewayController.DeleteCreditCard(new GatewayDeleteCreditCardRequest(gatewayBusinessPartnerIdentifier, creditCardTransactionReference));
		}

		/// <summary>
		/// The edit credit card details.
		/// </summary>
		/// <param name="gatewayEditCreditCardRequest">
		/// The gateway edit credit card request.
		/// </param>
		public void EditCreditCardDetails(GatewayEditCreditCardRequest gatewayEditCreditCardRequest)
		{
			// The gateway edit runs first, because its response supplies the transaction reference
			// the cached row will carry afterwards.
			var response = this._gatewayController.EditCreditCard(gatewayEditCreditCardRequest);

			IBusinessPartnerCreditCardRepositoryController creditCardRepositoryController = this.BusinessPartnerCreditCardRepositoryController;

			// The row is found by the request's CustomerPaymentProfileId, then its reference is
			// replaced with the one the gateway returned.
			CreditCardDatabaseLine card = creditCardRepositoryController.GetCardFromTransactionReference(gatewayEditCreditCardRequest.CustomerPaymentProfileId);
			card.TransactionReference = response.CreditCardTransactionReference;
			card.FirstName = gatewayEditCreditCardRequest.FirstName;
			card.LastName = gatewayEditCreditCardRequest.LastName;
			card.Street = gatewayEditCreditCardRequest.Street;
			card.StreetNumber = gatewayEditCreditCardRequest.StreetNumber;
			card.City = gatewayEditCreditCardRequest.City;
			card.County = gatewayEditCreditCardRequest.County;
			card.Country = gatewayEditCreditCardRequest.Country;
			card.Premise = gatewayEditCreditCardRequest.Premise;
			card.ZipCode = gatewayEditCreditCardRequest.ZipCode;
			card.State = gatewayEditCreditCardRequest.State;
			card.Email = gatewayEditCreditCardRequest.Email;
			// Only holder name, address and email come from the request; number, type, expiry and
			// AVS/CVV status keep their cached values.
			creditCardRepositoryController.UpdateCardInDatabase(card);
		}

		/// <summary>
		/// Get a credit card from the cache
		/// </summary>
		/// <param name="transactionReference">the transaction reference</param>
		/// <returns>An instance of CreditCardDatabaseLine</returns>
		public CreditCardDatabaseLine GetCreditCardFromTransactionRefence(string transactionReference)
		{
			return this.BusinessPartnerCreditCardRepositoryController.GetCardFromTransactionReference(transactionReference);
		}

		/// <summary>
		/// The get cached credit cards with expiration between from card code.
		/// </summary>
		/// <param name="from">
		/// The from.
		/// </param>
		/// <param name="to">
		/// The to.
		/// </param>
		/// <param name="cardCode">
		/// The card code.
		/// </param>
		/// <returns>
		/// The <see cref="List"/>.
		/// </returns>
		public List<CreditCardLine> GetCachedCreditCardsWithExpirationBetweenFromCardCode(System.DateTime from, System.DateTime to, string cardCode)
		{
			// Both bounds are inclusive and compared with full date and time. Example: with a
			// range ending at midnight on some day, a card expiring at midnight that day is
			// included, while one expiring later that same day is not. Inactive lines are always
			// excluded.
			return this.GetCachedCreditCardLines(cardCode).Where(x => x.Expiration >= from && x.Expiration <= to && x.CreditCardActive).ToList();
		}

		/// <summary>
		/// The save one time credit card information on business partner for later use.
		/// </summary>
		/// <param name="addRequest">
		/// The add request.
		/// </param>
		public void SaveOneTimeCreditCardInformationOnBusinessPartnerForLaterUse(GatewaySaveOneTimeCreditCardOnBusinessPartner addRequest)
		{
			// Asks the gateway only for the single card reference under the given customer
			// profile.
			List<CreditCardLine> getCardResult =
				this._gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(addRequest.CustomerProfileTransactionReference, new List<string> { addRequest.CreditCardTransactionReference }));

			// FirstOrDefault lets a card the gateway does not return fall through to the fallback
			// branch instead of throwing.
			CreditCardLine card = getCardResult.FirstOrDefault(x => x.TransactionReference == addRequest.CreditCardTransactionReference);
			if (card != null)
			{
				// The found branch logs the gateway's card number and builds a full row from the
				// gateway card, using the fixed name "Imported".
				var logEntry = this._logController.GetPreFilledLine(LogActionType.AddCardToBusinessPartnerIntegration);
				logEntry.Cardcode = addRequest.Identifier;
				logEntry.TransactionReference = addRequest.CreditCardTransactionReference;
				logEntry.CustomerProfileTransactionReference = addRequest.CustomerProfileTransactionReference;
				logEntry.CardNumber = card.CreditCardNumber;
				logEntry.CardType = addRequest.CreditCardType;
				logEntry.SystemMessage = "Found additional data";
				this._logController.SaveToLog(logEntry);

				// The customer profile reference from the request becomes the partner's gateway
				// identifier before the card row is inserted.
				this.BusinessPartnerController.UpdateGatewayBusinessPartnerIdentifier(addRequest.Identifier, addRequest.CustomerProfileTransactionReference);
				CreditCardDatabaseLine creditCardDatabaseLine = new CreditCardDatabaseLine
				{
					CardCode = addRequest.Identifier,
					CreditCardName = "Imported",
					TransactionReference = addRequest.CreditCardTransactionReference,
					Expiration = card.Expiration,
					CreditCardType = addRequest.CreditCardType,
					CreditCardNumber = card.CreditCardNumber,
					EncryptionVersion = EncryptionVersion.Version0,
					FirstName = card.FirstName,
					LastName = card.LastName,
					Premise = card.Premise,
					Street = card.Street,
					StreetNumber = card.StreetNumber,
					City = card.City,
					State = card.State,
					County = card.State,
					ZipCode = card.ZipCode,
					Country = card.Country,
					Email = card.Email,
					AvsStatus = card.AvsStatus,
					CvvStatus = card.CvvStatus
				};

				this.BusinessPartnerCreditCardRepositoryController.InsertSingleCardToTheStore(creditCardDatabaseLine);
			}
			else
			{
				// The fallback logs the number from the request and stores a reduced row with only
				// number, type and expiry from the request, with no holder, address or AVS/CVV
				// data.
				var logEntry = this._logController.GetPreFilledLine(LogActionType.AddCardToBusinessPartnerIntegration);
				logEntry.Cardcode = addRequest.Identifier;
				logEntry.TransactionReference = addRequest.CreditCardTransactionReference;
				logEntry.CustomerProfileTransactionReference = addRequest.CustomerProfileTransactionReference;
				logEntry.CardNumber = addRequest.CreditCardNumber;
				logEntry.CardType = addRequest.CreditCardType;
				logEntry.SystemMessage = "Could not find additional data";
				this._logController.SaveToLog(logEntry);

				this.BusinessPartnerController.UpdateGatewayBusinessPartnerIdentifier(addRequest.Identifier, addRequest.CustomerProfileTransactionReference);
				var creditCardDatabaseLine = new CreditCardDatabaseLine
				{
					CardCode = addRequest.Identifier,
					CreditCardName = "Imported",
					TransactionReference = addRequest.CreditCardTransactionReference,
					Expiration = addRequest.CreditCardExpiration,
					CreditCardType = addRequest.CreditCardType,
					CreditCardNumber = addRequest.CreditCardNumber,
					EncryptionVersion = EncryptionVersion.Version0
				};

				this.BusinessPartnerCreditCardRepositoryController.InsertSingleCardToTheStore(creditCardDatabaseLine);
			}

			// Runs after the insert in both branches, so the count it checks includes the new
			// card.
			this.SetDefaultCardIfNeeded(addRequest.Identifier, addRequest.CreditCardTransactionReference);
		}

		/// <summary>
		/// Unlike the one-time import, First throws InvalidOperationException when the gateway
		/// result lacks the requested reference, and nothing is inserted. No log entry is written,
		/// and the card name comes from the repository's GetNextCardName instead of a fixed text.
		/// </summary>
		public void SaveCreditCardAddedUsingBrowser(GatewaySaveBrowserCreditCardOnBusinessPartner request)
		{
			List<CreditCardLine> getCardResult =
				this._gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(request.CustomerProfileTransactionReference, new List<string> { request.CreditCardTransactionReference }));

			CreditCardLine card = getCardResult.First(x => x.TransactionReference == request.CreditCardTransactionReference);

			this.BusinessPartnerController.UpdateGatewayBusinessPartnerIdentifier(request.Identifier, request.CustomerProfileTransactionReference);
			var creditCardDatabaseLine = new CreditCardDatabaseLine
			{
				CardCode = request.Identifier,
				CreditCardName = this.BusinessPartnerCreditCardRepositoryController.GetNextCardName(request.Identifier),
				TransactionReference = request.CreditCardTransactionReference,
				Expiration = card.Expiration,
				CreditCardType = request.CreditCardType,
				CreditCardNumber = card.CreditCardNumber,
				EncryptionVersion = EncryptionVersion.Version0,
				FirstName = card.FirstName,
				LastName = card.LastName,
				Premise = card.Premise,
				Street = card.Street,
				StreetNumber = card.StreetNumber,
				City = card.City,
				State = card.State,
				County = card.State,
				ZipCode = card.ZipCode,
				Country = card.Country,
				Email = card.Email,
				AvsStatus = card.AvsStatus,
				CvvStatus = card.CvvStatus
			};

			this.BusinessPartnerCreditCardRepositoryController.InsertSingleCardToTheStore(creditCardDatabaseLine);

			this.SetDefaultCardIfNeeded(request.Identifier, request.CreditCardTransactionReference);
		}

		/// <summary>
		/// Reads only expiry and card number from the gateway's card information call; holder and
		/// address come from the request, and AVS and CVV status are stored as empty strings.
		/// </summary>
		public void SaveCreditCardAddedUsingBrowser(GatewaySaveBrowserCreditCardOnBusinessPartnerWithBpData request)
		{
			GatewayCreditCardInformationResponse card = this._gatewayController.GetCreditCardInformation(new GatewayCreditCardInformationRequest(request.CustomerProfileTransactionReference, request.CreditCardTransactionReference));

			this.BusinessPartnerController.UpdateGatewayBusinessPartnerIdentifier(request.Identifier, request.CustomerProfileTransactionReference);
			var creditCardDatabaseLine = new CreditCardDatabaseLine
			{
				CardCode = request.Identifier,
				CreditCardName = this.BusinessPartnerCreditCardRepositoryController.GetNextCardName(request.Identifier),
				TransactionReference = request.CreditCardTransactionReference,
				Expiration = card.Expiration,
				CreditCardType = request.CreditCardType,
				CreditCardNumber = card.CardNumber,
				EncryptionVersion = EncryptionVersion.Version0,
				FirstName = request.FirstName,
				LastName = request.LastName,
				Premise = request.Premise,
				Street = request.Street,
				StreetNumber = request.StreetNumber,
				City = request.City,
				State = request.State,
				County = request.State,
				ZipCode = request.ZipCode,
				Country = request.Country,
				Email = request.Email,
				AvsStatus = string.Empty,
				CvvStatus = string.Empty
			};

			this.BusinessPartnerCreditCardRepositoryController.InsertSingleCardToTheStore(creditCardDatabaseLine);

			this.SetDefaultCardIfNeeded(request.Identifier, request.CreditCardTransactionReference);
		}

		/// <summary>
		/// Adds the card at the gateway, logs the result, records the profile on the partner,
		/// caches the card and returns the new transaction reference. Number, type, expiry and
		/// AVS/CVV status come from the gateway response; name, holder and address come from the
		/// request.
		/// </summary>
		public string AddCreditCardToBusinessPartner(GatewayAddCreditCardRequest creditCard)
		{
			GatewayAddCreditCardReponse response = this._gatewayController.AddCreditCard(creditCard);
			var logEntry = this._logController.GetPreFilledLine(LogActionType.AddCardSap);
			logEntry.Cardcode = creditCard.Identifier;
			logEntry.TransactionReference = response.CreditCardTransactionReference;
			logEntry.CustomerProfileTransactionReference = response.CustomerProfileTransactionReference;
			logEntry.Cardcode = creditCard.Identifier;
			logEntry.CardNumber = response.CreditCardNumber;
			logEntry.CardType = response.CreditCardType;
			this._logController.SaveToLog(logEntry);

			// The profile reference written to the partner comes from the gateway response, not
			// from the request.
			this.BusinessPartnerController.UpdateGatewayBusinessPartnerIdentifier(creditCard.Identifier, response.CustomerProfileTransactionReference);
			var creditCardDatabaseLine = new CreditCardDatabaseLine
			{
				CardCode = creditCard.Identifier,
				CreditCardName = creditCard.CardnameForInformation,
				TransactionReference = response.CreditCardTransactionReference,
				Expiration = response.Expiration,
				CreditCardType = response.CreditCardType,
				CreditCardNumber = response.CreditCardNumber,
				EncryptionVersion = EncryptionVersion.Version0,
				FirstName = creditCard.FirstName,
				LastName = creditCard.LastName,
				Premise = creditCard.Premise,
				Street = creditCard.Street,
				StreetNumber = creditCard.StreetNumber,
				City = creditCard.City,
				State = creditCard.State,
				County = creditCard.State,
				ZipCode = creditCard.ZipCode,
				Country = creditCard.Country,
				Email = creditCard.Email,
				AvsStatus = response.AvsStatus,
				CvvStatus = response.CvvStatus
			};

			this.BusinessPartnerCreditCardRepositoryController.InsertSingleCardToTheStore(creditCardDatabaseLine);

			this.SetDefaultCardIfNeeded(creditCard.Identifier, response.CreditCardTransactionReference);

			// Callers receive the gateway's reference, which is also the key of the cached row.
			return response.CreditCardTransactionReference;
		}

		/// <summary>
		/// Counts every cached row for the partner after the insert, expired or not. Example: a
		/// partner with no cards adds one, the count is 1 and that card becomes default; a partner
		/// with two cards adds a third, the count is 3 and the default is left alone.
		/// </summary>
		protected void SetDefaultCardIfNeeded(string cardCode, string creditCardTransactionReference)
		{
			if (this.GetCachedCreditCardLines(cardCode).Count == 1)
			{
				// First card should automatically be set as default
				this.BusinessPartnerController.SetDefaultCreditCard(cardCode, creditCardTransactionReference);
			}
		}

		/// <summary>
		/// The cached rows are read once up front, and both loops below compare against this
		/// snapshot.
		/// </summary>
		protected void InsertOrUpdateCachedCards(string cardCode, List<CreditCardLine> cards)
		{
			List<CreditCardDatabaseLine> cachedCards = this.BusinessPartnerCreditCardRepositoryController.GetCreditCardsFromDatabase(cardCode);

			foreach (CreditCardLine card in cards)
			{
				// A reference missing from the snapshot is saved as a new row; a known one is
				// re-read by reference and merged.
				if (cachedCards.All(x => x.TransactionReference != card.TransactionReference))
				{
					this.BusinessPartnerCreditCardRepositoryController.SaveCardToDatabase(cardCode, card);
				}
				else
				{
					CreditCardDatabaseLine cardDatabaseLine = this.BusinessPartnerCreditCardRepositoryController.GetCardFromTransactionReference(card.TransactionReference);
					if (cardDatabaseLine != null)
					{
						// Expiration is always overwritten, while every other field is copied only
						// when the gateway value is non-empty, so an empty gateway field never
						// blanks a stored one. Example: the gateway returns an empty Email and a
						// City value, so the stored email stays and the city is replaced.
						cardDatabaseLine.Expiration = card.Expiration;
						if (!string.IsNullOrEmpty(card.FirstName))
						{
							cardDatabaseLine.FirstName = card.FirstName;
						}

						if (!string.IsNullOrEmpty(card.LastName))
						{
							cardDatabaseLine.LastName = card.LastName;
						}

						if (!string.IsNullOrEmpty(card.Premise))
						{
							cardDatabaseLine.Premise = card.Premise;
						}

						if (!string.IsNullOrEmpty(card.Street))
						{
							cardDatabaseLine.Street = card.Street;
						}

						if (!string.IsNullOrEmpty(card.StreetNumber))
						{
							cardDatabaseLine.StreetNumber = card.StreetNumber;
						}

						if (!string.IsNullOrEmpty(card.City))
						{
							cardDatabaseLine.City = card.City;
						}

						if (!string.IsNullOrEmpty(card.State))
						{
							cardDatabaseLine.State = card.State;
						}

						if (!string.IsNullOrEmpty(card.County))
						{
							cardDatabaseLine.County = card.County;
						}

						if (!string.IsNullOrEmpty(card.ZipCode))
						{
							cardDatabaseLine.ZipCode = card.ZipCode;
						}

						if (!string.IsNullOrEmpty(card.Country))
						{
							cardDatabaseLine.Country = card.Country;
						}

						if (!string.IsNullOrEmpty(card.Email))
						{
							cardDatabaseLine.Email = card.Email;
						}

						if (!string.IsNullOrEmpty(card.AvsStatus))
						{
							cardDatabaseLine.AvsStatus = card.AvsStatus;
						}

						if (!string.IsNullOrEmpty(card.CvvStatus))
						{
							cardDatabaseLine.CvvStatus = card.CvvStatus;
						}

						this.BusinessPartnerCreditCardRepositoryController.UpdateCardInDatabase(cardDatabaseLine);
					}
				}
			}

			// The partner's current default reference is read once before any cached card is
			// removed.
			string defaultCardInSap = this.BusinessPartnerController.GetBusinessPartnerInformation(cardCode, false).DefaultCreditCardTransactionReference;

			foreach (CreditCardDatabaseLine card in cachedCards)
			{
				// A cached card missing from the incoming list is deleted; if it is the partner's
				// default, the default is first cleared with an empty reference so it never points
				// at a removed card.
				if (cards.All(x => x.TransactionReference != card.TransactionReference))
				{
					if (defaultCardInSap == card.TransactionReference)
					{
						// The card was deleted from elsewhere, so remove this default card setting in SAP for the business partner
						this.BusinessPartnerController.SetDefaultCreditCard(cardCode, string.Empty);
					}

					this.BusinessPartnerCreditCardRepositoryController.DeleteCard(card.CardCode, card.TransactionReference);
				}
			}
		}
	}
}
