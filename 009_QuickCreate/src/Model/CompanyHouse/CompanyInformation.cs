/*
 * Mutable record of one company found by a search: name, company number, data set, registered
 * address, category, status, country, city and zip code.
 */
namespace QuickCreate.Model.CompanyHouse
{
    public class CompanyInformation
    {
        public string Name { get; set; }
        public string CompanyNumber { get; set; }
        public string DataSet { get; set; }
        public string RegAddres { get; set; }
        public string Category { get; set; }
        public string Status { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
    }
}
