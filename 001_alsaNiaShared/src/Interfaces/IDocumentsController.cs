/*
 * Declares updating sales order approval status from a request and marking a document to block
 * dunning letters.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IDocumentsController
    {
        void UpdateSalesOrderApprovalStatus(UpdateSalesOrderApprovalStatusRequest request);
        void MarkBlockDunningLetters(int docEntry, string objType);
    }
}
