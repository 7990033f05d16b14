/*
 * Opens the user selection dialog for dashboard startup users and writes the chosen users and user
 * setting back to the stored configuration. If the GARRINEX_CONFIG table is missing, it only shows
 * a status bar error. The callback updates the same config object that was loaded and passed in,
 * persists it, and asks the user to restart the add-on.
 */
using B1Dashboard.Control;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using Shared.Control;
using Shared.Model;
using SBO.DI.Metadata;
using Shared.View;
using SBO.UI;

namespace B1Dashboard.View
{
    public class SelectStartupUsersForm
    {
        public void OpenForm()
        {  
            if (!UserDefinedTables.ExistTable("GARRINEX_CONFIG"))
            {
                Notification.StatusbarError(Translation.YouNeedToActivateB1DashboardBeforeYouCanAccessTheDashboardUserSettings);
                return;
            }

            var configurationController = new ConfigurationController();
            var config = configurationController.GetConfig();

            new SelectUsersExForm(r => OnProcessSelectUsers(configurationController, config, r), config.Users, config.UserSetting);
        }

        private void OnProcessSelectUsers(ConfigurationController configurationController, Config config, SelectUserResult result)
        {
            config.Users = result.Users;
            config.UserSetting = result.UserSetting;

            configurationController.UpdateConfig(config);
            Notification.MessageBox(Translation.PleaseRestartTheAddonForTheUserSettingsToTakeAffect);
        }
    }
}
