/*
 * Collects the attachment files of the client's activities as path, file name and date, optionally
 * limited to one business partner. It runs one joined query through the best available data layer
 * and builds each file name from the stored name and extension.
 */
using System;
using System.Collections.Generic;
using B1DocumentManager.Model;
using SBO.DataAccess;

namespace B1DocumentManager.Control
{
    /// <summary>
    /// Reads the attachments of the client's activities (activity OCLG, attachment lines ATC1).
    /// </summary>
    internal static class ActivityAttachmentController
    {
        /// <summary>
        /// The attachments of the business partner's activities; every activity's attachments
        /// when no business partner is given.
        /// </summary>
        public static List<ActivityAttachment> GetAttachments(string cardCode)
        {
            var attachments = new List<ActivityAttachment>();

            IDataLayerCommand cmd = new DataLayerCommand(
                "SELECT T1.trgtPath, T1.FileName, T1.FileExt, T1.Date FROM OCLG T0 INNER JOIN ATC1 T1 ON T0.AtcEntry = T1.AbsEntry " +
                "WHERE (@CardCode = '' OR T0.CardCode = @CardCode)");
            // Null is sent as an empty string, which makes the first condition of the WHERE true
            // and so returns the attachments of every activity.
            cmd.AddParameter("@CardCode", cardCode ?? string.Empty);

            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd);
            try
            {
                foreach (var row in reader.Rows)
                {
                    string extension = row.GetValueAsString("FileExt");
                    // Without an extension the name stays as stored; with FileName "offer" and
                    // FileExt "pdf" it becomes "offer.pdf", which is then joined onto trgtPath.
                    string fileName = string.IsNullOrEmpty(extension)
                        ? row.GetValueAsString("FileName")
                        : row.GetValueAsString("FileName") + "." + extension;
                    string path = System.IO.Path.Combine(row.GetValueAsString("trgtPath"), fileName);

                    attachments.Add(new ActivityAttachment(path, fileName, row.GetValueAsDateTime("Date")));
                }
            }
            finally
            {
                reader.Close();
            }

            return attachments;
        }
    }
}
