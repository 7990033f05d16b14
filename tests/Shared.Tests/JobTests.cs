/*
 * Drives the shared module's jobs through the module's own handlers. A test builds a form or opens
 * one through a menu, then sends menu, item, right-click and form-data events through HostTest's
 * Menu, Press and Click, with message box and dialog answers queued before the click that asks for
 * them. It then checks the host's status bar texts, menus, output log, database tables or the
 * files written. The tests in this class share one started host through the "host" collection, so
 * rows, menus and open forms stay between tests. That is why the tests use codes of their own and
 * take the newest form of a type with Last(). Rows inserted directly are followed by a form-data
 * add event, as the client sends after a save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using Shared.Model;
using Shared.View;
using Xunit;

namespace Shared.Tests
{
    /// <summary>One short test per job of the shared module, through its own handlers on the stand-in host.</summary>
    [Collection("host")]
    public class JobTests : HostTest
    {
        /// <summary>
        /// The base constructor clears the status bar and message box texts, so assertions on them
        /// see only this test's output.
        /// </summary>
        public JobTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void RightClickOffersCopySystemInformationAndTheMenuCopiesIt()
        {
            // A bare form with one edit text bound to the Name field of the user-group table; the
            // copy entry later reports that table's name.
            var form = new B1Form("Copy", "BOY_TEST_COPY", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            form.EditTexts.Add("4", "Customer", "@BOY_B1UP_USERGROUP", "Name");
            // Menu 15874 is set checked before the right click; the test relies on this for the
            // copy entries to be offered.
            App.Menus.Item("15874").Checked = true;

            // A before-action right click on item 4 is what adds the entries to the context menu.
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = "4", BeforeAction = true }, true), form);

            Assert.True(App.Menus.Exists("BOY_B1UP_RCITEMUID"));
            // Menu sends the before and the after event of the table entry with this form, as the
            // client passes the active form.
            Menu("BOY_B1UP_RCTABLE", form);
            // The status text names the table of the clicked item, so a wrong item lookup shows up
            // here.
            Assert.Contains("@BOY_B1UP_USERGROUP copied to clipboard. Press CTRL + V to paste it", App.StatusBarTexts);

            // The after-action right click stands for the context menu closing, which must remove
            // the added entries again.
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = "4", BeforeAction = false }, true), form);
            Assert.False(App.Menus.Exists("BOY_B1UP_RCCOPY"));
        }

        [Fact]
        public void RightClickStyleSwitchMovesOtherPartsEntriesIntoTheSubmenuForTheUser()
        {
            var form = new B1Form("Any", "BOY_TEST_RCSTYLE", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            // Reads the current user's stored right-click style from OUSR by internal key, so the
            // switch is checked in the database and not only in memory.
            var style = "SELECT U_BOY_B1UP_RCS FROM OUSR WHERE INTERNAL_K = " + SBO.Enviroment.UserInformation.CurrentUser.InternalKey;

            // A part adds its entry on a right click: in configuration mode it goes under Edit, and the submenu offers
            // to move the entries into it.
            Assert.Equal(B1MenuItem.TopmenuSections.Edit.Uid, RightClickController.GetRightClickMenuItemParent().Uid);
            // In configuration mode only the switch-to-submenu entry is offered; choosing it must
            // store SubmenuMode and swap the entry for its counterpart.
            Assert.True(App.Menus.Exists("BOY_B1UP_RCSTSM"));
            Menu("BOY_B1UP_RCSTSM", form);

            // Convert.ToInt64 lets the comparison hold whatever integer type the query returns for
            // the column.
            Assert.Equal((long)UserRightClickStyle.SubmenuMode, Convert.ToInt64(Query(style).Rows[0][0]));
            Assert.True(App.Menus.Exists("BOY_B1UP_RCSTCM"));
            Assert.False(App.Menus.Exists("BOY_B1UP_RCSTSM"));

            // The context menu closes; on the next right click the entries go into the submenu.
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, BeforeAction = false }, true), form);
            // After the close the submenu itself is absent, yet the parent already resolves to it
            // for the next right click.
            Assert.False(App.Menus.Exists("BOY_B1UP_RCSUB"));
            Assert.Equal("BOY_B1UP_RCSUB", RightClickController.GetRightClickMenuItemParent().Uid);

            // Switching back stores ConfigurationMode and offers the submenu switch again.
            Menu("BOY_B1UP_RCSTCM", form);
            Assert.Equal((long)UserRightClickStyle.ConfigurationMode, Convert.ToInt64(Query(style).Rows[0][0]));
            Assert.True(App.Menus.Exists("BOY_B1UP_RCSTSM"));
            // Closes the context menu once more after the switch back, as the client would.
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, BeforeAction = false }, true), form);
        }

        [Fact]
        public void UserGroupMenuOpensTheFormWhichRefusesToSaveAGroupWithoutUsers()
        {
            // Without a form, Menu passes the active form, or a plain main menu form when none is
            // open.
            Menu("BOY_B1UP_SHARED");
            var form = B1Form.GetFirstFormOfType(UserGroupForm.FormType);
            // Add mode with a code and a name but no user lines, the case the save must refuse.
            form.Mode = BoFormMode.fm_ADD_MODE;
            form.DBDatasources["@BOY_B1UP_USERGROUP"].SetValue("Code", "SALES");
            form.DBDatasources["@BOY_B1UP_USERGROUP"].SetValue("Name", "Sales");

            // Press returns BubbleEvent; false means the before-action handler stopped the add, so
            // no after-action press would follow.
            Assert.False(Press(form, "1", true));
            Assert.Contains(LRF.Translation.NoUserCodesSelected, App.StatusBarTexts);
        }

        [Fact]
        public void UserGroupsImportAndExportThroughTheirWindowWithTheChosenFolder()
        {
            var folder = NewFolder();
            // One group file with two user lines, in the shape the import reads.
            File.WriteAllText(Path.Combine(folder, "in.xml"), "<BOY_USERGROUP_CONFIG><Code>BUYERS</Code><Name>Buyers</Name><Lines><UserCode>anna</UserCode><UserCode>bo</UserCode></Lines></BOY_USERGROUP_CONFIG>");
            Menu("BOY_B1UP_SHARED");
            var groups = B1Form.GetFirstFormOfType(UserGroupForm.FormType);

            // Import, "Multiple": the window lists the user groups of the folder chosen in the dialog.
            App.MessageBoxAnswers.Enqueue(2);
            // The queued answer 2 takes the second button of the import question, the "Multiple"
            // choice; the folder answer is registered before the click that opens the dialog.
            AnswerDialog("Browse For Folder", folder);
            Click(groups, "BOY_12");
            // Last() because earlier tests may have left windows of this type open on the shared
            // host.
            var import = B1Form.GetFormsOfType(ImportExportForm.FormType).Last();
            // Row 0, column BOY_6b holds the code read from the file.
            Assert.Equal("BUYERS", import.DataTables["BOY_6"].GetValueAsString("BOY_6b", 0));
            // BOY_11 on the import window runs the import of the listed rows.
            Click(import, "BOY_11");

            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.ImportComplete, App.StatusBarTexts);
            // Two line rows prove both user codes of the file were stored.
            Assert.Equal(2, Query("SELECT U_BOY_USER FROM \"@BOY_B1UP_USERGROUPL\" WHERE Code = 'BUYERS'").Rows.Count);

            // Export: every stored group is listed ticked; the user keeps only Buyers.
            var exportFolder = Path.Combine(folder, "out");
            // A separate folder for the export, so the file list below sees only what the export
            // wrote.
            Directory.CreateDirectory(exportFolder);
            AnswerDialog("Browse For Folder", exportFolder);
            // On the group form BOY_11 starts the export, while the same UID on the import window
            // runs the import.
            Click(groups, "BOY_11");
            var export = B1Form.GetFormsOfType(ImportExportForm.FormType).Last();
            // BOY_16 is pressed before ticking Buyers alone; the single-file assertion needs the
            // other rows left unticked afterwards.
            Click(export, "BOY_16");
            var rows = export.DataTables["BOY_6"];
            // The export lists the code in lower case, "buyers" for BUYERS; Single also fails if
            // the code is missing or listed twice.
            rows.SetValue("BOY_6a", Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_6b", i) == "buyers"), "Y");
            // BOY_12 writes one file per ticked row.
            Click(export, "BOY_12");

            // The file name is "Usergroup", the code and the name, e.g. buyers and Buyers give
            // "Usergroup - buyers - Buyers.xml".
            Assert.Equal(new[] { "Usergroup - buyers - Buyers.xml" }, Directory.GetFiles(exportFolder).Select(Path.GetFileName));
            Assert.Contains("<UserCode>bo</UserCode>", File.ReadAllText(Path.Combine(exportFolder, "Usergroup - buyers - Buyers.xml")));
        }

        [Fact]
        public void ConfigurationCategoriesMenuOpensTheFormAndASavedCategoryIsOffered()
        {
            Menu("BOY_B1UP_CONFIGCATE");
            var form = B1Form.GetFirstFormOfType(ConfigCategoriesForm.FormType);
            Assert.NotNull(form);
            // The row is inserted directly; the form-data add event after it is what brings FIN
            // into the controller's values.
            Query("INSERT INTO \"@BOY_B1UP_CATE\" (Code, Name, U_BOY_DESCRIPTION) VALUES ('FIN', 'Finance', 'Money')");
            Host.Module.EventFormData(new B1FormDataEvent(true, false, BoEventTypes.et_FORM_DATA_ADD, ConfigCategoriesForm.FormType, form.UniqueID, "", "BOY_B1UP_CONFIGCATE", true), form);

            // The valid values map a category code to its name, FIN to Finance.
            Assert.Equal("Finance", ConfigurationCategoriesController.GetCategoriesAsValidValues()["FIN"]);

            string asked = null;
            // Captures the category code carried when the form asks to open an overview.
            ConfigCategoriesForm.OverviewFormOpenEvent += e => asked = e.OverviewCategoryCode;
            form.DBDatasources["@BOY_B1UP_CATE"].SetValue("Code", "FIN");
            // An after-action press of BOY_B3 with Code FIN in the header must raise the event
            // with FIN.
            Press(form, "BOY_B3", false);
            Assert.Equal("FIN", asked);
        }

        [Fact]
        public void CategoriesImportAndExportThroughTheirWindowWithTheChosenFolder()
        {
            var folder = NewFolder();
            // One category file with code, description and name.
            File.WriteAllText(Path.Combine(folder, "hr.xml"), "<CONFIGURATION_CATEGORY><Code>HR</Code><Description>People</Description><Name>Human resources</Name></CONFIGURATION_CATEGORY>");
            Menu("BOY_B1UP_CONFIGCATE");
            // Last() since the categories menu may already have opened a window of this type
            // earlier in the run.
            var categories = B1Form.GetFormsOfType(ConfigCategoriesForm.FormType).Last();

            // Import, "Multiple": the window lists the categories of the folder chosen in the dialog.
            App.MessageBoxAnswers.Enqueue(2);
            // Answer 2 again chooses the "Multiple" import, and the folder answer waits for the
            // dialog the click opens.
            AnswerDialog("Browse For Folder", folder);
            Click(categories, ConfigCategoriesForm.Buttons.Import);
            var import = B1Form.GetFormsOfType(ConfigurationCategoriesImportExportForm.FormType).Last();
            // HR is not stored yet, so its row is listed ticked and BOY_11 alone imports it.
            Assert.Equal("Y", import.DataTables["BOY_6"].GetValueAsString("BOY_6a", 0));
            Click(import, "BOY_11");

            // The name is stored under the file's code.
            Assert.Equal("Human resources", Query("SELECT Name FROM \"@BOY_B1UP_CATE\" WHERE Code = 'HR'").Rows[0][0]);
            // The controller's values show the import without a form-data event.
            Assert.Equal("Human resources", ConfigurationCategoriesController.GetCategoriesAsValidValues()["HR"]);

            // Export: the user keeps only HR of the listed categories.
            var exportFolder = Path.Combine(folder, "out");
            Directory.CreateDirectory(exportFolder);
            AnswerDialog("Browse For Folder", exportFolder);
            Click(categories, ConfigCategoriesForm.Buttons.Export);
            var export = B1Form.GetFormsOfType(ConfigurationCategoriesImportExportForm.FormType).Last();
            Click(export, "BOY_16");
            var rows = export.DataTables["BOY_6"];
            // Categories are listed under their code as stored, "HR".
            rows.SetValue("BOY_6a", Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_6b", i) == "HR"), "Y");
            Click(export, "BOY_12");

            // The file name is "Configuration Category - " plus the code.
            Assert.Equal(new[] { "Configuration Category - HR.xml" }, Directory.GetFiles(exportFolder).Select(Path.GetFileName));
            Assert.Contains("<Description>People</Description>", File.ReadAllText(Path.Combine(exportFolder, "Configuration Category - HR.xml")));
        }

        [Fact]
        public void HanaConverterMenuOpensTheFormThatConvertsTSql()
        {
            Menu("BOY_B1UP_HCONVERT");
            var form = B1Form.GetFirstFormOfType(HanaHelpConverterForm.FormType);
            // T-SQL with TOP, a bracketed identifier and a client query variable, the three parts
            // checked below.
            form.UserDatasources["BOY_U1"].ValueAsString = "SELECT TOP 5 T0.[CardCode] FROM OCRD T0 WHERE T0.CardName = $[$4.0.0]";

            // The after-action press of BOY_B1 converts BOY_U1 into BOY_U2.
            Press(form, "BOY_B1", false);

            var hana = form.UserDatasources["BOY_U2"].ValueAsString;
            // TOP 5 must turn into LIMIT 5.
            Assert.Contains("LIMIT 5", hana);
            // Brackets around identifiers turn into double quotes.
            Assert.Contains("\"CardCode\"", hana);
            // The query variable $[$4.0.0] passes through unchanged.
            Assert.Contains("$[$4.0.0]", hana);
        }

        [Fact]
        public void StoredDotNetSnippetIsCompiledAndRunInPlaceOfItsKeyword()
        {
            DotNetCodeForm.OpenForm();
            var form = B1Form.GetFirstFormOfType(DotNetCodeForm.FormType);
            // Two snippets whose keywords share a prefix, HELLO and HELLOS, language 0, with no
            // references or usings.
            Query("INSERT INTO \"@BOY_B1UP_DOTNETCODE\" (Code, Name, U_BOY_DOTDYCO, U_BOY_DOTDYCOL, U_BOY_DOTDYCOR, U_BOY_DOTDYCOU) VALUES ('HELLO', 'Hello', 'return \"Hi \" + eventForm.TypeEx;', '0', '', ''), ('HELLOS', 'Hellos', 'return \"Bye\";', '0', '', '')");
            // The form-data add event after the direct insert lets the executor find both
            // snippets.
            Host.Module.EventFormData(new B1FormDataEvent(true, false, BoEventTypes.et_FORM_DATA_ADD, DotNetCodeForm.FormType, form.UniqueID, "", "BOY_B1UP_DOTNETCODE", true), form);

            // The keyword after "@" is replaced by what its snippet returns, run with this form as
            // eventForm: "Hi " plus the form type.
            var result = DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist("SELECT '@HELLO'", form, Host.AddonData, new DotNetEventObject(0, null, null));

            Assert.Equal("SELECT 'Hi " + DotNetCodeForm.FormType + "'", result);
            // A keyword that starts with a shorter keyword runs its own snippet.
            Assert.Equal("SELECT 'Bye'", DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist("SELECT '@HELLOS'", form, Host.AddonData, new DotNetEventObject(0, null, null)));
            // Without an event object the snippet runs as on row 0.
            Assert.Equal("SELECT 'Bye'", DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist("SELECT '@HELLOS'", form, Host.AddonData));
        }

        [Fact]
        public void SnippetsImportAndExportThroughTheirWindowKeepingTheCode()
        {
            var folder = NewFolder();
            // The program writes the code as an escaped CDATA section.
            File.WriteAllText(Path.Combine(folder, "swap.xml"), "<DOTNET_CODE><Code>SWAP</Code><Description>Swap</Description><CodeToRun>&lt;![CDATA[return 1 &lt; 2 ? \"a\" : \"b\";]]&gt;</CodeToRun><Language>0</Language><References /><UsingImports /></DOTNET_CODE>");
            // OpenForm opens the snippet window directly rather than through a menu.
            DotNetCodeForm.OpenForm();
            var snippets = B1Form.GetFormsOfType(DotNetCodeForm.FormType).Last();

            // Answer 2 selects the "Multiple" import for the folder given next.
            App.MessageBoxAnswers.Enqueue(2);
            AnswerDialog("Browse For Folder", folder);
            Click(snippets, DotNetCodeForm.Button.Import);
            var import = B1Form.GetFormsOfType(DotNetCodeImportExportForm.FormType).Last();
            // BOY_11 imports the listed snippet.
            Click(import, "BOY_11");

            // The stored code has the entities decoded and the CDATA wrapper removed, so "1 &lt;
            // 2" becomes "1 < 2".
            Assert.Equal("return 1 < 2 ? \"a\" : \"b\";", Query("SELECT U_BOY_DOTDYCO FROM \"@BOY_B1UP_DOTNETCODE\" WHERE Code = 'SWAP'").Rows[0][0]);

            // Export from the snippet window (now in find mode): the user keeps only SWAP.
            var exportFolder = Path.Combine(folder, "out");
            Directory.CreateDirectory(exportFolder);
            AnswerDialog("Browse For Folder", exportFolder);
            // The export button is pressed on the same snippet window, which the import left in
            // find mode.
            Click(snippets, DotNetCodeForm.Button.Export);
            var export = B1Form.GetFormsOfType(DotNetCodeImportExportForm.FormType).Last();
            Click(export, "BOY_16");
            var rows = export.DataTables["BOY_6"];
            // Only SWAP is ticked, so only its file may be written.
            rows.SetValue("BOY_6a", Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_6b", i) == "SWAP"), "Y");
            Click(export, "BOY_12");

            // The file name is "dot NET code - " plus the code.
            Assert.Equal(new[] { "dot NET code - SWAP.xml" }, Directory.GetFiles(exportFolder).Select(Path.GetFileName));
            // The export writes the code back in the same escaped CDATA shape the import read.
            Assert.Contains("&lt;![CDATA[return 1 &lt; 2", File.ReadAllText(Path.Combine(exportFolder, "dot NET code - SWAP.xml")));
        }

        [Fact]
        public void ExtraDatabasesImportUnderANewCodeWhereTheCodeIsTakenAndExportThroughTheirWindow()
        {
            // An existing record takes code XDB-OLD, so the copy file below clashes with it.
            Query("INSERT INTO \"@BOY_B1UP_ADDDBINFO\" (Code, Name, U_BOY_DB_SERVER, U_BOY_DB_DATABASE, U_BOY_DB_SERVTYPE) VALUES ('XDB-OLD', 'Old', 'srv', 'OLD', '8')");
            var folder = NewFolder();
            // {0} is the code; {1} fills both the description and the database name.
            const string file = "<DATABASEINFORMATION><Code>{0}</Code><Description>{1}</Description><UseIntegratedSecurity>N</UseIntegratedSecurity><DatabaseUsername>sa</DatabaseUsername><DatabasePassword /><DatabaseServer>srv</DatabaseServer><Database>{1}</Database><ServerType>8</ServerType></DATABASEINFORMATION>";
            File.WriteAllText(Path.Combine(folder, "copy.xml"), string.Format(file, "XDB-OLD", "Copy"));
            File.WriteAllText(Path.Combine(folder, "new.xml"), string.Format(file, "XDB-NEW", "New"));
            // The form is built directly with a null argument rather than through a menu.
            var databases = new AdditionalDatabaseInformationForm(null);

            App.MessageBoxAnswers.Enqueue(2);
            AnswerDialog("Browse For Folder", folder);
            // On this form BOY_B2 starts the import and BOY_B3 the export.
            Click(databases, "BOY_B2");
            var import = B1Form.GetFormsOfType(AdditionalDatabaseInformationImportExportForm.FormType).Last();
            var rows = import.DataTables["BOY_6"];
            // Finds the clashing row by its file code.
            var copy = Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_6b", i) == "XDB-OLD");
            // A file whose code is taken starts unticked; the user ticks it.
            Assert.Equal("N", rows.GetValueAsString("BOY_6a", copy));
            // The user ticks the clashing row through BOY_15 before BOY_11 imports; the checks
            // below need both files imported.
            Click(import, "BOY_15");
            Click(import, "BOY_11");

            // A code that is free is kept as it is.
            Assert.Equal("New", Query("SELECT Name FROM \"@BOY_B1UP_ADDDBINFO\" WHERE Code = 'XDB-NEW'").Rows[0][0]);
            // The clashing file is stored under a newly made code, found by its name Copy, in
            // place of XDB-OLD.
            var newCode = (string)Query("SELECT Code FROM \"@BOY_B1UP_ADDDBINFO\" WHERE Name = 'Copy'").Rows[0][0];
            Assert.StartsWith("DB-", newCode);
            // The import's result window lists the new code in row 0 of BOY_3.
            var result = B1Form.GetFormsOfType("BOY_B1UP_DBINFO_RE").Last();
            Assert.Equal(newCode, result.DataTables["BOY_3"].GetValueAsString("BOY_3b", 0));

            var exportFolder = Path.Combine(folder, "out");
            Directory.CreateDirectory(exportFolder);
            AnswerDialog("Browse For Folder", exportFolder);
            Click(databases, "BOY_B3");
            var export = B1Form.GetFormsOfType(AdditionalDatabaseInformationImportExportForm.FormType).Last();
            Click(export, "BOY_16");
            rows = export.DataTables["BOY_6"];
            // Only XDB-NEW is ticked, so the export writes one file.
            rows.SetValue("BOY_6a", Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_6b", i) == "XDB-NEW"), "Y");
            Click(export, "BOY_12");

            Assert.Equal(new[] { "Database information - XDB-NEW.xml" }, Directory.GetFiles(exportFolder).Select(Path.GetFileName));
            // The description from the imported file is written back out.
            Assert.Contains("<Description>New</Description>", File.ReadAllText(Path.Combine(exportFolder, "Database information - XDB-NEW.xml")));
        }

        [Fact]
        public void ExtraDatabaseRecordGetsACodeAndAnEncryptedPasswordThatReadsBackPlain()
        {
            var form = new AdditionalDatabaseInformationForm(null);
            form.Mode = BoFormMode.fm_ADD_MODE;
            var dbds = form.DBDatasources["@BOY_B1UP_ADDDBINFO"];
            dbds.SetValue("U_BOY_DB_SERVER", "127.0.0.1");
            dbds.SetValue("U_BOY_DB_DATABASE", "OTHER");
            dbds.SetValue("U_BOY_DB_SERVTYPE", "8");
            // The code is set here, and the password goes into the unbound user datasource BOY_U1,
            // not the table field.
            dbds.SetValue("Code", "DB-1");
            form.UserDatasources["BOY_U1"].ValueAsString = "secret";

            // The before-action save press must let the add go on and write the encrypted password
            // into U_BOY_DB_PASS.
            Assert.True(Press(form, "1", true));
            var stored = dbds.GetValueAsString("U_BOY_DB_PASS");
            Assert.NotEqual("secret", stored);
            // The record is inserted by hand with the encrypted value, since no after-action save
            // is sent.
            Query("INSERT INTO \"@BOY_B1UP_ADDDBINFO\" (Code, Name, U_BOY_DB_SERVER, U_BOY_DB_DATABASE, U_BOY_DB_SERVTYPE, U_BOY_DB_PASS) VALUES ('DB-1', 'DB-1', '127.0.0.1', 'OTHER', '8', '" + stored + "')");
            // ResetCache makes GetByKey read the inserted row and not a list cached by an earlier
            // test.
            AdditionalDatabaseInformationController.ResetCache();

            // Reading the record back gives the typed password again.
            Assert.Equal("secret", AdditionalDatabaseInformationController.GetByKey("DB-1").DatabasePassword);
        }

        [Fact]
        public void DashboardFormRestoresTheDefaultDashboardsListsAndExportsThem()
        {
            var form = new DashboardManagementForm();
            // OK mode, as the form stands with no pending edits.
            form.Mode = BoFormMode.fm_OK_MODE;

            // The after-action press of B5 restores the default dashboards into DT1.
            Press(form, "B5", false);

            var dt = form.DataTables["DT1"];
            // Column A holds the dashboard key.
            Assert.Contains(Enumerable.Range(0, dt.Rows.Count), i => dt.GetValueAsString("A", i) == DashboardDatabaseController.SalesDashboardKey);
            // Export: the user chooses a folder and keeps only the sales dashboard.
            var folder = NewFolder();
            // B7 opens the export window; its B5 asks for the folder, so the answer is queued only
            // after the window is open. B2 is pressed before ticking the sales dashboard, and B4
            // writes the ticked rows.
            Click(form, "B7");
            var export = B1Form.GetFormsOfType(DashboardManagementImportExportForm.FormType).Last();
            AnswerDialog("Browse For Folder", folder);
            Click(export, "B5");
            Click(export, "B2");
            var rows = export.DataTables["DT6"];
            rows.SetValue("DT6a", Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("DT6b", i) == DashboardDatabaseController.SalesDashboardKey), "Y");
            Click(export, "B4");
            // The exported file carries the dashboard title; Single requires exactly one
            // "Dashboard - *.xml" file in the folder.
            Assert.Contains("Sales overview", File.ReadAllText(Directory.GetFiles(folder, "Dashboard - *.xml").Single()));
            // SaveDashboardAsPdf writes the dashboard straight to a path; the title appears as a
            // parenthesised PDF text string.
            new DashboardExportController().SaveDashboardAsPdf(DashboardDatabaseController.SalesDashboardKey, Path.Combine(folder, "sales.pdf"));
            Assert.Contains("(Sales overview)", File.ReadAllText(Path.Combine(folder, "sales.pdf")));
        }

        [Fact]
        public void DashboardEditorOpensTheSelectedDashboardAndSavingStoresTheDesignedDashboard()
        {
            // The user adds a dashboard and saves the list.
            var form = new DashboardManagementForm();
            form.Mode = BoFormMode.fm_OK_MODE;
            // B2 adds a row at the end of DT1, which gets the name in column C, and pressing 1
            // saves the list so the row gets a code in column A.
            Click(form, "B2");
            var dt = form.DataTables["DT1"];
            dt.SetValue("C", dt.Rows.Count - 1, "Team board");
            Click(form, "1");
            // Single also proves the new name is listed once.
            var row = Enumerable.Range(0, dt.Rows.Count).Single(i => dt.GetValueAsString("C", i) == "Team board");
            var code = dt.GetValueAsString("A", row);
            Assert.NotEmpty(code);

            // Edit opens the designer on its own thread; the user renames the dashboard in it and saves.
            ((Grid)App.Forms.Item(form.UniqueID).Items.Item("G1").Specific).Rows.SelectedRows.Add(row);
            // B4 opens the editor for the row selected on the client's grid object, fetched by the
            // form's UID.
            Click(form, "B4");
            DashboardEditorForm editor = null;
            // Polls up to 100 times every 100 ms, about ten seconds, because the editor opens on
            // its own thread.
            for (var i = 0; i < 100 && editor == null; i++)
            {
                Thread.Sleep(100);
                try
                {
                    // Enumerating OpenForms while another thread opens a form can throw
                    // InvalidOperationException; the loop ignores it and tries again.
                    editor = System.Windows.Forms.Application.OpenForms.OfType<DashboardEditorForm>().FirstOrDefault();
                }
                catch (InvalidOperationException)
                {
                }
            }
            Assert.NotNull(editor);
            // Invoke runs the block on the editor's UI thread, which owns its controls.
            editor.Invoke((Action)(() =>
            {
                var designer = editor.Controls.OfType<DevExpress.DashboardWin.DashboardDesigner>().Single();
                var xml = designer.Controls.OfType<System.Windows.Forms.TextBox>().Single();
                Assert.Contains("<DataSources>", xml.Text);
                // Inserts a title right after the opening Dashboard tag; Modified marks the text
                // changed before Save is clicked.
                xml.Text = xml.Text.Replace("<Dashboard>", "<Dashboard><Title Text=\"Team sales\" />");
                xml.Modified = true;
                designer.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "Save").PerformClick();
                editor.Close();
            }));

            // The store keeps the dashboard under the row's code as Base64 of UTF-8 text.
            var stored = Encoding.UTF8.GetString(Convert.FromBase64String(new ExtendedDataStore().GetData(code)));
            Assert.Contains("Team sales", stored);
        }

        [Fact]
        public void UserPickerListsUsersAndGroupsAndWritesTheTickedOnesBack()
        {
            // Two users in group 1 for the picker to list.
            Query("INSERT INTO OUSR (USERID, USER_CODE, U_NAME, GROUPS) VALUES (71, 'anna', 'Anna', 1), (72, 'carl', 'Carl', 1)");
            var parent = new B1Form("Parent", "BOY_TEST_USERS", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            // The field's text holds user codes separated by ";".
            parent.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 254);
            parent.EditTexts.Add("4", "Users", "U1", 100);
            parent.UserDatasources["U1"].ValueAsString = "anna";

            // Opens the picker for edit item 4; the code already in the field must come up ticked.
            SelectUsers.OpenForm(parent, BoFormItemTypes.it_EDIT, "4", "", -1);
            var picker = B1Form.GetFirstFormOfType("BOY_SBO_SELECTUSERS");
            var dt = picker.DataTables["BOY_3"];
            var carl = Enumerable.Range(0, dt.Rows.Count).Single(i => dt.GetValueAsString("USERNAME", i) == "carl");
            Assert.Equal("Y", dt.GetValueAsString("CHECKED", Enumerable.Range(0, dt.Rows.Count).Single(i => dt.GetValueAsString("USERNAME", i) == "anna")));
            dt.SetValue("CHECKED", carl, "Y");
            // BOY_1 after-action writes the ticked codes back into the field, joined by ";" in
            // list order.
            Press(picker, "BOY_1", false);

            Assert.Equal("anna;carl", parent.UserDatasources["U1"].ValueAsString);
        }

        [Fact]
        public void InputVariableWizardHandsTheDefinitionBackToItsCaller()
        {
            var parent = new B1Form("Report", "BOY_TEST_VARS", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            InputVariableFormat result = null;
            // The callback gets the form and the format; the test keeps the format.
            var wizard = new InputVarsWizardForm("Variables", parent.UniqueID, new InputVariableFormat("%1[SQL:SELECT CardCode FROM OCRD|Customer];", "Title"), (f, format) => result = format);
            wizard.Mode = BoFormMode.fm_UPDATE_MODE;

            // The before-action OK press in update mode hands the definition to the callback with
            // its raw format unchanged.
            Press(wizard, "1", true);

            Assert.Equal("%1[SQL:SELECT CardCode FROM OCRD|Customer];", result.VariablesRawFormat);
        }

        [Fact]
        public void NewOnAChooseFromListClosesTheListAndOpensTheNewRecordForTheFieldThatAskedForIt()
        {
            // A part remembers the field whose choose-from-list opens; the client opens the list on the part's table.
            var caller = new B1Form("Caller", "BOY_TEST_CFLNEW", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            // TargetData holds the caller's form UID, item 4, column C1 and row 3; it is static,
            // so it lasts until the list's new button is handled.
            HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(caller.UniqueID, "4", "C1", 3);
            // A list form whose only table is the user-group table.
            var list = new B1Form("List", "9999", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            list.DBDatasources.Add("@BOY_B1UP_USERGROUP");
            list.Buttons.AddCancel();
            var controller = new HandleNewButtonOnChooseFromListFormController();

            // The button is offered only for a table the list's datasources hold.
            Assert.False(controller.ShouldAddNewButtonToChooseFromListForm(list.DBDatasources, "@BOY_B1UP_CATE"));
            Assert.True(controller.ShouldAddNewButtonToChooseFromListForm(list.DBDatasources, "@BOY_B1UP_USERGROUP"));
            // Adds the user datasources the new button needs before it is pressed.
            controller.AddAndSetUserDatasources(list);
            string opened = null;
            // The handler closes the list and calls back with the stored target.
            controller.HandleNewButtonPressed(list, (form, item, column, row) => opened = form + " " + item + " " + column + " " + row);

            Assert.Contains(list.UniqueID, App.ClosedForms);
            Assert.Equal(caller.UniqueID + " 4 C1 3", opened);
        }

        [Fact]
        public void FixingMissingDataSourcesKeepsTheLinesTypedIntoTheMatrix()
        {
            Menu("BOY_B1UP_SHARED");
            var form = B1Form.GetFormsOfType(UserGroupForm.FormType).Last();
            // After BOY_9, a replayed setcell types "manager" into column BOY_8 of matrix row 1,
            // which reaches only the matrix, so the lines datasource stays empty.
            Click(form, "BOY_9");
            Replay.Run(App, new[] { "setcell " + form.UniqueID + " BOY_6 BOY_8 1 manager" });
            var lines = form.DBDatasources["@BOY_B1UP_USERGROUPL"];
            Assert.Equal(string.Empty, lines.GetValueAsString("U_BOY_USER", 0));

            // Brings the lines datasource in line with the typed matrix rows; matrix row 1 matches
            // datasource index 0.
            FixMissingDatasourcesController.FixMissingDatasources(form, "@BOY_B1UP_USERGROUPL", "BOY_6");

            Assert.Equal("manager", lines.GetValueAsString("U_BOY_USER", 0));
            Assert.Equal("manager", form.Matrixes["BOY_6"].Rows.First().GetValueAsString("BOY_8"));
        }

        [Fact]
        public void OpenRelatedWindowActivatesTheClientMenu()
        {
            var form = new B1Form("Any", "BOY_TEST_ACT", BoFormBorderStyle.fbs_Fixed, 300, 200, false);

            // ExecuteQuotation on any form sends client menu 2049, which the output log records as
            // "[menu] 2049".
            FunctionExecution.ActivateWindow.ExecuteQuotation(form);

            Assert.Contains(App.Output, l => l.StartsWith("[menu] 2049"));
        }

        [Fact]
        public void LineSearchSelectsTheFirstGridRowThatMatches()
        {
            var form = new B1Form("Search", "BOY_TEST_LINES", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            var dt = form.DataTables.Add("DT");
            // Three rows: Apple, Banana, Cherry at indexes 0 to 2.
            dt.ExecuteQuery("SELECT 'Apple' AS NAME UNION ALL SELECT 'Banana' UNION ALL SELECT 'Cherry'");
            var grid = form.Grids.Add("G", dt, 300, 200, BoMatrixSelect.ms_Single);
            var controller = new LineSearchController();
            // DesignLineSearch adds the search items S, E and B and the user datasource UE to the
            // form, for grid G.
            controller.DesignLineSearch(form, new LineSearchFields("S", "E", "B", "UE", "G"));
            // "nan" occurs only inside "Banana", so the first match is grid row index 1.
            form.UserDatasources["UE"].ValueAsString = "nan";

            // Searches only the NAME column of grid G.
            controller.DoLineSearch(form, new LineSearchParameters("G", "E", "", new List<string> { "NAME" }));

            Assert.Equal(1, grid.Rows.SelectedRows.First().GridRowIndex);
        }
    }
}
