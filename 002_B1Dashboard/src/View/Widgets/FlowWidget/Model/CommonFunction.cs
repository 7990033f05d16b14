/*
 * Groups one flow as read from or written to the store: the owning user, the code that tells it
 * apart from that user's other flows, and its cell and separator lists. The properties are
 * read-only, but the lists are kept as passed in.
 */
using System.Collections.Generic;

namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>A named flow of a user: its cells and separators.</summary>
    public class CommonFunction
    {
        public string Username { get; }
        public string Code { get; }
        public List<CommonFunctionCell> Cells { get; }
        public List<CommonFunctionBorder> Borders { get; }

        public CommonFunction(string username, string code, List<CommonFunctionCell> cells, List<CommonFunctionBorder> borders)
        {
            Username = username;
            Code = code;
            Cells = cells;
            Borders = borders;
        }
    }
}
