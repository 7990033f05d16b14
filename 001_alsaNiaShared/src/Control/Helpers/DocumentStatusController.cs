/*
 * Stores and reads a status for each document in a user table. Setting a status resolves the
 * document and all its bases through the relation controller, then either updates each one's
 * existing record or adds a new record stamped with the current local time. Reading looks up the
 * record for one document and can turn its status into translated text.
 */
using System;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.LRF;
using alsaNia.Shared.Model;
using Elderix.Utilities.Exceptions;
using SBO.DataAccess;
using System.Linq;

namespace alsaNia.Shared.Control.Helpers
{
    public class DocumentStatusController : IDocumentStatusController
    {
        private readonly IDataAccessController _dataAccessController;
        private readonly IDocumentRelationController _documentRelationController;

        /// <summary>
        /// The "HH" pattern is a 24-hour clock, so 14:05 is written as
        /// "14:05".
        /// </summary>
        private string GetTimestampFormat { get { return "yyyy-MM-dd HH:mm:ss"; } }

        public DocumentStatusController(IDataAccessController dataAccessController, IDocumentRelationController documentRelationController)
        {
            _dataAccessController = dataAccessController;
            _documentRelationController = documentRelationController;
        }

        public void InsertOrUpdateDocumentStatus(int docEntry, string objectType, AlsaNiaDocumentStatus documentStatus)
        {
            // The same status is written to the document and to every base in the list. An entry
            // that appears more than once runs the lookup and write again.
            var docs = _documentRelationController.GetAllBaseDocumentsToFindAdditionalDataFor(docEntry, objectType);
            foreach (DocumentsToFindAdditionalDataFor doc in docs)
            {
                var existingStatus = GetExisting(doc.DocEntry, doc.ObjectType);
                if (existingStatus != null)
                {
                    existingStatus.Status = documentStatus;
                    _dataAccessController.Instance.UserTable.UpdateRecord(existingStatus);
                }
                else
                {
                    _dataAccessController.Instance.UserTable.AddRecord(new DocumentStatus(doc.DocEntry, DateTime.Now.ToString(GetTimestampFormat), doc.ObjectType, documentStatus), UserTableAddOption.AutoGenerateKey);
                }
            }
        }

        /// <summary>
        /// Returns the document status for the document, if no status exists already, null is returned.
        /// No status is created or inserted. 
        /// </summary>
        private DocumentStatus GetExisting(int docEntry, string objectType)
        {
            // If several records match the entry and type, the first is returned and the rest are
            // ignored.
            var result = _dataAccessController.Instance.ObjectGenerator<DocumentStatus>().Where(x => x.DocEntry == docEntry && x.ObjectType == objectType).ToList();
            if(result.Count > 0)
            {
                return result[0];
            }
            return null;
        }

        public DocumentStatus GetStatusForDocument(int docEntry, string objectType)
        {
            // Returns null when the document has no status record.
            return GetExisting(docEntry, objectType);
        }

        public string GetDocumentStatusTranslated(int docEntry, string objectType)
        {
            var documentStatus = GetStatusForDocument(docEntry, objectType);
            if (documentStatus != null)
            {
                // Each enum value maps to its Translation text; a value not listed here throws
                // with that value.
                switch (documentStatus.Status)
                {
                    case AlsaNiaDocumentStatus.None:
                        return Translation.None;
                    case AlsaNiaDocumentStatus.Authorized:
                        return Translation.Authorized;
                    case AlsaNiaDocumentStatus.Settled:
                        return Translation.Settled;
                    case AlsaNiaDocumentStatus.Refunded:
                        return Translation.Refunded;
                    case AlsaNiaDocumentStatus.Void:
                        return Translation.Void;
                    case AlsaNiaDocumentStatus.AuthorizationExpired:
                        return Translation.AuthorizationExpired;
                    default:
                        throw new MissingCaseInSwitchStatementException(documentStatus.Status);
                }
            }
            // A document without a status record returns an empty string, unlike
            // AlsaNiaDocumentStatus.None, which returns a translated text.
            return String.Empty;
        }
    }
}
