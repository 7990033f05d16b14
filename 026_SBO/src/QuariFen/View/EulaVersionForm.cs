/*
 * Shows the add-on's end user licence agreement in a form and records the user's acceptance.
 * OpenForm reads Eula.txt from the add-on folder, builds or reloads the form through DesignForm,
 * and puts the agreement text and the four parts of the offered version into user datasources.
 * EventItem then routes the button presses. Accepting reads those parts back and saves them with
 * the current user's key through EulaVersionController, while cancelling asks for confirmation and
 * ends the process. The static _canClose flag links these paths, because closing the form is
 * refused until one of them sets it.
 */
using System;
using System.IO;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    public class EulaVersionForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_SBO_EULA";

        /// <summary>
        /// Static, so it is shared by every instance; once either choice sets it to true it stays
        /// true, and later closes of this form type are no longer blocked.
        /// </summary>
        private static bool _canClose;

        public EulaVersionForm(AddonData addonData) : base(addonData) { }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events for other form types get only the base handling.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed("BOY_3"))
                {
                    ConfirmEulaExit(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_2"))
                {
                    UpdateEulaVersion(eventForm);
                }
                //Gets here if X is used.
                else if (!_canClose && pVal.IsFormClosing())
                {
                    Notification.StatusbarError(SboTranslation.PleaseMakeAChoice);                                                                        
                    // Setting BubbleEvent to false cancels the close, so the window cannot be
                    // dismissed with X before a choice is made.
                    pVal.BubbleEvent = false;
                }
            }            
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ConfirmEulaExit(B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.ExitEulaWarning))
            {
                // Set before Close, so the closing event raised by Close is not cancelled by the
                // guard in EventItem.
                _canClose = true;
                eventForm.Close();
                // Ends the whole process with exit code -1 once the user confirms declining the
                // agreement.
                Environment.Exit(-1);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void UpdateEulaVersion(B1Form eventForm)
        {
            // The stored record is loaded first, so only its Version and User change before it is
            // written back.
            EulaVersion eulaVersion = EulaVersionController.GetEulaVersionFromDatabase(Addon.AddonData.ProductIdentifier);
            int major = eventForm.UserDatasources["BOY_5"].ValueAsInteger;
            int minor = eventForm.UserDatasources["BOY_6"].ValueAsInteger;
            int build = eventForm.UserDatasources["BOY_7"].ValueAsInteger;
            int revision = eventForm.UserDatasources["BOY_8"].ValueAsInteger;

            eulaVersion.Version = new Version(major,minor,build,revision);            
            eulaVersion.User = UserInformation.CurrentUser.InternalKey;

            EulaVersionController.UpdateEulaVersion(eulaVersion);

            // Same ordering as in ConfirmEulaExit: the flag must be true before Close, or the
            // closing event would be cancelled.
            _canClose = true;
            eventForm.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OpenForm(Version version)
        {         
            string eulaFilePath = Addon.AddonData.GetAddonFolder() + @"\Eula.txt";            
            // Nothing is opened when another modal form is in front, or when the add-on needs a
            // restart and the EULA file exists.
            if (ModalFormIsActive() || (Addon.RequiresRestart && File.Exists(eulaFilePath))) return;
            String eulaBody = File.ReadAllText(eulaFilePath);

            B1Form eulaForm = DesignForm();
            try
            {
                // Freezing holds back redraws while the fields are filled, and the finally block
                // unfreezes the form even if setup throws.
                eulaForm.Freeze();

                string addonName = Addon.AddonData.AddonHumanName;
                eulaForm.Title = string.Format("{0} ({1}) - {2} ", SboTranslation.EndUserLicenseAgreement, version, addonName);
                // Every occurrence of _ADDON_NAME_ in the file text is replaced with the add-on's
                // display name.
                eulaForm.UserDatasources["BOY_4"].ValueAsString = eulaBody.Replace("_ADDON_NAME_", addonName);
                eulaForm.UserDatasources["BOY_5"].ValueAsInteger = version.Major;
                eulaForm.UserDatasources["BOY_6"].ValueAsInteger = version.Minor;
                eulaForm.UserDatasources["BOY_7"].ValueAsInteger = version.Build;
                eulaForm.UserDatasources["BOY_8"].ValueAsInteger = version.Revision;
                eulaForm.Centrer();
            }
            finally
            {
                eulaForm.UnFreeze();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ModalFormIsActive()
        {
            // A failure to read the active form counts as a modal form, with a warning logged, so
            // OpenForm then shows nothing.
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error checking for modal form in EULA ({0})", ex.Message), LogEntryType.Warning);
                return true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static B1Form DesignForm()
        {
            // A form definition saved earlier is reused; the layout is built in code and saved
            // with SaveToXML only when none is found, so later calls take the first branch.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form("EULA", FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 800, 550, false);

                form.UserDatasources.Add("BOY_4", SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                // BOY_5 to BOY_8 hold major, minor, build and revision as short texts of length
                // 11, and are written and read as integers.
                form.UserDatasources.Add("BOY_5", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 11);
                form.UserDatasources.Add("BOY_6", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 11);
                form.UserDatasources.Add("BOY_7", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 11);
                form.UserDatasources.Add("BOY_8", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 11);

                B1EditText eulaText = form.EditTexts.AddTextArea("BOY_1", "EULA", "BOY_4", 765, 475, true);
                // Disabled so the agreement text can be read but not edited.
                eulaText.Enabled = false;
                eulaText.Move(5, 5);
                
                B1Button acceptButton = form.Buttons.AddOk("BOY_2", SboTranslation.IAccept, 120);
                B1Button cancelButton = form.Buttons.Add("BOY_3", SboTranslation.Cancel);

                cancelButton.PlaceRightTo(acceptButton, 3);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }
    }
}
