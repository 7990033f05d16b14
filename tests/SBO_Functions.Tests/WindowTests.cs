using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.UI;
using Xunit;

namespace SBO.Tests
{
    /// <summary>The framework's own windows: help buttons, the feedback program, partner information, employee remote access.</summary>
    [Collection("host")]
    public class WindowTests
    {
        private readonly StartedHost _host;

        public WindowTests(StartedHost host)
        {
            _host = host;
            // Message-box texts are cleared for each test. Status-bar texts and closed forms are
            // not, so assertions on them can also match entries left by earlier tests.
            _host.App.MessageBoxTexts.Clear();
        }

        /// <summary>
        /// Runs replay actions such as "press &lt;form&gt; &lt;item&gt;", "set &lt;form&gt;
        /// &lt;item&gt; &lt;value&gt;" or "close &lt;form&gt;" in order. It fails if any output
        /// line added during this call starts with "[error]".
        /// </summary>
        private void Do(params string[] actions)
        {
            // Only output written after this point is checked, so errors from earlier tests do not
            // fail this one.
            var before = _host.App.Output.Count;
            Replay.Run(_host.App, actions);
            Assert.DoesNotContain(_host.App.Output.Skip(before), l => l.StartsWith("[error]"));
        }

        [Fact]
        public void AHelpButtonShowsItsHelpBesideTheWindowAndFullHelpOnlyWhileTheWindowIsOpen()
        {
            LicenseForm.OpenForm();
            var parent = B1Form.GetFormsOfType(LicenseForm.FormType).Last();

            // The "?" beside "Max allowed version".
            Do("press " + parent.UniqueID + " BOY_HE_0");
            var help = B1Form.GetFormsOfType(HelpButtonForm.FormType).Last();
            Assert.Equal("Max allowed version", help.Title);
            Assert.StartsWith("If you have a maintenance license this will show what is the highest add-on version", help.UserDatasources["BOY_3"].ValueAsString);
            // The help window's left edge is placed at the parent's right edge, so it opens beside
            // the parent window.
            Assert.Equal(parent.Left + parent.Width, help.Left);

            var before = _host.App.Output.Count;
            // Full help from BOY_7 closes the help window and activates menu 275, which shows up
            // in Output as "[menu] 275".
            Do("press " + help.UniqueID + " BOY_7");
            Assert.Contains(help.UniqueID, _host.App.ClosedForms);
            Assert.Contains("[menu] 275", _host.App.Output.Skip(before));

            // Once the window is closed its full help can't be shown.
            Do("press " + parent.UniqueID + " BOY_HE_1", "close " + parent.UniqueID);
            help = B1Form.GetFormsOfType(HelpButtonForm.FormType).Last();
            Assert.Equal("Valid To", help.Title);
            Do("press " + help.UniqueID + " BOY_7");
            Assert.Contains("Parent window was closed - can't show full help", _host.App.StatusBarTexts);
            Assert.DoesNotContain(help.UniqueID, _host.App.ClosedForms);
        }

        [Fact]
        public void TheFeedbackWindowStoresTheAnswerAndWillNotCloseWithoutOne()
        {
            FeedbackForm.OpenForm();
            var form = B1Form.GetFormsOfType(FeedbackForm.FormType).Last();

            // Closing before an answer is given is refused with a status-bar message, and the form
            // stays open.
            Do("close " + form.UniqueID);
            Assert.Contains(SboTranslation.PleaseSelectEitherYesOrNo, _host.App.StatusBarTexts);
            Assert.DoesNotContain(form.UniqueID, _host.App.ClosedForms);

            // BOY_11 stores "N" in the Setup row, and the cached configuration read through the
            // controller then reports feedback as off.
            Do("press " + form.UniqueID + " BOY_11");
            Assert.Contains(form.UniqueID, _host.App.ClosedForms);
            Assert.Equal("N", SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_USE_FEEDBACK FROM [@BOY_SBO_FEEDBACK] WHERE Code = 'Setup'").Rows[0][0]);
            Assert.False(FeedbackController.GetConfiguration().UseFeedbackSystem);
        }

        [Fact]
        public void PartnerInformationStoresThePartnersEmail()
        {
            PartnerInformationForm.OpenForm();
            var form = B1Form.GetFormsOfType(PartnerInformationForm.FormType).Last();

            Do("set " + form.UniqueID + " BOY_1 partner@example.com");
            // The mode is switched to update so that pressing "1" is handled as saving the changed
            // e-mail.
            form.InnerForm.Mode = BoFormMode.fm_UPDATE_MODE;
            Do("press " + form.UniqueID + " 1");

            Assert.Equal("partner@example.com", SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_EMAIL FROM [@BOY_SBO_PARTNER] WHERE Code = 'SETUP'").Rows[0][0]);
            Assert.Equal("partner@example.com", PartnerInformationController.GetPartnerInformation().Email);
        }

        [Fact]
        public void RemoteAccessStoresTheEmployeesLoginWithThePasswordHashedAndReloadsTheEmployee()
        {
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OHEM (empID, firstName) VALUES (7, 'Ada')");
            // The client's employee window the form is opened from (023 opens it with the employee's number in item 33).
            var employee = new B1Form("Employee Master Data", "60100", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            employee.UserDatasources.Add("U1", BoDataType.dt_LONG_NUMBER);
            employee.EditTexts.Add("33", "No.", "U1", 100);
            employee.Buttons.Add("1", "Find");
            employee.Buttons.Add("2", "Cancel");
            EmployeeRemoteAccessForm.OpenForm(7, employee.UniqueID);
            var form = B1Form.GetFormsOfType(EmployeeRemoteAccessForm.FormType).Last();

            // A password is required.
            Do("set " + form.UniqueID + " BOY_E1 ada.remote", "set " + form.UniqueID + " BOY_CB1 999");
            form.InnerForm.Mode = BoFormMode.fm_UPDATE_MODE;
            Do("press " + form.UniqueID + " 1");
            Assert.Contains(SboTranslation.PasswordCantBeEmpty, _host.App.StatusBarTexts);
            Assert.DoesNotContain(form.UniqueID, _host.App.ClosedForms);

            Do("set " + form.UniqueID + " BOY_E2 Secret-7", "press " + form.UniqueID + " 1");

            Assert.Contains(form.UniqueID, _host.App.ClosedForms);
            Assert.Contains(SboTranslation.RemoteAccessSaved, _host.App.StatusBarTexts);
            var row = SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_SBO_USER, U_BOY_SBO_PASS, U_BOY_SBO_ROLE FROM OHEM WHERE empID = 7").Rows[0];
            Assert.Equal("ada.remote", row[0]);
            // The password is stored as 128 uppercase hex digits (64 bytes), not as the text
            // Secret-7.
            Assert.Matches("^[0-9A-F]{128}$", (string)row[1]);
            Assert.Equal(999L, System.Convert.ToInt64(row[2]));
            // The employee is found again with "1" (Find); "2" would cancel and close the window.
            Assert.DoesNotContain(employee.UniqueID, _host.App.ClosedForms);
            Assert.Equal(BoFormMode.fm_FIND_MODE, employee.InnerForm.Mode);
            Assert.Equal(7, employee.EditTexts["33"].ValueAsInteger);
        }

        [Fact]
        public void AComboBoxItemValueIsSetByValueAndReadBackTheSame()
        {
            var form = new B1Form("Combo", "BOY_TST_CMB", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            var combo = form.ComboBoxes.Add("C1", true);
            combo.SetValidValues(new System.Collections.Generic.Dictionary<string, string> { { "1", "Open" }, { "0", "Closed" } });

            ((SBO.UI.FormItems.B1Item)combo).ItemValue = "0";
            Assert.Equal("0", ((SBO.UI.FormItems.B1Item)combo).ItemValue);
        }

        [Fact]
        public void APriceShownInParenthesesIsReadAsNegative()
        {
            // EUR is stored as a currency so that "EUR" in the text is recognised when the price
            // is parsed.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRN (CurrCode) VALUES ('EUR')");
            var form = new B1Form("Price", "BOY_TST_PRC", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            var price = form.EditTexts.Add("E1", "Price");

            // A price in parentheses is read as negative: "(EUR 12.50)" gives -12.5.
            price.ValueAsString = "(EUR 12.50)";
            Assert.Equal(-12.5, price.ValueAsB1Price.Price);
        }

        [Fact]
        public void ClearingOneDropDownLeavesTheTextsOfAnotherOfTheSameTypeReadable()
        {
            var first = new SBO.DI.External.Combobox.ItemPlanningOrderInterval();
            var second = new SBO.DI.External.Combobox.ItemPlanningOrderInterval();
            // Key 4601 is added only to the first list. Clearing the second list must not affect
            // the first list's texts.
            first.Add(4601, "Weekly");

            second.Clear();
            Assert.Equal("Weekly", first.GetTextFromKey(4601));
        }
    }
}
