using System;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace TestHelpers
{
    /// <summary>The program's file and folder dialogs, answered as a user would (linked into every test project).</summary>
    public static class Dialogs
    {
        /// <summary>
        /// Answers the next file dialog ("Open", "Save As") or folder dialog ("Browse For Folder") with a path, or
        /// cancels it when the path is null: Mono's dialogs are managed forms on the dialog's own thread, so a helper
        /// thread finds it, enters the path and presses its OK button.
        /// </summary>
        public static void Answer(string title, string path)
        {
            new Thread(() =>
            {
                for (var i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Form dialog;
                    try
                    {
                        dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text == title);
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    if (dialog == null) continue;
                    // Mono's X11 driver keeps one caret for all threads: the windows first settle, and the dialog's
                    // text box gives up the caret (focus on the button) before the dialog closes and they repaint.
                    Thread.Sleep(500);
                    System.Windows.Forms.Button button = null;
                    dialog.Invoke((Action)(() =>
                    {
                        var controls = dialog.Controls.Cast<System.Windows.Forms.Control>().ToList();
                        var folderDialog = dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog) as System.Windows.Forms.FolderBrowserDialog;
                        if (path != null && folderDialog != null) folderDialog.SelectedPath = path;
                        else if (path != null) controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = path;
                        var text = path == null ? "Cancel" : folderDialog != null ? "OK" : title == "Open" ? "Open" : "Save";
                        button = controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == text);
                        button.Focus();
                    }));
                    Thread.Sleep(200);
                    dialog.Invoke((Action)(() => button.PerformClick()));
                    return;
                }
            }) { IsBackground = true }.Start();
        }
    }
}
