/*
 * Collects level-2 card data (tax amount, freight amount, a tax-exempt flag and a purchase order
 * number) for a business document given by object type and DocEntry. Object type "24" is treated
 * as an incoming payment: its lines are read from RCT2, each line whose invoice type is a sales
 * document is looked up on its own, and the results are merged into one value. Any other object
 * type is read directly from the table mapped from that type.
 */
using Elderix.Utilities;
using alsaNia.Gateway.Authorize.Model;
using alsaNia.Shared.Interfaces;
using System.Collections.Generic;

namespace alsaNia.Shared.Control
{
    public class AuthorizeLevel2DataController : IAuthorizeLevel2DataController
    {
        private readonly IDataAccessController _dataAccessController;
        public AuthorizeLevel2DataController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }
        /// <summary>
        /// Routing compares the object type string exactly, so only "24" takes the payment path and
        /// every other value is treated as a plain document.
        /// </summary>
        public AuthorizeLevel2Data GetLevel2Data(string objectType, int docEntry)
        {
            if (objectType == "24")
            {
                return GetLevel2DataIncomingPayment(docEntry);
            }
            else
                return GetDataFromDocument(objectType, docEntry);
        }
        /// <summary>
        /// Works in two phases: it reads all payment lines into a list and disposes the reader, and
        /// only then queries each sales document. Tax and freight are summed, TaxExempt becomes
        /// true once any line reports it and then stays true, and PoNumber ends up as the last
        /// sales line's value. Example: lines with tax 10 and 0 give TaxAmount 10 and TaxExempt
        /// true. With no sales lines the result keeps its starting values 0, 0, false and "".
        /// </summary>
        private AuthorizeLevel2Data GetLevel2DataIncomingPayment(int docEntry)
        {
            SqlBuilder builder = new SqlBuilder();
            builder.AppendFormat("SELECT ");
            builder.AppendFormat("T1.DocEntry AS 'DocumentEntry',");
            builder.AppendFormat("T1.InvType AS 'ObjectType'");
            builder.AppendFormat("FROM ORCT T0");
            builder.AppendFormat("JOIN RCT2 T1 ON T0.DocEntry = T1.DocNum");
            builder.AppendFormat("WHERE T0.DocEntry = @DocEntry");

            var command = new SBO.DataAccess.DataLayerCommand(builder.ToString());
            command.AddParameter("@DocEntry", docEntry);

            var incomingLines = new List<IncomingPaymentLine>();
            using (var reader = _dataAccessController.Instance.GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    incomingLines.Add((new IncomingPaymentLine(row.GetValueAsInteger("DocumentEntry"), row.GetValueAsString("ObjectType"))));
                }
            }

            AuthorizeLevel2Data data = new AuthorizeLevel2Data(0, 0, false, "");
            foreach (var line in incomingLines)
            {
                if (SBO.ID.ObjectType.IsSalesDocument(line.ObjectType))
                {
                    var level2Data = GetDataFromDocument(line.ObjectType, line.DocEntry);
                    data.TaxAmount += level2Data.TaxAmount;
                    data.FreightAmount += level2Data.FreightAmount;

                    if (!data.TaxExempt)
                        data.TaxExempt = level2Data.TaxExempt;

                    data.PoNumber = level2Data.PoNumber;
                }
            }
            return data;
        }

        /// <summary>
        /// Holds one payment line's target DocEntry and object type between the read phase and the
        /// per-document lookups.
        /// </summary>
        private class IncomingPaymentLine
        {
            public int DocEntry { get; }
            public string ObjectType { get; }
            public IncomingPaymentLine(int docEntry, string objectType)
            {
                DocEntry = docEntry;
                ObjectType = objectType;
            }
        }

        /// <summary>
        /// Uses the foreign-currency tax and freight when they are nonzero and the local values
        /// otherwise. The purchase number is cut to 25 characters. TaxExempt is true whenever the
        /// tax is zero or less. Returns null when no row matches; if several rows match, the last
        /// one read wins.
        /// </summary>
        private AuthorizeLevel2Data GetDataFromDocument(string objectType, int docEntry)
        {
            SqlBuilder builder = new SqlBuilder();
            builder.AppendFormat("SELECT");
            builder.AppendFormat("CASE WHEN ISNULL(T0.VatSumFC, 0) = 0 THEN T0.VatSum ELSE T0.VatSumFC END AS 'TaxAmount',");
            builder.AppendFormat("CASE WHEN ISNULL(T0.TotalExpFC, 0) = 0 THEN T0.TotalExpns ELSE T0.TotalExpFC END AS 'FreightAmount',");
            builder.AppendFormat("T0.NumAtCard AS 'PurchaseNumber'");
            // The table name is formatted into the SQL text from the object type, while DocEntry
            // is bound as a parameter.
            builder.AppendFormat("FROM {0} T0", SBO.ID.Table.GetFromObjectType(objectType));
            builder.AppendFormat("WHERE DocEntry = @docEntry");

            var command = new SBO.DataAccess.DataLayerCommand(builder.ToString());
            command.AddParameter("@docEntry", docEntry);

            AuthorizeLevel2Data level2Data = null;
            using (var reader = _dataAccessController.Instance.GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    var taxAmount = row.GetValueAsDecimal("TaxAmount");
                    var freightAmount = row.GetValueAsDecimal("FreightAmount");
                    var purchaseNumber = StringHelper.ShortenString(row.GetValueAsString("PurchaseNumber"), 25);

                    level2Data = new AuthorizeLevel2Data(taxAmount, freightAmount, taxAmount <= 0, purchaseNumber);
                }
            }

            return level2Data;
        }
    }
}
