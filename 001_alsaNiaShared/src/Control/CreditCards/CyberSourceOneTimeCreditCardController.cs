/*
 * Creates and edits one-time cards tied to a document for this gateway. Create rejects a document
 * that already has a card, generates an identifier for it, adds the card at the gateway, logs the
 * result and stores a one-time line in which the generated identifier stands as the customer
 * profile reference. Edit looks up that stored line and sends a gateway edit with its two
 * references; nothing in the repository is changed.
 */
namespace alsaNia.Shared.Control.CreditCards
{
	using System;

	using alsaNia.Shared.Control;
	using alsaNia.Shared.Interfaces;
	using alsaNia.Shared.Model;
	using alsaNia.Shared.Model.Gateway;

	public class CyberSourceOneTimeCreditCardController : OneTimeCreditCardController
	{
		private readonly IOneTimeCreditCardRepositoryController _oneTimeCreditCardRepository;

		private readonly IGatewayController _gatewayController;

		private readonly IConfigurationController _configurationController;
		private readonly ILogController _logController;

		public CyberSourceOneTimeCreditCardController(IOneTimeCreditCardRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, IConfigurationController configurationController, ILogController logController)
			: base(oneTimeCreditCardRepository, gatewayController, logController, configurationController)
		{
			_oneTimeCreditCardRepository = oneTimeCreditCardRepository;
			this._gatewayController = gatewayController;
			this._configurationController = configurationController;
			this._logController = logController;
		}

		public override void CreateOnTimeCreditCardForDocument(OneTimeCreditCardAddModel add)
		{
			// A card already stored for the same DocEntry and ObjectType raises
			// InvalidOperationException before any gateway call is made.
			OneTimeCreditCardsLine existingCard = this.GetOneTimeCreditCardForDocumentAndBase(add.DocEntry, add.ObjectType, false);
			if (existingCard != null)
			{
				throw new InvalidOperationException("A one-time Card already exist for document: " + add.DocEntry + " | ObjectType: " + add.ObjectType);
			}

			string uniqueIdentifier = this.GenerateUniqueIdentifierForDocument(add.DocEntry, add.ObjectType);
			// The generated identifier fills the first three request arguments, and the street
			// number and another later argument are sent as empty strings.
			GatewayAddCreditCardRequest addCardRequest = new GatewayAddCreditCardRequest(
				uniqueIdentifier,
				uniqueIdentifier,
				uniqueIdentifier,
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
				add.Currency,
				string.Empty,
				add.Email);
			GatewayAddCreditCardReponse addCardResponse = this._gatewayController.AddCreditCard(addCardRequest);

			LogActionLine logEntry = this._logController.GetPreFilledLine(LogActionType.AddOneTimeCardSap);
			logEntry.DocEntry = add.DocEntry;
			logEntry.ObjectType = add.ObjectType;
			logEntry.TransactionReference = addCardResponse.CreditCardTransactionReference;
			logEntry.CustomerProfileTransactionReference = uniqueIdentifier;
			logEntry.CardNumber = addCardResponse.CreditCardNumber;
			logEntry.CardType = addCardResponse.CreditCardType;
			logEntry.OnTimeCreditCard = true;
			this._logController.SaveToLog(logEntry);

			// The response's profile reference is replaced with the generated identifier, so the
			// stored line carries the same value as the log entry.
			addCardResponse.CustomerProfileTransactionReference = uniqueIdentifier;

			// The expiry is stored as day 1 of the given month and year. An out-of-range month
			// throws ArgumentOutOfRangeException, which happens after the card was already added
			// at the gateway and logged.
			DateTime expiration = new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth, 1);
			Gateways gateway = this._configurationController.GetConfiguration().Gateway;
			// The creation time is DateTime.Now, and the gateway value is read from the current
			// configuration.
			this._oneTimeCreditCardRepository.AddOneTimeCard(new OneTimeCreditCardsLine(add.DocEntry, add.ObjectType, uniqueIdentifier, addCardResponse.CustomerProfileTransactionReference, addCardResponse.CreditCardTransactionReference, DateTime.Now, expiration, addCardResponse.CreditCardType, addCardResponse.CreditCardNumber, gateway, false));
		}

		public override void EditOneTimeCreditCardForDocument(OneTimeCreditCardEditModel edit)
		{
			// With no stored card the lookup returns null, as the create path checks, and reading
			// its references below then throws NullReferenceException.
			OneTimeCreditCardsLine card = this.GetOneTimeCreditCardForDocumentAndBase(edit.DocEntry, edit.ObjectType, false);

			// Street number is sent empty, as when the card is created above.
			GatewayEditCreditCardRequest request = new GatewayEditCreditCardRequest(edit.FirstName, edit.LastName, edit.Email, edit.Premise, edit.Street, string.Empty, edit.CityTown, edit.StateCounty, edit.ZipCode, edit.Country, edit.Currency, card.CreditCardTransactionReference, card.CustomerProfileTransactionReference, string.Empty);

			// The response is not read, so the stored one-time line keeps its references and card
			// data unchanged.
			this._gatewayController.EditCreditCard(request);
		}
	}
}
