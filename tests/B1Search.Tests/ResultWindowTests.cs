/*
 * Tests the search add-on from where a search starts to what its results do. Each test types a
 * term into the toolbar, or into the main window when the cockpit is on, and presses search or
 * picks an entry from its list. It then waits for the result window and reads its rows. The tests
 * check which partners and custom searches match, and what happens when a result's link is
 * pressed, its right-click menu is used, or a web search is chosen. The helpers send the module's
 * events in their before and after passes, as the client does.
 */
using System.Linq;
using B1Search.Control;
using B1Search.Model;
using SAPbouiCOM;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using ConfigurationController = UniversalFunctions.Control.ConfigurationController;
using Xunit;

namespace B1Search.Tests
{
    /// <summary>Searching from the toolbar (or the cockpit's main window) into the result window, and what its results offer.</summary>
    public class ResultWindowTests : HostTest
    {
        public ResultWindowTests(StartedHost host) : base(host)
        {
        }

        /// <summary>The toolbar, from the Window menu (which also brings its list of searches up to date).</summary>
        private B1Form Toolbar()
        {
            // Choosing the menu first opens or refreshes the toolbar, so the form read next has an
            // up-to-date list of searches.
            Menu("BOY_63_01");
            return B1Form.GetFirstFormOfType("BOY_63_01");
        }

        /// <summary>Types the text into the toolbar and presses its search button; returns the result window once it shows its result.</summary>
        private B1Form SearchFromToolbar(string text)
        {
            var toolbar = Toolbar();
            toolbar.UserDatasources["BOY_4"].ValueAsString = text;
            Press(toolbar, "BOY_3");
            // Once the search has started, the toolbar empties its text field.
            Assert.Equal("", toolbar.UserDatasources["BOY_4"].ValueAsString);
            WaitForSearch();
            return Last("BOY_63_02");
        }

        [Fact]
        public void Start_up_seeds_the_predefined_searches()
        {
            // Start-up is expected to have stored the built-in searches as rows of the
            // configuration table, keyed by Code.
            var codes = Query("SELECT Code FROM [@BOY_63_SCONFIG]").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToList();

            Assert.Contains(SearchCustomizationController.BusinessPartnersCode, codes);
            Assert.Contains(SearchCustomizationController.WebGoogle, codes);
        }

        [Fact]
        public void A_toolbar_search_shows_partners_and_custom_results_and_a_results_link_opens_the_partner()
        {
            var code = AddCustomSearch("Partners by name", "SELECT CardCode, CardName FROM OCRD WHERE CardName LIKE '%{SearchTerm}%'");

            var result = SearchFromToolbar("Maxi");

            var rows = Results(result);
            // In each result row, the third column holds the result's type ("2" for partners,
            // "CS-" plus the search code for a custom search) and the fourth holds the object key.
            var partner = rows.FindIndex(r => r[2] == "2" && r[3] == "C20000");
            Assert.True(partner >= 0);
            Assert.Contains(rows, r => r[1] == "C20000 - Maxi Teq" && r[2] == "CS-" + code);
            // C30000's name does not contain "Maxi", so neither the partner search nor the custom
            // LIKE filter may return it.
            Assert.DoesNotContain(rows, r => (r[2] == "2" || r[2] == "CS-" + code) && r[3] == "C30000");

            // A false bubble means the module handled the link press itself and stopped the
            // client's default. It opens the partner's window (type "2") on key C20000.
            Assert.False(Item(result, BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_5", true, "BOY_6b", partner));
            Assert.Contains(App.Forms.Cast<Form>(), f => f.TypeEx == "2" && f.ObjectKey == "C20000");
        }

        [Fact]
        public void A_partner_added_through_the_DI_API_is_found_by_a_search()
        {
            var bp = (SAPbobsCOM.BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
            bp.CardCode = "C40000";
            bp.CardName = "Dina Oyelaran";
            // The DI API returns 0 from Add when it succeeds; the search must then find the new
            // record without any reload step.
            Assert.Equal(0, bp.Add());

            Assert.Contains(Results(SearchFromToolbar("Dina")), r => r[2] == "2" && r[3] == "C40000");
        }

        [Fact]
        public void A_partner_results_right_click_entry_opens_the_partner_in_the_clients_window()
        {
            // The client: its business partner menu opens the partner window (134) with its code field and Find button.
            _IApplicationEvents_MenuEventEventHandler client = (ref MenuEvent info, out bool bubble) =>
            {
                // The out parameter must be set before any return. The handler lets every menu
                // through and acts only on the after pass of 2561.
                bubble = true;
                if (info.MenuUID != "2561" || info.BeforeAction) return;
                var window = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Fixed, 600, 400);
                window.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 15);
                window.EditTexts.Add("5", "Code", "U5", 100);
                window.Buttons.Add("1", "Find");
                window.Visible = true;
                window.Select();
            };
            var result = SearchFromToolbar("Maxi");
            var partner = Results(result).FindIndex(r => r[2] == "2" && r[3] == "C20000");

            string[] entries;
            // The handler is attached only around the right-click and removed in finally, so other
            // tests that share the application never see it.
            App.MenuEvent += client;
            try
            {
                // The callback chooses the entry BOY_63_16 while the right-click menu is up.
                entries = RightClick(result, "BOY_5", partner, () => Menu("BOY_63_16", result));
            }
            finally
            {
                App.MenuEvent -= client;
            }

            Assert.Contains("BOY_63_16", entries);
            Assert.Contains("BOY_63_07", entries);
            Assert.Equal("C20000", Last("134").EditTexts["5"].ValueAsString);
        }

        [Fact]
        public void The_link_of_a_custom_result_runs_the_searchs_universal_function_with_the_chosen_key()
        {
            // A macro universal function whose macro writes the chosen result's value into the
            // status bar; the custom search below names it by its code UF_B1S.
            var function = Configuration.CreateEmptyInstance();
            function.Code = "UF_B1S";
            function.Name = "Show chosen partner";
            function.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.Macro);
            function.Macro.Macro = "StatusBar(Chosen $[B1SRESULT.STRING]|S);";
            UdoController.AddUdoObject(function, false);
            // The configuration is reloaded so that it includes the new function before the search
            // refers to it.
            ConfigurationController.Refresh();
            var code = AddCustomSearch("Partners with function", "SELECT CardCode, CardName FROM OCRD WHERE CardCode LIKE '%{SearchTerm}%'", "UF_B1S");

            // The toolbar's list runs that one search.
            var toolbar = Toolbar();
            // The toolbar lists each custom search under the value "999_" plus its code.
            Assert.Equal("Partners with function", toolbar.ButtonComboboxes["BOY_3"].ValidValues["999_" + code].Description);
            toolbar.UserDatasources["BOY_4"].ValueAsString = "C30000";
            toolbar.UserDatasources["BOY_5"].ValueAsString = "999_" + code;
            // Setting the bound value and then sending only the after pass of the combo select is
            // how a list entry gets chosen here.
            Item(toolbar, BoEventTypes.et_COMBO_SELECT, "BOY_3", false);
            WaitForSearch();
            var result = Last("BOY_63_02");
            var row = Results(result).FindIndex(r => r[2] == "CS-" + code);

            Item(result, BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_5", true, "BOY_6b", row);

            // "Chosen C30000" shows that the macro's placeholder was replaced with the key of the
            // row whose link was pressed.
            Assert.Contains("Chosen C30000", App.StatusBarTexts);
        }

        [Fact]
        public void On_the_cockpit_the_search_sits_on_the_main_window_and_searches_from_there()
        {
            var user = SBO.Enviroment.UserInformation.CurrentUser.Username;
            // The cockpit counts as on only when both the company (CINF) and the signed-in user
            // (OUSR) have the flag set. The user cache is cleared so that the new value is read.
            Query("UPDATE CINF SET PrsWkCntEb = 'Y'");
            Query("UPDATE OUSR SET PrsWkCntEb = 'Y' WHERE USER_CODE = '" + user + "'");
            SBO.Enviroment.UserInformation.ClearCache();
            Host.Module.ShouldShowSearchToolbarAtStartup = true;
            try
            {
                Host.Module.PostStartup();
                Assert.True(SBO.Enviroment.UserInformation.CurrentUser.HasCockpitEnabled);

                var main = B1Form.GetFirstFormOfType("169");
                // On the main window the search field spans the window's width less 200.
                Assert.Equal(main.Width - 200, main.EditTexts["BOY_2"].Width);
                main.UserDatasources["BOY_4"].ValueAsString = "Norm";
                Press(main, "BOY_3");
                WaitForSearch();

                Assert.Contains(Results(Last("BOY_63_02")), r => r[2] == "2" && r[3] == "C30000");
            }
            finally
            {
                // Restores the startup setting and the company flag, then clears the cache, so
                // later tests that share the host run without the cockpit.
                Host.Module.ShouldShowSearchToolbarAtStartup = false;
                Query("UPDATE CINF SET PrsWkCntEb = 'N'");
                SBO.Enviroment.UserInformation.ClearCache();
            }
        }

        [Fact]
        public void A_web_search_from_the_toolbar_hands_the_term_to_the_browser_and_opens_no_result_window()
        {
            var toolbar = Toolbar();
            // The counts taken before the search let the asserts show one more web search and no
            // new result window.
            var opened = B1Form.GetFormsOfType("BOY_63_02").Length;
            var before = WebSearchController.WebSearches;
            toolbar.UserDatasources["BOY_4"].ValueAsString = "Maxi Teq";
            toolbar.UserDatasources["BOY_5"].ValueAsString = ((int)SearchType.Google).ToString();

            Item(toolbar, BoEventTypes.et_COMBO_SELECT, "BOY_3", false);

            // Mono here opens no web addresses (there is no browser): the start the address is
            // handed to fails, and the add-on shows that failure.
            for (var i = 0; i < 100 && App.MessageBoxTexts.Count == 0; i++) System.Threading.Thread.Sleep(50);
            // Polling waits up to 100 × 50 ms, or 5 seconds, for the message, since the web
            // search's failure is reported asynchronously.
            Assert.Equal("Cannot find the specified file", Assert.Single(App.MessageBoxTexts));
            Assert.Equal(before + 1, WebSearchController.WebSearches);
            Assert.Equal(opened, B1Form.GetFormsOfType("BOY_63_02").Length);
            // After a web search the toolbar clears its term and resets its search type to "0".
            Assert.Equal("", toolbar.UserDatasources["BOY_4"].ValueAsString);
            Assert.Equal("0", toolbar.UserDatasources["BOY_5"].ValueAsString);
        }
    }
}
