using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>
    /// The windows the part adds to client windows: the HTML editor on the text windows, the
    /// enhanced licence administration and the follow-up activity.
    /// </summary>
    [Collection("StandInHost")]
    public class WindowTests : ToolboxTest
    {
        public WindowTests(HostFixture host) : base(host)
        {
        }

        /// <summary>Waits for the HTML editor window (its own thread), types the text into it and presses Save.</summary>
        private static void AnswerEditor(string expectedText, string newText)
        {
            // Polls every 50 ms for up to 20 seconds. It also requires a created handle, because
            // Invoke below needs one.
            System.Windows.Forms.Form editor = null;
            var deadline = DateTime.Now.AddSeconds(20);
            while (editor == null && DateTime.Now < deadline)
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    // Enumerating OpenForms while another thread opens or closes a window throws,
                    // so a failed look simply waits for the next turn.
                    editor = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(x => x is Elderix.HtmlEditor.HtmlEditorForm && x.IsHandleCreated);
                }
                catch (InvalidOperationException)
                {
                    // The editor's thread changed the list of open windows meanwhile.
                }
            }

            Assert.NotNull(editor);
            string shown = null;
            // Controls may only be touched on the thread that made them. Invoke runs the block
            // there and returns only after it has finished, so shown is set by the time it is
            // checked.
            editor.Invoke((Action)(() =>
            {
                // Single fails unless exactly one TextBox exists anywhere in the editor's control
                // tree, which Controls walks in full.
                var source = Controls(editor).OfType<System.Windows.Forms.TextBox>().Single();
                shown = source.Text;
                source.Text = newText;
                Controls(editor).OfType<System.Windows.Forms.Button>().Single(x => x.Text == "Save").PerformClick();
            }));
            // Asserted after Invoke so that a mismatch fails on the test thread rather than inside
            // the editor's thread.
            Assert.Equal(expectedText, shown);
        }

        /// <summary>
        /// Depth-first: each child is yielded before its own descendants, lazily, so the tree is
        /// read only as far as the caller enumerates.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandChild in Controls(child))
                {
                    yield return grandChild;
                }
            }
        }

        [Fact]
        public void The_line_text_window_gets_an_html_editor_whose_save_writes_the_text_back()
        {
            Configure("U_BOY_UAE = 'Y'");
            var lineText = ClientForm("65088", "Line Text");
            // The long-text source bound to text area 5 holds the HTML the editor must show when
            // it opens.
            lineText.UserDatasources.Add("U5", BoDataType.dt_LONG_TEXT, 64000);
            lineText.EditTexts.AddTextArea("5", "Text", "U5", 400, 200);
            lineText.EditTexts["5"].ValueAsString = "<p>Old</p>";
            AddItem(lineText, "2", BoFormItemTypes.it_BUTTON, 10, 250);

            Load(lineText);
            // The editor button sits 5 to the right of button 2: its Left is 2's Left plus 2's
            // Width plus 5.
            Assert.Equal(lineText.Items["2"].Left + lineText.Items["2"].Width + 5, lineText.Items["BOY_EDI_1"].Left);
            Press(lineText, "BOY_EDI_1");
            AnswerEditor("<p>Old</p>", "<p><b>New</b> text</p>");

            // The text may be written back after the Save click returns, so this waits up to 10
            // seconds in 20 ms steps. The assertion then reports the last value if it never
            // changed.
            var deadline = DateTime.Now.AddSeconds(10);
            while (lineText.EditTexts["5"].ValueAsString != "<p><b>New</b> text</p>" && DateTime.Now < deadline)
            {
                System.Threading.Thread.Sleep(20);
            }

            Assert.Equal("<p><b>New</b> text</p>", lineText.EditTexts["5"].ValueAsString);

            // The opening/closing remarks and predefined text windows get their buttons too.
            var remarks = ClientForm("60072", "Opening and Closing Remarks");
            // Each extended edit is at left 10 with width 300 and height 80, starting at top 10
            // and 140.
            AddItem(remarks, "7", BoFormItemTypes.it_EXTEDIT, 10, 10, 300, 80);
            AddItem(remarks, "9", BoFormItemTypes.it_STATIC, 10, 120);
            AddItem(remarks, "10", BoFormItemTypes.it_EXTEDIT, 10, 140, 300, 80);
            Load(remarks);
            // Each button sits 5 below its edit: 10 + 80 + 5 = 95 for edit 7, and 140 + 80 + 5 =
            // 225 for edit 10.
            Assert.Equal(95, remarks.Items["BOY_EDI_2"].Top);
            Assert.Equal(225, remarks.Items["BOY_EDI_3"].Top);
            var predefined = ClientForm("60071", "Predefined Text");
            AddItem(predefined, "3", BoFormItemTypes.it_BUTTON, 10, 250);
            Load(predefined);
            Assert.Equal(predefined.Items["3"].Left + predefined.Items["3"].Width + 5, predefined.Items["BOY_EDI_4"].Left);
        }
    

        /// <summary>The client's licence administration window with its users matrix listing the given users.</summary>
        private static B1Form LicenceAdministration(params string[] users)
        {
            var form = ClientForm("60070", "License Administration");
            foreach (var button in new[] { "1", "2", "3", "5", "29", "10000076", "28" })
            {
                AddItem(form, button, BoFormItemTypes.it_BUTTON);
            }

            foreach (var edit in new[] { "10000073", "10000075", "27", "10000061" })
            {
                AddItem(form, edit, BoFormItemTypes.it_EDIT);
            }

            foreach (var label in new[] { "10000072", "10000074", "10000062" })
            {
                AddItem(form, label, BoFormItemTypes.it_STATIC);
            }

            foreach (var rectangle in new[] { "21", "22", "25", "24" })
            {
                AddItem(form, rectangle, BoFormItemTypes.it_RECTANGLE);
            }

            foreach (var matrix in new[] { "18", "10000071", "8", "234000002" })
            {
                AddMatrix(form, matrix, new[] { "0" });
            }

            // Matrix 4 gets one row per user, numbered from 1: ("manager", "anna", "bob") gives
            // rows [1, manager], [2, anna] and [3, bob].
            AddMatrix(form, "4", new[] { "0", "1" }, users.Select((x, i) => new[] { (i + 1).ToString(), x }).ToArray());
            return form;
        }

        [Fact]
        public void The_enhanced_licence_administration_lists_and_filters_the_users_and_keeps_the_choice()
        {
            // Leaves manager plus two users: anna, who is locked, and bob, who is not.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OUSR WHERE USER_CODE <> 'manager'");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OUSR (USERID, INTERNAL_K, USER_CODE, U_NAME, SUPERUSER, GROUPS, E_Mail, Locked) VALUES " +
                "(20, 20, 'anna', 'Anna Berg', 'N', 0, '', 'Y'), (21, 21, 'bob', 'Bob Stone', 'N', 0, '', 'N')");
            var form = LicenceAdministration("manager", "anna", "bob");

            // Without the saved preference the window offers the enhanced view by a link.
            Load(form);
            Assert.True(form.Items["BOY_S2"].Visible);
            Press(form, "BOY_S2");
            Assert.False(form.Items["BOY_S2"].Visible);
            Assert.Empty(App.MessageBoxTexts);
            var users = form.DataTables["BOY_DT1"];
            Assert.Equal(3, users.Rows.Count);
            // The original users matrix is moved outside the window's width rather than removed.
            Assert.True(form.Items["4"].Left < 0 || form.Items["4"].Left > form.Width);

            // Setting the data source raises no event, so the combo select is raised by hand. Only
            // anna is locked, hence one row, whose BOY_DT1e value 2 matches her row number in
            // matrix 4.
            form.UserDatasources["BOY_U1"].ValueAsInteger = (int)Model.FilterKey.OnlyLocked;
            Raise(form, BoEventTypes.et_COMBO_SELECT, "BOY_CB1");
            Assert.Equal(1, users.Rows.Count);
            Assert.Equal("anna", users.GetValueAsString("BOY_DT1a", 0));
            Assert.Equal(2, users.GetValueAsInteger("BOY_DT1e", 0));

            form.UserDatasources["BOY_U1"].ValueAsInteger = (int)Model.FilterKey.All;
            // The upper-case search text must still find "Bob Stone" for this test to pass.
            form.UserDatasources["BOY_U3"].ValueAsString = "STONE";
            Press(form, "BOY_B1");
            Assert.Equal(1, users.Rows.Count);
            Assert.Equal("bob", users.GetValueAsString("BOY_DT1a", 0));

            // Closing with "always use the enhanced view" ticked saves that choice.
            form.UserDatasources["BOY_U2"].ValueAsString = "Y";
            // The preference is written on the before-action close event, and it is read back from
            // the configuration table.
            Raise(form, BoEventTypes.et_FORM_CLOSE, before: true);
            Assert.Equal("Y", Scalar("SELECT U_BOY_ELICENSE FROM [@BOY_TOOLBOX_CONFIG]"));
        }
    

        private static B1Form Activity(int code)
        {
            var activity = ClientForm("651", "Activity");
            // A single OCLG record carries the activity's code. Code 0 stands for the follow-up
            // that is still being added.
            activity.DBDatasources.Add("OCLG").InsertRecord(0);
            activity.DBDatasources["OCLG"].SetValue("ClgCode", 0, code.ToString());
            return activity;
        }

        [Fact]
        public void Adding_a_follow_up_activity_closes_the_previous_one_as_configured()
        {
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OCLG");
            // Activity 11 is the follow-up of 10; both are open.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCLG (ClgCode, prevActvty, Closed, CardCode) VALUES (10, 0, 'N', 'C1'), (11, 10, 'N', 'C1')");
            // The object key names activity 11, the one added, from which the previous activity 10
            // is reached.
            const string key = "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><ContactParams><ContactCode>11</ContactCode></ContactParams>";
            var previous = Activity(10);
            var followUp = Activity(0);
            Load(followUp);

            // Asked first: answering no leaves the previous activity open.
            Configure("U_BOY_CLOSEPREV = 2");
            // With mode 2 the user is asked first; the queued answer 2 declines, so exactly one
            // message box appears and activity 10 stays open.
            App.MessageBoxAnswers.Enqueue(2);
            FormData(followUp, BoEventTypes.et_FORM_DATA_ADD, key);
            Assert.Single(App.MessageBoxTexts);
            Assert.Equal("N", Scalar("SELECT Closed FROM OCLG WHERE ClgCode = 10"));

            Configure("U_BOY_CLOSEPREV = 3", "U_BOY_OPENFOL = 'Y'");
            // Cleared so that the form-opened check below sees only what this second add produced.
            App.Output.Clear();
            FormData(followUp, BoEventTypes.et_FORM_DATA_ADD, key);

            Assert.Equal("Y", Scalar("SELECT Closed FROM OCLG WHERE ClgCode = 10"));
            // Closing the previous activity also closes its open window.
            Assert.False(B1Form.IsFormOpen(previous.UniqueID));
            // The follow-up activity's window is opened again.
            Assert.Contains(App.Output, x => x.StartsWith("[form opened]") && x.Contains("(type 33)"));
        }
    }
}
