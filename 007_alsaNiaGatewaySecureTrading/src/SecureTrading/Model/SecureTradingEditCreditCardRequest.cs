/*
 * Carries the name and address fields and the two profile identifiers used to edit a stored card.
 * It sits in the SecureTrading.Model namespace rather than the alsaNia one.
 */
namespace SecureTrading.Model
{
	public class SecureTradingEditCreditCardRequest
	{
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Address { get; set; }
		public string Town { get; set; }
		public string County { get; set; }
		public string Premise { get; set; }
		public string ZipCode { get; set; }
		public string Country { get; set; }
		public string CustomerPaymentProfileId { get; set; }
		public string CustomerProfileId { get; set; }

		/// <summary>
		/// Values are copied in declared order without checks. Every property also has a public
		/// setter, so callers can change any value after construction.
		/// </summary>
		public SecureTradingEditCreditCardRequest(string firstName, string lastName, string address, string town,
			string county, string premise, string zipCode, string country, string customerPaymentProfileId,
			string customerProfileId)
		{
			FirstName = firstName;
			LastName = lastName;
			Address = address;
			Town = town;
			County = county;
			Premise = premise;
			ZipCode = zipCode;
			Country = country;
			CustomerPaymentProfileId = customerPaymentProfileId;
			CustomerProfileId = customerProfileId;
		}
	}
}
