/*
 * Declares storage of RefundLine records: inserting one, listing all, and listing those for a
 * document entry and object type.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IRefundRepositoryController
    {
        void InsertRefundLine(RefundLine line);
        List<RefundLine> GetRefundLines();
        List<RefundLine> GetRefundLinesForDocEntryAndType(int docEntry, string objectType);
    }
}
