/*
 * Data-contract DTO that wraps a single customer Id, held here as a string rather than an int.
 */
using System.Runtime.Serialization;

namespace SBO.QuariFen.Model
{
    [DataContract]
    internal class PortalCustomerIdResponse
    {
        [DataMember]
        public string Id { get; set; }

        public PortalCustomerIdResponse(string id)
        {
            Id = id;
        }

        public PortalCustomerIdResponse()
        {}
    }
}
