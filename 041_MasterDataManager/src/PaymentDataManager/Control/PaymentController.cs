/*
 * Resolves payment DocEntries to loaded payment objects for the derived controllers. The object
 * type string picks one lookup for the whole batch, and each lookup throws instead of returning
 * null when a document is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DI;
using Payments = SAPbobsCOM.Payments;

namespace MasterDataManager.PaymentDataManager.Control
{
    public class PaymentController
    {
        protected IEnumerable<Payments> GetPayments(IEnumerable<Int32> docEntries, string objectType)
        {
            Func<Int32, Payments> getter = null;

            // "24" selects the incoming lookup and "46" the vendor lookup; any other value throws
            // before any document is read.
            switch (objectType)
            {
                case "24":
                    getter = GetIncomingPayment;
                    break;
                case "46":
                    getter = GetOutgoingPayment;
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Unsupported object type '{0}'", objectType));
            }

            // Select is deferred, so nothing is loaded until the caller enumerates, and each new
            // enumeration loads the documents again.
            return docEntries.Select(getter);
        }

        private Payments GetIncomingPayment(int docEntry)
        {
            var payment = B1BusinessObjects.Payments.IncomingPayments.GetByKey(docEntry);
            if (payment == null)
                throw new InvalidOperationException(String.Format("Incoming Payment with DocEntry='{0}' not found", docEntry));

            return payment;
        }

        private Payments GetOutgoingPayment(int docEntry)
        {
            var payment = B1BusinessObjects.Payments.VendorPayments.GetByKey(docEntry);
            if (payment == null)
                throw new InvalidOperationException(String.Format("Outgoing Payment with DocEntry='{0}' not found", docEntry));

            return payment;
        }
    }
}
