/*
 * Declares database queries linking documents. It reads base and parent entries from a named line
 * table, and has child and parent lookups specific to incoming and outgoing payments.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IDocumentRelationRepositoryController
    {
        List<RelatedDocumentData> GetBaseEntriesFromDocument(int docEntry, string objType, string lineTableToLookAt);
        List<RelatedDocumentData> GetParentEntriesFromDocument(int baseEntry, string baseType, string lineTableToLookAt);
        List<RelatedDocumentData> ChildsFromIncomingPayment(int docEntry, string objType, string lineTableToLookAt);
        /// <summary>
        /// This member returns nothing and works through the ref list, so the caller must pass an
        /// assigned variable that the implementation may fill or replace.
        /// </summary>
        void ParentsFromIncomingPayment(int docEntry, string objType, ref List<RelatedDocumentData> parentData);
        List<RelatedDocumentData> ChildsFromOutgoingPayment(int docEntry, string objType, string lineTableToLookAt);
        void ParentsFromOutgoingPayment(int docEntry, string objType, ref List<RelatedDocumentData> parentData);
    }
}
