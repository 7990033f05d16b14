using ItemPlacementTool.Control;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using Xunit;

namespace ItemPlacementTool.Tests
{
    /// <summary>
    /// Applying a layout to an open form (what the module does when a configured form opens): the
    /// framework starts on the stand-in host with the module and the shared module, as the program
    /// joins them.
    /// </summary>
    public class ItemPlacementToolTests
    {
        public ItemPlacementToolTests()
        {
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(addonData, new AddonModules { new Module(addonData), new Shared.Module(addonData) });
        }

        private static SystemLine Line(string itemUid, string left, string top, bool hide)
        {
            var line = SystemLine.CreateEmptySystemLine();
            line.ItemUid = itemUid;
            line.Left = left;
            line.Top = top;
            line.Hide = hide;
            return line;
        }

        [Fact]
        public void System_lines_move_relatively_and_hide_the_form_s_own_items()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            var customer = form.EditTexts.Add("4", "Customer", "U1", 100);
            customer.Left = 10;
            customer.Top = 20;
            form.EditTexts.Add("5", "Reference", "U1", 100);
            var configuration = IptConfiguration.CreateEmptyConfiguration();
            configuration.FormType = "139";
            configuration.RenderMode = RenderMode.Code;
            configuration.SystemLines.Add(Line("4", "200", "+5", false));
            configuration.SystemLines.Add(Line("5", "0", "0", true));

            ItemPlacementToolController.ApplyConfiguration(form, configuration);

            Assert.Equal(200, form.Items["4"].Left);
            Assert.Equal(25, form.Items["4"].Top);
            Assert.True(form.Items["5"].Left < 0);
        }
    }
}
