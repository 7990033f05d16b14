using System.Linq;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace DefaultData.Tests
{
    /// <summary>
    /// Starts the framework once with the module and Quick Create (009, whose windows it fills) on
    /// the stand-in host, as 020 and 012 do without the message loop.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            // As the program sets it (020 MainClass): no ADO.NET route without its option file.
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            Addon.Start(addonData, new AddonModules { Module, new QuickCreate.Module(addonData) });
            // Master data the quick-create window reads: partner groups and a manual customer series.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C'), (101, 'Suppliers', 'S')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO NNM1 (Series, SeriesName, ObjectCode, DocSubType, IsManual, Locked, BeginStr, NextNumber, EndStr, NumSize) VALUES (1, 'Manual', '2', 'C', 'Y', 'N', '', 1, '', 0)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ONNM (ObjectCode, DocSubType, DfltSeries) VALUES ('2', 'C', 1)");
        }

        public Module Module { get; private set; }
    }

    /// <summary>
    /// Calls the module's own handlers (they run behind the licence check) with the host's events.
    /// </summary>
    [Collection("StandInHost")]
    public class ModuleTests : IClassFixture<HostFixture>
    {
        private readonly Module _module;

        public ModuleTests(HostFixture host)
        {
            _module = host.Module;
        }

        [Fact]
        public void Configuration_menu_opens_the_configuration_form()
        {
            var menu = new B1MenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = "BOY_DEFAULT_CONFIG", BeforeAction = false }, true);

            _module.EventMenu(menu, null);

            Assert.Contains(SAPbouiCOM.Application.Current.Output, x => x.Contains("(type " + View.ConfigurationForm.FormType + ")"));
        }

        [Fact]
        public void A_quick_create_business_partner_window_gets_the_configured_defaults()
        {
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_DEFAULT_CONFIG] SET U_BOY_FPV = 'USD'");
            Control.ConfigController.RefreshCache();

            QuickCreate.View.QuickCreateBusinessPartnerForm.OpenForm("", new QuickCreate.Model.QuickCreateBusinessPartnerLaunchOption(SAPbobsCOM.BoCardTypes.cCustomer, QuickCreate.Model.AllowedBusinessPartnerTypes.All));

            var uid = SAPbouiCOM.Application.Current.Forms.Cast<SAPbouiCOM.Form>().Last(x => x.TypeEx == QuickCreate.View.QuickCreateBusinessPartnerForm.FormType).UniqueID;
            Assert.Equal("USD", B1Form.GetForm(uid).UserDatasources["BOY_23_64U"].ValueAsString);
        }
    }
}
