/*
 * Loads one user's start-up setting row and writes it back, choosing between adding and updating
 * by whether the object already has a Code. An object returned by GetUserSetting can be passed
 * straight to SaveUserSetting: for a user without a row it has no Code, so the first save adds the
 * row and keeps the new Code on the object, and later saves of that object update the row.
 */
using System.Linq;
using B1Dashboard.Model;
using SBO.DataAccess;

namespace B1Dashboard.Control
{
    /// <summary>Reads and writes one user's start-up settings.</summary>
    public class UserSettingsController
    {
        private readonly string _username;

        public UserSettingsController(string username)
        {
            _username = username;
        }

        /// <summary>The stored setting; a user without one gets the widget area and the main menu shown.</summary>
        public DashboardUserSetting GetUserSetting()
        {
            // When several rows carry the same username, the first one returned is used.
            var stored = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DashboardUserSetting>()
                .GetRecords().FirstOrDefault(x => x.Username == _username);
            return stored ?? new DashboardUserSetting { Username = _username, ShowWidgetAreaOnStartup = true, ShowMainMenuOnStartup = true };
        }

        public void SaveUserSetting(DashboardUserSetting setting)
        {
            var userTable = DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable;
            // An empty Code means the row was never stored; the key returned by AddRecord is kept
            // so a second save updates instead of adding again.
            if (string.IsNullOrEmpty(setting.Code))
            {
                setting.Code = userTable.AddRecord(setting);
            }
            else
            {
                userTable.UpdateRecord(setting);
            }
        }
    }
}
