/*
 * Drives the metadata manager's windows through menu and button events to export a user table with
 * a field to a folder, drop the table, and import it back from that folder. A second test checks
 * that the controller's cached metadata lists change once the add-on's own BOY_ entries are asked
 * for. Message box answers are queued before each menu call. Each folder dialog is answered before
 * the button that opens it is pressed.
 */
using System.IO;
using System.Linq;
using MasterDataManager.MetaDataManager.Control;
using SAPbobsCOM;
using SBO.DI.Metadata;
using Xunit;

namespace MasterDataManager.Tests
{
    /// <summary>The metadata manager (menu BOY_81_MDM): export to a folder and import from it, through its windows.</summary>
    public class MetadataTests : HostTest
    {
        public MetadataTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void A_table_exported_in_the_export_window_with_its_field_is_created_again_by_the_import_window()
        {
            var changes = false;
            UserDefinedTables.Add("TST_MDM", "Test table", BoUTBTableType.bott_NoObject, ref changes);
            UserDefinedFields.AddAlphaRegular("TST_MDM", "TST_NOTE", "Note", 20, ref changes);
            var folder = NewFolder();
            // The prompt's second button is Export.
            App.MessageBoxAnswers.Enqueue(2);
            Menu("BOY_81_MDM");
            var export = Last("BOY_81_MDMFE");
            var tables = export.DataTables["BOY_18_04"];
            // Ticks the export row whose name column holds TST_MDM; Single fails the test if that
            // table is listed zero or several times.
            tables.SetValue("BOY_18_04a", Enumerable.Range(0, tables.Rows.Count).Single(i => tables.GetValueAsString("BOY_18_04b", i) == "TST_MDM"), "Y");
            AnswerDialog("Browse For Folder", folder);

            Press(export, "BOY_18_07");

            Assert.Equal("Export done", App.StatusBarTexts.Last());
            Assert.True(File.Exists(Path.Combine(folder, "UdfTables.xml")));
            UserDefinedTables.Remove("TST_MDM", ref changes);
            // The cache is cleared so that ExistTable looks at the table's current state and not
            // at an answer kept from before the removal.
            UserDefinedTables.ClearCache();
            Assert.False(UserDefinedTables.ExistTable("TST_MDM"));

            // This time the first prompt button is chosen, which opens the import window instead
            // of the export one.
            App.MessageBoxAnswers.Enqueue(1);
            Menu("BOY_81_MDM");
            AnswerDialog("Browse For Folder", folder);
            Press(Last("BOY_81_MDMFI"), "BOY_01");

            Assert.NotNull(Last("BOY_81_MDMFIR"));
            UserDefinedTables.ClearCache();
            Assert.True(UserDefinedTables.ExistTable("TST_MDM"));
            UserDefinedFields.ClearCache();
            Assert.True(UserDefinedFields.ExistField("TST_MDM", "TST_NOTE"));
        }

        [Fact]
        public void Metadata_lists_read_without_the_add_on_are_read_again_with_it()
        {
            // The reset makes the call with false fill the cache. The calls with true must not
            // return that cached list, or the BOY_ entries would be missing.
            MetadataManagerController.ResetCache();
            Assert.DoesNotContain(MetadataManagerController.GetAllUdfTables(false), t => t.TableName.StartsWith("BOY_"));
            Assert.DoesNotContain(MetadataManagerController.GetAllUdos(false), u => u.Code.StartsWith("BOY_"));

            Assert.Contains(MetadataManagerController.GetAllUdfTables(true), t => t.TableName.StartsWith("BOY_"));
            Assert.Contains(MetadataManagerController.GetAllUdos(true), u => u.Code.StartsWith("BOY_"));
        }
    }
}
