/*
 * Pairs a business partner code with an optional language id.
 */
namespace B1Print.Model
{
    public class BusinessPartnerModel
    {
        public string BpCode { get; private set; }
        public int? Lang { get; private set; }
         
        public BusinessPartnerModel(string bpCode, int? bpLanguage = null)
        {
            BpCode = bpCode;
            Lang = bpLanguage;
        }

        /// <summary>
        /// Returns only the code, so the object shows as its code wherever it is turned into a
        /// string.
        /// </summary>
        public override string ToString()
        {
            return BpCode;
        }
    }
}
