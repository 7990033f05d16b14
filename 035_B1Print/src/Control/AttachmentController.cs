/*
 * Exports a Crystal report to a temporary file and registers it as an SAP Business One attachment,
 * returning the new attachment's key. Once the export has returned, the temporary file is deleted
 * whether or not the add succeeds.
 */
using System;
using System.IO;
using B1Print.Control.Functions;
using B1Print.Model;
using CrystalDecisions.CrystalReports.Engine;
using SAPbobsCOM;
using SBO.DI;

namespace B1Print.Control
{
	public class AttachmentController
	{
		public static Int32 CreateAttachment(ReportDocument report, string fileNameTemplate, ReportExportType exportType)
		{
			string tempFilePath = Path.GetTempPath() + fileNameTemplate;
			// The path returned by the exporter, not the template path, is used from here on for
			// the attachment fields and the deletion.
			tempFilePath = CrystalReportFileExporter.Export(report, exportType, tempFilePath);
			try 
			{
				var attachmentObject = B1BusinessObjects.Attachments2.TemplateObject;
				attachmentObject.Lines.FileName = Path.GetFileNameWithoutExtension(tempFilePath);
				string extension = Path.GetExtension(tempFilePath);
				if (extension != null)
				{
					// The DI field takes the extension without its dot, so ".pdf" becomes "pdf".
					attachmentObject.Lines.FileExtension = extension.Replace(".", string.Empty);
				}
				attachmentObject.Lines.SourcePath = Path.GetDirectoryName(tempFilePath);
				attachmentObject.Lines.Override = BoYesNoEnum.tYES;
				if (attachmentObject.Add() != 0)
				{
					throw new Exception("Could not save attachment: " + GetLastError.ErrorNumberAndDescription);
				}
				
				return GetNewObjectKey.KeyAsInteger;
			}
			finally
			{
				File.Delete(tempFilePath);
			}
		}
	}
}
