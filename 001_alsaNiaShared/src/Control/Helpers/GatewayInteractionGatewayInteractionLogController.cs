/*
 * Collects the gateway interaction history of one document together with every document linked to
 * it through base and parent relations. Both relation chains are walked recursively and merged
 * without repeats. The interaction lines for that set are read once and kept only for the gateway
 * in the current configuration. They are grouped in document order, skipping transaction
 * references already taken. Placeholder lines are then appended for type "24" documents, and
 * refund lines from the refund repository for type "46" documents that have no lines yet.
 */
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
    public class GatewayInteractionGatewayInteractionLogController : IGatewayInteractionLogController
    {
        private readonly IConfigurationController _configurationController;
        private readonly IDocumentRelationController _documentRelationController;
        private readonly IAuthorizationGatewayInteractionRepositoryController _gatewayInteractionRepository;
        private IRefundRepositoryController _refundRepositoryController;

        public GatewayInteractionGatewayInteractionLogController(
            IConfigurationController configurationController,
            IDocumentRelationController documentRelationController,
            IAuthorizationGatewayInteractionRepositoryController gatewayInteractionRepository,
            IRefundRepositoryController re, IRefundRepositoryController refundRepositoryController)
        {
            _configurationController = configurationController;
            _documentRelationController = documentRelationController;
            _gatewayInteractionRepository = gatewayInteractionRepository;
            _refundRepositoryController = refundRepositoryController;
        }

        /// <summary>
        /// The result is built in three passes, in this order: real interaction lines in the order
        /// of the merged document list, then placeholders, then refund lines. An empty list comes
        /// back when nothing matches.
        /// </summary>
        public List<GatewayInteractionLine> GetLogForDocumentAndRelatedDocuments(int docEntry, string objType)
        {
            // The base chain ends with the requested document itself, preceded by its bases,
            // deepest first.
            List<DocumentsToFindAdditionalDataFor> basedata = GetBaseDocumentsToLookAt(docEntry, objType);
            // The parent chain also ends with the requested document, so the merge below drops
            // that copy.
            List<DocumentsToFindAdditionalDataFor> parentdata = GetParentDocumentsToLookAt(docEntry, objType);
            foreach (DocumentsToFindAdditionalDataFor parent in parentdata)
            {
                // Documents are matched on both DocEntry and ObjectType. Example: base chain [A,
                // B, Self] and parent chain [C, Self] merge to [A, B, Self, C].
                if (
                    !basedata.Any(
                        x => x.DocEntry == parent.DocEntry && x.ObjectType == parent.ObjectType))
                {
                    basedata.Add(parent);
                }
            }

            // The configuration is read once, and this value both filters the stored lines and is
            // stamped on the refund lines built below.
            Gateways gateway = _configurationController.GetConfiguration().Gateway;
            List<GatewayInteractionLine> gatewayInteractionLines =
                _gatewayInteractionRepository.GetAllAuthorizationsIncludingErrors(basedata)
                                             .Where(x => x.Gateway == gateway)
                                             .ToList();

            List<GatewayInteractionLine> result = new List<GatewayInteractionLine>();
            foreach (DocumentsToFindAdditionalDataFor findFor in basedata)
            {
                // A line is kept for this document only when its CurrentTransactionReference is
                // not already in the result, so a transaction seen under an earlier document is
                // listed once. Lines of the Eway gateway bypass that check and are always kept.
                var givenGateWayInteractionLines =
                    gatewayInteractionLines.Where(
                        x =>
                            x.ObjectType == findFor.ObjectType && x.DocEntry == findFor.DocEntry &&
                            (result.All(y => y.CurrentTransactionReference != x.CurrentTransactionReference) ||
                             x.Gateway == Gateways.Eway));
                result.AddRange(givenGateWayInteractionLines);
            }

            // Placeholders copy Gateway and Live from the first real line, so none are added when
            // no real line was found.
            if (result.Count > 0)
            {
                foreach (DocumentsToFindAdditionalDataFor findFor in basedata)
                {
                    // Each type "24" document in the merged list gets one placeholder, even if
                    // real lines for it were already added.
                    if (findFor.ObjectType == "24")
                    {
                        GatewayInteractionLine reference = result.First();
                        // The placeholder carries the document's type and entry, empty strings,
                        // zero amounts, DateTime.MinValue dates and SettleStages.DummyStatus.
                        result.Add(new GatewayInteractionLine(string.Empty, string.Empty, findFor.ObjectType,
                                                              findFor.DocEntry,
                                                              reference.Gateway, string.Empty, string.Empty,
                                                              System.DateTime.MinValue,
                                                              string.Empty, reference.Live, string.Empty, string.Empty,
                                                              decimal.Zero, decimal.Zero, string.Empty, string.Empty,
                                                              string.Empty, string.Empty, string.Empty,
                                                              System.DateTime.MinValue,
                                                              SettleStages.DummyStatus, string.Empty, string.Empty,
                                                              decimal.Zero, string.Empty, false, false, string.Empty,
                                                              string.Empty, false, string.Empty, string.Empty,
                                                              false, string.Empty, string.Empty,
                                                              string.Empty));
                    }
                }
            }

            // Only refund documents (type "46") from the merged list are checked for separately
            // stored refund lines.
            List<DocumentsToFindAdditionalDataFor> refunds =
            basedata.Where(x => x.ObjectType == "46").ToList();

            if (refunds.Count > 0)
            {
                foreach (DocumentsToFindAdditionalDataFor findFor in refunds)
                {
                    // Refund lines are read from the refund store only while the result holds no
                    // line of this same refund document yet.
                    if (result.All(x => x.ObjectType != "46" || x.DocEntry != findFor.DocEntry))
                    {
                        // Each refund line becomes one interaction line for the document.
                        List<RefundLine> refundLines = _refundRepositoryController.GetRefundLinesForDocEntryAndType(findFor.DocEntry, findFor.ObjectType);
                        foreach (RefundLine refundLine in refundLines)
                        {

                           // The configured gateway is used here rather than a value from the
                           // refund line. The refund's timestamp, Live flag, references, currency,
                           // error fields and status fill the matching positions.
                           GatewayInteractionLine newGatewayInteractionLine = new GatewayInteractionLine(string.Empty, string.Empty, findFor.ObjectType,
                                                              findFor.DocEntry,
                                                              gateway, string.Empty, string.Empty,
                                                              System.DateTime.MinValue,
                                                              refundLine.TimeStamp, refundLine.Live,
                                                              refundLine.TransactionReference, refundLine.Currency,
                                                              decimal.Zero, decimal.Zero, refundLine.ErrorCode,
                                                              refundLine.ErrorData,
                                                              refundLine.ErrorDescription, refundLine.ParentTransactionReference,
                                                              string.Empty,
                                                              System.DateTime.MinValue,
                                                              refundLine.Status, string.Empty, string.Empty,
                                                              decimal.Zero, string.Empty, false, false, string.Empty,
                                                              string.Empty, false, string.Empty, string.Empty,
                                                              false, string.Empty, string.Empty,
                                                              string.Empty);
                            // The refunded amount and date go on these properties, while both
                            // amount fields in the constructor stay zero.
                            newGatewayInteractionLine.RefundedAmount = refundLine.Amount;
                            newGatewayInteractionLine.RefundedDate = refundLine.Date;
                            result.Add(newGatewayInteractionLine);
                        }
                    }
                }
            }
                return result;
        }

        /// <summary>
        /// Recursion runs until a document has no base. Example: Self has base B and B has base A,
        /// which gives [A, B, Self].
        /// </summary>
        private List<DocumentsToFindAdditionalDataFor> GetBaseDocumentsToLookAt(int docEntry, string objType)
        {
            List<RelatedDocumentData> basedata = _documentRelationController.GetBaseDataFromDocEntryAndObjectType(docEntry, objType);
            List<DocumentsToFindAdditionalDataFor> toLookAt = new List<DocumentsToFindAdditionalDataFor>();
            foreach (RelatedDocumentData relatedDocumentData in basedata)
            {
                toLookAt.AddRange(GetBaseDocumentsToLookAt(relatedDocumentData.DocEntry, relatedDocumentData.ObjType));
            }
            toLookAt.Add(new DocumentsToFindAdditionalDataFor(docEntry, objType));
            return toLookAt;
        }

        /// <summary>
        /// Walks parent relations the same way as the base walk, with each document placed after
        /// its own parents and the starting document last.
        /// </summary>
        private List<DocumentsToFindAdditionalDataFor> GetParentDocumentsToLookAt(int docEntry, string objType)
        {
            List<RelatedDocumentData> basedata = _documentRelationController.GetParentDataFromDocEntryAndObjectType(docEntry, objType);
            List<DocumentsToFindAdditionalDataFor> toLookAt = new List<DocumentsToFindAdditionalDataFor>();
            foreach (RelatedDocumentData relatedDocumentData in basedata)
            {
                toLookAt.AddRange(GetParentDocumentsToLookAt(relatedDocumentData.DocEntry, relatedDocumentData.ObjType));
            }
            toLookAt.Add(new DocumentsToFindAdditionalDataFor(docEntry, objType));
            return toLookAt;
        }
    }
}
