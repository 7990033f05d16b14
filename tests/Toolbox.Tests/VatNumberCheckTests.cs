/*
 * Tests the EU VAT-number check that runs on the before pass of Add on a new partner window. Each
 * test starts a local check server that knows one valid number, points the service client at it
 * through VIES_CHECKVAT_URL, turns the check on and makes Germany an EC country in OCRY. PressAdd
 * raises the press, and the tests compare the server's recorded requests, BubbleEvent and the
 * message boxes. StandInHost ties every test class of the project to one HostFixture.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using VatNumberCheck;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>The one started host, shared by every test class of the project.</summary>
    [CollectionDefinition("StandInHost")]
    public class StandInHost : ICollectionFixture<HostFixture>
    {
    }

    /// <summary>
    /// The EU VAT-number check on the partner window's Add button, against the check-service stand-in
    /// (VIES_CHECKVAT_URL points the service client at it).
    /// </summary>
    [Collection("StandInHost")]
    public class VatNumberCheckTests : ToolboxTest, System.IDisposable
    {
        /// <summary>
        /// xUnit creates a class instance per test, so each test gets its own server, which Dispose
        /// releases.
        /// </summary>
        private readonly VatCheckServer _server = new VatCheckServer();

        public VatNumberCheckTests(HostFixture host) : base(host)
        {
            _server.ValidNumbers["DE123456789"] = new KeyValuePair<string, string>("Muster GmbH", "Hauptstrasse 1, Berlin");
            _server.Start();
            System.Environment.SetEnvironmentVariable("VIES_CHECKVAT_URL", _server.Url);
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_TOOLBOX_CONFIG] SET U_BOY_VFC = 'Y'");
            Control.ConfigurationController.RefreshCache();
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OCRY WHERE Code = 'DE'");
            // Germany is stored with IsEC Y and CountryHelper is reloaded, so the window's country
            // DE is read as an EC country.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRY (Code, Name, IsEC, AddrFormat, TaxIdDigts) VALUES ('DE', 'Germany', 'Y', 0, 0)");
            SBO.Businesslogic.CountryHelper.Refresh();
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>Presses Add on a new German partner whose federal tax id (41) is the number given.</summary>
        private B1ItemEvent PressAdd(string federalTaxId)
        {
            var partner = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            partner.UserDatasources.Add("U41", BoDataType.dt_SHORT_TEXT, 32);
            partner.EditTexts.Add("41", "Federal Tax ID", "U41", 100);
            partner.UserDatasources["U41"].ValueAsString = federalTaxId;
            var ocrd = partner.DBDatasources.Add("OCRD");
            ocrd.InsertRecord(0);
            ocrd.SetValue("Country", 0, "DE");
            // Only the before pass is raised, so BubbleEvent shows whether the add would go on.
            var press = new B1ItemEvent(new ItemEvent { FormUID = partner.UniqueID, FormTypeEx = "134", ItemUID = "1", EventType = BoEventTypes.et_ITEM_PRESSED,
                BeforeAction = true, FormMode = (int)BoFormMode.fm_ADD_MODE }, true);
            Module.EventItem(press, partner);
            return press;
        }

        [Fact]
        public void A_valid_vat_number_lets_the_partner_be_added()
        {
            var press = PressAdd("DE123456789");

            Assert.Equal(new[] { "DE123456789" }, _server.Requests);
            Assert.True(press.BubbleEvent);
            Assert.Empty(App.MessageBoxTexts);
        }

        [Fact]
        public void An_unknown_vat_number_asks_and_answering_no_stops_the_add()
        {
            // Answer 2 is queued for the question on the unknown number. With it the add is
            // stopped, and the one message is not an error text.
            App.MessageBoxAnswers.Enqueue(2);

            var press = PressAdd("DE999999999");

            Assert.Equal(new[] { "DE999999999" }, _server.Requests);
            Assert.False(press.BubbleEvent);
            Assert.Single(App.MessageBoxTexts);
            Assert.DoesNotContain("Error", App.MessageBoxTexts[0]);
        }
    }
}
