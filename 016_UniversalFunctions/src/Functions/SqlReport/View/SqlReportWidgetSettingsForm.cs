/*
 * Shows a small fixed dialog for picking a grid-type SQL report and runs the chosen report against
 * the form it was opened from. OpenForm gets the layout from DesignForm and stores the parent
 * form's UID and a starting report code in user data sources. EventItem then routes
 * choose-from-list picks, the OK button and the linked button. SelectBack reads both stored
 * values, refuses reports with bracketed percent placeholders, fills keywords from the parent
 * form, hands the query to SqlReportForm and closes the dialog.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.View;
using Convert = System.Convert;

namespace UniversalFunctions.Functions.SqlReport.View
{
	public class SqlReportWidgetSettingsForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_41_SQLREPORTWS";

		private struct LinkedButton
		{
			public const string SqlReport = "BOY_LB1";
		}

		private struct ChooseFromList
		{
			public const string SqlReport = "BOY_CFL1";
		}

		private struct EditText
		{
			public const string SqlReport = "BOY_E1";
		}

		private struct Userdatasource
		{
			public const string SqlReport = "BOY_U1";
			public const string ParentFormUid = "BOY_U2";
		}

		private struct Statictext
		{
			public const string SqlReport = "BOY_S1";
		}

		public SqlReportWidgetSettingsForm(AddonData addonData)
			: base(addonData)
		{
			DefinedFormType = FormType;
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			// Events from other form types stop here, after the base handler has run.
			if (pVal.FormTypeEx != FormType) return;

			if (pVal.IsChooseFromList(EditText.SqlReport, ChooseFromList.SqlReport))
			{
				ChooseSqlReport(pVal, eventForm);
			}
			else if (pVal.IsItemPressed("1", EventState.After))
			{
				SelectBack(pVal, eventForm);
			}
			else if (pVal.IsItemPressed(LinkedButton.SqlReport))
			{
				// Opens the configuration form for the report code currently held in the data
				// source, even if it is empty.
				ConfigurationForm.OpenForm(eventForm.UserDatasources[Userdatasource.SqlReport].ValueAsString);
			}
		}

		private void SelectBack(B1ItemEvent pVal, B1Form eventForm)
		{
			var sqlReportCode = eventForm.UserDatasources[Userdatasource.SqlReport].ValueAsString;
			// With no report code, the press is cancelled and a status bar error is shown.
			if (string.IsNullOrEmpty(sqlReportCode))
			{
				pVal.BubbleEvent = false;
				Notification.StatusbarError(Translation.NoSqlReportSelected);
				return;
			}

			B1Form parentForm;
			var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
			// If the parent form is no longer open, nothing happens and this dialog stays open.
			if (B1Form.IsFormOpen(parentFormUid, false, out parentForm))
			{
				var conf = ConfigurationController.GetConfiguration(sqlReportCode);
				var sqlReportConfiguration = conf?.SqlReport;
				// A missing configuration or one without SQL report data still closes the dialog
				// without presenting anything.
				if (sqlReportConfiguration != null)
				{
					// The pattern matches text such as "[%1]" or "[%]", since the digits are
					// optional; such reports are refused here.
					if (Regex.IsMatch(sqlReportConfiguration.Sql, "\\[%[0-9]*\\]"))
					{
						pVal.BubbleEvent = false;
						Notification.StatusbarError(Translation.CantChooseSqlVarsReportError);
						return;
					}

					var errorMessage = string.Empty;
					var commandText = sqlReportConfiguration.Sql;
					// Special keywords are replaced first, then dynamic keywords are filled with
					// data from the parent form.
					commandText = Module.ReplaceSpecialKeywords(commandText, true);
					commandText = DynamicItemData.ReplaceDynamicKeywordsWithData(0, parentForm, commandText, string.Empty);
					SqlReportForm.PresentData(commandText, sqlReportConfiguration.FormTitle, errorMessage, conf.Code, true, sqlReportConfiguration, parentForm, BoFormStateEnum.fs_Restore);
				}
				eventForm.Close();
			}
		}

		private void ChooseSqlReport(B1ItemEvent pVal, B1Form eventForm)
		{
			// Only the Code column of the first selected row is taken.
			eventForm.UserDatasources[Userdatasource.SqlReport].ValueAsString = pVal.SelectedObjects.GetValueAsString("Code", 0);
		}

		public static void OpenForm(string parentFormUid, string ufCode)
		{
			var frm = DesignForm();
			try
			{
				// UnFreeze sits in finally so the form is not left frozen if setting a value
				// throws.
				frm.Freeze();
				frm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
				frm.UserDatasources[Userdatasource.SqlReport].ValueAsString = ufCode;
			}
			finally
			{
				frm.UnFreeze();
			}
		}

		private static B1Form DesignForm()
		{
			var frm = B1Form.GetFromXml(FormType);
			// A null result means no saved layout exists, so it is built once and saved with
			// SaveToXML for later opens to reuse.
			if (frm == null)
			{
				frm = new B1Form(Translation.ChooseSqlReport, FormType, BoFormBorderStyle.fbs_Fixed, 200, 80, true);

				frm.UserDatasources.Add(Userdatasource.SqlReport, BoDataType.dt_SHORT_TEXT, 50);
				frm.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);

				var cp = new ConditionPairs();
				// The function type is padded to eight characters with leading zeros to match the
				// stored field format.
				cp.Add("U_BOY_FUNC", ConfigurationType.SqlReport.ToString(CultureInfo.InvariantCulture).PadLeft(8, '0'));
				// Restricts the list to reports shown as a grid.
				cp.Add("U_BOY_GRIDORCHART", Convert.ToInt32(SqlReportViewType.Grid).ToString());
				var cond = new B1Conditions(cp);
				frm.ChooseFromLists.Add(ChooseFromList.SqlReport, "BOY_41_FUNCTIONS", false, cond);

				var lStatic = frm.StaticTexts.Add(Statictext.SqlReport, Translation.SqlReport);
				var eEdit = frm.EditTexts.Add(EditText.SqlReport, Translation.SqlReport, Userdatasource.SqlReport);
				eEdit.SetChooseFromList(ChooseFromList.SqlReport, "Code");
				// Picking a report does not switch the form into update mode.
				eEdit.AffectsFormMode = false;
				var lItem = frm.LinkedButtons.Add(LinkedButton.SqlReport, eEdit.UniqueID);

				lStatic.Move(5, 5);
				eEdit.PlaceRightTo(lStatic);
				eEdit.LinkToLinkButton(lItem);

				frm.SaveToXML();
			}

			return frm;
		}

		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);

			// The topic is set after the base call so it overrides any value the base assigned.
			e.TopicId = "SQLReportFunction";
		}
	}
}
