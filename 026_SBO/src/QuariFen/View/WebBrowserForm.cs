/*
 * Opens WebBrowser views inside an SAP Business One form of type BOY_SBO_WEBFORM and forwards that
 * form's resize, activate and close events to the DotNetForm registered under the same unique id.
 * The OpenForm overloads create a WebBrowser and pass it the form type, title, size, border,
 * position and state. The YouTube helper fixes a 655 by 519 window that is borderless, centered,
 * restored and untitled.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using System.Runtime.CompilerServices;
using SBO.QuariFen.Model;
using static SBO.QuariFen.LRF.SboTranslation;

namespace SBO.QuariFen.View
{
    public class WebBrowserForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_SBO_WEBFORM";
        #endregion
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WebBrowserForm(AddonData addonData) : base(addonData)
        {
        }

        #endregion
        #region Form Events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if(pVal.EventType == BoEventTypes.et_FORM_RESIZE)
                {
                    // The lookup uses the SAP form's unique id; if no hosted view is found, the
                    // null-conditional call skips the resize.
                    var dotNetForm = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);

                    dotNetForm?.Resized();
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_ACTIVATE)
                {
                    var dotNetForm = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);

                    // Same lookup as for resizing; nothing happens when no view is registered.
                    dotNetForm?.Active();
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE)
                {
                    // On close, the unique id is handed to DotNetForm.FormClosed so it can deal
                    // with the hosted view.
                    DotNetForm.FormClosed(eventForm.UniqueID);
                }
            }
        }
        #endregion

        #region Form Open and Create
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenFormEmbeddedYouTube(string content, ContentType contentType = ContentType.EmbeddedYouTubeVideoMedium)
        {
            // Opens with an empty title, a fixed borderless frame, centered and restored.
            OpenForm(content, ContentType.EmbeddedYouTubeVideoMedium, string.Empty, 655, 519, BoFormBorderStyle.fbs_FixedNoTitle, DefaultWindowPosition.Centered, BoFormStateEnum.fs_Restore);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenForm(string content, ContentType contentType, string formTitle, int width, int height, BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState)
        {
            // Script errors are not suppressed in this overload; the next overload lets the caller
            // choose.
            WebBrowser form = new WebBrowser(content, contentType, false);
            form.OpenForm(FormType, formTitle, width, height, boFormBorderStyle, defaultWindowPosition, formState, null, null, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenForm(string content, ContentType contentType, string formTitle, int width, int height, BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState, bool suppressScriptErrors)
        {
            WebBrowser form = new WebBrowser(content, contentType, suppressScriptErrors);
            form.OpenForm(FormType, formTitle, width, height, boFormBorderStyle, defaultWindowPosition, formState, null, null, true);
        }
        #endregion
    }
}
