/*
 * Offers two separate steps: listing the DocEntry keys of a business partner's open sales orders,
 * and setting the payment terms of one sales order. A caller can pass each key from the first step
 * to the second.
 */
using System.Linq;
using System.Collections.Generic;

using Elderix.Utilities;

using SBO.DataAccess;
using SBO.DI;

using Toolbox.Model;

namespace Toolbox.Control
{
    static class DocumentController
    {
        public static List<int> GetDocEntriesForBusinessPartner(string cardCode)
        {
            List<int> toReturn = new List<int>();
            // Only rows with DocStatus 'O' for this CardCode are returned, and the card code goes
            // through PrepareAsSqlValue first.
            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(string.Format(@"SELECT DocEntry FROM {0} WHERE CardCode=N'{1}' AND DocStatus='O'",
                ModelManager.B1Tables.SalesOrder.TableName, StringHelper.PrepareAsSqlValue(cardCode)));
            try
            {
                toReturn.AddRange(from row in reader.Rows
                                  select row.GetValueAsInteger("DocEntry"));
            }
            finally
            {
                reader.Close();
            }
            return toReturn;
        }

        public static void UpdateSalesOrderWithNewPaymentTerm(int docEntry, int newPaymentTerm)
        {
            // Loads the whole order by key, changes only PaymentGroupCode, and writes the order
            // back.
            var salesOrder = B1BusinessObjects.Documents.Sales.Orders.GetByKey(docEntry);
            salesOrder.PaymentGroupCode = newPaymentTerm;
            salesOrder.Update();
        }
    }
}
