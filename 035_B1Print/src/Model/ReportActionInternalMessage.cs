using SAPbobsCOM;

namespace B1Print.Model
{
    /// <summary>
    /// ReportActionMessage
    /// </summary>
    public class ReportActionInternalMessage
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of the ReportActionMessage
        /// </summary>
        /// <param name="users"></param>
        /// <param name="subject"></param>
        /// <param name="message"></param>
        /// <param name="priority"></param>
        /// <param name="addInternalLink"></param>
        /// <param name="internalLinkTitle"></param>
        /// <param name="internalLinkDescription"></param>
        /// <param name="attachReport"></param>
        /// <param name="attachReportTemplate"></param>
        /// <param name="attachReportType"></param>
        public ReportActionInternalMessage(
            string users, string subject, string message, BoMsgPriorities priority,
            bool addInternalLink, string internalLinkTitle, string internalLinkDescription,
            bool attachReport, string attachReportTemplate, ReportExportType attachReportType
            )
        {
            // Values are stored as given; Users is kept as the quoted list shown in its comment
            // and is not parsed here.
            AddInternalLink = addInternalLink;
            // AttachReportTemplate and AttachReportType are only meaningful when AttachReport is
            // true, but all three are stored regardless.
            AttachReport = attachReport;
            AttachReportTemplate = attachReportTemplate;
            AttachReportType = attachReportType;
            InternalLinkDescription = internalLinkDescription;
            InternalLinkTitle = internalLinkTitle;
            Message = message;
            Priority = priority;
            Subject = subject;
            Users = users;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Users who will recieve the message in ' and ' (e.g. 'user1' and 'user2' and 'user3')
        /// </summary>
        public string Users { get; private set; }

        /// <summary>
        /// Subject
        /// </summary>
        public string Subject { get; private set; }

        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Priority
        /// </summary>
        public BoMsgPriorities Priority { get; private set; }

        /// <summary>
        /// Add internal link back to document
        /// </summary>
        public bool AddInternalLink { get; private set; }

        /// <summary>
        /// Internal link title
        /// </summary>
        public string InternalLinkTitle { get; private set; }

        /// <summary>
        /// Internal link description
        /// </summary>
        public string InternalLinkDescription { get; private set; }

        /// <summary>
        /// Attach report
        /// </summary>
        public bool AttachReport { get; private set; }

        /// <summary>
        /// The report will be converted to this type and attached
        /// </summary>
        public ReportExportType AttachReportType { get; private set; }

        /// <summary>
        /// Partial path for attached report (e.g. .\Product_List.rpt)
        /// </summary>
        public string AttachReportTemplate { get; private set; }

        #endregion
    }
}
