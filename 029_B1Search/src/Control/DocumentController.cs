/*
 * Looks up document fields in the company database by the document's internal key (DocEntry). The
 * down payment, payment and production helpers each run one SQL query through the best available
 * data layer. They splice the key in as a quoted literal after EscapeSqlValue doubles its quotes.
 * The two Documents helpers instead load the business object through the DI API.
 */
using System;
using B1Search.LRF;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;

namespace B1Search.Control
{
    public static class DocumentController
    {
        public static string GetDocNumFromPurchaseDownPayment(string objectKey)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT DocNum FROM ODPO WHERE DocEntry = '{0}'", EscapeSqlValue(objectKey)));
        }

        /// <summary>
        /// Reads DocNum and the Posted flag in one query. posted is true only when Posted is
        /// exactly "Y", and the record is closed in the finally block even if reading a column
        /// throws.
        /// </summary>
        public static int GetDocNumFromPurchaseDownPayment(string objectKey, out bool posted)
        {
            string query = "SELECT DocNum, Posted FROM ODPO WHERE DocEntry = '" + EscapeSqlValue(objectKey) + "'";

            var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(query);
            try
            {
                posted = record.GetValueAsString("Posted") == "Y";
                return record.GetValueAsInteger("DocNum");
            }
            finally
            {
                record.Close();
            }
        }

        public static int GetDocNumFromSalesDownPayment(string objectKey,out bool posted)
        {
            string query = "SELECT DocNum, Posted FROM ODPI WHERE DocEntry = '" + EscapeSqlValue(objectKey) + "'";

            var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(query);
            try
            {
                posted = record.GetValueAsString("Posted") == "Y";
                return record.GetValueAsInteger("DocNum");
            }
            finally
            {
                record.Close();
            }
        }

        public static string GetDocNumFromSalesDownPayment(string objectKey)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT DocNum FROM ODPI WHERE DocEntry = '{0}'", EscapeSqlValue(objectKey)));
        }

        public static string GetDocNumFromIncomingPayment(string objectKey)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT DocNum FROM ORCT WHERE DocEntry = '{0}'", EscapeSqlValue(objectKey)));
        }

        public static string GetDocNumFromOutgoingPayment(string objectKey)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT DocNum FROM OVPM WHERE DocEntry = '{0}'", EscapeSqlValue(objectKey)));
        }

        public static string GetDocNumFromProduction(string objectKey)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT DocNum FROM OWOR WHERE DocEntry = '{0}'", EscapeSqlValue(objectKey)));
        }

        /// <summary>
        /// objectType is parsed as the numeric object type and cast to BoObjectTypes, and objectKey
        /// as the integer DocEntry, so a non-numeric string makes Convert.ToInt32 throw. An unknown
        /// key yields an empty string and returns before GC.Collect runs.
        /// </summary>
        public static string GetCardCodeFromDocument(string objectType, string objectKey)
        {
            var invoice = (Documents)Connection.SboCompany.GetBusinessObject((BoObjectTypes)Convert.ToInt32(objectType));
            if (!invoice.GetByKey(Convert.ToInt32(objectKey)))
                return string.Empty;

            string retVal = invoice.CardCode;
            GC.Collect();

            return retVal;
        }
        /// <summary>
        /// Same lookup as GetCardCodeFromDocument, but returns DocNum as text, for example "1042",
        /// or an empty string when the key is not found.
        /// </summary>
        public static string GetDocNumFromDocument(string objectType, string objectKey)
        {
            var invoice = (Documents)Connection.SboCompany.GetBusinessObject((BoObjectTypes)Convert.ToInt32(objectType));
            if (!invoice.GetByKey(Convert.ToInt32(objectKey)))
                return string.Empty;

            string retVal = invoice.DocNum.ToString();
            GC.Collect();

            return retVal;
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside the surrounding quoted literal; for
        /// example 12'3 becomes 12''3. Null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
