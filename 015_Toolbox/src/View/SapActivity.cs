/*
 * After a new activity is added successfully, closes the previous activity linked to it.
 * ClosePrevActivity looks up that previous activity and, depending on the configured option,
 * closes it without asking or after a prompt. It does nothing when there is no previous activity
 * or it is already closed. ClosingPreviousActivity updates the record and then closes any open
 * activity form that shows it. When configured, form 33 is also opened with the looked-up record's
 * Code.
 */
using SAPbobsCOM;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.SystemForms;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.View
{
	[SBO.QuariFen.B1Form("651", SBO.UI.B1EventTypes.FormUnload)]
	public class SapActivity : ActivitySystemForm
	{
		public override void SystemFormLoading()
		{
			
		}

		public override void EventFormData(B1FormDataEvent pVal)
		{
			base.EventFormData(pVal);

			// Only successful adds trigger the check; updates and failed adds do not.
			if (pVal.IsDataAdd() && pVal.ActionSuccess)
			{
				ClosePrevActivity(pVal);
			}
		}

		private static void ClosePrevActivity(B1FormDataEvent pVal)
		{
			var config = ConfigurationController.GetConfiguration();
			var closeMethod = ConfigurationController.GetConfiguration().Usability.ClosePreviousActivityOption;

			var key = pVal.GetObjectKeyAsActivityCode();
			var previousActivity = new ActivityController().GetPreviousActivity(key);

			if (closeMethod == ClosePreviousActivityKey.Prompt || closeMethod == ClosePreviousActivityKey.Always)
			{
				// A previous code of 0 means there is nothing to close.
				if (previousActivity.PreviousActivityCode != 0)
				{
					var contact = B1BusinessObjects.Activity.GetByKey(previousActivity.PreviousActivityCode);

					if (contact.Closed == BoYesNoEnum.tNO)
					{
						if (closeMethod == ClosePreviousActivityKey.Prompt)
						{
							if (Notification.Prompt(Translation.ClosePreviousActivity))
							{
								ClosingPreviousActivity(contact, previousActivity);
							}
						}
						else
						{
							ClosingPreviousActivity(contact, previousActivity);
						}
					}
				}
			}
			if (config.Usability.KeepOpenFollowUpActivity)
			{
				SBO.UI.Connection.SboApplication.OpenForm("33", previousActivity.Code);
			}
		}



		private static void ClosingPreviousActivity(Contacts previousActivity, PreviousActivity newAct)
		{
			previousActivity.Closed = BoYesNoEnum.tYES;
			// A non-zero return means the update failed, and the last DI error text is appended to
			// the message.
			if (previousActivity.Update() != 0)
			{
				Notification.StatusbarError(Translation.CouldNotClosePreviousActivity + GetLastError.ErrorDescription);
			}
			else
			{
				var forms = B1Form.GetFormsOfType(ActivitySystemForm.FormType);

				foreach (var form in forms)
				{
					// Open activity forms whose header ClgCode equals the activity just closed are
					// closed, so none keeps showing it as open.
					if (form.DBDatasources["OCLG"].GetValueAsInteger("ClgCode") == newAct.PreviousActivityCode)
					{
						form.Close();
					}
				}
			}
		}
	}
}
