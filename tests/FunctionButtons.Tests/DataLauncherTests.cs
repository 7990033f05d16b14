/*
 * Drives the data launcher window through the shared host. The test opens the launcher for key
 * C40000 on a hand-built partner window and defines one function whose program writes its
 * arguments to a file. It then adds, starts, moves and removes lines, checking each step against
 * the grid and the [@BOY_BUTTONS_DL] table. The steps depend on their order: lines need a function
 * first, and row indexes refer to the lines as the previous step left them.
 */
using System.Linq;
using FunctionButtons.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>The data launcher windows: its functions, its lines for a record, starting a function with a line's data.</summary>
    [Collection("host")]
    public class DataLauncherTests : HostTest
    {
        public DataLauncherTests(StartedHost host) : base(host)
        {
        }

        private static string[] Lines()
        {
            // Ordering by U_BOY_SORT makes a move or a removal show up as a change in the returned
            // order.
            return Query("SELECT U_BOY_DESC FROM [@BOY_BUTTONS_DL] WHERE U_BOY_KEY = 'C40000' ORDER BY U_BOY_SORT").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToArray();
        }

        private void AddLine(B1Form launcher, string description, string data)
        {
            Press(launcher, "BOY_4");
            // Last takes the newest add window, so one left open earlier is not filled instead.
            var add = Last(DataLauncherAddForm.FormType);
            add.EditTexts["BOY_11"].Value = description;
            add.EditTexts["BOY_12"].Value = data;
            // Row 0 of the add window's BOY_14 table is ticked before the add window's own BOY_4
            // confirms the line.
            add.DataTables["BOY_14"].SetValue("Check", 0, "Y");
            Press(add, "BOY_4");
        }

        [Fact]
        public void Lines_added_for_a_record_start_the_function_with_their_data_and_are_moved_and_removed()
        {
            var partner = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            DataLauncherForm.OpenForm(partner, "C40000");
            var launcher = Last(DataLauncherForm.FormType);

            // No lines before a function exists.
            Press(launcher, "BOY_4");
            // No function is stored yet, so the first press is expected to leave only the
            // translated status bar text.
            Assert.Contains(Text("NoFunctionsDefinedDefineFunctionsBeforeYouAddEditLines"), App.StatusBarTexts);

            string argumentsFile;
            // The script writes its arguments to argumentsFile, so starting a function is checked
            // by reading that file.
            var program = NewProgram(out argumentsFile);
            Press(launcher, "BOY_10");
            var functions = Last(DataLauncherFunctionsForm.FormType);
            Press(functions, "BOY_1");
            var matrix = functions.Matrixes["BOY_3"];
            matrix.Columns["BOY_3c"].SetValue(1, "Open file");
            matrix.Columns["BOY_3d"].SetValue(1, program);
            // The template's $data is replaced by a line's data when it starts, as the later
            // --file offer.pdf check shows.
            matrix.Columns["BOY_3e"].SetValue(1, "--file $data");
            Press(functions, "1");
            Assert.Equal(program, Query("SELECT U_BOY_FILE FROM [@BOY_BUTTONS_DLF] WHERE U_BOY_NAME = 'Open file'").Rows[0][0]);

            AddLine(launcher, "Contract", "contract.pdf");
            AddLine(launcher, "Offer", "offer.pdf");
            Assert.Equal(new[] { "Contract", "Offer" }, Lines());
            var grid = launcher.DataTables["BOY_14"];
            // Grid rows are zero-based, so row 1 is the second line added, Offer.
            Assert.Equal("Offer", grid.GetValueAsString("U_BOY_DESC", 1));

            // The chosen line offers its functions; Start runs the first with the line's data.
            Item(launcher, BoEventTypes.et_CLICK, "BOY_16", false, "U_BOY_DESC", 1);
            Press(launcher, "BOY_9");
            // WaitForFile polls for up to about ten seconds, because the script runs as a separate
            // process.
            Assert.Equal("--file offer.pdf", WaitForFile(argumentsFile));

            Press(launcher, "BOY_7");
            // After BOY_7 on the selected line, Offer sorts before Contract.
            Assert.Equal(new[] { "Offer", "Contract" }, Lines());

            // Answer 1 is queued for the confirmation box that removing a line raises.
            App.MessageBoxAnswers.Enqueue(1);
            Press(launcher, "BOY_5");
            Assert.Equal(new[] { "Contract" }, Lines());
            // The remaining line's sort number becomes 1, so removal renumbers instead of leaving
            // a gap.
            Assert.Equal(1, System.Convert.ToInt32(Query("SELECT U_BOY_SORT FROM [@BOY_BUTTONS_DL] WHERE U_BOY_KEY = 'C40000'").Rows[0][0]));
            Assert.Equal(1, launcher.DataTables["BOY_14"].Rows.Count);

            // A line referring to two items of the partner's window starts with both values filled in.
            partner.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 20);
            // Items 5 and 6 share data source U1, so setting it once fills both with C40000.
            partner.EditTexts.Add("5", "Code", "U1", 100);
            partner.EditTexts.Add("6", "Copy", "U1", 100);
            partner.UserDatasources["U1"].ValueAsString = "C40000";
            // Each [$n] is replaced by the value of item n on the partner window, giving
            // C40000-C40000.
            AddLine(launcher, "Both", "[$5]-[$6]");
            // The previous arguments file is deleted so WaitForFile waits for the new start's
            // output.
            System.IO.File.Delete(argumentsFile);
            // After the removal, Contract is row 0, so row 1 is the new line Both.
            Item(launcher, BoEventTypes.et_CLICK, "BOY_16", false, "U_BOY_DESC", 1);
            Press(launcher, "BOY_9");
            Assert.Equal("--file C40000-C40000", WaitForFile(argumentsFile));
        }
    }
}
