/*
 * Holds the fixed codes that the wizard's preset classes use to refer to the report definitions
 * and report actions they depend on. The codes are string constants grouped in nested structs, so
 * they are read as WizardStructs.ReportActionCode.Print and similar without any instance. Each
 * report definition has one save and one email action code.
 */
namespace B1Print.Model.Wizard
{
    public class WizardStructs
    {
        /// <summary>
        /// Definition codes run from CR-D001 to CR-D016 with no gaps, in the same order as their
        /// action pairs below.
        /// </summary>
        public struct CrystalReportDefinitionCode
        {
            public const string SalesAndPurchase = "CR-D001";
            public const string AccountBalance = "CR-D002";
            public const string DunningReminder = "CR-D003";
            public const string Payments = "CR-D004";
            public const string Activity = "CR-D005";
            public const string Picklist = "CR-D006";
            public const string Bom = "CR-D007";
            public const string ProductionOrder = "CR-D008";
            public const string SalesOpportunity = "CR-D009";
            public const string ServiceCall = "CR-D010";
            public const string CustomerEquipmentCard = "CR-D011";
            public const string ServiceContract = "CR-D012";
            public const string SolutionKnowledgeBase = "CR-D013";
            public const string InventoryTransfer = "CR-D014";
            public const string InventoryGoodsIssueAndReceipt = "CR-D015";
            public const string InventoryTransferRequest = "CR-D016";
        }

        /// <summary>
        /// After the shared print and show actions, action codes come in save/email pairs in
        /// definition order: definition number n has save RA-D(2n+1) and email RA-D(2n+2). E.g. Bom
        /// is CR-D007, so 2·7+1 = 15 and 16 give RA-D015 and RA-D016.
        /// </summary>
        public struct ReportActionCode
        {
            /// <summary>
            /// Print and Show are shared across definitions rather than paired with one.
            /// </summary>
            public const string Print = "RA-D001";
            public const string Show = "RA-D002";

            /// <summary>
            /// Numbers are zero-padded to three digits, so RA-D003, not RA-D3.
            /// </summary>
            public const string SalesAndPurchaseSave = "RA-D003";
            public const string SalesAndPurchaseEmail = "RA-D004";
            public const string AccountBalanceSave = "RA-D005";
            public const string AccountBalanceEmail = "RA-D006";
            public const string DunningReminderSave = "RA-D007";
            public const string DunningReminderEmail = "RA-D008";
            public const string PaymentsSave = "RA-D009";
            public const string PaymentsEmail = "RA-D010";
            public const string ActivitySave = "RA-D011";
            public const string ActivityEmail = "RA-D012";
            public const string PicklistSave = "RA-D013";
            public const string PicklistEmail = "RA-D014";
            public const string BomSave = "RA-D015";
            public const string BomEmail = "RA-D016";
            public const string ProductionOrderSave = "RA-D017";
            public const string ProductionOrderEmail = "RA-D018";
            public const string SalesOpportunitySave = "RA-D019";
            public const string SalesOpportunityEmail = "RA-D020";
            public const string ServiceCallSave = "RA-D021";
            public const string ServiceCallEmail = "RA-D022";
            public const string CustomerEquipmentCardSave = "RA-D023";
            public const string CustomerEquipmentCardEmail = "RA-D024";
            public const string ServiceContractSave = "RA-D025";
            public const string ServiceContractEmail = "RA-D026";
            public const string SolutionKnowledgeBaseSave = "RA-D027";
            public const string SolutionKnowledgeBaseEmail = "RA-D028";
            public const string InventoryTransferSave = "RA-D029";
            public const string InventoryTransferEmail = "RA-D030";
            public const string InventoryGoodsIssueAndReceiptSave = "RA-D031";
            public const string InventoryGoodsIssueAndReceiptEmail = "RA-D032";
            public const string InventoryTransferRequestSave = "RA-D033";
            public const string InventoryTransferRequestEmail = "RA-D034";
        }
    }
}
