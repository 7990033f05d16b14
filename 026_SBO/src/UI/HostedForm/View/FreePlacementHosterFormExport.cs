/*
 * Adds an export entry point to the free-placement host. The constructors only pass their
 * arguments through. When ExportToExcel is called off the UI thread, it queues itself with
 * BeginInvoke, so the subclass's ConcreteExportToExcel runs on the UI thread.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SBO.UI.HostedForm.View
{
    public abstract class FreePlacementHosterFormExport : FreePlacementHosterForm, IExportToFormat
    {
        protected FreePlacementHosterFormExport()
        : base()
        {
        }

        protected FreePlacementHosterFormExport(int top, int left, int width, int height, Point widthFromSideAndHeightFromBottom)
            : base(top, left, width, height, widthFromSideAndHeightFromBottom)
        {
        }

        protected FreePlacementHosterFormExport(int top, int left,
                                       int bottom, int right) : base(top, left, bottom, right)
        {
        }

        public void ExportToExcel()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ExportToExcel));
            }
            else
            {
                ConcreteExportToExcel();
            }
        }

        protected abstract void ConcreteExportToExcel();

        /// <summary>
        /// Plain concatenation, so the extension needs its leading dot: ".xlsx" gives the temp
        /// folder plus a hyphenated GUID plus ".xlsx".
        /// </summary>
        protected string GetTempPathWithGuid(string extension)
        {
            return Path.GetTempPath() + Guid.NewGuid() + extension;
        }
    }
}
