/*
 * Drives the validation rule configuration window with hand-built client events: Item, FormData,
 * Menu and ContextMenu raise what the client would send. Helpers take over the client's own work:
 * typing into the hosted Scintilla editor on its thread, raising a choose-from-list in a matrix
 * cell, and writing the records of an add into the tables. Rules are either entered in a fresh
 * window or stored first and opened through the edit entry of a window of their form type. The
 * tests then check what is stored, what is written to files and what the HANA converter returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using ValidationSystem.Control;
using ValidationSystem.View;
using Xunit;

namespace ValidationSystem.Tests
{
    /// <summary>The configuration window (menu BOY_40_CONFIG) with its hosted SQL editor.</summary>
    public class ConfigurationWindowTests : HostTest
    {
        public ConfigurationWindowTests(StartedHost host) : base(host)
        {
        }

        private B1Form OpenWindow()
        {
            // The menu is sent with the first open form of type 169 as its context. The new
            // configuration window is the last form of its type.
            Menu("BOY_40_CONFIG", B1Form.GetFormsOfType("169").First());
            return Last(ValidationConfigForm.FormType);
        }

        private ScintillaNET.Scintilla Editor(B1Form form)
        {
            // The editor is found by control name inside the client window that hosts the form.
            // Single fails unless there is exactly one.
            return App.Forms.Item(form.UniqueID).Window.Controls.Find("Editor", true).OfType<ScintillaNET.Scintilla>().Single();
        }

        /// <summary>The user types into the hosted editor (on its window's thread).</summary>
        private void Type(B1Form form, string text)
        {
            var editor = Editor(form);
            // Invoke sets the text on the editor's own thread, as WinForms controls require.
            editor.Invoke(new System.Windows.Forms.MethodInvoker(() => editor.Text = text));
        }

        /// <summary>The user picks a function in the choose-from-list of a cell of the lines.</summary>
        private void ChooseFunction(B1Form form, string code, int row)
        {
            // A one-row table with a Code column makes up the user's selection. The code is placed
            // into the SQL text as given.
            var selected = new SAPbouiCOM.DataTable();
            selected.ExecuteQuery("SELECT '" + code + "' AS Code");
            // Sent twice as the client does: first before the action with no selection, then after
            // it with the selected row.
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "BOY_41", ColUID = "BOY_41c", Row = row, FormMode = (int)form.Mode,
                    EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = before, ActionSuccess = !before, ChooseFromListUID = "BOY_52", SelectedObjects = before ? null : selected }, true);
                // Goes straight to the module's item event handler together with the form.
                Host.Module.EventItem(pVal, form);
            }
        }

        /// <summary>
        /// The client's part of OK in add mode: the matrices go to their data sources, and the record of the main
        /// table and the rows of the lines table are stored under the next number.
        /// </summary>
        private int ClientAdds(B1Form form)
        {
            var client = App.Forms.Item(form.UniqueID);
            foreach (Item item in client.Items)
                if (item.Specific is Matrix matrix) matrix.FlushToDataSource();
            var sources = client.DataSources.DBDataSources;
            // The next DocEntry is the highest stored plus one, so 1 on an empty table. DocNum
            // gets the same value.
            var entry = System.Convert.ToInt32(Query("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM [@BOY_40_CONFIG]").Rows[0][0]);
            sources.Item("@BOY_40_CONFIG").SetValue("DocEntry", 0, entry.ToString());
            sources.Item("@BOY_40_CONFIG").SetValue("DocNum", 0, entry.ToString());
            // The header is record 0. It needs no extra keys, since DocEntry was already set on
            // the source.
            Insert(sources.Item("@BOY_40_CONFIG"), 0, "@BOY_40_CONFIG", new Dictionary<string, object>());
            var lines = sources.Item("@BOY_40_CONFIGLINES");
            for (var line = 0; line < lines.Size; line++)
                Insert(lines, line, "@BOY_40_CONFIGLINES", new Dictionary<string, object> { { "DocEntry", entry }, { "LineId", line + 1 } });
            return entry;
        }

        private static void Insert(DBDataSource source, int record, string table, Dictionary<string, object> keys)
        {
            var values = new Dictionary<string, object>(keys);
            foreach (Field field in source.Fields)
            {
                var value = source.GetValue(field.Name, record);
                if (!values.ContainsKey(field.Name) && value.Length > 0) values[field.Name] = value;
            }
            var names = values.Keys.ToList();
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" +
                string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", names.SelectMany((n, i) => new object[] { "@p" + i, values[n] }).ToArray());
        }

        [Fact]
        public void A_rule_entered_in_the_window_is_stored_with_the_sql_typed_in_its_editor_and_then_runs()
        {
            StoreMessage("VAL_WIN", "Entered in the window", false);
            var form = OpenWindow();
            // A window opened from the menu starts in add mode.
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            var client = App.Forms.Item(form.UniqueID);
            form.EditTexts["BOY_15"].ValueAsString = "Window rule";
            form.EditTexts["BOY_16"].ValueAsString = "70010";
            form.EditTexts["BOY_17"].ValueAsString = "1";
            // The combo value is set, and then the select event is sent with itemChanged, so the
            // module reacts to the change.
            form.ComboBoxes["BOY_29"].SelectByValue(((int)BoEventTypes.et_ITEM_PRESSED).ToString());
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_29", false, itemChanged: true);
            // The client item is pressed, and then the after-action pressed event is sent to the
            // module.
            client.Items.Item("BOY_40").Press();
            Item(form, BoEventTypes.et_ITEM_PRESSED, "BOY_40", true);
            // Without SQL the rule is refused.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith("When choosing sql condition a sql statement"));

            // The SQL goes into the hosted editor, which is where the module reads it from.
            Type(form, "SELECT CASE WHEN $[$4.0.0] = 'C20000' THEN 'KNOWN' ELSE 'NEW' END");
            ((Matrix)client.Items.Item("BOY_41").Specific).SetCellWithoutValidation(1, "BOY_41b", "KNOWN");
            // Row 1 of the lines now pairs result KNOWN with function VAL_WIN.
            ChooseFunction(form, "VAL_WIN", 1);

            // With SQL and a line in place the before-action OK is allowed. The test then performs
            // the client's add and sends the after-action data event with the new key.
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            var docEntry = ClientAdds(form);
            FormData(form, BoEventTypes.et_FORM_DATA_ADD, false, docEntry.ToString());

            // The stored SQL must be exactly the text typed into the editor.
            var stored = Query("SELECT U_BOY_NAME, U_BOY_ASQL, U_BOY_TYPE FROM [@BOY_40_CONFIG] WHERE DocEntry = " + docEntry).Rows[0];
            Assert.Equal("Window rule", stored[0]);
            Assert.Equal("SELECT CASE WHEN $[$4.0.0] = 'C20000' THEN 'KNOWN' ELSE 'NEW' END", stored[1]);
            Assert.Equal("1", System.Convert.ToString(stored[2]));
            // The line is looked up by its result value under the new DocEntry.
            Assert.Equal("VAL_WIN", Query("SELECT U_BOY_UF FROM [@BOY_40_CONFIGLINES] WHERE DocEntry = " + docEntry + " AND U_BOY_RES = 'KNOWN'").Rows[0][0]);

            // The rule fires on pressing 1 in a window of its form type, and its line for KNOWN
            // shows the message.
            Item(OpenClientForm("70010", "C20000"), BoEventTypes.et_ITEM_PRESSED, "1", true);
            Assert.Contains("Entered in the window", App.MessageBoxTexts);
        }

        /// <summary>Stores a rule with an SQL condition and opens it through the edit entry of a window of its type, as a user does.</summary>
        private B1Form OpenStoredRule(string name, string formType, string sql)
        {
            StoreMessage("VAL_WIN", "Entered in the window", false);
            // The rule is built in code and added straight as a user object. The controller is
            // refreshed so the edit entry finds it.
            var rule = ValidationSystem.Model.ValidationConfig.CreateEmptyConfiguration();
            rule.Name = name;
            rule.Trigger.FormType = formType;
            rule.ConditionType = ValidationSystem.Model.ValidationConditionType.Advanced;
            rule.SqlCondition.Sql = sql;
            rule.SqlCondition.ConditionResults.Add(new ValidationSystem.Model.ValidationConfigLine("KNOWN", "VAL_WIN"));
            UdoController.AddUdoObject(rule);
            ConfigurationController.Refresh();
            var client = OpenClientForm(formType, "");
            // The context menu entry opens the rule in the configuration window. The load event is
            // then sent by hand.
            ContextMenu(client, "BOY_40_EDIT_VAL");
            var form = Last(ValidationConfigForm.FormType);
            FormData(form, BoEventTypes.et_FORM_DATA_LOAD, false);
            return form;
        }

        private string EditorText(B1Form form, string expected)
        {
            var editor = Editor(form);
            // Polls up to 100 times every 100 ms, about ten seconds, until the editor shows the
            // expected text, and returns whatever it holds then.
            for (var i = 0; i < 100 && editor.Text != expected; i++) Thread.Sleep(100);
            return editor.Text;
        }

        [Fact]
        public void Export_this_writes_the_open_rule_to_the_chosen_file_and_import_one_fills_a_new_window_from_it()
        {
            const string sql = "SELECT 'KNOWN' FROM OCRD WHERE CardCode = $[$4.0.0]";
            var form = OpenStoredRule("Exported rule", "70030", sql);
            Assert.Equal(sql, EditorText(form, sql));
            var file = System.IO.Path.Combine(NewFolder(), "rule.xml");

            // The message box answer and the file dialog answer are prepared before the press that
            // asks for them.
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Save As", file);
            Press(form, "BOY_66");
            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.ExportComplete, App.StatusBarTexts);

            var target = OpenWindow();
            // A file that is no rule is refused.
            var other = System.IO.Path.Combine(NewFolder(), "other.xml");
            System.IO.File.WriteAllText(other, "<Other />");
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Open", other);
            // The other file is offered to the import first.
            Press(target, "BOY_65");
            Assert.Contains(App.MessageBoxTexts, t => t.Contains("not a valid"));
            // The refused file leaves the name empty.
            Assert.Equal("", target.DBDatasources["@BOY_40_CONFIG"].GetValueAsString("U_BOY_NAME"));

            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Open", file);
            Press(target, "BOY_65");

            var imported = target.DBDatasources["@BOY_40_CONFIG"];
            Assert.Equal("Exported rule", imported.GetValueAsString("U_BOY_NAME"));
            Assert.Equal("70030", imported.GetValueAsString("U_BOY_FORM"));
            Assert.Equal("VAL_WIN", target.DBDatasources["@BOY_40_CONFIGLINES"].GetValueAsString("U_BOY_UF", 0));
            // The SQL comes back into the editor of the new window, not only into the data source.
            Assert.Equal(sql, EditorText(target, sql));
        }

        [Fact]
        public void Export_all_from_the_right_click_menu_writes_every_rule_and_import_multiple_stores_them_again()
        {
            var form = OpenStoredRule("All of them", "70031", "SELECT 'KNOWN'");
            var folder = NewFolder();

            // The before-action right-click adds the export-all entry, which must exist at that
            // point.
            RightClick(form);
            Assert.True(App.Menus.Exists("BOY_40_EXALL"));
            AnswerDialog("Browse For Folder", folder);
            Menu("BOY_40_EXALL", form);
            // The after-action right-click is sent once the menu has opened the export window.
            RightClick(form, before: false);
            var export = Last(ImportExportForm.FormType);
            var count = export.DataTables["BOY_6"].Rows.Count;
            // One row for each configuration the controller knows. BOY_12 writes one xml file per
            // row.
            Assert.Equal(ConfigurationController.GetConfigurations().Count, count);
            Press(export, "BOY_12");
            Assert.Equal(count, System.IO.Directory.GetFiles(folder, "*.xml").Length);

            // Rules with this name are counted first. Importing every file must add exactly one
            // more, the copy of the exported rule.
            var before = Query("SELECT COUNT(*) FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME = 'All of them'").Rows[0][0];
            // Answer 2 picks the second choice, importing several files from the folder.
            App.MessageBoxAnswers.Enqueue(2);
            AnswerDialog("Browse For Folder", folder);
            Press(OpenWindow(), "BOY_65");
            var import = Last(ImportExportForm.FormType);
            Assert.Equal(count, import.DataTables["BOY_6"].Rows.Count);
            Press(import, "BOY_11");

            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.ImportComplete, App.StatusBarTexts);
            Assert.Equal(System.Convert.ToInt64(before) + 1, System.Convert.ToInt64(Query("SELECT COUNT(*) FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME = 'All of them'").Rows[0][0]));
        }

        [Fact]
        public void The_hana_converter_of_the_sql_field_converts_its_sql_and_sends_it_back()
        {
            var form = OpenStoredRule("For HANA", "70032", "SELECT TOP 1 T0.[CardName] FROM OCRD T0");

            // The converter is opened from the context menu of the SQL field BOY_23.
            ContextMenu(form, "BOY_40_MSSQLTOHANA", "BOY_23");
            var converter = Last(Shared.View.HanaHelpConverterForm.FormType);
            Assert.Contains("LIMIT 1", converter.UserDatasources["BOY_U2"].ValueAsString);
            // BOY_B2 is handled by the shared module and sends the converted SQL back into BOY_23.
            // TOP 1 comes back as LIMIT 1, and the bracketed column comes back in double quotes.
            Press(converter, "BOY_B2", Host.SharedModule);

            var sql = form.EditTexts["BOY_23"].ValueAsString;
            Assert.Contains("LIMIT 1", sql);
            Assert.Contains("\"CardName\"", sql);
        }
    }
}
