/*
 * Turns billing objects into sales delivery notes or invoices, or drafts of them, inside one
 * transaction. For each included object it picks a template document, fills the header through
 * SetHeaderData and the lines through SetLineData, then adds the document. A failed add is
 * recorded and the loop goes on. At the end the whole run is either rolled back, or the
 * registrations are updated and the transaction committed. The billing objects are changed in
 * place: their target type may become Draft, and TargetDocEntry receives the new key or -1.
 */
namespace B1TimeTask.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using B1TimeTask.LRF;
    using B1TimeTask.Model;

    using SAPbobsCOM;

    using SBO;
    using SBO.Businesslogic;
    using SBO.DataAccess;
    using SBO.DI;
    using SBO.Logging;

    public static class DocumentController
    {
        public static BillingObjectCreationResult CreateDocuments(DateTime targetDocumentDate, IEnumerable<BillingObject> billingObjects)
        {
            var result = new BillingObjectCreationResult();

            Transactions.Start();

            try
            {
                // Materialises the sequence once, so the same list is both iterated and passed to
                // BillingController at the end.
                var items = billingObjects as IList<BillingObject> ?? billingObjects.ToList();
                // Objects with Include false are skipped entirely, and their TargetDocEntry is
                // left untouched.
                foreach (var billingObject in items.Where(x => x.Include))
                {
                    if (billingObject.Lines.Any(x => x.Action.Equals(BillingObjectLineAction.Include)))
                    {
                        Documents doc;
                        switch (billingObject.TargetObjectType)
                        {
                            case DocumentTargetObjectType.Delivery:
                                if (billingObject.CreateAsDraft)
                                {
                                    // The type is overwritten before adding, so the result records
                                    // the document as a Draft. DocObjectCode tells the draft which
                                    // document it stands for.
                                    billingObject.TargetObjectType = DocumentTargetObjectType.Draft;
                                    doc = B1BusinessObjects.Documents.Drafts.TemplateObject;
                                    doc.DocObjectCode = BoObjectTypes.oDeliveryNotes;
                                }
                                else
                                {
                                    doc = B1BusinessObjects.Documents.Sales.DeliveryNotes.TemplateObject;
                                }
                                break;
                            case DocumentTargetObjectType.Invoice:
                                if (billingObject.CreateAsDraft)
                                {
                                    billingObject.TargetObjectType = DocumentTargetObjectType.Draft;
                                    doc = B1BusinessObjects.Documents.Drafts.TemplateObject;
                                    doc.DocObjectCode = BoObjectTypes.oInvoices;
                                }
                                else
                                {
                                    doc = B1BusinessObjects.Documents.Sales.Invoices.TemplateObject;
                                }
                                break;
                            default:
                                // The exception is caught below, which rolls back everything added
                                // so far and reports the message.
                                throw new Exception("Unknown DocumentTargetType");
                        }

                        SetHeaderData(targetDocumentDate, billingObject, doc);
                        SetLineData(billingObject, doc.Lines);

                        // Create the document
                        var addSuccess = doc.Add() == 0;
                        // On failure the DI error text is stored against this billing object and
                        // the loop continues, so every failing object is reported in one run.
                        if (!addSuccess)
                        {
                            Transactions.Start();
                            result.AddErrorMessageLine(billingObject, GetLastError.ErrorNumberAndDescription);
                        }
                        else
                        {
                            // The new key is read right after the successful add, before the next
                            // document is created.
                            billingObject.TargetDocEntry = GetNewObjectKey.KeyAsInteger;
                            result.AddCreatedDocumentDocEntry(billingObject.TargetDocEntry, billingObject.TargetObjectType);
                        }
                    }
                    else
                    {
                        // -1 marks an object that was included but had no included lines, so no
                        // document was made for it.
                        billingObject.TargetDocEntry = -1;
                    }
                }

                // If the result does not report success, every document added in this run is
                // discarded together.
                if (!result.Success)
                {
                    Transactions.EndAndRollback();
                }
                else
                {
                    // Registrations are updated while the transaction is still open, before it is
                    // committed.
                    BillingController.UpdateRegistrationsWithTargetAndBilledAmount(items);
                    Transactions.EndAndCommit();
                }
            }
            catch (Exception ex)
            {
                Transactions.EndAndRollback();
                var msg = string.Format("{0}: {1}.", Translation.UnexpectedError, ex);
                result.AddErrorMessageLine(msg);
                Log.WriteDefaultLogEntry(msg, LogEntryType.Error);
            }

            return result;
        }
        #region private

        /// <summary>
        /// Sets the customer and document date, then reads the partner's currency and task billing
        /// currency from OCRD. When no record comes back, the document currency is left unchanged.
        /// </summary>
        private static void SetHeaderData(DateTime targetDocumentDate, BillingObject billingObject, Documents doc)
        {
            doc.CardCode = billingObject.CardCode;
            doc.DocDate = targetDocumentDate;

            // If the BP accepts all currencies, use its task billing currency as the document currency.
            var command =
                new DataLayerCommand(
                    string.Format(
                    "SELECT Currency, U_{0} FROM OCRD WHERE CardCode = @CardCode",
                    TaskUserFields.TaskBillingCurrency.FieldNameWithoutPrefix));
            command.AddParameter("@CardCode", billingObject.CardCode);
            var result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command);
            if (result != null)
            {
                try
                {
                    var bpCurrency = result.GetValueAsString("Currency");
                    var taskCurrency = result.GetValueAsString(TaskUserFields.TaskBillingCurrency.FieldName);
                    if (bpCurrency == "##" && !string.IsNullOrEmpty(taskCurrency))
                    {
                        doc.DocCurrency = taskCurrency;
                    }
                }
                finally
                {
                    result.Close();
                }
            }
        }

        /// <summary>
        /// Only lines whose action is Include are written. The first one fills the line the new
        /// document already has, and each later one calls Add first, so three included lines need
        /// two Add calls.
        /// </summary>
        private static void SetLineData(BillingObject billingObject, IDocument_Lines documentLines)
        {
            var first = true;
            foreach (var billingObjectLine in billingObject.Lines.Where(x => x.Action.Equals(BillingObjectLineAction.Include)))
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    documentLines.Add();
                }

                documentLines.ItemCode = billingObjectLine.ItemCode;
                documentLines.Quantity = billingObjectLine.Quantity;
                
                if (!string.IsNullOrEmpty(billingObjectLine.ItemDescription))
                {
                    documentLines.ItemDescription = billingObjectLine.ItemDescription;
                }

                if (!string.IsNullOrEmpty(billingObjectLine.Project))
                {
                    documentLines.ProjectCode = billingObjectLine.Project;
                }

                if (billingObjectLine.SlpCode != -999)
                {
                    documentLines.SalesPersonCode = billingObjectLine.SlpCode;
                }

                if (!string.IsNullOrEmpty(billingObjectLine.ProfitCenter1))
                {
                    documentLines.CostingCode = billingObjectLine.ProfitCenter1;
                }

                // The first costing code is set whenever it is present. Codes 2 to 5 are set only
                // when multi-dimension cost accounting is enabled, that dimension is active and
                // the value is non-empty.
                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (CostAccountingHelper.Dimension2().Active && !string.IsNullOrEmpty(billingObjectLine.ProfitCenter2))
                    {
                        documentLines.CostingCode2 = billingObjectLine.ProfitCenter2;
                    }

                    if (CostAccountingHelper.Dimension3().Active && !string.IsNullOrEmpty(billingObjectLine.ProfitCenter3))
                    {
                        documentLines.CostingCode3 = billingObjectLine.ProfitCenter3;
                    }

                    if (CostAccountingHelper.Dimension4().Active && !string.IsNullOrEmpty(billingObjectLine.ProfitCenter4))
                    {
                        documentLines.CostingCode4 = billingObjectLine.ProfitCenter4;
                    }

                    if (CostAccountingHelper.Dimension5().Active && !string.IsNullOrEmpty(billingObjectLine.ProfitCenter5))
                    {
                        documentLines.CostingCode5 = billingObjectLine.ProfitCenter5;
                    }
                }

                // The task is looked up again for every line.
                var task = TaskController.GetTaskByDocEntry(billingObjectLine.TaskId);

                // For fixed-price tasks the billed total is written as the unit price or as the
                // line total, depending on the connected object type, along with its currency.
                // Other connected types set no price here.
                if (task.BillingType == BillingType.FixedPrice)
                {
                    switch (task.ConnectedObject.ConnectedObjectType)
                    {
                        case "2":
                            documentLines.UnitPrice = billingObjectLine.TotalAmount;
                            documentLines.Currency = billingObjectLine.TotalAmountCurrency;
                            break;
                        case DocumentTargetObjectType.SalesOrder:
                            documentLines.LineTotal = billingObjectLine.TotalAmount;
                            documentLines.Currency = billingObjectLine.TotalAmountCurrency;
                            break;
                    }
                }

                if (task.ConnectedObject.ConnectedObjectType == DocumentTargetObjectType.SalesOrder)
                {
                    // The base document link is written only when both the reference and the line
                    // number are present, so entry, type and line are always set together.
                    if (billingObjectLine.BaseRef.HasValue)
                    {
                        if (billingObjectLine.BaseLine.HasValue)
                        {
                            documentLines.BaseEntry = billingObjectLine.BaseRef.Value;
                            documentLines.BaseType = 17;
                            documentLines.BaseLine = billingObjectLine.BaseLine.Value;
                        }
                    }
                }

                // Stores the remark, the task id and the comma-separated ids of the line's
                // registrations in user fields, tying each document line back to its time
                // registrations.
                var fields = documentLines.UserFields.Fields;
                fields.SetValue(TimeRegistrationUserFields.ExternalComment.FieldName, billingObjectLine.Remark);
                fields.SetValue(TimeRegistrationLineUserFields.TaskId.FieldName, billingObjectLine.TaskId);
                fields.SetValue(
                    TimeRegistrationLineUserFields.TimeRegistrationIds.FieldName,
                    RegistrationController.GetTimeRegistrationIdsAsCommaseparatedList(billingObjectLine.Registrations));
            }
        }

        #endregion
    }
}
