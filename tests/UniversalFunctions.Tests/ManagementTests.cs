using System.Collections.Generic;
using System.IO;
using System.Linq;
using SBO.UI.Events;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>The configuration, batch and schedule forms, and import/export of functions.</summary>
    [Collection("host")]
    public class ManagementTests : HostTest
    {
        public ManagementTests(StartedHost host) : base(host)
        {
        }

        private void Menu(string menuUid, bool beforeAction)
        {
            Host.Module.EventMenu(new B1MenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = menuUid, BeforeAction = beforeAction }, true), OpenForm("BOY_UFTEST", ""));
        }

        [Theory]
        [InlineData("BOY_41_FUNCTIONS", true, View.ConfigurationForm.FormType)]
        [InlineData("BOY_41_UFBATCH", true, View.BatchConfigurationForm.FormType)]
        [InlineData("BOY_41_UFSCHEDULES", false, View.ScheduleForm.FormType)]
        public void The_menus_open_the_configuration_batch_and_schedule_forms(string menuUid, bool beforeAction, string formType)
        {
            Menu(menuUid, beforeAction);

            Assert.NotNull(SBO.UI.B1Form.GetFirstFormOfType(formType));
        }

        [Fact]
        public void The_configuration_form_shows_a_stored_function()
        {
            var uf = NewFunction("UF_CFG", UniversalFunctionTypes.Message);
            uf.Message = new ConfigurationMessage("Shown in the form", "MSG", true);
            Store(uf);

            View.ConfigurationForm.OpenForm("UF_CFG");

            var form = SBO.UI.B1Form.GetFormsOfType(View.ConfigurationForm.FormType).Last();
            Assert.Equal("Shown in the form", form.DBDatasources["@BOY_41_FUNCTIONS"].GetValueAsString("U_BOY_MSG"));
        }

        [Fact]
        public void Exported_functions_are_imported_back_and_run()
        {
            var uf = NewFunction("UF_EXP", UniversalFunctionTypes.Message);
            uf.Message = new ConfigurationMessage("Imported", "SS", false);
            Store(uf);
            var folder = StartedHost.NewFolder();
            ImportExportController.ExportAll(folder, new[] { ConfigurationController.GetConfiguration("UF_EXP") });
            UdoController.RemoveUdo(new[] { "UF_EXP" });
            ConfigurationController.Refresh();
            Assert.Null(ConfigurationController.GetConfiguration("UF_EXP"));

            var read = ImportExportController.GetConfigurationsFromFolder(folder).Single();
            ImportExportController.ImportAll(new Dictionary<Configuration, bool> { { read, false } }, new List<Configuration>(), null);
            ConfigurationController.Refresh();

            Activate(OpenForm("BOY_UFTEST", ""), "UF_EXP");
            Assert.Contains("Imported", App.StatusBarTexts);
        }

        [Fact]
        public void A_stored_batch_runs_its_file_exporter_once_per_document_key()
        {
            var folder = StartedHost.NewFolder();
            var uf = NewFunction("UF_FEB", UniversalFunctionTypes.FileExporter);
            uf.FileExporter.BodyDataSql = "SELECT 'Doc' || 'Dockey@' AS Doc";
            uf.FileExporter.BodyTemplate = "@Doc";
            uf.FileExporter.SaveFilePath = Path.Combine(folder, "doc-Dockey@.txt");
            uf.FileExporter.LogFolder = folder;
            uf.FileExporter.FileEncoding = "utf-8";
            Store(uf);
            UdoController.AddUdoObject(new UniversalFunctionBatch(true, "B1", false, "Export", "", true, "SELECT 1 UNION ALL SELECT 2", "UF_FEB", "", Shared.Model.UserSetting.Include));
            UniversalFunctionBatchController.Refresh();

            var batch = UniversalFunctionBatchController.GetConfiguration("B1");
            var result = new Functions.FileExporter.Function().ActivateFunctionForBatch(new List<string> { "1", "2" }, batch.UniversalFunction, false);

            Assert.All(result, r => Assert.True(r.Success, r.Message));
            Assert.Equal("Doc2", File.ReadAllText(Path.Combine(folder, "doc-2.txt")));
        }
    }
}
