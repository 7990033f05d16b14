/*
 * Builds the disk paths for a plugin and checks whether the host version meets the plugin's
 * minimum. All paths sit under the Plugins subfolder of the user folder, with one folder per
 * plugin identifier. For example, identifier MyPlugin with A.dll gives <user
 * folder>\Plugins\MyPlugin\A.dll.
 */
using System.Collections.Generic;
using System.Linq;
using Config.LRF;
using Config.Model;
using SAPbobsCOM;
using static SBO.QuariFen.Addon;
using SBO.DI;
using SBO.UI;

namespace Config.Controller.Plugin
{
    public class PluginHelperController
    {
        public static string GetDllPath(DatabasePlugin databasePlugin, string dllName)
        {
            return string.Format(@"{0}\Plugins\{1}\{2}", AddonData.GetUserFolder(), databasePlugin.Identifier, dllName);
        }

        public static List<string> GetDllsPath(DatabasePlugin databasePlugin)
        {
            // Uses the same split as LoaderHelperController: names separated by semicolons, with
            // empty entries dropped.
            return databasePlugin.Dlls.Split(new[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries).Select(dllName => GetDllPath(databasePlugin, dllName)).ToList();
        }

        public static string GetPluginFolder(DatabasePlugin databasePlugin)
        {
            return string.Format(@"{0}\Plugins\{1}", AddonData.GetUserFolder(), databasePlugin.Identifier);
        }  
        public static string GetPluginFolder(string pluginIdentifier)
        {
            return string.Format(@"{0}\Plugins\{1}", AddonData.GetUserFolder(), pluginIdentifier);
        }  

        public static string GetRegistrationXmlPath(DatabasePlugin databasePlugin)
        {
            return string.Format(@"{0}\{1}", GetPluginFolder(databasePlugin), "Reg.xml");
        }

        public static PluginRegistrationXml GetRegistrationXml(DatabasePlugin databasePlugin)
        {
            // Builds the same Reg.xml path that GetRegistrationXmlPath returns.
            return RegistrationAndUploadController.GetRegistrationXml(string.Format(@"{0}\{1}", GetPluginFolder(databasePlugin), "Reg.xml"));
        }

        public static bool IsPluginCompatiable(DatabasePlugin databasePlugin)
        {
            if (new System.Version(ConfigurationController.GetConfiguration().Version) >= databasePlugin.ParentMinVersion)
            {
                return true;
            }
            return false;
        }
    }
}
