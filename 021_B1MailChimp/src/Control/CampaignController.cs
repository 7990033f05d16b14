/*
 * Wraps MailChimp campaign and report queries behind a lazily created singleton. Each method gets
 * the shared API manager from ConfigurationController, builds a dictionary of search terms, then
 * projects or filters what comes back. Most calls fetch in one request with a count of 100000 at
 * offset 0. GetCampaignsWithStatus instead pages through search results 100 at a time until the
 * reported total is reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;

namespace B1MailChimp.Control
{
    public class CampaignController
    {
        /// <summary>
        /// Lazy&lt;T&gt; with the default mode runs the factory only once, even if several threads
        /// read Instance at the same time.
        /// </summary>
        private static readonly Lazy<CampaignController> Lazy =
           new Lazy<CampaignController>(() => new CampaignController());

        public static CampaignController Instance
        {
            get { return Lazy.Value; }
        }

        private CampaignController()
        {
        }

        /// <summary>
        /// The "fields" term limits the response to campaign ids. If the manager returns null or
        /// the campaign list is null, the result is an empty list rather than null.
        /// </summary>
        public List<string> GetCampaignsIdsForList(string listId)
        {
            var idList = new List<string>();

            var searchTermsd = new Dictionary<string, string>
            {
                {"list_id", listId},
                {"fields","campaigns.id"}
            };

            // This is a single request with no paging, so at most the count passed here is asked
            // for.
            var campaignResult = ConfigurationController.Instance.GetManager().GetCampaigns(100000, 0, searchTermsd);
            var list = campaignResult?.Campaigns?.Select(x => x.Id).ToList();
            if (list != null)
                idList.AddRange(list);

            return idList;
        }

        public List<MailchimpCampaign> GetAllCampaigns()
        {
            // Unlike GetCampaignsIdsForList, a null result here raises an exception instead of
            // giving an empty list.
            var campaignResult = ConfigurationController.Instance.GetManager().GetCampaigns(100000, 0, null);

            if (campaignResult != null)
            {
                return campaignResult.Campaigns;
            }
            throw new Exception("there is not created any campaigns");
        }

        /// <summary>
        /// The send-time window is filtered by the API, and membership in campaignIds is filtered
        /// locally. For example, with ids [a, b] and campaigns a and c sent in the window, the
        /// result is [a]. campaignIds must not be null.
        /// </summary>
        public List<MailchimpCampaign> GetBusinessPartnersCampaignsForPeriod(List<string> campaignIds, DateTime startTime, DateTime endTime)
        {
            var campaignResult = new List<MailchimpCampaign>();

            var searchTerms = new Dictionary<string, string>
            {
                {"since_send_time", startTime.ToString("yyyy-MM-dd HH:mm:ss")},
                {"before_send_time", endTime.ToString("yyyy-MM-dd HH:mm:ss")}
            };

            var campaignResults = ConfigurationController.Instance.GetManager().GetCampaigns(100000, 0, searchTerms);
            if (campaignResults != null)
            {
                campaignResult = campaignResults.Campaigns.Where(x => campaignIds.Contains(x.Id)).ToList();
            }

            return campaignResult;
        }

        /// <summary>
        /// The starting total of 100000 only bounds the loop until the first response replaces it.
        /// For example, a TotalItems of 250 gives requests at offsets 0, 100 and 200, and the loop
        /// stops at 300.
        /// </summary>
        public List<MailchimpCampaign> GetCampaignsWithStatus(MailChimpCampaignStatus status)
        {
            var campaigns = new List<MailchimpCampaign>();

            var offset = 0;
            var total = 100000;

            var nonDefaultSearchTerms = new Dictionary<string, string>
            {
                { "query", string.Format("status:{0}", status.GetDescription()) },
                {"offset",offset.ToString()}
            };

            for (; offset < total; offset += 100)
            {
                // The same dictionary is reused, so only the offset term changes between requests.
                nonDefaultSearchTerms["offset"] = offset.ToString();
                var searchResults = ConfigurationController.Instance.GetManager().SearchCampaigns(nonDefaultSearchTerms);
                // A null response ends paging early, and the campaigns collected so far are
                // returned.
                if (searchResults == null) break;

                campaigns.AddRange(searchResults.Campaigns.Select(c => c.Campaign).ToList());

                total = searchResults.TotalItems;
            }

            return campaigns;
        }

        public List<MailChimpSentTo> GetSentToForCampaign(string campaignId)
        {
            // The sent-to report is fetched in one request of up to 100000 entries, and a null
            // result raises ArgumentException.
            var sentToResult = ConfigurationController.Instance.GetManager().GetReportSentTo(campaignId, 100000, 0, null);

            if (sentToResult != null)
            {
                return sentToResult.SentTo;
            }
            throw new ArgumentException(string.Format("unabletolocate any sent-to report for campaign with id: {0}", campaignId));
        }
    }
}
