/*
 * Tests for the help system on the business partner window. The constructor clears the entries,
 * refreshes the cache and switches the feature on. AddEntry opens the entry window from the
 * right-click menu of name field 7 and fills in description and text. Each test saves with BOY_B1,
 * then loads a fresh partner window to see how the entry is shown.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The help system: an entry is written on a right-clicked field through the entry window; the
    /// partner window then shows it as a help button or as a right-click entry, both opening the
    /// sidebar with the text.
    /// </summary>
    [Collection("StandInHost")]
    public class HelpSystemTests : ToolboxTest
    {
        public HelpSystemTests(HostFixture host) : base(host)
        {
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_HELP_ENTRY]");
            // The cache is refreshed after the delete, so no entry from an earlier test is shown.
            Control.HelpSystemConfigurationController.RefreshCache();
            Configure("U_BOY_USEHELPSYSTEM = 'Y'");
            // 15874: the client's "help information" display switch, on.
            App.Menus.Item("15874").Checked = true;
        }

        private static B1Form Partner()
        {
            var partner = ClientForm("134", "Business Partner Master Data");
            partner.UserDatasources.Add("U7", BoDataType.dt_SHORT_TEXT, 100);
            // Label 6 is linked to field 7, whose caption becomes the entry's starting
            // description.
            partner.StaticTexts.Add("6", "Name", 80).LinkTo("7");
            partner.EditTexts.Add("7", "Name", "U7", 100);
            // A fixed left edge makes the help button's expected position depend only on field 7.
            partner.Items["7"].Left = 100;
            return partner;
        }

        /// <summary>Right-click on the name field, choose "Add help information", fill in the entry window.</summary>
        private B1Form AddEntry(B1Form partner, string description, string text)
        {
            // The menu entry exists only between the before- and after-action right-clicks, so the
            // menu call falls between them.
            RightClick(partner, "7", after: false);
            Menu("BOY_HELPSYSTEM_ENTRY_ADD", partner);
            RightClick(partner, "7");
            var entry = Opened(View.HelpSystemEntryForm.FormType);
            // The description starts as the caption of the field's label.
            Assert.Equal("Name", entry.EditTexts["BOY_E2"].ValueAsString);
            entry.EditTexts["BOY_E2"].ValueAsString = description;
            entry.EditTexts["BOY_E3"].ValueAsString = text;
            return entry;
        }

        [Fact]
        public void A_saved_help_entry_shows_as_a_button_beside_its_field_that_opens_the_sidebar()
        {
            var entry = AddEntry(Partner(), "Partner name", "The name printed on documents.");
            // Saving stores the entry under button UID BOY_HS1 for form 134 and item 7, then
            // closes the entry window.
            Press(entry, "BOY_B1");

            Assert.Equal("BOY_HS1", Scalar("SELECT U_BOY_HEUID FROM [@BOY_HELP_ENTRY] WHERE U_BOY_FORMTYPE = '134' AND U_BOY_RELITEM = '7'"));
            Assert.False(B1Form.IsFormOpen(entry.UniqueID));

            var partner = Partner();
            Load(partner);
            var button = partner.Items["BOY_HS1"];
            // The button starts one unit to the right of field 7's right edge.
            Assert.Equal(partner.Items["7"].Left + partner.Items["7"].Width + 1, button.Left);

            Press(partner, "BOY_HS1");
            var sidebar = Opened(View.HelpSystemHelpSidebarForm.FormType);
            Assert.Equal("Partner name", sidebar.StaticTexts["BOY_S1"].ItemValue);
            Assert.Equal("The name printed on documents.", sidebar.EditTexts["BOY_E1"].ValueAsString);
        }

        [Fact]
        public void A_right_click_help_entry_is_offered_in_the_context_menu_and_opens_the_sidebar()
        {
            var entry = AddEntry(Partner(), "Partner name", "The name printed on documents.");
            // The display type is chosen by the numeric value of RightClick, as the combo's values
            // are stored.
            entry.ComboBoxes["BOY_CB1"].SelectByValue(((int)Model.HelpSystemEntryDisplayTypes.RightClick).ToString());
            Press(entry, "BOY_B1");

            var partner = Partner();
            Load(partner);
            // A right-click entry puts no button on the window; it shows up only as menu entry
            // BOY_HS1.
            Assert.False(partner.InnerForm.Items.Cast<Item>().Any(x => x.UniqueID == "BOY_HS1"));

            RightClick(partner, "7", after: false);
            Assert.True(App.Menus.Exists("BOY_HS1"));
            Menu("BOY_HS1", partner);
            RightClick(partner, "7");

            Assert.Equal("The name printed on documents.", Opened(View.HelpSystemHelpSidebarForm.FormType).EditTexts["BOY_E1"].ValueAsString);
            Assert.False(App.Menus.Exists("BOY_HS1"));
        }

        [Fact]
        public void An_entry_without_text_is_not_saved()
        {
            // An empty text is refused with a status text; Scalar returns null because no row was
            // stored, and the entry window stays open.
            var entry = AddEntry(Partner(), "Partner name", "");

            Press(entry, "BOY_B1");

            Assert.Contains(App.StatusBarTexts, t => t.Contains("Description and text"));
            Assert.Null(Scalar("SELECT Code FROM [@BOY_HELP_ENTRY]"));
            Assert.True(B1Form.IsFormOpen(entry.UniqueID));
        }
    }
}
