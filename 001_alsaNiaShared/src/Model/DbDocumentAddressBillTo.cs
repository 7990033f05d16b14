/*
 * Carries the bill-to address of one document, keyed by DocEntry; the B1Field attribute ties each
 * property to the field name it gives, and the class holds no logic.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    public class DbDocumentAddressBillTo : IB1Object
    {
        #region IB1Object Members

        [B1Field("DocEntry")]
        public int DocEntry { get; set; }

        #endregion

        [B1Field("StreetB")]
        public string Street { get; set; }

        [B1Field("StreetNoB")]
        public string StreetNo { get; set; }
        
        [B1Field("ZipCodeB")]
        public string ZipCode { get; set; }
        
        [B1Field("CityB")]
        public string City { get; set; }

        [B1Field("StateB")]
        public string State { get; set; }

        [B1Field("CountyB")]
        public string County { get; set; }

        [B1Field("CountryB")]
        public string Country { get; set; }
    }
}
