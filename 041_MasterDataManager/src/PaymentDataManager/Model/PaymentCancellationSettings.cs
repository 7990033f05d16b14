/*
 * Holds the input for a payment cancellation batch: the form, object type, transaction flag and a
 * snapshot of the DocEntries taken with ToArray. Because of the snapshot, later changes to the
 * passed sequence are not seen, and the controller can use its Length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.UI;

namespace MasterDataManager.PaymentDataManager.Model
{
    class PaymentCancellationSettings
    {
        public B1Form Form { get; private set; }

        public Boolean UseTransaction { get; private set; }

        public string ObjectType { get; private set; }
        public Int32[] DocEntries { get; private set; }
        
        /// <summary>
        /// Left unset, this defaults to CurrentSystemDate, the enum's first member.
        /// </summary>
        public CancellationDateOption CancellationDate { get; set; }

        public PaymentCancellationSettings(B1Form form, string objectType, Boolean useTransaction, IEnumerable<Int32> docEntries)
        {
            Form = form;
            UseTransaction = useTransaction;
            ObjectType = objectType;
            DocEntries = docEntries.ToArray();
        }

        public enum CancellationDateOption
        {
            CurrentSystemDate,
            OriginalDocumentDate
        }
    }
}
