/*
 * Exports a Crystal ReportDocument to a file in a chosen format, or shows it in an internal viewer
 * or in an external viewer window. Export adds a default extension only when the path has none and
 * creates a missing folder before writing. It returns the path it actually used. Show either opens
 * the internal viewer or starts an STA thread that shows the external viewer as a dialog. That
 * thread closes and disposes the document when the dialog closes.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.Logging;
using System;
using System.IO;
using System.Threading;
namespace B1Print.Control.Functions
{
    public static class CrystalReportFileExporter
    {
        /// <summary>
        /// Returns the final path, which may have an extension added. For example, "C:\out\inv"
        /// with Pdf becomes "C:\out\inv.pdf", while "C:\out\inv.txt" with Pdf is kept as given. The
        /// file extension and the export format can therefore differ.
        /// </summary>
        public static string Export(ReportDocument reportDocument, ReportExportType exportType, string path)
        {
            ExportFormatType exportFormatType;
            switch (exportType)
            {
                case ReportExportType.Pdf:
                    if (!Path.HasExtension(path))
                        path += ".pdf";
                    exportFormatType = ExportFormatType.PortableDocFormat;
                    break;
                case ReportExportType.Excel:
                    if (!Path.HasExtension(path))
                        path += ".xls";
                    exportFormatType = ExportFormatType.Excel;
                    break;
                // Word and WordForWindows export the same format but default to ".doc" and ".rtf"
                // respectively.
                case ReportExportType.Word:
                    if (!Path.HasExtension(path))
                        path += ".doc";
                    exportFormatType = ExportFormatType.WordForWindows;
                    break;
                case ReportExportType.Rtf:
                    if (!Path.HasExtension(path))
                        path += ".rtf";
                    exportFormatType = ExportFormatType.RichText;
                    break;
                case ReportExportType.Csv:
                    if (!Path.HasExtension(path))
                        path += ".csv";
                    exportFormatType = ExportFormatType.CharacterSeparatedValues;
                    break;
                case ReportExportType.EditableRtf:
                    if (!Path.HasExtension(path))
                        path += ".rtf";
                    exportFormatType = ExportFormatType.EditableRTF;
                    break;
                case ReportExportType.ExcelRecord:
                    if (!Path.HasExtension(path))
                        path += ".xls";
                    exportFormatType = ExportFormatType.ExcelRecord;
                    break;
                case ReportExportType.Html:
                    if (!Path.HasExtension(path))
                        path += ".htm";
                    exportFormatType = ExportFormatType.HTML40;
                    break;
                case ReportExportType.TabSeperatedText:
                    if (!Path.HasExtension(path))
                        path += ".TTX";
                    exportFormatType = ExportFormatType.TabSeperatedText;
                    break;
                case ReportExportType.Text:
                    if (!Path.HasExtension(path))
                        path += ".txt";
                    exportFormatType = ExportFormatType.Text;
                    break;
                case ReportExportType.WordForWindows:
                    if (!Path.HasExtension(path))
                        path += ".rtf";
                    exportFormatType = ExportFormatType.WordForWindows;
                    break;
                case ReportExportType.Xml:
                    if (!Path.HasExtension(path))
                        path += ".xml";
                    exportFormatType = ExportFormatType.Xml;
                    break;

                // An enum value with no case throws here, before any folder is created or file
                // written.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // GetDirectoryName returns null for a root path and an empty string for a bare file
            // name; neither has a folder to create.
            var dir = Path.GetDirectoryName(path);
            // CreateDirectory also creates any missing parent folders.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            try
            {
                reportDocument.ExportToDisk(exportFormatType, path);
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, and its message is
                // appended to the hint text.
                throw new Exception("Error create file from Crystal Report. Please check the Crystal Report and its report definition (possible missing paramteres): " + ex.Message, ex);
            }
            return path;
        }

    }
    public static class CrystalReportDisplayer
    {
        /// <summary>
        /// The internal viewer is handed the document directly. For the external viewer, this
        /// method returns as soon as the thread starts, and that thread later closes and disposes
        /// the document. After that, the caller must not use or dispose it. Any other viewer type
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static void Show(ReportAction action, ReportDocument reportDocument, string parentFormUid, ReportConfiguration overriddenConfigurationToUse)
        {
            switch (action.ReportActionShow.ReportViewerType)
            {
                case ReportViewerType.InternalViewer:
                    View.CrystalViewerInternal.OpenForm(reportDocument, parentFormUid, overriddenConfigurationToUse);
                    break;
                case ReportViewerType.ExternalViewer:
                    {
                        Thread t;
                        var tc = new ThreadClass
                            {
                                ReportDocument =
                                    reportDocument,
                                ParentForm = parentFormUid,
                                OverriddenConfigurationToUse =
                                    overriddenConfigurationToUse
                            };
                        t = new Thread(tc.OpenWindow);
                        // Windows Forms dialogs need a single-threaded apartment, and a new thread
                        // must be set to STA before Start.
                        t.SetApartmentState(ApartmentState.STA);
                        t.Start();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region Threading

        /// <summary>
        /// Carries the viewer arguments into the worker thread, because OpenWindow is started as a
        /// parameterless method. The document property is write-only and is read only by
        /// OpenWindow.
        /// </summary>
        private class ThreadClass
        {
            private ReportDocument _reportDocument;
            public ReportDocument ReportDocument { set { _reportDocument = value; } }
            public string ParentForm { get; set; }
            public ReportConfiguration OverriddenConfigurationToUse { get; set; }

            public void OpenWindow()
            {
                try
                {
                    // The form starts hidden because ShowDialog throws if the form is already
                    // visible. TopMost keeps the viewer above other windows.
                    var form = new View.CrystalViewer(ParentForm, OverriddenConfigurationToUse)
                               {
                                   WindowState = System.Windows.Forms.FormWindowState.Maximized,
                                   Visible = false,
                                   ShowInTaskbar = true,
                                   TopMost = true
                               };
                    form.crystalReportViewerComponent.ReportSource = _reportDocument;
                    // Blocks this worker thread until the user closes the viewer.
                    form.ShowDialog();
                    //Close and clean-up
                    form.Close();
                    form.Dispose();
                    // The document is released here, after the viewer no longer shows it.
                    _reportDocument.Close();
                    _reportDocument.Dispose();
                    GC.Collect();
                }
                catch (Exception e)
                {
                    // Exceptions are logged and not rethrown, because an unhandled exception on a
                    // worker thread ends the process.
                    Log.WriteDefaultLogEntry(string.Format("Exception when showing viewer: {0}", e));
                }
            }
        }

        #endregion
    }
}
