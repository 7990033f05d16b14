/*
 * Shows a loaded report according to the configured viewer type: inside the client through
 * CrystalViewerInternal, or in a separate Windows Forms viewer. On the external path the document
 * goes to a private helper object, which runs on its own STA thread, so Show returns at once while
 * the window stays open. That thread then owns the document and closes and disposes it after the
 * window is shut.
 */
using System;
using System.Threading;
using CrystalDecisions.CrystalReports.Engine;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.Functions.CrystalReport.View;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public class CrystalReportDisplayer
    {
        public static void Show(ConfigurationCrystalReport crystalReportConfiguration, ReportDocument reportDocument)
        {
            switch (crystalReportConfiguration.ReportViewerType)
            {
                case ReportViewerType.InternalViewer:
                    CrystalViewerInternal.OpenForm(reportDocument);
                    break;
                case ReportViewerType.ExternalViewer:
                    var threadClass = new ThreadClass
                    {
                        ReportDocument = reportDocument
                    };

                    var t = new Thread(threadClass.OpenWindow);
                    // Windows Forms dialogs and the Crystal viewer control need a single-threaded
                    // apartment, and the apartment state must be set before Start.
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();
                    break;
                default:
                    // Any viewer type other than the two handled values is rejected.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private class ThreadClass
        {
            private ReportDocument _reportDocument;

            public ReportDocument ReportDocument
            {
                set { _reportDocument = value; }
            }

            public void OpenWindow()
            {
                var f = new CrystalReportViewer
                        {
                            WindowState = System.Windows.Forms.FormWindowState.Maximized,
                            Visible = false,
                            ShowInTaskbar = true,
                            TopMost = true,
                            crystalReportViewerComponent =
                            {
                                ReportSource = _reportDocument
                            }
                        };

                // ShowDialog blocks this worker thread until the user closes the viewer, so the
                // cleanup below runs only afterwards.
                f.ShowDialog();
                f.Close();
                f.Dispose();

                _reportDocument.Close();
                _reportDocument.Dispose();
                GC.Collect();
            }
        }
    }
}
