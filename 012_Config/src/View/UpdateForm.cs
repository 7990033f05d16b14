/*
 * Shows a notice that a newer version is available, with that version's changelog fetched over
 * HTTP into a read-only text area. The constructor designs or loads the layout, then fills the
 * version caption and the changelog while the form is frozen and centers it. The Download button
 * opens the vendor's download page. The do-not-notify button tells AutomaticUpdateController to
 * exclude this version. What OK does depends on the DisplaySource the form was opened with.
 */
using System;
using System.IO;
using System.Net;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using B1Button = SBO.UI.FormItems.B1Button;
using ModuleFormAdapterEx = SBO.QuariFen.ModuleFormAdapterEx;

namespace Config.View
{
    /// <summary>
    /// The attribute repeats FormType and names ItemPressed as the event type for this form.
    /// </summary>
    [B1Form("BOY_B1UP_UPDATE", B1EventTypes.ItemPressed)]
    public class UpdateForm : ModuleFormAdapterEx
    {
        #region Inner classes

        private struct Button
        {
            public const string Download = "BOY_5";
            public const string Ok = "BOY_6";
            public const string DoNotNotifyAgainForThisVersion = "BOY_B1";
        }

        private struct EditText
        {
            public const string ChangeLog = "BOY_3";
        }

        private struct StaticText
        {
            public const string Available = "BOY_1";
            public const string ChangeLog = "BOY_2";
            public const string DisableThisNotification = "BOY_7";
        }
        
        private struct UserdataSource
        {
            public const string ChangeLog = "BOY_4";
        }
        #endregion

        #region Consts and fields

        public const string FormType = "BOY_B1UP_UPDATE";
        private const string UrlToDownloadLatestVersion = "http://www.vendor.example/sbo";

        /// <summary>
        /// Decides in ShowFormAgain whether OK first asks about showing the notice again (startup)
        /// or simply closes (manual update check).
        /// </summary>
        private readonly DisplaySource _displaySource;
        private readonly Controller.AutomaticUpdateController _automaticUpdateController;

        #endregion

        #region Constructor and initial setup

        /// <summary>
        /// DesignForm must run before DefButton and the caption are set, because it creates or
        /// loads the items those lines address.
        /// </summary>
        public UpdateForm(DisplaySource displaySource) : base(LRF.Translation.SoftwareUpdate, BoFormBorderStyle.fbs_FixedNoTitle, 1000, 475)
        {
            _displaySource = displaySource;
            _automaticUpdateController = new Controller.AutomaticUpdateController();
            DesignForm();

            DefButton = Button.Ok;

            using (Freeze())
            {
                GetVersionHistory();
                // ToString(4) formats four version components; GetVersionHistory uses the same
                // text to name the changelog file.
                StaticTexts[StaticText.Available].Caption = string.Format(LRF.Translation.NewUpdateAvailableForB1UPVersion,
                    Addon.License.HighestVersionNotInBeta.ToString(4));
                Centrer();
            }
        }

        #endregion

        #region Events

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.Download))
            {
                ExternalLauncher.Run(UrlToDownloadLatestVersion);
                return;
            }

            if (pVal.IsItemPressed(Button.Ok))
            {
                ShowFormAgain();
                return;
            }

            // Excludes the version and closes without the prompt that OK shows at startup.
            if (pVal.IsItemPressed(Button.DoNotNotifyAgainForThisVersion))
            {
                _automaticUpdateController.AddExcludedVersion();
                Close();
            }
        }

        /// <summary>
        /// When opened at startup, answering no to the prompt adds the version to the excluded
        /// list, and the form closes either way. From a manual check it just closes. Any other
        /// DisplaySource value throws.
        /// </summary>
        private void ShowFormAgain()
        {
            switch (_displaySource)
            {
                case DisplaySource.Startup:
                    if (!SBO.UI.Notification.Prompt(Config.LRF.Translation.ShowUpdateFormAgain))
                    {
                       _automaticUpdateController.AddExcludedVersion();                        
                    }               
                    Close();
                    break;
                case DisplaySource.CheckForUpdates:
                    Close();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Downloads the changelog file named after the highest non-beta version. Any failure is
        /// logged and replaced by a translated fallback text, so the form still opens without
        /// network access.
        /// </summary>
        private void GetVersionHistory()
        {
            try
            {
                var content = GetContent("http://www.vendor.example/sbo/history/" + Addon.License.HighestVersionNotInBeta.ToString(4) + ".txt");
                UserDatasources[UserdataSource.ChangeLog].ValueAsString = content;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(ex.ToString());
                UserDatasources[UserdataSource.ChangeLog].ValueAsString = Config.LRF.Translation.CouldNotDisplayTheChangelog;
            }
        }


        /// <summary>
        /// Sends a single request with a 30-second timeout, through the proxy when
        /// Proxy.GetWebProxy returns one. It reads and trims the whole body. Request and read
        /// errors propagate to GetVersionHistory.
        /// </summary>
        private static string GetContent(string url)
        {
            var urlRequest = (HttpWebRequest)WebRequest.Create(url);
            urlRequest.Timeout = 30000;
            var webProxy = Proxy.GetWebProxy();
            if (webProxy != null)
                urlRequest.Proxy = webProxy;
            var getResponse = (HttpWebResponse)urlRequest.GetResponse();
            var dataStream = new StreamReader(getResponse.GetResponseStream());
            var content = dataStream.ReadToEnd().Trim();
            getResponse.Close();
            return content;
        }

        /// <summary>
        /// Does nothing when the layout came from XML. Otherwise it creates the long-text user data
        /// source behind the changelog text area, adds the captions and buttons, and saves the
        /// layout so later openings load it. The Available caption starts empty because the
        /// constructor fills it with the version.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
                return;

            UserDatasources.Add(UserdataSource.ChangeLog, BoDataType.dt_LONG_TEXT);

            var availbleStatic = StaticTexts.Add(StaticText.Available, string.Empty, 600);
            availbleStatic.TextStyle = BoTextStyle.ts_BOLD;
            var changeLogStatic = StaticTexts.Add(StaticText.ChangeLog, Config.LRF.Translation.Changelog, 600);
            var disableNotificationText = StaticTexts.Add(StaticText.DisableThisNotification, LRF.Translation.ToDisableThisNotificationPleaseNavigateToTheOptionsTabInTheB1UsabilityConfig, 600);
            disableNotificationText.ForeColorEx = System.Drawing.Color.Maroon;

            var textArea = EditTexts.AddTextArea(EditText.ChangeLog, Config.LRF.Translation.Changelog, UserdataSource.ChangeLog , 975, 356);
            var doNotNotifyButton = Buttons.Add(Button.DoNotNotifyAgainForThisVersion, Config.LRF.Translation.DoNotNotifyMeAgainForThisVersion, 200);

            // Disabling the text area keeps the changelog read-only.
            textArea.Enabled = false;

            availbleStatic.Move(5, 5);
            changeLogStatic.PlaceBelow(availbleStatic);
            textArea.PlaceBelow(changeLogStatic);

            var downloadButton = Buttons.AddBottomRight(Button.Download, Config.LRF.Translation.Download, 170);
            // The do-not-notify button is placed after Download exists, because it is positioned
            // to its left.
            doNotNotifyButton.PlaceLeftTo(downloadButton);
            disableNotificationText.PlaceBelow(textArea);
            Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            Buttons.AddCancel();

            SaveToXML();
        }

        #endregion

        #region IHelpText

        /// <summary>
        /// The empty topic id replaces whatever topic the base handler set.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = string.Empty;
        }
        #endregion
    }
}
