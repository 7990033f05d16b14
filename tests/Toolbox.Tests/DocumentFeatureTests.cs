/*
 * Tests for the toolbox event features on client windows. Each test writes the columns that switch
 * a feature on with Configure. It builds the client window from ClientForm, AddItem and AddMatrix,
 * then drives it with Raise, Load, Press or Menu. The outcome is read from item positions and
 * values, the default button, App.Output or the status bar texts.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The event features of the configuration's document, financial and usability tabs, each
    /// switched on as the configuration window saves it and driven by the client's events on the
    /// window it acts on.
    /// </summary>
    [Collection("StandInHost")]
    public class DocumentFeatureTests : ToolboxTest
    {
        public DocumentFeatureTests(HostFixture host) : base(host)
        {
        }

        /// <summary>
        /// The order is in add mode with edit 4 and extended edit 16, the remarks field.
        /// </summary>
        private static B1Form SalesOrder()
        {
            var order = ClientForm("139", "Sales Order");
            order.Mode = BoFormMode.fm_ADD_MODE;
            AddItem(order, "4", BoFormItemTypes.it_EDIT, 10, 10, 100);
            AddItem(order, "16", BoFormItemTypes.it_EXTEDIT, 10, 300, 200, 40);
            return order;
        }

        [Fact]
        public void Enter_on_a_document_goes_to_a_new_last_line_but_not_in_a_remarks_field()
        {
            Configure("U_BOY_ENT = 'Y'");
            var order = SalesOrder();

            // Raise returns false for code 13 in edit 4, with menu 5902 recorded in the output.
            Assert.False(Raise(order, BoEventTypes.et_KEY_DOWN, "4", true, charPressed: 13));
            Assert.Contains("[menu] 5902", App.Output);

            // Clearing the output makes the next check see only the second event.
            App.Output.Clear();
            // The same key in the extended edit 16 returns true and records no menu.
            Assert.True(Raise(order, BoEventTypes.et_KEY_DOWN, "16", true, charPressed: 13));
            Assert.DoesNotContain("[menu] 5902", App.Output);
        }

        [Fact]
        public void The_query_editor_gets_buttons_that_move_the_split_between_query_and_result()
        {
            Configure("U_BOY_UQE = 'Y'");
            var query = ClientForm("110", "Query Generator");
            // Edit 3 spans top 10 to 110 and grid 7 spans top 120 to 320; button 16 sits beside
            // the edit.
            AddItem(query, "3", BoFormItemTypes.it_EDIT, 10, 10, 500, 100);
            AddItem(query, "16", BoFormItemTypes.it_BUTTON, 520, 10, 20, 14);
            AddItem(query, "7", BoFormItemTypes.it_GRID, 10, 120, 500, 200);
            AddItem(query, "1", BoFormItemTypes.it_BUTTON, 10, 340);

            Load(query);
            // After load, the added BOY_UP_MS lies lower than button 16.
            Assert.True(query.Items["BOY_UP_MS"].Top > query.Items["16"].Top);
            Press(query, "BOY_UP_MB");

            // One press moves the split down 50. The edit grows from 100 to 150 and the grid's top
            // moves from 120 to 170. The grid's height falls from 200 to 150, so its bottom stays
            // at 320.
            Assert.Equal(150, query.Items["3"].Height);
            Assert.Equal(170, query.Items["7"].Top);
            Assert.Equal(150, query.Items["7"].Height);
        }

        [Fact]
        public void The_arrow_keys_move_the_default_button_of_a_prompt()
        {
            var prompt = ClientForm("0", "Prompt");
            AddItem(prompt, "1", BoFormItemTypes.it_BUTTON);
            AddItem(prompt, "2", BoFormItemTypes.it_BUTTON);
            // Button 3 exists but is hidden, so only buttons 1 and 2 take part.
            AddItem(prompt, "3", BoFormItemTypes.it_BUTTON).Visible = false;
            prompt.DefButton = "1";

            // Code 39 moves the default forward from 1 to 2; 37 below moves it back.
            Raise(prompt, BoEventTypes.et_FORM_KEY_DOWN, before: true, charPressed: 39);
            Assert.Equal("2", prompt.DefButton);
            // No third button on this prompt: the default stays on the second.
            Raise(prompt, BoEventTypes.et_FORM_KEY_DOWN, before: true, charPressed: 39);
            Assert.Equal("2", prompt.DefButton);
            Raise(prompt, BoEventTypes.et_FORM_KEY_DOWN, before: true, charPressed: 37);
            Assert.Equal("1", prompt.DefButton);
        }

        [Fact]
        public void A_new_journal_entry_gets_the_default_series_and_a_missing_series_is_reported()
        {
            // Series 12 is one of the combo's two values, so load can select it.
            Configure("U_BOY_DJES = 'Y'", "U_BOY_JES = '12'");
            var entry = ClientForm("392", "Journal Entry");
            entry.Mode = BoFormMode.fm_ADD_MODE;
            var series = (ComboBox)AddItem(entry, "137", BoFormItemTypes.it_COMBO_BOX).Specific;
            series.ValidValues.Add("11", "Primary");
            series.ValidValues.Add("12", "Manual");

            Load(entry);
            Assert.Equal("12", series.Value);

            // 99 is not among the combo's values, so the menu 1282 that follows must report the
            // series as missing.
            Configure("U_BOY_DJES = 'Y'", "U_BOY_JES = '99'");
            Menu("1282", entry);
            Assert.Contains(App.StatusBarTexts, t => t.Contains("journal entry series"));
        }

        [Fact]
        public void The_line_search_finds_the_next_line_holding_the_text()
        {
            // U_BOY_LINESEARCHFT names form type 139, the order's type, for the search.
            Configure("U_BOY_LINE = 'Y'", "U_BOY_LINESEARCHFT = '139'");
            var order = SalesOrder();
            order.DBDatasources.Add("ORDR").InsertRecord(0);
            order.DBDatasources["ORDR"].SetValue("DocType", 0, "I");
            order.ComboBoxes.Add("3", false, "ORDR", "DocType");
            // Matrix 38 has columns 0, 1, 3, 4, 2 and three lines, with the names Desk, Chair and
            // Lamp.
            AddMatrix(order, "38", new[] { "0", "1", "3", "4", "2" },
                new[] { "1", "A100", "Desk", "", "" },
                new[] { "2", "B200", "Chair", "", "" },
                new[] { "3", "C300", "Lamp", "", "" });

            Load(order);
            order.EditTexts["BOY_97_4"].ValueAsString = "chair";
            Press(order, "BOY_97_2");

            Assert.Contains(App.StatusBarTexts, t => t.EndsWith(": 2"));

            order.EditTexts["BOY_97_4"].ValueAsString = "sofa";
            Press(order, "BOY_97_2");
            // A text on no line gives a status text starting "No line containing".
            Assert.StartsWith("No line containing", App.StatusBarTexts.Last());
        }

        [Fact]
        public void The_open_items_list_gets_an_update_button_that_reloads_it()
        {
            Configure("U_BOY_OPEN = 'Y'");
            var transactions = ClientForm("152", "Business Partner Transactions");
            // Combo 3 starts at left 200, with "7" (Open items) selected; static 10000041 sits at
            // left 100.
            var docsOrPostings = (ComboBox)AddItem(transactions, "3", BoFormItemTypes.it_COMBO_BOX, 200, 10).Specific;
            docsOrPostings.ValidValues.Add("4", "Postings");
            docsOrPostings.ValidValues.Add("11", "Documents");
            docsOrPostings.ValidValues.Add("7", "Open items");
            docsOrPostings.Select("7", BoSearchKey.psk_ByValue);
            AddItem(transactions, "10000041", BoFormItemTypes.it_STATIC, 100, 10);

            Raise(transactions, BoEventTypes.et_FORM_LOAD);
            // After load, the combo has moved left of 200. The new button BOY_UP_1 starts 5 past
            // the combo's right edge.
            Assert.True(transactions.Items["3"].Left < 200);
            Assert.Equal(transactions.Items["3"].Left + transactions.Items["3"].Width + 5, transactions.Items["BOY_UP_1"].Left);

            App.Output.Clear();
            // Pressing the button must leave the combo on "7".
            Press(transactions, "BOY_UP_1");
            Assert.Equal("7", docsOrPostings.Value);
        }

        [Fact]
        public void Incoming_payment_means_open_on_the_configured_tab_with_the_sum_and_account_filled()
        {
            // Account 1920 is made to exist and be postable, so the configured transfer account is
            // accepted.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OACT (AcctCode, AcctName, Postable, FatherNum, Levels, Segment_0) VALUES ('1920', 'Bank', 'Y', '', 2, '1920')");
            Configure("U_BOY_BETM = 'Y'", "U_BOY_BTAB = '4'", "U_BOY_BACT = '1920'", "U_BOY_ATSI = 'Y'");
            var means = ClientForm("146", "Payment Means");
            foreach (var tab in new[] { "3", "4", "5", "6" })
            {
                AddItem(means, tab, BoFormItemTypes.it_FOLDER);
            }

            means.UserDatasources.Add("U34", BoDataType.dt_SHORT_TEXT, 30);
            means.EditTexts.Add("34", "Transfer sum", "U34");
            AddItem(means, "26", BoFormItemTypes.it_EDIT);
            AddItem(means, "46", BoFormItemTypes.it_EDIT);
            AddItem(means, "12", BoFormItemTypes.it_EDIT);
            // The sum in 46 is what the transfer sum 34 is expected to receive on load, with
            // account 1920 in 26 and tab 4 selected.
            means.EditTexts["46"].ValueAsString = "1250.00";

            Raise(means, BoEventTypes.et_FORM_LOAD);

            Assert.True(means.Folders["4"].Selected);
            Assert.Equal("1250.00", means.EditTexts["34"].ValueAsString);
            Assert.Equal("1920", means.EditTexts["26"].ValueAsString);
        }

        [Fact]
        public void Outgoing_payment_means_on_the_transfer_tab_fill_the_sum_by_the_outgoing_switch()
        {
            // The incoming switch ATSI is off and the outgoing ATSO on. The sum copied into 123
            // therefore shows that form 196 follows the outgoing switch.
            Configure("U_BOY_UBET = 'Y'", "U_BOY_UTAB = '113'", "U_BOY_ATSI = 'N'", "U_BOY_ATSO = 'Y'");
            var means = ClientForm("196", "Payment Means");
            AddItem(means, "113", BoFormItemTypes.it_FOLDER);
            means.UserDatasources.Add("U123", BoDataType.dt_SHORT_TEXT, 30);
            means.EditTexts.Add("123", "Transfer sum", "U123");
            AddItem(means, "46", BoFormItemTypes.it_EDIT);
            AddItem(means, "12", BoFormItemTypes.it_EDIT);
            means.EditTexts["46"].ValueAsString = "1250.00";

            Raise(means, BoEventTypes.et_FORM_LOAD);

            Assert.True(means.Folders["113"].Selected);
            Assert.Equal("1250.00", means.EditTexts["123"].ValueAsString);
        }
    }
}
