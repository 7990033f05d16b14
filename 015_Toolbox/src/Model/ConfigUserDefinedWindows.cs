/*
 * Maps one row of the @BOY_TOOLBOX_UDW table, separate from the main settings table. The row holds
 * a window title, a Users string and a Shared.Model UserSetting value.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;

using Shared.Model;

namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_UDW")]
    public class ConfigUserDefinedWindows : IB1Object
    {
       [B1Field("U_BOY_TITLE")]
        public string Title { get; private set; }

        [B1Field("U_BOY_USERS")]
        public string Users { get; private set; }

        /// <summary>
        /// Only UserSetting can be changed after construction, and only from within the assembly.
        /// </summary>
        [B1Field("U_BOY_USETTINGS")]
        public UserSetting UserSetting { get; internal set; }
        
        public ConfigUserDefinedWindows()
        {
        }

        public ConfigUserDefinedWindows(string title, string users, UserSetting userSetting)
        {
            Title = title;
            Users = users;
            UserSetting = userSetting;
        }
    }
}
