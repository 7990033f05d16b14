/*
 * Carries one dashboard in memory: the same values as DatabaseDashboard without Name, plus the
 * dashboard XML, and with no table mapping.
 */
using SBO.QuariFen.Model;

namespace Shared.Model
{
    public class Dashboard
    {
        public string Code { get;  }

        public bool Active { get;  }
        
        public string Title { get;  }
        
        /// <summary>
        /// Users and UserSetting can be changed only inside this class, DashboardXml and
        /// DatabaseInformation by any caller; the other properties are fixed once constructed.
        /// </summary>
        public string Users { get; private set; }

        public UserSetting UserSetting { get; private set; }

        public string ImagePath { get;  }

        public string DashboardXml { get; set; }

        public string DatabaseInformation { get; set; }

        public Dashboard(string code, bool active, string title, string users, UserSetting userSetting, string imagePath, string dashboardXml, string databaseInformation)
        {
            Code = code;
            Active = active;
            Title = title;
            Users = users;
            UserSetting = userSetting;
            ImagePath = imagePath;
            DashboardXml = dashboardXml;
            DatabaseInformation = databaseInformation;
        }
    }
}
