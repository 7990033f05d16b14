/*
 * Syncs MailChimp list membership back into SAP contact persons. It reads the code and email of
 * each contact whose exclude flag is 'N', fetches the MailChimp lists, and matches up to 1000
 * members of each list to contacts by email. For subscribed or pending members whose merge fields
 * differ from the mapped SAP values, it pushes the SAP values. Unsubscribed and cleaned members
 * get a flag set on their SAP contact. DoSyncEx resets the two static fields, configuration and
 * batch, and UpdateMemberIfNeeded reads them, so that method only works inside a DoSyncEx run. In
 * batch mode, updates are queued as PATCH operations, sent in one call at the end and then polled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using B1MailChimp.LRF;
using Elderix.MailChimpAPI;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;
using Elderix.Utilities;
using Newtonsoft.Json;
using SBO.DataAccess;

namespace B1MailChimp.Control
{
    public class SharedSync
    {
        // Lazy<T> implementation: CLR will make sure that it is thread-safe
        private static readonly Lazy<SharedSync> Lazy =
            new Lazy<SharedSync>(() => new SharedSync());

        /// <summary>
        /// Static and recreated at the start of each DoSyncEx run. UpdateMemberIfNeeded appends to
        /// it only when BatchMode is on.
        /// </summary>
        private static MailChimpBatch _mailChimpBatch;
        /// <summary>
        /// Loaded once per run, so every member update in that run sees the same BatchMode value.
        /// </summary>
        private static Model.Configuration _configuration;

        /// <summary>
        ///     Get the instance of the SharedSync object
        /// </summary>
        public static SharedSync Instance
        {
            get { return Lazy.Value; }
        }

        private SharedSync()
        {
        }

        /// <summary>
        /// notifyUser receives every progress and error message. Errors on one member or one list
        /// are reported and skipped. A failure to read the lists is reported and rethrown, which
        /// ends the run.
        /// </summary>
        public void DoSyncEx(Action<string> notifyUser)
        {
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            // These must be set before the member loop, because UpdateMemberIfNeeded reads
            // _configuration and adds to _mailChimpBatch.
            _configuration = ConfigurationController.Instance.GetConfiguration();
            _mailChimpBatch = new MailChimpBatch();
            _mailChimpBatch.Operations = new List<BatchOperation>();
            // Get all contact persons from SAP
            var sapContacts = GetContacts();

            // Get all lists
            MailChimpListResult mailChimpLists;
            try
            {
                mailChimpLists = ConfigurationController.Instance.GetManager().GetLists(null);
            }
            catch (Exception ex)
            {
                notifyUser("Could not get lists from MailChimp: " + ex);
                throw;
            }

            notifyUser(string.Format(Translation.FoundListsInMailChimp, mailChimpLists.Lists.Count));
            notifyUser(string.Format(Translation.FoundSAPContacts, sapContacts.Count));

            // For every mailchimp list
            foreach (var list in mailChimpLists.Lists)
            {
                try
                {
                    // Only one page is read: at most 1000 members from offset 0, so members past
                    // that are not checked in this run.
                    var members = ConfigurationController.Instance.GetManager().GetListMembers(list.Id, 1000, 0, null);
                    notifyUser(string.Format(Translation.FoundMembersOnList, members.Members.Count, list.Name));
                    var count = 0;
                    foreach (var existingMember in members.Members)
                    {
                        // Linear search over the contacts by exact email match. If several
                        // contacts share an email, whichever the dictionary yields first is used.
                        var sapContact = sapContacts.FirstOrDefault(x => x.Value == existingMember.EmailAddress);
                        // When nothing matches, FirstOrDefault on a dictionary returns
                        // default(KeyValuePair), with key 0 and a null value. This test skips
                        // members that have no SAP contact.
                        if (!sapContact.Equals(default(KeyValuePair<int, string>)))
                        {
                            try
                            {
                                var memberStatus =
                                    EnumHelper.GetValueFromDescription<MailChimpMemberStatus>(existingMember.Status);
                                // Statuses other than the four listed fall through with no change.
                                switch (memberStatus)
                                {
                                    case MailChimpMemberStatus.Subscribed:
                                    case MailChimpMemberStatus.Pending:
                                        UpdateMemberIfNeeded(list, sapContact, existingMember,
                                            ConfigurationController.Instance.GetManager());
                                        break;
                                    case MailChimpMemberStatus.Unsubscribed:
                                        // Marks the contact as unsubscribed by setting its U_ flag
                                        // field to 'Y'. The key is an int, so it is formatted into
                                        // the SQL as a plain number.
                                        DataLayer.ExecuteCommand(string.Format("UPDATE {0} SET U_{1} = 'Y' WHERE CntctCode = {2} ",
                                            "OCPR", Tables.ContactPersons.Fields.Unsubscribed, sapContact.Key));
                                        break;
                                    case MailChimpMemberStatus.Cleaned:
                                        // Cleaned members are recorded in SAP as bounced.
                                        DataLayer.ExecuteCommand(string.Format("UPDATE {0} SET U_{1} = 'Y' WHERE CntctCode = {2} ",
                                            "OCPR", Tables.ContactPersons.Fields.Bounce, sapContact.Key));
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                notifyUser("Error working with email: " + sapContact.Key + " | " + ex);
                            }
                        }

                        count++;

                        // Reports progress every 30 members. For example, 95 members gives
                        // messages at 30, 60 and 90.
                        if (count%30 == 0)
                        {
                            notifyUser(string.Format(Translation.CheckedOfMembers, count, members.Members.Count));
                        }
                    }
                }
                catch (Exception ex)
                {
                    notifyUser("Error working with list: " + ex);
                }
            }

            // Nothing is sent when no member needed an update, even in batch mode.
            if (_configuration.BatchMode && _mailChimpBatch.Operations.Count > 0)
            {
                // poll up to 6 times, 5 seconds apart
                notifyUser("Sending batch to MailChimp");
                var batchResult = ConfigurationController.Instance.GetManager().CallBatchUrl(_mailChimpBatch);

                // i runs from 0 to 5, so the batch is polled up to six times, each after a
                // 5-second wait, about 30 seconds in all.
                for (int i = 0; i <= 5; i++)
                {
                    Thread.Sleep(5000);
                    batchResult = ConfigurationController.Instance.GetManager().GetBatchResult(batchResult.Id);
                    if (batchResult.Status != "pending")
                    {
                        break;
                    }
                }

                if (batchResult.Status != "pending")
                {
                    notifyUser("Batch sync done");
                }
                else
                {
                    notifyUser("MailChimp is still processing the batch. It may take several hours for MailChimp to be done");
                }
            }

            // TimeSpan.Minutes is only the minutes component (0 to 59), so a run of 1 hour 5
            // minutes reports 5.
            var ts = TimeSpan.FromMilliseconds(stopWatch.ElapsedMilliseconds);
            notifyUser("Sync done in " + ts.Minutes + " minutes");
        }

        /// <summary>
        /// Compares the existing member's merge fields with the SAP mapping. A member field that is
        /// missing from the mapping, or has a different string value, triggers an update. Mapping
        /// keys absent on the member do not. Example: member {FNAME: "Ann", LNAME: "Lee"} against
        /// mapping {FNAME: "Ann"} updates, because LNAME is unmapped. An empty mapping never
        /// updates.
        /// </summary>
        private void UpdateMemberIfNeeded(MailChimpList list, KeyValuePair<int, string> sapContact, MailChimpMember existingMember,
            MailChimpApiManager manager)
        {
            var newMemberToSync = new MailChimpMember();
            var mergeFieldsToSet = MergeTagsMapperController.Instance.GetMergeTagsForEmail(list.Id, sapContact.Key);
            if (mergeFieldsToSet.Count > 0)
            {
                var updateMember = false;
                foreach (var mailChimpMemberMergeField in existingMember.MergeFields)
                {
                    if (mergeFieldsToSet.ContainsKey(mailChimpMemberMergeField.Key))
                    {
                        // Both sides are compared as strings, so the number 5 and the string "5"
                        // count as equal, and two nulls match.
                        if (mergeFieldsToSet[mailChimpMemberMergeField.Key]?.ToString() != mailChimpMemberMergeField.Value?.ToString())
                        {
                            updateMember = true;
                        }
                    }
                    else
                    {
                        updateMember = true;
                    }
                }

                if (updateMember)
                {
                    if (_configuration.BatchMode)
                    {
                        // The PATCH body carries only the mapped merge fields and the email,
                        // serialized with Json.NET.
                        newMemberToSync.MergeFields = mergeFieldsToSet;
                        newMemberToSync.EmailAddress = existingMember.EmailAddress;
                        var batchOperation = new BatchOperation();
                        batchOperation.Method = "PATCH";
                        batchOperation.Path = "lists/" + list.Id + "/members/" + existingMember.Id;
                        batchOperation.Body = JsonConvert.SerializeObject(newMemberToSync);
                        _mailChimpBatch.Operations.Add(batchOperation);
                    }
                    else
                    {
                        // Direct mode sends the member's current status and interest groups back
                        // unchanged, using an empty dictionary when it has none.
                        var interestGroupsToSet = existingMember.InterestGroups ?? new Dictionary<string, object>();
                        manager.UpdateMember(list.Id, existingMember.Id, existingMember.EmailAddress,
                            EnumHelper.GetValueFromDescription<MailChimpMemberStatus>(existingMember.Status),
                            mergeFieldsToSet, interestGroupsToSet, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a map from contact code to email for contacts whose U_ exclude field is exactly
        /// 'N'. Rows with NULL there fail the SQL comparison and are left out. Add throws if a
        /// CntctCode repeats.
        /// </summary>
        private static Dictionary<int, string> GetContacts()
        {
            // We use sql instead of SBO API because we need direct access to the U_ fields
            var sqlContactPersonFields = new SqlBuilder();
            sqlContactPersonFields.AppendFormat(" SELECT ");
            sqlContactPersonFields.AppendFormat(" T0.CntctCode, ");
            sqlContactPersonFields.AppendFormat(" T0.E_MailL ");
            sqlContactPersonFields.AppendFormat(" FROM {0} T0", "OCPR");
            sqlContactPersonFields.AppendFormat(" WHERE T0.U_{0} = 'N'",
                Tables.ContactPersons.Fields.Exclude);

            var contactPersonList = new Dictionary<int, string>();
            // The using block disposes the record set once all rows have been read.
            using (var rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sqlContactPersonFields.ToString()))
            {
                foreach (var row in rs.Rows)
                {
                    var cardCode = row.GetValueAsInteger("CntctCode");
                    var email = row.GetValueAsString("E_MailL");
                    contactPersonList.Add(cardCode, email);
                }
            }

            return contactPersonList;
        }
    }
}
