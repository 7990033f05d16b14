/*
 * Data-contract DTO for a portal customer record, carrying address, details, name and identifiers
 * plus an optional parent customer link. The constructor copies all ten values unchanged.
 */
using System.Runtime.Serialization;

namespace SBO.QuariFen.Model
{
    [DataContract]
    internal class PortalCustomerResponseDto
    {

        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string City { get; set; }
        /// <summary>
        /// CountryId, ParentCustomerId and SapDatabase are nullable, so a missing value stays null,
        /// while Id is a plain int that defaults to 0.
        /// </summary>
        [DataMember]
        public int? CountryId { get; set; }
        [DataMember]
        public string Details { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int? ParentCustomerId { get; set; }
        [DataMember]
        public int? SapDatabase { get; set; }
        [DataMember]
        public string SapId { get; set; }
        [DataMember]
        public string ZipCode { get; set; }

        public PortalCustomerResponseDto(string address, string city, int? countryId, string details, int id, string name, int? parentCustomerId, int? sapDatabase, string sapId, string zipCode)
        {
            Address = address;
            City = city;
            CountryId = countryId;
            Details = details;
            Id = id;
            Name = name;
            ParentCustomerId = parentCustomerId;
            SapDatabase = sapDatabase;
            SapId = sapId;
            ZipCode = zipCode;
        }

        /// <summary>
        /// Leaves the strings and nullable ids null and Id at 0.
        /// </summary>
        public PortalCustomerResponseDto()
        {
        }
    }
}
