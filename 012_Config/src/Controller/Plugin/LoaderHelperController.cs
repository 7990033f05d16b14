/*
 * Prepares plugin files under the Plugins folder inside the user folder and checks that they are
 * present. PreparePluginLoadingAndDoCleanup first deletes folders that match no plugin in the
 * plugin database. It then asks the extraction controller to check each company-enabled plugin
 * whose bitness matches this process. CheckPluginExist confirms that each listed DLL exists, and
 * asks the extraction controller to repair the plugin when a file is missing before it gives up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Config.LRF;
using Config.Model;
using static SBO.QuariFen.Addon;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;

namespace Config.Controller.Plugin
{
    class LoaderHelperController
    {
        private readonly ExtractionController _extractionController;

        public LoaderHelperController()
        {
            _extractionController = new ExtractionController();
        }

        public void PreparePluginLoadingAndDoCleanup(List<CompanyPlugin> companyPlugins)
        {
            List<DatabasePlugin> databasePlugins = VelreVikDatabaseController.GetAllPlugins();
            // Cleanup runs before extraction and uses the full database list rather than the
            // company list, so folders of plugins that are in the database but not enabled for the
            // company are kept.
            CleanupDeativatedPluginFolders(databasePlugins);

            foreach (DatabasePlugin plugin in databasePlugins)
            {
                if (companyPlugins.Any(x => x.PluginIdentifier == plugin.Identifier))
                {
                    // A plugin is extracted only when its bitness matches the process. A 32-bit
                    // plugin in a 64-bit process, and the reverse, are logged and skipped.
                    if (AddonProcess.Is64BitProcess && !plugin.Is64BitPlugin)
                    {
                        Log.WriteDefaultLogEntry("Not extracting: " + plugin.Identifier + " as it is a 32bit plugin and we are running in 64bit");
                        continue;
                    }
                    if (!AddonProcess.Is64BitProcess && plugin.Is64BitPlugin)
                    {
                        Log.WriteDefaultLogEntry("Not extracting: " + plugin.Identifier + " as it is a 64bit plugin and we are running in 32bit");
                        continue;
                    }

                    _extractionController.CheckPlugin(plugin);
                }
            }
        }

        public IEnumerable<string> GetPluginsToLoad(DatabasePlugin plugin)
        {
            // Dlls holds file names separated by semicolons, and empty entries are dropped, so
            // "a.dll;;b.dll;" yields a.dll and b.dll.
            return plugin.Dlls.Split(new[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public bool CheckPluginExist(DatabasePlugin plugin)
        {
            foreach (string dllName in plugin.Dlls.Split(new[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                if (System.IO.File.Exists(PluginHelperController.GetDllPath(plugin, dllName))) continue;

                // A repair is tried for each missing file. If the file is still absent afterwards,
                // the user is shown a message and the check stops at that DLL, returning false.
                _extractionController.FixCorruptPlugin(plugin);

                if (!System.IO.File.Exists(PluginHelperController.GetDllPath(plugin, dllName)))
                {
                    Notification.MessageBox(string.Format(Translation.CouldNotFindCannotStartPlugin, dllName, plugin.Name));
                    return false;
                }
            }
            return true;
        }

        public void CleanupDeativatedPluginFolders(List<DatabasePlugin> databasePlugins)
        {
            string pluginfolderString = string.Format(@"{0}\Plugins\", AddonData.GetUserFolder());
            if (System.IO.Directory.Exists(pluginfolderString))
            {
                foreach (string directory in System.IO.Directory.GetDirectories(pluginfolderString, "*", System.IO.SearchOption.TopDirectoryOnly))
                {
                    string directoryName = System.IO.Path.GetFileName(directory);

                    // Folder names are matched to identifiers by exact, case-sensitive string
                    // equality. If a delete fails, the exception is ignored and the folder stays.
                    if(!databasePlugins.Any(x=>x.Identifier == directoryName))
                    {
                        try
                        {
                            System.IO.Directory.Delete(directory, true);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}
