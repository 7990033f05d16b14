using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Model;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>The add-on's hooks on the client's pick list generation wizard and dunning wizard.</summary>
    [Collection("StandInHost")]
    public class WizardTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public WizardTests(HostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// With a pick list configuration whose add action saves the report, finishing the client's
        /// pick list generation wizard and closing it delivers every pick list the wizard made (not
        /// the ones there were before).
        /// </summary>
        [Fact]
        public void Closing_the_pick_list_wizard_delivers_the_pick_lists_it_made()
        {
            var folder = Seed.Folder();
            Seed.Definition("CR-PK", "Picklist.rpt", new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
                new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]"));
            Seed.Save("RA-PK1", ReportExportType.Pdf, folder.Replace('/', '\\') + "\\Pick list $[OPKL.AbsEntry.0]");
            Seed.Configuration("INVENTRY", "00000029", new Dictionary<string, string> { { "BOY_ADD", "RA-PK1" } }, definition: "CR-PK");
            var user = SBO.Enviroment.UserInformation.CurrentUser.InternalKey;
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OPKL");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OPKL (AbsEntry, UserSign, PickDate) VALUES (1, @u, '2024-03-01')", "@u", user);

            using (var client = new ModuleEvents(_host.Module))
            {
                var wizard = new B1Form("Pick List Generation Wizard", "1470000152", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
                // The client's own Finish button.
                var inner = _app.Forms.Item(wizard.UniqueID);
                inner.Items.Add("_wiz_finish_", BoFormItemTypes.it_BUTTON);
                _app.RaiseItemEvent(inner, BoEventTypes.et_FORM_LOAD, true);
                client.Do("press " + wizard.UniqueID + " _wiz_finish_");
                // The wizard makes two pick lists.
                SAPbobsCOM.StandInDatabase.Query("INSERT INTO OPKL (AbsEntry, UserSign, PickDate) VALUES (2, @u, '2024-03-02'), (3, @u, '2024-03-02')", "@u", user);
                client.Do("close " + wizard.UniqueID);
            }

            for (var i = 0; i < 200 && Directory.GetFiles(folder).Length < 2; i++) System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(200);
            Assert.Equal(new[] { "Pick list 2.pdf", "Pick list 3.pdf" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("Dockey@ = 3", File.ReadAllText(Path.Combine(folder, "Pick list 3.pdf")));
        }
    
        /// <summary>
        /// On the last step of an executed dunning run in the client's dunning wizard, the PDF menu
        /// with a line of the letters matrix (67) selected saves that customer's dunning letter
        /// instead of the client's own export.
        /// </summary>
        [Fact]
        public void The_pdf_menu_on_a_line_of_an_executed_dunning_run_saves_that_letter()
        {
            var folder = Seed.Folder();
            Seed.Definition("CR-DU", "Dunning.rpt", new[] { "$[BOY_DUNNING_CARDCODE]", "$[BOY_DUNNING_LETTERNUM]", "$[BOY_DUNNING_WIZARDID]" }
                .Select(p => new CrystalReportDefinitionParameter(string.Empty, p, p)).ToArray());
            Seed.Save("RA-DU1", ReportExportType.Pdf, folder.Replace('/', '\\') + "\\Dunning $[BOY_DUNNING_CARDCODE] $[BOY_DUNNING_LETTERNUM]");
            Seed.Configuration("OTHER", "00000028", new Dictionary<string, string> { { "BOY_PDF", "RA-DU1" } }, definition: "CR-DU");
            Seed.Customer();
            // The client's dunning tables keep the run's id as a number.
            foreach (var table in new[] { "ODWZ", "DWZ2" })
            {
                if (SAPbobsCOM.StandInDatabase.Query("SELECT * FROM " + table + " WHERE 1 = 0").Columns.Contains("WizardId")) continue;
                SAPbobsCOM.StandInDatabase.Query("ALTER TABLE " + table + " ADD COLUMN WizardId INTEGER");
            }

            SAPbobsCOM.StandInDatabase.Query("DELETE FROM ODWZ");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ODWZ (WizardId, WizardName, CreateDate, ToDueDate, Status) VALUES (5, 'March run', '2024-03-31', '2024-03-31', 'E')");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM DWZ2");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO DWZ2 (WizardId, CardCode, LetterNum, LetterLvl, ChckLine) VALUES (5, 'C20000', 11, '1', 'N')");

            // The wizard's window: the run's name and date (21, 22) and its letters (matrix 67: number 2, customer 18).
            var wizard = new B1Form("Dunning Wizard", "60014", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            var run = wizard.DBDatasources.Add("ODWZ");
            run.InsertRecord(0);
            run.SetValue("WizardName", 0, "March run");
            run.SetValue("CreateDate", 0, "20240331");
            wizard.EditTexts.Add("21", "Name", "ODWZ", "WizardName", 80);
            wizard.EditTexts.Add("22", "Date", "ODWZ", "CreateDate", 80);
            var letters = wizard.DBDatasources.Add("DWZ2");
            letters.InsertRecord(0);
            letters.SetValue("LetterNum", 0, "11");
            letters.SetValue("CardCode", 0, "C20000");
            var matrix = wizard.Matrixes.Add("67", 300, 100, BoMatrixSelect.ms_Single);
            matrix.Columns.AddEditText("2", "No.", 40, false, true, "DWZ2", "LetterNum");
            matrix.Columns.AddEditText("18", "Customer", 80, false, true, "DWZ2", "CardCode");
            matrix.LoadFromDataSource();
            ((SAPbouiCOM.Matrix)_app.Forms.Item(wizard.UniqueID).Items.Item("67").Specific).SelectRow(1, true, false);
            wizard.Mode = BoFormMode.fm_OK_MODE;

            var bubble = Seed.Menu(_host.Module, "7176", wizard);

            Assert.False(bubble);
            Assert.Contains("$[BOY_DUNNING_LETTERNUM] = 11", File.ReadAllText(Path.Combine(folder, "Dunning C20000 11.pdf")));
        }
    }
}
