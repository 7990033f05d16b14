/*
 * Keeps a plugin's folder in the user area in step with the copy stored in the database.
 * CheckPlugin takes one of three paths. A missing folder gets a fresh extraction. An unreadable
 * registration XML goes to FixCorruptPlugin for re-extraction. A version that differs from the
 * database re-extracts only after CheckForFileLockAndUnlock has dealt with processes holding the
 * plugin's first DLL. Each extraction loads the zip bytes from the database, unpacks them through
 * PluginZipController and then calls ResetXml on the shared ResetXmlController.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Config.Controller.Plugin
{
    internal class ExtractionController
    {
        private readonly ResetXmlController _resetXmlController;

        public ExtractionController()
        {
            _resetXmlController = new ResetXmlController();
        }

        /// <summary>
        ///     If the plugin's folder does not exist on the client, it is extracted
        ///     If the plugin folder does exist then it reads the reg xml from the client.
        ///     If the deserialization fails, then the plugin is extracted again,
        ///     else if the version does not match then it extracts the new version.
        /// </summary>
        public void CheckPlugin(Model.DatabasePlugin dbPlugin)
        {
            if (!Directory.Exists(PluginHelperController.GetPluginFolder(dbPlugin)))
            {
                SBO.UI.Notification.StatusbarWarning(LRF.Translation.ExtractingToUserFolder, dbPlugin.Name);
                PluginZipController.ExtractPluginToUserFolder(dbPlugin.Identifier,
                                                              VelreVikDatabaseController.GetBinaryFromPluginIdentifier(
                                                                  dbPlugin.Identifier));
                _resetXmlController.ResetXml();
            }
            else
            {
                var clientPluginXml = PluginHelperController.GetRegistrationXml(dbPlugin);
                if (clientPluginXml != null)
                {
                    // The test is inequality, so a local version older or newer than the database
                    // one is replaced. Because && short-circuits, the lock check and its prompts
                    // run only when the versions differ, and a false result leaves the local copy
                    // untouched.
                    if (dbPlugin.Version != new Version(clientPluginXml.PluginVersion) &&
                        CheckForFileLockAndUnlock(dbPlugin))
                    {
                        SBO.UI.Notification.StatusbarWarning(LRF.Translation.
                                                                 ANewerVersionOfIsInTheDatabaseUpdatingLocalVersionToMatchDatabaseVersion,
                                                             dbPlugin.Name);

                        PluginZipController.ExtractPluginToUserFolder(dbPlugin.Identifier,
                                                                      VelreVikDatabaseController.
                                                                          GetBinaryFromPluginIdentifier(
                                                                              dbPlugin.Identifier));
                        _resetXmlController.ResetXml();
                    }
                }
                else
                {
                    // A null from GetRegistrationXml is treated as an unreadable plugin, so it is
                    // re-extracted whatever its version.
                    FixCorruptPlugin(dbPlugin);
                }
            }
        }

        public void FixCorruptPlugin(Model.DatabasePlugin dbPlugin)
        {
            SBO.UI.Notification.StatusbarWarning(LRF.Translation.APluginIsCorruptExtractingANewVersion, dbPlugin.Name);
            PluginZipController.ExtractPluginToUserFolder(dbPlugin.Identifier,
                                                          VelreVikDatabaseController.GetBinaryFromPluginIdentifier(
                                                              dbPlugin.Identifier));
            _resetXmlController.ResetXml();
        }

        /// <summary>
        /// Returns false only when the user declines to close a listed process. In every other case
        /// it returns true, including when no DLL path is found or the file still exists
        /// afterwards.
        /// </summary>
        private bool CheckForFileLockAndUnlock(Model.DatabasePlugin dbPlugin)
        {
            // Only the first path from GetDllsPath is probed. With no paths, nothing is checked.
            var mainDll = PluginHelperController.GetDllsPath(dbPlugin).FirstOrDefault();
            if (mainDll != null)
            {
                var errorMessage = string.Format(LRF.Translation.
                                                     CannotUpgradeThisMayCauseCorruptedDataAsYouAreNotRunningTheNewestVersionOfThePlugin,
                                                 dbPlugin.Name);

                if (GetProcessesLockingDll(mainDll).Count != 0)
                {
                    // Polls at most 10 times, one second apart. Each poll calls
                    // GetProcessesLockingDll, which itself tries to delete the DLL.
                    for (var i = 0; GetProcessesLockingDll(mainDll).Count != 0 && (i != 10); i++)
                    {
                        Thread.Sleep(1000);
                    }
                }

                // The list is fetched again, so processes that ended during the wait are not
                // prompted for.
                foreach (var process in GetProcessesLockingDll(mainDll))
                {
                    if (SBO.UI.Notification.Prompt(
                        string.Format(LRF.Translation.
                                          ExeIsLockingCannotUpgradeWhileFilesAreLockedCloseTheProcessAndContinueUpgrading,
                                      process.ProcessName, dbPlugin.Dlls, dbPlugin.Name)))
                    {
                        try
                        {
                            // Kill, the five second pause and the delete share one try with an
                            // empty catch, so a failure at any step is ignored and the loop goes
                            // on.
                            process.Kill();
                            Thread.Sleep(5000);
                            File.Delete(mainDll);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        SBO.UI.Notification.MessageBox(errorMessage);
                        return false;
                    }
                }

                // The file still exists only if every delete attempt failed. The user is told, but
                // the method still returns true.
                if (File.Exists(mainDll))
                {
                    SBO.UI.Notification.MessageBox(LRF.Translation.CouldNotUnlockTheFiles, errorMessage);
                }
            }

            return true;
        }

        /// <summary>
        /// Uses deletion as the lock test: if File.Delete succeeds, the DLL is gone and an empty
        /// list comes back, so calling this removes the file as a side effect.
        /// </summary>
        private List<Process> GetProcessesLockingDll(string dllPath)
        {
            var lockingProcesses = new List<Process>();

            try
            {
                File.Delete(dllPath);
                return lockingProcesses;
            }
            catch
            {
                // On failure it collects every other process whose main module is named
                // ProductIdentifier plus .exe, leaving out the current process by Id.
                var processes = Process.GetProcesses();
                var elrovexProccessId = Process.GetCurrentProcess().Id;

                foreach (var process in processes)
                {
                    // Processes whose MainModule cannot be read are skipped by the empty catch.
                    try
                    {
                        if (process.MainModule.ModuleName == SBO.QuariFen.Addon.AddonData.ProductIdentifier + ".exe" &&
                            process.Id != elrovexProccessId)
                        {
                            lockingProcesses.Add(process);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return lockingProcesses;
        }
    }
}
