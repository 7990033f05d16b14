using System.IO;
using PLDExtensions.Control;
using PLDExtensions.View;
using SAPbouiCOM;
using SBO.DI.Services;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace PLDExtensions.Tests
{
    /// <summary>Starts the framework once on the stand-in host with the module, as 012 joins it.</summary>
    public class HostFixture
    {
        public HostFixture()
        {
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module });
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    public class PLDExtensionsTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public PLDExtensionsTests(HostFixture host)
        {
            _host = host;
        }

        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".xml");
        }

        [Fact]
        public void Loading_the_layout_selection_form_adds_import_and_export_buttons()
        {
            var form = new B1Form("Print layouts", "60213", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.Buttons.Add("16", "Reference", 80);

            var load = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = "60213", EventType = BoEventTypes.et_FORM_LOAD, BeforeAction = false };
            new PrintLayoutDesignerForm(_host.AddonData).EventItem(new B1ItemEvent(load, true), form);

            Assert.Equal(80, form.Buttons["BOY_PLD_1"].Width);
            Assert.Equal(80, form.Buttons["BOY_PLD_2"].Width);
        }

        [Fact]
        public void Importing_a_layout_file_saves_a_new_layout_for_the_current_user_with_brackets_restored()
        {
            var file = TempFile();
            File.WriteAllText(file, "<ReportLayout><LayoutCode>INV20001</LayoutCode><Name>Invoice</Name><TypeCode>INV2</TypeCode><Author>someone</Author>" +
                                    "<ReportLayoutItems><ReportLayoutItem><Name>F_1</Name><String>&amp;lt;b&amp;gt;Total</String></ReportLayoutItem></ReportLayoutItems></ReportLayout>");

            var type = ImportController.Import(file);

            Assert.Equal("INV2", type);
            var saved = SAPbobsCOM.StandInDatabase.Query("SELECT DocCode, DocName, Author FROM RDOC WHERE TypeCode = 'INV2'");
            Assert.Single(saved.Rows);
            Assert.StartsWith("Imported Report (Please Rename) ", (string)saved.Rows[0][1]);
            Assert.Equal(Addon.CurrentUsername, saved.Rows[0][2]);
            var layout = new B1ReportService().GetReportLayout((string)saved.Rows[0][0]);
            Assert.Equal("<b>Total", layout.ReportLayoutItems.Item(0).String);
        }

        [Fact]
        public void Exporting_a_layout_writes_it_to_an_xml_file()
        {
            var service = new B1ReportService();
            var layout = service.GetReportLayoutFromXmlString("<ReportLayout><Name>Order</Name><TypeCode>RDR2</TypeCode><ReportLayoutItems /></ReportLayout>");
            var code = service.AddReportLayout(layout).LayoutCode;
            var file = TempFile();

            ExportController.Export(code, file);

            Assert.Contains("<Name>Order</Name>", File.ReadAllText(file));
        }

        [Fact]
        public void The_right_click_entry_on_a_designer_window_minimizes_all_designer_and_preview_windows()
        {
            var designer = new B1Form("Designer", "60550", BoFormBorderStyle.fbs_Sizable, 400, 300, false);
            var preview = new B1Form("Preview", "60500", BoFormBorderStyle.fbs_Sizable, 400, 300, false);

            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = designer.UniqueID, BeforeAction = true }, true), designer);
            Assert.True(Application.Current.Menus.Exists(MenuItems.MinimizeAll));

            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = MenuItems.MinimizeAll, BeforeAction = true }, true), designer);
            Assert.Equal(BoFormStateEnum.fs_Minimized, designer.State);
            Assert.Equal(BoFormStateEnum.fs_Minimized, preview.State);

            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = designer.UniqueID, BeforeAction = false }, true), designer);
            Assert.False(Application.Current.Menus.Exists(MenuItems.MinimizeAll));
        }
    }
}
