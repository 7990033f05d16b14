/*
 * Reads every row of one document's line table through a SQL query and turns each row into a
 * DocumentLine object. GetDocumentLineData checks the table name and builds the query from it and
 * the document key. It then walks the recordset row by row, copying fixed columns into typed
 * properties and every user-defined column reported by UdfHelper into the line's Udfs collection.
 * No state is kept between calls: each call opens its own recordset and returns a new list.
 * Callers get an empty list, not an exception, when the table name fails the character check or
 * when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SAPbobsCOM;
using SBO.Businesslogic.DocumentsHandler.Model;


namespace SBO.Businesslogic.DocumentsHandler.Control
{
    /// <summary>
    /// Holds no fields and all work happens inside the one method, so there is nothing to set up
    /// before calling it.
    /// </summary>
    public static class DocumentLineDataExtractor
    {

        #region Methods

        /// <summary>
        /// NoInlining keeps this method as its own frame, so the JIT never folds it into a caller
        /// and it stays visible by name in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<DocumentLine> GetDocumentLineData(string table, int docEntry)
        {
            // Created first so that every exit returns a list and never null. It is empty on a
            // rejected name and filled otherwise.
            var documentLines = new List<DocumentLine>();
            // The UDF definitions are read once per call and reused for every row below. Each
            // entry's Alias gets a U_ prefix to form the column name, and a table with no entries
            // yields lines with no UDF values.
            var udfs = UdfHelper.GetUdfsFromTable(table);

            // Only letters, digits, underscore and @ pass. For example, "RDR1" and "@MY_LINES" are
            // accepted, while "dbo.RDR1" fails on the dot and "RDR1 x" fails on the space.
            // char.IsLetterOrDigit also accepts non-ASCII letters, and a null name stops at
            // IsNullOrEmpty before All runs.
            if (string.IsNullOrEmpty(table) || !table.All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '@'))
            {
                // The caller cannot tell this empty result apart from a valid table that simply
                // has no rows for the key.
                return documentLines;
            }

            // For table "INV1" and docEntry 42 this builds "SELECT * FROM INV1 WHERE DocEntry =
            // 42". docEntry is an int, so its text is only digits with an optional minus. SELECT *
            // brings back every column, including the U_ columns that the UDF step reads by name.
            string mStrsql = "SELECT * FROM " + table + " WHERE DocEntry = " + docEntry;

            // EoF is tested straight after construction, so the constructor is what runs the query
            // and places the cursor on the first row.
            var rs = new SBO.DI.B1Recordset(mStrsql);
            // With zero matching rows the body never runs and the empty list is returned. The
            // query has no ORDER BY, so row order is whatever the database gives; sort on LineNum
            // or VisualOrder if order matters.
            while (!rs.EoF)
            {
                // A new object for each row, so lines in the result share no property values by
                // reference through this code.
                var documentLine = new DocumentLine();
                // Columns are read by name, not position. The getter chosen for each column fixes
                // the value's type (String, Double, Integer or DateTimeEx), and it must match the
                // property's type when a column is added or changed. Property names often differ
                // from column names, so trace by the quoted column string.
                documentLine.AccountCode = rs.GetValueAsString("AcctCode");
                // ActualDeliveryDate, DocDate and ShipDate are the only columns read with the
                // DateTimeEx getter.
                documentLine.ActualDeliveryDate = rs.GetValueAsDateTimeEx("ActDelDate");
                documentLine.Address = rs.GetValueAsString("Address");
                documentLine.AppliedTax = rs.GetValueAsDouble("VatAppld");
                documentLine.AppliedTaxFc = rs.GetValueAsDouble("VatAppldFC");
                documentLine.AppliedTaxSc = rs.GetValueAsDouble("VatAppldSC");
                documentLine.AssblValue = rs.GetValueAsDouble("AssblValue");
                documentLine.BackOrder = rs.GetValueAsString("BackOrdr");
                documentLine.BarCode = rs.GetValueAsString("CodeBars");
                documentLine.BaseAtCard = rs.GetValueAsString("BaseAtCard");
                documentLine.BaseCard = rs.GetValueAsString("BaseCard");
                documentLine.BaseDocNum = rs.GetValueAsInteger("BaseDocNum");
                documentLine.BaseEntry = rs.GetValueAsInteger("BaseEntry");
                documentLine.BaseLine = rs.GetValueAsInteger("BaseLine");
                documentLine.BaseOpenQuantity = rs.GetValueAsDouble("BaseOpnQty");
                // BasePrice is read as text, unlike Price, StockPrice and the other price columns,
                // which are read as doubles.
                documentLine.BasePrice = rs.GetValueAsString("BasePrice");
                documentLine.BaseQty = rs.GetValueAsDouble("BaseQty");
                documentLine.BaseRef = rs.GetValueAsString("BaseRef");
                documentLine.BaseType = rs.GetValueAsInteger("BaseType");
                documentLine.BlockNum = rs.GetValueAsString("BlockNum");
                documentLine.CfopCode = rs.GetValueAsString("CfopCode");
                documentLine.ChangeAssemblyBoMWarehouse = rs.GetValueAsString("ChgAsmBoMw");
                documentLine.CiOppLineN = rs.GetValueAsInteger("CiOppLineN");
                documentLine.CogsAccountCode = rs.GetValueAsString("CogsAcct");
                documentLine.CogsCostingCode = rs.GetValueAsString("CogsOcrCod");
                documentLine.CogsCostingCode2 = rs.GetValueAsString("CogsOcrCo2");
                documentLine.CogsCostingCode3 = rs.GetValueAsString("CogsOcrCo3");
                documentLine.CogsCostingCode4 = rs.GetValueAsString("CogsOcrCo4");
                documentLine.CogsCostingCode5 = rs.GetValueAsString("CogsOcrCo5");
                documentLine.CommissionPercent = rs.GetValueAsDouble("Commission");
                documentLine.ConsumerSalesForecast = rs.GetValueAsString("ConsumeFct");
                documentLine.CorrectionInvoiceItem = rs.GetValueAsString("CeecFlag");
                documentLine.CorrInvAmountToDiffAcct = rs.GetValueAsDouble("ToDiff");
                documentLine.CorrInvAmountToStock = rs.GetValueAsDouble("ToStock");
                documentLine.CostingCode = rs.GetValueAsString("OcrCode");
                documentLine.CostingCode2 = rs.GetValueAsString("OcrCode2");
                documentLine.CostingCode3 = rs.GetValueAsString("OcrCode3");
                documentLine.CostingCode4 = rs.GetValueAsString("OcrCode4");
                documentLine.CostingCode5 = rs.GetValueAsString("OcrCode5");
                documentLine.CountryOrg = rs.GetValueAsString("CountryOrg");
                documentLine.CstCode = rs.GetValueAsString("CstCode");
                documentLine.Cstfcofins = rs.GetValueAsString("CSTfCOFINS");
                documentLine.Cstfipi = rs.GetValueAsString("CSTfIPI");
                documentLine.Cstfpis = rs.GetValueAsString("CSTfPIS");
                documentLine.Currency = rs.GetValueAsString("Currency");
                documentLine.DedVatSum = rs.GetValueAsDouble("DedVatSum");
                documentLine.DedVatSumF = rs.GetValueAsDouble("DedVatSumF");
                documentLine.DedVatSumS = rs.GetValueAsDouble("DedVatSumS");
                documentLine.DeferredTax = rs.GetValueAsString("DeferrTax");
                documentLine.DeliveredQuantity = rs.GetValueAsDouble("DelivrdQty");
                documentLine.DescOw = rs.GetValueAsString("DescOw");
                documentLine.DetailsOw = rs.GetValueAsString("DetailsOw");
                documentLine.DiscountPercent = rs.GetValueAsDouble("DiscPrcnt");
                documentLine.DistribSum = rs.GetValueAsDouble("DistribSum");
                documentLine.DistribSumFc = rs.GetValueAsDouble("DstrbSumFC");
                documentLine.DistribSumSc = rs.GetValueAsDouble("DstrbSumSC");
                documentLine.DistributeExpense = rs.GetValueAsString("DistribExp");
                documentLine.DocDate = rs.GetValueAsDateTimeEx("DocDate");
                // Because of the WHERE filter, this always equals the docEntry argument for every
                // row returned.
                documentLine.DocEntry = rs.GetValueAsInteger("DocEntry");
                documentLine.DropShip = rs.GetValueAsString("DropShip");
                documentLine.EqualizationTaxPercent = rs.GetValueAsDouble("EquVatPer");
                documentLine.Excisable = rs.GetValueAsString("Excisable");
                documentLine.ExciseAmount = rs.GetValueAsDouble("ExciseAmt");
                documentLine.ExLineNo = rs.GetValueAsString("ExLineNo");
                documentLine.Factor1 = rs.GetValueAsDouble("Factor1");
                documentLine.Factor2 = rs.GetValueAsDouble("Factor2");
                documentLine.Factor3 = rs.GetValueAsDouble("Factor3");
                documentLine.Factor4 = rs.GetValueAsDouble("Factor4");
                documentLine.FinncPriod = rs.GetValueAsInteger("FinncPriod");
                documentLine.Flags = rs.GetValueAsInteger("Flags");
                documentLine.FreeTxt = rs.GetValueAsString("FreeTxt");
                documentLine.GrossBase = rs.GetValueAsInteger("GrossBase");
                documentLine.GrossBuyPrice = rs.GetValueAsDouble("GrossBuyPr");
                documentLine.GrossProfit = rs.GetValueAsDouble("GrssProfit");
                documentLine.GrossProfitFc = rs.GetValueAsDouble("GrssProfFC");
                documentLine.GrossProfitSc = rs.GetValueAsDouble("GrssProfSC");
                documentLine.GrossProfitTotalBasePrice = rs.GetValueAsDouble("GPTtlBasPr");
                documentLine.GTotal = rs.GetValueAsDouble("GTotal");
                documentLine.GTotalFc = rs.GetValueAsDouble("GTotalFC");
                documentLine.GTotalSc = rs.GetValueAsDouble("GTotalSC");
                documentLine.Height1 = rs.GetValueAsDouble("Height1");
                documentLine.Height1Unit = rs.GetValueAsInteger("Hght1Unit");
                documentLine.Height2 = rs.GetValueAsDouble("Height2");
                documentLine.Height2Unit = rs.GetValueAsInteger("Hght2Unit");
                documentLine.ImportLog = rs.GetValueAsString("ImportLog");
                documentLine.InmPrice = rs.GetValueAsDouble("INMPrice");
                documentLine.InvntSttus = rs.GetValueAsString("InvntSttus");
                documentLine.IsAqcuistn = rs.GetValueAsString("IsAqcuistn");
                documentLine.IsSrvCall = rs.GetValueAsString("IsSrvCall");
                documentLine.ItemCode = rs.GetValueAsString("ItemCode");
                // The line description comes from column Dscription, and ItemDetails on the next
                // line comes from column Text.
                documentLine.ItemDescription = rs.GetValueAsString("Dscription");
                documentLine.ItemDetails = rs.GetValueAsString("Text");
                documentLine.LastBuyDistributeSum = rs.GetValueAsDouble("LstByDsSum");
                documentLine.LastBuyDistributeSumFc = rs.GetValueAsDouble("LstByDsFc");
                documentLine.LastBuyDistributeSumSc = rs.GetValueAsDouble("LstByDsSc");
                documentLine.LastBuyInmPrice = rs.GetValueAsDouble("LstBinmPr");
                documentLine.Length1 = rs.GetValueAsDouble("Length1");
                documentLine.Length1Unit = rs.GetValueAsInteger("Len1Unit");
                documentLine.Length2 = rs.GetValueAsDouble("Length2");
                documentLine.Length2Unit = rs.GetValueAsInteger("Len2Unit");
                // LineNum and VisOrder (read into VisualOrder further down) are the per-line keys
                // available for ordering or matching lines.
                documentLine.LineNum = rs.GetValueAsInteger("LineNum");
                documentLine.LineStatus = rs.GetValueAsString("LineStatus");
                documentLine.LineTotal = rs.GetValueAsDouble("LineTotal");
                documentLine.LineType = rs.GetValueAsString("LineType");
                documentLine.LnExcised = rs.GetValueAsString("LnExcised");
                documentLine.LocationCode = rs.GetValueAsInteger("LocCode");
                documentLine.LogInstanc = rs.GetValueAsInteger("LogInstanc");
                documentLine.MessureUnit = rs.GetValueAsString("unitMsr");
                documentLine.MessureUnit2 = rs.GetValueAsString("unitMsr2");
                // NetTaxAmount is filled from LineVat, while TaxTotal further down comes from
                // VatSum, so these two tax properties map to different columns.
                documentLine.NetTaxAmount = rs.GetValueAsDouble("LineVat");
                documentLine.NetTaxAmountFc = rs.GetValueAsDouble("LineVatlF");
                documentLine.NetTaxAmountSc = rs.GetValueAsDouble("LineVatS");
                documentLine.ObjType = rs.GetValueAsString("ObjType");
                documentLine.OpenAmount = rs.GetValueAsDouble("OpenSum");
                documentLine.OpenAmountFc = rs.GetValueAsDouble("OpenSumFC");
                documentLine.OpenAmountSc = rs.GetValueAsDouble("OpenSumSys");
                documentLine.OpenCreQty = rs.GetValueAsDouble("OpenCreQty");
                documentLine.OrderedQty = rs.GetValueAsDouble("OrderedQty");
                documentLine.OriginalItem = rs.GetValueAsString("OrigItem");
                documentLine.OwnerCode = rs.GetValueAsInteger("OwnerCode");
                documentLine.PackageQuantity = rs.GetValueAsDouble("PackQty");
                documentLine.PickListIdNumber = rs.GetValueAsInteger("PickIdNo");
                documentLine.PickQuantity = rs.GetValueAsDouble("PickOty");
                documentLine.PickStatus = rs.GetValueAsString("PickStatus");
                documentLine.PostTax = rs.GetValueAsString("PostTax");
                documentLine.PoTargetEntry = rs.GetValueAsString("PoTrgEntry");
                documentLine.PoTargetNum = rs.GetValueAsInteger("PoTrgNum");
                documentLine.PoTargetRowNum = rs.GetValueAsInteger("PoLineNum");
                documentLine.Price = rs.GetValueAsDouble("Price");
                documentLine.PriceAfterVat = rs.GetValueAsDouble("PriceAfVAT");
                documentLine.ProjectCode = rs.GetValueAsString("Project");
                documentLine.QtyToShip = rs.GetValueAsDouble("QtyToShip");
                documentLine.Quantity = rs.GetValueAsDouble("Quantity");
                documentLine.Rate = rs.GetValueAsDouble("Rate");
                documentLine.ReleasQtty = rs.GetValueAsDouble("ReleasQtty");
                // RemainingOpenQuantity comes from OpenQty, which is a different column from
                // BaseOpnQty and OpenCreQty read elsewhere in this block.
                documentLine.RemainingOpenQuantity = rs.GetValueAsDouble("OpenQty");
                documentLine.Rg23APart1 = rs.GetValueAsInteger("RG23APart1");
                documentLine.Rg23APart2 = rs.GetValueAsInteger("RG23APart2");
                documentLine.Rg23CPart1 = rs.GetValueAsInteger("RG23CPart1");
                documentLine.Rg23CPart2 = rs.GetValueAsInteger("RG23CPart2");
                documentLine.RowTotalFc = rs.GetValueAsDouble("TotalFrgn");
                documentLine.RowTotalSc = rs.GetValueAsDouble("TotalSumSy");
                documentLine.SalesPersonCode = rs.GetValueAsInteger("SlpCode");
                documentLine.SerialNum = rs.GetValueAsString("SerialNum");
                documentLine.ShipDate = rs.GetValueAsDateTimeEx("ShipDate");
                documentLine.ShippingMethod = rs.GetValueAsInteger("TrnsCode");
                documentLine.ShipToCode = rs.GetValueAsString("ShipToCode");
                documentLine.ShipToDesc = rs.GetValueAsString("ShipToDesc");
                documentLine.SpecPrice = rs.GetValueAsString("SpecPrice");
                documentLine.StckAppD = rs.GetValueAsDouble("StckAppD");
                documentLine.StckAppDFc = rs.GetValueAsDouble("StckAppDFC");
                documentLine.StckAppDSc = rs.GetValueAsDouble("StckAppDSC");
                documentLine.StckAppFc = rs.GetValueAsDouble("StckAppFC");
                documentLine.StckAppSc = rs.GetValueAsDouble("StckAppSC");
                documentLine.StckSumApp = rs.GetValueAsDouble("StckSumApp");
                documentLine.StockDistributesum = rs.GetValueAsDouble("StckDstSum");
                documentLine.StockDistributesumForeign = rs.GetValueAsDouble("StckDstFc");
                documentLine.StockDistributesumSystem = rs.GetValueAsDouble("StckDstSc");
                documentLine.StockInmPrice = rs.GetValueAsDouble("StckINMPr");
                documentLine.StockPrice = rs.GetValueAsDouble("StockPrice");
                documentLine.StockSum = rs.GetValueAsDouble("StockSum");
                documentLine.StockSumFc = rs.GetValueAsDouble("StockSumFC");
                documentLine.StockSumSc = rs.GetValueAsDouble("StockSumSC");
                documentLine.SupplierCatNum = rs.GetValueAsString("SubCatNum");
                documentLine.Sww = rs.GetValueAsString("Sww");
                documentLine.TargetEntry = rs.GetValueAsInteger("TrgetEntry");
                documentLine.TargetType = rs.GetValueAsInteger("TargetType");
                documentLine.TaxBeforeDpm = rs.GetValueAsDouble("VatWoDpm");
                documentLine.TaxBeforeDpmFc = rs.GetValueAsDouble("VatWoDpmFc");
                documentLine.TaxBeforeDpmSc = rs.GetValueAsDouble("VatWoDpmSc");
                documentLine.TaxCode = rs.GetValueAsString("TaxCode");
                documentLine.TaxDistSFc = rs.GetValueAsDouble("TaxDistSFC");
                documentLine.TaxDistSSc = rs.GetValueAsDouble("TaxDistSSC");
                documentLine.TaxDistSum = rs.GetValueAsDouble("TaxDistSum");
                documentLine.WtLiable = rs.GetValueAsString("WtLiable");
                documentLine.TaxOnly = rs.GetValueAsString("TaxOnly");
                documentLine.TaxPercentagePerRow = rs.GetValueAsDouble("VatPrcnt");
                documentLine.TaxPerUnit = rs.GetValueAsDouble("TaxPerUnit");
                documentLine.TaxStatus = rs.GetValueAsString("TaxStatus");
                documentLine.TaxTotal = rs.GetValueAsDouble("VatSum");
                documentLine.TaxTotalFc = rs.GetValueAsDouble("VatSumFrgn");
                documentLine.TaxTotalSc = rs.GetValueAsDouble("VatSumSy");
                documentLine.TaxType = rs.GetValueAsString("TaxType");
                documentLine.TotalEqualizationTax = rs.GetValueAsDouble("EquVatSum");
                documentLine.TotalEqualizationTaxFc = rs.GetValueAsDouble("EquVatSumF");
                documentLine.TotalEqualizationTaxSc = rs.GetValueAsDouble("EquVatSumS");
                documentLine.TotalInclTax = rs.GetValueAsDouble("TotInclTax");
                documentLine.TransactionType = rs.GetValueAsString("TranType");
                documentLine.TreeType = rs.GetValueAsString("TreeType");
                documentLine.VatDscntPr = rs.GetValueAsDouble("VatDscntPr");
                documentLine.VatGroup = rs.GetValueAsString("VatGroup");
                documentLine.VendorNum = rs.GetValueAsString("VendorNum");
                documentLine.VisualOrder = rs.GetValueAsInteger("VisOrder");
                documentLine.Volume = rs.GetValueAsDouble("Volume");
                documentLine.VolumeUnit = rs.GetValueAsInteger("VolUnit");
                documentLine.WarehouseCode = rs.GetValueAsString("WhsCode");
                documentLine.Weight1 = rs.GetValueAsDouble("Weight1");
                documentLine.Weight1Unit = rs.GetValueAsInteger("Wght1Unit");
                documentLine.Weight2 = rs.GetValueAsDouble("Weight2");
                documentLine.Weight2Unit = rs.GetValueAsInteger("Wght2Unit");
                documentLine.Width1 = rs.GetValueAsDouble("Width1");
                documentLine.Width1Unit = rs.GetValueAsInteger("Wdth1Unit");
                documentLine.Width2 = rs.GetValueAsDouble("Width2");
                documentLine.Width2Unit = rs.GetValueAsInteger("Wdth2Unit");
                documentLine.WtCalced = rs.GetValueAsString("WtCalced");

                // UnitPrice is taken from PriceBefDi, while Price above is taken from the Price
                // column. The two properties hold different columns and are not copies of each
                // other.
                documentLine.UnitPrice = rs.GetValueAsDouble("PriceBefDi");

                // The Select is lazy and sits inside the while loop, so it is enumerated afresh
                // for each row and reads that row's values. For an alias "Color", the Id becomes
                // "U_Color" and the value comes from column U_Color. These values come raw from
                // the inner recordset's Fields, not from the typed getters, and are wrapped in
                // UdfValue.
                foreach (var udf in udfs.Select(sboFunctionsUdf => new Udf
                {
                    Id = "U_" + sboFunctionsUdf.Alias,
                    Value = new UdfValue(rs.InnerRecordset.Fields.Item("U_" + sboFunctionsUdf.Alias).Value)
                }))
                {
                    // Udfs is added to without being created here, so a new DocumentLine must
                    // already provide the collection. Entries follow the order of the list
                    // returned by UdfHelper.
                    documentLine.Udfs.Add(udf);
                }

                // The line is added only after both the fixed columns and the UDFs are filled, so
                // callers never see a partly filled line.
                documentLines.Add(documentLine);

                // Moves to the next row. Without this, EoF would never turn true, and the loop
                // would keep adding copies of the first row.
                rs.MoveNext();
            }
            // Forces a full garbage collection across all generations. It runs once per call,
            // after the last row is read, and has no effect on the list being returned.
            System.GC.Collect();

            // The result holds one DocumentLine per matching row, in the order the recordset
            // delivered them.
            return documentLines;
        }

        #endregion
    }
}
