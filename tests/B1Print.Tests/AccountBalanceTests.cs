/*
 * Tests the print module's account balance feature on the shared host fixture. Definition and the
 * Seed helpers put a report definition, a save target and an active configuration into the
 * database. The first test opens the balance window from a customer's business partner window and
 * waits for the exported file. The other tests call the controller's customer selection directly,
 * and check that turning off every report configuration stops the window from opening and shows a
 * message instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Model;
using B1Print.View;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>Account balance: the balance report of each chosen customer, run in the background.</summary>
    [Collection("StandInHost")]
    public class AccountBalanceTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public AccountBalanceTests(HostFixture host)
        {
            _host = host;
        }

        /// <summary>The shipped account balance report as definition CR-AB, with the parameters the start-up wizard gives it.</summary>
        private static void Definition()
        {
            // Nine date, ageing and branch parameters each map their name to itself. CardCode is
            // inserted first and mapped to Dockey@, which the run fills with the customer's code,
            // as the text "CardCode = C20000" in the exported file later shows.
            var parameters = new[] { "$[BOY_AB_FROMDATE]", "$[BOY_AB_TODATE]", "$[BOY_AB_DUE_FROMDATE]", "$[BOY_AB_DUE_TODATE]", "$[BOY_AB_DOC_FROMDATE]", "$[BOY_AB_DOC_TODATE]", "$[BOY_AB_AGE_BY]", "$[BOY_AB_INCLUDE_RT]", "$[BOY_AB_BRANCH]" }
                .Select(p => new CrystalReportDefinitionParameter(string.Empty, p, p)).ToList();
            parameters.Insert(0, new CrystalReportDefinitionParameter(string.Empty, "CardCode", "Dockey@"));
            Seed.Definition("CR-AB", "AccountBalance.rpt", parameters.ToArray());
        }

        [Fact]
        public void The_account_balance_window_saves_the_report_of_a_customer_with_open_items()
        {
            var folder = Seed.Folder();
            Definition();
            // $[OCRD.CardCode.0] in the file name becomes the card code, which gives Balance
            // C20000.pdf in the folder.
            Seed.Save("RA-AB1", ReportExportType.Pdf, folder.Replace('/', '\\') + "\\Balance $[OCRD.CardCode.0]");
            Seed.Configuration("OTHER", "00000018", new Dictionary<string, string> { { "BOY_PDF", "RA-AB1" } }, definition: "CR-AB");
            Seed.Customer();
            // Transaction 90 is rebuilt on every run: one open debit line of 250 for C20000 and no
            // rows in ITR1, so the customer has an open item to report.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM JDT1 WHERE TransId = 90");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO JDT1 (TransId, Line_ID, ShortName, RefDate, DueDate, TaxDate, Debit, Credit, BalDueDeb, BalDueCred, BalFcDeb, BalFcCred, BPLId) " +
                                             "VALUES (90, 0, 'C20000', '2024-03-01', '2024-03-31', '2024-03-01', 250, 0, 250, 0, 0, 0, 1)");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM ITR1 WHERE TransId = 90");

            // The customer's window (type 134): code in item 5, type (C = customer) in combo 40.
            var partner = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            // Both fields are bound to user data sources, so the values set here are what the
            // module reads from the window.
            partner.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 15);
            partner.EditTexts.Add("5", "Code", "U5", 100);
            partner.UserDatasources["U5"].ValueAsString = "C20000";
            partner.UserDatasources.Add("U40", BoDataType.dt_SHORT_TEXT, 1);
            partner.ComboBoxes.Add("40", true, "U40", 100).SetValidValues(new Dictionary<string, string> { { "C", "Customer" }, { "S", "Vendor" } });
            partner.ComboBoxes["40"].SelectByValue("C");
            partner.Mode = BoFormMode.fm_OK_MODE;

            B1Form balance;
            using (var client = new ModuleEvents(_host.Module))
            {
                // The right-click before pass comes first and the menu choice second; the newest
                // balance window is then taken. Inside the ModuleEvents scope, Do sets BOY_19 to
                // the PDF event's value and presses BOY_13.
                _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = partner.UniqueID, BeforeAction = true }, true), partner);
                Seed.Menu(_host.Module, "BOY_85_ABR", partner);
                balance = B1Form.GetFormsOfType(AccountBalanceForm.FormType).Last();
                client.Do("set " + balance.UniqueID + " BOY_19 " + (int)ReportEvent.PdfButton, "press " + balance.UniqueID + " BOY_13");
            }

            // The run goes on in the background until the window's executing flag (BOY_25) is off again.
            var file = Path.Combine(folder, "Balance C20000.pdf");
            // Polls up to 200 times at 100 ms, which is twenty seconds. If the file never appears,
            // File.ReadAllText throws and the test fails.
            for (var i = 0; i < 200 && !(File.Exists(file) && balance.UserDatasources["BOY_25"].ValueAsString == "N"); i++) System.Threading.Thread.Sleep(100);
            Assert.Contains("CardCode = C20000", File.ReadAllText(file));
        }
    
        /// <summary>Properties joined with OR and none of them ticked: the selection is by code alone.</summary>
        [Fact]
        public void Properties_joined_with_or_and_none_ticked_leave_the_customer_selected()
        {
            Seed.Customer();

            // The code range runs from C20000 to C20000 with properties NNNN joined by O. Exactly
            // one customer is expected, because no ticked property adds no property filter.
            var customers = B1Print.Control.AccountBalanceController.GetFromTo("C20000", "C20000", null, "NNNN", "O", false, true);

            Assert.Equal("C20000", customers.Single().BpCode);
        }

        [Fact]
        public void Without_an_account_balance_configuration_the_window_does_not_open()
        {
            // Clearing the active flag on every configuration row and then refreshing the
            // controller's cache leaves the menu with none. The message texts are cleared so that
            // Single sees only this message.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_REP_CONFIG] SET U_BOY_ACTIVE = 'N'");
            B1Print.Control.ReportConfigurationController.RefreshCachedConfigurations();
            _app.MessageBoxTexts.Clear();
            // The count taken before the menu lets the test show that no new window opened,
            // whatever earlier tests left open.
            var open = B1Form.GetFormsOfType(AccountBalanceForm.FormType).Length;

            Seed.Menu(_host.Module, AccountBalanceForm.FormType, B1Form.ActiveForm);

            Assert.Contains("No active account balance report configurations detected", _app.MessageBoxTexts.Single());
            Assert.Equal(open, B1Form.GetFormsOfType(AccountBalanceForm.FormType).Length);
        }
    }
}
