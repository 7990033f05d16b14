/*
 * Carries the Intrastat-related codes of a business partner: all ints except the domestic/foreign
 * identifier string and its Change flag.
 */
namespace MasterDataManager.BusinessPartnerMasterDataManager.Model
{
    public class BusinessPartnerIntrastat
    {
        /// <summary>
        /// Fills every property from its argument, in declaration order, without validation.
        /// </summary>
        public BusinessPartnerIntrastat(int intrastatRelevant, int natureOfTransactions, int statisticalProcedure, int incoterms, int transportMode, int portOfEntryOrExit, int customsProcedure, string domesticForeignIdentifier, bool domesticForeignIdentifierChange)
        {
            this.IntrastatRelevant = intrastatRelevant;
            this.NatureOfTransactions = natureOfTransactions;
            this.StatisticalProcedure = statisticalProcedure;
            this.Incoterms = incoterms;
            this.TransportMode = transportMode;
            this.PortOfEntryOrExit = portOfEntryOrExit;
            this.CustomsProcedure = customsProcedure;
            this.DomesticForeignIdentifier = domesticForeignIdentifier;
            this.DomesticForeignIdentifierChange = domesticForeignIdentifierChange;
        }

        /// <summary>
        /// Unlike the other business partner model classes, these properties have public setters.
        /// An instance can therefore change after construction, and any code holding a reference
        /// sees later edits.
        /// </summary>
        public int IntrastatRelevant { get; set; }

        public int NatureOfTransactions { get; set; }

        public int StatisticalProcedure { get; set; }

        public int Incoterms { get; set; }

        public int TransportMode { get; set; }

        public int PortOfEntryOrExit { get; set; }

        public int CustomsProcedure { get; set; }

        public string DomesticForeignIdentifier { get; set; }

        public bool DomesticForeignIdentifierChange { get; set; }
    }
}
