/*
 * Tests the toolbox module's features on the partner window. Each test switches one feature on
 * with Configure and builds a partner window with Partner, sometimes adding items or matrices. It
 * then raises the client's events through the base class helpers. It checks item positions, field
 * values, the recorded status-bar and message-box texts, or rows of the StandInDatabase. All
 * classes in the StandInHost collection share one host, so xUnit runs these tests one after
 * another rather than in parallel.
 */
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The event features of the configuration's partner and item tabs, each switched on as the
    /// configuration window saves it and driven by the client's events on the partner or item
    /// window.
    /// </summary>
    [Collection("StandInHost")]
    public class PartnerFeatureTests : ToolboxTest
    {
        public PartnerFeatureTests(HostFixture host) : base(host)
        {
            // OCRD and ORDR are emptied on top of the base reset because several tests insert
            // partners and orders with fixed keys (C1, DocEntry 1 to 8). A row left over from
            // another test would change what the Scalar queries and the opened list return.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OCRD");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM ORDR");
        }

        /// <summary>The partner window on a partner's record (fields bound to OCRD as the client has them).</summary>
        private static B1Form Partner(string cardCode = "", BoFormMode mode = BoFormMode.fm_ADD_MODE)
        {
            // Builds a window of type 134 whose code, name, card type, e-mail and web-site fields
            // are bound to OCRD columns. This lets features that read the data source find the
            // values the test sets with SetValue.
            var partner = ClientForm("134", "Business Partner Master Data");
            var ocrd = partner.DBDatasources.Add("OCRD");
            // InsertRecord(0) gives the data source the row 0 that SetValue and every later
            // SetValue in the tests write to.
            ocrd.InsertRecord(0);
            ocrd.SetValue("CardCode", 0, cardCode);
            partner.EditTexts.Add("5", "Code", "OCRD", "CardCode", 100);
            partner.EditTexts.Add("7", "Name", "OCRD", "CardName", 100);
            // Name and card type are moved down to tops 30 and 50 so they do not sit on the code
            // field. The flag test places its picture relative to the card-type combo's right
            // edge.
            partner.Items["7"].Top = 30;
            var cardType = partner.ComboBoxes.Add("40", true, "OCRD", "CardType", 100);
            cardType.ValidValues.Add("C", "Customer");
            cardType.ValidValues.Add("S", "Vendor");
            cardType.ValidValues.Add("L", "Lead");
            partner.Items["40"].Top = 50;
            partner.EditTexts.Add("60", "E-Mail", "OCRD", "E_Mail", 150);
            partner.EditTexts.Add("394", "Web site", "OCRD", "IntrntSite", 150);
            // Item 1 is the button the tests press to add or update the partner.
            AddItem(partner, "1", BoFormItemTypes.it_BUTTON, 10, 370);
            // The mode is set after all items exist. OK mode stands for an existing partner, and
            // the default add mode for a new one.
            partner.Mode = mode;
            return partner;
        }

        [Fact]
        public void The_partner_window_shows_the_flag_of_the_partners_country_and_names_it_on_a_click()
        {
            // The DE row is replaced and CountryHelper reloaded, so the name shown on the click is
            // Germany whatever earlier tests left in OCRY.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OCRY WHERE Code = 'DE'");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRY (Code, Name, IsEC, AddrFormat, TaxIdDigts) VALUES ('DE', 'Germany', 'Y', 0, 0)");
            SBO.Businesslogic.CountryHelper.Refresh();
            // The installation's flag bitmaps, one per country code, in the add-on's resource folder.
            var flag = Path.Combine(SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder(), "de.bmp");
            // If the resource folder has no de.bmp, a two-byte file is written so the path exists.
            // The finally block deletes the file only when this test created it.
            var shipped = File.Exists(flag);
            if (!shipped) File.WriteAllBytes(flag, new byte[] { 0x42, 0x4D });
            try
            {
                Configure("U_BOY_BPFL = 'Y'");
                var partner = Partner("C1", BoFormMode.fm_OK_MODE);
                partner.DBDatasources["OCRD"].SetValue("Country", 0, "DE");

                // Load raises form load before and after. The flag picture must then sit 5 units
                // right of combo 40, at its Left plus Width plus 5.
                Load(partner);
                var picture = partner.Items["BOY_FLAG"];
                Assert.Equal(partner.Items["40"].Left + partner.Items["40"].Width + 5, picture.Left);

                // The picture is filled on the data-load event, not on form load. Both paths are
                // compared with backslashes so the separator style does not matter.
                FormData(partner, BoEventTypes.et_FORM_DATA_LOAD);
                Assert.Equal(flag.Replace('/', '\\'), partner.PictureBoxes["BOY_FLAG"].Picture.Replace('/', '\\'));

                // Pressing the picture writes the country's OCRY name to the status bar, and menu
                // 1282 on the window empties the picture again.
                Press(partner, "BOY_FLAG");
                Assert.Equal("Germany", App.StatusBarTexts.Last());

                Menu("1282", partner);
                Assert.Equal(string.Empty, partner.PictureBoxes["BOY_FLAG"].Picture);
            }
            finally
            {
                if (!shipped) File.Delete(flag);
            }
        }

        [Fact]
        public void Changed_payment_terms_are_written_to_the_partners_open_sales_orders_when_confirmed()
        {
            // Order 1 is open for C1, order 2 is closed for C1 and order 3 is open for C2, all
            // with GroupNum 1. Only order 1 is expected to take the new terms.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ORDR (DocEntry, DocNum, CardCode, DocStatus, GroupNum) VALUES (1, 1, 'C1', 'O', 1), (2, 2, 'C1', 'C', 1), (3, 3, 'C2', 'O', 1)");
            Configure("U_BOY_UPT = 'Y'");
            var partner = Partner("C1", BoFormMode.fm_OK_MODE);
            // Combo 75 is bound to OCRD GroupNum with values 1 and 4, and 4 is selected as the
            // changed terms.
            var terms = partner.ComboBoxes.Add("75", true, "OCRD", "GroupNum", 100);
            terms.ValidValues.Add("1", "30 days");
            terms.ValidValues.Add("4", "Cash");
            terms.SelectByValue("4");

            // The combo-select after event with itemChanged records the change. The press of
            // button 1 then brings exactly one message box, after which order 1 holds 4 and orders
            // 2 and 3 still hold 1.
            Raise(partner, BoEventTypes.et_COMBO_SELECT, "75", itemChanged: true);
            Press(partner, "1");

            Assert.Single(App.MessageBoxTexts);
            Assert.Equal("4", Scalar("SELECT GroupNum FROM ORDR WHERE DocEntry = 1"));
            Assert.Equal("1", Scalar("SELECT GroupNum FROM ORDR WHERE DocEntry = 2"));
            Assert.Equal("1", Scalar("SELECT GroupNum FROM ORDR WHERE DocEntry = 3"));
        }

        [Fact]
        public void After_adding_a_partner_the_window_goes_to_the_new_partner()
        {
            Configure("U_BOY_GTF = 'Y'");
            var partner = Partner("C77");

            // The data-add key XML carries CardCode C77, and the data source's code is blanked
            // right after. So the C77 found in field 5 after the press comes from the event key,
            // not from the window.
            FormData(partner, BoEventTypes.et_FORM_DATA_ADD, "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><BusinessPartnerParams><CardCode>C77</CardCode></BusinessPartnerParams>");
            partner.DBDatasources["OCRD"].SetValue("CardCode", 0, "");
            Press(partner, "1");

            Assert.Equal(BoFormMode.fm_FIND_MODE, partner.Mode);
            Assert.Equal("C77", partner.EditTexts["5"].ValueAsString);
        }

        [Fact]
        public void The_password_button_fills_a_password_of_the_configured_length_and_asks_before_replacing_one()
        {
            // Turns on the password feature and its button, with a password length of 12.
            Configure("U_BOY_PW = 'Y'", "U_BOY_PWB = 'Y'", "U_BOY_PWL = 12");
            var partner = Partner("C1", BoFormMode.fm_OK_MODE);
            // Field 185 is 120 wide and bound to a user data source, not to OCRD.
            partner.UserDatasources.Add("U185", BoDataType.dt_SHORT_TEXT, 50);
            partner.EditTexts.Add("185", "Password", "U185", 120);

            // On form load the field shrinks by the button's width and BOY_UP_1 is placed at or
            // right of the field's new right edge. For example, a 20-wide button leaves the field
            // 100 wide.
            Raise(partner, BoEventTypes.et_FORM_LOAD);
            Assert.Equal(120 - partner.Items["BOY_UP_1"].Width, partner.Items["185"].Width);
            Assert.True(partner.Items["BOY_UP_1"].Left >= partner.Items["185"].Left + partner.Items["185"].Width);
            Press(partner, "BOY_UP_1");
            var password = partner.EditTexts["185"].ValueAsString;
            Assert.Equal(12, password.Length);

            // Answer 2 is queued for the next message box. The Ctrl double-click on the already
            // filled field asks once, and with that answer the password is left unchanged.
            App.MessageBoxAnswers.Enqueue(2);
            Raise(partner, BoEventTypes.et_DOUBLE_CLICK, "185", true, modifiers: BoModifiersEnum.mt_CTRL);
            Assert.Single(App.MessageBoxTexts);
            Assert.Equal(password, partner.EditTexts["185"].ValueAsString);
        }

        [Fact]
        public void The_mail_and_website_buttons_hand_the_partners_addresses_on_and_warn_when_there_is_none()
        {
            Configure("U_BOY_EMB = 'Y'", "U_BOY_WEB = 'Y'", "U_BOY_WEBB = 'Y'");
            var partner = Partner("C1", BoFormMode.fm_OK_MODE);
            partner.DBDatasources["OCRD"].SetValue("E_Mail", 0, "sales@example.com");

            // Load places BOY_UP_3 right of the e-mail field 60 and BOY_UP_2 right of the web-site
            // field 394.
            Load(partner);
            Assert.True(partner.Items["BOY_UP_3"].Left >= partner.Items["60"].Left + partner.Items["60"].Width);
            Assert.True(partner.Items["BOY_UP_2"].Left >= partner.Items["394"].Left + partner.Items["394"].Width);

            // The address is handed to the desktop (which this host does not have); no warning.
            Press(partner, "BOY_UP_3");
            Assert.Empty(App.StatusBarTexts);

            // The web-site field was never set, so its button warns. Clearing the e-mail then
            // makes the mail button warn as well.
            Press(partner, "BOY_UP_2");
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith("No website"));
            partner.DBDatasources["OCRD"].SetValue("E_Mail", 0, "");
            Press(partner, "BOY_UP_3");
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith("No e"));
        }

        [Fact]
        public void Partners_and_items_marked_hidden_are_left_out_of_the_choose_lists_of_a_document()
        {
            Configure("U_BOY_HIDB = 'Y'", "U_BOY_HIDI = 'Y'");
            var order = ClientForm("139", "Sales Order");
            // Three choose lists are added with object types 2, 4 and 171. Only the first two are
            // expected to get a condition on U_BOY_TB_0, and the third none at all.
            order.ChooseFromLists.Add("2", "2");
            order.ChooseFromLists.Add("3", "4");
            order.ChooseFromLists.Add("4", "171");

            // The conditions are set in the before pass of form load, so no after pass is raised
            // here.
            Raise(order, BoEventTypes.et_FORM_LOAD, before: true);

            var chooseLists = order.InnerForm.ChooseFromLists;
            Assert.Contains("U_BOY_TB_0", chooseLists.Item("2").GetConditions().GetAsXML());
            Assert.Contains("U_BOY_TB_0", chooseLists.Item("3").GetConditions().GetAsXML());
            Assert.Equal(0, chooseLists.Item("4").GetConditions().Count);
        }

        [Fact]
        public void A_partner_without_a_contact_person_is_not_added_or_asks_first()
        {
            Configure("U_BOY_UMCP = 'Y'", "U_BOY_MCPT = 'E'");
            var partner = Partner("C1");
            // Matrix 112 holds one row whose column 1 is empty, and matrix 69 holds the rows B and
            // S in column 53.
            AddMatrix(partner, "112", new[] { "1" }, new[] { "" });
            AddMatrix(partner, "69", new[] { "53" }, new[] { "B" }, new[] { "S" });

            // With MCPT set to E, the before pass of the press cancels the bubble, so Press
            // returns false without an after pass. It leaves a status-bar text starting with
            // "Contact person".
            Assert.False(Press(partner, "1"));
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith("Contact person"));

            // With MCPT set to W, the same press asks once, and with answer 1 queued it bubbles
            // on.
            Configure("U_BOY_UMCP = 'Y'", "U_BOY_MCPT = 'W'");
            App.MessageBoxAnswers.Enqueue(1);
            Assert.True(Press(partner, "1"));
            Assert.Single(App.MessageBoxTexts);
        }

        [Fact]
        public void The_cursor_starts_in_the_name_of_a_partner_window()
        {
            Configure("U_BOY_SINB = 'Y'");
            var partner = Partner();

            // Form load moves the cursor to field 7, the name field.
            Raise(partner, BoEventTypes.et_FORM_LOAD);
            Assert.Equal("7", partner.InnerForm.ActiveItem);

            // The cursor is put on field 5 first so the check after menu 1281 shows that the menu
            // moves it back to 7.
            partner.InnerForm.ActiveItem = "5";
            Menu("1281", partner);
            Assert.Equal("7", partner.InnerForm.ActiveItem);
        }

        [Fact]
        public void An_address_copied_from_one_partner_is_pasted_into_another()
        {
            Configure("U_BOY_AD = 'Y'");
            var first = Partner("C1", BoFormMode.fm_OK_MODE);
            // Each window gets an item 69, which the right-clicks target, and a separate matrix
            // 178. The first matrix holds one address in columns 1, 2, 5 and 4, and the second an
            // empty row.
            AddItem(first, "69", BoFormItemTypes.it_MATRIX);
            AddMatrix(first, "178", new[] { "1", "2", "5", "4" }, new[] { "Main", "Street 1", "8000", "Aarhus C" });
            var second = Partner("C2", BoFormMode.fm_OK_MODE);
            AddItem(second, "69", BoFormItemTypes.it_MATRIX);
            var target = AddMatrix(second, "178", new[] { "1", "2", "5", "4" }, new[] { "", "", "", "" });

            // The before-only right-click adds menu BOY_TOOLBOX_ADSE, which is chosen on the first
            // window. The after right-click then removes the menu again.
            RightClick(first, "69", after: false);
            Assert.True(App.Menus.Exists("BOY_TOOLBOX_ADSE"));
            Menu("BOY_TOOLBOX_ADSE", first);
            RightClick(first, "69");
            Assert.False(App.Menus.Exists("BOY_TOOLBOX_ADSE"));

            // On the second window BOY_TOOLBOX_ADSI is chosen between the two right-click passes.
            // It writes the copied cells into row 1 of that window's matrix 178.
            RightClick(second, "69", after: false);
            Menu("BOY_TOOLBOX_ADSI", second);
            RightClick(second, "69");

            Assert.Equal("Street 1", target.Columns.Item("2").GetText(1));
            Assert.Equal("Aarhus C", target.Columns.Item("4").GetText(1));
        }

        [Fact]
        public void The_city_is_filled_from_the_postal_code_of_a_danish_address()
        {
            Configure("U_BOY_ZIP = 'Y'");
            var partner = Partner();
            // One address row: country DK, postal code 8000 and an empty city.
            var addresses = AddMatrix(partner, "178", new[] { "8", "5", "4" }, new[] { "DK", "8000", "" });

            // The before pass of validate on column 5, row 1 looks the postal code up and writes
            // the city. For example, 8000 gives Aarhus C in column 4.
            Raise(partner, BoEventTypes.et_VALIDATE, "178", true, colUid: "5", row: 1);
            Assert.Equal("Aarhus C", addresses.Columns.Item("4").GetText(1));

            // A postal code the table does not hold leaves the city as typed.
            addresses.Columns.Item("5").SetText(1, "0001");
            addresses.Columns.Item("4").SetText(1, "Somewhere");
            Raise(partner, BoEventTypes.et_VALIDATE, "178", true, colUid: "5", row: 1);
            Assert.Equal("Somewhere", addresses.Columns.Item("4").GetText(1));
        }

        [Fact]
        public void Updating_an_inactive_partner_lists_its_open_documents_and_service_calls()
        {
            // C1 is stored with validFor N and frozenFor Y. Order 7 is open and 8 closed; service
            // call 3 has status -3 and call 4 status -1.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, validFor, frozenFor) VALUES ('C1', 'Inactive Ltd', 'N', 'Y')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ORDR (DocEntry, DocNum, CardCode, DocStatus) VALUES (7, 1007, 'C1', 'O'), (8, 1008, 'C1', 'C')");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OSCL");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OSCL (callID, DocNum, customer, status) VALUES (3, 33, 'C1', -3), (4, 34, 'C1', -1)");
            Configure("U_BOY_BPSORE = 'Y'");
            var partner = Partner("C1", BoFormMode.fm_OK_MODE);

            // The after pass of the update event opens the related-entries window. Its table
            // BOY_D1 holds two rows: order DocNum 1007 first, then call DocNum 33. Closed order 8
            // and call 4 are left out.
            FormData(partner, BoEventTypes.et_FORM_DATA_UPDATE);

            var list = Opened(View.OpenRelatedItemAndBpEntries.FormType);
            var rows = list.DataTables["BOY_D1"];
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal(1007, rows.GetValueAsInteger("BOY_D1C", 0));
            Assert.Equal(33, rows.GetValueAsInteger("BOY_D1C", 1));

            // An active partner shows nothing.
            SAPbobsCOM.StandInDatabase.Query("UPDATE OCRD SET frozenFor = 'N' WHERE CardCode = 'C1'");
            // The first list is closed before the second update, so Opened can find only a window
            // that update opened, and with frozenFor N there is none.
            list.Close();
            FormData(partner, BoEventTypes.et_FORM_DATA_UPDATE);
            Assert.Null(Opened(View.OpenRelatedItemAndBpEntries.FormType));
        }
    }
}
