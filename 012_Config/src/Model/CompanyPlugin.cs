/*
 * Maps one row of the "@BOY_PLUGINS" user table to an object through the B1Table and B1Field
 * attributes. Each instance records one plugin enabled for the company: its plugin identifier, its
 * users and whether those users are included or excluded.
 */
using SBO;
using Shared.Model;

namespace Config.Model
{
    /// <summary>
    /// Each property is bound to one table column by its B1Field attribute. Code and Name are the
    /// standard columns of a user table; the others are user-defined fields.
    /// </summary>
    [B1Table("@BOY_PLUGINS")]
    public class CompanyPlugin : SBO.IB1Object
    {        
        public CompanyPlugin(string code, string name, string pluginIdentifier, string users, UserSetting userSetting)
        {
            Code = code;
            Name = name;
            PluginIdentifier = pluginIdentifier;
            Users = users;
            UserSettings = userSetting;
        }

        public CompanyPlugin()
        {
            
        }

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_PID")]
        public string PluginIdentifier { get; set; }

        [B1Field("U_BOY_USER")]
        public string Users { get; set; }

        [B1Field("U_BOY_USERSET")]
        public UserSetting UserSettings { get; set; }
    }
}
