/*
 * Gathers environment details into a CachedStartupInformation at startup: language, database name,
 * add-on version, SBO version numbers, user name and installation id. Each value starts from a
 * default ("Unknown", null, or the entry assembly's version string). It is replaced only when the
 * matching DI or UI connection is up and its read succeeds.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Logging;

namespace SBO.QuariFen.Control
{
    internal static class CachedStartupInformationController
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CachedStartupInformation CacheStartupInformation()
        {
            Log.WriteExtendedDefaultLogEntry("CacheStartupInformation - Begin", ExtendedLogCategory.Startup);
            var language = "Unknown";
            var databaseName = "Unknown";
            var addonVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            int? sboVersion = null;
            SboVersionMajor? sboMajor = null;
            var sboUsername = "Unknown";
            var sapInstallationId = "Unknown";

            // Each read sits in its own empty catch, so one failing property keeps its default
            // without losing the others. For example, with DI connected but the add-on version
            // read failing, addonVersion stays the entry assembly's version string.
            var addonData = Addon.AddonData;
            if (addonData.ConnectedToDi)
            {
                try { addonVersion = addonData.AddOnVersion; }
                catch { }
                try { sboVersion = SboVersion.Raw; }
                catch { }
                try { sboMajor = SboVersion.Major; }
                catch { }
            }
            if (addonData.ConnectedToUi)
            {
                try { sapInstallationId = Addon.CurrentInstallationId; }
                catch { }
                try { language = Addon.CurrentDatabaseLocalization; }
                catch { }
                try { sboUsername = Addon.CurrentUsername; }
                catch { }
                try { databaseName = Addon.CurrentDatabaseName; }
                catch { }
            }

            Log.WriteExtendedDefaultLogEntry("CacheStartupInformation - End", ExtendedLogCategory.Startup);
            return new CachedStartupInformation(language, databaseName, addonVersion, sboVersion, sboMajor, sboUsername, sapInstallationId);
        }
    }
}
