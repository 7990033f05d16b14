/*
 * Immutable record of one activity attachment: the folder path, the file name and the attachment
 * date, all set once by the constructor and only readable afterwards.
 */
using System;
using B1DocumentManager.Control;
using B1DocumentManager.View;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SAPbobsCOM;

namespace B1DocumentManager.Model
{
    class ActivityAttachment
    {
        #region Constructors

        public ActivityAttachment(string path, string filename, DateTime attachmentDate)
        {
            Path = path;
            Filename = filename;
            AttachmentDate = attachmentDate;
        }

        #endregion

        public string Path { get; private set; }
        public string Filename { get; private set; }
        public DateTime AttachmentDate { get; private set; }
    }

    
}
