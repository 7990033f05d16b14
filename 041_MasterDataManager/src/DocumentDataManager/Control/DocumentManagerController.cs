/*
 * Runs batch operations over a list of document keys of one object type: update fields from
 * settings, close, cancel, reverse into a new follow-up document, or set the gross profit price
 * list on every line. Each public method loops over the keys and loads each document, through
 * GetDocFromObjectType or, for reversal, its own switch. It then makes one DI API call and records
 * a ResultEntry with the outcome, message, DocNum, CardCode and DocEntry. When transactions are
 * requested, one transaction covers the whole batch: it is committed only if no entry failed,
 * otherwise everything is rolled back and the successful entries get a rollback note.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MasterDataManager.DocumentDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SBO.DI;
using SAPbobsCOM;
using SBO.UI;

namespace MasterDataManager.DocumentDataManager.Control
{
    public static class DocumentManagerController
    {
        /// <summary>
        /// Applies the option values in settings to each selected document and saves it with
        /// Update, and settings.UseTransActions decides whether the batch runs in one transaction.
        /// Keys whose document is not loaded produce no entry, so the result can be shorter than
        /// selectedDocuments. An unmapped docObjectType yields an empty result.
        /// </summary>
        public static ResultEntryCollection Execute(List<int> selectedDocuments, DocumentManagerSettings settings, string docObjectType)
        {
            var result = new ResultEntryCollection();

            // The transaction is opened before the first Update so that every change made in the
            // loop can still be rolled back at the end.
            if (settings.UseTransActions)
            {
                Transactions.Start();
            }

            try
            {
                // One setter is built from the settings and reused for every document in the
                // batch.
                var setter = new DocumentOptionSetter(settings);

                for (int i = 0; i < selectedDocuments.Count; i++)
                {
                    // Progress is shown as a 1-based position over the total, e.g. the third of
                    // ten keys shows (3/10).
                    Notification.StatusbarWarning(string.Format("Updating document ({0}/{1})", i + 1, selectedDocuments.Count));

                    var current = selectedDocuments[i];

                    // Null means the type is not mapped or no document came back; such keys are
                    // skipped without a result entry.
                    var document = GetDocFromObjectType(docObjectType, current);

                    if (document != null)
                    {
                        var docEntry = document.DocEntry;

                        setter.SetData(document);


                        // Update returns 0 on success; any other value is a DI API failure, and
                        // its number and text are read right away from GetLastError for the entry.
                        if (document.Update() != 0)
                        {
                            result.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));

                            // After a failure Start is called again and the loop goes on, so every
                            // remaining document is still attempted and reported; the failure
                            // still forces a rollback at the end because CountError is then above
                            // zero.
                            if (settings.UseTransActions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            result.Add(new ResultEntry(true, Translation.ExecutedSuccessful, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));
                        }
                    }

                }


                // Commit or rollback is decided once for the whole batch, only after all documents
                // have been tried.
                if (settings.UseTransActions)
                {
                    if (result.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        // Entries that succeeded keep Success true, but their note gets the
                        // rollback text appended because their changes are undone with the failed
                        // ones; e.g. three documents with one failure give two notes ending in the
                        // rollback text and no saved change.
                        foreach (var item in result.Where(t => t.Success))
                        {
                            item.Note = item.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return result;
            }
            catch (Exception)
            {
                // Rolls back and rethrows, so the caller sees the original exception and receives
                // no partial result.
                Transactions.EndAndRollback();
                throw;
            }




        }


        /// <summary>
        /// Maps a document object type code to the matching sales or purchase collection and loads
        /// the document by key. Any code not listed returns null, which every caller treats as
        /// "skip this key". Reversal uses its own smaller mapping in ReverseFromSelectedDocuments.
        /// </summary>
        private static Documents GetDocFromObjectType(string docObjectType, int current)
        {

            switch (docObjectType)
            {
                case "17":
                    return B1BusinessObjects.Documents.Sales.Orders.GetByKey(current);
                case "13":
                    return B1BusinessObjects.Documents.Sales.Invoices.GetByKey(current);
                case "23":
                    return B1BusinessObjects.Documents.Sales.Quotations.GetByKey(current);
                case "15":
                    return B1BusinessObjects.Documents.Sales.DeliveryNotes.GetByKey(current);
                case "16":
                    return B1BusinessObjects.Documents.Sales.Returns.GetByKey(current);
                case "14":
                    return B1BusinessObjects.Documents.Sales.CreditNotes.GetByKey(current);
                case "22":
                    return B1BusinessObjects.Documents.Purchase.Orders.GetByKey(current);
                case "18":
                    return B1BusinessObjects.Documents.Purchase.Invoices.GetByKey(current);
                case "540000006":
                    return B1BusinessObjects.Documents.Purchase.Quotations.GetByKey(current);
                case "20":
                    return B1BusinessObjects.Documents.Purchase.DeliveryNotes.GetByKey(current);
                case "21":
                    return B1BusinessObjects.Documents.Purchase.Returns.GetByKey(current);
                case "19":
                    return B1BusinessObjects.Documents.Purchase.CreditNotes.GetByKey(current);
                default:
                    return null;
            }

        }

        /// <summary>
        /// Closes each selected document with Close, using the same skip, reporting and
        /// commit-or-rollback rules as Execute, but controlled by useTransactions instead of by
        /// settings.
        /// </summary>
        public static ResultEntryCollection CloseSelectedDocuments(List<int> selectedDocuments, bool useTransactions, string docObjectType)
        {
            var result = new ResultEntryCollection();
            if (useTransactions)
            {
                Transactions.Start();
            }

            try
            {
                for (int i = 0; i < selectedDocuments.Count; i++)
                {
                    Notification.StatusbarWarning(string.Format("Trying to close document ({0}/{1})", i + 1, selectedDocuments.Count));
                    var current = selectedDocuments[i];
                    var document = GetDocFromObjectType(docObjectType, current);

                    if (document != null)
                    {
                        var docEntry = document.DocEntry;
                        // Close returns 0 on success; otherwise the error number and text from
                        // GetLastError go into a failed entry.
                        if (document.Close() != 0)
                        {
                            result.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));
                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            result.Add(new ResultEntry(true, Translation.ExecutedSuccessful, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));
                        }

                    }
                }

                if (useTransactions)
                {
                    if (result.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (var item in result.Where(t => t.Success))
                        {
                            item.Note = item.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return result;
            }
            catch (Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }
        }


        /// <summary>
        /// For each selected document, builds a new follow-up document that reverses its open lines
        /// and adds it; the source document itself is not saved. Only four source types are
        /// handled: sales and purchase delivery notes become returns, and sales and purchase
        /// invoices become credit notes. Any other type leaves srcDoc null, so the key is skipped.
        /// Result entries carry the source document's DocNum, CardCode and DocEntry, not those of
        /// the new document.
        /// </summary>
        public static ResultEntryCollection ReverseFromSelectedDocuments(List<int> selectedDocuments, bool useTransactions, string docObjectType)
        {
            var result = new ResultEntryCollection();
            if (useTransactions)
            {
                Transactions.Start();
            }

            try
            {
                for (int i = 0; i < selectedDocuments.Count; i++)
                {
                    Notification.StatusbarWarning(string.Format("Trying to reverse document ({0}/{1})", i + 1, selectedDocuments.Count));
                    var current = selectedDocuments[i];
                    Documents srcDoc = null;
                    Documents targetDoc = null;

                    switch (docObjectType)
                    {
                        case "15":
                            srcDoc = B1BusinessObjects.Documents.Sales.DeliveryNotes.GetByKey(current);
                            // TemplateObject supplies the target document that ReverseDocument
                            // fills and that Add then creates.
                            targetDoc = B1BusinessObjects.Documents.Sales.Returns.TemplateObject;
                            break;
                        case "13":
                            srcDoc = B1BusinessObjects.Documents.Sales.Invoices.GetByKey(current);
                            targetDoc = B1BusinessObjects.Documents.Sales.CreditNotes.TemplateObject;
                            break;
                        case "20":
                            srcDoc = B1BusinessObjects.Documents.Purchase.DeliveryNotes.GetByKey(current);
                            targetDoc = B1BusinessObjects.Documents.Purchase.Returns.TemplateObject;
                            break;
                        case "18":
                            srcDoc = B1BusinessObjects.Documents.Purchase.Invoices.GetByKey(current);
                            targetDoc = B1BusinessObjects.Documents.Purchase.CreditNotes.TemplateObject;
                            break;
                    }

                    if (srcDoc != null)
                    {
                        // ReverseDocument runs before Add; it copies header data and links every
                        // open line and qualifying expense to the source through base references.
                        ReverseDocument(srcDoc, ref targetDoc);
                        var docEntry = srcDoc.DocEntry;
                        // Add returns 0 on success; on failure the error is recorded against the
                        // source document's number and partner.
                        if (targetDoc.Add() != 0)
                        {
                            result.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, srcDoc.DocNum.ToString(CultureInfo.InvariantCulture), srcDoc.CardCode, docEntry));
                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            result.Add(new ResultEntry(true, Translation.ExecutedSuccessful, srcDoc.DocNum.ToString(CultureInfo.InvariantCulture), srcDoc.CardCode, docEntry));
                        }
                    }
                }

                if (useTransactions)
                {
                    if (result.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (var item in result.Where(t => t.Success))
                        {
                            item.Note = item.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }
                GC.Collect();
                return result;
            }
            catch (Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Fills targetDocument from sourceDocument: the business partner and comments, today's
        /// date as document date, one expense per source expense with a nonzero ExpenseCode, and
        /// one line per open source line. Each expense and line is linked back to the source by
        /// base type, entry and line. Batch and serial numbers are copied per line, up to that
        /// line's remaining open quantity.
        /// </summary>
        private static void ReverseDocument(IDocuments sourceDocument, ref Documents targetDocument)
        {
            targetDocument.CardCode = sourceDocument.CardCode;
            targetDocument.Comments = sourceDocument.Comments;
            targetDocument.DocDate = DateTime.Today;


            // The DI line collections start with one current line, so the first qualifying entry
            // fills it and only later ones call Add; the flag marks whether that first line is
            // still unused. E.g. for source expenses with codes 0, 5 and 7, the one with 5 fills
            // the initial target line and the one with 7 triggers Add.
            var loopCounter = true;

            var sourceDocumentAdditionalExpenses = sourceDocument.Expenses;
            var targetDocumentAdditionalExpenses = targetDocument.Expenses;
            var countLine = sourceDocumentAdditionalExpenses.Count;
            for (int i = 0; i < countLine; i++)
            {
                sourceDocumentAdditionalExpenses.SetCurrentLine(i);
                if (sourceDocumentAdditionalExpenses.ExpenseCode != 0)
                {
                    if (loopCounter)
                    {
                        loopCounter = false;
                    }
                    else
                    {
                        targetDocumentAdditionalExpenses.Add();
                    }
                    // BaseDocType is the numeric form of the source's object code; together with
                    // entry and line it makes the target expense refer to the source expense.
                    targetDocumentAdditionalExpenses.BaseDocType = Convert.ToInt32(sourceDocument.DocObjectCode);
                    targetDocumentAdditionalExpenses.BaseDocEntry = sourceDocument.DocEntry;
                    targetDocumentAdditionalExpenses.BaseDocLine = sourceDocumentAdditionalExpenses.LineNum;
                }
            }

            var sourceDocumentLines = sourceDocument.Lines;
            var targetDocumentLines = targetDocument.Lines;
            countLine = sourceDocumentLines.Count;

            // Reset so that the document lines get the same first-line handling as the expenses.
            loopCounter = true;

            // Keeps the last loaded delivery across loop iterations, so consecutive lines based on
            // the same delivery load it only once.
            Documents deliveryDocument = null;

            for (int i = 0; i < countLine; i++)
            {
                sourceDocumentLines.SetCurrentLine(i);

                // Only open lines are reversed; closed source lines get no target line.
                if (sourceDocumentLines.LineStatus == BoStatus.bost_Open)
                {
                    // The remaining open quantity caps the batch and serial quantities copied
                    // below.
                    var quantity = sourceDocumentLines.RemainingOpenQuantity;

                    if (loopCounter)
                    {
                        loopCounter = false;
                    }
                    else
                    {
                        targetDocumentLines.Add();
                    }

                    // Each target line refers to its source line by object type, DocEntry and
                    // LineNum.
                    targetDocumentLines.BaseType = Convert.ToInt32(sourceDocument.DocObjectCode);
                    targetDocumentLines.BaseEntry = sourceDocument.DocEntry;
                    targetDocumentLines.BaseLine = sourceDocumentLines.LineNum;

                    BatchNumbers srcBatchNumbers = null;
                    SerialNumbers srcSerialNumbers = null;

                    if (sourceDocumentLines.BaseType != (int)BoObjectTypes.oNone &&
                        targetDocument.DocObjectCode == BoObjectTypes.oCreditNotes &&
                        sourceDocumentLines.BaseType == (int)BoObjectTypes.oDeliveryNotes)
                    {

                        if (deliveryDocument == null || deliveryDocument.DocEntry != sourceDocumentLines.BaseEntry)
                        {
                            deliveryDocument = B1BusinessObjects.Documents.Sales.DeliveryNotes.GetByKey(sourceDocumentLines.BaseEntry);
                        }
                    }
                    else if (sourceDocumentLines.BaseType != (int)BoObjectTypes.oNone && targetDocument.DocObjectCode == BoObjectTypes.oPurchaseCreditNotes && sourceDocumentLines.BaseType == (int)BoObjectTypes.oPurchaseDeliveryNotes)
                    {
                        if (deliveryDocument == null || deliveryDocument.DocEntry != sourceDocumentLines.BaseEntry)
                        {
                            deliveryDocument = B1BusinessObjects.Documents.Purchase.DeliveryNotes.GetByKey(sourceDocumentLines.BaseEntry);
                        }
                    }
                    else
                    {
                        // Any other combination clears the cached delivery, so the line's own
                        // batch and serial numbers are used below.
                        deliveryDocument = null;
                    }

                    if (deliveryDocument != null)
                    {
                        // The source line's BaseLine is passed as the position in the delivery's
                        // line collection before its numbers are read.
                        deliveryDocument.Lines.SetCurrentLine(sourceDocumentLines.BaseLine);
                        srcBatchNumbers = deliveryDocument.Lines.BatchNumbers;
                        srcSerialNumbers = deliveryDocument.Lines.SerialNumbers;
                    }

                    // With no delivery, the batch numbers of the source line itself are used.
                    var batchNumbers = srcBatchNumbers ?? sourceDocumentLines.BatchNumbers;
                    var batchCount = batchNumbers.Count;
                    if (batchCount > 0)
                    {
                        double sumClosedQuantity = 0;
                        var targetDocumentBatchNumbers = targetDocumentLines.BatchNumbers;

                        for (int j = 0; j < batchCount; j++)
                        {
                            batchNumbers.SetCurrentLine(j);

                            // Entries with an empty batch number are skipped.
                            if (!string.IsNullOrEmpty(batchNumbers.BatchNumber))
                            {
                                // Any entry after index 0 adds a new batch line first; index 0
                                // fills the target line's initial batch entry.
                                if (j > 0)
                                {
                                    targetDocumentBatchNumbers.Add();
                                }

                                targetDocumentBatchNumbers.BaseLineNumber = batchNumbers.BaseLineNumber;

                                // Each batch takes its own quantity unless that would push the
                                // total past the open quantity, in which case it takes only the
                                // rest. E.g. with an open quantity of 5 and batches of 3 and 4,
                                // the first gives 3 (total 3); the second would reach 7, so it
                                // gives 2 and the total becomes 5.
                                var curQuantity = batchNumbers.Quantity + sumClosedQuantity > quantity ? quantity - sumClosedQuantity : batchNumbers.Quantity;

                                sumClosedQuantity += curQuantity;
                                targetDocumentBatchNumbers.Quantity = curQuantity;

                                targetDocumentBatchNumbers.BatchNumber = batchNumbers.BatchNumber;
                                targetDocumentBatchNumbers.Location = batchNumbers.Location;

                                // Once the open quantity is fully allocated, the remaining batches
                                // are ignored.
                                if (sumClosedQuantity == quantity)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Serial numbers follow the same rules as batches: delivery numbers first,
                    // entries with an empty internal number skipped, quantities capped at the open
                    // quantity, and the loop stopped once that quantity is reached.
                    var serialNumbers = srcSerialNumbers ?? sourceDocumentLines.SerialNumbers;
                    var serialCount = serialNumbers.Count;
                    if (serialCount > 0)
                    {
                        double sumClosedQuantity = 0;
                        var targetDocumentSerialNumber = targetDocumentLines.SerialNumbers;
                        for (int j = 0; j < serialCount; j++)
                        {
                            serialNumbers.SetCurrentLine(j);

                            if (!string.IsNullOrEmpty(serialNumbers.InternalSerialNumber))
                            {
                                if (j > 0)
                                {
                                    targetDocumentSerialNumber.Add();
                                }
                                targetDocumentSerialNumber.BaseLineNumber = serialNumbers.BaseLineNumber;
                                var curQuantity = serialNumbers.Quantity + sumClosedQuantity > quantity ? quantity - sumClosedQuantity : serialNumbers.Quantity;
                                sumClosedQuantity += curQuantity;
                                targetDocumentSerialNumber.Quantity = curQuantity;

                                targetDocumentSerialNumber.InternalSerialNumber = serialNumbers.InternalSerialNumber;
                                targetDocumentSerialNumber.ManufacturerSerialNumber = serialNumbers.ManufacturerSerialNumber;
                                targetDocumentSerialNumber.SystemSerialNumber = serialNumbers.SystemSerialNumber;

                                targetDocumentSerialNumber.Location = serialNumbers.Location;

                                if (sumClosedQuantity == quantity)
                                {
                                    break;
                                }
                            }
                        }

                    }


                }

            }

        }

        /// <summary>
        /// Cancels each selected document with Cancel, under the same skip, reporting and
        /// transaction rules as CloseSelectedDocuments.
        /// </summary>
        public static ResultEntryCollection CancelSelectedDocuments(List<int> selectedDocuments, bool useTransactions, string docObjectType)
        {
            var result = new ResultEntryCollection();
            if (useTransactions)
            {
                Transactions.Start();
            }

            try
            {
                for (int i = 0; i < selectedDocuments.Count; i++)
                {

                    Notification.StatusbarWarning(string.Format("Trying to cancel document ({0}/{1})", i + 1, selectedDocuments.Count));
                    var current = selectedDocuments[i];

                    var document = GetDocFromObjectType(docObjectType, current);

                    if (document != null)
                    {
                        var docEntry = document.DocEntry;

                        // Cancel returns 0 on success; any other value is reported with the error
                        // number and text from GetLastError.
                        if (document.Cancel() != 0)
                        {
                            result.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));
                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            result.Add(new ResultEntry(true, Translation.ExecutedSuccessful, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));
                        }

                    }

                }

                if (useTransactions)
                {
                    if (result.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (var item in result.Where(t => t.Success))
                        {
                            item.Note = item.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return result;
            }
            catch (Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }
        }


        /// <summary>
        /// Sets GrossBase to grossPriceListId on every line of each selected document and saves the
        /// document with Update; reporting and transaction handling match the other batch methods.
        /// </summary>
        public static ResultEntryCollection UpdateGrossProfitListForSelectedDocuments(List<int> selectedDocuments, int grossPriceListId, bool useTransactions, string docObjectType)
        {
            var result = new ResultEntryCollection();
            if (useTransactions)
            {
                Transactions.Start();
            }

            try
            {

                for (int i = 0; i < selectedDocuments.Count; i++)
                {
                    Notification.StatusbarWarning(string.Format("Updating gross profit base price of document ({0}/{1})", i + 1, selectedDocuments.Count));
                    var current = selectedDocuments[i];
                    var document = GetDocFromObjectType(docObjectType, current);

                    if (document != null)
                    {
                        var docEntry = document.DocEntry;

                        // Every line is changed regardless of its status, and nothing is saved
                        // until the Update below.
                        for (int j = 0; j < document.Lines.Count; j++)
                        {
                            document.Lines.SetCurrentLine(j);
                            document.Lines.GrossBase = grossPriceListId;
                        }


                        if (document.Update() != 0)
                        {
                            result.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));

                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            result.Add(new ResultEntry(true, Translation.ExecutedSuccessful, document.DocNum.ToString(CultureInfo.InvariantCulture), document.CardCode, docEntry));
                        }
                    }

                }

                if (useTransactions)
                {
                    if (result.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (var item in result.Where(t => t.Success))
                        {
                            item.Note = item.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return result;

            }
            catch (Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }

        }


    }
}
