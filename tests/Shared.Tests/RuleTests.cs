/*
 * Tests rules the shared module relies on: user relevance lists, numbering of imported user
 * groups, the import and export windows, a category round trip through a file, refusals of unsaved
 * or incomplete input, next-code suggestion, the SQL converter and the snippet compiler. Dialog
 * answers are queued before the action that shows the dialog. Click runs the after event only when
 * the before event bubbled, and Query reads and writes the database directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using Shared.Model;
using Shared.View;
using Xunit;

namespace Shared.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    [Collection("host")]
    public class RuleTests : HostTest
    {
        public RuleTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void RelevanceFollowsIncludeAndExcludeListsAndExpandsUserGroups()
        {
            // A user group is imported first so that its code can stand in a user list below.
            var file = Path.Combine(NewFolder(), "g.xml");
            File.WriteAllText(file, "<BOY_USERGROUP_CONFIG><Code>TEAM</Code><Name>Team</Name><Lines><UserCode>Dora</UserCode></Lines></BOY_USERGROUP_CONFIG>");
            ImportExportController.ImportAll(new Dictionary<string, bool> { { file, false } });

            // With an empty list and Exclude, every user counts as relevant.
            Assert.True(UserController.IsRelevantForUser("anyone", string.Empty, UserSetting.Exclude));
            // Matching ignores case: a user named in a semicolon-separated Include list is
            // relevant, and one missing from it is not.
            Assert.True(UserController.IsRelevantForUser("Eve", "eve;frank", UserSetting.Include));
            Assert.False(UserController.IsRelevantForUser("George", "eve;frank", UserSetting.Include));
            // The same case-insensitive match in an Exclude list makes the user irrelevant.
            Assert.False(UserController.IsRelevantForUser("EVE", "eve;frank", UserSetting.Exclude));
            // A group code in the list is expanded to the group's users, and both the code and the
            // user match regardless of case.
            Assert.True(UserController.IsRelevantForUser("dora", "team", UserSetting.OnlyShowForTheseUsers));
        }

        [Fact]
        public void ImportWithANewCodeNumbersTheGroupAfterTheStoredOnes()
        {
            // The file's own code is X, but with a new code assigned the stored code comes from
            // the numbering instead.
            var folder = NewFolder();
            File.WriteAllText(Path.Combine(folder, "g.xml"), "<BOY_USERGROUP_CONFIG><Code>X</Code><Name>Numbered</Name><Lines><UserCode>ida</UserCode></Lines></BOY_USERGROUP_CONFIG>");

            // The same file imported twice through the import window, the user ticking "Assign new code" each time.
            for (var run = 0; run < 2; run++)
            {
                // The folder is queued before the window opens so the folder dialog it shows
                // receives this path.
                AnswerDialog("Browse For Folder", folder);
                ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
                var import = B1Form.GetFormsOfType(ImportExportForm.FormType).Last();
                import.DataTables["BOY_6"].SetValue("BOY_6f", 0, "Y");
                Click(import, "BOY_11");
            }

            // Two imports of the same file give UG-001 and then UG-002: each import takes the
            // number after the highest stored code.
            Assert.Equal(new[] { "UG-001", "UG-002" }, Query("SELECT Code FROM \"@BOY_B1UP_USERGROUP\" WHERE Name = 'Numbered' ORDER BY Code").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));

            // A stored group without users still holds its code.
            Query("INSERT INTO \"@BOY_B1UP_USERGROUP\" (Code, Name) VALUES ('UG-003', 'No users')");
            // The dictionary value true asks for a new code here, as the tick does in the window,
            // where the value false keeps the file's code.
            ImportExportController.ImportAll(new Dictionary<string, bool> { { Path.Combine(folder, "g.xml"), true } });
            // With UG-001 to UG-003 stored, the next number is UG-004, so the group without users
            // still counts. Zero-padded codes let MAX pick the highest as text.
            Assert.Equal("UG-004", Query("SELECT MAX(Code) FROM \"@BOY_B1UP_USERGROUP\" WHERE Name = 'Numbered'").Rows[0][0]);
        }

        [Fact]
        public void ImportExportWindowNeedsAFolderAndATickedRow()
        {
            // The user cancels the folder dialog of the export window, then presses Export.
            AnswerDialog("Browse For Folder", null);
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Export);
            var export = B1Form.GetFormsOfType(ImportExportForm.FormType).Last();
            // No folder was chosen, so pressing BOY_12 must end with NoFolderSelected on the
            // status bar.
            Click(export, "BOY_12");
            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.NoFolderSelected, App.StatusBarTexts);

            // An import folder without user groups lists nothing to import.
            AnswerDialog("Browse For Folder", NewFolder());
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
            var import = B1Form.GetFormsOfType(ImportExportForm.FormType).Last();
            // An empty folder lists no rows, so pressing BOY_11 reports that nothing is selected
            // and the window stays open.
            Click(import, "BOY_11");
            Assert.Contains(LRF.Translation.NoConfigurationsSelected, App.StatusBarTexts);
            Assert.DoesNotContain(import.UniqueID, App.ClosedForms);
        }

        [Fact]
        public void OneCategoryExportsToTheChosenFileAndImportsBackIntoTheWindow()
        {
            // Menu sends both the before and the after event, as the client does.
            Menu("BOY_B1UP_CONFIGCATE");
            var form = B1Form.GetFormsOfType(ConfigCategoriesForm.FormType).Last();
            var header = form.DBDatasources["@BOY_B1UP_CATE"];
            header.SetValue("Code", "OPS");
            header.SetValue("Name", "Operations");
            header.SetValue("U_BOY_DESCRIPTION", "Running");
            form.Mode = BoFormMode.fm_OK_MODE;
            var file = Path.Combine(NewFolder(), "OPS.xml");

            // Export, "This": the category goes to the file chosen in the save dialog.
            AnswerDialog("Save As", file);
            Click(form, ConfigCategoriesForm.Buttons.Export);
            Assert.Contains("<Name>Operations</Name>", File.ReadAllText(file));

            // Import, "One", into an empty window in add mode.
            form.Mode = BoFormMode.fm_ADD_MODE;
            header.SetValue("Code", string.Empty);
            header.SetValue("Name", string.Empty);
            AnswerDialog("Open", file);
            Click(form, ConfigCategoriesForm.Buttons.Import);
            Assert.Equal("OPS", header.GetValueAsString("Code"));
            Assert.Equal("Running", header.GetValueAsString("U_BOY_DESCRIPTION"));
        }

        [Fact]
        public void UserGroupImportIsRefusedWhileTheShownGroupHasUnsavedChanges()
        {
            Menu("BOY_B1UP_SHARED");
            var form = B1Form.GetFormsOfType(UserGroupForm.FormType).Last();
            form.Mode = BoFormMode.fm_UPDATE_MODE;

            // Only the before event is sent, and its BubbleEvent coming back false means the
            // import was refused.
            Assert.False(Press(form, "BOY_12", true));
            Assert.Contains(LRF.Translation.YouCantImportWhileBeingInUpdateMode, App.StatusBarTexts);
        }

        [Fact]
        public void SuggestedCodeIsTheFirstFreeNumberSkippingStoredAndReservedCodes()
        {
            Query("INSERT INTO \"@BOY_B1UP_CATE\" (Code, Name) VALUES ('Q-001', 'One'), ('Q-003', 'Three')");

            // Q-001 and Q-003 are stored, so the first gap is Q-002. With Q-002 reserved, Q-003 is
            // also taken, giving Q-004.
            Assert.Equal("Q-002", SuggestNewMasterDataUdoController.GetNextCode("BOY_B1UP_CATE", "Q-"));
            Assert.Equal("Q-004", SuggestNewMasterDataUdoController.GetNextCode("BOY_B1UP_CATE", "Q-", new List<string> { "Q-002" }));
        }

        [Fact]
        public void DashboardEditorAsksToSaveANewDashboardFirst()
        {
            var form = new DashboardManagementForm();
            form.Mode = BoFormMode.fm_OK_MODE;
            // The last row of DT1 is then selected in the client's grid, so that B4 acts on that
            // row.
            Click(form, "B2");
            ((Grid)App.Forms.Item(form.UniqueID).Items.Item("G1").Specific).Rows.SelectedRows.Add(form.DataTables["DT1"].Rows.Count - 1);

            Click(form, "B4");

            Assert.Contains(LRF.Translation.PleaseUpdateBeforeYouEdit, App.MessageBoxTexts);
        }

        [Fact]
        public void ConverterLeavesAnEmptyStatementAloneAndSaysSo()
        {
            HanaHelpConverterForm.OpenForm();
            var form = B1Form.GetFormsOfType(HanaHelpConverterForm.FormType).Last();

            // Only the after event is sent while the input is empty, and the output datasource
            // must stay empty.
            Press(form, "BOY_B1", false);

            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.NoSqlProvided, App.StatusBarTexts);
            Assert.Equal(string.Empty, form.UserDatasources["BOY_U2"].ValueAsString);
        }

        [Fact]
        public void InputVariableWizardRefusesASqlSourceWithoutSql()
        {
            var parent = new B1Form("Report", "BOY_TEST_VARS2", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            var called = false;
            // The callback records whether the wizard accepted the format, and it must not run
            // when the press is refused.
            var wizard = new InputVarsWizardForm("Variables", parent.UniqueID, new InputVariableFormat("%2[SQL:|Customer];", "Title"), (f, format) => called = true);
            wizard.Mode = BoFormMode.fm_UPDATE_MODE;

            Assert.False(Press(wizard, "1", true));
            Assert.False(called);
            Assert.Contains(LRF.Translation.OneOrMoreVariableSourcesAreSetAsSqlButNoSqlIsDefined, App.StatusBarTexts);
        }

        [Fact]
        public void SnippetTestButtonShowsTheCompileErrorsOfBrokenCode()
        {
            DotNetCodeForm.OpenForm();
            var form = B1Form.GetFormsOfType(DotNetCodeForm.FormType).Last();
            // The statement is incomplete, so compiling it must fail.
            form.DBDatasources["@BOY_B1UP_DOTNETCODE"].SetValue("U_BOY_DOTDYCO", "return 1 +;");
            form.DBDatasources["@BOY_B1UP_DOTNETCODE"].SetValue("U_BOY_DOTDYCOL", "0");
            // A loaded record fills the code editor, which the Test button reads.
            Host.Module.EventFormData(new B1FormDataEvent(true, false, BoEventTypes.et_FORM_DATA_LOAD, DotNetCodeForm.FormType, form.UniqueID, "", "BOY_B1UP_DOTNETCODE", true), form);

            // The Test button's after event must show a message box that starts with the compile
            // error prefix.
            Press(form, DotNetCodeForm.Button.Test, false);

            Assert.Contains(App.MessageBoxTexts, t => t.StartsWith("Error in DotNetCode: "));
        }
    }
}
