/*
 * Follows the links between documents that are each identified by a DocEntry and an object-type
 * code, in two directions. Toward bases, SearchBaseData chooses by type code, asks the repository
 * which base entries the document's line table references, and recurses into what it finds until
 * it reaches type "17", which has no bases. Toward parents, the Fill helpers ask for documents
 * whose lines name the given document as their base, and chain on to the types built after it.
 * Every helper appends to one list that the public method creates and returns, so results pile up
 * in call order.
 */
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.LRF;
using alsaNia.Shared.Model;
using Elderix.Utilities.Exceptions;

namespace alsaNia.Shared.Control.Helpers
{
    public class DocumentRelationController : IDocumentRelationController
    {
        /// <summary>
        /// All database reads go through this repository; the class keeps no other state between
        /// calls.
        /// </summary>
        private readonly IDocumentRelationRepositoryController _documentRelationRepository;

        public DocumentRelationController(IDocumentRelationRepositoryController documentRelationRepository)
        {
            _documentRelationRepository = documentRelationRepository;
        }

        /// <summary>
        /// Returns the document together with every document reachable through its bases. Each base
        /// comes before the documents built on it, and the requested document is always last.
        /// </summary>
        public List<DocumentsToFindAdditionalDataFor> GetAllBaseDocumentsToFindAdditionalDataFor(int docEntry, string objType)
        {
            List<RelatedDocumentData> baseData = GetBaseDataFromDocEntryAndObjectType(docEntry, objType);
            List<DocumentsToFindAdditionalDataFor> additionalDocumentData = new List<DocumentsToFindAdditionalDataFor>();
            foreach (RelatedDocumentData relatedData in baseData)
            {
                // The base list is already transitive, and each of its entries is expanded again
                // here, so repeats occur. Example: an invoice whose lines reference order 5
                // directly and also through delivery 8 gets the base list [5, 8, 5] and the result
                // [5, 5, 8, 5, invoice].
                additionalDocumentData.AddRange(GetAllBaseDocumentsToFindAdditionalDataFor(relatedData.DocEntry, relatedData.ObjType));
            }
            // This is added after the recursion, which keeps every base ahead of the document that
            // references it.
            additionalDocumentData.Add(new DocumentsToFindAdditionalDataFor(docEntry, objType));
            return additionalDocumentData;
        }

        /// <summary>
        /// Returns all base relations
        /// </summary>
        /// <param name="docEntry"></param>
        /// <param name="objType"></param>
        /// <returns></returns>
        public List<RelatedDocumentData> GetBaseDataFromDocEntryAndObjectType(int docEntry, string objType)
        {
            List<RelatedDocumentData> baseData = new List<RelatedDocumentData>();
            // SearchBaseData and the helpers it calls fill this list in place; an unsupported type
            // code throws before anything is returned.
            SearchBaseData(docEntry, objType, ref baseData);
            return baseData;
        }

        /// <summary>
        /// Appends the bases of one document according to its type code. The branches for 203, 13
        /// and 14 recurse into each base they find, so their results are transitive. The branches
        /// for 15, 24 and 46 add only direct links, and 17 adds nothing, which ends the recursion.
        /// Within a branch, the first helper's results come before the second's.
        /// </summary>
        private void SearchBaseData(int docEntry, string objType, ref List<RelatedDocumentData> baseData)
        {
            switch (objType)
            {
                case "17":
                    // Do nothing about the sales order. It is the base of all
                    break;
                case "15":
                    FillAllSalesOrdersFromDelivery(docEntry, ref baseData);
                    break;
                case "203":
                    FillAllSalesOrdersFromDownPaymentInvoice(docEntry, ref baseData);
                    FillAllDeliveriesFromDownPaymentInvoice(docEntry, ref baseData);
                    break;
                case "13":
                    FillAllSalesOrdersFromInvoice(docEntry, ref baseData);
                    FillAllDeliveriesFromInvoice(docEntry, ref baseData);
                    break;
                case "14":
                    FillAllInvoicesFromCreditNote(docEntry, ref baseData);
                    FillAllDownPaymentInvoicesFromCreditNote(docEntry, ref baseData);
                    break;
                case "24":
                    FindAllInvoicesFromIncomingPayment(docEntry, ref baseData);
                    FindAllDownPaymentInvoicesFromIncomingPayment(docEntry, ref baseData);
                    break;
                case "46":
                    FindAllCreditNotesFromOutgoingPayment(docEntry, ref baseData);
                    break;
                // An unknown code throws MissingCaseInSwitchStatementException with the code in
                // its message.
                default:
                    throw new MissingCaseInSwitchStatementException("DocType [" + objType + "] " + Translation.IsNotSupported);
            }
        }

        /// <summary>
        /// Reads the VPM2 rows linked to the payment with type "14"; the table argument only labels
        /// the returned entries. Bases of those entries are not searched here.
        /// </summary>
        private void FindAllCreditNotesFromOutgoingPayment(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            List<RelatedDocumentData> invoicesFromPayment = _documentRelationRepository.ChildsFromOutgoingPayment(docEntry, "14", "RIN1");
            baseList.AddRange(invoicesFromPayment);
        }

        private void FillAllDownPaymentInvoicesFromCreditNote(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            // Type-203 bases are read from the document's RIN1 lines. Each one is then searched in
            // turn, which appends its own orders and deliveries after the whole batch.
            List<RelatedDocumentData> downPaymentInvoices = _documentRelationRepository.GetBaseEntriesFromDocument(docEntry, "203", "RIN1");
            baseList.AddRange(downPaymentInvoices);
            foreach (RelatedDocumentData relatedDocumentData in downPaymentInvoices)
            {
                SearchBaseData(relatedDocumentData.DocEntry, relatedDocumentData.ObjType, ref baseList);
            }
        }

        private void FillAllInvoicesFromCreditNote(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            // Type-13 bases come from RIN1. Each invoice found then adds its orders and
            // deliveries, and each of those deliveries adds its orders.
            List<RelatedDocumentData> invoices = _documentRelationRepository.GetBaseEntriesFromDocument(docEntry, "13", "RIN1");
            baseList.AddRange(invoices);
            foreach (RelatedDocumentData relatedDocumentData in invoices)
            {
                SearchBaseData(relatedDocumentData.DocEntry, relatedDocumentData.ObjType, ref baseList);
            }
        }

        private void FillAllDeliveriesFromDownPaymentInvoice(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            // Deliveries are taken from DPI1 lines. Each delivery then adds its orders, so an
            // order can be listed both directly and through the delivery.
            List<RelatedDocumentData> deliveries = _documentRelationRepository.GetBaseEntriesFromDocument(docEntry, "15", "DPI1");
            baseList.AddRange(deliveries);
            foreach (RelatedDocumentData relatedDocumentData in deliveries)
            {
                SearchBaseData(relatedDocumentData.DocEntry, relatedDocumentData.ObjType, ref baseList);
            }
        }

        private void FillAllDeliveriesFromInvoice(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            // The same as the DPI1 case but read from INV1, so for type 13 the orders found
            // directly by the previous helper can be listed again here.
            List<RelatedDocumentData> deliveries = _documentRelationRepository.GetBaseEntriesFromDocument(docEntry, "15", "INV1");
            baseList.AddRange(deliveries);
            foreach (RelatedDocumentData relatedDocumentData in deliveries)
            {
                SearchBaseData(relatedDocumentData.DocEntry, relatedDocumentData.ObjType, ref baseList);
            }
        }

        private void FillAllSalesOrdersFromDelivery(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            // Type 17 ends the chain, so no recursion follows; the same holds for the two order
            // helpers below.
            List<RelatedDocumentData> salesOrders = _documentRelationRepository.GetBaseEntriesFromDocument(docEntry, "17", "DLN1");
            baseList.AddRange(salesOrders);
        }

        private void FillAllSalesOrdersFromInvoice(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            List<RelatedDocumentData> salesOrders = _documentRelationRepository.GetBaseEntriesFromDocument(docEntry, "17", "INV1");
            baseList.AddRange(salesOrders);
        }

        private void FillAllSalesOrdersFromDownPaymentInvoice(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            List<RelatedDocumentData> salesOrders = _documentRelationRepository.GetBaseEntriesFromDocument(docEntry, "17", "DPI1");
            baseList.AddRange(salesOrders);
        }

        private void FindAllInvoicesFromIncomingPayment(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            // Invoice entries tied to an incoming payment through RCT2 with InvType "13"; the INV1
            // argument only labels them.
            List<RelatedDocumentData> invoicesFromPayment = _documentRelationRepository.ChildsFromIncomingPayment(docEntry, "13", "INV1");
            baseList.AddRange(invoicesFromPayment);
        }

        private void FindAllDownPaymentInvoicesFromIncomingPayment(int docEntry, ref List<RelatedDocumentData> baseList)
        {
            // The type-203 counterpart. Its entries follow the invoices in the list because the
            // "24" branch calls it second.
            List<RelatedDocumentData> downPaymentInvoicesFromPayment = _documentRelationRepository.ChildsFromIncomingPayment(docEntry, "203", "DPI1");
            baseList.AddRange(downPaymentInvoicesFromPayment);
        }

        /// <summary>
        /// Returns all parent relations
        /// </summary>
        /// <param name="docEntry"></param>
        /// <param name="objType"></param>
        /// <returns></returns>
        public List<RelatedDocumentData> GetParentDataFromDocEntryAndObjectType(int docEntry, string objType)
        {
            // Unlike the base search, this method builds the list itself and passes it to the Fill
            // helpers and to the repository, which all append to it.
            List<RelatedDocumentData> parentData = new List<RelatedDocumentData>();
            switch (objType)
            {
                case "17":
                    // Deliveries from the sales order, each with the invoices built on it and their
                    // credit memos, are added once.
                    FillParentDelivery(docEntry, "17", ref parentData);
                    // Down payments made from the order, each followed by its credit memos, come
                    // after the delivery chain.
                    FillParentDownPayment(docEntry, "17", ref parentData);
                    // Invoices whose lines reference the order directly, with their credit memos.
                    // An invoice that also has lines based on a delivery was already added through
                    // that delivery, so it can appear twice.
                    FillParentInvoice(docEntry, "17", ref parentData);
                    break;
                
                case "15":
                    FillParentInvoice(docEntry, "15", ref parentData);
                    break;
                
                case "203":
                    FillParentCreditMemo(docEntry, "203", ref parentData);
                    // The repository appends the incoming payments linked through RCT2 to the same
                    // list, after the credit memos.
                    _documentRelationRepository.ParentsFromIncomingPayment(docEntry, "203", ref parentData);
                    break;
                
                case "13":
                    FillParentCreditMemo(docEntry, "13", ref parentData);
                    _documentRelationRepository.ParentsFromIncomingPayment(docEntry, "13", ref parentData);
                    break;
                
                case "14":
                    // For type 14, only outgoing payments are looked up.
                    _documentRelationRepository.ParentsFromOutgoingPayment(docEntry, "14", ref parentData);
                    break;
                
                case "24":
                    
                    // Types 24 and 46 add nothing, so they return an empty list.
                    break;

                case "46":

                    break;

                default:
                    throw new MissingCaseInSwitchStatementException("DocType [" + objType + "] " + Translation.IsNotSupported);
            }

            return parentData;
        }

        private void FillParentDelivery(int docEntry, string objectType, ref List<RelatedDocumentData> parentData)
        {
            // Adds all deliveries whose DLN1 lines are based on the document first. Then, for each
            // delivery in turn, it adds that delivery's invoices and their credit memos.
            List<RelatedDocumentData> deliveries = _documentRelationRepository.GetParentEntriesFromDocument(docEntry, objectType, "DLN1");
            parentData.AddRange(deliveries);
            foreach (RelatedDocumentData relatedDocumentData in deliveries)
            {
                FillParentInvoice(relatedDocumentData.DocEntry, "15", ref parentData);
            }
        }

        private void FillParentDownPayment(int docEntry, string objectType, ref List<RelatedDocumentData> parentData)
        {
            // Down payments come from DPI1 lines based on the document. Their credit memos are
            // looked up with base type "203".
            List<RelatedDocumentData> downpayments = _documentRelationRepository.GetParentEntriesFromDocument(docEntry, objectType, "DPI1");
            parentData.AddRange(downpayments);
            foreach (RelatedDocumentData relatedDocumentData in downpayments)
            {
                FillParentCreditMemo(relatedDocumentData.DocEntry, "203", ref parentData);
            }
        }

        private void FillParentInvoice(int docEntry, string objectType, ref List<RelatedDocumentData> parentData)
        {
            // The caller's type decides whether this finds invoices based on an order or on a
            // delivery. Each invoice's credit memos are then looked up with base type "13".
            List<RelatedDocumentData> invoices = _documentRelationRepository.GetParentEntriesFromDocument(docEntry, objectType, "INV1");
            parentData.AddRange(invoices);
            foreach (RelatedDocumentData relatedDocumentData in invoices)
            {
                FillParentCreditMemo(relatedDocumentData.DocEntry, "13", ref parentData);
            }
        }

        private void FillParentCreditMemo(int docEntry, string objectType, ref List<RelatedDocumentData> parentData)
        {
            // Credit memos end the parent chain, so nothing further is searched.
            List<RelatedDocumentData> creditMemos = _documentRelationRepository.GetParentEntriesFromDocument(docEntry, objectType, "RIN1");
            parentData.AddRange(creditMemos);
        }
    }
}
