using System.IO;
using System.Linq;
using MasterDataManager.MetaDataManager.Control;
using MasterDataManager.MetaDataManager.Model;
using SAPbobsCOM;
using SBO.DI.Metadata;
using SBO.QuariFen;
using Xunit;

namespace MasterDataManager.Tests
{
    /// <summary>
    /// The data managers behind the module's menus, driven through their controllers: the framework
    /// starts on the stand-in host with the module and the shared module, as the program joins them.
    /// </summary>
    public class MasterDataManagerTests
    {
        public MasterDataManagerTests()
        {
            SAPbouiCOM.Application.Reset();
            StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(addonData, new AddonModules { new Module(addonData), new Shared.Module(addonData) });
        }

        [Fact]
        public void An_exported_table_with_its_field_is_created_again_by_import()
        {
            var changes = false;
            UserDefinedTables.Add("TST_MDM", "Test table", BoUTBTableType.bott_NoObject, ref changes);
            UserDefinedFields.AddAlphaRegular("TST_MDM", "TST_NOTE", "Note", 20, ref changes);
            MetadataManagerController.ResetCache();
            var folder = Path.Combine(Path.GetTempPath(), "mdm-export-" + System.Guid.NewGuid());
            Directory.CreateDirectory(folder);
            var table = MetadataManagerController.GetAllUdfTables(false).Where(x => x.TableName == "TST_MDM").ToList();

            MetadataImportExportController.Export(new Metadata(table, new System.Collections.Generic.List<UdfField>(), new System.Collections.Generic.List<Udo>()), folder, false);
            UserDefinedTables.Remove("TST_MDM", ref changes);
            UserDefinedTables.ClearCache();
            Assert.False(UserDefinedTables.ExistTable("TST_MDM"));
            var results = MetadataImportExportController.Import(MetadataImportExportController.LoadUdfTables(folder),
                MetadataImportExportController.LoadUdfFields(folder), MetadataImportExportController.LoadUdos(folder), Enumerable.Empty<UdfKeys>());

            Assert.DoesNotContain(results, r => r.ImportResult == ImportResult.Error);
            Assert.True(UserDefinedTables.ExistTable("TST_MDM"));
            UserDefinedFields.ClearCache();
            Assert.True(UserDefinedFields.ExistField("TST_MDM", "TST_NOTE"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Deleting_selected_items_removes_them_and_reports_unknown_codes()
        {
            var item = (Items)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oItems);
            item.ItemCode = "A1";
            item.ItemName = "Test item";
            Assert.Equal(0, item.Add());

            var results = MasterDataManager.ItemMasterDataManager.Control.ItemManagerController.DeleteSelectedItems(new System.Collections.Generic.List<string> { "A1", "NOPE" }, false);

            Assert.True(results.Single(r => r.Ref1 == "A1").Success);
            Assert.False(results.Single(r => r.Ref1 == "NOPE").Success);
            Assert.Equal(0, StandInDatabase.Query("SELECT ItemCode FROM OITM WHERE ItemCode = 'A1'").Rows.Count);
        }
    }
}
