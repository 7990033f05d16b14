using SBO;
using Shared.Model;

namespace B1Dashboard.Model
{
    /// <summary>The dashboard's configuration row: which users get the dashboard at start-up.</summary>
    [B1Table("@GARRINEX_CONFIG")]
    public class Config : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_USR")]
        public string Users { get; set; }

        [B1Field("U_BOY_USRS")]
        public UserSetting UserSetting { get; set; }
    }
}
