/*
 * Carries a sales order's document entry and whether its approval status should be set to
 * approved.
 */
namespace alsaNia.Shared.Model
{
    public class UpdateSalesOrderApprovalStatusRequest
    {
        public int DocEntry { get; set; }
        public bool Approved { get; set; }

        public UpdateSalesOrderApprovalStatusRequest(int docEntry, bool approved)
        {
            DocEntry = docEntry;
            Approved = approved;
        }
    }
}
