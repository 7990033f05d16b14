using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using ValidationSystem.Control;
using ValidationSystem.Model;
using Xunit;

namespace ValidationSystem.Tests
{
    /// <summary>
    /// Rules made from code (as the right-click wizard and configuration packages do) and their XML
    /// exchange: the framework starts on the stand-in host with the module and the shared module,
    /// as the program joins them.
    /// </summary>
    public class ValidationSystemTests
    {
        public ValidationSystemTests()
        {
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(addonData, new AddonModules { new Module(addonData), new Shared.Module(addonData) });
        }

        [Fact]
        public void A_rule_made_from_code_is_stored_exported_and_read_back()
        {
            var rule = ValidationConfig.CreateEmptyConfiguration();
            rule.Name = "Customer check";
            rule.Trigger.FormType = "139";
            rule.Trigger.EventType = BoEventTypes.et_ITEM_PRESSED;
            rule.Trigger.ItemUid = "1";

            UdoController.AddUdoObject(rule);
            ConfigurationController.Refresh();
            var stored = ConfigurationController.GetConfigurations().Single(x => x.Name == "Customer check");
            Assert.Equal("139", stored.Trigger.FormType);
            Assert.Equal(BoEventTypes.et_ITEM_PRESSED, stored.Trigger.EventType);

            var folder = Path.Combine(Path.GetTempPath(), "val-export-" + System.Guid.NewGuid());
            ImportExportController.ExportAll(folder, new[] { stored });
            var read = ImportExportController.GetConfigurationsFromFolder(folder).Single();
            Assert.Equal("Customer check", read.Name);
            Assert.Equal("1", read.Trigger.ItemUid);
            Directory.Delete(folder, true);
        }
    }
}
