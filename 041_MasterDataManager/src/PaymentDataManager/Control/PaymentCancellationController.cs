/*
 * Cancels a batch of incoming or vendor payments, either on the calling thread or as a task, and
 * returns one result entry per document. Execute loads each payment lazily through the inherited
 * GetPayments. It skips payments that are already cancelled and cancels the rest using the date
 * option from the settings. Each entry records success or the last error. With a transaction, the
 * batch commits only if no entry failed; otherwise successful entries are marked as rolled back
 * and everything is rolled back. Any exception also rolls back before it is rethrown.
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
    class PaymentCancellationController : PaymentController
    {
        public Task<PaymentUpdateResult> ExecuteAsync(PaymentCancellationSettings settings)
        {
            // The object overload below matches the factory's Func<object, T> signature, so the
            // settings travel as task state and an exception surfaces as a faulted task.
            return Task<PaymentUpdateResult>.Factory.StartNew(Execute, settings);
        }

        private PaymentUpdateResult Execute(object settings)
        {
            // A state of another type becomes null through the as-cast and is then rejected by the
            // null check.
            return Execute(settings as PaymentCancellationSettings);
        }

        public PaymentUpdateResult Execute(PaymentCancellationSettings settings)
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
                // The sequence is lazy: each payment is fetched only when it is reached, so an
                // unknown DocEntry throws mid-loop into the catch below.
                foreach (var target in GetPayments(docEntries, objectType))
                {
                    // Progress is 1-based: with three entries the bar shows (1/3), (2/3), (3/3).
                    Notification.StatusbarWarning("Cancelling payment ({0}/{1})", index++ + 1, count);
                    var errorCode = -1;
                    var isCancelled = target.Cancelled == BoYesNoEnum.tYES;
                    if (isCancelled)
                    {
                        // An already cancelled payment counts as a success, and its note is
                        // replaced further down.
                        errorCode = 0;
                    }
                    else
                    {
                        switch (settings.CancellationDate)
                        {
                            case PaymentCancellationSettings.CancellationDateOption.CurrentSystemDate:
                                errorCode = target.CancelbyCurrentSystemDate();
                                break;
                            case PaymentCancellationSettings.CancellationDateOption.OriginalDocumentDate:
                                errorCode = target.Cancel();
                                break;
                            default:
                                throw new InvalidOperationException(String.Format("Unsupported CancellationDateOption '{0}'", settings.CancellationDate));
                        }
                    }

                    var success = errorCode == 0;
                    var note = (success)
                          ? Translation.ExecutedSuccessful
                          : GetLastError.ErrorNumberAndDescription;

                    var docNumber = target.DocNum.ToString(CultureInfo.InvariantCulture);
                    var cardCode = target.CardCode;
                    var docEntry = target.DocEntry;

                    if (isCancelled)
                        note = Translation.PaymentIsAlreadyCancelled;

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
                        // Example: three entries where the second fails; the first and third keep
                        // their success flag, but their notes gain the rollback suffix because
                        // their changes are undone.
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
