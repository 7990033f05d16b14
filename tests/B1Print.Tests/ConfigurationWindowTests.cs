using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Model;
using B1Print.View;
using CrystalDecisions.CrystalReports.Engine;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>The windows that define what is printed and delivered: report actions and report configurations.</summary>
    [Collection("StandInHost")]
    public class ConfigurationWindowTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public ConfigurationWindowTests(HostFixture host)
        {
            _host = host;
            _app.StatusBarTexts.Clear();
            _app.MessageBoxTexts.Clear();
        }

        /// <summary>
        /// Adds a save action, then a multiple action whose sub-action is typed in part and taken from
        /// the picker the window opens for a code that is no action.
        /// </summary>
        [Fact]
        public void The_report_action_window_adds_actions_and_its_picker_completes_a_sub_action()
        {
            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu " + ReportActionForm.FormType, "menu 1282");
                var form = B1Form.GetFormsOfType(ReportActionForm.FormType).Last().UniqueID;
                client.Do("set " + form + " BOY_24 RA-W1", "set " + form + " BOY_25 Save as Word", "set " + form + " BOY_38 3",
                    "set " + form + " BOY_35 C:\\Out\\$[$8.0.0]", "set " + form + " BOY_41 3", "press " + form + " 1");
                client.Do("set " + form + " BOY_24 RA-M1", "set " + form + " BOY_25 Print and save", "set " + form + " BOY_38 6",
                    "press " + form + " BOY_47", "setcell " + form + " BOY_61 BOY_63 1 W1");
                var picker = B1Form.GetFormsOfType(CustomReportActionChooseFromList.FormType).Last().UniqueID;
                client.Do("press " + picker + " BOY_5", "press " + form + " 1");
            }

            var actions = ReportActionController.GetReportActions();
            Assert.Equal(ReportActionType.SaveReport, actions["RA-W1"].Type);
            Assert.Equal("C:\\Out\\$[$8.0.0]", actions["RA-W1"].ReportActionSave.GetTemplateFileName());
            Assert.Equal(ReportExportType.Word, actions["RA-W1"].ReportActionSave.ReportExportType);
            Assert.Same(actions["RA-W1"], actions["RA-M1"].ReportActionMultiple.SubActions.Single());
        }
    
        /// <summary>
        /// A configuration for A/R invoices made in the window (category, type, one line with the
        /// report and a print action typed into its cells) is the one an invoice's print then uses.
        /// </summary>
        [Fact]
        public void The_report_configuration_window_adds_the_configuration_an_invoice_prints_with()
        {
            Seed.Definition();
            Seed.Print("RA-C1", string.Empty);
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_REP_CONFIG] SET U_BOY_ACTIVE = 'N'");
            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu " + "BOY_85_REPORT_CONFIG");
                var form = B1Form.GetFormsOfType(ReportConfigurationForm.FormType).Last().UniqueID;
                client.Do("set " + form + " BOY_8 SALES", "set " + form + " BOY_9 00000006", "set " + form + " BOY_6 Invoices on paper",
                    "setcell " + form + " BOY_25 BOY_27 1 CR-T1", "setcell " + form + " BOY_25 BOY_28 1 RA-C1", "press " + form + " 1");
            }

            ReportDocument.Printed.Clear();
            Seed.Menu(_host.Module, "520", Seed.Invoice());
            Assert.Contains("DocKey@ = 7", ReportDocument.Printed.Single());
        }
    }
}
