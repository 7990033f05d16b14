using System.IO;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI;

namespace Config.Controller
{
    /// <summary>
    /// This controller deletes the XML files from the local folder
    /// 
    /// Use this when an updated version of the XML files is available by updating B1UP :)
    /// </summary>
    internal class ResetXmlController
    {
        public void ResetXml()
        {
            // Deletes every file in the user cache folder without filtering by type; subfolders
            // are not touched.
            var files = Directory.GetFiles(Addon.AddonData.GetUserCachedDataFolder());
            foreach (var file in files) File.Delete(file);

            Log.WriteDefaultLogEntry("XML reset executed by user");
        }
    }
}
