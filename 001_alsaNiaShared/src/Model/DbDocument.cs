/*
 * Holds one document header read through the SBO mapping, where each property carries a B1Field
 * attribute naming its source field. Three computed properties derive the open balance, the open
 * state and the consolidation flag from those stored values.
 */
using System;
using SBO;

namespace alsaNia.Shared.Model
{
    public class DbDocument : IB1Object
    {
        #region IB1Object Members

        [B1Field("DocDate")]
        public DateTime DocDate { get; set; }

        [B1Field("DocDueDate")]
        public DateTime DocDueDate { get; set; }

        [B1Field("ObjType")]
        public string ObjType { get; set; }

        [B1Field("DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("DocNum")]
        public int DocNum { get; set; }

        [B1Field("CardCode")]
        public string CardCode { get; set; }

        [B1Field("CardName")]
        public string CardName { get; set; }

        [B1Field("FatherCard")]
        public string FatherCardCode { get; set; }

        [B1Field("FatherType")]
        public string FatherType { get; set; }

        [B1Field("DocCur")]
        public string Currency { get; set; }

        [B1Field("DocStatus")]
        public string DocStatus { get; set; }

        [B1Field("DocTotalFC")]
        public decimal DocTotalForign { get; set; }

        [B1Field("PaidFC")]
        public decimal PaidForign { get; set; }

        [B1Field("DocTotal")]
        public decimal DocTotalLocal { get; set; }
        
        [B1Field("PaidToDate")]
        public decimal PaidLocal { get; set; }

        [B1Field("isIns")]
        public bool IsReserveInvoice { get; set; }

        [B1Field("BPLId")]
        public int BranchId { get; set; }

        [B1Field("U_BOY_E0_CCPAYEX")]
        public string UseCreditCardAsPayment { get; set; }
        
        [B1Field("U_BOY_E0_ONETIMCC")]
        public bool OneTimeCreditCard { get; set; }

        [B1Field("U_BOY_E0_AUTHACTION")]
        public AuthorizationTypes AuthorizationAction { get; set; }

        #endregion

        /// <summary>
        /// Uses the foreign-currency pair whenever DocTotalForign is non-zero, and the local pair
        /// otherwise. For example, DocTotalForign 120 with PaidForign 20 gives 100, while
        /// DocTotalForign 0 with DocTotalLocal 500 and PaidLocal 200 gives 300. A paid amount
        /// larger than the total gives a negative result.
        /// </summary>
        public decimal GetOpenDocTotal => DocTotalForign != 0 
            ? DocTotalForign - PaidForign 
            : DocTotalLocal - PaidLocal;

        /// <summary>
        /// True only for the exact string "O"; any other value, null included, reads as not open.
        /// </summary>
        public bool IsDocumentOpen => DocStatus == "O";

        /// <summary>
        /// Needs both FatherType "P" and a non-empty FatherCardCode, so a "P" with a null or empty
        /// FatherCardCode gives false.
        /// </summary>
        public bool UseConsolidation => FatherType == "P" && !string.IsNullOrEmpty(FatherCardCode);
    }
}
