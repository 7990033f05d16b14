using System;
using System.Linq;
using RecurringInvoices.Controller;
using SBO.QuariFen;
using SBO.UI.Events;
using Xunit;

namespace RecurringInvoices.Tests
{
    /// <summary>Starts the framework once with the module on the stand-in host.</summary>
    public sealed class StartedModule
    {
        public StartedModule()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            Addon.Start(addonData, new AddonModules { Module });
        }

        public Module Module { get; private set; }
    }

    /// <summary>The module's menus and date rules, called through its own handlers.</summary>
    [Collection("StandInHost")]
    public class ModuleTests : IClassFixture<StartedModule>
    {
        private readonly StartedModule _host;

        public ModuleTests(StartedModule host)
        {
            _host = host;
        }

        private static B1MenuEvent Menu(string menuUid)
        {
            return new B1MenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = menuUid, BeforeAction = true }, true);
        }

        [Fact]
        public void Template_menu_opens_the_invoice_template_form()
        {
            _host.Module.EventMenu(Menu("BOY_ABON_SETUP"), null);

            Assert.Contains(SAPbouiCOM.Application.Current.Output, x => x.Contains("(type " + View.InvoiceTemplateForm.FormType + ")"));
        }

        [Fact]
        public void Wizard_menu_opens_the_invoice_wizard()
        {
            new View.InvoiceWizardForm(Addon.AddonData).EventMenu(Menu(View.InvoiceWizardForm.FormType), null);

            Assert.Contains(SAPbouiCOM.Application.Current.Output, x => x.Contains("(type " + View.InvoiceWizardForm.FormType + ")"));
        }

        [Fact]
        public void Template_days_past_the_end_of_february_fall_on_its_last_day()
        {
            Assert.Equal(new DateTime(2025, 2, 28), DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(31, 2, 2025));
            Assert.Equal(new DateTime(2024, 2, 29), DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(30, 2, 2024));
            Assert.Throws<ArgumentOutOfRangeException>(() => DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(31, 4, 2025));
        }

        [Fact]
        public void Configuration_menu_opens_the_configuration_with_the_stored_flags()
        {
            ConfigurationController.UpdateConfiguration(new Model.Configuration(false, false, true, false, false, false, false));

            new View.ConfigurationForm(Addon.AddonData).EventMenu(new B1MenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = View.ConfigurationForm.FormType, BeforeAction = false }, true), null);

            var form = SAPbouiCOM.Application.Current.Forms.Cast<SAPbouiCOM.Form>().Last(f => f.TypeEx == View.ConfigurationForm.FormType);
            Assert.Equal("Y", form.DataSources.UserDataSources.Item("BOY_03U").ValueEx);
            Assert.Equal("N", form.DataSources.UserDataSources.Item("BOY_01U").ValueEx);
        }

        [Fact]
        public void History_menu_lists_the_invoices_made_from_templates()
        {
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_ABON_HIST] (Code, Name, U_BOY_BE, U_BOY_TE, U_BOY_DATE, U_BOY_DRF) VALUES ('1', '1', '7', '70', '2026-01-01', 'N'), ('2', '2', '7', '71', '2026-02-01', 'N')");

            new View.HistoryForm(Addon.AddonData).EventMenu(new B1MenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = View.HistoryForm.FormType, BeforeAction = false }, true), null);

            var form = SAPbouiCOM.Application.Current.Forms.Cast<SAPbouiCOM.Form>().Last(f => f.TypeEx == View.HistoryForm.FormType);
            Assert.Equal(2, form.DataSources.DataTables.Item("BOY_HIST").Rows.Count);
        }

        [Fact]
        public void Invoice_list_menu_opens_the_report_selection()
        {
            new View.ListReportForm(Addon.AddonData).EventMenu(new B1MenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = View.ListReportForm.MenuUid, BeforeAction = false }, true), null);

            var form = SAPbouiCOM.Application.Current.Forms.Cast<SAPbouiCOM.Form>().Last(f => f.TypeEx == View.ListReportForm.FormType);
            Assert.Equal("Y", form.DataSources.UserDataSources.Item("BOY_07U").ValueEx);
        }
    }
}
