using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Elderix.HtmlEditor
{
    /// <summary>Opens the editor window for the text of one item of a client form.</summary>
    public static class OpenEditor
    {
        /// <summary>
        /// Shows the editor on its own STA thread at the given screen position and size, so the client
        /// stays responsive; Save raises <see cref="HtmlEditor.SaveClicked"/> with the text, the form
        /// unique id and the item id, and closes the window.
        /// </summary>
        public static Thread OpenEditorInThread(string html, string formUid, string item, int x, int y, int width, int height)
        {
            var thread = new Thread(() => Application.Run(new HtmlEditorForm(html, formUid, item, new Rectangle(x, y, width, height))));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }
    }
}
