// Plain stand-in for DevExpress.DashboardWin (DevExpress dashboard designer and viewer): Windows
// Forms user controls holding a Dashboard. Loading a dashboard raises ConfigureDataConnection for
// each SQL data source and CustomParameters for its parameters, as the real controls do when they
// load data; no data is queried or drawn. The viewer lists the dashboard as text and exports a
// blank image or a one-page PDF naming the dashboard and its parameter values. The designer shows
// the dashboard XML in a text box; its Save button raises DashboardSaving.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.DashboardCommon;
using DevExpress.XtraPrinting;

namespace DevExpress.DashboardWin
{
    [Flags]
    public enum DashboardDesignerDataSourceType
    {
        Sql = 1,
        Olap = 2,
        Excel = 4,
        Object = 8,
        EF = 16,
        Extract = 32
    }

    [Flags]
    public enum DashboardSqlDataProvider
    {
        MsSqlServer = 1,
        Access = 2,
        Oracle = 4,
        SapHana = 8
    }

    public class DataSourceWizardSettings
    {
        public DashboardDesignerDataSourceType AvailableDataSourceTypes { get; set; }
        public DashboardSqlDataProvider AvailableSqlDataProviders { get; set; }
        public bool ShowConnectionsFromAppConfig { get; set; }
        public bool EnableCustomSql { get; set; }
    }

    public class DashboardSavingEventArgs : EventArgs
    {
        public DashboardSavingEventArgs(Dashboard dashboard)
        {
            Dashboard = dashboard;
        }

        public Dashboard Dashboard { get; private set; }
        public bool Handled { get; set; }
        public bool Saved { get; set; }
    }

    public delegate void DashboardSavingEventHandler(object sender, DashboardSavingEventArgs e);

    /// <summary>What the viewer and the designer share: the dashboard and its data-load events.</summary>
    public abstract class DashboardControlBase : UserControl, ISupportInitialize
    {
        private Dashboard _dashboard = new Dashboard();

        public event DashboardConfigureDataConnectionEventHandler ConfigureDataConnection;
        /// <summary>
        /// This event is never raised in this stub, because no SQL is run. The DevExpress controls
        /// raise it before running a custom SQL query, so that the query can be allowed or refused.
        /// </summary>
        public event ValidateDashboardCustomSqlQueryEventHandler ValidateCustomSqlQuery;
        public event CustomParametersEventHandler CustomParameters;
        /// <summary>
        /// This event is never raised here, because no connection is ever opened. DevExpress raises
        /// it when connecting to a data source fails.
        /// </summary>
        public event DashboardConnectionErrorEventHandler ConnectionError;

        public Dashboard Dashboard
        {
            get { return _dashboard; }
            set
            {
                _dashboard = value ?? new Dashboard();
                ReloadData();
            }
        }

        /// <summary>The parameter values used by the last data load, after CustomParameters.</summary>
        protected IList<DashboardParameterDescriptor> ParameterValues { get; private set; }

        public void LoadDashboard(Stream stream)
        {
            var dashboard = new Dashboard();
            dashboard.LoadFromXml(stream);
            Dashboard = dashboard;
        }

        public void LoadDashboard(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                LoadDashboard(stream);
            }
        }

        public void ReloadData()
        {
            foreach (var source in _dashboard.DataSources.OfType<DashboardSqlDataSource>())
            {
                var configure = ConfigureDataConnection;
                if (configure != null) configure(this, new DashboardConfigureDataConnectionEventArgs(source.Name, source.ConnectionParameters));
            }
            ParameterValues = _dashboard.Parameters.Select(p => new DashboardParameterDescriptor(p.Name, p.Type, p.Value)).ToList();
            var custom = CustomParameters;
            if (custom != null) custom(this, new CustomParametersEventArgs(ParameterValues));
            ShowDashboard();
        }

        protected abstract void ShowDashboard();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class DashboardViewer : DashboardControlBase
    {
        private readonly TextBox _view = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both };

        public DashboardViewer()
        {
            Controls.Add(_view);
        }

        public DashboardViewer(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public event MasterFilterSetEventHandler MasterFilterSet;
        /// <summary>
        /// This event is never raised in this stub, because nothing here clears a filter.
        /// SetMasterFilter records values and raises only MasterFilterSet.
        /// </summary>
        public event MasterFilterClearedEventHandler MasterFilterCleared;

        /// <summary>
        /// These two values are only stored and nothing here reads them. DevExpress shows a wait
        /// form while data loads and print buttons on items.
        /// </summary>
        public bool EnableWaitForm { get; set; }
        public bool AllowPrintDashboardItems { get; set; }

        /// <summary>The master filter values set per dashboard item.</summary>
        private readonly Dictionary<string, object[]> _masterFilters = new Dictionary<string, object[]>();

        public void SetMasterFilter(string dashboardItemName, System.Collections.IEnumerable values)
        {
            var selected = values.Cast<object>().ToArray();
            // The values are only recorded here. Unlike in DevExpress, they filter no other
            // dashboard item.
            _masterFilters[dashboardItemName] = selected;
            var handler = MasterFilterSet;
            if (handler != null) handler(this, new MasterFilterSetEventArgs(dashboardItemName, new DashboardDataSet(selected.Select(v => new[] { v }))));
        }

        /// <summary>Shows the dashboard's text in a window.</summary>
        public void ShowPrintPreview()
        {
            // This differs from DevExpress, which opens a print preview of the rendered dashboard
            // items. This window copies only the viewer's text.
            using (var form = new Form { Text = Dashboard.Title.Text, Width = 600, Height = 400 })
            {
                form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Text = _view.Text });
                form.ShowDialog(this);
            }
        }

        /// <summary>Lets the user edit the visible parameters' values, then reloads the data.</summary>
        public void ShowDashboardParametersForm()
        {
            var visible = Dashboard.Parameters.Where(p => p.Visible).ToList();
            using (var form = new Form { Text = "Parameters", Width = 400, Height = 300 })
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
                grid.Columns.Add("Name", "Name");
                grid.Columns.Add("Value", "Value");
                grid.Columns[0].ReadOnly = true;
                foreach (var parameter in visible) grid.Rows.Add(parameter.Name, Convert.ToString(parameter.Value));
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.Add(grid);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog(this) != DialogResult.OK) return;
                for (var i = 0; i < visible.Count; i++)
                {
                    var text = Convert.ToString(grid.Rows[i].Cells[1].Value);
                    visible[i].Value = visible[i].Type == typeof(string) ? text : Convert.ChangeType(text, visible[i].Type, System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            ReloadData();
        }

        protected override void ShowDashboard()
        {
            _view.Text = string.Join(Environment.NewLine, DescribeDashboard());
        }

        private IEnumerable<string> DescribeDashboard()
        {
            yield return Dashboard.Title.Text;
            foreach (var parameter in ParameterValues ?? new List<DashboardParameterDescriptor>())
            {
                yield return parameter.Name + " = " + parameter.Value;
            }
        }

        /// <summary>A blank image of the viewer's size in the format asked for.</summary>
        public void ExportToImage(string filePath, ImageExportOptions options)
        {
            using (var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                }
                // Written through a managed stream, so the path is read as the runtime maps it (MONO_IOMAP).
                using (var file = File.Create(filePath))
                {
                    bitmap.Save(file, (options ?? new ImageExportOptions()).Format);
                }
            }
        }

        /// <summary>A one-page PDF listing the dashboard title and its parameter values.</summary>
        public void ExportToPdf(string filePath)
        {
            // DevExpress exports the dashboard items themselves. This stub writes only the lines
            // that DescribeDashboard gives, with each character outside printable ASCII replaced
            // by a question mark.
            var text = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL");
            foreach (var line in DescribeDashboard())
            {
                var safe = new string((line ?? string.Empty).Select(c => c < 32 || c > 126 ? '?' : c).ToArray());
                text.Append(" (").Append(safe.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '");
            }
            text.Append(" ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(filePath, Encoding.ASCII.GetBytes(pdf.ToString()));
        }
    }

    public class DashboardDesigner : DashboardControlBase
    {
        private readonly TextBox _xml = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, WordWrap = false };

        public DashboardDesigner()
        {
            DataSourceWizardSettings = new DataSourceWizardSettings();
            var save = new Button { Text = "Save", Dock = DockStyle.Top };
            save.Click += (sender, e) => SaveFromText();
            // Changes made through the Dashboard object since the last load show when the text is entered.
            _xml.Enter += (sender, e) => { if (!_xml.Modified) ShowDashboard(); };
            Controls.Add(_xml);
            Controls.Add(save);
        }

        public DashboardDesigner(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public event DashboardSavingEventHandler DashboardSaving;

        /// <summary>
        /// This value is only stored, because this stub has no data source wizard. None of these
        /// settings limits anything here.
        /// </summary>
        public DataSourceWizardSettings DataSourceWizardSettings { get; private set; }

        protected override void ShowDashboard()
        {
            using (var stream = new MemoryStream())
            {
                Dashboard.SaveToXml(stream);
                _xml.Text = Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
            }
            _xml.Modified = false;
        }

        /// <summary>Takes the XML, when edited, as the dashboard and hands the dashboard to DashboardSaving.</summary>
        private void SaveFromText()
        {
            if (_xml.Modified)
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(_xml.Text)))
                {
                    Dashboard.LoadFromXml(stream);
                }
                ShowDashboard();
            }
            var handler = DashboardSaving;
            if (handler != null) handler(this, new DashboardSavingEventArgs(Dashboard));
        }
    }
}
