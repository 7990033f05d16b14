using System;
using System.IO;
using System.Reflection;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// The add-on's folders. The add-on folder is where its executable lies, with the resource and
    /// documentation folders inside it; the user folder is one per add-on under the user's
    /// application data, with the event log and cached data (form layouts, downloaded files)
    /// inside it. Every folder is created when missing.
    /// </summary>
    public class FolderController
    {
        private const string CacheVersionFileName = "CacheVersion.txt";

        private readonly AddonData _addonData;

        public FolderController(AddonData addonData)
        {
            if (addonData == null) throw new ArgumentNullException("addonData");
            _addonData = addonData;
        }

        /// <summary>
        /// The folder of the add-on's own assemblies, which lie beside its executable: the files
        /// shipped with the add-on (Eula.txt, Resources\*) are copied there. Under a host that is
        /// not the add-on's executable (a test runner) it is still the add-on's folder.
        /// </summary>
        public string GetAddonFolder()
        {
            return Ensure(Path.GetDirectoryName(typeof(FolderController).Assembly.Location));
        }

        public string GetAddonResourceFolder()
        {
            return Ensure(Path.Combine(GetAddonFolder(), "Resources"));
        }

        public string GetAddonDocumentationFolder()
        {
            return Ensure(Path.Combine(GetAddonFolder(), "Documentation"));
        }

        public string GetUserFolder()
        {
            string applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (string.IsNullOrEmpty(applicationData))
            {
                applicationData = Path.GetTempPath();
            }
            return Ensure(Path.Combine(applicationData, _addonData.ProductIdentifier));
        }

        public string GetUserEventlogFolder()
        {
            return Ensure(Path.Combine(GetUserFolder(), "Eventlog"));
        }

        public string GetUserCachedDataFolder()
        {
            return Ensure(Path.Combine(GetUserFolder(), "CachedData"));
        }

        /// <summary>
        /// Cached XML (form layouts, downloaded lists) belongs to one version of the add-on: when the
        /// version written in the cache folder differs from the running one, the cached XML files
        /// are deleted and the new version written; option files kept there stay. Returns whether
        /// the cache was purged.
        /// </summary>
        public bool ValidateCachedData()
        {
            string folder = GetUserCachedDataFolder();
            string versionFile = Path.Combine(folder, CacheVersionFileName);
            string currentVersion = GetAddonVersion();

            if (File.Exists(versionFile) && File.ReadAllText(versionFile).Trim() == currentVersion)
            {
                return false;
            }

            bool purged = false;
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                File.Delete(file);
                purged = true;
            }
            File.WriteAllText(versionFile, currentVersion);
            return purged;
        }

        private static string GetAddonVersion()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly() ?? typeof(FolderController).Assembly;
            return entryAssembly.GetName().Version.ToString();
        }

        private static string Ensure(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }
    }
}
