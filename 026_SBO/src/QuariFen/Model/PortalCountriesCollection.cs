/*
 * Data-contract wrapper that holds a list of portal country DTOs under Countries. The
 * parameterless constructor leaves Countries null until it is set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SBO.QuariFen.Model
{
    [DataContract]
    internal class PortalCountriesCollection
    {
        [DataMember]
        public List<PortalCountryResponseDto> Countries { get; set; }

        public PortalCountriesCollection(List<PortalCountryResponseDto> countryResponseDtos)
        {
            Countries = countryResponseDtos;
        }

        public PortalCountriesCollection()
        {}
    }
}
