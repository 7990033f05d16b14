/*
 * Holds the site reference, username, password, site security value and account type text. All are
 * fixed once constructed.
 */
using alsaNia.Gateway.SecureTrading.Control;

namespace alsaNia.Gateway.SecureTrading.Model
{
	public class SecureTradingLoginDetails
	{
		/// <summary>
		/// The enum form converts through AsIdentifier before chaining, so an unnamed enum value
		/// throws ArgumentOutOfRangeException and no object is built.
		/// </summary>
		public SecureTradingLoginDetails(string siteReference, string username, string password, string siteSecurity,
			AccountTypeDescription accountTypeDescription): this(siteReference, username, password, siteSecurity, accountTypeDescription.AsIdentifier())
		{
		}

		public SecureTradingLoginDetails(string siteReference, string username, string password, string siteSecurity,
			string accounttypeDescription)
		{
			SiteReference = siteReference;
			Username = username;
			Password = password;
			SiteSecurity = siteSecurity;
			AccounttypeDescription = accounttypeDescription;
		}

	    public string AccounttypeDescription { get; private set; }

	    public string Password { get; }

	    public string SiteReference { get; }

	    public string SiteSecurity { get; }

	    public string Username { get; }

	    /// <summary>
	    /// Joins four values with no separator and leaves out the account type. A null part adds
	    /// nothing, so A, null, C and D give ACD.
	    /// </summary>
	    public override string ToString()
		{
			return SiteReference + Username + Password + SiteSecurity;
		}
	}
}
