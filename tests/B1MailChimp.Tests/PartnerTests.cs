/*
 * Drives the module's handling of the business partner window on the shared host. Each test seeds
 * a list at the mailing-list service and a contact in the database, builds the partner window by
 * hand with OpenPartner, and then fires combo-select events at the window's MailChimp button or at
 * the contacts matrix. The assertions read both sides: the member records in the service's store,
 * and the values the module wrote into the window's matrix or status bar. The tests rely on
 * HostTest clearing lists, campaigns and texts first, and on OpenPartner sending form load before
 * the matrix exists.
 */
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Control;
using B1MailChimp.Model;
using B1MailChimp.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1MailChimp.Tests
{
    /// <summary>The business partner window (134): its MailChimp button and the contact's unsubscribe field.</summary>
    public class PartnerTests : HostTest
    {
        public PartnerTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// The client's business partner window showing the partner with its one contact person (the form-load event
        /// reaches the module while the window is built).
        /// </summary>
        private B1Form OpenPartner(string cardCode)
        {
            // The window is put together in steps. The data sources, the contact-persons button
            // and the code field come first, then the form-load event, so the module's load
            // handler runs against a form that has no matrix 107 yet.
            var form = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Sizable, 600, 400, true);
            form.DBDatasources.Add("OCRD");
            form.DBDatasources.Add("OCPR");
            form.Buttons.Add("115", "Contact persons");
            form.EditTexts.Add("5", "Code", "OCRD", "CardCode");
            Item(form, BoEventTypes.et_FORM_LOAD, "", true);
            form.Matrixes.Add("107", 500, 200, BoMatrixSelect.ms_Auto);
            // The columns are defined through the client's Matrix object, fetched by the form's
            // unique ID, so each one gets a real DataBind to OCPR.
            var matrix = (Matrix)App.Forms.Item(form.UniqueID).Items.Item("107").Specific;
            // Each entry reads "column UID:OCPR field", so "8:E_MailL" makes column 8 bound to
            // E_MailL. The two U_ entries become Y/N combo boxes and the others become edit
            // fields.
            foreach (var column in new[] { "1:Name", "8:E_MailL", "U_BOY_18_UNSUB:U_BOY_18_UNSUB", "U_BOY_18_BOUNCE:U_BOY_18_BOUNCE" })
            {
                var flag = column.StartsWith("U_");
                var added = matrix.Columns.Add(column.Split(':')[0], flag ? BoFormItemTypes.it_COMBO_BOX : BoFormItemTypes.it_EDIT);
                added.DataBind.SetBound(true, "OCPR", column.Split(':')[1]);
                if (flag)
                {
                    added.ValidValues.Add("Y", "Yes");
                    added.ValidValues.Add("N", "No");
                }
            }
            // Both data sources are filtered by the card code, so OCPR holds only this partner's
            // contacts. In these tests each partner has one contact, which lands on matrix row 1.
            form.DBDatasources["OCRD"].Query(new B1Conditions("CardCode", cardCode));
            form.DBDatasources["OCPR"].Query(new B1Conditions("CardCode", cardCode));
            form.Matrixes["107"].LoadFromDataSource();
            // OK mode is set after loading because the properties entry refuses to open in any
            // other mode, as the interests test shows.
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        /// <summary>Chooses an entry of the window's MailChimp button.</summary>
        private void MailChimpButton(B1Form form, string entry)
        {
            ((ButtonCombo)App.Forms.Item(form.UniqueID).Items.Item("BOY_04_6").Specific).Select(entry, BoSearchKey.psk_ByValue);
            // Select sets the chosen entry on the button combo. Only the after pass of the
            // combo-select event is sent, with no before pass.
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_04_6", false);
        }

        /// <summary>
        /// Sends the after pass of a combo select on column U_BOY_18_UNSUB, row 1, with ItemChanged
        /// set. It returns BubbleEvent, so false means the module refused the change.
        /// </summary>
        private bool ChangeUnsubscribed(B1Form form)
        {
            return Item(form, BoEventTypes.et_COMBO_SELECT, "107", false, "U_BOY_18_UNSUB", 1, true);
        }

        [Fact]
        public void Synchronizing_the_selected_contact_sends_its_mapped_fields_and_shows_its_state()
        {
            var listId = NewList();
            Store.AddMergeField(listId, "FNAME", "First name", "text", false);
            // Maps the list's FNAME to the contact person's FirstName column, so the refresh
            // should send "Clara" as that merge field.
            MergeTagsMapperController.Instance.UpdateMergeTags(new List<MergeTagMap> { new MergeTagMap(listId, "FNAME", MergeTagMap.TableType.ContactPerson, "FirstName") }, listId);
            var clara = NewEmail("clara");
            Subscribe(listId, clara);
            AddContact("P1", clara, "Clara");
            var partner = OpenPartner("P1");

            // After BOY_04_8 the module is expected to write the member's bounce and unsubscribe
            // state back into matrix row 1, both N for a subscribed member.
            MailChimpButton(partner, "BOY_04_8");

            Assert.Contains("Refresh completed", App.StatusBarTexts);
            Assert.Equal("Clara", Member(listId, clara).MergeFields["FNAME"]);
            Assert.Equal("N", partner.Matrixes["107"].Columns["U_BOY_18_BOUNCE"].GetValueAsString(1));
            Assert.Equal("N", partner.Matrixes["107"].Columns["U_BOY_18_UNSUB"].GetValueAsString(1));
        }

        [Fact]
        public void A_list_mapped_only_by_sql_sends_the_value_of_its_query()
        {
            var listId = NewList();
            Store.AddMergeField(listId, "FNAME", "First name", "text", false);
            // Contact@ must be replaced by the contact's CntctCode for this query to return Fiona,
            // which is what the member is expected to receive.
            MergeTagsMapperController.Instance.UpdateMergeTags(new List<MergeTagMap> { new MergeTagMap(listId, "FNAME", MergeTagMap.TableType.Sql, "SELECT FirstName FROM OCPR WHERE CntctCode = Contact@") }, listId);
            var fiona = NewEmail("fiona");
            Subscribe(listId, fiona);
            AddContact("P4", fiona, "Fiona");
            var partner = OpenPartner("P4");

            MailChimpButton(partner, "BOY_04_8");

            Assert.Contains("Refresh completed", App.StatusBarTexts);
            Assert.Equal("Fiona", Member(listId, fiona).MergeFields["FNAME"]);
        }

        [Fact]
        public void The_properties_of_the_selected_contact_open_and_save_the_interests_chosen()
        {
            var listId = NewList();
            var topics = Store.AddInterestCategory(listId, "Topics", "checkboxes");
            var news = Store.AddInterest(listId, topics, "News");
            var offers = Store.AddInterest(listId, topics, "Offers");
            var dina = NewEmail("dina");
            // Dina is subscribed with only News set, so the properties window should open with
            // News ticked and Offers not.
            MemberController.Instance.AddOrUpdateMember(new MemberSubscribeAndUpdate(listId, dina, new Dictionary<string, object>(), new Dictionary<string, object> { { news, true } }));
            AddContact("P2", dina);
            var partner = OpenPartner("P2");

            // Only in OK mode.
            partner.Mode = BoFormMode.fm_UPDATE_MODE;
            MailChimpButton(partner, "BOY_04_7");
            Assert.Contains("Properties window is only available in ok mode", App.StatusBarTexts);
            partner.Mode = BoFormMode.fm_OK_MODE;
            MailChimpButton(partner, "BOY_04_7");

            // BOY_18_2 and BOY_18_1 hold the list ID and the address the window was opened for.
            var properties = Last(PropertiesForm.FormType);
            Assert.Equal(listId, properties.UserDatasources["BOY_18_2"].ValueAsString);
            Assert.Equal(dina, properties.UserDatasources["BOY_18_1"].ValueAsString);
            // Picking a checkbox category fills data table BOY_18_19 with its interests: column a
            // holds the name and column b the Y/N tick.
            Pick(properties, "BOY_18_16", "BOY_18_5", topics);
            Assert.Equal("Y", properties.DataTables["BOY_18_19"].GetValueAsString("BOY_18_19b", RowOf(properties, "BOY_18_19", "BOY_18_19a", "News")));
            properties.DataTables["BOY_18_19"].SetValue("BOY_18_19b", RowOf(properties, "BOY_18_19", "BOY_18_19a", "Offers"), "Y");
            // Switching to update mode before pressing 1 makes the press a save. The save should
            // keep News and add Offers.
            properties.SwitchToUpdate();
            Press(properties, "1");

            Assert.True(Member(listId, dina).Interests[news]);
            Assert.True(Member(listId, dina).Interests[offers]);
        }

        [Fact]
        public void A_single_choice_group_left_without_a_choice_gets_no_interest_of_the_group_shown_before()
        {
            var listId = NewList();
            var size = Store.AddInterestCategory(listId, "Size", "dropdown");
            var large = Store.AddInterest(listId, size, "Large");
            var colour = Store.AddInterestCategory(listId, "Colour", "radio");
            Store.AddInterest(listId, colour, "Red");
            var gina = NewEmail("gina");
            Subscribe(listId, gina);
            AddContact("P5", gina);
            MailChimpButton(OpenPartner("P5"), "BOY_04_7");
            var properties = Last(PropertiesForm.FormType);

            Pick(properties, "BOY_18_16", "BOY_18_5", size);
            // In a single-choice category the choice goes through combo BOY_18_19 and data source
            // BOY_18_20, not through ticks in the data table.
            Pick(properties, "BOY_18_19", "BOY_18_20", large);
            Pick(properties, "BOY_18_16", "BOY_18_5", colour);
            properties.SwitchToUpdate();
            Press(properties, "1");

            // Only Large ends up true. Moving on to Colour and leaving it without a choice sets
            // none of Colour's interests and keeps the Large pick made in Size.
            Assert.Equal(new[] { large }, Member(listId, gina).Interests.Where(x => x.Value).Select(x => x.Key));
        }

        [Fact]
        public void Setting_a_contact_unsubscribed_asks_first_then_unsubscribes_it_from_its_lists()
        {
            var listId = NewList();
            var emma = NewEmail("emma");
            Subscribe(listId, emma);
            AddContact("P3", emma);
            var partner = OpenPartner("P3");

            // Answer 2 is queued for the confirmation box. With it the change is refused
            // (BubbleEvent false) and the member stays subscribed. The second call has no queued
            // answer, and the test expects it to go through.
            App.MessageBoxAnswers.Enqueue(2);
            Assert.False(ChangeUnsubscribed(partner));
            Assert.Contains("Are you sure you want to unsubscribe the selected contact person", App.MessageBoxTexts);
            Assert.Equal("subscribed", Member(listId, emma).Status);

            Assert.True(ChangeUnsubscribed(partner));
            Assert.Equal("unsubscribed", Member(listId, emma).Status);

            // Subscribing again is the contact's own business.
            partner.DBDatasources["OCPR"].SetValue("U_BOY_18_UNSUB", "Y");
            // With the contact's field already Y, a further change counts as resubscribing. It is
            // refused with a status-bar message rather than a box.
            Assert.False(ChangeUnsubscribed(partner));
            Assert.Contains("You cannot reubscribe a contact person he or she will have to do it manually", App.StatusBarTexts);
        }
    }
}
