/*
 * Tests of the MailChimp configuration window and of the module's upgrade step, run on the shared
 * started host. OpenConfiguration opens the window through its menu entry. Type enters values
 * through Replay and then sets update mode by hand, since that is the client's part. Saving with
 * "1" stores the API key in the Setup row (read back by StoredKey) and the server run as a
 * recurring schedule keyed by the configuration id. Other buttons clear the member cache, start a
 * manual sync or open the merge-tag mapper.
 */
using System;
using System.Linq;
using B1MailChimp.Control;
using B1MailChimp.View;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using SBO.UI;
using Shared.Control;
using Xunit;

namespace B1MailChimp.Tests
{
    /// <summary>The configuration window: API key and server run, clear cache, manual sync, merge-tag mapping; the upgrade step.</summary>
    public class ConfigurationTests : HostTest
    {
        public ConfigurationTests(StartedHost host) : base(host)
        {
        }

        private B1Form OpenConfiguration()
        {
            Menu("BOY_18_CONFIG");
            return Last(ConfigurationForm.FormType);
        }

        /// <summary>Types into an item of the form as the user does (the client then puts the form in update mode).</summary>
        private void Type(B1Form form, string itemUid, string value)
        {
            // Replay's set command takes the form's unique id, the item id and the value,
            // separated by spaces.
            Replay.Run(App, new[] { "set " + form.UniqueID + " " + itemUid + " " + value });
            form.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        private static string StoredKey()
        {
            return Query("SELECT U_BOY_18_APIKEY FROM [@BOY_18_CONFIG] WHERE Code = 'Setup'").Rows[0][0].ToString();
        }

        [Fact]
        public void The_api_key_and_the_server_run_are_saved_from_the_configuration_window()
        {
            // The key is cleared and the cache refreshed, so the window starts without a stored
            // key.
            Query("UPDATE [@BOY_18_CONFIG] SET U_BOY_18_APIKEY = '' WHERE Code = 'Setup'");
            ConfigurationController.Instance.RefreshCache();
            // The list is created before saving so that the manager built from the saved key can
            // list it.
            var listId = NewList();
            var form = OpenConfiguration();

            Type(form, "BOY_01", StartedHost.ApiKey);
            Type(form, "BOY_14", "Y");
            // Hour 2 and minute 30 give a server run at 02:30, which the schedule checks below
            // expect.
            Type(form, "BOY_07", "2");
            Type(form, "BOY_08", "30");
            Type(form, "BOY_10", "errors@example.com");
            Assert.True(Press(form, "1"));

            Assert.Equal(StartedHost.ApiKey, StoredKey());
            Assert.Contains(ConfigurationController.Instance.GetManager().GetLists(null).Lists, l => l.Id == listId);
            // The schedule is looked up by the configuration's id.
            var schedule = new RecurringScheduleController().Get(ConfigurationController.Instance.GetConfiguration().ConfigurationId);
            Assert.Equal("B1 MailChimp", schedule.Name);
            Assert.Equal(2, schedule.StartDate.Hour);
            Assert.Equal(30, schedule.StartDate.Minute);
            Assert.Equal("errors@example.com", schedule.ErrorEmail);
        }

        [Fact]
        public void A_server_run_time_that_is_no_time_of_day_is_refused()
        {
            var form = OpenConfiguration();

            Type(form, "BOY_01", "other-key-dc7");
            Type(form, "BOY_14", "Y");
            // Hour 25 is no time of day, so the save is refused.
            Type(form, "BOY_07", "25");

            Assert.False(Press(form, "1"));
            Assert.Contains("Invalid server run time", App.StatusBarTexts);
            // The stored key is still the host's key, so the refused save wrote nothing.
            Assert.Equal(StartedHost.ApiKey, StoredKey());
        }

        [Fact]
        public void Clear_cache_makes_the_next_read_fetch_the_members_again()
        {
            var listId = NewList();
            Subscribe(listId, NewEmail("first"));
            Assert.Single(MemberController.Instance.MembersSubscribed(listId));
            Subscribe(listId, NewEmail("second"));
            // The member list is cached, so the second subscriber is not seen yet.
            Assert.Single(MemberController.Instance.MembersSubscribed(listId));

            Press(OpenConfiguration(), "BOY_04");

            Assert.Contains("Cache cleared", App.StatusBarTexts);
            // After BOY_04 clears the cache, the next read fetches both members.
            Assert.Equal(2, MemberController.Instance.MembersSubscribed(listId).Count);
        }

        [Fact]
        public void The_manual_sync_flags_unsubscribed_and_bounced_contacts()
        {
            var listId = NewList();
            var unsubscribed = NewEmail("un");
            var cleaned = NewEmail("gone");
            var subscribed = NewEmail("ok");
            Subscribe(listId, unsubscribed, "unsubscribed");
            Subscribe(listId, cleaned, "cleaned");
            Subscribe(listId, subscribed);
            var contacts = new[] { AddContact("C1", unsubscribed), AddContact("C1", cleaned), AddContact("C1", subscribed) };

            // BOY_05 asks for confirmation, then runs the sync until the completion status
            // appears, which WaitForStatus waits for.
            Press(OpenConfiguration(), "BOY_05");

            Assert.Contains("Are you sure you want to synchronize", App.MessageBoxTexts);
            Assert.True(WaitForStatus("Mail chimp synchronization complete"));
            // The rows are sorted by contact code, which the checks below take to follow the order
            // in which the contacts were added.
            var flags = Query("SELECT U_BOY_18_UNSUB, U_BOY_18_BOUNCE FROM OCPR WHERE CntctCode IN (" + string.Join(",", contacts) + ") ORDER BY CntctCode").Rows;
            // Unsubscribed gives U_BOY_18_UNSUB "Y", cleaned gives U_BOY_18_BOUNCE "Y", and a
            // subscribed contact gets neither.
            Assert.Equal(new object[] { "Y", "N" }, flags[0].ItemArray);
            Assert.Equal(new object[] { "N", "Y" }, flags[1].ItemArray);
            Assert.Equal(new object[] { "N", "N" }, flags[2].ItemArray);
        }

        [Fact]
        public void The_merge_tag_button_opens_the_mapper_which_checks_and_saves_the_mapped_fields()
        {
            var listId = NewList();
            Store.AddMergeField(listId, "FNAME", "First name", "text", false);
            Store.AddMergeField(listId, "CITY", "City", "text", false);
            var contact = AddContact("C2", NewEmail("mapped"), "Berit");

            Press(OpenConfiguration(), "BOY_06");
            var mapper = Last(MergeTagsMapperForm.FormType);
            Pick(mapper, "BOY_6", "BOY_7", listId);
            var fname = RowOf(mapper, "BOY_2", "BOY_3", "FNAME");
            var city = RowOf(mapper, "BOY_2", "BOY_3", "CITY");
            // A "-1" in BOY_4 marks a merge tag that is not mapped yet.
            Assert.Equal("-1", mapper.DataTables["BOY_2"].GetValueAsString("BOY_4", city));

            var rows = mapper.DataTables["BOY_2"];
            rows.SetValue("BOY_4", city, "1");
            rows.SetValue("BOY_5", city, "City Name");
            // Validating the field column with a name that is not a field of the chosen table
            // shows a message box naming it.
            Item(mapper, BoEventTypes.et_VALIDATE, "BOY_1", true, "BOY_5", city, true);
            Assert.Contains("Invalid field name supplied: City Name", App.MessageBoxTexts);

            // Setting CITY back to "-1" and mapping only FNAME leaves a single valid mapping,
            // which validates without any message.
            rows.SetValue("BOY_4", city, "-1");
            rows.SetValue("BOY_4", fname, "2");
            rows.SetValue("BOY_5", fname, "FirstName");
            App.MessageBoxTexts.Clear();
            Item(mapper, BoEventTypes.et_VALIDATE, "BOY_1", true, "BOY_5", fname, true);
            Assert.Empty(App.MessageBoxTexts);
            mapper.SwitchToUpdate();
            Press(mapper, "1");

            var stored = Query("SELECT U_BOY_18_MERGETAG, U_BOY_18_TABLE, U_BOY_18_FIELD FROM [@BOY_18_MERGETAGS] WHERE U_BOY_18_LIST = @p0", "@p0", listId).Rows;
            Assert.Single(stored);
            // Only the mapped tag is stored: one row holding the tag, table "2" and field
            // "FirstName".
            Assert.Equal(new object[] { "FNAME", "2", "FirstName" }, stored[0].ItemArray);
            // The stored mapping fills FNAME for the contact with the first name it was added
            // with.
            Assert.Equal("Berit", MergeTagsMapperController.Instance.GetMergeTagsForEmail(listId, contact)["FNAME"]);
        }

        /// <summary>Types the SQL login into the credentials form and saves it, as a user does.</summary>
        private void StoreCredentials(string password)
        {
            DatabaseInformationInternalForm.OpenForm();
            var form = "type:" + DatabaseInformationInternalForm.FormType + " ";
            // BOY_11 is pressed before the login and password are set, then update mode is set by
            // hand before the save button is pressed.
            Replay.Run(App, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + StartedHost.SqlLogin, "set " + form + "BOY_4 " + password });
            App.Forms.GetForm(DatabaseInformationInternalForm.FormType, 1).Mode = BoFormMode.fm_UPDATE_MODE;
            Replay.Run(App, new[] { "press " + form + "1" });
        }

        [Fact]
        public void The_upgrade_moves_the_schedule_of_the_server_component_into_the_company()
        {
            // A random 8-character id keeps this run's schedule apart from any schedule stored
            // before.
            var configurationId = "MC-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var configuration = ConfigurationController.Instance.GetConfiguration();
            ConfigurationController.Instance.UpdateConfiguration(new Model.Configuration(configuration.ApiKey, true, configurationId, false));
            var changed = false;

            // Without a login the server can't be reached: the user is told to move the schedule by hand.
            StoreCredentials("not-the-password");
            // With a wrong password, the upgrade from 2015.0.2 to 2015.0.3 cannot reach the server
            // and tells the user to move the schedule by hand.
            Host.Module.EventUpgrade(new Version(2015, 0, 2), new Version(2015, 0, 3), ref changed);
            Assert.Contains(App.MessageBoxTexts, m => m.StartsWith("Could not migrate Mailchimp Schedule configurations"));

            StoreCredentials(StartedHost.SqlPassword);
            var connection = VELREVIK.Control.DatabaseController.ConnectToDatabase(
                new VELREVIK.Model.DatabaseInformation(StartedHost.SqlLogin, StartedHost.SqlPassword, Host.SqlServer.DataSource, false), false);
            // IF NOT EXISTS keeps one Company row per database, however often this code runs.
            var register = new System.Data.SqlClient.SqlCommand("IF NOT EXISTS (SELECT 1 FROM Company WHERE DatabaseName = @d) INSERT INTO Company (Username, Password, DatabaseName) VALUES ('manager', 'x', @d)", connection);
            register.Parameters.AddWithValue("@d", SBO.DI.Connection.SboCompany.CompanyDB);
            VELREVIK.Control.DatabaseController.ExecuteSqlCommand(register);
            // The server-side schedule is tied to the company and to the configuration id set
            // above, so the upgrade can find it.
            ScheduleController.InsertSchedule(new global::Shared.Model.ScheduleModel(null, "Nightly MailChimp", "B1 MailChimp", global::Shared.Model.RecuringTypeEnum.Day, global::Shared.Model.EndTypeEnum.NoEndDate,
                new DateTime(2024, 1, 1, 3, 15, 0), new DateTime(2030, 12, 31), 1, true, true, true, true, true, false, false, 0,
                ScheduleController.GetCompanyId(), "ok@example.com", "errors@example.com", configurationId, @"\Components\B1MailChimp\B1MailChimpComponent.exe", false, 0));

            // The second upgrade runs with the working login.
            Host.Module.EventUpgrade(new Version(2015, 0, 2), new Version(2015, 0, 3), ref changed);

            // The schedule is found under the same configuration id, with its name, start date and
            // error email unchanged.
            var moved = new RecurringScheduleController().Get(configurationId);
            Assert.Equal("Nightly MailChimp", moved.Name);
            Assert.Equal(new DateTime(2024, 1, 1, 3, 15, 0), moved.StartDate);
            Assert.Equal("errors@example.com", moved.ErrorEmail);
        }
    }
}
