/*
 * Checks the controllers that list user-defined objects and their entries and remove the chosen
 * entries. Before each test, the database and the table and object caches are reset, a company is
 * connected, and a master data object TST_MD with entries A1 and A2 is created. The document test
 * adds its own object, TST_DOC. Each test lists the entries, removes one through the controller
 * and lists again to see only the other left.
 */
using System;
using System.Linq;
using RemoveUdoEntries.Control;
using SAPbobsCOM;
using SBO.DI;
using SBO.DI.Metadata;
using Xunit;

namespace RemoveUdoEntries.Tests
{
    /// <summary>
    /// Lists the user-defined objects of the stand-in company, lists an object's entries and removes
    /// selected ones, through the controllers the window calls.
    /// </summary>
    [Collection("StandInHost")]
    public class UdoEntryTests
    {
        public UdoEntryTests()
        {
            // xUnit creates a new instance for each test, so this setup runs before every test;
            // clearing both caches after the reset keeps them from still listing tables or objects
            // of the previous test.
            StandInDatabase.Reset();
            UserDefinedTables.ClearCache();
            UserDefinedObjects.ClearCache();
            Connection.SboCompany = new CompanyClass();
            Connection.SboCompany.Connect();
            SBO.DataAccess.DataLayer.Initialize(new SBO.DataAccess.DI.B1RecordsetDataLayerProvider());
            bool changes = false;
            UserDefinedTables.Add("TST_MD", "Test master data", BoUTBTableType.bott_MasterData, ref changes);
            // The same changes flag is passed by ref to both the table and the object creation.
            UserDefinedObjects.AddMasterDataUdo("TST_MD", "Test master data", "TST_MD", false, true, false, new UserDefinedObjectsSearchFields(), ref changes);
            StandInDatabase.Query("INSERT INTO [@TST_MD] (Code, Name, CreateDate) VALUES ('A1', 'First', '2024-03-01')");
            StandInDatabase.Query("INSERT INTO [@TST_MD] (Code, Name, CreateDate) VALUES ('A2', 'Second', '2024-03-02')");
        }

        [Fact]
        public void Lists_objects_and_removes_the_selected_master_data_entries()
        {
            // The object list must hold exactly one TST_MD, and its type must come back as master
            // data.
            var udo = Assert.Single(new UdoController().GetUdos(), x => x.Uid == "TST_MD");
            Assert.Equal(BoUDOObjType.boud_MasterData, udo.Type);
            var controller = new UdoEntryController();
            var entries = controller.GetMasterDataEntries(udo);
            Assert.Equal(new[] { "A1", "A2" }, entries.Select(x => x.Code));

            controller.RemoveEntries(udo, entries.Where(x => x.Code == "A1").ToList());

            Assert.Equal("A2", Assert.Single(controller.GetMasterDataEntries(udo)).Code);
        }

        [Fact]
        public void Document_entries_of_a_master_data_object_are_refused()
        {
            var udo = new UdoController().GetUdos().Single(x => x.Uid == "TST_MD");

            // Asking for document entries of a master data object throws a plain Exception whose
            // message contains "Expected DocumentData".
            var error = Assert.Throws<Exception>(() => new UdoEntryController().GetDocumentDataEntries(udo));
            Assert.Contains("Expected DocumentData", error.Message);
        }

        [Fact]
        public void Lists_and_removes_the_selected_document_entries()
        {
            bool changes = false;
            UserDefinedTables.Add("TST_DOC", "Test documents", BoUTBTableType.bott_Document, ref changes);
            UserDefinedObjects.AddDocumentUdo("TST_DOC", "Test documents", "TST_DOC", false, false, true, false, false, new UserDefinedObjectsSearchFields(), new UserDefinedObjectsLines(), ref changes);
            // Two documents are inserted, DocEntry 1 and 2 with DocNum 101 and 102.
            StandInDatabase.Query("INSERT INTO [@TST_DOC] (DocEntry, DocNum, CreateDate) VALUES (1, 101, '2024-03-01'), (2, 102, '2024-03-02')");
            var udo = Assert.Single(new UdoController().GetUdos(), x => x.Uid == "TST_DOC");
            Assert.Equal(BoUDOObjType.boud_Document, udo.Type);
            var controller = new UdoEntryController();
            var entries = controller.GetDocumentDataEntries(udo);
            Assert.Equal(new[] { 101, 102 }, entries.Select(x => x.DocNum));

            controller.RemoveEntries(udo, entries.Where(x => x.DocNum == 101).ToList());

            // Removing DocNum 101 leaves only the document with DocEntry 2.
            Assert.Equal(2, Assert.Single(controller.GetDocumentDataEntries(udo)).DocEntry);
        }
    }
}
