/*
 * HostFixture starts the add-on once, with this module and the shared module, for the toolbox
 * tests. ModuleTests call the module's EventItem and EventMenu directly with hand-built events.
 * Each test switches a feature on by updating the configuration table and refreshing the
 * controller's cache, then checks the field value, BubbleEvent or a written file.
 */
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// Starts the framework once with the module and the shared module on the stand-in host (as 020
    /// and 012 do, without the message loop); the modules' tables and the configuration row are
    /// created.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            // Each run gets a new, empty folder as the XDG config location.
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            Addon.Start(addonData, new AddonModules { Module, new Shared.Module(addonData) });
        }

        public Module Module { get; private set; }
    }

    /// <summary>
    /// Calls the module's own handlers (they run behind the licence check) with the host's events.
    /// </summary>
    [Collection("StandInHost")]
    public class ModuleTests : ToolboxTest
    {
        public ModuleTests(HostFixture host) : base(host)
        {
        }

        [Fact]
        public void A_new_item_gets_the_next_free_item_code()
        {
            // The update only reaches the module after RefreshCache.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_TOOLBOX_CONFIG] SET U_BOY_AART = 'Y'");
            Control.ConfigurationController.RefreshCache();
            // Codes I00001 and I00002 already exist, plus X1; the expected result I00003 is one
            // past I00002, and X1 does not change it.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OITM (ItemCode, ItemName) VALUES ('I00001', 'First'), ('I00002', 'Second'), ('X1', 'Other')");
            var item = new B1Form("Item Master Data", "150", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            item.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 50);
            item.EditTexts.Add("5", "Item", "U5", 100);

            // A form-load event in add mode, as when a new item window opens.
            var load = new ItemEvent { FormUID = item.UniqueID, FormTypeEx = "150", EventType = BoEventTypes.et_FORM_LOAD, FormMode = (int)BoFormMode.fm_ADD_MODE };
            Module.EventItem(new B1ItemEvent(load, true), item);

            Assert.Equal("I00003", item.EditTexts["5"].ValueAsString);
        }

        [Fact]
        public void Printing_the_chart_of_accounts_writes_the_pdf_instead_of_the_client_print()
        {
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_TOOLBOX_CONFIG] SET U_BOY_COAP = 'Y'");
            Control.ConfigurationController.RefreshCache();
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OACT (AcctCode, AcctName, Postable, FatherNum, ActCurr, Levels, GrpLine, Segment_0) " +
                "VALUES ('1', 'Assets', 'N', '', 'EUR', 1, 1, '1'), ('1000', 'Cash', 'Y', '1', 'EUR', 2, 1, '1000')");
            var file = Path.Combine(Path.GetTempPath(), "ChartOfAccount.pdf");
            // The file is deleted first, so the size check below can only pass on a file written
            // by this test.
            File.Delete(file);
            var chart = new B1Form("Chart of accounts", "804", BoFormBorderStyle.fbs_Fixed, 300, 200, false);

            var print = new B1MenuEvent(new MenuEvent { MenuUID = "519", BeforeAction = true }, true);
            Module.EventMenu(print, chart);

            // BubbleEvent false stops the client's own print on menu 519, and the module writes
            // the PDF instead.
            Assert.False(print.BubbleEvent);
            Assert.True(new FileInfo(file).Length > 0);
        }
    }
}
