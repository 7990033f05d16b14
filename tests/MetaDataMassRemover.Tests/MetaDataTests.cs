/*
 * Tests the mass remover's controllers against a freshly reset company database, with no window
 * involved. The constructor runs before each test. It resets the database and the metadata caches,
 * connects a new company and sets up the data layer. It then creates a plain table, a field with a
 * key on OCRD, and a master-data table with its object. MetaDataController lists these as rows
 * with a Delete flag, and RemoveController acts only on rows flagged, adding one result per
 * removal. Each removal test lists again to check the item is gone.
 */
using System.Collections.Generic;
using System.Linq;
using MetaDataMassRemover.Control;
using MetaDataMassRemover.Model;
using SAPbobsCOM;
using SBO.DI.Metadata;
using Xunit;

namespace MetaDataMassRemover.Tests
{
    /// <summary>
    /// Lists and removes user metadata in the stand-in company database through the part's
    /// controllers (the form that drives them is not in the repository).
    /// </summary>
    [Collection("StandInHost")]
    public class MetaDataTests
    {
        public MetaDataTests()
        {
            // The caches are cleared after the reset so no list read in an earlier test carries
            // into this one.
            StandInDatabase.Reset();
            UserDefinedTables.ClearCache();
            UserDefinedFields.ClearCache();
            UserDefinedKeys.ClearCache();
            UserDefinedObjects.ClearCache();
            SBO.DI.Connection.SboCompany = new CompanyClass();
            SBO.DI.Connection.SboCompany.Connect();
            SBO.DataAccess.DataLayer.Initialize(new SBO.DataAccess.DI.B1RecordsetDataLayerProvider());
            bool changes = false;
            UserDefinedTables.Add("TST_TABLE", "Test table", BoUTBTableType.bott_NoObject, ref changes);
            UserDefinedFields.AddAlphaRegular("OCRD", "TST_CODE", "Test code", 20, ref changes);
            // The key is built on U_TST_CODE, so it needs the field added on the line before.
            UserDefinedKeys.Add("TST_KEY", "OCRD", "U_TST_CODE", false, ref changes);
            UserDefinedTables.Add("TST_MD", "Test master data", BoUTBTableType.bott_MasterData, ref changes);
            // The object sits on TST_MD, which is created as a master-data table just before, with
            // Code as its only search field.
            UserDefinedObjects.AddMasterDataUdo("TST_OBJ", "Test object", "TST_MD", false, true, false, new UserDefinedObjectsSearchFields { { "Code", "Code" } }, ref changes);
        }

        [Fact]
        public void Lists_user_tables_and_fields_labelled_by_module()
        {
            var controller = new MetaDataController();

            Assert.Contains(controller.GetUserDefinedTables(), x => x.TableName == "TST_TABLE" && !x.Delete);
            var field = Assert.Single(controller.GetUserDefinedFields(), x => x.AliasId == "TST_CODE");
            Assert.Equal("OCRD", field.TableId);
            // The module label must differ from the raw table id OCRD, while TableId keeps the id
            // itself.
            Assert.NotEqual("OCRD", field.Module);
        }

        [Fact]
        public void Removes_a_selected_field_with_its_key()
        {
            var controller = new MetaDataController();
            var fields = controller.GetUserDefinedFields();
            fields.Single(x => x.AliasId == "TST_CODE").Delete = true;

            var results = new RemoveController().RemoveUserdefinedFields(fields, new List<RemoveMetadataResult>(), new DevExpress.XtraEditors.ProgressBarControl());

            // One result is added per field removed, and an empty message marks the removal as
            // succeeded.
            Assert.Equal(string.Empty, Assert.Single(results).Message);
            Assert.DoesNotContain(controller.GetUserDefinedFields(), x => x.AliasId == "TST_CODE");
            // Removing the field also leaves no key on OCRD, so TST_KEY goes with it.
            Assert.Empty(controller.GetUserDefinedKeys().Where(x => x.TableName == "OCRD"));
        }

        [Fact]
        public void Removes_a_selected_table_and_skips_unselected_ones()
        {
            var controller = new MetaDataController();
            var tables = controller.GetUserDefinedTables();

            // With no Delete flag set, nothing is removed and no result is added to the empty list
            // passed in.
            var untouched = new RemoveController().RemoveUserdefinedTables(tables, new List<RemoveMetadataResult>(), new DevExpress.XtraEditors.ProgressBarControl());
            Assert.Empty(untouched);

            tables.Single(x => x.TableName == "TST_TABLE").Delete = true;
            var results = new RemoveController().RemoveUserdefinedTables(tables, new List<RemoveMetadataResult>(), new DevExpress.XtraEditors.ProgressBarControl());

            Assert.Equal(string.Empty, Assert.Single(results).Message);
            Assert.DoesNotContain(controller.GetUserDefinedTables(), x => x.TableName == "TST_TABLE");
        }

        [Fact]
        public void Lists_user_objects_and_removes_a_selected_one()
        {
            var controller = new MetaDataController();
            var objects = controller.GetUserDefinedObjects();
            var udo = Assert.Single(objects, x => x.Code == "TST_OBJ");
            Assert.Equal("Master Data", udo.Type);
            Assert.Equal("TST_MD", udo.TableName);

            udo.Delete = true;
            var results = new RemoveController().RemoveUserdefinedObjects(objects, new List<RemoveMetadataResult>(), new DevExpress.XtraEditors.ProgressBarControl());

            Assert.Equal(string.Empty, Assert.Single(results).Message);
            Assert.DoesNotContain(controller.GetUserDefinedObjects(), x => x.Code == "TST_OBJ");
            // The object's table stays until it is removed on its own.
            Assert.Contains(controller.GetUserDefinedTables(), x => x.TableName == "TST_MD");
        }
    }
}
