/*
 * Opens the bounce report, the unsubscribe report and the campaign statistics through their menus,
 * and checks what they show against activity set up in the mailing-list service's store. Each test
 * creates a list and subscribes two addresses held by contacts of one partner. It then gives only
 * one of them a bounce, an unsubscribe or activity, and asserts that the report lists that address
 * and not the other. Filtered reads, as XML, the event filter the add-on registered with the
 * client.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using B1MailChimp.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1MailChimp.Tests
{
    /// <summary>The bounce and unsubscribe reports and the campaign statistics.</summary>
    public class ReportTests : HostTest
    {
        public ReportTests(StartedHost host) : base(host)
        {
        }

        /// <summary>Whether the add-on asked the client for the events of this type on this form type.</summary>
        private bool Filtered(BoEventTypes type, string formType)
        {
            // Looks for an event element whose type attribute equals the enum's numeric value and
            // which holds a form element with this form type as form_id.
            return XDocument.Parse(App.GetFilter().GetAsXML()).Descendants("event")
                .Any(e => (int)e.Attribute("type") == (int)type && e.Descendants("form").Any(f => (string)f.Attribute("form_id") == formType));
        }

        [Fact]
        public void The_bounce_report_flags_and_lists_the_contacts_whose_address_bounced()
        {
            var listId = NewList();
            var gone = NewEmail("gone");
            var ok = NewEmail("ok");
            // Status cleaned is the service's state for a bounced address; ok stays subscribed as
            // the contrast.
            Subscribe(listId, gone, "cleaned");
            Subscribe(listId, ok);
            var goneContact = AddContact("C6", gone);
            AddContact("C6", ok);

            // Running the report is expected to also write Y into the contact's U_BOY_18_BOUNCE in
            // OCPR, which the last assertion reads straight from the database.
            Menu("BOY_18_BOUNCR");

            var form = Last(ReportForm.FormType);
            Assert.Equal("Bounce report", form.Title);
            Assert.True(RowOf(form, "BOY_18_01", "BOY_18_01c", gone) >= 0);
            Assert.Equal(-1, RowOf(form, "BOY_18_01", "BOY_18_01c", ok));
            Assert.Equal("Y", Query("SELECT U_BOY_18_BOUNCE FROM OCPR WHERE CntctCode = " + goneContact).Rows[0][0]);
        }

        [Fact]
        public void The_unsubscribe_report_lists_the_contacts_who_left_the_chosen_list_with_their_reason()
        {
            var listId = NewList();
            var left = NewEmail("left");
            var stays = NewEmail("stays");
            Subscribe(listId, left);
            Subscribe(listId, stays);
            AddContact("C7", left);
            AddContact("C7", stays);
            // The unsubscribe is tied to a sent campaign and carries a reason, which the report
            // shows in column BOY_18_01d.
            var campaign = Store.AddCampaign(listId, "Spring", "Spring news");
            Store.SendCampaign(campaign);
            Store.Unsubscribe(campaign, left, "Too many mails");

            Menu("BOY_18_UNSUBR");
            var form = Last(ReportForm.FormType);
            Assert.Equal("Unsubscribe report", form.Title);
            // Picking a list in BOY_CB1 is how this report gets filled, and that pick reaches the
            // module only if the add-on registered combo-select events for this form type.
            Assert.True(Filtered(BoEventTypes.et_COMBO_SELECT, ReportForm.FormType));
            Pick(form, "BOY_CB1", "BOY_U1", listId);

            var row = RowOf(form, "BOY_18_01", "BOY_18_01c", left);
            Assert.Equal("Too many mails", form.DataTables["BOY_18_01"].GetValueAsString("BOY_18_01d", row));
            Assert.Equal(-1, RowOf(form, "BOY_18_01", "BOY_18_01c", stays));
        }

        [Fact]
        public void The_statistics_show_what_the_partners_contacts_did_with_the_chosen_campaign()
        {
            var listId = NewList();
            var reader = NewEmail("reader");
            var leaver = NewEmail("leaver");
            Subscribe(listId, reader);
            Subscribe(listId, leaver);
            AddContact("C8", reader);
            AddContact("C8", leaver);
            var campaign = Store.AddCampaign(listId, "Autumn", "Autumn news");
            Store.SendCampaign(campaign);
            // The reader opens and clicks while the leaver unsubscribes, so the plain view and the
            // unsubscribes filter below show different rows.
            Store.RecordActivity(campaign, reader, "open");
            Store.RecordActivity(campaign, reader, "click", "http://shop.example.com/offer");
            Store.Unsubscribe(campaign, leaver, "Not interested");

            Menu("BOY_18_STATS");
            var form = Last(MailChimpStatisticsForm.FormType);
            // Pressing BOY_B2 before any campaign is chosen only gives the Choose campaign status.
            // The combo is then expected to offer the campaign under its ID, with its name as the
            // description.
            Press(form, "BOY_B2");
            Assert.Contains("Choose campaign", App.StatusBarTexts);

            Assert.Equal("Autumn", ((ComboBox)App.Forms.Item(form.UniqueID).Items.Item("BOY_CB1").Specific).ValidValues.Item(campaign).Description);
            form.UserDatasources["BOY_UDS5"].ValueAsString = campaign;
            Press(form, "BOY_B2");
            var rows = form.DataTables["BOY_DT2"];
            // Each row is joined as address, action and detail. An open has an empty detail, hence
            // the trailing space in reader + " open ".
            var shown = Enumerable.Range(0, rows.Rows.Count).Select(i => rows.GetValueAsString("BOY_DT2b", i) + " " + rows.GetValueAsString("BOY_DT2d", i) + " " + rows.GetValueAsString("BOY_DT2e", i)).ToList();
            Assert.Contains(reader + " open ", shown);
            Assert.Contains(reader + " click http://shop.example.com/offer", shown);
            // Column BOY_DT2a carries the partner's name, which AddContact sets to Company plus
            // the card code.
            Assert.Equal("Company C8", rows.GetValueAsString("BOY_DT2a", 0));

            // With the unsubscribes filter only the contacts who left through the campaign are shown, with their reason.
            form.UserDatasources["BOY_UDS11"].ValueAsString = "Y";
            // The checkbox is pressed after its data source is set to Y, and BOY_B2 then runs the
            // query again. The rows variable still refers to the same data table, so it shows the
            // refilled rows.
            Press(form, "BOY_CK6");
            Press(form, "BOY_B2");
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal(leaver, rows.GetValueAsString("BOY_DT2b", 0));
            Assert.Equal("Not interested", rows.GetValueAsString("BOY_DT2e", 0));
        }
    }
}
