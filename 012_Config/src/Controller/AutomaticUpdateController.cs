/*
 * Decides at startup whether to show an update notice. CheckForUpdates compares the running
 * assembly version with the license's highest non-beta version and opens an UpdateForm only if
 * that version is newer, the current user has not excluded it, the user is covered by the
 * configured automatic-update user settings, and the active form is not modal. AddExcludedVersion
 * stores the current user and that version so that ShowForVersion suppresses the notice for them
 * afterwards.
 */
using System;
using System.Linq;
using Shared.Control;
using SBO;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;
using Config.Model;
using Config.View;

namespace Config.Controller
{
    internal class AutomaticUpdateController
    {
        public void CheckForUpdates(AddonData addonData)
        {
            try
            {
                Version currentVersion = addonData.AssemblyVersion;
                if (Addon.License != null)
                {
                    Version highestVersionNotInBeta = Addon.License.HighestVersionNotInBeta;
                    if (highestVersionNotInBeta != null && (highestVersionNotInBeta > currentVersion) &&
                        ShowForVersion(highestVersionNotInBeta) && !B1Form.ActiveForm.Modal)
                    {
                        new UpdateForm(DisplaySource.Startup);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the checks or in building the form is logged rather than thrown,
                // so startup goes on.
                Log.WriteDefaultLogEntry("Could not show Updatenotification window: " + ex, LogEntryType.Error);
            }
        }

        public void AddExcludedVersion()
        {
            string currentUsername = SBO.Enviroment.UserInformation.CurrentUser.Username;
            string version = Addon.License.HighestVersionNotInBeta.ToString();
            // The version is stored as its ToString text, the same form ShowForVersion compares
            // against.
            SBO.DI.B1UserTable.AddRecordWithGuidAsCode(new ExcludedVersion(currentUsername, version), true);
        }

        private bool ShowForVersion(Version version)
        {
            string user = SBO.Enviroment.UserInformation.CurrentUser.Username;
            // A match needs both the same username and exactly the same version text.
            if (GetAllExcludedVersions().Any(excludedVersion => excludedVersion.Username == user && excludedVersion.Version == version.ToString()))
            {
                return false;
            }
            Configuration config = ConfigurationController.GetConfiguration();
            // An empty user list means no one gets the notice; otherwise UserController decides
            // using the list and its settings.
            if (string.IsNullOrEmpty(config.AutomaticUpdateUsers) || !UserController.IsRelevantForUser(user, config.AutomaticUpdateUsers, config.AutomaticUpdateUserSettings))
            {
                return false;
            }

            return true;
        }

        private System.Collections.Generic.IEnumerable<ExcludedVersion> GetAllExcludedVersions()
        {
            // Reads every excluded-version record on each call; filtering happens in memory in
            // ShowForVersion.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<ExcludedVersion>().GetRecords();
        }
    }
}
