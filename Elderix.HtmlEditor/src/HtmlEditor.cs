using System;

namespace Elderix.HtmlEditor
{
    /// <summary>Handler of <see cref="HtmlEditor.SaveClicked"/>: the edited text, and the form and item it belongs to.</summary>
    public delegate void SaveClickedEventHandler(EventArgs e, string formUniqueId, string text, string item);

    /// <summary>
    /// The editor's notifications. Every open editor reports here, so a subscriber finds its target
    /// by the form unique id and item id it is given.
    /// </summary>
    public static class HtmlEditor
    {
        public static event SaveClickedEventHandler SaveClicked;

        internal static void OnSaveClicked(string formUniqueId, string text, string item)
        {
            var handler = SaveClicked;
            if (handler != null)
            {
                handler(EventArgs.Empty, formUniqueId, text, item);
            }
        }
    }
}
