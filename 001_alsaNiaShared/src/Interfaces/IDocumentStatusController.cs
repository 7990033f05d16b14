/*
 * Declares writing an AlsaNiaDocumentStatus for a document and reading it back either as a
 * DocumentStatus object or as translated text.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IDocumentStatusController
    {
        void InsertOrUpdateDocumentStatus(int docEntry, string objectType, AlsaNiaDocumentStatus documentStatus);
        DocumentStatus GetStatusForDocument(int docEntry, string objectType);
        string GetDocumentStatusTranslated(int docEntry, string objectType);
    }
}
