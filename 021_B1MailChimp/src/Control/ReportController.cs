/*
 * Reads campaign reports from MailChimp through the manager held by ConfigurationController,
 * behind a lazily created singleton. Each fetch asks for up to 100000 records from offset 0 in a
 * single call and turns a null result into an empty list. The other methods filter or combine
 * these lists, for example to find why list members unsubscribed or who never opened a campaign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;

namespace B1MailChimp.Control
{
    public sealed class ReportController
    {
        private static readonly Lazy<ReportController> Lazy =
            new Lazy<ReportController>(() => new ReportController());

        private ReportController()
        {
        }

        public static ReportController Instance
        {
            get { return Lazy.Value; }
        }

        public List<MailChimpUnsubscriber> GetUnsubScribers(string campaignId)
        {
            var unsubscribers = new List<MailChimpUnsubscriber>();
            var unsubscribersResult = ConfigurationController.Instance.GetManager().GetUnsubScribers(campaignId, 100000, 0);
            if (unsubscribersResult != null)
            {
                unsubscribers = unsubscribersResult.Unsubscribes;
            }

            return unsubscribers;
        }

        /// <summary>
        /// Maps each member Id to the reason its email unsubscribed, or "Unknown" if no campaign
        /// lists it. It searches the list's campaigns in the order returned and takes the first
        /// match. Each campaign's unsubscribers are fetched at most once per call and cached, so 3
        /// emails over 4 campaigns cost at most 4 fetches instead of 12. Add throws if two entries
        /// share a member Id.
        /// </summary>
        public Dictionary<string, string> FindUnsubScribeReasons(Dictionary<string, MailChimpMember> unsubEmails, string selectedValue)
        {
            var result = new Dictionary<string, string>();
            var campaignIds = CampaignController.Instance.GetCampaignsIdsForList(selectedValue);
            var unsubScribersForCampaign = new Dictionary<string, List<MailChimpUnsubscriber>>();
            foreach (var unsubEmail in unsubEmails)
            {
                var foundUnsubReason = "Unknown";
                foreach (var campaignId in campaignIds)
                {
                    if (!unsubScribersForCampaign.ContainsKey(campaignId))
                    {
                        var unsubes = Instance.GetUnsubScribers(campaignId);
                        unsubScribersForCampaign.Add(campaignId, unsubes);
                    }

                    var foundUnsubScriber =
                        unsubScribersForCampaign[campaignId]?.FirstOrDefault(x => x.EmailAddress == unsubEmail.Key);
                    if (foundUnsubScriber != null)
                    {
                        foundUnsubReason = foundUnsubScriber.Reason;
                        break;
                    }
                }

                result.Add(unsubEmail.Value.Id, foundUnsubReason);
            }

            return result;
        }

        public List<MailChimpSentTo> GetSentTo(string campaignId)
        {
            var sentTos = new List<MailChimpSentTo>();
            var sent = ConfigurationController.Instance.GetManager().GetReportSentTo(campaignId, 100000, 0, null);
            if (sent != null)
            {
                sentTos = sent.SentTo;
            }

            return sentTos;
        }

        public List<MailChimpReportEmailActivity> GetCampaignActivity(string campaignId)
        {
            var activities = new List<MailChimpReportEmailActivity>();
            var sent = ConfigurationController.Instance.GetManager().GetReportEmailActivity(campaignId, 100000, 0);
            if (sent != null)
            {
                activities = sent.Emails;
            }

            return activities;
        }

        public List<string> GetEmailAddressesThatDidNotOpenAGivenCampaign(string campaignId)
        {
            // Keeps addresses whose send was delivered but opened zero times. Status is compared
            // with the description string of the Delivered enum value, not the enum itself.
            return Instance.GetSentTo(campaignId)
                .Where(x => x.Opencount == 0 && x.Status == EnumHelper.GetDescription(MailChimpSentToStatus.Delivered))
                .Select(x => x.EmailAddress)
                .ToList();
        }

        public List<MailChimpReportEmailActivity> GetCampaignActivity(string campaignId, List<string> emailAddresses)
        {
            // Filters the full activity list. Contains on a List is a linear scan, so the cost
            // grows with activities times addresses.
            return GetCampaignActivity(campaignId).Where(x => emailAddresses.Contains(x.EmailAddress)).ToList();
        }
    }
}
