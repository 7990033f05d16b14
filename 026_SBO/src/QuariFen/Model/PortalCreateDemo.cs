/*
 * Data-contract DTO holding the fields for creating a demo: installation and product identifiers,
 * contact and company details, an address, and the selected partner and country ids.
 */
using System.Runtime.Serialization;

namespace SBO.QuariFen.Model
{
    [DataContract]
    internal class PortalCreateDemo
    {
        [DataMember]
        public string InstallationNumber { get; set; }
        [DataMember]
        public string ProductIdentifier { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string ContactName { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public string ContactEmail { get; set; }
        /// <summary>
        /// Partner and country are plain int ids rather than nullable ones, so an unset value is 0
        /// when serialized.
        /// </summary>
        [DataMember]
        public int SelectedPartnerId { get; set; }
        [DataMember]
        public int SelectedCountryId { get; set; }
        [DataMember]
        public string ZipCode { get; set; }

        /// <summary>
        /// Assigns each of the ten parameters to the property of the same name with no checks, so
        /// nulls and empty strings are stored as given.
        /// </summary>
        public PortalCreateDemo(string installationNumber, string productIdentifier, string address, string city, string contactName, string companyName, string contactEmail, int selectedPartnerId, int selectedCountryId, string zipCode)
        {
            InstallationNumber = installationNumber;
            ProductIdentifier = productIdentifier;
            Address = address;
            City = city;
            ContactName = contactName;
            CompanyName = companyName;
            ContactEmail = contactEmail;
            SelectedPartnerId = selectedPartnerId;
            SelectedCountryId = selectedCountryId;
            ZipCode = zipCode;
        }

        /// <summary>
        /// Leaves every string property null and both ids at 0.
        /// </summary>
        public PortalCreateDemo()
        {
        }
    }
}
