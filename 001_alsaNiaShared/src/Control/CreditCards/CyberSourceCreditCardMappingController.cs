namespace alsaNia.Shared.Control.CreditCards
{
	using System.Collections.Generic;

	using alsaNia.Shared.Interfaces;
	using alsaNia.Shared.Model;

	public class CyberSourceCreditCardMappingController : CreditCardMappingController
	{
		public CyberSourceCreditCardMappingController(IConfigurationController configurationController, IDataAccessController dataAccessController)
			: base(configurationController, dataAccessController)
		{
		}

		/// <summary>The get gateway credit card types.</summary>
		/// <returns>The items in the Dictionary contain the card type code and the card type name.</returns>
		public override Dictionary<string, string> GetGatewayCreditCardTypes()
		{
			// Keys are the gateway's three-digit type codes; the list skips from "005" to "007".
			return new Dictionary<string, string>
			{
				{ "001", "Visa" },
				{ "002", "MasterCard" },
				{ "003", "American Express" },
				{ "004", "Discover" },
				{ "005", "Diners Club" },
				{ "007", "JCB" },
			};
		}
	}
}
