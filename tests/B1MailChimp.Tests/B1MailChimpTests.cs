using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1MailChimp.Control;
using B1MailChimp.Model;
using MailingListService;
using SAPbouiCOM;
using SBO.QuariFen;
using Xunit;

namespace B1MailChimp.Tests
{
    /// <summary>
    /// Starts the mailing-list stand-in (MAILCHIMP_API_URL points the client at it) and the framework
    /// once on the stand-in host with the module and the shared module; the configuration holds the
    /// key the stand-in accepts.
    /// </summary>
    public sealed class StartedHost : IDisposable
    {
        public const string ApiKey = "0123abcd-dc7";

        public StartedHost()
        {
            Server.Start();
            Environment.SetEnvironmentVariable("MAILCHIMP_API_URL", Server.UrlFormat);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new global::Shared.Module(AddonData) });
            ConfigurationController.Instance.GetConfiguration();
            ConfigurationController.Instance.UpdateConfiguration(new Configuration(ApiKey, true, "", false));
        }

        public MailingListServer Server { get; } = new MailingListServer(ApiKey);
        public AddonData AddonData { get; }
        public Module Module { get; }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    [Collection("host")]
    public class B1MailChimpTests
    {
        private readonly MailingListStore _store;

        public B1MailChimpTests(StartedHost host)
        {
            _store = host.Server.Store;
        }

        private static MemberSubscribeAndUpdate Subscriber(string listId, string email)
        {
            return new MemberSubscribeAndUpdate(listId, email, new Dictionary<string, object>(), new Dictionary<string, object>());
        }

        private List<string> Emails(string listId, string status)
        {
            return _store.FindList(listId).Members.Where(m => m.Status == status).Select(m => m.Email).ToList();
        }

        [Fact]
        public void The_stored_api_key_reaches_the_list_service()
        {
            Assert.Equal(StartedHost.ApiKey, ConfigurationController.Instance.GetConfiguration().ApiKey);
            var listId = _store.AddList("Newsletter " + Guid.NewGuid());

            Assert.Contains(ConfigurationController.Instance.GetManager().GetLists(null).Lists, l => l.Id == listId);
        }

        [Fact]
        public void Adding_a_subscriber_puts_the_contact_on_the_list()
        {
            var listId = _store.AddList("Newsletter " + Guid.NewGuid());

            MemberController.Instance.AddOrUpdateMember(Subscriber(listId, "anna@example.com"));

            Assert.Equal(new[] { "anna@example.com" }, Emails(listId, "subscribed"));
        }

        [Fact]
        public void A_batch_subscribe_adds_every_contact_and_updates_an_existing_one()
        {
            var listId = _store.AddList("Newsletter " + Guid.NewGuid());
            MemberController.Instance.AddOrUpdateMember(Subscriber(listId, "anna@example.com"));

            new BatchSubscribeController().AddSubscribers(new List<MemberSubscribeAndUpdate>
                { Subscriber(listId, "anna@example.com"), Subscriber(listId, "bo@example.com") }, listId);

            Assert.Equal(new[] { "anna@example.com", "bo@example.com" }, Emails(listId, "subscribed").OrderBy(e => e));
        }

        [Fact]
        public void The_manual_sync_flags_unsubscribed_and_bounced_contacts()
        {
            var listId = _store.AddList("Newsletter " + Guid.NewGuid());
            foreach (var email in new[] { "un@example.com", "gone@example.com", "ok@example.com" })
                MemberController.Instance.AddOrUpdateMember(Subscriber(listId, email));
            _store.FindList(listId).Members.Single(m => m.Email == "un@example.com").Status = "unsubscribed";
            _store.FindList(listId).Members.Single(m => m.Email == "gone@example.com").Status = "cleaned";
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCPR (CntctCode, CardCode, E_MailL, U_BOY_18_Exclude, U_BOY_18_BOUNCE, U_BOY_18_UNSUB) VALUES " +
                "(901, 'C1', 'un@example.com', 'N', 'N', 'N'), (902, 'C1', 'gone@example.com', 'N', 'N', 'N'), (903, 'C1', 'ok@example.com', 'N', 'N', 'N')");
            var messages = new List<string>();

            SharedSync.Instance.DoSyncEx(messages.Add);

            var flags = SAPbobsCOM.StandInDatabase.Query("SELECT CntctCode, U_BOY_18_UNSUB, U_BOY_18_BOUNCE FROM OCPR WHERE CntctCode IN (901, 902, 903) ORDER BY CntctCode").Rows;
            Assert.Equal("Y", flags[0][1].ToString());
            Assert.Equal("Y", flags[1][2].ToString());
            Assert.Equal("N", flags[2][1].ToString());
            Assert.Equal("N", flags[2][2].ToString());
            Assert.Contains(messages, m => m.StartsWith("Sync done"));
        }
    }
}
