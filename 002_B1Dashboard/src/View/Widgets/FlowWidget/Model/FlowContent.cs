/*
 * Builds a scrollable panel that lays out a flow's cells as fixed-size buttons on a grid. Each
 * button, and each entry in a cell's context menu, goes through Open with its target. Open runs
 * the menu item only if it exists and otherwise shows a message. Right arrows become labels in the
 * gap after a cell. Borders become one-pixel-high labels drawn halfway into the gap below their
 * row.
 */
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using B1Dashboard.IXVONIX;
using SBO.UI;

namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>
    /// Draws a flow: one button per cell on its grid position, an arrow label towards the right
    /// neighbour, separator lines, and the cell's sub-functions in a context menu.
    /// </summary>
    public class FlowContent : Panel
    {
        private const int CellWidth = 120, CellHeight = 50, ArrowWidth = 30, RowSpace = 20;

        public FlowContent(CommonFunction function)
        {
            Dock = DockStyle.Fill;
            AutoScroll = true;
            foreach (var cell in function.Cells)
            {
                // The button's location comes from the grid position, so each cell needs its own
                // column and row or buttons overlap.
                var button = new Button { Text = cell.Title, Size = new Size(CellWidth, CellHeight), Location = CellLocation(cell.Column, cell.Row) };
                button.Click += (s, e) => Open(cell.Type, cell.Target);
                if (cell.SubFunctions.Any())
                {
                    var menu = new ContextMenuStrip();
                    foreach (var sub in cell.SubFunctions)
                        menu.Items.Add(sub.Title, null, (s, e) => Open(sub.Type, sub.Target));
                    button.ContextMenuStrip = menu;
                }
                Controls.Add(button);
                if (cell.RelationRight == CommonFunctionCellRelationIcon.ArrowRight)
                {
                    var at = CellLocation(cell.Column, cell.Row);
                    Controls.Add(new Label { Text = "→", AutoSize = false, TextAlign = ContentAlignment.MiddleCenter,
                        Size = new Size(ArrowWidth, CellHeight), Location = new Point(at.X + CellWidth, at.Y) });
                }
            }
            foreach (var border in function.Borders)
            {
                var at = CellLocation(border.Column, border.Row);
                // A width such as ColumnSpan 3 gives 3 * 150 - 30 = 420, which covers three cells
                // and the two arrow gaps between them but not the gap after the last cell.
                Controls.Add(new Label { BorderStyle = BorderStyle.FixedSingle, AutoSize = false,
                    Size = new Size(border.ColumnSpan * (CellWidth + ArrowWidth) - ArrowWidth, 1),
                    Location = new Point(at.X, at.Y + CellHeight + RowSpace / 2) });
            }
        }

        /// <summary>
        /// Each column step is a cell plus its arrow gap, and each row step is a cell plus the row
        /// space; for example column 2, row 1 gives (300, 70).
        /// </summary>
        private static Point CellLocation(int column, int row) =>
            new Point(column * (CellWidth + ArrowWidth), row * (CellHeight + RowSpace));

        private static void Open(CommonFunctionType type, string target)
        {
            if (!B1MenuItem.ExistMenuItem(target))
            {
                MessageBox.Show(string.Format(Translation.MenuitemNotFound, target));
                return;
            }
            // The menu item is activated on a background task, so the click handler returns
            // without waiting for it.
            Task.Factory.StartNew(() => B1MenuItem.ActivateMenuItem(target));
        }
    }
}
