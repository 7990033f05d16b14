/*
 * Declares relation lookups for a document given its entry and object type. They return base
 * documents to search for extra data, or base or parent RelatedDocumentData lists.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IDocumentRelationController
    {
        List<DocumentsToFindAdditionalDataFor> GetAllBaseDocumentsToFindAdditionalDataFor(int docEntry, string objType);
        List<RelatedDocumentData> GetBaseDataFromDocEntryAndObjectType(int docEntry, string objType);
        List<RelatedDocumentData> GetParentDataFromDocEntryAndObjectType(int docEntry, string objType);
    }
}
