using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SBO.UI.HostedForm.View;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.SqlReport.View
{
    /// <summary>
    /// The control SqlReportChartForm hosts for an SQL report shown as a chart. The chart renderer
    /// is outside code that is not here: this plain stand-in shows the report's rows in a grid and
    /// keeps the chart layout (U_BOY_SQL_LAYOUT) as text, which the designer shows for editing.
    /// </summary>
    public class SqlReportChartUserControl : DockedHosterForm
    {
        private readonly DataGridView _grid;
        private readonly ToolStrip _ribbon;
        private string _layout;

        public SqlReportChartUserControl()
        {
            _grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
            _ribbon = new ToolStrip { Dock = DockStyle.Top, Visible = false };
            _ribbon.Items.Add(Translation.ChartDesigner, null, (sender, e) => StartDesigner());
            Controls.Add(_grid);
            Controls.Add(_ribbon);
        }

        /// <summary>
        /// Loads the report's rows and its layout. False when there is nothing to show, in which
        /// case the caller closes the host form.
        /// </summary>
        public bool LoadData(DataTable dataTable, string sqlReportChartLayout, string ufCode)
        {
            if (dataTable == null || dataTable.Columns.Count == 0) return false;

            _layout = sqlReportChartLayout ?? string.Empty;
            Tag = ufCode;
            _grid.DataSource = dataTable;
            return true;
        }

        /// <summary>
        /// Shows the designer entry, offered to super users only.
        /// </summary>
        public void ShowRibbon()
        {
            _ribbon.Visible = true;
        }

        public void StartDesigner()
        {
            using (var designer = new Form { Text = Translation.ChartDesigner, Size = new Size(600, 400) })
            {
                var text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = _layout };
                designer.Controls.Add(text);
                designer.ShowDialog(this);
                _layout = text.Text;
            }
        }
    }
}
