using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace B1Print.Tests
{
    /// <summary>
    /// Answers the next folder or file dialog the add-on opens (Mono's dialogs are managed Windows
    /// Forms windows): from another thread it waits for the dialog's window, then, on the dialog's
    /// own thread, chooses the path and presses OK as a user would.
    /// </summary>
    internal static class FileDialogs
    {
        public static void AnswerNext(string path)
        {
            var thread = new Thread(() =>
            {
                for (var i = 0; i < 300; i++)
                {
                    Form[] open;
                    lock (Application.OpenForms)
                    {
                        open = Application.OpenForms.Cast<Form>().ToArray();
                    }

                    var window = open.FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                    if (window != null)
                    {
                        var dialog = window.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                        window.Invoke((Action)(() => Choose(window, dialog, path)));
                        return;
                    }

                    Thread.Sleep(100);
                }
            }) { IsBackground = true };
            thread.Start();
        }

        private static void Choose(Form window, object dialog, string path)
        {
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            if (dialog is FolderBrowserDialog)
            {
                // The folder tree's selection becomes SelectedPath when OK is pressed.
                typeof(FolderBrowserDialog).GetField("selectedPath", hidden).SetValue(dialog, path);
                window.DialogResult = DialogResult.OK;
            }
            else
            {
                // The file name box, then the dialog's Open/Save button.
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", hidden).GetValue(dialog)).Text = path;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", hidden).Invoke(dialog, new object[] { null, EventArgs.Empty });
            }
        }
    }
}
