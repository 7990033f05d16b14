using SBO;

namespace B1Dashboard.Model
{
    /// <summary>A user's start-up choices (@GARRINEX_USERSET): show the widget area and the main menu.</summary>
    [B1Table("@GARRINEX_USERSET")]
    public class DashboardUserSetting : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_USERNAME")]
        public string Username { get; set; }

        [B1Field("U_BOY_SHOWDBONSTART")]
        public bool ShowWidgetAreaOnStartup { get; set; }

        [B1Field("U_BOY_SHOWMAINMENU")]
        public bool ShowMainMenuOnStartup { get; set; }
    }
}
