using System.Collections.Generic;
using System.IO;
using System.Linq;
using MandatoryFields.Control;
using MandatoryFields.Model;
using MandatoryFields.View;
using SAPbouiCOM;
using SBO.UI;
using Shared.Model;
using Xunit;

namespace MandatoryFields.Tests
{
    /// <summary>
    /// Rules are stored through the part's own import (as a configuration package does) or its
    /// windows; the client's events reach the module's handlers. Every test starts with no rules.
    /// </summary>
    [Collection("host")]
    public class MandatoryFieldsTests : HostTest
    {
        public MandatoryFieldsTests(HostFixture host) : base(host)
        {
            Query("DELETE FROM [@BOY_MANDATORY_LINES]");
            Query("DELETE FROM [@BOY_MANDATORY]");
            ConfigurationController.Refresh();
        }

        private static MandatoryFieldConfiguration Rule(bool warningOnly, ShowMessageAsEnum showAs = ShowMessageAsEnum.StatusBar, int backColor = 0, string formType = "139", bool checkOk = false)
        {
            var fields = new List<MandatoryFieldConfigurationField> { new MandatoryFieldConfigurationField("4", "Customer", "", "", false, "", warningOnly) };
            return new MandatoryFieldConfiguration("", formType, "Sales order", "1", true, true, checkOk, "", UserSetting.Include,
                backColor, 0, true, "", "", showAs, fields);
        }

        private static void Store(MandatoryFieldConfiguration rule)
        {
            Assert.False(ImportExportController.ImportAll(new[] { rule }));
        }

        private static B1Form OpenForm(string formType, string customer)
        {
            var form = new B1Form("Sales Order", formType, BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            var label = form.StaticTexts.Add("3", "Customer", 100);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            label.LinkTo("4");
            form.UserDatasources["U1"].ValueAsString = customer;
            form.DefButton = "1";
            return form;
        }

        private static B1Form OpenSalesOrder(string customer)
        {
            return OpenForm("139", customer);
        }

        /// <summary>The client adds the document: form data event before the add; returns BubbleEvent.</summary>
        private bool Add(B1Form form)
        {
            return App.RaiseFormDataEvent(new BusinessObjectInfo { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, EventType = BoEventTypes.et_FORM_DATA_ADD, BeforeAction = true, Type = "17" });
        }

        [Fact]
        public void Adding_with_an_empty_mandatory_field_is_stopped_with_a_status_bar_message()
        {
            Store(Rule(warningOnly: false));

            Assert.False(Add(OpenSalesOrder("")));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("Customer"));

            Assert.True(Add(OpenSalesOrder("C20000")));
        }

        [Fact]
        public void A_message_box_rule_shows_the_missing_fields_in_a_message_box()
        {
            Store(Rule(warningOnly: false, showAs: ShowMessageAsEnum.MessageBox));

            Assert.False(Add(OpenSalesOrder("")));

            Assert.Contains(App.MessageBoxTexts, t => t.Contains("Customer"));
        }

        [Fact]
        public void A_warning_only_field_asks_and_the_answer_decides()
        {
            Store(Rule(warningOnly: true));

            App.MessageBoxAnswers.Enqueue(2);
            Assert.False(Add(OpenSalesOrder("")));

            App.MessageBoxAnswers.Enqueue(1);
            Assert.True(Add(OpenSalesOrder("")));
        }

        /// <summary>In OK mode no data event comes: a rule checking on OK stops the press of its button.</summary>
        [Fact]
        public void Pressing_the_button_of_a_rule_checked_in_ok_mode_is_stopped()
        {
            Store(Rule(warningOnly: false, checkOk: true));
            var form = OpenSalesOrder("");
            form.Buttons.Add("1", "OK");
            form.Mode = BoFormMode.fm_OK_MODE;

            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("Customer"));

            form.UserDatasources["U1"].ValueAsString = "C20000";
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
        }

        [Fact]
        public void Loading_a_configured_form_colours_its_mandatory_fields()
        {
            Store(Rule(warningOnly: false, backColor: 255));
            var form = OpenSalesOrder("");

            Item(form, BoEventTypes.et_FORM_LOAD, "", false);

            Assert.Equal(255, form.Items["4"].BackColor);
        }

        /// <summary>
        /// A user-defined object's window raises its visible event twice: the second colours it. Another
        /// add-on's window is coloured when the client tells that it has loaded.
        /// </summary>
        [Fact]
        public void Object_windows_and_other_add_ons_windows_get_their_mandatory_fields_coloured()
        {
            Store(Rule(warningOnly: false, backColor: 255, formType: "UDO_FT_BOY_TRUCK"));
            Store(Rule(warningOnly: false, backColor: 65280, formType: "BOY_OTHER_ADDON"));
            var truck = OpenForm("UDO_FT_BOY_TRUCK", "");

            Item(truck, BoEventTypes.et_FORM_VISIBLE, "", false);
            Assert.NotEqual(255, truck.Items["4"].BackColor);
            Item(truck, BoEventTypes.et_FORM_VISIBLE, "", false);
            Assert.Equal(255, truck.Items["4"].BackColor);

            var other = OpenForm("BOY_OTHER_ADDON", "");
            ExternalFormLoaded(other);
            Assert.Equal(65280, other.Items["4"].BackColor);
        }

        /// <summary>
        /// "Make this field mandatory" on a sales order's field opens the configuration window with a rule
        /// for the form and a line for the field (its label as description); adding it stores the rule,
        /// which then stops a sales order without that field.
        /// </summary>
        /// <summary>Right-clicks an item and chooses "Make this field mandatory".</summary>
        private void MakeMandatory(B1Form form, string itemUid)
        {
            App.RaiseRightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, BeforeAction = true });
            Assert.True(App.Menus.Exists("BOY_MANDATORY_ADD"));
            Menu("BOY_MANDATORY_ADD");
            App.RaiseRightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, BeforeAction = false });
        }

        [Fact]
        public void A_field_made_mandatory_from_its_right_click_is_added_in_the_configuration_window()
        {
            var order = OpenSalesOrder("");
            MakeMandatory(order, "4");

            var configuration = B1Form.GetFormsOfType(ConfigurationForm.FormType).Last();
            Assert.Equal("139", configuration.EditTexts[ConfigurationForm.EditText.FormType].ValueAsString);
            Press(configuration, "1");

            var rule = Query("SELECT Code, U_BOY_FTEX FROM [@BOY_MANDATORY]").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("139", rule[1]);
            var line = Query("SELECT U_BOY_UID, U_BOY_DESC FROM [@BOY_MANDATORY_LINES] WHERE Code = '" + rule[0] + "'").Rows[0];
            Assert.Equal(new object[] { "4", "Customer" }, line.ItemArray);
            Assert.False(Add(OpenSalesOrder("")));
            configuration.Close();
        }

        /// <summary>
        /// On a window that has a rule the configuration window opens with that rule found and the field added
        /// to it, and its OK stores the rule with both fields; a field already on the rule is refused.
        /// </summary>
        [Fact]
        public void A_field_made_mandatory_on_a_window_with_a_rule_is_added_to_that_rule()
        {
            Store(Rule(warningOnly: false));
            var order = OpenSalesOrder("");
            order.EditTexts.Add("14", "Reference", "U1", 100);
            order.StaticTexts.Add("13", "Reference", 100).LinkTo("14");

            MakeMandatory(order, "14");
            var configuration = B1Form.GetFormsOfType(ConfigurationForm.FormType).Last();
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, configuration.Mode);
            Press(configuration, "1");

            Assert.Equal(new object[] { "4", "14" }, Query("SELECT U_BOY_UID FROM [@BOY_MANDATORY_LINES] ORDER BY LineId").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
            order.Select();
            MakeMandatory(order, "4");
            Assert.Contains("The chosen item was allready mandatory so no action was taken", App.MessageBoxTexts);
            foreach (var form in B1Form.GetFormsOfType(ConfigurationForm.FormType)) form.Close();
        }

        [Fact]
        public void A_configuration_without_a_form_type_is_not_added()
        {
            Menu(ConfigurationForm.FormType);
            var configuration = B1Form.GetFormsOfType(ConfigurationForm.FormType).Last();
            Menu("1282");

            Press(configuration, "1");

            Assert.Contains("No formtype was provided in the configuration", App.StatusBarTexts);
            Assert.Equal(0, Query("SELECT Code FROM [@BOY_MANDATORY]").Rows.Count);
            configuration.Close();
        }

        /// <summary>
        /// Export: every rule is listed ticked in the import/export window for the folder chosen in the folder
        /// dialog; Import, "Multiple": the window lists the rules in the chosen folder and adds them.
        /// </summary>
        [Fact]
        public void Rules_exported_through_the_import_export_window_are_imported_back_with_their_lines()
        {
            Store(Rule(warningOnly: true, showAs: ShowMessageAsEnum.MessageBox));
            var folder = NewFolder();
            Menu(ConfigurationForm.FormType);
            var configuration = B1Form.GetFormsOfType(ConfigurationForm.FormType).Last();

            AnswerDialog("Browse For Folder", folder);
            Press(configuration, "BOY_13");
            var export = B1Form.GetFormsOfType(ImportExportForm.FormType).Last();
            Press(export, "BOY_12");
            Assert.Single(Directory.GetFiles(folder));

            Query("DELETE FROM [@BOY_MANDATORY_LINES]");
            Query("DELETE FROM [@BOY_MANDATORY]");
            App.MessageBoxAnswers.Enqueue(2);
            AnswerDialog("Browse For Folder", folder);
            Press(configuration, "BOY_12");
            var import = B1Form.GetFormsOfType(ImportExportForm.FormType).Last();
            Assert.Equal("139", import.DataTables["BOY_6"].GetValueAsString("BOY_6c", 0));
            Press(import, "BOY_11");

            var read = ConfigurationController.GetConfigurations().Single();
            Assert.Equal(ShowMessageAsEnum.MessageBox, read.ShowMessageAs);
            Assert.True(read.MandatoryFields.Single().WarningOnly);
            configuration.Close();
        }

        /// <summary>
        /// Upgrading from an old version: rules without a form type get their code as form type, and a rule
        /// marked warning-only on its header (an old field) gets its lines marked warning-only.
        /// </summary>
        [Fact]
        public void Upgrade_moves_old_settings_to_the_form_type_and_the_lines()
        {
            var changes = false;
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_WAR", "Warning only", 1, ref changes);
            Store(Rule(warningOnly: false));
            Query("UPDATE [@BOY_MANDATORY] SET U_BOY_FTEX = '', U_BOY_WAR = 'Y'");

            Module.EventUpgrade(new System.Version(5, 0, 0, 0), new System.Version(6, 3, 0, 0), ref changes);

            var row = Query("SELECT Code, U_BOY_FTEX FROM [@BOY_MANDATORY]").Rows[0];
            Assert.Equal(row[0], row[1]);
            Assert.Equal("Y", Query("SELECT U_BOY_WARL FROM [@BOY_MANDATORY_LINES]").Rows[0][0]);
        }
    }
}
