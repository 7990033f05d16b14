/*
 * Shows a small window that applies a stored template to the form it was opened from. OpenForm
 * opens it only when templates exist for that form, fills the combo box with them and stores the
 * target form's UniqueID in a hidden static text. OK reads that UID back, fetches the lines for
 * the selected template key and writes them into the target form through SetDataController. Delete
 * removes the selected template after the user confirms, and Cancel closes the window.
 */
using System;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System.Linq;

namespace TemplateSystem.View
{
	public class LoadForm : ModuleFormAdapter
	{
        public const string FormType = "BOY_TEMP_LOAD";

		public LoadForm(AddonData addonData) : base(addonData)
		{
		    DefinedFormType = FormType;
		}

        #region FormDesign
		/// <summary>
		/// When GetFromXml returns null, the window is built in code and then stored with
		/// SaveToXML; in both cases the returned form has the same item ids that the handlers below
		/// use.
		/// </summary>
		private static B1Form DesignForm()
		{
			var form = B1Form.GetFromXml(FormType);

			if (form == null)
			{
				form = new B1Form(LRF.Translation.GetTemplates, FormType,
                    SAPbouiCOM.BoFormBorderStyle.fbs_Floating, 395, 85);

				//HomeTabUserDatasource
                form.UserDatasources.Add("BOY_10", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);

                //HomeTabStaticTexts
                var template = form.StaticTexts.Add("BOY_1", SBO.QuariFen.LRF.SboTranslation.Template);
                // This hidden text carries the UniqueID of the form the template is applied to;
                // OpenForm sets it and LoadTemplate reads it.
                form.StaticTexts.Add("BOY_2", string.Empty).Visible = false;

                //HomeTabComboBoxes
                var templateCb = form.ComboBoxes.Add("BOY_7", true, "BOY_10", 200);

                //HomeTabButtons
                form.Buttons.AddOk("BOY_3", SBO.QuariFen.LRF.SboTranslation.Ok);
				form.Buttons.AddCancel("BOY_4", SBO.QuariFen.LRF.SboTranslation.Cancel);
                form.Buttons.AddBottomRight("BOY_6", SBO.QuariFen.LRF.SboTranslation.Delete);

                //Linkings & Placings
			    template.Move(5, 5);
                templateCb.PlaceRightTo(template);
                template.LinkTo(templateCb);
				
                form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}
			return form;
		}
	    #endregion

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only events from this window's own form type are handled; everything else stops
            // after the base call.
            if (pVal.FormTypeEx == FormType) //HomeForm
            {
                if (pVal.IsItemPressed("BOY_6"))
                {
                    // The template is deleted only when the user confirms the prompt; declining
                    // leaves the window open and unchanged.
                    if (Notification.Prompt(LRF.Translation.AreYouSureYouWantToDeleteThisTemplate))
                    {
                        RemoveTemplate(eventForm);
                    }
                }
                else if (pVal.IsItemPressed("BOY_4"))
                {
                    eventForm.Close();
                }
                else if (pVal.IsItemPressed("BOY_3"))
                {
                    LoadTemplate(eventForm);
                }
            }
        }

        /// <summary>
        /// Applies the selected template to the form whose UID is stored in BOY_2. Any exception is
        /// shown in the status bar, and the window then stays open and the usage counter is not
        /// increased.
        /// </summary>
        private static void LoadTemplate(B1Form eventForm)
        {
            try
            {
                var submitForm = B1Form.GetForm(eventForm.StaticTexts["BOY_2"].Caption);
                var key = eventForm.ComboBoxes["BOY_7"].SelectedValue;
                // The pane shown before loading is saved here and put back after SetData, so the
                // user ends up on the same pane whatever pane changes filling the items causes.
                var paneLevel = submitForm.PaneLevel;

                // Lines are fetched and written while the target form is frozen, so it redraws
                // once instead of after every item.
                using (submitForm.Freeze())
                {
                    var templateLines = Control.TemplateController.GetTemplateLines(key);
                    Control.SetDataController.SetData(submitForm, templateLines);
                }

                submitForm.PaneLevel = paneLevel;

                Notification.StatusbarSuccess(LRF.Translation.TemplateLoaded);

                submitForm.Select();
                eventForm.Close();

                // Counted only after a successful load; Module reports this figure as "Usage
                // count" in its feedback.
                Module.FeedbackUsageCount++;
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(ex.Message);
            }
        }

        private static void RemoveTemplate(B1Form eventForm)
        {
            // Deletes the template whose key is selected in the combo box, then closes the window
            // instead of refreshing its list.
            Control.TemplateController.DeleteTemplate(eventForm.ComboBoxes["BOY_7"].SelectedValue);
            Notification.StatusbarSuccess(LRF.Translation.TemplateDeletedTemplateWindowIsClosing);
            eventForm.Close();
        }

        public static void OpenForm(B1Form eventForm)
        {
            // With no templates for this form, only a status bar warning is shown and no window
            // opens.
            if (Control.TemplateController.ExistAnyTemplates(eventForm))
            {
                var form = DesignForm();

                // Appending the target form's title shows which window the templates will be
                // applied to, for example "Get Templates, Sales Order" (assuming those captions).
                form.Title = form.Title + ", " + eventForm.Title;
                
                var templates = Control.TemplateController.GetTemplatesAsValidValues(eventForm);

                form.ComboBoxes["BOY_7"].SetValidValues(templates);
                form.StaticTexts["BOY_2"].Caption = eventForm.UniqueID;
                // Selecting the first entry means OK works at once without the user choosing from
                // the list.
                form.ComboBoxes["BOY_7"].SelectByIndex(0);
            }
            else
            {
                Notification.StatusbarWarning(LRF.Translation.NoTemplatesExistForThisWindow);
            }
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            //Ex: Yourhelpurl/TemplateSystem/index.html#TemplateSystemUseTemplates.htm#_c TemplateSystemUseTemplates
            e.TopicId = "TemplateSystemUseTemplates";
        }
        #region Structs
        private struct Button
		{
			public const string Ok = "BOY_3";
			public const string Cancel = "BOY_4";
            public const string Remove = "BOY_6";
		}

		private struct Combobox
        {
			public const string Template = "BOY_7";
		}

		private struct StaticText
		{
			public const string Tempalte = "BOY_1";
            public const string HiddenFormUid = "BOY_2";
		}
        
        private struct Userdatasource
		{
			public const string Template = "BOY_10";
		}
		#endregion
	}
}
