/*
 * Data-contract DTO for one portal country, carrying a numeric Id, an Iso2 string and a Name. Both
 * constructors only assign properties and do no validation.
 */
using System.Runtime.Serialization;

namespace SBO.QuariFen.Model
{
    [DataContract]
    internal class PortalCountryResponseDto
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Iso2 { get; set; }
        [DataMember]
        public string Name { get; set; }

        public PortalCountryResponseDto(int id, string iso2, string name)
        {
            Id = id;
            Iso2 = iso2;
            Name = name;
        }

        public PortalCountryResponseDto()
        {}
    }
}
