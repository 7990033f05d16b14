/*
 * Maps one dashboard row of a Business One user table, tying each property through B1Field to its
 * column.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_E7_DEVDASH")]
    public class DatabaseDashboard : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_ACTIVE")]
        public bool Active { get; set; }

        [B1Field("U_BOY_NAME")]
        public string Title { get; set; }

        [B1Field("U_BOY_IMGPATH")]
        public string ImagePath { get; set; }

        [B1Field("U_BOY_USR")]
        public string Users { get; set; }

        [B1Field("U_BOY_USRS")]
        public UserSetting UserSetting { get; set; }

        [B1Field("U_BOY_DBINFO")]
        public string DatabaseInformation { get; set; }


        /// <summary>
        /// Copies code into Name as well as Code, so both columns hold the same key; the argument
        /// order differs from Dashboard's constructor, where users comes before imagePath, and
        /// title, imagePath and users are all strings, so swapped arguments compile without error.
        /// </summary>
        public DatabaseDashboard(string code, bool active, string title, string imagePath, string users, UserSetting userSetting, string databaseInformation)
        {
            Code = code;
            Name = code;
            Active = active;
            Title = title;
            ImagePath = imagePath;
            Users = users;
            UserSetting = userSetting;
            DatabaseInformation = databaseInformation;
        }

        public DatabaseDashboard()
        {
        }
    }
}
