/*
 * Describes a batch update of payments: the form, object type, transaction flag and a DocEntries
 * snapshot fixed at construction, plus header, user-field and advanced sections assigned
 * afterwards. WriteTo copies all three sections onto one loaded payment before the controller
 * calls Update. The header section changes only the fields whose Update flag is on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SAPbobsCOM;
using SBO.UI;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.PaymentDataManager.Model
{
    class PaymentUpdateSettings
    {
        public B1Form Form { get; private set; }

        public Boolean UseTransaction { get; private set; }

        public string ObjectType { get; private set; }

        public PaymentHeaderSettings Header { get; set; }

        public ManagerSettingsUdf Udf { get; set; }

        public SettingsAdvanced Advanced { get; set; }

        public Int32[] DocEntries { get; private set; }

        public PaymentUpdateSettings(B1Form form, string objectType, Boolean useTransaction, IEnumerable<Int32> docEntries)
        {
            Form = form;
            ObjectType = objectType;
            UseTransaction = useTransaction;
            DocEntries = docEntries.ToArray();
        }


        public void WriteTo(Payments payment)
        {
            // All three sections must be assigned before WriteTo is called; each missing one
            // throws before anything is written.
            if (Header == null)
                throw new InvalidOperationException("No header settings specified");
            if (Udf == null)
                throw new InvalidOperationException("No udf settings specified");
            if (Advanced == null)
                throw new InvalidOperationException("No advanced settings specified");

            Header.WriteTo(payment);

            // The DocEntry is passed as invariant-culture text to both writers.
            var docEntry = payment.DocEntry.ToString(CultureInfo.InvariantCulture);
            SetterUdf.Write(Udf, payment, payment.UserFields.Fields, docEntry);
            SetterAdvanced.Write(Advanced, payment, docEntry);
        }

        public class PaymentHeaderSettings
        {
            public DateTime DocumentDate { get; set; }

            public string Reference { get; set; }

            public string Remarks { get; set; }


            /// <summary>
            /// Each flag gates its matching value, so a flag left at false keeps that field
            /// untouched even when a value is set.
            /// </summary>
            public Boolean UpdateDocumentDate { get; set; }

            public Boolean UpdateReference { get; set; }

            public Boolean UpdateRemarks { get; set; }


            /// <summary>
            /// Example: with only UpdateReference true, CounterReference gets Reference, while
            /// DocDate and Remarks keep their loaded values.
            /// </summary>
            public void WriteTo(Payments payment)
            {
                if (UpdateDocumentDate)
                    payment.DocDate = DocumentDate;
                if (UpdateReference)
                    payment.CounterReference = Reference;
                if (UpdateRemarks)
                    payment.Remarks = Remarks;
            }
        }
    }
}
