/*
 * Replaces a plugin's folder with the contents of a zip byte array. Any existing folder is deleted
 * recursively and recreated empty before unzipping, so files from an earlier version do not
 * remain. Any exception is shown in a message box instead of being thrown.
 */
using System;
using System.IO;
using Elderix.Zip.Control;

namespace Config.Controller.Plugin
{
    public static class PluginZipController
    {
        public static void ExtractPluginToUserFolder(string pluginIdentifier, byte[] data)
        {
            try
            {
                var directory = PluginHelperController.GetPluginFolder(pluginIdentifier);

                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
                Directory.CreateDirectory(directory);

                ZipController.UnzipToFolder(data, directory);
            }
            catch (Exception e)
            {
                SBO.UI.Notification.MessageBox(string.Format(LRF.Translation.CouldNotExtractPlugin, pluginIdentifier, e.Message));
            }
        }
    }
}
