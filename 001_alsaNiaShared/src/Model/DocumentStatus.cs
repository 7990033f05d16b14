/*
 * Stores the payment status of one document, keyed by DocEntry and ObjectType, in the table named
 * by B1Table. From that status it derives which further steps are allowed.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_DOC_STATUS")]
    public class DocumentStatus : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("U_ObjectType")]
        public string ObjectType { get; set; }

        [B1Field("U_Timestamp")]
        public string Timestamp { get; set; }

        [B1Field("U_Status")]
        public AlsaNiaDocumentStatus Status { get; set; }

        /// <summary>
        /// Allowed only from Authorized or None; any other status blocks settling.
        /// </summary>
        public bool CanBeSettled => Status == AlsaNiaDocumentStatus.Authorized || Status == AlsaNiaDocumentStatus.None;

        /// <summary>
        /// Both this and CanBeRefunded are blocked only by Refunded, so every other status permits
        /// them, even an expired authorization.
        /// </summary>
        public bool CanBeAuthorized => Status != AlsaNiaDocumentStatus.Refunded;

        public bool CanBeRefunded => Status != AlsaNiaDocumentStatus.Refunded;

        public bool IsAuthorizedOrExpired => Status == AlsaNiaDocumentStatus.Authorized || Status == AlsaNiaDocumentStatus.AuthorizationExpired;

        /// <summary>
        /// Code and Name are not set here and stay null.
        /// </summary>
        public DocumentStatus(int docEntry, string timestamp, string objectType, AlsaNiaDocumentStatus status)
        {
            DocEntry = docEntry;
            Timestamp = timestamp;
            ObjectType = objectType;
            Status = status;
        }

        public DocumentStatus() { // Must be used for LINQ
        }
    }
}
