/*
 * Supplies one fixed, fully opaque color through a static property that builds it anew on each
 * read.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SBO.ID
{
    public struct Colors
    {
        public static Color SerialNumberDirectionOutColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(255, 138, 140);
            }
        }
    }
}
