/*
 * Tests the toolbox features on sales-order, item, wizard, form-settings and main-menu windows.
 * Most tests switch one feature on with Configure and build the window with SalesOrder or
 * ClientForm plus AddItem and AddMatrix. They then raise form load, form data, press, focus or
 * menu events through the base class. Results are read from item visibility, folder captions,
 * combo and field values, the recorded output, BubbleEvent and the ORDR table. The constructor
 * empties ORDR because two tests insert orders with fixed DocEntry keys.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The remaining event features on document, item, wizard and settings windows, each switched on
    /// as the configuration window saves it.
    /// </summary>
    [Collection("StandInHost")]
    public class WindowFeatureTests : ToolboxTest
    {
        public WindowFeatureTests(HostFixture host) : base(host)
        {
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM ORDR");
        }

        /// <summary>
        /// A sales-order window of type 139 with one ORDR record, field 8 bound to DocNum, an item
        /// 3 and button 1. The mode is set last.
        /// </summary>
        private static B1Form SalesOrder(BoFormMode mode = BoFormMode.fm_OK_MODE)
        {
            var order = ClientForm("139", "Sales Order");
            order.DBDatasources.Add("ORDR").InsertRecord(0);
            order.EditTexts.Add("8", "No.", "ORDR", "DocNum", 60);
            AddItem(order, "3", BoFormItemTypes.it_COMBO_BOX, 300, 10);
            AddItem(order, "1", BoFormItemTypes.it_BUTTON, 10, 370);
            order.Mode = mode;
            return order;
        }

        [Fact]
        public void A_document_with_remarks_shows_the_remarks_icon_which_opens_them()
        {
            Configure("U_BOY_UOCR = 'Y'");
            var order = SalesOrder();

            // After form load before, BOY_REMARK exists but is hidden. It becomes visible only
            // after a data load finds a Header text.
            Raise(order, BoEventTypes.et_FORM_LOAD, before: true);
            Assert.False(order.Items["BOY_REMARK"].Visible);

            order.DBDatasources["ORDR"].SetValue("Header", 0, "Deliver to the back door");
            FormData(order, BoEventTypes.et_FORM_DATA_LOAD);
            Assert.True(order.Items["BOY_REMARK"].Visible);
            Assert.EndsWith("remark.bmp", order.PictureBoxes["BOY_REMARK"].Picture);

            // Pressing the icon leaves "[menu] 5943" in the output, and menu 1282 on the window
            // hides the icon again.
            Press(order, "BOY_REMARK");
            Assert.Contains("[menu] 5943", App.Output);

            Menu("1282", order);
            Assert.False(order.Items["BOY_REMARK"].Visible);
        }

        [Fact]
        public void The_attachments_tab_shows_how_many_attachments_the_record_has()
        {
            Configure("U_BOY_NUMATTACH = 'Y'");
            var order = SalesOrder();
            // The attachments tab is folder 1320002137 and its list is matrix 1320002138 with two
            // rows.
            var folder = (Folder)AddItem(order, "1320002137", BoFormItemTypes.it_FOLDER).Specific;
            folder.Caption = "Attachments";
            var attachments = AddMatrix(order, "1320002138", new[] { "1" }, new[] { "a.pdf" }, new[] { "b.pdf" });

            // Form load gives the caption a count of 0 before any data is read, and the data load
            // counts the matrix's two rows.
            Raise(order, BoEventTypes.et_FORM_LOAD, before: true);
            Assert.Equal("Attachments (0)", folder.Caption);

            FormData(order, BoEventTypes.et_FORM_DATA_LOAD);
            Assert.Equal("Attachments (2)", folder.Caption);

            // After a third row is added, pressing 1320002139 recounts to 3. A data-add event then
            // resets the count to 0.
            attachments.AddRow();
            Press(order, "1320002139");
            Assert.Equal("Attachments (3)", folder.Caption);

            FormData(order, BoEventTypes.et_FORM_DATA_ADD);
            Assert.Equal("Attachments (0)", folder.Caption);
        }

        [Fact]
        public void Entering_an_address_field_of_a_document_opens_the_address_editor_instead()
        {
            Configure("U_BOY_DISDOCADD = 'Y'");
            var order = SalesOrder();
            // Address field 92, a second field 226 and a 14-by-14 button 10002101 placed right
            // beside field 92.
            AddItem(order, "92", BoFormItemTypes.it_EXTEDIT, 10, 200, 150, 40);
            AddItem(order, "226", BoFormItemTypes.it_EDIT, 10, 260);
            AddItem(order, "10002101", BoFormItemTypes.it_BUTTON, 170, 200, 14, 14);
            // Field 92 is made active first so the got-focus event matches the window's state.
            order.InnerForm.ActiveItem = "92";

            Raise(order, BoEventTypes.et_GOT_FOCUS, "92");

            // The editor's button was clicked (the client opens the address editor on it).
            Assert.Equal("10002101", order.InnerForm.ActiveItem);
        }

        [Fact]
        public void Undo_is_blocked_on_the_add_ons_windows_only()
        {
            Configure("U_BOY_BLOCKUNDO = 'Y'");

            // The before pass of menu 769 is cancelled on a window of the add-on's configuration
            // type but passes on a sales order.
            Assert.False(Menu("769", ClientForm("BOY_TOOLBOX_CONFIG", "Toolbox configuration")));
            Assert.True(Menu("769", SalesOrder()));
        }

        [Fact]
        public void An_added_document_gets_the_journal_remark_from_the_template()
        {
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ORDR (DocEntry, DocNum, CardCode, CardName, NumAtCard, DocStatus, ObjType) VALUES (5, 1005, 'C1', 'Customer One', 'PO-77', 'O', '17')");
            // The template is traced as follows: [DocNum] gives 1005, [CardCode] gives C1, [Ref]
            // gives NumAtCard PO-77 and [CardName] gives Customer One. The trailing text is then
            // cut so the memo is at most 50 characters, and "1005 C1 PO-77 Customer One and more
            // text to be cut" is exactly 50.
            Configure("U_BOY_JR = 'Y'", "U_BOY_JRS = '[DocNum] [CardCode] [Ref] [CardName] and more text to be cut at fifty'");
            var order = SalesOrder(BoFormMode.fm_ADD_MODE);

            // The data-add key XML carries DocEntry 5 and object type 17, which is how the row
            // written above is found.
            FormData(order, BoEventTypes.et_FORM_DATA_ADD, "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><DocumentParams><DocEntry>5</DocEntry></DocumentParams>", objectType: "17");

            var memo = Scalar("SELECT JrnlMemo FROM ORDR WHERE DocEntry = 5");
            Assert.StartsWith("1005 C1 PO-77 Customer One and more text to be cut", memo);
            Assert.True(memo.Length <= 50);
        }

        [Fact]
        public void After_adding_a_sales_document_the_window_goes_to_the_new_document()
        {
            // Order 9 has DocNum 1009 in series 3, and GTNSS lists form type 139 as a window the
            // feature applies to.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ORDR (DocEntry, DocNum, Series, CardCode, DocStatus, ObjType) VALUES (9, 1009, 3, 'C1', 'O', '17')");
            Configure("U_BOY_GTNS = 'Y'", "U_BOY_GTNSS = '139'");
            var order = SalesOrder(BoFormMode.fm_ADD_MODE);
            var series = order.ComboBoxes.Add("88", true, "ORDR", "Series", 80);
            series.ValidValues.Add("1", "Primary");
            series.ValidValues.Add("3", "Web");

            // After the add event for DocEntry 9, pressing 1 puts the window in find mode with
            // number 1009 and series 3 selected.
            FormData(order, BoEventTypes.et_FORM_DATA_ADD, "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><DocumentParams><DocEntry>9</DocEntry></DocumentParams>", objectType: "17");
            Press(order, "1");

            Assert.Equal(BoFormMode.fm_FIND_MODE, order.Mode);
            Assert.Equal("1009", order.EditTexts["8"].ValueAsString);
            Assert.Equal("3", series.SelectedValue);
        }

        [Fact]
        public void The_item_window_copies_the_sales_units_and_dimensions_to_purchasing()
        {
            Configure("U_BOY_STP = 'Y'");
            var item = ClientForm("150", "Item Master Data");
            // Button 112 ends at top 114 (100 plus height 14), and BOY_UP_1 is expected at or
            // below that.
            AddItem(item, "112", BoFormItemTypes.it_BUTTON, 300, 100, 30, 14);
            foreach (var combo in new[] { "75", "51" })
            {
                var units = (ComboBox)AddItem(item, combo, BoFormItemTypes.it_COMBO_BOX).Specific;
                units.ValidValues.Add("1", "Piece");
                units.ValidValues.Add("2", "Box");
            }

            // Each key is a sales field and its value the purchasing field it is copied to. Every
            // sales field holds "1" plus its key, so after the press field 37 must hold 166,
            // copied from 66.
            var copied = new Dictionary<string, string> { { "66", "37" }, { "54", "10" }, { "61", "99" }, { "67", "38" }, { "71", "47" } };
            foreach (var pair in copied)
            {
                AddItem(item, pair.Key, BoFormItemTypes.it_EDIT);
                AddItem(item, pair.Value, BoFormItemTypes.it_EDIT);
                item.EditTexts[pair.Key].ValueAsString = "1" + pair.Key;
            }

            // Sales units combo 75 is set to 2, which the press must copy into combo 51.
            item.ComboBoxes["75"].SelectByValue("2");

            Raise(item, BoEventTypes.et_FORM_LOAD);
            Assert.True(item.Items["BOY_UP_1"].Top >= 114);
            Press(item, "BOY_UP_1");

            Assert.Equal("2", item.ComboBoxes["51"].SelectedValue);
            foreach (var pair in copied)
            {
                Assert.Equal("1" + pair.Key, item.EditTexts[pair.Value].ValueAsString);
            }
        }

        [Fact]
        public void The_document_transfer_wizard_opens_with_its_finish_button_as_default()
        {
            var wizard = ClientForm("425", "Document Generation Wizard");
            AddItem(wizard, "49", BoFormItemTypes.it_BUTTON);

            // No configuration is set here; form load alone makes button 49 the default button.
            Raise(wizard, BoEventTypes.et_FORM_LOAD);

            Assert.Equal("49", wizard.DefButton);
        }

        [Fact]
        public void The_main_menu_and_the_form_settings_open_on_the_configured_tab()
        {
            // The main menu window 169 is taken from the client's open forms. Folders 3 to 5 are
            // added only if absent, since the window stays between tests of the shared host.
            Configure("U_BOY_DMF = 'D'", "U_BOY_DFF = 'R'");
            var mainMenu = B1Form.GetEmptyB1Form(App.Forms.GetForm("169", 1));
            foreach (var tab in new[] { "3", "4", "5" })
            {
                if (!System.Linq.Enumerable.Any(System.Linq.Enumerable.Cast<Item>(mainMenu.InnerForm.Items), x => x.UniqueID == tab)) AddItem(mainMenu, tab, BoFormItemTypes.it_FOLDER);
            }

            // SetupData selects tab 4 on the main menu for DMF D. Form load before on the settings
            // window 998 selects tab 5 for DFF R.
            Module.SetupData();
            Assert.True(mainMenu.Folders["4"].Selected);

            var settings = ClientForm("998", "Form Settings");
            foreach (var tab in new[] { "4", "5", "6" })
            {
                AddItem(settings, tab, BoFormItemTypes.it_FOLDER);
            }

            Raise(settings, BoEventTypes.et_FORM_LOAD, before: true);
            Assert.True(settings.Folders["5"].Selected);
        }
    }
}
