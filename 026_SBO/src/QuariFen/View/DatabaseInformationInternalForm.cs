/*
 * Builds, or reloads from saved XML, a fixed-size dialog for the database credentials the add-on
 * uses, fills it from DatabaseInformationController and handles its item presses. OpenForm loads
 * the stored username and password into user datasources BOY_5 and BOY_6. It also writes "W" or
 * "U" into BOY_9, the datasource both option buttons are bound to, and enables or disables the
 * edit texts to match. On a HANA connection the Windows option is hidden and username and password
 * are forced. EventItem sends the Test Connection button to TestConnection and button "1" in
 * update mode to SetDatabaseInformation, which saves through the controller and closes the form.
 */
#region

using System;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

#endregion

namespace SBO.QuariFen.View
{
    /// <summary>
    /// All form work is done by static helpers that receive the form as a parameter, so no
    /// per-instance state is kept between events.
    /// </summary>
    public class DatabaseInformationInternalForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves both as the key for the saved XML design in DesignForm and as the filter that
        /// makes EventItem ignore events from other forms.
        /// </summary>
        public const string FormType = "BOY_SBO_DBIFI";

        public DatabaseInformationInternalForm(AddonData addonData)
            : base(addonData)
        {
        }

        public static void OpenForm()
        {
            var form = DesignForm();

            try
            {
                // The form stays frozen while datasources and item states change, and the finally
                // block unfreezes it even if the controller call throws.
                form.Freeze();

                var databaseInformation = DatabaseInformationController.GetDatabaseInformation();
                form.UserDatasources["BOY_5"].ValueAsString = databaseInformation.DatabaseUsername;
                form.UserDatasources["BOY_6"].ValueAsString = databaseInformation.DatabasePassword;

                // With HANA only username and password authentication is offered, so the Windows
                // option is hidden and the stored UseIntegratedSecurity flag is ignored.
                if (Addon.IsHanaConnection)
                {
                    form.OptionBtns["BOY_10"].Visible = false;
                    form.UserDatasources["BOY_9"].ValueAsString = "U";
                    SwithToUsernameAndPassword(form);
                }
                else
                {
                    if (databaseInformation.UseIntegratedSecurity)
                    {
                        form.UserDatasources["BOY_9"].ValueAsString = "W";
                        SwithToWindowsAuthentication(form);
                    }
                    else
                    {
                        form.UserDatasources["BOY_9"].ValueAsString = "U";
                        SwithToUsernameAndPassword(form);
                    }
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// When GetFromXml finds a saved design it is returned as is and none of the layout below
        /// runs. Otherwise the form is built and SaveToXML is called, so later calls take the first
        /// path and layout changes here only apply where no saved design is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(SboTranslation.DatabaseInformation, FormType,
                                  BoFormBorderStyle.fbs_Fixed, 330, 140, autoButtons: true);
                form.UserDatasources.Add("BOY_5", BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add("BOY_6", BoDataType.dt_SHORT_TEXT, 254);
                // One character is enough because BOY_9 only ever holds "W" or "U".
                form.UserDatasources.Add("BOY_9", BoDataType.dt_SHORT_TEXT, 1);

                var usernameLabel = form.StaticTexts.Add("BOY_1", SboTranslation.Username);
                var passwordLabel = form.StaticTexts.Add("BOY_2", SboTranslation.Password);
                var usernameEdit = form.EditTexts.Add("BOY_3", SboTranslation.Username, "BOY_5", 150);
                var passwordEdit = form.EditTexts.Add("BOY_4", SboTranslation.Password, "BOY_6", 150);
                passwordEdit.IsPassword = true;
                // This off-screen edit exists only as a focus target, used when both visible edit
                // texts are disabled, and it is last in the tab order.
                var focusDummyItem = form.EditTexts.Add("BOY_12", "Dummy item for focus");
                focusDummyItem.MoveOffScreen();
                var windowsAuthentication = form.OptionBtns.Add("BOY_10", "Use Windows Authentication", "BOY_9",
                                                                String.Empty);
                windowsAuthentication.Width = 300;
                var usernamePasswordAuthentication = form.OptionBtns.Add("BOY_11",
                                                                         "Use the following User Name and Password",
                                                                         "BOY_9",
                                                                         "BOY_10");
                usernamePasswordAuthentication.Width = 300;
                // Both buttons write into BOY_9, "W" for Windows and "U" for username and
                // password, matching the values OpenForm assigns directly.
                windowsAuthentication.ValOn = "W";
                windowsAuthentication.ValOff = "U";
                usernamePasswordAuthentication.ValOn = "U";
                usernamePasswordAuthentication.ValOff = "W";
                form.Buttons.AddBottomRight("BOY_7", SboTranslation.TestConnection, 100);

                // Positions depend on each other: the Windows option sits at (5,5), the second
                // option goes below it, and the username label goes below that, indented by 20,
                // before PlaceItems lays out the labels and edits in two columns.
                windowsAuthentication.Move(5, 5);
                usernamePasswordAuthentication.PlaceBelow(windowsAuthentication);
                usernameLabel.PlaceBelow(usernamePasswordAuthentication);
                usernameLabel.Move(20, 0);
                form.PlaceItems(2, true, usernameLabel, usernameEdit, passwordLabel, passwordEdit);

                form.SetTabOrder(usernameEdit, passwordEdit, focusDummyItem);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Both buttons are caught before the action so that their handlers can set
                // BubbleEvent to false and cancel the default processing.
                if (pVal.IsItemPressed("BOY_7", EventState.BeforeAction))
                {
                    TestConnection(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE,
                                            EventState.BeforeAction))
                {
                    SetDatabaseInformation(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("BOY_10"))
                {
                    SwithToWindowsAuthentication(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_11"))
                {
                    SwithToUsernameAndPassword(eventForm);
                }
            }
        }

        /// <summary>
        /// The focus move happens before the edits are disabled.
        /// </summary>
        private static void SwithToWindowsAuthentication(B1Form eventForm)
        {
            //Must do this, otherwise there is a bug in the crystal preview form, where the edit texts are still focused 
            //even though they are disabled and the keyboard events are send to them
            eventForm.EditTexts["BOY_12"].Focus();

            eventForm.EditTexts["BOY_3"].Enabled = false;
            eventForm.EditTexts["BOY_4"].Enabled = false;
        }

        /// <summary>
        /// Focus goes to the username edit so typing can start at once.
        /// </summary>
        private static void SwithToUsernameAndPassword(B1Form eventForm)
        {
            var usernamePasswordAuthentication = eventForm.EditTexts["BOY_3"];
            usernamePasswordAuthentication.Enabled = true;
            eventForm.EditTexts["BOY_4"].Enabled = true;
            usernamePasswordAuthentication.Focus();
        }

        /// <summary>
        /// The Windows flag is read from the Selected state of option BOY_10 rather than from
        /// BOY_9. BubbleEvent is cleared, so the default handling of button "1" is cancelled, and
        /// the form closes itself after the controller has stored the values.
        /// </summary>
        private static void SetDatabaseInformation(B1ItemEvent pVal, B1Form eventForm)
        {
            var username = eventForm.UserDatasources["BOY_5"].ValueAsString;
            var password = eventForm.UserDatasources["BOY_6"].ValueAsString;
            var windows = eventForm.OptionBtns["BOY_10"].Selected;

            DatabaseInformationController.SetDatabaseInformation(username, password, windows);

            pVal.BubbleEvent = false;
            eventForm.Close();
            Notification.StatusbarSuccess(SboTranslation.DatabaseInformationSaved);
        }

        /// <summary>
        /// Nothing is saved here. The entered values are combined with the add-on's current server,
        /// database name and database type, and only the outcome is shown.
        /// </summary>
        private static void TestConnection(B1ItemEvent pVal, B1Form eventForm)
        {
            pVal.BubbleEvent = false;
            var username = eventForm.UserDatasources["BOY_5"].ValueAsString;
            var password = eventForm.UserDatasources["BOY_6"].ValueAsString;
            var windows = eventForm.OptionBtns["BOY_10"].Selected;

            var connectionResult =
                DatabaseInformationController.CanConnect(new DatabaseInformation(username, password, windows,
                                                                                 Addon.CurrentServerName,
                                                                                 Addon.CurrentDatabaseName,
                                                                                 Addon.CurrentDatabaseType));

            // On failure, String.Format places the controller's error message into the translated
            // CouldNotConnect text.
            Notification.MessageBox(
                connectionResult.CanConnect
                    ? SboTranslation.ConnectedSuccessfully
                    : String.Format(SboTranslation.CouldNotConnect, connectionResult.ErrorMessage));
        }
    }
}
