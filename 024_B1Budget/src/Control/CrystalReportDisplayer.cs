using System;
using System.Windows.Forms;
using B1Budget.View;
using CrystalDecisions.CrystalReports.Engine;
using System.Threading;

namespace B1Budget.Control
{    
    /// <summary>
    /// En klasse der er udelukkende til hjælp for Crystal Reports displayer
    /// </summary>
    public static class CrystalReportDisplayer
    {
        /// <summary>
        /// Viser en indlejet Crystal Report
        /// </summary>
        /// <param name="reportDocument">Report Document der skal vises</param>
        public static void Show(ReportDocument reportDocument)
        {
            // The viewer runs on its own STA thread, which Windows Forms dialogs need, so the
            // caller is not blocked while the report is open.
            var t = new Thread(new ThreadClass { ReportDocument = reportDocument }.OpenWindow);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>
        /// Indeholder logik der åbner Report Document i separat tråd
        /// </summary>
        private class ThreadClass
        {
            private ReportDocument _reportDocument;
            /// <summary>
            /// Sætter report dokumentet. Sat først og kald derefter metoden til at åbne vinduet
            /// </summary>
            public ReportDocument ReportDocument { set { _reportDocument = value; } }

            /// <summary>
            /// Åben et nyt vindue og vis Crystal Reporten
            /// </summary>
            public void OpenWindow()
            {
                var crw = new CrystalViewer
                {
                    WindowState = FormWindowState.Maximized,
                    Visible = false,
                    ShowInTaskbar = true,
                    TopMost = true,
                    crystalReportViewerComponent = 
                    {
                        ReportSource = _reportDocument
                    }
                };

                // ShowDialog blocks only this worker thread, until the user closes the viewer.
                crw.ShowDialog();

                crw.Close();
                crw.Dispose();

                // The report document is closed and disposed here, so callers must not use it
                // after passing it to Show.
                _reportDocument.Close();
                _reportDocument.Dispose();

                GC.Collect();
            }
        }
    }
}
