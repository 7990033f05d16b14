/*
 * Holds the fields of one line of a business document as a flat serializable record, plus a list
 * of Udf entries attached to that line. Every property is an auto-property with a public getter
 * and setter. No member computes, checks or links one value to another, so whatever fills an
 * instance must keep related fields consistent itself. Value-type properties are nullable, so a
 * consumer can tell a field that was never set apart from one set to zero. The only work done on
 * creation is giving Udfs an empty list.
 */
using System;
using System.Collections.Generic;

namespace SBO.Businesslogic.DocumentsHandler.Model
{
    /// <summary>
    /// The attribute lets serializers that honour it write out the whole object graph, including
    /// the Udfs list, so that only succeeds if Udf instances are serializable too.
    /// </summary>
    [Serializable]
    public class DocumentLine
    {
        // Properties
        public string AccountCode { get; set; }
        /// <summary>
        /// Dates are nullable, so null means no date was supplied. A plain DateTime would default
        /// to DateTime.MinValue and could not be told apart from a real value.
        /// </summary>
        public DateTime? ActualDeliveryDate { get; set; }
        public string Address { get; set; }
        public double? AssblValue { get; set; }
        /// <summary>
        /// String fields such as BackOrder accept any text here, including null or empty, because
        /// no allowed set of values is enforced.
        /// </summary>
        public string BackOrder { get; set; }
        public string BaseAtCard { get; set; }
        public string BaseCard { get; set; }
        /// <summary>
        /// The Base fields are independent, so setting BaseEntry does not fill BaseDocNum, BaseLine
        /// or BaseType. A caller that needs them together must set each one.
        /// </summary>
        public int? BaseDocNum { get; set; }
        public int? BaseEntry { get; set; }
        public int? BaseLine { get; set; }
        public double? BaseOpenQuantity { get; set; }
        /// <summary>
        /// BasePrice is a string, unlike the numeric price fields, so it cannot take part in
        /// arithmetic without parsing.
        /// </summary>
        public string BasePrice { get; set; }
        public double? BaseQty { get; set; }
        public string BaseRef { get; set; }
        public int? BaseType { get; set; }
        public string BlockNum { get; set; }
        public string CorrectionInvoiceItem { get; set; }
        public string CfopCode { get; set; }
        public string ChangeAssemblyBoMWarehouse { get; set; }
        public int? CiOppLineN { get; set; }
        public string BarCode { get; set; }
        public string CogsAccountCode { get; set; }
        public string CogsCostingCode { get; set; }
        /// <summary>
        /// The five CogsCostingCode fields, like CostingCode to CostingCode5 below, are separate
        /// strings that nothing orders, fills in sequence or deduplicates.
        /// </summary>
        public string CogsCostingCode2 { get; set; }
        public string CogsCostingCode3 { get; set; }
        public string CogsCostingCode4 { get; set; }
        public string CogsCostingCode5 { get; set; }
        public double? CommissionPercent { get; set; }
        public string ConsumerSalesForecast { get; set; }
        public string CountryOrg { get; set; }
        public string CstCode { get; set; }
        public string Cstfcofins { get; set; }
        public string Cstfipi { get; set; }
        public string Cstfpis { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Many amounts appear as a base value plus counterparts whose names end in F/Fc and S/Sc.
        /// They are stored side by side and never converted between, so changing one leaves the
        /// others as they were.
        /// </summary>
        public double? DedVatSum { get; set; }
        public double? DedVatSumF { get; set; }
        public double? DedVatSumS { get; set; }
        public string DeferredTax { get; set; }
        public double? DeliveredQuantity { get; set; }
        public string DescOw { get; set; }
        public string DetailsOw { get; set; }
        public double? DiscountPercent { get; set; }
        public string DistributeExpense { get; set; }
        public double? DistribSum { get; set; }
        public DateTime? DocDate { get; set; }
        public int? DocEntry { get; set; }
        public string DropShip { get; set; }
        public string ItemDescription { get; set; }
        public double? DistribSumFc { get; set; }
        public double? DistribSumSc { get; set; }
        public double? EqualizationTaxPercent { get; set; }
        public double? TotalEqualizationTax { get; set; }
        public double? TotalEqualizationTaxFc { get; set; }
        public double? TotalEqualizationTaxSc { get; set; }
        public string Excisable { get; set; }
        public double? ExciseAmount { get; set; }
        public string ExLineNo { get; set; }
        /// <summary>
        /// Factor1 to Factor4 are independent nullable doubles with no default of 1 applied.
        /// Multiplying by an unset factor therefore gives null rather than leaving the value
        /// unchanged.
        /// </summary>
        public double? Factor1 { get; set; }
        public double? Factor2 { get; set; }
        public double? Factor3 { get; set; }
        public double? Factor4 { get; set; }
        public int? FinncPriod { get; set; }
        public int? Flags { get; set; }
        public string FreeTxt { get; set; }
        public double? GrossProfitTotalBasePrice { get; set; }
        public int? GrossBase { get; set; }
        public double? GrossBuyPrice { get; set; }
        public double? GrossProfit { get; set; }
        public double? GrossProfitFc { get; set; }
        public double? GrossProfitSc { get; set; }
        public double? GTotal { get; set; }
        public double? GTotalFc { get; set; }
        public double? GTotalSc { get; set; }
        /// <summary>
        /// Each dimension value has a matching int? unit property. The pair is not validated, so a
        /// Height1 with a null Height1Unit is accepted.
        /// </summary>
        public double? Height1 { get; set; }
        public double? Height2 { get; set; }
        public int? Height1Unit { get; set; }
        public int? Height2Unit { get; set; }
        public string ImportLog { get; set; }
        public double? InmPrice { get; set; }
        public string InvntSttus { get; set; }
        public string IsAqcuistn { get; set; }
        public string IsSrvCall { get; set; }
        public string ItemCode { get; set; }
        public string ItemDetails { get; set; }
        public double? Length1 { get; set; }
        public int? Length1Unit { get; set; }
        public double? Length2 { get; set; }
        public int? Length2Unit { get; set; }
        /// <summary>
        /// LineNum and VisualOrder are separate values, and nothing here keeps them equal or unique
        /// across the lines of a document.
        /// </summary>
        public int? LineNum { get; set; }
        public string LineStatus { get; set; }
        /// <summary>
        /// LineTotal is not derived from Quantity and Price: Quantity 3 and Price 2.5 leave
        /// LineTotal null until it is set. Because C# lifts arithmetic on nullable doubles, adding
        /// 5.0 to a null LineTotal yields null, not 5.0, so sums need GetValueOrDefault() or a null
        /// check.
        /// </summary>
        public double? LineTotal { get; set; }
        public string LineType { get; set; }
        public double? NetTaxAmount { get; set; }
        public double? NetTaxAmountFc { get; set; }
        public double? NetTaxAmountSc { get; set; }
        public string LnExcised { get; set; }
        public int? LocationCode { get; set; }
        public int? LogInstanc { get; set; }
        public double? LastBuyInmPrice { get; set; }
        public double? LastBuyDistributeSumFc { get; set; }
        public double? LastBuyDistributeSumSc { get; set; }
        public double? LastBuyDistributeSum { get; set; }
        public double? UnitOfMessure { get; set; }
        public double? UnitOfMessure2 { get; set; }
        public string ObjType { get; set; }
        public string CostingCode { get; set; }
        public string CostingCode2 { get; set; }
        public string CostingCode3 { get; set; }
        public string CostingCode4 { get; set; }
        public string CostingCode5 { get; set; }
        public double? OpenCreQty { get; set; }
        public double? RemainingOpenQuantity { get; set; }
        public double? OpenAmount { get; set; }
        public double? OpenAmountFc { get; set; }
        public double? OpenAmountSc { get; set; }
        public double? OrderedQty { get; set; }
        public string OriginalItem { get; set; }
        public int? OwnerCode { get; set; }
        public double? PackageQuantity { get; set; }
        public int? PickListIdNumber { get; set; }
        public double? PickQuantity { get; set; }
        public string PickStatus { get; set; }
        public int? PoTargetRowNum { get; set; }
        public string PostTax { get; set; }
        public string PoTargetEntry { get; set; }
        public int? PoTargetNum { get; set; }
        /// <summary>
        /// Price, PriceAfterVat and UnitPrice are stored separately, and no tax or discount is
        /// applied between them. Setting DiscountPercent does not change any of the three.
        /// </summary>
        public double? Price { get; set; }
        public double? PriceAfterVat { get; set; }
        public double? UnitPrice { get; set; }
        public string ProjectCode { get; set; }
        public double? QtyToShip { get; set; }
        /// <summary>
        /// The quantity fields are not reconciled with each other. For example, Quantity 10 with
        /// DeliveredQuantity 4 does not set RemainingOpenQuantity to 6.
        /// </summary>
        public double? Quantity { get; set; }
        public double? Rate { get; set; }
        public double? ReleasQtty { get; set; }
        public int? Rg23APart1 { get; set; }
        public int? Rg23APart2 { get; set; }
        public int? Rg23CPart1 { get; set; }
        public int? Rg23CPart2 { get; set; }
        public string SerialNum { get; set; }
        /// <summary>
        /// ShipDate, DocDate and ActualDeliveryDate are independent, and no order between them is
        /// enforced.
        /// </summary>
        public DateTime? ShipDate { get; set; }
        public string ShipToCode { get; set; }
        public string ShipToDesc { get; set; }
        public int? SalesPersonCode { get; set; }
        public string SpecPrice { get; set; }
        public double? StckAppD { get; set; }
        public double? StckAppDFc { get; set; }
        public double? StckAppDSc { get; set; }
        public double? StckAppFc { get; set; }
        public double? StckAppSc { get; set; }
        public double? StockDistributesumForeign { get; set; }
        public double? StockDistributesumSystem { get; set; }
        public double? StockDistributesum { get; set; }
        public double? StockInmPrice { get; set; }
        public double? StckSumApp { get; set; }
        public double? StockPrice { get; set; }
        public double? StockSum { get; set; }
        public double? StockSumFc { get; set; }
        public double? StockSumSc { get; set; }
        public string SupplierCatNum { get; set; }
        public string Sww { get; set; }
        public int? TargetType { get; set; }
        public string TaxCode { get; set; }
        public double? TaxDistSFc { get; set; }
        public double? TaxDistSSc { get; set; }
        public double? TaxDistSum { get; set; }
        public string TaxOnly { get; set; }
        public double? TaxPerUnit { get; set; }
        public string TaxStatus { get; set; }
        public string TaxType { get; set; }
        public double? CorrInvAmountToDiffAcct { get; set; }
        public double? CorrInvAmountToStock { get; set; }
        /// <summary>
        /// RowTotalFc and RowTotalSc are not tied to LineTotal, so a line can carry any one of
        /// these without the others.
        /// </summary>
        public double? RowTotalFc { get; set; }
        public double? RowTotalSc { get; set; }
        public double? TotalInclTax { get; set; }
        public string TransactionType { get; set; }
        public string TreeType { get; set; }
        public int? TargetEntry { get; set; }
        public int? ShippingMethod { get; set; }
        public string MessureUnit { get; set; }
        public string MessureUnit2 { get; set; }
        public string UpdInvntry { get; set; }
        public int? Usage { get; set; }
        public string UseBaseUnits { get; set; }
        public double? AppliedTax { get; set; }
        public double? AppliedTaxFc { get; set; }
        public double? AppliedTaxSc { get; set; }
        public double? VatDscntPr { get; set; }
        public string VatGroup { get; set; }
        /// <summary>
        /// TaxPercentagePerRow is not used to compute TaxTotal, TaxPerUnit or TotalInclTax. Each of
        /// these must be set directly.
        /// </summary>
        public double? TaxPercentagePerRow { get; set; }
        public double? TaxTotal { get; set; }
        public double? TaxTotalFc { get; set; }
        public double? TaxTotalSc { get; set; }
        public double? TaxBeforeDpm { get; set; }
        public double? TaxBeforeDpmFc { get; set; }
        public double? TaxBeforeDpmSc { get; set; }
        public string VendorNum { get; set; }
        public int? VisualOrder { get; set; }
        public double? Volume { get; set; }
        public int? VolumeUnit { get; set; }
        public double? Weight1 { get; set; }
        public int? Weight1Unit { get; set; }
        public double? Weight2 { get; set; }
        public int? Weight2Unit { get; set; }
        public double? Width1 { get; set; }
        public int? Width1Unit { get; set; }
        public double? Width2 { get; set; }
        public int? Width2Unit { get; set; }
        /// <summary>
        /// WarehouseCode is a free string, and no lookup or existence check happens on assignment.
        /// </summary>
        public string WarehouseCode { get; set; }
        public string WtCalced { get; set; }
        public string WtLiable { get; set; }

        // References
        public List<Udf> Udfs { get; set; } // List of Udfs

        // Constructors
        public DocumentLine()
        {
            // Creating the list here lets callers add entries right after construction without a
            // null check. The public setter can still replace it with null, so code that receives
            // an instance it did not build should not assume the list is non-null.
            Udfs = new List<Udf>();
        }
    }
}
