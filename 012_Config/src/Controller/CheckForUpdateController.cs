using Config.View;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using System;
using Translation = Config.LRF.Translation;

namespace Config.Controller
{
    public class CheckForUpdateController
    {
        private const string UrlToLicenseSystem = "http://license.example";

        public void CheckForUpdates(AddonData addonData)
        {
            Version currentVersion = addonData.AssemblyVersion;

            // Null means no license data could be obtained, so no version can be compared.
            Version latestSupportedVersion = Addon.License.HighestVersionNotInBeta;

            // If null - there is no contact
            if (latestSupportedVersion != null)
            {
                // Are there newer versions
                if (latestSupportedVersion > currentVersion)
                {
                    // The update form is only opened when the active form is not modal; otherwise
                    // nothing is shown at all.
                    if (!B1Form.ActiveForm.Modal)
                    {
                        new UpdateForm(DisplaySource.CheckForUpdates);
                    }
                }
                // Already latest version
                else
                {
                    Notification.MessageBox(string.Format(Translation.CheckForUpdateRunningLatest, addonData.AddonHumanName));
                }
            }
            // If AddonLicense could not be found - link them to the License System
            else
            {
                // Without license information the user is sent to the license system in the
                // browser instead.
                ExternalLauncher.Run(UrlToLicenseSystem);
            }
        }
    }
}
