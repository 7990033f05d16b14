/*
 * Treats small text files as on/off switches and as integer settings. The file type passed to the
 * constructor fixes the file name, and each call searches one or more locations in the order
 * given. Paths are built by GetFilePath, which calls GetLocationFolder, which reads
 * Addon.AddonData. Every public method first checks AddonData and returns false, an empty string,
 * null or does nothing when it is missing. Files in per-user folders are written and deleted
 * directly, while files in add-on folders are handed to UserAccountControlFileController, which
 * runs an external writer process.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using SBO.Logging;

namespace SBO.QuariFen.Control
{
    public class FileOptionController
    {
        /// <summary>
        /// Chooses the file name in GetFilePath and stays fixed for the life of the instance.
        /// </summary>
        private readonly FileType _fileType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileOptionController(FileType fileType)
        {
            _fileType = fileType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsFilePresent(params FileLocation[] locations)
        {
            if (Addon.AddonData == null)
            {
                return false;
            }

            try
            {
                // The first location with an existing file wins, and an empty argument list
                // returns false. Any exception, including an unknown location or file type, is
                // logged and reported as absent.
                foreach (FileLocation location in locations)
                {
                    string path = GetFilePath(location);
                    if (File.Exists(path))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not check file option present - Exception: " + ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFileContentAsString(params FileLocation[] locations)
        {
            if (Addon.AddonData == null)
            {
                return "";
            }

            // The first location whose file exists is read and returned. A read error on that file
            // stops the search and returns null without trying later locations. Null also means no
            // location had the file, while an empty string means AddonData was missing.
            foreach (FileLocation location in locations)
            {
                // Declared inside the loop so the log names the path that failed. It stays empty
                // if GetFilePath itself threw.
                string path = string.Empty;
                try
                {
                    path = GetFilePath(location);
                    if (!File.Exists(path))
                    {
                        continue;
                    }

                    return File.ReadAllText(path, Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Could not get file content from file: '" + path + "' - Exception: " + ex);
                    return null;
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int? GetFileContentAsInteger(params FileLocation[] locations)
        {
            if (Addon.AddonData == null)
            {
                return default(int?);
            }

            string path = string.Empty;
            foreach (FileLocation location in locations)
            {
                try
                {
                    path = GetFilePath(location);
                    if (!File.Exists(path))
                    {
                        continue;
                    }

                    // Only the first existing file counts: empty content, unparsable text or a
                    // read error each give null without checking later locations.
                    string fileContent = File.ReadAllText(path, Encoding.UTF8);
                    if ((string.IsNullOrEmpty(fileContent)))
                    {
                        return default(int?);
                    }

                    int result;
                    // Surrounding whitespace is allowed, so ' 42' followed by a newline parses to
                    // 42. No sign, grouping or decimal point is allowed, so '-5', '1,000' and
                    // '42.0' all give null.
                    if (int.TryParse(fileContent, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out result))
                    {
                        return result;
                    }

                    return default(int?);
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Could not get file content from file: '" + path + "' - Exception: " + ex);
                    return default(int?);
                }
            }

            return default(int?);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateFile(FileLocation location, string content = null)
        {
            if (Addon.AddonData == null)
            {
                return;
            }

            // Null content becomes an empty file, so CreateFile(location) alone creates a switch
            // that IsFilePresent will detect.
            if (content == null)
            {
                content = string.Empty;
            }
            string path = GetFilePath(location);
            // Per-user folders are written in this process, replacing any existing file with UTF-8
            // text. Add-on folders go to the external writer, which reports only start failures,
            // as a status-bar warning.
            switch (location)
            {
                case FileLocation.UserFolder:
                case FileLocation.UserEventlogFolder:
                case FileLocation.UserCachedDataFolder:
                    using (StreamWriter outfile = new StreamWriter(path, false, Encoding.UTF8))
                    {
                        outfile.Write(content);
                    }
                    break;
                case FileLocation.AddOnFolder:
                case FileLocation.AddonDocumentationFolder:
                case FileLocation.AddonResourceFolder:
                    new UserAccountControlFileController().CreateFile(path, content);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("location");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteFile(FileLocation location)
        {
            if (Addon.AddonData == null)
            {
                return;
            }

            string path = GetFilePath(location);
            switch (location)
            {
                case FileLocation.UserFolder:
                case FileLocation.UserEventlogFolder:
                case FileLocation.UserCachedDataFolder:
                    // File.Delete does not throw when the file itself is absent, so clearing a
                    // switch that was never set does nothing.
                    File.Delete(path);
                    break;

                case FileLocation.AddOnFolder:
                case FileLocation.AddonDocumentationFolder:
                case FileLocation.AddonResourceFolder:
                    new UserAccountControlFileController().RemoveFile(path);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("location");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFilePath(FileLocation location)
        {
            string folder = GetLocationFolder(location);
            string filePath;
            // Each file type maps to one fixed name joined to the folder with a backslash. For
            // example, UseAdoNet in the user folder gives the user folder followed by
            // \USE_ADO.txt. An unlisted type throws.
            switch (_fileType)
            {
                case FileType.UseAdoNet:
                    filePath = folder + "\\USE_ADO.txt";
                    break;
                case FileType.DiApiConnectMethod:
                    filePath = folder + "\\DI_API_CONNECT_METHOD.txt";
                    break;

                case FileType.OverrideProcessMonitor:
                    filePath = folder + "\\OVERRIDE_PROCESS_MONITOR.txt";
                    break;

                case FileType.ExtendedLogStartup:
                    filePath = folder + "\\ENABLE_EXTENDED_STARTUP_LOGGING.txt";
                    break;

                case FileType.ExtendedLogBusinessLogic:
                    filePath = folder + "\\ENABLE_EXTENDED_BUSINESSLOGIC_LOGGING.txt";
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            return filePath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLocationFolder(FileLocation location)
        {
            string result;
            AddonData addonData = Addon.AddonData;
            // Returns an empty folder when AddonData is missing, which would produce a bare
            // \NAME.txt path. Each public method checks AddonData before reaching this point.
            if (addonData == null)
            {
                return string.Empty;
            }
            switch (location)
            {
                case FileLocation.UserFolder:
                    result = addonData.GetUserFolder();
                    break;

                case FileLocation.UserEventlogFolder:
                    result = addonData.GetUserEventlogFolder();
                    break;

                case FileLocation.UserCachedDataFolder:
                    result = addonData.GetUserCachedDataFolder();
                    break;

                case FileLocation.AddonDocumentationFolder:
                    result = addonData.GetAddonDocumentationFolder();
                    break;

                case FileLocation.AddonResourceFolder:
                    result = addonData.GetAddonResourceFolder();
                    break;

                case FileLocation.AddOnFolder:
                    result = addonData.GetAddonFolder();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("location");
            }
            return result;
        }
    }
}
