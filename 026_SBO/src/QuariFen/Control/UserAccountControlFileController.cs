/*
 * Creates or removes a file by starting UacFileWriter.exe from the add-on resource folder, passing
 * a numeric action code and quoted, escaped arguments, then waits for the process to exit. Only a
 * failure to start is reported, as a status-bar warning rather than an exception, and the writer's
 * own result is not read.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using SBO.QuariFen.Control;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    public class UserAccountControlFileController
    {
        private readonly FolderController _folderController;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserAccountControlFileController()
        {
            // Folder lookups use the AddonData present when this instance is built.
            this._folderController = new FolderController(Addon.AddonData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateFile(string path, string content = null)
        {
            try
            {
                string uacFileWriterPath = this.GetWriterPath();
                // The command line is the action number, then the path in quotes, then the content
                // in quotes. Null content is passed as an empty quoted argument.
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                    {
                        Arguments = string.Format("{0} \"{1}\" \"{2}\"", Convert.ToInt32(UacFileWriterAction.CreateFile), EscapeArgument(path), EscapeArgument(content)), 
                        FileName = uacFileWriterPath, 
                        WindowStyle = ProcessWindowStyle.Hidden
                    };
                Process process = Process.Start(processStartInfo);
                // Process.Start can return null without throwing, and then there is nothing to
                // wait on.
                if (process == null)
                {
                    return;
                }
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                Notification.StatusbarWarning("User Account Control elevated process could not start: " + ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetWriterPath()
        {
            return this._folderController.GetAddonResourceFolder() + "\\UacFileWriter.exe";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveFile(string path)
        {
            try
            {
                string uacFileWriterPath = this.GetWriterPath();
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                    {
                        Arguments = string.Format("{0} \"{1}\"", Convert.ToInt32(UacFileWriterAction.RemoveFile), EscapeArgument(path)), 
                        FileName = uacFileWriterPath, 
                        WindowStyle = ProcessWindowStyle.Hidden
                    };
                Process process = Process.Start(processStartInfo);
                if (process == null)
                {
                    return;
                }
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                Notification.StatusbarWarning("User Account Control elevated process could not start: " + ex.Message);
            }
        }

        /// <summary>
        /// Escapes text for use inside double quotes on a Windows command line. Each run of
        /// backslashes before a quote is doubled and the quote is escaped, so a"b becomes a\"b.
        /// Trailing backslashes are doubled so they do not escape the closing quote, so C:\dir\
        /// becomes C:\dir\\.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        }
    }
}
