/*
 * Holds one document's header data as a mutable, serializable bag of values, together with two
 * child collections for its lines and its Udf entries. Every scalar member is an auto-property of
 * a nullable value type or of string, so a newly constructed instance carries no data except two
 * empty lists. Nothing here computes, checks or links any value to another. Callers fill the
 * properties they have, leave the rest null, and add DocumentLine and Udf items to the lists.
 * Whatever reads the object must treat null as absent and decide for itself how related amounts
 * agree.
 */
using System;
using System.Collections.Generic;

namespace SBO.Businesslogic.DocumentsHandler.Model
{
    /// <summary>
    /// Marks the type for runtime serialization, which writes every instance field, including the
    /// compiler-generated backing fields of the auto-properties and the two list fields below. A
    /// Document therefore serializes only if the elements placed in Lines and Udfs are serializable
    /// too; a non-serializable element makes the whole object graph fail at the point where it is
    /// reached.
    /// </summary>
    [Serializable]
    public class Document
    {
        /// <summary>
        /// No property validates or trims its input. A setter stores exactly what it receives,
        /// including null, an empty string or a very long value, and the getter returns it
        /// unchanged, so any length or format limit must be enforced by the code that fills or
        /// consumes the object.
        /// </summary>
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string AgentCode { get; set; }
        /// <summary>
        /// Many amounts come in groups of three that share a stem: the bare name, and the same name
        /// ending in Fc and in Sc, as here. Each member is independent, so setting one of a group
        /// never updates the others, and keeping a group consistent is up to the caller.
        /// </summary>
        public double? AqcsTax { get; set; }
        public double? AqcsTaxFc { get; set; }
        public double? AqcsTaxSc { get; set; }
        /// <summary>
        /// Flag-like values such as this one are held as strings rather than booleans. No set of
        /// allowed values is enforced here, so a comparison must match whatever text the source
        /// supplied, including its case.
        /// </summary>
        public string AutoCrtFlw { get; set; }
        public string PayToBankCode { get; set; }
        public double? BaseAmount { get; set; }
        public double? BaseAmountFc { get; set; }
        public double? BaseAmountSc { get; set; }
        public double? BaseVtAt { get; set; }
        public double? BaseVtAtFc { get; set; }
        public double? BaseVtAtSc { get; set; }
        public string BillToOw { get; set; }
        public string BlkCredMmo { get; set; }
        public string BlockDunning { get; set; }
        public string PayToBankAccountNo { get; set; }
        public string PayToBankBranch { get; set; }
        public string PayToBankCountry { get; set; }
        public string BillOfExchangeReserved { get; set; }
        public string Box1099 { get; set; }
        /// <summary>
        /// Nullable int members let null mean not provided, which is distinct from 0. For example,
        /// a BpChannelContact of null and one of 0 are two different states, and a consumer can
        /// tell them apart with HasValue.
        /// </summary>
        public int? BpChannelContact { get; set; }
        public string BpChannelCode { get; set; }
        public int? BpLIdAssignedToInvoice { get; set; }
        public string BpLName { get; set; }
        public string BpNameOw { get; set; }
        public string BuildDesc { get; set; }
        /// <summary>
        /// Dates are nullable DateTime values stored exactly as given, keeping whatever Kind the
        /// caller set; this class does no conversion between local and universal time.
        /// </summary>
        public DateTime? CancelDate { get; set; }
        public string Canceled { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public double? CashDiscFc { get; set; }
        public double? CashDiscNt { get; set; }
        public double? CashDiscPr { get; set; }
        public double? CashDiscSc { get; set; }
        public int? CdcOffset { get; set; }
        public string CeecFlag { get; set; }
        public string CertNum { get; set; }
        public string CheckDigit { get; set; }
        public int? GtsChecker { get; set; }
        public DateTime? ClosingDate { get; set; }
        public int? ContactPersonCode { get; set; }
        public string CentralBankIndicator { get; set; }
        public string Comments { get; set; }
        public string Confirmed { get; set; }
        public int? CopyNumber { get; set; }
        public string ExternalCorrectedDocNum { get; set; }
        public int? CorrInv { get; set; }
        /// <summary>
        /// CreationDate and UpdateDate are plain settable values; nothing in this class stamps or
        /// refreshes them when other properties change.
        /// </summary>
        public DateTime? CreationDate { get; set; }
        public string CreateTran { get; set; }
        public string ControlAccount { get; set; }
        public string CurSource { get; set; }
        public string DataSource { get; set; }
        public string DeferredTax { get; set; }
        public int? DepositNum { get; set; }
        public double? DiscountPercent { get; set; }
        public double? TotalDiscount { get; set; }
        public double? DiscSumFc { get; set; }
        public double? DiscSumSc { get; set; }
        public string DocCurrency { get; set; }
        public DateTime? DocDate { get; set; }
        public DateTime? DocDueDate { get; set; }
        /// <summary>
        /// DocEntry and DocNum are separate nullable ints with no link between them. The class
        /// neither generates nor checks either one, so both are null on a new instance until a
        /// caller assigns them.
        /// </summary>
        public int? DocEntry { get; set; }
        public int? DocNum { get; set; }
        public double? DocRate { get; set; }
        public string DocumentStatus { get; set; }
        public string DocumentSubType { get; set; }
        /// <summary>
        /// DocTime is an int? kept apart from the DateTime? in DocDate, so a reader that wants one
        /// combined timestamp has to build it; the two are never merged or checked against each
        /// other here.
        /// </summary>
        public int? DocTime { get; set; }
        /// <summary>
        /// Amounts use double, a binary floating-point type, so decimal fractions are not always
        /// held exactly: adding 0.1 and 0.2 gives 0.30000000000000004 rather than 0.3. Comparing or
        /// totalling these values may therefore need rounding to the precision the reader expects.
        /// </summary>
        public double? DocTotal { get; set; }
        public double? DocTotalFc { get; set; }
        public double? DocTotalSc { get; set; }
        public string DocType { get; set; }
        public double? DownPaymentAmount { get; set; }
        public double? DownpaymentAmountFc { get; set; }
        public double? DownpaymentAmountSc { get; set; }
        public double? DpmAppl { get; set; }
        public double? DpmApplFc { get; set; }
        public double? DpmApplSc { get; set; }
        public double? DpmAppVat { get; set; }
        public double? DpmAppVatF { get; set; }
        public double? DpmAppVatS { get; set; }
        public string DpmDrawn { get; set; }
        public double? DownPaymentPercentage { get; set; }
        public string DpmStatus { get; set; }
        public double? DpmVat { get; set; }
        public double? DpmVatFc { get; set; }
        public double? DpmVatSc { get; set; }
        public int? DraftKey { get; set; }
        public int? DunnLevel { get; set; }
        public string DutyStatus { get; set; }
        public double? TotalEqualizationTax { get; set; }
        public double? TotalEqualizationTaxFc { get; set; }
        public double? TotalEqualizationTaxSc { get; set; }
        public string Excised { get; set; }
        public DateTime? ExcRefDate { get; set; }
        public string ExcRmvTime { get; set; }
        public double? WtExemptedAmount { get; set; }
        public double? WtExemptedAmountFc { get; set; }
        public double? WtExemptedAmountSc { get; set; }
        public double? ExpAn { get; set; }
        public double? ExpAnFc { get; set; }
        public double? ExpAnSc { get; set; }
        public double? ExpAppl { get; set; }
        public double? ExpApplFc { get; set; }
        public double? ExpApplSc { get; set; }
        public string Exported { get; set; }
        public double? ExptVat { get; set; }
        public double? ExptVatFc { get; set; }
        public double? ExptVatSc { get; set; }
        public int? ExtraDays { get; set; }
        public int? ExtraMonth { get; set; }
        public string FatherCard { get; set; }
        public string FatherType { get; set; }
        public string Filler { get; set; }
        public int? FinancialPeriod { get; set; }
        public int? Flags { get; set; }
        public DateTime? FlwRefDate { get; set; }
        public string FlwRefNum { get; set; }
        public int? FolioNumber { get; set; }
        public string FolioPrefixString { get; set; }
        public string ClosingRemarks { get; set; }
        public int? Form1099 { get; set; }
        public DateTime? ExemptionValidityDateFrom { get; set; }
        public double? GrossProfit { get; set; }
        public double? GrossProfitFc { get; set; }
        public double? GrossProfSy { get; set; }
        public int? GrossBase { get; set; }
        public int? PaymentGroupCode { get; set; }
        public string HandWritten { get; set; }
        public string OpeningRemarks { get; set; }
        public string ArchiveNonremovableSalesQuotation { get; set; }
        public int? ImportEnt { get; set; }
        public string Indicator { get; set; }
        public int? NumberOfInstallments { get; set; }
        public int? Instance { get; set; }
        public string InsuranceOperation347 { get; set; }
        public string InvntDirec { get; set; }
        public string WarehouseUpdateType { get; set; }
        public string IsCrin { get; set; }
        public string IsIct { get; set; }
        public string ReserveInvoice { get; set; }
        public string IsPayToBank { get; set; }
        public string IsrCodLine { get; set; }
        public string JournalMemo { get; set; }
        public string KvVatCode { get; set; }
        public int? LanguageCode { get; set; }
        public string LastPmnTyp { get; set; }
        public string TaxExemptionLetterNum { get; set; }
        public string FederalTaxId { get; set; }
        public int? ImportFileNum { get; set; }
        public int? LogInstanc { get; set; }
        public int? LpgFolioN { get; set; }
        public double? LyPmtAt { get; set; }
        public double? LyPmtAtFc { get; set; }
        public double? LyPmtAtSc { get; set; }
        public string ManualNumber { get; set; }
        public double? Max1099 { get; set; }
        public string MaximumCashDiscount { get; set; }
        public DateTime? MInvDate { get; set; }
        public int? MInvNum { get; set; }
        public string SequenceModel { get; set; }
        public double? WtNonSubjectAmountFc { get; set; }
        public double? NbSbVatFc { get; set; }
        public int? NCorrInv { get; set; }
        public string NetProcedure { get; set; }
        public double? WtNonSubjectAmount { get; set; }
        public double? WtNonSubjectAmountSc { get; set; }
        public double? NnSbVat { get; set; }
        public double? NnSbVatSc { get; set; }
        public string NtsApprNo { get; set; }
        public string NtsApprov { get; set; }
        public string NtseTaxNo { get; set; }
        public int? NtsWebSite { get; set; }
        public string NumAtCard { get; set; }
        public string ObjectType { get; set; }
        public string OpenForLaC { get; set; }
        public int? DocumentsOwner { get; set; }
        public double? PaidSum { get; set; }
        public double? PaidSumFc { get; set; }
        public double? PaidSumSc { get; set; }
        public double? PaidToDate { get; set; }
        public double? PaidToDateFc { get; set; }
        public double? PaidToDateSc { get; set; }
        public string PartialSupply { get; set; }
        public int? PaymentBlockEntry { get; set; }
        public string PaymentBlock { get; set; }
        public string PayDuMonth { get; set; }
        public int? GtsPayee { get; set; }
        public string PaymentReference { get; set; }
        public string PayToCode { get; set; }
        public string PaymentMethod { get; set; }
        public string Pick { get; set; }
        public string PickRemark { get; set; }
        public string PickStatus { get; set; }
        public string PeriodIndicator { get; set; }
        public string PoPrss { get; set; }
        public string DownPaymentType { get; set; }
        public string Printed { get; set; }
        public string Project { get; set; }
        public int? ReceiptNum { get; set; }
        public string Reference1 { get; set; }
        public string Reference2 { get; set; }
        /// <summary>
        /// The property name is RequriedDate as written; any mapping that binds by member name,
        /// such as a serializer or a reflection-based copier, has to use this exact spelling.
        /// </summary>
        public DateTime? RequriedDate { get; set; }
        public string Reserve { get; set; }
        public string ResidenNum { get; set; }
        public string RetInvoice { get; set; }
        public string RevisionPo { get; set; }
        public double? RoundingDiffAmount { get; set; }
        public double? RoundingDiffAmountFc { get; set; }
        public double? RoundingDiffAmountSc { get; set; }
        public string Rounding { get; set; }
        public int? Segment { get; set; }
        public string SelfInv { get; set; }
        public int? SequenceCode { get; set; }
        public int? SequenceSerial { get; set; }
        public int? Series { get; set; }
        public string SeriesString { get; set; }
        public string ShipToCode { get; set; }
        public string ShipToOw { get; set; }
        public string ShowScn { get; set; }
        public int? SalesPersonCode { get; set; }
        public double? ServiceGrossProfitPercent { get; set; }
        public string StampNum { get; set; }
        public int? StationId { get; set; }
        public string Submitted { get; set; }
        public string SubSeriesString { get; set; }
        public int? SumAbsId { get; set; }
        public string SummeryType { get; set; }
        public DateTime? SumRptDate { get; set; }
        public double? SysRate { get; set; }
        public DateTime? TaxDate { get; set; }
        public double? TaxOnExAp { get; set; }
        public double? TaxOnExApF { get; set; }
        public double? TaxOnExApS { get; set; }
        public double? TaxOnExp { get; set; }
        public double? TaxOnExpFc { get; set; }
        public double? TaxOnExpSc { get; set; }
        public DateTime? ExemptionValidityDateTo { get; set; }
        public double? TotalExpFc { get; set; }
        public double? TotalExpns { get; set; }
        public double? TotalExpSc { get; set; }
        public string TrackingNumber { get; set; }
        public string Transfered { get; set; }
        public int? TransNum { get; set; }
        public int? TransportationsCode { get; set; }
        public DateTime? TxInvRptDt { get; set; }
        public string TxInvRptNo { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string UpdCardBal { get; set; }
        public string UpdInvnt { get; set; }
        public string UseCorrectionVatGroup { get; set; }
        public int? UserSign { get; set; }
        public int? UserSign2 { get; set; }
        public string UseShpdGoodsAct { get; set; }
        public DateTime? VatDate { get; set; }
        public string ApplyTaxOnFirstInstallment { get; set; }
        public int? VatJeNum { get; set; }
        public double? VatPaid { get; set; }
        public double? VatPaidFc { get; set; }
        public double? VatPaidSc { get; set; }
        public double? VatPercent { get; set; }
        public string VatRegNum { get; set; }
        public double? VatSum { get; set; }
        public double? VatSumFc { get; set; }
        public double? VatSumSys { get; set; }
        public string VersionNum { get; set; }
        public double? Volume { get; set; }
        public int? VolumeUnit { get; set; }
        public string WddStatus { get; set; }
        public double? Weight { get; set; }
        public int? WeightUnit { get; set; }
        public double? WtApplied { get; set; }
        public double? WtAppliedFc { get; set; }
        public double? WtAppliedSc { get; set; }
        public string WtDetails { get; set; }
        public double? WtAmount { get; set; }
        public double? WtAmountFc { get; set; }
        /// <summary>
        /// The scalar members end here. Only the two collections follow, and unlike every property
        /// above they start out non-null.
        /// </summary>
        public double? WtAmountSc { get; set; }

        /// <summary>
        /// The backing list is created when the Document is constructed, so Lines can be enumerated
        /// or added to on a new instance without a null check.
        /// </summary>
        private List<DocumentLine> _lines = new List<DocumentLine>();
        public List<DocumentLine> Lines
        {
            // The getter returns the list instance it holds, not a copy, so adding or removing
            // items through Lines changes this document directly.
            get { return _lines; }
            // The setter stores the given reference as it is. Assigning a list shares it with the
            // caller, and assigning null makes Lines return null afterwards, which removes the
            // non-null guarantee that the initializer gave.
            set { _lines = value; }
        }

        /// <summary>
        /// Udfs follows the same pattern as Lines: an empty list at construction, a getter that
        /// returns the held instance, and a setter that replaces it.
        /// </summary>
        private List<Udf> _udfs = new List<Udf>();
        public List<Udf> Udfs
        {
            get { return _udfs; }
            // As with Lines, null is accepted here, so code that lets the list be reassigned
            // cannot assume Udfs is non-null when it later enumerates it.
            set { _udfs = value; }
        }

    }
}
