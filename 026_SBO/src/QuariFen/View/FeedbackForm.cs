/*
 * Asks the user whether the add-on may take part in the usability improvement program and saves
 * the answer. OpenForm builds or reloads the form through DesignForm unless a modal form is in
 * front, and EventItem reacts to its buttons. Yes and No set UseFeedbackSystem on the
 * configuration read from FeedbackController, write it back and close the form. The instance field
 * _canClose lets that close through, while closing with X before an answer is cancelled. A
 * separate button opens an external information page.
 */
using System;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    public class FeedbackForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_SBO_FEEDBACK";

        /// <summary>
        /// Per adapter instance, unlike the static flag in the EULA form, and never reset to false
        /// after an answer.
        /// </summary>
        private bool _canClose;

        public FeedbackForm(AddonData addonData) : base(addonData) { }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Handled in the before-action phase of the press.
                if (pVal.IsItemPressed("BOY_10",EventState.BeforeAction))
                {
                    var configuration = FeedbackController.GetConfiguration();
                    configuration.UseFeedbackSystem = true;
                    FeedbackController.UpdateConfiguration(configuration);
                    // Set before Close, so the closing event that Close raises passes the guard
                    // below.
                    _canClose = true;
                    // Any exception from Close is swallowed; the saved answer stands even if the
                    // form stays open.
                    try
                    {
                        eventForm.Close();
                    }
                    catch
                    {

                    }
                }
                else if (pVal.IsItemPressed("BOY_11",EventState.BeforeAction))
                {
                    var configuration = FeedbackController.GetConfiguration();
                    configuration.UseFeedbackSystem = false;
                    FeedbackController.UpdateConfiguration(configuration);
                    _canClose = true;
                    try
                    {
                        eventForm.Close();
                    }
                    catch
                    {

                    }                    
                }
                //Gets here if X is used.
                else if (!_canClose && pVal.IsFormClosing())
                {
                    Notification.StatusbarError(SboTranslation.PleaseSelectEitherYesOrNo);                    
                    // BubbleEvent false cancels the close, so the user must answer Yes or No.
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsItemPressed("BOY_9"))
                {
                    ExternalLauncher.Run("http://www.addon-vendor.example/sbo/uip/");
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OpenForm()
        {
            // Same rule as the EULA form: nothing opens while a modal form is active or the active
            // form cannot be read.
            if (ModalFormIsActive()) return;

            FeedbackController.GetConfiguration();                

            B1Form feedbackForm = DesignForm();
            feedbackForm.Title = Addon.AddonData.AddonHumanName + ": " + SboTranslation.UsabilityImprovementProgram;
            feedbackForm.Centrer();            
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ModalFormIsActive()
        {
            // A failure to read the active form counts as modal, with a warning logged, so
            // OpenForm does nothing.
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error checking for modal form in Feedback (" + ex.Message + ")",LogEntryType.Warning);
                return true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static B1Form DesignForm()
        {
            // A saved definition is reused; otherwise the layout is built once in code and stored
            // with SaveToXML.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(SboTranslation.UsabilityImprovementProgram, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 410, 165, false);

                B1StaticText caption1 = form.StaticTexts.Add("BOY_1", SboTranslation.TheUsabilityImprovementProgramUIPIsAnAnonymousProgramDesignedTo, 400);
                B1StaticText caption2 = form.StaticTexts.Add("BOY_2", string.Format(SboTranslation.CollectInformationAboutHowOurCustomersUse, Addon.AddonData.AddonHumanName), 400);
                B1StaticText caption3 = form.StaticTexts.Add("BOY_3", SboTranslation.ParticipationInTheUIPIsVoluntaryAndTheEndResultsAreSoftwareImprovements, 400);
                B1StaticText caption4 = form.StaticTexts.Add("BOY_4", SboTranslation.ToBetterMeetYourNeedsWouldYouLikeToParticipate, 400);
                form.Buttons.AddBottomRight("BOY_9", SboTranslation.MoreInformation, 100);
                caption1.Move(5,10);
                // Captions are stacked down from the top left, with caption3 placed at a larger
                // offset of 14 below caption2.
                caption2.PlaceBelow(caption1);
                caption3.PlaceBelow(caption2, 14);
                caption4.PlaceBelow(caption3);

                // BOY_10 and BOY_11 are the Yes and No buttons whose before-action presses
                // EventItem handles.
                form.Buttons.AddOk("BOY_10", SboTranslation.Yes);
                form.Buttons.AddCancel("BOY_11", SboTranslation.No);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();                                                    
            }


            return form;
        }                         
    }
}
