/*
 * Applies one set of header, user-field and advanced settings to every payment in a batch and
 * saves each one with Update, collecting one result entry per document. Payments are loaded lazily
 * through GetPayments and progress is shown per item. With a transaction, the batch commits only
 * when no entry failed; otherwise successful notes are marked as rolled back and the batch is
 * rolled back. Exceptions, including those from WriteTo when a settings section is missing, roll
 * back and are rethrown.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using SAPbobsCOM;
using SBO.DI;
using SBO.UI;
using MasterDataManager.LRF;
using MasterDataManager.PaymentDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using Payments = SAPbobsCOM.Payments;

namespace MasterDataManager.PaymentDataManager.Control
{
    class PaymentUpdateController : PaymentController
    {
        public Task<PaymentUpdateResult> ExecuteAsync(PaymentUpdateSettings settings)
        {
            return Task<PaymentUpdateResult>.Factory.StartNew(Execute, settings);
        }

        private PaymentUpdateResult Execute(object settings)
        {
            return Execute(settings as PaymentUpdateSettings);
        }

        public PaymentUpdateResult Execute(PaymentUpdateSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            var useTransaction = settings.UseTransaction;
            var objectType = settings.ObjectType;
            var docEntries = settings.DocEntries;

            var results = new ResultEntryCollection();

            if (useTransaction)
                Transactions.Start();

            try
            {
                var index = 0;
                var count = docEntries.Length;
                foreach (var target in GetPayments(docEntries, objectType))
                {
                    Notification.StatusbarWarning("Updating payment ({0}/{1})", index++ + 1, count);

                    // WriteTo throws if Header, Udf or Advanced is unset; the check repeats for
                    // each payment but fails on the first one, which reaches the catch below.
                    settings.WriteTo(target);
                    // Update returns 0 on success; for any other code the note is taken from
                    // GetLastError.
                    var success = target.Update() == 0;

                    var note = (success)
                          ? Translation.ExecutedSuccessful
                          : GetLastError.ErrorNumberAndDescription;

                    // Invariant culture keeps the document number free of locale-specific
                    // formatting.
                    var docNumber = target.DocNum.ToString(CultureInfo.InvariantCulture);
                    var cardCode = target.CardCode;
                    var docEntry = target.DocEntry;

                    results.Add(new ResultEntry(success, note, docNumber, cardCode, docEntry));
                    if (success == false & useTransaction)
                        Transactions.Start();
                }

                if (useTransaction)
                {
                    if (results.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (var item in results.Where(t => t.Success))
                            item.Note = String.Format("{0} ({1})", item.Note, Translation.RollbackDueToTransaction);

                        Transactions.EndAndRollback();
                    }
                }
            }
            catch (Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }

            return new PaymentUpdateResult(settings.Form, results);
        }
    }
}
