/*
 * Drives the default-data module as the client would, but without a message loop. Raise builds
 * item events and hands them to a module's EventItem. Press sends the before event and sends the
 * after event only when the before one was not cancelled. Menu sends a before and an after menu
 * event. Configuration reaches the module in one of two ways: through the configuration window's
 * data source and its OK button, or through Configure, which writes the Setup record directly and
 * refreshes the cached configuration. ClientWindow builds bare partner and item windows in add
 * mode, so a test can read back the defaults that a form-load event writes into them. All tests
 * share one database and configuration, so values stored by one test can still be there in the
 * next.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace DefaultData.Tests
{
    /// <summary>
    /// The configuration window with its properties window and import/export, the right-click entries, and the defaults
    /// written into the client's new partner and item windows and into Quick Create's windows.
    /// </summary>
    public partial class ModuleTests
    {
        /// <summary>
        /// This is the single application instance; the constructor clears its status bar and
        /// message box texts before each test.
        /// </summary>
        private static Application App => Application.Current;

        private static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>
        /// Reads one column of the Setup record straight from the table and bypasses the cached
        /// configuration, so the test sees what a save actually wrote. It throws when no Setup
        /// record exists.
        /// </summary>
        private static string Config(string field)
        {
            return Convert.ToString(Query("SELECT " + field + " FROM [@BOY_DEFAULT_CONFIG] WHERE Code = 'Setup'").Rows[0][0]);
        }

        /// <summary>Stores configuration values (as the window saves them) and drops the cached configuration.</summary>
        private static void Configure(string assignments)
        {
            // The first read makes the configuration record.
            Control.ConfigController.GetConfiguration();
            // The assignments are spliced into the statement unchanged, and the UPDATE has no
            // WHERE, so every row of the table gets them. The refresh after it makes the module
            // read the new values instead of its cached ones.
            Query("UPDATE [@BOY_DEFAULT_CONFIG] SET " + assignments);
            Control.ConfigController.RefreshCache();
        }

        private bool Raise(B1Form form, string itemUid, BoEventTypes type, bool before, bool changed = false, SBO.QuariFen.IModule module = null)
        {
            // The event carries the form's unique id, its type and its current mode. Only key-down
            // events get a pressed character. Handlers cancel an event by setting BubbleEvent to
            // false, and this method returns that flag, so a refused before-action validate
            // returns false.
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, FormMode = (int)form.Mode,
                EventType = type, BeforeAction = before, ItemChanged = changed, CharPressed = type == BoEventTypes.et_KEY_DOWN ? 35 : 0 }, true);
            (module ?? _module).EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses an item the window has, as the client does: before, then after.</summary>
        private void Press(B1Form form, string itemUid)
        {
            App.Forms.Item(form.UniqueID).Items.Item(itemUid);
            // As in the client, the after event is not sent when the before handler cancelled the
            // press.
            if (Raise(form, itemUid, BoEventTypes.et_ITEM_PRESSED, true)) Raise(form, itemUid, BoEventTypes.et_ITEM_PRESSED, false);
        }

        private void Menu(string menuUid, B1Form form)
        {
            // The client passes the active form with every menu event.
            form = form ?? B1Form.ActiveForm;
            // Each pass builds a fresh event object. Unlike Press, the before event's BubbleEvent
            // is not checked, so the after event is always sent.
            foreach (var before in new[] { true, false })
                _module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true), form);
        }

        private B1Form OpenConfiguration()
        {
            Menu("BOY_DEFAULT_CONFIG", null);
            // The last form of the configuration type is taken as the one this menu just opened.
            return B1Form.GetFormsOfType(View.ConfigurationForm.FormType).Last();
        }

        /// <summary>A client window in add mode with combo boxes, edit texts, check boxes, a folder, button 1 and a 64-row property matrix.</summary>
        private static B1Form ClientWindow(string type, string matrixUid, string folderUid, string[] combos, string[] edits, string[] checks)
        {
            // The form type is what the module sees in FormTypeEx; the tests below treat 134 as
            // the partner window and 150 as the item window.
            var form = new B1Form("Client " + type, type, BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            var items = form.InnerForm.Items;
            foreach (var uid in combos) items.Add(uid, BoFormItemTypes.it_COMBO_BOX);
            // Edit texts 5 and 7 are added whatever the caller passes, so the quick-create test
            // can raise its key-down on 5 in windows built with no other items.
            foreach (var uid in edits.Concat(new[] { "5", "7" })) items.Add(uid, BoFormItemTypes.it_EDIT);
            foreach (var uid in checks) items.Add(uid, BoFormItemTypes.it_CHECK_BOX);
            items.Add(folderUid, BoFormItemTypes.it_FOLDER);
            items.Add("1", BoFormItemTypes.it_BUTTON);
            // Property reads column 2. The 64 rows match the 64-character property strings, and
            // row n stands for character n; for example, 'NNY' followed by 61 N ticks only row 3.
            var matrix = (Matrix)items.Add(matrixUid, BoFormItemTypes.it_MATRIX).Specific;
            matrix.Columns.Add("1", BoFormItemTypes.it_EDIT);
            matrix.Columns.Add("2", BoFormItemTypes.it_CHECK_BOX);
            matrix.AddRow(64);
            // Add mode is set last, after all items exist; the tests treat a window in this mode
            // as a new partner or item.
            form.InnerForm.Mode = BoFormMode.fm_ADD_MODE;
            return form;
        }

        private static void Values(B1Form form, string comboUid, params string[] values)
        {
            // Each entry uses the same string as value and description. The tests list every value
            // the configuration is expected to select.
            foreach (var value in values) ((ComboBox)form.InnerForm.Items.Item(comboUid).Specific).ValidValues.Add(value, value);
        }

        private static string Combo(B1Form form, string uid)
        {
            return ((ComboBox)form.InnerForm.Items.Item(uid).Specific).Value;
        }

        private static bool Property(B1Form form, string matrixUid, int row)
        {
            // Rows are counted from 1 here, so row 3 is the third character of the configured
            // property string.
            return ((CheckBox)((Matrix)form.InnerForm.Items.Item(matrixUid).Specific).Columns.Item("2").Cells.Item(row).Specific).Checked;
        }

        [Fact]
        public void The_configuration_window_saves_its_values_but_refuses_a_discount_over_100()
        {
            var form = OpenConfiguration();
            // The value only goes into the window's data source and is not saved; the validate
            // event on BOY_64 is what checks it.
            form.DBDatasources["@BOY_DEFAULT_CONFIG"].SetValue("U_BOY_FPSR", "150");

            // This is a before-action validate with ItemChanged set: 150 is over 100, so the
            // handler cancels and shows the status text.
            Assert.False(Raise(form, "BOY_64", BoEventTypes.et_VALIDATE, true, true));
            Assert.Contains("Total discount can not be higher than 100 procentage", App.StatusBarTexts);

            form.DBDatasources["@BOY_DEFAULT_CONFIG"].SetValue("U_BOY_FPSR", "15");
            form.DBDatasources["@BOY_DEFAULT_CONFIG"].SetValue("U_BOY_FPKM", "2500");
            Assert.True(Raise(form, "BOY_64", BoEventTypes.et_VALIDATE, true, true));
            // The test sets update mode itself, as the client does after a user edit, before
            // pressing OK.
            form.InnerForm.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");

            // Both the table and the configuration read back show the save: U_BOY_FPSR 15 returns
            // as BusinessPartner.Discount 15.
            Assert.Equal(2500m, Convert.ToDecimal(Config("U_BOY_FPKM")));
            Assert.Equal(15m, Control.ConfigController.GetConfiguration().BusinessPartner.Discount);
        }

        [Fact]
        public void Right_clicking_a_partner_or_item_window_offers_the_configuration_on_its_page()
        {
            // Partner windows (134) open the configuration on page 2 and item windows (150) on
            // page 1, each through its own menu entry.
            foreach (var window in new[] { new { Type = "134", Menu = "BOY_DEFAULT_CONFIG_BP", Page = 2 },
                                           new { Type = "150", Menu = "BOY_DEFAULT_CONFIG_ITM", Page = 1 } })
            {
                var client = new B1Form("Client " + window.Type, window.Type, BoFormBorderStyle.fbs_Sizable, 600, 400, false);
                var click = new ContextMenuInfo { FormUID = client.UniqueID, BeforeAction = true };

                // The entry exists only between the two right-click events: the before event adds
                // it and the after event removes it.
                _module.EventRightClick(new B1RightClickEvent(click, true), client);
                Assert.True(App.Menus.Exists(window.Menu));
                Menu(window.Menu, client);
                click.BeforeAction = false;
                _module.EventRightClick(new B1RightClickEvent(click, true), client);

                var form = B1Form.GetFormsOfType(View.ConfigurationForm.FormType).Last();
                // The folder id is BOY_36_ followed by the page number.
                Assert.True(form.Folders["BOY_36_" + window.Page].Selected);
                Assert.False(App.Menus.Exists(window.Menu));
            }
        }

        [Fact]
        public void The_properties_window_sets_the_partner_properties_the_configuration_saves()
        {
            var form = OpenConfiguration();

            Press(form, "BOY_B1");
            var properties = B1Form.GetFormsOfType("BOY_DEFAULT_PROP").Last();
            var table = properties.InnerForm.DataSources.DataTables.Item("BOY_D1");
            // One row per property, 64 in all.
            Assert.Equal(64, table.Rows.Count);
            Press(properties, "BOY_B3");
            // Row index 2 is counted from 0 here, so it is the third row; after saving, the stored
            // string is N, N, Y and 61 more N.
            table.SetValue("BOY_D1C", 2, "Y");
            // Pressing BOY_B1 on the properties window closes it, and the caption of the
            // configuration button counts the chosen properties, here one.
            Press(properties, "BOY_B1");

            Assert.Contains(properties.UniqueID, App.ClosedForms);
            Assert.Equal("Properties (1)", form.Buttons["BOY_B1"].Caption);
            Press(form, "1");
            Assert.Equal("NNY" + new string('N', 61), Config("U_BOY_BPPROP"));
        }

        [Fact]
        public void A_new_partner_gets_the_defaults_of_its_type_and_the_configured_type_when_added()
        {
            // As the asserts below show, customer group 100 goes with type C and supplier group
            // 101 with type S. The configured type S is applied only when the partner is added.
            Configure("U_BOY_FPT = 'S', U_BOY_FPGC = 100, U_BOY_FPSC = 101, U_BOY_FPV = 'USD', U_BOY_FPKM = 1000, U_BOY_BPACT = 'Y', U_BOY_BPPROP = 'NNY" + new string('N', 61) + "'");
            var partner = ClientWindow("134", "136", "3", new[] { "40", "16", "11", "102", "81", "283", "215", "209", "124", "76" },
                new[] { "222", "345", "97", "83", "85", "87", "183" }, new string[0]);
            Values(partner, "40", "C", "S", "L");
            Values(partner, "16", "100", "101");
            Values(partner, "11", "EUR", "USD");
            ((ComboBox)partner.InnerForm.Items.Item("40").Specific).Select("C", BoSearchKey.psk_ByValue);

            // The after-action form load fills the new window. With type C selected, it takes
            // group 100, currency USD and a credit limit of 1000 in edit 85, and it ticks property
            // row 3.
            Raise(partner, "", BoEventTypes.et_FORM_LOAD, false);

            Assert.Equal("100", Combo(partner, "16"));
            Assert.Equal("USD", Combo(partner, "11"));
            Assert.Equal(1000m, partner.EditTexts["85"].ValueAsDecimal);
            Assert.True(Property(partner, "136", 3));
            Assert.False(Property(partner, "136", 1));

            // Adding puts the configured type (supplier) with its group.
            Raise(partner, "1", BoEventTypes.et_ITEM_PRESSED, true);
            Assert.Equal("S", Combo(partner, "40"));
            Assert.Equal("101", Combo(partner, "16"));

            // Choosing another type takes that type's defaults again.
            ((ComboBox)partner.InnerForm.Items.Item("40").Specific).Select("C", BoSearchKey.psk_ByValue);
            // An after-action combo select with ItemChanged set applies the defaults of the newly
            // chosen type again, here group 100 for C.
            Raise(partner, "40", BoEventTypes.et_COMBO_SELECT, false, true);
            Assert.Equal("100", Combo(partner, "16"));
        }

        [Fact]
        public void A_new_item_gets_the_configured_defaults()
        {
            // Each value is expected in one window item. ART goes to combo 214, SAL to check box
            // 13 and INV to check box 14. GROUP goes to 39, SU to 55, MIN to 90, PTAX to 149, STAX
            // to 69 and IPTAXT to 74. The first character of IPROP decides property row 1.
            Configure("U_BOY_ART = 'I', U_BOY_SAL = 'N', U_BOY_INV = 'Y', U_BOY_GROUP = 100, U_BOY_SU = 'Box', U_BOY_MIN = 5, U_BOY_PTAX = 'I1', U_BOY_STAX = 'O1', " +
                      "U_BOY_IPTAXT = 'N', U_BOY_IPROP = 'Y" + new string('N', 63) + "'");
            var item = ClientWindow("150", "129", "163", new[] { "214", "39", "249", "114", "35", "117", "149", "74", "69" },
                new[] { "16", "20", "151", "153", "55", "155", "157", "251", "88", "90", "213" }, new[] { "42", "14", "13", "12", "172" });
            Values(item, "214", "I", "L", "T");
            Values(item, "39", "100");
            Values(item, "249", "B", "M");
            Values(item, "149", "I1");
            Values(item, "69", "O1");
            Values(item, "74", "Y", "N");

            Raise(item, "", BoEventTypes.et_FORM_LOAD, false);

            Assert.Equal("I", Combo(item, "214"));
            Assert.False(item.CheckBoxes["13"].Checked);
            Assert.True(item.CheckBoxes["14"].Checked);
            Assert.Equal("100", Combo(item, "39"));
            Assert.Equal("Box", item.EditTexts["55"].ValueAsString);
            Assert.Equal(5m, item.EditTexts["90"].ValueAsDecimal);
            Assert.Equal("I1", Combo(item, "149"));
            Assert.Equal("O1", Combo(item, "69"));
            Assert.Equal("N", Combo(item, "74"));
            Assert.True(Property(item, "129", 1));
            Assert.False(Property(item, "129", 2));
        }

        [Fact]
        public void A_new_item_gets_its_defaults_when_both_item_tax_groups_are_left_blank()
        {
            var form = OpenConfiguration();
            // Both tax combos are saved blank through the window; the other defaults must still
            // reach a new item.
            form.ComboBoxes["BOY_17"].SelectByValue("");
            form.ComboBoxes["BOY_18"].SelectByValue("");
            form.DBDatasources["@BOY_DEFAULT_CONFIG"].SetValue("U_BOY_SU", "Case");
            form.DBDatasources["@BOY_DEFAULT_CONFIG"].SetValue("U_BOY_MIN", "7");
            form.InnerForm.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");
            var item = ClientWindow("150", "129", "163", new[] { "214", "39", "249", "114", "35", "117", "149", "74", "69" },
                new[] { "16", "20", "151", "153", "55", "155", "157", "251", "88", "90", "213" }, new[] { "42", "14", "13", "12", "172" });
            Values(item, "214", "I", "L", "T");
            Values(item, "39", "100");
            Values(item, "249", "B", "M");
            Values(item, "149", "I1");
            Values(item, "69", "O1");
            Values(item, "74", "Y", "N", "U");

            Raise(item, "", BoEventTypes.et_FORM_LOAD, false);

            Assert.Equal("Case", item.EditTexts["55"].ValueAsString);
            Assert.Equal(7m, item.EditTexts["90"].ValueAsDecimal);
        }

        [Fact]
        public void Quick_create_windows_opened_from_an_empty_code_get_the_configured_defaults()
        {
            // Only three values are configured. The quick windows show USD, Pack and, for the item
            // tax setting U, the integer 2.
            Configure("U_BOY_FPV = 'USD', U_BOY_SU = 'Pack', U_BOY_IPTAXT = 'U'");
            var partner = ClientWindow("134", "136", "3", new string[0], new string[0], new string[0]);
            var item = ClientWindow("150", "129", "163", new string[0], new string[0], new string[0]);

            // A before-action key-down on edit 5 of an otherwise empty client window goes to the
            // quick-create module, which opens its own partner or item window.
            Raise(partner, "5", BoEventTypes.et_KEY_DOWN, true, module: _host.QuickCreateModule);
            Raise(item, "5", BoEventTypes.et_KEY_DOWN, true, module: _host.QuickCreateModule);

            var quickPartner = B1Form.GetFormsOfType(QuickCreate.View.QuickCreateBusinessPartnerForm.FormType).Last();
            Assert.Equal("USD", quickPartner.UserDatasources["BOY_23_64U"].ValueAsString);
            var quickItem = B1Form.GetFormsOfType(QuickCreate.View.QuickCreateItemForm.FormType).Last();
            Assert.Equal("Pack", quickItem.UserDatasources["BOY_23_38"].ValueAsString);
            Assert.Equal(2, quickItem.UserDatasources["BOY_23_U32"].ValueAsInteger);
        }

        [Fact]
        public void Export_writes_the_windows_values_and_import_reads_a_file_back_reporting_unknown_values()
        {
            var form = OpenConfiguration();
            var config = form.DBDatasources["@BOY_DEFAULT_CONFIG"];
            config.SetValue("U_BOY_FPV", "USD");
            config.SetValue("U_BOY_FPKM", "750");
            // The GUID in the name keeps the files of separate runs apart in the shared temp
            // folder.
            var file = Path.Combine(Path.GetTempPath(), "default-data-" + Guid.NewGuid().ToString("N") + ".xml");

            // The answering thread starts before the press that opens the dialog, so it is already
            // polling when the dialog appears.
            AnswerDialog("Save As", file);
            Press(form, "BOY_98");

            var exported = XDocument.Load(file);
            Assert.Equal("USD", exported.Root.Element("BpCurrency").Value);
            // The credit limit is parsed with the invariant culture, so the check does not depend
            // on the test machine's locale.
            Assert.Equal(750m, Convert.ToDecimal(exported.Root.Element("BpCreditLimit").Value, System.Globalization.CultureInfo.InvariantCulture));

            // The company has no XXX currency, only USD. The import still puts XXX into the data
            // source, reports it in a message box and leaves the window in update mode.
            exported.Root.Element("BpCurrency").Value = "XXX";
            exported.Root.Element("BpCreditLimit").Value = "1250";
            exported.Save(file);
            AnswerDialog("Open", file);
            Press(form, "BOY_97");

            Assert.Contains(App.MessageBoxTexts, m => m.Contains("Currency value does not exist"));
            Assert.Equal("XXX", config.GetValueAsString("U_BOY_FPV"));
            Assert.Equal(1250m, config.GetValueAsDecimal("U_BOY_FPKM"));
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, form.Mode);
        }

        /// <summary>
        /// Answers the next file dialog ("Open", "Save As") with a path: Mono's dialogs are managed forms on the dialog's
        /// own thread, so a helper thread finds it, enters the path and presses its button.
        /// </summary>
        private static void AnswerDialog(string title, string path)
        {
            // The thread runs in the background, so it does not keep the test process alive. After
            // 300 polls of 100 ms, about 30 seconds, it ends without answering.
            new Thread(() =>
            {
                for (var i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Form dialog;
                    try
                    {
                        // OpenForms can change while another thread opens or closes forms;
                        // enumerating it then throws InvalidOperationException, and the next poll
                        // tries again.
                        dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text == title);
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    if (dialog == null) continue;
                    // Mono's X11 driver keeps one caret for all threads: the windows first settle, and the dialog's
                    // text box gives up the caret (focus on the button) before the dialog closes.
                    Thread.Sleep(500);
                    System.Windows.Forms.Button button = null;
                    // The dialog's controls belong to its own thread, so the path is typed and the
                    // button found and focused through Invoke. The editable drop-down combo is
                    // taken as the file name box.
                    dialog.Invoke((Action)(() =>
                    {
                        var controls = dialog.Controls.Cast<System.Windows.Forms.Control>().ToList();
                        controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = path;
                        // The confirming button is Open for an Open dialog and Save for any other
                        // title.
                        button = controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == (title == "Open" ? "Open" : "Save"));
                        button.Focus();
                    }));
                    // The pause lets the focus change take effect before the click, which is also
                    // sent on the dialog's thread.
                    Thread.Sleep(200);
                    dialog.Invoke((Action)(() => button.PerformClick()));
                    return;
                }
            }) { IsBackground = true }.Start();
        }
    }
}
