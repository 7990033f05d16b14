// Plain stand-in for CrystalDecisions.Windows.Forms (Crystal Reports viewer control): a Windows
// Forms user control that shows the report's name and parameter values as text. No page is
// drawn, so no hyperlink is ever clicked; ClickPage is kept for the code that subscribes to it.
using System;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType
    {
        None = 0,
        GroupTree = 1,
        ParameterPanel = 2
    }

    public class ObjectInfo
    {
        public string Hyperlink { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class PageMouseEventArgs : EventArgs
    {
        public PageMouseEventArgs(ObjectInfo objectInfo)
        {
            ObjectInfo = objectInfo;
        }

        public ObjectInfo ObjectInfo { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void PageMouseEventHandler(object source, PageMouseEventArgs e);

    public class CrystalReportViewer : UserControl
    {
        private readonly TextBox _page = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both };
        private object _reportSource;
        private static readonly object TextLayout = new object();

        public CrystalReportViewer()
        {
            Controls.Add(_page);
        }

        public event PageMouseEventHandler ClickPage;

        public int ActiveViewIndex { get; set; }
        public bool ReuseParameterValuesOnRefresh { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }

        public object ReportSource
        {
            get { return _reportSource; }
            set
            {
                _reportSource = value;
                var report = value as ReportDocument;
                // Each hosted viewer runs on its own thread; Mono lays out text boxes with shared state, so one at a time.
                lock (TextLayout)
                    _page.Text = report == null
                        ? string.Empty
                        : string.Join(Environment.NewLine, new[] { report.Name }.Concat(report.ParameterFields.Select(p => p.Name + " = " + string.Join(", ", p.CurrentValues.Select(v => v.Description)))));
            }
        }

        protected virtual void OnClickPage(PageMouseEventArgs e)
        {
            var handler = ClickPage;
            if (handler != null) handler(this, e);
        }
    }
}
