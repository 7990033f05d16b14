/*
 * Loads partner plugins, meaning those not flagged as Elderix plugins, into this process. For each
 * database plugin it filters by bitness, company enablement, user relevance, file presence and
 * version compatibility. It then loads every listed DLL and takes the first plugin type found in
 * each assembly. Each instance is given its folder and the UI and company connections before it is
 * returned.
 */
using Elderix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elderix.Plugin;
using Config.LRF;
using Config.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using Shared.Control;

namespace Config.Controller.Plugin
{
    public class PartnerLoaderController
    {
        private readonly LoaderHelperController _loaderHelperController = new LoaderHelperController();


        /// <summary>
        /// Loads partner plugins, that is plugins that are not Elderix plugins, into the host. The
        /// result pairs each plugin identifier with an instance. An identifier appears once per
        /// assembly that exposes a plugin type.
        /// </summary>
        public List<KeyValuePair<string, IPlugin>> InitializePartnerPlugins(List<CompanyPlugin> companyPlugins)
        {
            List<KeyValuePair<string, IPlugin>> plugins = new List<KeyValuePair<string, IPlugin>>();
            foreach (DatabasePlugin plugin in VelreVikDatabaseController.GetAllPlugins())
            {
                // Bitness is checked before anything else, so a log entry is written even for
                // Elderix plugins or plugins not enabled for the company when their bitness does
                // not match.
                if (AddonProcess.Is64BitProcess && !plugin.Is64BitPlugin)
                {
                    Log.WriteDefaultLogEntry("Not starting: " + plugin.Identifier + " as it is a 32bit plugin and we are running in 64bit");
                    continue;
                }
                if (!AddonProcess.Is64BitProcess && plugin.Is64BitPlugin)
                {
                    Log.WriteDefaultLogEntry("Not starting: " + plugin.Identifier + " as it is a 64bit plugin and we are running in 32bit");
                    continue;
                }

                CompanyPlugin companyPlugin = companyPlugins.FirstOrDefault(x => x.PluginIdentifier == plugin.Identifier);
                if (plugin.IsElderixPlugin) continue;

                if (companyPlugin == null) continue;   

                if (!ShouldRunForThisUser(companyPlugin)) continue;

                // CheckPluginExist may re-extract files and show a message box. It runs before the
                // compatibility check, so files are repaired even for a plugin that is then
                // rejected as incompatible.
                if (!_loaderHelperController.CheckPluginExist(plugin)) continue;

                // Unlike Elderix plugins, incompatible partner plugins are not started as separate
                // programs. The user is told the required and current versions instead.
                if (!PluginHelperController.IsPluginCompatiable(plugin))
                {
                    // The message shows the plugin name, its required ParentMinVersion, the
                    // configured host version and the add-on's display name.
                    Notification.MessageBox(string.Format(Translation.CouldNotStartAsItIsNotCompatiableWitThisVersionOfVersionRequiredVersion, plugin.Name, plugin.ParentMinVersion, ConfigurationController.GetConfiguration().Version, Addon.AddonData.AddonHumanName));
                    continue;
                }

                IEnumerable<string> dllsToLoad = _loaderHelperController.GetPluginsToLoad(plugin);

                List<Assembly> assemblys = new List<Assembly>();

                // Every listed DLL is loaded, including ones that contain no plugin type. An
                // exception from Assembly.LoadFrom is not caught here and leaves this method.
                foreach (string dllName in dllsToLoad)
                {
                    string dllPath = PluginHelperController.GetDllPath(plugin, dllName);
                    Assembly assembly = Assembly.LoadFrom(dllPath);
                    assemblys.Add(assembly);
                }

                foreach (Assembly assembly in assemblys)
                {
                    IPlugin pluginInstance = GetPartnerPluginInstance(assembly);
                    if (pluginInstance == null) continue;

                    // These properties are set only after construction, because the instance is
                    // created through its parameterless constructor. A plugin therefore cannot use
                    // them inside its constructor.
                    pluginInstance.PluginPath = PluginHelperController.GetPluginFolder(plugin);
                    pluginInstance.SboApplication = SBO.UI.Connection.SboApplication;
                    pluginInstance.SboCompany = SBO.DI.Connection.SboCompany;

                    // One plugin can add several entries with the same identifier, one for each
                    // assembly in which a plugin type is found.
                    plugins.Add(new KeyValuePair<string, IPlugin>(plugin.Identifier, pluginInstance));
                }
            }

            return plugins;
        }

        private bool ShouldRunForThisUser(CompanyPlugin plugin)
        {
            return UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, plugin.Users,
                plugin.UserSettings);
        }

        private IPlugin GetPartnerPluginInstance(Assembly assembly)
        {
            // Types are checked in the order GetTypes returns them, and the first match wins. A
            // match is a type whose immediate base type is named Elderix.Plugin.PluginAdapter, or
            // a non-abstract type that implements an interface named Elderix.Plugin.IPlugin. Both
            // tests compare full names. Exceptions from GetTypes or from construction reach the
            // caller.
            foreach (Type type in assembly.GetTypes())
            {
                if (type.BaseType != null && type.BaseType.FullName == "Elderix.Plugin.PluginAdapter")
                {
                    return (IPlugin)(assembly.CreateInstance(type.FullName));
                }
                if (type.IsAbstract == false)
                {
                    if (type.GetInterfaces().Any(@interface => @interface.FullName == "Elderix.Plugin.IPlugin"))
                    {
                        return (IPlugin)(assembly.CreateInstance(type.FullName));
                    }
                }
            }

            // Null means the assembly has no matching type, and the caller then skips that
            // assembly.
            return null;
        }
    }
}
