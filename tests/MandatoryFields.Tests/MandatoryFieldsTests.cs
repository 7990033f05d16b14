using System.Collections.Generic;
using System.IO;
using System.Linq;
using MandatoryFields.Control;
using MandatoryFields.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Shared.Model;
using Xunit;

namespace MandatoryFields.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module and the shared module, as
    /// the program joins them (the module's tables, fields and UDO are created).
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    /// <summary>
    /// Rules are stored through the part's own import (as a configuration package does); the
    /// module's handlers then get the host's events. Every test starts with no rules.
    /// </summary>
    public class MandatoryFieldsTests : IClassFixture<HostFixture>
    {
        private readonly Module _module;
        private readonly Application _app;

        public MandatoryFieldsTests(HostFixture host)
        {
            _module = host.Module;
            _app = Application.Current;
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_MANDATORY_LINES]");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_MANDATORY]");
            ConfigurationController.Refresh();
            _app.StatusBarTexts.Clear();
            _app.MessageBoxTexts.Clear();
        }

        private static MandatoryFieldConfiguration Rule(bool warningOnly, ShowMessageAsEnum showAs = ShowMessageAsEnum.StatusBar, int backColor = 0)
        {
            var fields = new List<MandatoryFieldConfigurationField> { new MandatoryFieldConfigurationField("4", "Customer", "", "", false, "", warningOnly) };
            return new MandatoryFieldConfiguration("", "139", "Sales order", "1", true, true, false, "", UserSetting.Include,
                backColor, 0, true, "", "", showAs, fields);
        }

        private static void Store(MandatoryFieldConfiguration rule)
        {
            Assert.False(ImportExportController.ImportAll(new[] { rule }));
        }

        private static B1Form OpenSalesOrder(string customer)
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            form.UserDatasources["U1"].ValueAsString = customer;
            return form;
        }

        private bool Add(B1Form form)
        {
            var pVal = new B1FormDataEvent(true, true, BoEventTypes.et_FORM_DATA_ADD, form.TypeEx, form.UniqueID, "", "17", true);
            _module.EventFormData(pVal, form);
            return pVal.BubbleEvent;
        }

        [Fact]
        public void Adding_with_an_empty_mandatory_field_is_stopped_with_a_status_bar_message()
        {
            Store(Rule(warningOnly: false));

            Assert.False(Add(OpenSalesOrder("")));
            Assert.Contains(_app.StatusBarTexts, t => t.Contains("Customer"));

            Assert.True(Add(OpenSalesOrder("C20000")));
        }

        [Fact]
        public void A_message_box_rule_shows_the_missing_fields_in_a_message_box()
        {
            Store(Rule(warningOnly: false, showAs: ShowMessageAsEnum.MessageBox));

            Assert.False(Add(OpenSalesOrder("")));

            Assert.Contains(_app.MessageBoxTexts, t => t.Contains("Customer"));
        }

        [Fact]
        public void A_warning_only_field_asks_and_the_answer_decides()
        {
            Store(Rule(warningOnly: true));

            _app.MessageBoxAnswers.Enqueue(2);
            Assert.False(Add(OpenSalesOrder("")));

            _app.MessageBoxAnswers.Enqueue(1);
            Assert.True(Add(OpenSalesOrder("")));
        }

        [Fact]
        public void Loading_a_configured_form_colours_its_mandatory_fields()
        {
            Store(Rule(warningOnly: false, backColor: 255));
            var form = OpenSalesOrder("");

            var load = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = "139", EventType = BoEventTypes.et_FORM_LOAD, BeforeAction = false };
            _module.EventItem(new B1ItemEvent(load, true), form);

            Assert.Equal(255, form.Items["4"].BackColor);
        }

        [Fact]
        public void Rules_exported_to_a_folder_are_read_back_with_their_lines()
        {
            Store(Rule(warningOnly: true, showAs: ShowMessageAsEnum.MessageBox));
            var folder = Path.Combine(Path.GetTempPath(), "mf-export-" + System.Guid.NewGuid());

            ImportExportController.ExportAll(folder, ConfigurationController.GetConfigurations());
            var read = ImportExportController.GetConfigurationsFromFolder(folder).Single();

            Assert.Equal("139", read.FormType);
            Assert.Equal(ShowMessageAsEnum.MessageBox, read.ShowMessageAs);
            var line = read.MandatoryFields.Single();
            Assert.Equal("4", line.ItemUid);
            Assert.True(line.WarningOnly);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Upgrade_gives_rules_without_a_form_type_their_code_as_form_type()
        {
            Store(Rule(warningOnly: false));
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_MANDATORY] SET U_BOY_FTEX = ''");

            MigrationController.ConvertOldSettingsToUserSpecific();

            var row = SAPbobsCOM.StandInDatabase.Query("SELECT Code, U_BOY_FTEX FROM [@BOY_MANDATORY]").Rows[0];
            Assert.Equal(row[0], row[1]);
        }
    }
}
