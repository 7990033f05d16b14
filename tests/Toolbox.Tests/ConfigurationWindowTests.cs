/*
 * Tests for the toolbox configuration window, using the ToolboxTest helpers and the shared host
 * fixture. Most tests open the window through its menu and change controls or data. They set
 * update mode, press item "1" and read the Setup row of @BOY_TOOLBOX_CONFIG back with Scalar.
 * Others check the right-click entry on a partner window, blocking a user-defined window's menu
 * for listed users, and a round trip through export and import. In the round trip, a helper thread
 * answers the file dialogs.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>The configuration window (menu and right-click entries) saving the configuration row.</summary>
    [Collection("StandInHost")]
    public class ConfigurationWindowTests : ToolboxTest
    {
        public ConfigurationWindowTests(HostFixture host) : base(host)
        {
        }

        /// <summary>
        /// Fails the test unless the menu call reports true, then returns the configuration window
        /// it opened.
        /// </summary>
        private B1Form OpenConfiguration()
        {
            Assert.True(Menu(View.ConfigurationForm.FormType));
            return Opened(View.ConfigurationForm.FormType);
        }

        [Fact]
        public void Ticking_a_feature_and_pressing_update_saves_it_and_switches_it_on()
        {
            var form = OpenConfiguration();
            // The feature behind BOY_34 starts unticked, so the later saved "Y" comes from this
            // test.
            Assert.False(form.CheckBoxes["BOY_34"].Checked);

            form.CheckBoxes["BOY_34"].Checked = true;
            form.EditTexts["BOY_45"].ValueAsString = "[Type] [DocNum]";
            // The mode is set to update as after an edit by the user, before item 1 is pressed.
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");

            Assert.Equal("Y", Scalar("SELECT U_BOY_LINE FROM [@BOY_TOOLBOX_CONFIG] WHERE Code = 'Setup'"));
            Assert.Equal("[Type] [DocNum]", Scalar("SELECT U_BOY_JRS FROM [@BOY_TOOLBOX_CONFIG] WHERE Code = 'Setup'"));
            Assert.True(Control.ConfigurationController.GetConfiguration().Documents.UseLineSearch);
        }

        [Fact]
        public void An_unknown_transfer_account_is_not_saved()
        {
            var form = OpenConfiguration();

            // The account code is set on the bound data source. The feature stays "N" in the
            // table, so nothing from this save is written.
            form.DBDatasources["@BOY_TOOLBOX_CONFIG"].SetValue("U_BOY_BACT", "NOSUCH");
            form.CheckBoxes["BOY_34"].Checked = true;
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");

            Assert.Contains(App.StatusBarTexts, t => t.Contains("was not found"));
            Assert.Equal("N", Scalar("SELECT U_BOY_LINE FROM [@BOY_TOOLBOX_CONFIG] WHERE Code = 'Setup'"));
        }

        [Fact]
        public void The_right_click_entry_on_a_partner_opens_the_configuration_on_the_partner_tab()
        {
            var partner = ClientForm("134", "Business Partner Master Data");
            partner.UserDatasources.Add("U7", BoDataType.dt_SHORT_TEXT, 100);
            partner.EditTexts.Add("7", "Name", "U7", 100);

            // The before-action right-click adds the entry and the menu call opens the window. The
            // after-action right-click then removes the entry again.
            RightClick(partner, "7", after: false);
            Assert.True(App.Menus.Exists("BOY_TOOLBOX_CONFIG_BP"));
            Menu("BOY_TOOLBOX_CONFIG_BP", partner);
            RightClick(partner, "7");

            // The partner tab's folder UID is "BOY_13_" followed by the
            // Panelevels.BusinessPartners value.
            Assert.True(Opened(View.ConfigurationForm.FormType).Folders["BOY_13_" + View.ConfigurationForm.Panelevels.BusinessPartners].Selected);
            Assert.False(App.Menus.Exists("BOY_TOOLBOX_CONFIG_BP"));
        }
    

        [Fact]
        public void A_user_defined_window_restricted_for_the_user_has_its_menu_blocked()
        {
            // The table is cleared, and menu 51203 is added under 51200 only when it is missing,
            // because the host and its menus are shared across tests.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_TOOLBOX_UDW]");
            var windows = App.Menus.Item("51200").SubMenus;
            if (!windows.Cast<MenuItem>().Any(x => x.UID == "51203"))
            {
                windows.Add("51203", "BOY_TOOLBOX_ACBC - Code Bp Config", BoMenuType.mt_STRING, 0);
            }

            // Enabled first, so a disabled menu afterwards can only come from the save.
            App.Menus.Item("51203").Enabled = true;
            var form = OpenConfiguration();
            var rows = form.DataTables["BOY_83"];
            // Single requires exactly one listed window titled BOY_TOOLBOX_ACBC.
            var row = Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_85", i) == "BOY_TOOLBOX_ACBC");
            rows.SetValue("BOY_84", row, "Y");
            rows.SetValue("BOY_87", row, "manager");
            // "1": the listed users are excluded from the window.
            rows.SetValue("BOY_88", row, "1");
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");

            Assert.Equal("manager", Scalar("SELECT U_BOY_USERS FROM [@BOY_TOOLBOX_UDW] WHERE U_BOY_TITLE = 'BOY_TOOLBOX_ACBC'"));
            // Polls every 20 ms for up to 10 seconds, allowing the menu to be disabled some time
            // after the press rather than during it.
            var deadline = DateTime.Now.AddSeconds(10);
            while (App.Menus.Item("51203").Enabled && DateTime.Now < deadline)
            {
                System.Threading.Thread.Sleep(20);
            }

            Assert.False(App.Menus.Item("51203").Enabled);
            // Choosing the blocked menu must now report false and leave a status text about
            // access.
            Assert.False(Menu("51203"));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("access"));
        }
    

        /// <summary>
        /// Answers the next file dialog (Mono's dialogs are managed forms on the dialog's own
        /// thread): a helper thread finds it by its title, types the path and presses its button.
        /// </summary>
        private static void AnswerFileDialog(string title, string button, string path)
        {
            // Polls 300 times at 100 ms, about 30 seconds, then gives up silently. As a background
            // thread it does not keep the process alive.
            new System.Threading.Thread(() =>
            {
                for (var i = 0; i < 300; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Form dialog;
                    try
                    {
                        // Only a common dialog whose title matches exactly is taken, so other open
                        // forms are ignored.
                        dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                            .FirstOrDefault(f => f.Text == title && f.GetType().FullName.StartsWith("System.Windows.Forms.CommonDialog"));
                    }
                    catch (InvalidOperationException)
                    {
                        // The open-forms collection can change while another thread enumerates it;
                        // that InvalidOperationException just means trying again on the next
                        // round.
                        continue;
                    }

                    if (dialog == null) continue;
                    // The controls are changed through Invoke, so the work runs on the thread that
                    // owns the dialog.
                    dialog.Invoke((Action)(() =>
                    {
                        // The first drop-down-style combo box takes the path; the button is found
                        // by its caption.
                        dialog.Controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = path;
                        dialog.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == button).PerformClick();
                    }));
                    // Ends after answering one dialog, so each expected dialog needs its own call.
                    return;
                }
            }) { IsBackground = true }.Start();
        }

        [Fact]
        public void The_configuration_exported_to_a_file_is_imported_back_into_the_window()
        {
            // The exported values are set in the table first. The file name gets a new GUID so
            // runs do not share a file.
            Configure("U_BOY_LINE = 'Y'", "U_BOY_JRS = 'Exported [DocNum]'");
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "toolbox-" + Guid.NewGuid().ToString("N") + ".xml");
            var form = OpenConfiguration();

            // The helper is started before the press because the dialog appears during the press.
            AnswerFileDialog("Save As", "Save", file);
            Press(form, "BOY_66");
            Assert.Contains("Exported [DocNum]", System.IO.File.ReadAllText(file));

            // Both controls are cleared, so the checks after import show that the file restored
            // them.
            form.CheckBoxes["BOY_34"].Checked = false;
            form.EditTexts["BOY_45"].ValueAsString = "";
            AnswerFileDialog("Open", "Open", file);
            Press(form, "BOY_65");

            Assert.True(form.CheckBoxes["BOY_34"].Checked);
            Assert.Equal("Exported [DocNum]", form.EditTexts["BOY_45"].ValueAsString);
            // No message box may appear on import, and the window ends in update mode, ready for
            // item "1".
            Assert.Empty(App.MessageBoxTexts);
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, form.Mode);
            System.IO.File.Delete(file);
        }
    }
}
