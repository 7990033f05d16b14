/*
 * Opens a mailto: link through ExternalLauncher from form 134 in two ways: a small button right of
 * edit text "60", or Ctrl+double-click on column "8" of matrix "107". Nothing runs under browser
 * access or when the business partner email option is off. SetupEventFilter subscribes to form
 * load, data load, the button press and the matrix double-click. Form load creates the button
 * through AddEmailButton, and each successful data load enables it again. An empty address shows a
 * status bar warning and launches nothing.
 */
using System;

using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

using Toolbox.Model;

namespace Toolbox.Functions
{

	public class Email : IFunction, IFunctionItemEvent, IFunctionFormDataEvent
	{

		#region Singelton
		private static readonly Lazy<Email> Lazy = new Lazy<Email>(() => new Email());

		public static Email Instance
		{
			get
			{
				return Lazy.Value;
			}
		}
		private Email()
		{
		}
		#endregion

		/// <summary>
		/// Item ID of the added button, used by the filter in SetupEventFilter, the press check and
		/// the lookup in HandleFormDataEvent.
		/// </summary>
		private struct Button
		{
			public const string Email = "BOY_UP_3";
		}

		#region IFunctionItemEvent Members

		public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
		{
			#region Not for the Browser
			if (Addon.IsBrowserAccess())
			{
				return;
			}
			#endregion

			switch (pVal.FormTypeEx)
			{
				case "134": //Business Partner
					if (config.BusinessPartner.UseEmailButton)
					{
						#region Button
						if (pVal.IsFormLoading())
						{
							AddEmailButton(eventForm);
						}
						else if (pVal.IsItemPressed(Button.Email))
						{
							string email = eventForm.EditTexts["60"].Value;
							if (email != string.Empty)
							{
								ExternalLauncher.Run("mailto:" + email);
							}
							else
							{
								Notification.StatusbarWarning(LRF.Translation.NoEmailEntered);
							}
						}
						#endregion
						#region Matrix
						else if (pVal.IsDoubleClick("107", EventState.IsSucceeded) && pVal.ColUID == "8" && pVal.Modifiers == BoModifiersEnum.mt_CTRL && pVal.Row != 0)
						{
							// Reached only by a succeeded Ctrl+double-click on column "8" of
							// matrix "107" in a row other than 0; the address comes from the
							// clicked row's cell.
							string email = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);
							if (email != string.Empty)
							{
								ExternalLauncher.Run("mailto:" + email);
							}
							else
							{
								Notification.StatusbarWarning(LRF.Translation.NoEmailEntered);
							}
						}
						#endregion
					}
					break;
			}
		}

		#endregion

		private void AddEmailButton(B1Form eventForm)
		{
			try
			{
				int width = 14;
				int height = 14;
				#region Font size
				// The button size scales with the client font size relative to 10: font 12 gives
				// zoom 1.2, so 14 becomes 16.8, which Convert.ToInt32 rounds to 17.
				int fontSize = ClientConfiguration.CurrentConfiguration.FontSize;
				if (10 != fontSize) {
					double zoom = Convert.ToDouble(fontSize) / Convert.ToDouble(10);
					width = Convert.ToInt32(width * zoom);
					height = Convert.ToInt32(height * zoom);
				}
				#endregion
				// The field shrinks by the button width first, so the button placed right of it
				// fits in the field's original space.
				eventForm.EditTexts["60"].ResizeDynamic(-width, 0);

				B1Button email = eventForm.Buttons.AddToPane(1, Button.Email, "<", width, height);
				email.Description = LRF.Translation.WriteEMail;
				email.PlaceRightTo(eventForm.EditTexts["60"], 0);
				email.LinkTo("60");
			}
			catch (Exception ex)
			{
				// Any failure is only logged at information level, and the form stays without the
				// button.
				Log.WriteDefaultLogEntry("Could not add flags: " + ex, LogEntryType.information);
			}
		}

		public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
		{
			if (config.BusinessPartner.UseEmailButton)
			{
				eventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("134"));
				eventFilter.Add(B1EventTypes.et_FORM_DATA_LOAD, new B1EventFilterForm("134"));
				eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new B1EventFilterForm("134", new B1EventFilterItem(Button.Email)));
				eventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, new B1EventFilterForm("134", new B1EventFilterItem("107")));
			}
		}

		public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
		{
			if (config.BusinessPartner.UseEmailButton)
			{
				if (pVal.FormTypeEx == "134" && pVal.IsDataLoad() && pVal.ActionSuccess)
				{
					// Errors here are ignored so they do not escape into the data-load event
					// handling.
					try
					{
						eventForm.Buttons[Button.Email].Enabled = true;
					}
					catch
					{
					}
				}
			}
		}

	}
}
