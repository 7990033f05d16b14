/*
 * Collects facts about the current user and machine once, in its constructor, and renders them as
 * a user XML element. The facts are the user code, the highest installed .NET version, the OS
 * version, the cockpit and super-user flags, the primary screen resolution and the UI language.
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{
    public class UserController
    {
        private readonly User _user;

        public UserController()
        {
            //DotNetFrameworkVersion
            var version = "v0.0";
            // The version stays "v0.0" when the lookup returns null or throws.
            try
            {
                var ver = DotNetFrameworkVersion.GetHighestInstalledVersion();
                if (ver != null)
                {
                    version = ver;
                }
            }
            catch
            {
                
            }


            //language
            var language = "Unknown";
            // The running language is read only when a UI connection exists; otherwise the element
            // says Unknown.
            if (Addon.AddonData.ConnectedToUi)
            {
                language = Addon.CurrentRunningLanguage.ToString();
            }

            // Built from the primary monitor's width and height, for example "1920x1080".
            var resultion = SystemInformation.PrimaryMonitorSize.Width + "x" + SystemInformation.PrimaryMonitorSize.Height;

            _user = new User(UserInformation.CurrentUser.Username, version, System.Environment.OSVersion.Version.ToString(), UserInformation.CurrentUser.HasCockpitEnabled, resultion, language, UserInformation.CurrentUser.IsSuperUser);            
        }

        public XElement GetAsXElement()
        {            
            var userElement = new XElement("user");            
            userElement.Add(new XElement("userCode", _user.UserCode));
            userElement.Add(new XElement("dotNetVersionNumber", _user.DotNetVersionNumber));
            userElement.Add(new XElement("osVersionNumber", _user.OsVersionNumber));
            // Booleans are written as Y or N, the same as in the other feedback elements.
            userElement.Add(new XElement("cockPit", _user.CockPit ? "Y" : "N"));
            userElement.Add(new XElement("resolution", _user.Resolution));
            userElement.Add(new XElement("language", _user.Language));

            userElement.Add(new XElement("superUser", _user.SuperUser ? "Y" : "N"));            

            return userElement;
        }
    }
}
