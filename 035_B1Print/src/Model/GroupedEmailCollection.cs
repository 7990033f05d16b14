/*
 * Buckets outgoing e-mails into GroupedEmail entries so that several documents bound for the same
 * recipient and transport settings end up in one message. Add walks the incoming recipients one at
 * a time and asks GetExistingMatch for a compatible group. It then either opens a new group
 * holding its own copies of the attachment lists, or folds the attachments and printing data into
 * the group it found. GetExistingMatch picks the server-side or window-side rule set by execution
 * source. Both rule sets compare the run guid (document level only), the partner code of the
 * group's first printing data, the first recipient and the transport settings. Groups are read
 * back through enumeration and dropped by run guid with RemoveByRunGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SAPbobsCOM;

namespace B1Print.Model
{
    /// <summary>
    /// Collection of GroupedEmails
    /// </summary>
    public class GroupedEmailCollection : IEnumerable<GroupedEmail>
    {
        #region Fields

        /// <summary>
        /// GroupedEmails
        /// </summary>
        private readonly List<GroupedEmail> _groupedEmails;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of the GroupedEmailCollection
        /// </summary>
        public GroupedEmailCollection()
        {
            // Starts empty, and groups exist only after Add. Their order here is the order in
            // which matching scans them, so an earlier compatible group always wins over a later
            // one.
            _groupedEmails = new List<GroupedEmail>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes a groupedEmail by RunGuid
        /// </summary>
        /// <param name="runGuid"></param>
        public void RemoveByRunGuid(string runGuid)
        {
            // Only the first group carrying this run guid is found and removed. A run can yield
            // several groups (separate recipients, partners or transport settings), and the others
            // stay in the list.
            var groupedEmail = _groupedEmails.FirstOrDefault(x => x.RunGuid == runGuid);
            // A guid with no group leaves the collection untouched instead of throwing.
            if(groupedEmail != null)
            {
                _groupedEmails.Remove(groupedEmail);
            }
        }

        /// <summary>
        /// Adds grouped emails
        /// </summary>
        /// <param name="emails"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="attachments"></param>
        /// <param name="additionalAttachments"></param>
        /// <param name="reportAction"></param>
        /// <param name="reportActionEmail"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <param name="guid"></param>
        /// <param name="executionSource"></param>
        /// <param name="fromEmail"></param>
        /// <param name="bpCode"></param>
        public void Add(IEnumerable<EmailElement> emails, string subject, string body, List<string> attachments,
           List<string> additionalAttachments, ReportAction reportAction, ReportActionEmail reportActionEmail, ExternalFormPrintingData externalFormPrintingData, string guid, ExecutionSource executionSource, string fromEmail, string bpCode)
        {
            // Each recipient is matched on its own. With recipients e1 and e2 and no existing
            // groups, one call creates two groups, each listing a single recipient and carrying
            // the same subject, body and attachments.
            foreach (var email in emails)
            {
                // A null printing-data object is matched with empty partner codes instead of being
                // dereferenced. The same null is still stored in the group's printing-data list.
                var existingMatch = GetExistingMatch(executionSource, email, reportActionEmail, externalFormPrintingData == null ? string.Empty : externalFormPrintingData.BpCardCode, guid, fromEmail, externalFormPrintingData == null ? string.Empty : externalFormPrintingData.BpCardCodeConsolidated);
                // With no compatible group, a new one is opened. Its subject, body, report action,
                // sender and partner code stay fixed through every later merge, because the merge
                // branch never touches them.
                if (existingMatch == null)
                {
                    // Each new group gets its own copies of both attachment lists. A later merge
                    // that appends to one group's lists therefore cannot alter the caller's lists,
                    // or those of a sibling group created in this same call.
                    var attachmentsCopy = new List<string>();
                    attachmentsCopy.AddRange(attachments);
                    var additionalAttachmentsCopy = new List<string>();
                    additionalAttachmentsCopy.AddRange(additionalAttachments);
                    // The printing-data list starts with this call's entry, which may be null.
                    // Later matches compare partner codes against this first element, and a null
                    // first element lets the group accept any partner code.
                    var printingData = new List<ExternalFormPrintingData> { externalFormPrintingData };
                    _groupedEmails.Add(new GroupedEmail(new List<EmailElement> { email }, subject, body, attachmentsCopy, additionalAttachmentsCopy, reportAction, reportActionEmail, printingData, guid, fromEmail, bpCode));
                }
                else
                {
                    // Attachments are appended in incoming order and skipped when already present
                    // by string equality. The filter is evaluated lazily, so duplicates inside the
                    // incoming list are skipped too. Example: group [a, b] plus incoming [b, c, c]
                    // gives [a, b, c].
                    foreach (var source in attachments.Where(source => !existingMatch.Attachments.Contains(source)))
                    {
                        existingMatch.Attachments.Add(source);
                    }

                    // The additional attachments get the same duplicate-free append, into a list
                    // kept apart from the main attachments.
                    foreach (var s in additionalAttachments)
                    {
                        if (!existingMatch.AdditionalAttachments.Contains(s))
                        {
                            existingMatch.AdditionalAttachments.Add(s);
                        }
                    }

                    // Printing data is appended without any check, including null or an entry
                    // already present, so the list grows by one on every merge. Only its first
                    // entry takes part in matching.
                    existingMatch.ExternalFormPrintingData.Add(externalFormPrintingData);
                }
            }
        }

        /// <summary>
        /// Returns an existing match on values
        /// </summary>
        /// <param name="groupType"></param>
        /// <param name="emailElement"></param>
        /// <param name="reportActionEmail"></param>
        /// <param name="bpCardCode"></param>
        /// <param name="guid"></param>
        /// <param name="fromEmail"></param>
        /// <param name="bpCardCodeConsolidated"></param>
        /// <param name="executionSource"></param>
        /// <returns>GroupedEmail</returns>
        GroupedEmail GetExistingMatch(ExecutionSource executionSource, EmailElement emailElement, ReportActionEmail reportActionEmail,
            string bpCardCode, string guid, string fromEmail, string bpCardCodeConsolidated)
        {
            // External runs are matched on the server-side settings and Window runs on the
            // client-side settings. Any other source throws before the groups are scanned, even
            // when the collection is empty.
            switch (executionSource)
            {
                case ExecutionSource.External:
                    return ExistingMatchServer(emailElement, reportActionEmail, bpCardCode, guid, fromEmail, bpCardCodeConsolidated);
                case ExecutionSource.Window:
                    return ExistingMatchClient(emailElement, reportActionEmail, bpCardCode, guid, fromEmail, bpCardCodeConsolidated);
                default:
                    throw new ArgumentOutOfRangeException("executionSource");
            }
        }

        /// <summary>
        /// Matches existing for client
        /// </summary>
        /// <param name="emailElement"></param>
        /// <param name="reportActionEmail"></param>
        /// <param name="bpCardCode"></param>
        /// <param name="guid"></param>
        /// <param name="fromEmail"></param>
        /// <param name="bpCardCodeConsolidated"></param>
        /// <returns>GroupedEmail</returns>
        private GroupedEmail ExistingMatchClient(EmailElement emailElement, ReportActionEmail reportActionEmail,
            string bpCardCode, string guid, string fromEmail, string bpCardCodeConsolidated)
        {
            // Only groups using the same client delivery method are candidates. The grouping rule
            // and transport checks below come from the incoming reportActionEmail, not the
            // candidate's, and the first candidate in list order that passes is returned.
            foreach (var groupedEmail in _groupedEmails.Where(groupedEmail => reportActionEmail.DeliveryMethod == groupedEmail.ReportActionEmail.DeliveryMethod))
            {
                // An unrecognised group type or delivery method throws only when at least one
                // candidate exists. With no candidates the loop is skipped and null is returned.
                switch (reportActionEmail.GroupType)
                {
                    // At document level a group is reused only within the same run, on top of the
                    // partner and transport checks.
                    case GroupType.DocLevel:
                        {
                            switch (reportActionEmail.DeliveryMethod)
                            {
                                case EmailDeliveryMethod.Outlook:
                                    // The partner check passes when the group's printing-data list
                                    // is null or empty, or its first entry is null. Otherwise that
                                    // first entry's BpCardCode must equal bpCardCode. First() is
                                    // reached only after the test has shown an element exists.
                                    if (groupedEmail.RunGuid == guid && (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode))
                                    {
                                        // A group is keyed on its first recipient only, compared
                                        // with ==, and for Outlook the draft option must also
                                        // agree. Example: a group with run g1, first partner C001
                                        // and first recipient e1 takes an incoming e1 for C001 in
                                        // run g1 with the same draft option. The same recipient in
                                        // run g2 opens a new group.
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.OutlookDraftOption ==
                                            reportActionEmail.OutlookDraftOption)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Smtp:
                                    if (groupedEmail.RunGuid == guid && (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode))
                                    {
                                        // SMTP also requires the same SMTP configuration and the
                                        // same sender stored on the group. Identical recipients
                                        // sent from two different senders therefore stay in
                                        // separate groups.
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.SmtpConfiguration ==
                                            reportActionEmail.SmtpConfiguration &&
                                            groupedEmail.SmtpFromEmail == fromEmail)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Exchange:
                                    if (groupedEmail.RunGuid == guid && (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode))
                                    {
                                        // Exchange compares only the Exchange configuration, and
                                        // the sender address plays no part.
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.ExchangeConfiguration ==
                                            reportActionEmail.ExchangeConfiguration)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        }
                    // At partner level the run guid is not compared. Documents from different runs
                    // for the same partner, recipient and transport collapse into one group for as
                    // long as that group stays in the collection.
                    case GroupType.BpLevel:
                        {
                            switch (reportActionEmail.DeliveryMethod)
                            {
                                case EmailDeliveryMethod.Outlook:
                                    // This is the same BpCardCode test as at document level,
                                    // without the run condition.
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.OutlookDraftOption ==
                                            reportActionEmail.OutlookDraftOption)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Smtp:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.SmtpConfiguration ==
                                            reportActionEmail.SmtpConfiguration &&
                                            groupedEmail.SmtpFromEmail == fromEmail)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Exchange:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.ExchangeConfiguration ==
                                            reportActionEmail.ExchangeConfiguration)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        }
                    // Consolidated partner level matches partner level except that
                    // BpCardCodeConsolidated is compared. Partners sharing a consolidated code can
                    // therefore share a group, and with no printing data the incoming consolidated
                    // code is the empty string.
                    case GroupType.BpLevelWithConsolidation:
                        {
                            switch (reportActionEmail.DeliveryMethod)
                            {
                                case EmailDeliveryMethod.Outlook:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCodeConsolidated == bpCardCodeConsolidated)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.OutlookDraftOption ==
                                            reportActionEmail.OutlookDraftOption)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Smtp:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCodeConsolidated == bpCardCodeConsolidated)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.SmtpConfiguration ==
                                            reportActionEmail.SmtpConfiguration &&
                                            groupedEmail.SmtpFromEmail == fromEmail)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Exchange:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCodeConsolidated == bpCardCodeConsolidated)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.ExchangeConfiguration ==
                                            reportActionEmail.ExchangeConfiguration)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }
            // No candidate passed, or there were none, so the caller opens a new group.
            return null;
        }

        /// <summary>
        /// Matches existing for server
        /// </summary>
        /// <param name="emailElement"></param>
        /// <param name="reportActionEmail"></param>
        /// <param name="bpCardCode"></param>
        /// <param name="guid"></param>
        /// <param name="fromEmail"></param>
        /// <param name="bpCardCodeConsolidated"></param>
        /// <returns>GroupedEmail</returns>
        private GroupedEmail ExistingMatchServer(EmailElement emailElement, ReportActionEmail reportActionEmail,
            string bpCardCode, string guid, string fromEmail, string bpCardCodeConsolidated)
        {
            // Mirrors the client matcher, keyed on the server delivery method. The query
            // expression filters exactly as the Where in the client matcher does.
            foreach (var groupedEmail in from groupedEmail in _groupedEmails where reportActionEmail.DeliveryMethodServer == groupedEmail.ReportActionEmail.DeliveryMethodServer select groupedEmail)
            {
                // Group types follow the client-side rules. Document level needs the run guid plus
                // BpCardCode, partner level needs BpCardCode alone, and consolidation needs
                // BpCardCodeConsolidated.
                switch (reportActionEmail.GroupType)
                {
                    case GroupType.DocLevel:
                        {
                            switch (reportActionEmail.DeliveryMethodServer)
                            {
                                case EmailDeliveryMethod.Outlook:
                                    if (groupedEmail.RunGuid == guid && (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode))
                                    {
                                        // Server-side Outlook compares OutlookDraftServer instead
                                        // of the client draft option.
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.OutlookDraftServer ==
                                            reportActionEmail.OutlookDraftServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Smtp:
                                    if (groupedEmail.RunGuid == guid && (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode))
                                    {
                                        // Server-side SMTP compares SmtpConfigurationServer and
                                        // still requires the group's SmtpFromEmail to equal
                                        // fromEmail.
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.SmtpConfigurationServer ==
                                            reportActionEmail.SmtpConfigurationServer &&
                                            groupedEmail.SmtpFromEmail == fromEmail)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Exchange:
                                    if (groupedEmail.RunGuid == guid && (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode))
                                    {
                                        // Server-side Exchange compares
                                        // ExchangeConfigurationServer only, ignoring the sender.
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.ExchangeConfigurationServer ==
                                            reportActionEmail.ExchangeConfigurationServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        }
                    case GroupType.BpLevel:
                        {
                            switch (reportActionEmail.DeliveryMethodServer)
                            {
                                case EmailDeliveryMethod.Outlook:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.OutlookDraftServer ==
                                            reportActionEmail.OutlookDraftServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Smtp:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.SmtpConfigurationServer ==
                                            reportActionEmail.SmtpConfigurationServer &&
                                            groupedEmail.SmtpFromEmail == fromEmail)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Exchange:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.ExchangeConfigurationServer ==
                                            reportActionEmail.ExchangeConfigurationServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        }
                    case GroupType.BpLevelWithConsolidation:
                        {
                            switch (reportActionEmail.DeliveryMethodServer)
                            {
                                case EmailDeliveryMethod.Outlook:
                                    // Consolidated server matching compares the consolidated
                                    // partner code of the group's first printing data, or passes
                                    // when that entry is absent.
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCodeConsolidated == bpCardCodeConsolidated)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.OutlookDraftServer ==
                                            reportActionEmail.OutlookDraftServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Smtp:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCodeConsolidated == bpCardCodeConsolidated)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.SmtpConfigurationServer ==
                                            reportActionEmail.SmtpConfigurationServer &&
                                            groupedEmail.SmtpFromEmail == fromEmail)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                case EmailDeliveryMethod.Exchange:
                                    if (groupedEmail.ExternalFormPrintingData?.FirstOrDefault() == null || groupedEmail.ExternalFormPrintingData.First().BpCardCodeConsolidated == bpCardCodeConsolidated)
                                    {
                                        if (groupedEmail.Emails.Count > 0 && groupedEmail.Emails[0] == emailElement &&
                                            groupedEmail.ReportActionEmail.ExchangeConfigurationServer ==
                                            reportActionEmail.ExchangeConfigurationServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }
            // Null tells Add to create a new group for this recipient.
            return null;
        }


        #endregion

        #region IEnumerable implementations

        /// <summary>
        /// Gets the generic enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<GroupedEmail> GetEnumerator()
        {
            // Hands out the list's own enumerator. Adding or removing a group while a foreach is
            // running makes the next MoveNext throw InvalidOperationException.
            return _groupedEmails.GetEnumerator();
        }

        /// <summary>
        /// Gets the enumerator
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration reuses the generic enumerator, so both walk the list in the
            // same order.
            return GetEnumerator();
        }

        #endregion
    }
}
