/*
 * Carries the document and business partner fields used when authorizing a payment, and decides
 * which card code applies. A document counts as consolidated only when FatherType is exactly "P",
 * and only then, with a non-empty ConsolidatedCardCode, does GetCardcodeToUse return the
 * consolidated code instead of CardCode.
 */
namespace alsaNia.Shared.Model
{
    public class AuthorizationData
    {
        public int DocNum { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public string DocCurrency { get; set; }
        public decimal DocTotal { get; set; }
        public string ConsolidatedCardCode { get; set; }
        public string ConsolidatedCardName { get; set; }
        public string DocumentUseCreditCardAsPayment { get; set; }
        public string BusinessPartnerUseCreditCardAsPayment { get; set; }
        public string FatherType { get; set; }
        public string DocStatus { get; set; }
        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "p" or null gives false.
        /// </summary>
        public bool IsConsolidated => FatherType == "P";
        /// <summary>
        /// Example: FatherType "P" with ConsolidatedCardCode "C2" returns "C2"; FatherType "P" with
        /// an empty or null consolidated code, or any other FatherType, returns CardCode.
        /// </summary>
        public string GetCardcodeToUse
        {
            get
            {
                if (!string.IsNullOrEmpty(ConsolidatedCardCode) && IsConsolidated)
                {
                    return ConsolidatedCardCode;
                }
                return CardCode;
            }
        }

        public AuthorizationData(int docNum, string cardCode, string cardName, string docCurrency, decimal docTotal, string consolidatedCardCode, string consolidatedCardName, string documentUseCreditCardAsPayment, string businessPartnerUseCreditCardAsPayment, string fatherType, string docStatus)
        {
            DocNum = docNum;
            CardCode = cardCode;
            CardName = cardName;
            DocCurrency = docCurrency;
            DocTotal = docTotal;
            ConsolidatedCardCode = consolidatedCardCode;
            ConsolidatedCardName = consolidatedCardName;
            DocumentUseCreditCardAsPayment = documentUseCreditCardAsPayment;
            BusinessPartnerUseCreditCardAsPayment = businessPartnerUseCreditCardAsPayment;
            FatherType = fatherType;
            DocStatus = docStatus;
        }
    }
}
