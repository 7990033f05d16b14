/*
 * Imports a zipped plugin file into the database. RegisterPlugin unpacks the file to a temp
 * folder, reads Reg.xml through GetRegistrationXml and checks it with ValidatePluginXml. It
 * rejects a plugin whose version equals the one already stored under the same identifier, and
 * otherwise passes the original zip bytes to AddOrUpdatePlugin. Results are reported on the status
 * bar, and the temp folder is removed on the success path and on the final failure path.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Elderix.Zip.Control;

namespace Config.Controller.Plugin
{
    public class RegistrationAndUploadController
    {
        public static bool RegisterPlugin(string file)
        {
            var compressedPlugin = File.ReadAllBytes(file);
            var tempExtractedPluginFolder = ZipController.UnzipToTempFolder(compressedPlugin);
            // Reg.xml must sit at the root of the archive. A Reg.xml inside a subfolder is not
            // found, and the plugin is rejected.
            var regXmlPath = tempExtractedPluginFolder + "\\Reg.xml";

            if (File.Exists(regXmlPath))
            {
                var registrationXml = GetRegistrationXml(regXmlPath);
                if (ValidatePluginXml(registrationXml))
                {
                    SBO.UI.Notification.StatusbarWarning(LRF.Translation.ImportingPluginToTheDatabase);
                    // PluginVersion and ParentMinVersion go through new Version, which throws on
                    // empty or malformed text. For Elderix plugins, ValidatePluginXml skipped
                    // ParentMinVersion, so this is the first place it is parsed.
                    var newPlugin = new Model.DatabasePlugin(registrationXml.PluginIdentifier, registrationXml.PluginName,
                                                            registrationXml.PluginDescription, registrationXml.PluginMoreInformation,
                                                            registrationXml.PluginDlls, new Version(registrationXml.PluginVersion),
                                                            new Version(registrationXml.ParentMinVersion), registrationXml.PartnerName, registrationXml.PartnerEmail, registrationXml.IsElderixPlugin, registrationXml.PluginRequireLicense,registrationXml.Is64BitPlugin);

                    var pluginAlreadyInDatabase = VelreVikDatabaseController.IsPluginInDatabase(newPlugin);

                    if (pluginAlreadyInDatabase)
                    {
                        var existingPluginInDatabase = VelreVikDatabaseController.GetAllPlugins()
                                                                                  .FirstOrDefault(
                                                                                      x =>
                                                                                      x.Identifier ==
                                                                                      newPlugin.Identifier);

                        // Only an equal version blocks registration. A lower or higher version
                        // than the stored one is passed on to AddOrUpdatePlugin.
                        if (existingPluginInDatabase != null && existingPluginInDatabase.Version == newPlugin.Version)
                        {
                            SBO.UI.Notification.StatusbarError(
                                LRF.Translation.PluginIsSameVersionAsTheExistingOneCurrentlyInTheDatabasePluginNotRegistrated);
                            return false;
                        }
                    }

                    // The original zip bytes read from the file are passed, not the extracted
                    // files.
                    VelreVikDatabaseController.AddOrUpdatePlugin(newPlugin, compressedPlugin);

                    SBO.UI.Notification.StatusbarSuccess(pluginAlreadyInDatabase
                                                             ? string.Format(
                                                                 LRF.Translation.
                                                                     PluginUpgradedSuccessfullyPleaseRestartForTheChangesToTakeAffect,
                                                                 SBO.QuariFen.Addon.AddonData.AddonHumanName)
                                                             : LRF.Translation.PluginAddedToDatabase);

                    RemoveTempPluginFolder(tempExtractedPluginFolder);

                    return true;
                }
            }
            else
            {
                SBO.UI.Notification.StatusbarError(
                    LRF.Translation.PluginDoesNoContainRegXmlInvalidPluginStructurePluginNotRegistrated);
            }

            RemoveTempPluginFolder(tempExtractedPluginFolder);
            return false;
        }

        /// <summary>
        /// Deletes recursively and skips a folder that no longer exists.
        /// </summary>
        private static void RemoveTempPluginFolder(string tempExtractedPluginFolder)
        {
            if (Directory.Exists(tempExtractedPluginFolder))
            {
                Directory.Delete(tempExtractedPluginFolder, true);
            }
        }

        /// <summary>
        /// Null, as returned for an unreadable Reg.xml, fails. Plugins flagged IsElderixPlugin skip
        /// the version check. Others need the configured version to be at least ParentMinVersion:
        /// configured 2.3.0 against required 2.1 passes, while 2.0.9 against 2.1 fails and shows a
        /// message box.
        /// </summary>
        private static bool ValidatePluginXml(Model.PluginRegistrationXml registrationXml)
        {
            if (registrationXml != null)
            {
                if (registrationXml.IsElderixPlugin)
                {
                    return true;
                }

                var currentVersion = new Version(Controller.ConfigurationController.GetConfiguration().Version);
                var requiredVersion = new Version(registrationXml.ParentMinVersion);

                if (currentVersion >= requiredVersion)
                {
                    return true;
                }

                SBO.UI.Notification.MessageBox(string.Format(LRF.Translation.
                                                                 ThisPluginRequiresWithAMinimumVersionOfCurrentVersionIsNotSupportedPleaseUpgradeAndTryAgain,
                                                             SBO.QuariFen.Addon.AddonData.AddonHumanName, requiredVersion,
                                                             currentVersion, Environment.NewLine));
            }

            return false;
        }

        /// <summary>
        /// Returns null instead of throwing on any failure, such as a missing file or XML that does
        /// not match PluginRegistrationXml, after showing the exception on the status bar.
        /// </summary>
        public static Model.PluginRegistrationXml GetRegistrationXml(string filename)
        {
            FileStream xmlPluginFileStream = null;
            Model.PluginRegistrationXml pluginRegistrationXml;
            try
            {
                var serializer = new XmlSerializer(typeof(Model.PluginRegistrationXml));
                xmlPluginFileStream = new FileStream(filename, FileMode.Open);
                pluginRegistrationXml = (Model.PluginRegistrationXml)serializer.Deserialize(xmlPluginFileStream);
            }
            catch (Exception exception)
            {
                SBO.UI.Notification.StatusbarError(
                    LRF.Translation.CouldNotDeserializeTheRegistrationXmlCorruptPlugin, exception);

                return null;
            }
            finally
            {
                // Runs on both success and failure, so the Reg.xml handle is released before the
                // temp folder is deleted.
                if (xmlPluginFileStream != null)
                {
                    xmlPluginFileStream.Close();
                }
            }

            return pluginRegistrationXml;
        }
    }
}
