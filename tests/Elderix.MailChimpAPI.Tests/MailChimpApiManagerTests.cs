/*
 * Checks MailChimpApiManager against a local MailingListServer that one class fixture starts with
 * a fixed API key; the fixture puts the server's URL format in MAILCHIMP_API_URL. Tests either
 * seed lists, merge fields, campaigns and activity straight into the server's MailingListStore and
 * read them back through the manager, or they change members through the manager and check what it
 * returns. The server outlives each test, so every test makes its own list under a GUID name and
 * picks its data out by list id. The one test that needs a server-wide total runs a server of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.MailChimpAPI;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;
using MailingListService;
using Xunit;

namespace Elderix.MailChimpAPI.Tests
{
    /// <summary>Starts the mailing-list stand-in once and points the client at it.</summary>
    public sealed class ServiceFixture : IDisposable
    {
        /// <summary>
        /// A key without the part after the dash is rejected by the constructor. The server accepts
        /// only this exact key, so "wrong-dc7" has the required shape yet still ends in
        /// MailChimpException.
        /// </summary>
        public const string ApiKey = "0123abcd-dc7";
        public readonly MailingListServer Server = new MailingListServer(ApiKey);

        public ServiceFixture()
        {
            Server.Start();
            Environment.SetEnvironmentVariable("MAILCHIMP_API_URL", Server.UrlFormat);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    public class MailChimpApiManagerTests : IClassFixture<ServiceFixture>
    {
        private readonly MailingListStore _store;
        /// <summary>
        /// xUnit builds a new instance, and so a new manager, for every test. The fixture already
        /// exists by then, so the URL variable is set before this initializer runs.
        /// </summary>
        private readonly MailChimpApiManager _manager = new MailChimpApiManager(ServiceFixture.ApiKey);

        public MailChimpApiManagerTests(ServiceFixture fixture)
        {
            _store = fixture.Server.Store;
        }

        /// <summary>
        /// The GUID in the name keeps lists apart on the shared server. Members go in through the
        /// manager as Subscribed, so every test's set-up also exercises AddMember.
        /// </summary>
        private string NewList(params string[] emails)
        {
            var listId = _store.AddList("List " + Guid.NewGuid());
            _store.AddMergeField(listId, "FNAME", "First name", "text", false);
            foreach (var email in emails)
                _manager.AddMember(listId, email, MailChimpMemberStatus.Subscribed, null, null);
            return listId;
        }

        [Fact]
        public void Key_without_data_centre_suffix_is_rejected()
        {
            Assert.Throws<ArgumentException>(() => new MailChimpApiManager("0123abcd"));
        }

        [Fact]
        public void Wrong_key_or_refused_call_raises_MailChimpException()
        {
            Assert.Throws<MailChimpException>(() => new MailChimpApiManager("wrong-dc7").GetLists());
            var listId = NewList("dup@example.com");
            Assert.Throws<MailChimpException>(() => _manager.AddMember(listId, "dup@example.com", MailChimpMemberStatus.Subscribed, null, null));
        }

        [Fact]
        public void GetLists_returns_lists_with_member_counts()
        {
            var listId = NewList("a@example.com", "b@example.com");

            // The test relies on count=1000 to get a page large enough to hold this list among the
            // lists other tests have added.
            var list = _manager.GetLists(new Dictionary<string, string> { { "count", "1000" } }).Lists.Single(l => l.Id == listId);

            Assert.Equal(2, list.Stats.MemberCount);
        }

        [Fact]
        public void GetMergeFields_returns_the_list_fields()
        {
            var listId = NewList();

            var result = _manager.GetMergeFields(listId);

            Assert.Equal("FNAME", result.MergeFields.Single().Tag);
        }

        [Fact]
        public void GetListMembers_fetches_every_page()
        {
            var listId = NewList("p1@example.com", "p2@example.com", "p3@example.com", "p4@example.com", "p5@example.com");

            // Five members are fetched with 2 as the second argument. The test expects all five
            // distinct addresses, so the pages must be followed to the end with none repeated;
            // GetListMemberCount then gives the same total.
            var result = _manager.GetListMembers(listId, 2);

            Assert.Equal(5, result.Members.Select(m => m.EmailAddress).Distinct().Count());
            Assert.Equal(5, _manager.GetListMemberCount(listId).TotalItems);
        }

        [Fact]
        public void GetListMembersOfType_returns_only_that_status()
        {
            var listId = NewList("in@example.com");
            _manager.AddMember(listId, "out@example.com", MailChimpMemberStatus.Unsubscribed, null, null);

            var result = _manager.GetListMembersOfType(listId, MailChimpMemberStatus.Unsubscribed);

            Assert.Equal("out@example.com", result.Members.Single().EmailAddress);
        }

        [Fact]
        public void GetAllMailChimpMembers_joins_the_members_of_every_list()
        {
            // A server of its own, so that the lists of the other tests do not count.
            var shared = Environment.GetEnvironmentVariable("MAILCHIMP_API_URL");
            using (var server = new MailingListServer(ServiceFixture.ApiKey))
            {
                server.Start();
                Environment.SetEnvironmentVariable("MAILCHIMP_API_URL", server.UrlFormat);
                var manager = new MailChimpApiManager(ServiceFixture.ApiKey);
                // The variable is restored as soon as the manager exists, so later tests see the
                // shared server. The test relies on the manager keeping the address it was built
                // with.
                Environment.SetEnvironmentVariable("MAILCHIMP_API_URL", shared);
                manager.AddMember(server.Store.AddList("One"), "all1@example.com", MailChimpMemberStatus.Subscribed, null, null);
                manager.AddMember(server.Store.AddList("Two"), "all2@example.com", MailChimpMemberStatus.Subscribed, null, null);

                var result = manager.GetAllMailChimpMembers(1000);

                // Only the lists One and Two exist on this server. The joined result is therefore
                // exactly their two members, in list order, and TotalItems is 2.
                Assert.Equal(new[] { "all1@example.com", "all2@example.com" }, result.Members.Select(m => m.EmailAddress));
                Assert.Equal(2, result.TotalItems);
            }
        }

        [Fact]
        public void GetMemberSearchResult_finds_the_address()
        {
            var listId = NewList("find.me@example.com");

            var result = _manager.GetMemberSearchResult(new Dictionary<string, string> { { "query", "find.me@example.com" }, { "list_id", listId } });

            Assert.Equal(listId, result.ExactMatches.Members.Single().ListId);
        }

        [Fact]
        public void Members_are_added_updated_and_deleted()
        {
            var listId = NewList();
            var added = _manager.AddMember(listId, "Jo@Example.com", MailChimpMemberStatus.Subscribed,
                new Dictionary<string, object> { { "FNAME", "Jo" } }, null);

            // AddOrUpdateMember keys the member by the MD5 of the lower-case address, so it replaces Jo.
            var put = _manager.AddOrUpdateMember(listId, "Jo@Example.com", MailChimpMemberStatus.Pending,
                new Dictionary<string, object> { { "FNAME", "Joanna" } }, null);
            // The same id shows that the PUT replaced the member added above instead of making a
            // second one.
            Assert.Equal(added.Id, put.Id);

            var patched = _manager.UpdateMember(listId, added.Id, "Jo@Example.com", MailChimpMemberStatus.Unsubscribed, null, null);
            Assert.Equal("unsubscribed", patched.Status);
            // UpdateMember was given null merge fields, yet FNAME still reads Joanna from the PUT.
            // So null leaves the stored fields as they are.
            Assert.Equal("Joanna", patched.MergeFields["FNAME"]);

            // The member is deleted by an address in a different letter case. It is still found
            // because its id comes from the lower-case address.
            _manager.DeleteMember(listId, "JO@example.com");
            Assert.Equal(0, _manager.GetListMemberCount(listId).TotalItems);
        }

        [Fact]
        public void Campaigns_are_listed_and_searched()
        {
            var listId = NewList();
            var campaignId = _store.AddCampaign(listId, "Spring sale " + listId, "Flowers");

            // Filtering by the Save status text and this list id must leave just the seeded
            // campaign.
            var byStatus = _manager.GetCampaigns(extraParams: new Dictionary<string, string> { { "status", MailChimpCampaignStatus.Save.GetDescription() }, { "list_id", listId } });
            // The query is in lower case while the title starts with "Spring", so the search
            // ignores case. The list id in the title keeps the match unique.
            var found = _manager.SearchCampaigns(new Dictionary<string, string> { { "query", "spring sale " + listId } });

            Assert.Equal(campaignId, byStatus.Campaigns.Single().Id);
            Assert.Equal("Flowers", found.Campaigns.Single().Campaign.Settings.SubjectLine);
        }

        [Fact]
        public void Reports_show_recipients_activity_and_unsubscribes()
        {
            var listId = NewList("r1@example.com", "r2@example.com");
            var campaignId = _store.AddCampaign(listId, "News", "News");
            // The campaign is sent first, so the recipients, the open and the unsubscribe below
            // belong to a sent campaign.
            _store.SendCampaign(campaignId);
            _store.RecordActivity(campaignId, "r1@example.com", "open");
            _store.Unsubscribe(campaignId, "r2@example.com", "Too many mails");

            var sentTo = _manager.GetReportSentTo(campaignId);
            var activity = _manager.GetReportEmailActivity(campaignId);
            var unsubscribed = _manager.GetUnsubScribers(campaignId);

            Assert.Equal(1, sentTo.SentTo.Single(s => s.EmailAddress == "r1@example.com").Opencount);
            Assert.Equal("open", activity.Emails.Single(e => e.EmailAddress == "r1@example.com").Activity.Single().Action);
            Assert.Equal("Too many mails", unsubscribed.Unsubscribes.Single().Reason);
        }

        [Fact]
        public void Interest_groups_and_their_interests_are_read()
        {
            var listId = NewList();
            var categoryId = _store.AddInterestCategory(listId, "Topics", "checkboxes");
            var interestId = _store.AddInterest(listId, categoryId, "Gardening");
            // The last argument maps the interest id to true, which is what makes the interest's
            // subscriber count 1.
            _manager.AddMember(listId, "g@example.com", MailChimpMemberStatus.Subscribed, null, new Dictionary<string, object> { { interestId, true } });

            var group = _manager.GetInterestGroups(listId).Categories.Single();
            var interest = _manager.GetInterests(listId, group.Id).Interests.Single();

            // The category was added as "checkboxes", which reads back as GroupFormField.CheckBox.
            // The subscriber count comes back as the text "1".
            Assert.Equal(GroupFormField.CheckBox, group.FormField);
            Assert.Equal("Gardening", interest.Name);
            Assert.Equal("1", interest.SubscriberCount);
        }

        [Fact]
        public void Batch_runs_its_operations_and_reports_them()
        {
            var listId = NewList();
            var batch = new MailChimpBatch();
            // The path ends in the MemberId of the address, the same lower-case-address key
            // AddOrUpdateMember uses, so this operation adds the member.
            batch.Operations.Add(new BatchOperation
            {
                Method = MailChimpBatchOperationsMethod.ADD_UPDATE.GetDescription(),
                Path = "lists/" + listId + "/members/" + MailingListStore.MemberId("batch@example.com"),
                Body = "{\"email_address\":\"batch@example.com\",\"status\":\"subscribed\"}"
            });
            // Deleting a member that does not exist is the operation meant to fail.
            batch.Operations.Add(new BatchOperation { Method = "DELETE", Path = "lists/" + listId + "/members/unknown" });

            var started = _manager.CallBatchUrl(batch);

            var result = _manager.GetBatchResult(started.Id);
            // Both counts come back as strings: two operations, one of them errored.
            Assert.Equal("2", result.TotalOperations);
            Assert.Equal("1", result.ErroredOperations);
            Assert.Contains(_manager.GetBatchResultLast7Days().Batches, b => b.Id == started.Id);
            // The failed delete leaves the added member in place, so the list holds one member.
            Assert.Equal(1, _manager.GetListMemberCount(listId).TotalItems);
        }

        [Fact]
        public void Enum_texts_convert_both_ways_and_unknown_text_throws()
        {
            // HardBounced's description differs from its name. "archived" is the description of no
            // value, so GetValueFromDescription throws ArgumentException.
            Assert.Equal("cleaned", MailChimpMemberStatus.HardBounced.GetDescription());
            Assert.Equal(MailChimpMemberStatus.Unsubscribed, "unsubscribed".GetValueFromDescription<MailChimpMemberStatus>());
            Assert.Throws<ArgumentException>(() => "archived".GetValueFromDescription<MailChimpMemberStatus>());
        }
    }
}
