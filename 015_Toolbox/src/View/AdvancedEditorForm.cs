/*
 * Adds an advanced-editor button to three system text forms and round-trips the contents of their
 * text fields through an external HTML editor. EventItem branches on form type. On form load it
 * places the buttons. On a button press ShowEditor reads the bound field and opens the editor over
 * the form. On resize of the remarks form it moves one button. When the editor reports a save, the
 * handler hooked in the constructor writes the text back into the field identified by the form
 * unique ID and item ID that were passed on open.
 */
using System;
using Elderix.HtmlEditor;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Control;
using Toolbox.LRF;
using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;

namespace Toolbox.View
{
	public class AdvancedEditorForm : ModuleFormAdapter
	{
		/// <summary>
		/// Item IDs of the added buttons; they are created on the host form at load and matched by
		/// EventItem on press.
		/// </summary>
		internal struct Buttons
		{
			public const string LineEditor = "BOY_EDI_1";
			public const string OpeningRemarksEditor = "BOY_EDI_2";
			public const string ClosingRemarksLineEditor = "BOY_EDI_3";
			public const string PredefinedTextEditor = "BOY_EDI_4";
		}

		/// <summary>
		/// Item IDs of the existing edit texts that each button reads from and that the save
		/// handler writes back to.
		/// </summary>
		private struct EditText
		{
			public const string LineTextField = "5";
			public const string OpeningRemarksTextField = "7";
			public const string ClosingRemarksTextField = "10";
			public const string PredefinedTextField = "9";
		}

		public AdvancedEditorForm(AddonData addonData)
			: base(addonData)
		{
			HtmlEditor.SaveClicked += HtmlEditor_SaveClicked;
		}

		private void HtmlEditor_SaveClicked(EventArgs e, string formUniqueId, string text,
			string item)
		{
			B1Form form;
			// If the target form was closed while the editor was open, the saved text is dropped
			// without notice.
			if (B1Form.IsFormOpen(formUniqueId, true, out form))
			{
				//max text length ins SAP
				if (text.Length < 256000)
				{
					form.EditTexts[item].ValueAsString = text;
				}
				else
				{
					Notification.StatusbarError("SAP cannot handle a string bigger than 256000, your text has been shortened");
					// Example: 300000 characters are cut to the first 256000. Exactly 256000 also
					// lands here because the check above is strictly less than.
					form.EditTexts[item].ValueAsString = text.Substring(0, 256000);
				}
			}
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			// Both checks run on every item event, so turning the option off stops buttons being
			// added and editors being opened.
			if (ConfigurationController.GetConfiguration().Usability.UseAdvancedEditor == false)
			{
				return;
			}

			if (Addon.IsBrowserAccess())
			{
				return;
			}

			switch (pVal.FormTypeEx)
			{
				case "65088": //Line text
					// Buttons are added only while a form is loading, so forms already open when
					// the option is switched on get no button.
					if (pVal.IsFormLoading() && Addon.IsBrowserAccess() == false)
					{
						DesignFormLineText(eventForm);
					}
					if (pVal.IsItemPressed(Buttons.LineEditor))
					{
						ShowEditor(eventForm, EditText.LineTextField);
					}
					break;

				case "60072": //Opening remarks
					if (pVal.IsFormLoading() && Addon.IsBrowserAccess() == false)
					{
						DesignFormOpenAndClosingRemarks(eventForm);
					}
					if (pVal.IsItemPressed(Buttons.OpeningRemarksEditor))
					{
						ShowEditor(eventForm, EditText.OpeningRemarksTextField);
					}
					else if (pVal.IsItemPressed(Buttons.ClosingRemarksLineEditor))
					{
						ShowEditor(eventForm, EditText.ClosingRemarksTextField);
					}
					else if ((pVal.BeforeAction == false) && pVal.EventType == BoEventTypes.et_FORM_RESIZE && eventForm.State != BoFormStateEnum.fs_Minimized)
					{
						Resize(eventForm);
					}
					break;

				case "60071": //predefined text
					if (pVal.IsFormLoading() && Addon.IsBrowserAccess() == false)
					{
						DesignPredefinedText(eventForm);
					}
					if (pVal.IsItemPressed(Buttons.PredefinedTextEditor))
					{
						ShowEditor(eventForm, EditText.PredefinedTextField);
					}
					break;
			}
		}

		private static void Resize(B1Form eventForm)
		{
			if (eventForm.Items.Count == 0)
			{
				return;
			}

			// Keeps the opening-remarks button above item 9, the item it is linked to in
			// DesignFormOpenAndClosingRemarks.
			eventForm.Buttons[Buttons.OpeningRemarksEditor].PlaceAboveEx("9", 4);
		}

		private static void ShowEditor(B1Form eventForm, string item)
		{
			try
			{
				// The counter is raised before anything else, so it counts attempts even when a
				// later step throws.
				Shared.Module.HtmlEditorOpenCount++;
				string html = eventForm.EditTexts[item].ValueAsString;

				// Example: desktop at 0,0 and form at 100,50 gives the editor left 105 and top
				// 115. The editor takes the form's width, and its height is the form height plus
				// 5.
				int left = Connection.SboApplication.Desktop.Left + eventForm.Left + 5;
				int top = Connection.SboApplication.Desktop.Top + eventForm.Top + 65;
				int width = eventForm.Width;
				int height = eventForm.Height + 5;

				// The form UID and item ID travel with the editor so that HtmlEditor_SaveClicked
				// can find the same field again.
				OpenEditor.OpenEditorInThread(html, eventForm.UniqueID, item, left, top, width, height);
			}
			catch (Exception ex)
			{
				Addon.ShowError(ex);
			}
		}

		private void DesignFormLineText(B1Form eventForm)
		{
			eventForm.Buttons.Add(Buttons.LineEditor, Translation.AdvancedEditor, 90)
				.PlaceRightTo("2", 5);
		}

		private void DesignPredefinedText(B1Form eventForm)
		{
			eventForm.Buttons.Add(Buttons.PredefinedTextEditor, Translation.AdvancedEditor, 90)
				.PlaceRightTo("3", 5);
		}

		private void DesignFormOpenAndClosingRemarks(B1Form eventForm)
		{
			var button1 = eventForm.Buttons.Add(Buttons.OpeningRemarksEditor, Translation.AdvancedEditor, 90);
			var button2 = eventForm.Buttons.Add(Buttons.ClosingRemarksLineEditor, Translation.AdvancedEditor, 90);

			button1.PlaceBelow(EditText.OpeningRemarksTextField, 5);
			button2.PlaceBelow(EditText.ClosingRemarksTextField, 5);
			// Only the opening-remarks button is linked to item 9, which Resize later uses as its
			// anchor.
			button1.LinkTo("9");
		}
	}
}
