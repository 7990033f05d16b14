using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Config.LRF;
using Config.Model;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using Shared.Control;

namespace Config.Controller.Plugin
{
    public class ElderixLoaderController
    {
        private readonly LoaderHelperController _loaderHelperController = new LoaderHelperController();

        /// <summary>
        /// Builds in-process modules for plugins that are Elderix plugins, compatible with this host
        /// version, enabled for the company and relevant to the current user. Partner plugins are
        /// handled by PartnerLoaderController instead.
        /// </summary>
        public List<SubModule> InitializeElderixPlugins(AddonData addonData, List<CompanyPlugin> companyPlugins)
        {
            List<SubModule> subModules = new List<SubModule>();

            // The plugin list comes from a static cache, so repeated calls query the shared
            // database only once until something resets the cache.
            foreach (DatabasePlugin plugin in VelreVikDatabaseController.GetAllPlugins())
            {
                // Plugins that exist in the shared database but have no company entry are not
                // enabled for this company and are skipped.
                CompanyPlugin companyPlugin = companyPlugins.FirstOrDefault(x => x.PluginIdentifier == plugin.Identifier);
                if (companyPlugin == null) continue;

                // Incompatible plugins are left to StartUnsupportedElderixPlugins, which runs them
                // as separate programs. These two filters must stay exact opposites so that each
                // plugin is handled exactly once.
                if (!PluginHelperController.IsPluginCompatiable(plugin)) continue;

                if (!ShouldRunForThisUser(companyPlugin)) continue;

                // The user and compatibility checks run first because ShouldRunPlugin may try to
                // re-extract missing DLLs, which is slower.
                if (!ShouldRunPlugin(plugin)) continue;

                IEnumerable<string> dllsToLoad = _loaderHelperController.GetPluginsToLoad(plugin);

                List<Assembly> assemblys = new List<Assembly>();

                // All DLLs are loaded before any instance is created, so a module type can resolve
                // types from sibling DLLs of the same plugin.
                foreach (string dllName in dllsToLoad)
                {
                    string dllPath = PluginHelperController.GetDllPath(plugin, dllName);
                    Assembly assembly = Assembly.LoadFrom(dllPath);
                    assemblys.Add(assembly);
                }

                // Every assembly that exposes a module type yields its own SubModule, and all of
                // them share the plugin identifier.
                foreach (Assembly assembly in assemblys)
                {
                    IModule pluginInstance = GetElderixPluginInstance(addonData, assembly);
                    if (pluginInstance == null) continue;

                    SubModule subModule = new SubModule(plugin.Identifier, pluginInstance)
                    {
                        IsPlugin = true,
                        Activated = true
                    };
                    subModules.Add(subModule);
                }
            }

            return subModules;
        }

        /// <summary>
        /// Starts an external program for each enabled Elderix plugin whose ParentMinVersion is newer
        /// than the host version.
        /// </summary>
        public List<Process> StartUnsupportedElderixPlugins(AddonData addonData, List<CompanyPlugin> companyPlugins)
        {
            List<Process> processes = new List<Process>();

            foreach (DatabasePlugin plugin in VelreVikDatabaseController.GetAllPlugins())
            {
                CompanyPlugin companyPlugin = companyPlugins.FirstOrDefault(x => x.PluginIdentifier == plugin.Identifier);
                if (companyPlugin == null) continue;

                if (PluginHelperController.IsPluginCompatiable(plugin)) continue;

                if (!ShouldRunForThisUser(companyPlugin)) continue;

                if (!ShouldRunPlugin(plugin)) continue;

                // LaunchElderixPlugin returns null when the plugin folder has no exe file, so the
                // list can contain nulls.
                processes.Add(LaunchElderixPlugin(plugin));
            }

            return processes;
        }

        private bool ShouldRunPlugin(DatabasePlugin plugin)
        {
            // CheckPluginExist can show a message box and re-extract the plugin, so the cheap
            // IsElderixPlugin test comes first to avoid that work for partner plugins.
            return plugin.IsElderixPlugin && _loaderHelperController.CheckPluginExist(plugin);
        }

        private bool ShouldRunForThisUser(CompanyPlugin plugin)
        {
            return UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, plugin.Users,
                plugin.UserSettings);
        }

        /// <summary>
        /// Only the top level of the plugin folder is searched. If several exe files exist, the
        /// first one returned by the file system is started.
        /// </summary>
        private Process LaunchElderixPlugin(DatabasePlugin plugin)
        {
            string[] exeFiles = Directory.GetFiles(PluginHelperController.GetPluginFolder(plugin), "*.exe", SearchOption.TopDirectoryOnly);
            if (exeFiles.Length == 0)
            {
                Notification.StatusbarError(Translation.CouldNotStartExeFileForIncompatiblePluginAsNoExFileWhereFound, plugin.Name);
                return null;
            }

            // The argument passed to the external program carries this client's application id,
            // taken from the running UI connection.
            string proccessPath = string.Concat("0030002C0030002C00530041005000420044005F00440061007400650076002C0050004 AppID:", Connection.SboApplication.AppId);


            return Process.Start(exeFiles[0], proccessPath);
        }

        /// <summary>
        /// Returns the first type that derives directly from ModuleAdapter or is a concrete
        /// IModule, created with addonData as its constructor argument. Types are matched by full
        /// name rather than by type identity.
        /// </summary>
        private IModule GetElderixPluginInstance(AddonData addonData, Assembly assembly)
        {
            // If the types cannot be enumerated or the constructor fails, the assembly is treated
            // as having no module and null is returned.
            try
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.BaseType != null && type.BaseType.FullName == "SBO.QuariFen.ModuleAdapter")
                    {
                        return (IModule)Activator.CreateInstance(type, addonData);
                    }
                    if (type.IsAbstract == false)
                    {
                        if (type.GetInterfaces().Any(@interface => @interface.FullName == "SBO.QuariFen.IModule"))
                        {
                            return (IModule)Activator.CreateInstance(type, addonData);
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
