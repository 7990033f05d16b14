/*
 * Turns a Crystal report into a PDF in the temp folder and hands it to the application's
 * SendFileToBrowser method, found by reflection, then deletes the file. Whether or not that
 * succeeds, the finally block closes and disposes the report when it is not null.
 */
using System;
using System.Reflection;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SBO.UI;

namespace Shared.Control
{
    public static class CrystalReportBrowserAccessController
    {
        public static void HandleBrowserAccess(ReportDocument reportDocument)
        {
            try
            {
                if (reportDocument != null)
                {
                    // A random name with its extension swapped for .pdf gives each call its own
                    // file.
                    var tempName = System.IO.Path.GetTempPath() + "\\" + System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".pdf";

                    Save(reportDocument, tempName);
                    // The method is looked up at run time on the application object's actual type.
                    // If that type has no such method, the file is written and deleted without
                    // being sent.
                    var methodInfo = Connection.SboApplication.GetType().GetMethod("SendFileToBrowser");
                    if (methodInfo != null)
                    {
                        methodInfo.Invoke(Connection.SboApplication, new object[] { tempName });
                    }
                    //Delete temp file.
                    if (System.IO.File.Exists(tempName))
                    {
                        System.IO.File.Delete(tempName);
                    }
                }
            }
            finally
            {
                if (reportDocument != null)
                {
                    reportDocument.Close();
                    reportDocument.Dispose();
                    GC.Collect();
                }
            }
        }

        private static void Save(ReportDocument doc, string saveReportFile)
        {
            string path = System.IO.Path.GetDirectoryName(saveReportFile);
            if (path != null && System.IO.Directory.Exists(path) == false)
            {
                System.IO.Directory.CreateDirectory(path);

            }
            doc.ExportToDisk(ExportFormatType.PortableDocFormat, saveReportFile);
        }
    }
}
