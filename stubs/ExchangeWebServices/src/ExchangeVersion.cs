// Stand-in for the mail server's web-service client library: only the server-version enum that
// 035_B1Print stores (by its integer value) and offers in its configuration form.
namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>The mail server versions the add-on can be configured for, oldest first.</summary>
    public enum ExchangeVersion
    {
        Exchange2007_SP1 = 0,
        Exchange2010 = 1,
        Exchange2010_SP1 = 2,
        Exchange2010_SP2 = 3,
        Exchange2013 = 4,
        Exchange2013_SP1 = 5
    }
}
