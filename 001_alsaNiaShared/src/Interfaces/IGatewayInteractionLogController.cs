/*
 * Declares one query returning gateway interaction lines for a document together with its related
 * documents.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IGatewayInteractionLogController
    {
        List<GatewayInteractionLine> GetLogForDocumentAndRelatedDocuments(int docEntry, string objectType);
    }
}
