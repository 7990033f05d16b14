/*
 * Mutable criteria for a provider search: provider code, identifiers, name, address parts, city,
 * zip code and phone, all held as strings.
 */
namespace QuickCreate.Model
{
    public class Search
    {
        public string ProviderCode { get; set; }
        public string TdcId { get; set; }
        public string FederalTaxId { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
    }
}
