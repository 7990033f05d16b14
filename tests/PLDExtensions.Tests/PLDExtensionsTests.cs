/*
 * Tests the module's additions to the print layout windows by building those windows with B1Form
 * and sending the module the item, right-click and menu events a client would. HostFixture starts
 * the framework once per class with the module in scripting mode, a fresh settings folder and a
 * reset database; each test opens its own layout selection window. Import and export ask for a
 * file through real dialogs, so AnswerDialog must be started before the press that opens the
 * dialog. Results are read back from the status bar texts, the RDOC table and the report service.
 */
using System.IO;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.DI.Services;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace PLDExtensions.Tests
{
    /// <summary>Starts the framework once on the stand-in host with the module, as 012 joins it.</summary>
    public class HostFixture
    {
        public HostFixture()
        {
            // XDG_CONFIG_HOME points at a new temporary folder so no settings saved by an earlier
            // run are read back.
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            // Set before Addon.Start, like scripting mode, so the framework starts with it in
            // place.
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module });
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    public class PLDExtensionsTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public PLDExtensionsTests(HostFixture host)
        {
            _host = host;
        }

        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".xml");
        }

        /// <summary>
        /// The client's layout selection window: document types (matrix 2, code in column 1), the layout combo (5) and
        /// the reference button (16); the client tells the module it loaded.
        /// </summary>
        private B1Form OpenLayoutSelection(params string[] docCodes)
        {
            var form = new B1Form("Print layouts", "60213", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.Buttons.Add("16", "Reference", 80);
            // The matrix and the combo are added through the client's form, found by the B1Form's
            // UniqueID.
            var client = Application.Current.Forms.Item(form.UniqueID);
            var matrix = (Matrix)client.Items.Add("2", BoFormItemTypes.it_MATRIX).Specific;
            matrix.Columns.Add("1", BoFormItemTypes.it_EDIT);
            // Matrix rows count from 1, so code i goes to row i + 1; OpenLayoutSelection("OTHER",
            // code) puts the layout code in row 2.
            matrix.AddRow(docCodes.Length);
            for (var i = 0; i < docCodes.Length; i++) matrix.SetCellWithoutValidation(i + 1, "1", docCodes[i]);
            var layouts = (ComboBox)client.Items.Add("5", BoFormItemTypes.it_COMBO_BOX).Specific;
            // The combo lists INV2 and RDR2, so the import has the type it reads available to
            // select.
            foreach (var type in new[] { "INV2", "RDR2", "TNN2", "TNN3" }) layouts.ValidValues.Add(type, type);
            // The after FORM_LOAD event with an empty item is the point at which the module adds
            // its two buttons.
            Item(form, "", BoEventTypes.et_FORM_LOAD, false);
            return form;
        }

        private void Item(B1Form form, string itemUid, BoEventTypes type, bool before)
        {
            var pVal = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = type, BeforeAction = before };
            _host.Module.EventItem(new B1ItemEvent(pVal, true), form);
        }

        private void Press(B1Form form, string itemUid)
        {
            // Both passes always run, and the before pass's answer is not checked.
            Item(form, itemUid, BoEventTypes.et_ITEM_PRESSED, true);
            Item(form, itemUid, BoEventTypes.et_ITEM_PRESSED, false);
        }

        /// <summary>
        /// Answers the next file dialog ("Open", "Save As") with a path, or cancels it when the path is null: Mono's
        /// dialogs are managed forms on the dialog's own thread, so a helper thread finds it, enters the path and
        /// presses its button.
        /// </summary>
        private static void AnswerDialog(string title, string path)
        {
            new Thread(() =>
            {
                // Polls every 100 ms for up to 300 tries, about 30 seconds, and ends quietly if no
                // window with that title appears.
                for (var i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Form dialog;
                    try
                    {
                        // OpenForms can change while it is enumerated from this thread; the
                        // InvalidOperationException that follows is skipped, and the next poll
                        // tries again.
                        dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text == title);
                    }
                    catch (System.InvalidOperationException)
                    {
                        continue;
                    }
                    if (dialog == null) continue;
                    // Invoke runs the edit and the click on the dialog's own thread, where its
                    // controls belong.
                    dialog.Invoke((System.Action)(() =>
                    {
                        var controls = dialog.Controls.Cast<System.Windows.Forms.Control>().ToList();
                        // The editable drop-down combo is taken as the file name box.
                        if (path != null) controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = path;
                        // A null path presses Cancel; otherwise the Open title gets the Open
                        // button and any other title gets Save.
                        var button = path == null ? "Cancel" : title == "Open" ? "Open" : "Save";
                        controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == button).PerformClick();
                    }));
                    return;
                }
            }) { IsBackground = true }.Start();
        }

        [Fact]
        public void Loading_the_layout_selection_form_adds_import_and_export_buttons()
        {
            var form = OpenLayoutSelection();

            Assert.Equal(80, form.Buttons["BOY_PLD_1"].Width);
            Assert.Equal(80, form.Buttons["BOY_PLD_2"].Width);
        }

        [Fact]
        public void Import_saves_the_chosen_file_as_a_new_layout_for_the_current_user_and_selects_its_type()
        {
            var file = TempFile();
            // The item string is escaped twice in the file; the check at the end expects the
            // layout to hold it as <b>Total.
            File.WriteAllText(file, "<ReportLayout><LayoutCode>INV20001</LayoutCode><Name>Invoice</Name><TypeCode>INV2</TypeCode><Author>someone</Author>" +
                                    "<ReportLayoutItems><ReportLayoutItem><Name>F_1</Name><String>&amp;lt;b&amp;gt;Total</String></ReportLayoutItem></ReportLayoutItems></ReportLayout>");
            var form = OpenLayoutSelection();
            Application.Current.StatusBarTexts.Clear();

            // A cancelled dialog imports nothing.
            AnswerDialog("Open", null);
            Press(form, "BOY_PLD_1");
            // After the cancel, RDOC must hold no INV2 layout.
            Assert.Empty(SAPbobsCOM.StandInDatabase.Query("SELECT DocCode FROM RDOC WHERE TypeCode = 'INV2'").Rows);

            AnswerDialog("Open", file);
            Press(form, "BOY_PLD_1");

            Assert.Contains(SboTranslation.ImportComplete, Application.Current.StatusBarTexts);
            Assert.Equal("INV2", form.ComboBoxes["5"].SelectedValue);
            var saved = SAPbobsCOM.StandInDatabase.Query("SELECT DocCode, DocName, Author FROM RDOC WHERE TypeCode = 'INV2'");
            Assert.Single(saved.Rows);
            Assert.StartsWith("Imported Report (Please Rename) ", (string)saved.Rows[0][1]);
            Assert.Equal(Addon.CurrentUsername, saved.Rows[0][2]);
            var layout = new B1ReportService().GetReportLayout((string)saved.Rows[0][0]);
            Assert.Equal("<b>Total", layout.ReportLayoutItems.Item(0).String);
        }

        [Fact]
        public void Export_writes_the_selected_document_types_layout_to_the_chosen_file()
        {
            var service = new B1ReportService();
            var layout = service.GetReportLayoutFromXmlString("<ReportLayout><Name>Order</Name><TypeCode>RDR2</TypeCode><ReportLayoutItems /></ReportLayout>");
            // The service assigns the layout code, which then goes into matrix row 2 of the
            // window.
            var code = service.AddReportLayout(layout).LayoutCode;
            var file = TempFile();
            var form = OpenLayoutSelection("OTHER", code);
            Application.Current.StatusBarTexts.Clear();

            // Without a selected row nothing is asked for or exported.
            Press(form, "BOY_PLD_2");
            Assert.Empty(Application.Current.StatusBarTexts);

            // Row 2 holds the new layout's code, the row the export takes.
            form.Matrixes["2"].SelectRow(2, false);
            AnswerDialog("Save As", file);
            Press(form, "BOY_PLD_2");

            Assert.Contains(SboTranslation.ExportComplete, Application.Current.StatusBarTexts);
            Assert.Contains("<Name>Order</Name>", File.ReadAllText(file));
        }

        [Fact]
        public void The_right_click_entry_on_a_designer_window_minimizes_all_designer_and_preview_windows()
        {
            var designer = new B1Form("Designer", "60550", BoFormBorderStyle.fbs_Sizable, 400, 300, false);
            var preview = new B1Form("Preview", "60500", BoFormBorderStyle.fbs_Sizable, 400, 300, false);

            // The before right click on the designer must add the minimize-all entry.
            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = designer.UniqueID, BeforeAction = true }, true), designer);
            Assert.True(Application.Current.Menus.Exists(MenuItems.MinimizeAll));

            // One menu event naming only the designer must minimize the preview window too.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = MenuItems.MinimizeAll, BeforeAction = true }, true), designer);
            Assert.Equal(BoFormStateEnum.fs_Minimized, designer.State);
            Assert.Equal(BoFormStateEnum.fs_Minimized, preview.State);

            // The after right click must remove the entry again.
            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = designer.UniqueID, BeforeAction = false }, true), designer);
            Assert.False(Application.Current.Menus.Exists(MenuItems.MinimizeAll));
        }
    }
}
