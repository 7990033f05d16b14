/*
 * Builds a search form in code with a two-row grid, wires LineSearchController to its items and
 * searches for text that no row holds. The check is that the status bar message names the searched
 * text, for example "No line containing kiwi found".
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI;
using Shared.Control;
using Shared.Model;
using Xunit;

namespace Shared.Tests
{
    /// <summary>Messages built from a resource string with the values the code puts into it.</summary>
    [Collection("host")]
    public class MessageTests : HostTest
    {
        public MessageTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void LineSearchWithoutAMatchNamesTheSearchedText()
        {
            var form = new B1Form("Search", "BOY_TEST_NOLINE", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            var dt = form.DataTables.Add("DT");
            dt.ExecuteQuery("SELECT 'Apple' AS NAME UNION ALL SELECT 'Banana'");
            form.Grids.Add("G", dt, 300, 200, BoMatrixSelect.ms_Single);
            var controller = new LineSearchController();
            controller.DesignLineSearch(form, new LineSearchFields("S", "E", "B", "UE", "G"));
            // The search text is placed in the user datasource named "UE" in the LineSearchFields,
            // rather than passed in the parameters.
            form.UserDatasources["UE"].ValueAsString = "kiwi";

            controller.DoLineSearch(form, new LineSearchParameters("G", "E", "", new List<string> { "NAME" }));

            Assert.Contains("No line containing kiwi found", App.StatusBarTexts);
        }
    }
}
