/*
 * Exports a loaded report to a file, creates the target folder when needed, and can open the
 * result through the external launcher. Word, Excel, RTF and editable RTF map to their Crystal
 * export types, and PDF or any other value falls through to PDF. Every failure, including one in
 * the launch step, is wrapped as SaveReportException with a translated message and the original
 * error text.
 */
using System;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.LRF;
using SBO.Businesslogic;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public static class CrystalReportSaver
    {
        public static void Save(ReportDocument doc, CrystalReportSaveFormat saveReportFileType, string saveReportFile, bool openAfterGeneration)
        {
            try
            {
                ExportFormatType exportToDiskFormatType;
                switch (saveReportFileType)
                {
                    case CrystalReportSaveFormat.Excel:
                        exportToDiskFormatType = ExportFormatType.Excel;
                        break;
                    case CrystalReportSaveFormat.Word:
                        exportToDiskFormatType = ExportFormatType.WordForWindows;
                        break;
                    case CrystalReportSaveFormat.Rtf:
                        exportToDiskFormatType = ExportFormatType.RichText;
                        break;
                    case CrystalReportSaveFormat.RtfEditable:
                        exportToDiskFormatType = ExportFormatType.EditableRTF;
                        break;
                    default:
                        exportToDiskFormatType = ExportFormatType.PortableDocFormat;
                        break;
                }

                //Check if directory exists
                var folder = Path.GetDirectoryName(saveReportFile);
                // A bare file name has no directory part. In that case nothing is created and the
                // relative path is resolved against the current working directory.
                if (!string.IsNullOrEmpty(folder))
                {
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                }

                doc.ExportToDisk(exportToDiskFormatType, saveReportFile);

                // The file is opened only after a successful export, because an export error jumps
                // straight to the catch.
                if (openAfterGeneration)
                {
                    SBO.Businesslogic.ExternalLauncher.Run(saveReportFile);
                }
            }
            catch (Exception ex)
            {
                throw new SaveReportException(Translation.CouldNotSaveToFile + " (" + ex.Message + ")", ex);
            }
        }
    }
}
