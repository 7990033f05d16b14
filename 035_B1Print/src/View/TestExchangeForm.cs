/*
 * Shows a small dialog that sends one test email through Exchange, using a configuration supplied
 * by the caller. OpenForm builds or reuses the dialog and stores the configuration in a static
 * field. When OK is pressed, EventItem passes the form to SendTestMail, which reads the address
 * from the user data source and sends a fixed subject and body through ExchangeController. The
 * dialog then closes, and the outcome is shown on the status bar or in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Elderix.Utilities;
using B1Print.IXVONIX;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using B1Print.Control;
using B1Print.Model;
using SBO.QuariFen.LRF;

namespace B1Print.View
{
    internal class TestExchangeForm : ModuleFormAdapter
	{
        public const string FormType = "BOY_EXCTEST";

	    /// <summary>
	    /// Static so that the static OpenForm can hand the configuration to the instance that
	    /// handles item events; each OpenForm call replaces it.
	    /// </summary>
	    private static ExchangeConfiguration _exchangeConfiguration = null;

		public TestExchangeForm(AddonData addonData) : base(addonData)
		{
		    DefinedFormType = FormType;
		}

	    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

		    // Events for other forms are ignored once the base handling has run.
		    if (pVal.FormTypeEx != FormType)
		    {
		        return;
		    }

		    if (pVal.IsItemPressed(Button.Ok, EventState.Both))
		    {
                // The dialog closes after the attempt whatever the outcome, including when no
                // address was entered.
                SendTestMail(eventForm);

                eventForm.Close();
            }
		}

        private void SendTestMail(B1Form eventForm)
        {
            var email = eventForm.UserDatasources[Userdatasource.TestEmail].ValueAsString;
            if (string.IsNullOrEmpty(email))
            {
                Notification.StatusbarError(Translation.PleaseProvideAnEmail);
                return;
            }

            try
            {
                var emailList = new BindingList<EmailElement>
                {
                    new EmailElement(EmailType.To, email)
                };

                // Sent to a single To recipient, with an empty list, HTML body format and an empty
                // dictionary.
                ExchangeController.SendEmail(_exchangeConfiguration, emailList, "Test Exchange email", "Test Exchange email", new List<string>(), false, EmailBodyFormat.Html, false, new Dictionary<string, List<string>>());

                Notification.StatusbarSuccess(Translation.SendEmail);
            }
            catch (Exception e)
            {
                // The message box shows the translated text followed by the full exception text.
                Notification.MessageBox(Translation.CouldNotSendEmail + e);
            }
        }

        /// <summary>
        /// The dialog is designed first and the configuration is stored afterwards; both steps
        /// finish before this method returns.
        /// </summary>
        public static void OpenForm(ExchangeConfiguration smtpConfiguration)
		{
            DesignForm();
			_exchangeConfiguration = smtpConfiguration;
        }

        /// <summary>
        /// When GetFromXml returns a form, it is returned unchanged. Otherwise the code builds a
        /// titleless 270 by 100 form with a 254-character text data source bound to the edit field,
        /// OK and Cancel buttons and OK mode only, and then saves it with SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm != null)
            {
                return eventForm;
            }
            
            eventForm = new B1Form(Translation.TestExchange, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 270, 100, false);

            eventForm.UserDatasources.Add(Userdatasource.TestEmail, BoDataType.dt_SHORT_TEXT, 254);

            var sText = eventForm.StaticTexts.Add(StaticText.TestEmail, Translation.SendTestEmailTo, 70);
            var editText = eventForm.EditTexts.Add(EditText.TestEmail, SboTranslation.Email, Userdatasource.TestEmail, 140);

            sText.Move(5, 5);
            editText.PlaceRightTo(sText);

            eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            eventForm.Buttons.AddCancel();

            eventForm.SupportedModes = BoAutoFormMode.afm_Ok;

            eventForm.SaveToXML();

            return eventForm;
        }

        /// <summary>
        /// The topic is set after the base call, so this form opens the "EmailAction" help topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "EmailAction";
        }

        /// <summary>
        /// Item ids shared by DesignForm and the event checks; changing one changes both.
        /// </summary>
        struct Button
        {
            public const string Ok = "BOY_B1";
        }

        struct EditText
        {
            public const string TestEmail = "BOY_E1";
        }

        struct StaticText
        {
            public const string TestEmail = "BOY_S1";
        }

        struct Userdatasource
        {
            public const string TestEmail = "BOY_U1";
        }
    }
}
