/*
 * One company returned by a provider search. It holds the provider UID and tax ID, the business
 * partner name and a separate displayed name, the address, contact details, the company status and
 * an AdProtected flag.
 */
namespace QuickCreate.Model
{
    public class SearchResult
    {
        public string ProviderUid { get; set; }

        public string FederalTaxId { get; set; }

        public string BpName { get; set; }

        public string FormDisplayedName { get; set; }

        public string Street { get; set; }

        public string ZipCode { get; set; }

        public string City { get; set; }

        public string CountryCode { get; set; }

        public string Mobile { get; set; }

        public string Phone { get; set; }

        public string CompanyStatus { get; set; }

        public string Email { get; set; }
        
        public bool AdProtected { get; set; }
    }
}
