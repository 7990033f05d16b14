/*
 * Describes one report action: its code, name, kind and whether it marks documents as printed,
 * plus one detail object per action kind. The constructor takes every detail as an optional
 * argument, so a caller passes only the one matching Type and the others stay null. Instances are
 * also built empty or with only a code, in which case every other property is left at its default.
 */
namespace B1Print.Model
{
    public class ReportAction
    {
        /// <summary>
        /// Nothing here checks that the detail object given matches Type; an action can be built
        /// with Type set and its matching detail left null.
        /// </summary>
        public ReportAction(string code, string name, ReportActionType type, string remarks, bool markAsPrinted,
                            ReportActionEmail reportActionEmail = null,
                            ReportActionMultiple reportActionMultiple = null,
                            ReportActionPrint reportActionPrint = null, ReportActionSave reportActionSave = null,
                            ReportActionSql reportActionSql = null, ReportActionShow reportActionShow = null,
            ReportActionCreateActivity reportActionCreateActivity = null,
                            ReportActionConditionalAction reportActionConditionalAction = null,
                            ReportActionInternalMessage reportActionInternalMessage = null)
        {
            ReportActionEmail = reportActionEmail;
            Remarks = remarks;
            ReportActionMultiple = reportActionMultiple;
            ReportActionPrint = reportActionPrint;
            ReportActionSave = reportActionSave;
            ReportActionSql = reportActionSql;
            Code = code;
            Name = name;
            Type = type;
            MarkAsPrinted = markAsPrinted;
            ReportActionShow = reportActionShow;
            ReportActionCreateActivity = reportActionCreateActivity;
            ReportActionConditionalAction = reportActionConditionalAction;
            ReportActionInternalMessage = reportActionInternalMessage;
        }

        public ReportAction()
        {
        }

        /// <summary>
        /// A reference to another action by its code only (sub-actions and conditional actions),
        /// read in full from its own record when it runs.
        /// </summary>
        public ReportAction(string code)
        {
            Code = code;
        }

        public string Remarks { get; private set; }
        /// <summary>
        /// Among the first properties only Code has a public setter, so it can be assigned after
        /// the code-only or parameterless constructor.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; private set; }
        public bool MarkAsPrinted { get; private set; }
        public ReportActionType Type { get; private set; }
        public ReportActionMultiple ReportActionMultiple { get; private set; }
        public ReportActionSave ReportActionSave { get; private set; }
        public ReportActionSql ReportActionSql { get; private set; }
        public ReportActionEmail ReportActionEmail { get; private set; }
        public ReportActionPrint ReportActionPrint { get; private set; }
        public ReportActionShow ReportActionShow { get; private set; }

        #region V5.0.2

        /// <summary>
        /// These three detail properties, unlike those above, can be reassigned after construction.
        /// </summary>
        public ReportActionCreateActivity ReportActionCreateActivity { get; set; }
        public ReportActionConditionalAction ReportActionConditionalAction { get; set; }
        public ReportActionInternalMessage ReportActionInternalMessage { get; set; }

        #endregion

        /// <summary>
        /// Joins code and name for display; a null Name yields a trailing separator, e.g. Code
        /// "RA-D001" with no name gives "RA-D001 - ".
        /// </summary>
        public override string ToString()
        {
            return Code + " - " + Name;
        }
    }
}
