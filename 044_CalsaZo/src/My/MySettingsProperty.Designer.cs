// These are some basic settings used by the project.

namespace CalsaZo.My
{
    [global::Microsoft.VisualBasic.HideModuleName()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal static class MySettingsProperty
    {

        [global::System.ComponentModel.Design.HelpKeyword("My.Settings")]
        internal static global::CalsaZo.My.MySettings Settings
        {
            get
            {
                return global::CalsaZo.My.MySettings.Default;
            }
        }
    }
}
