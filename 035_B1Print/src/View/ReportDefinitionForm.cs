/*
 * Builds and runs the SAP Business One form that maintains Crystal Reports definitions, stored in
 * @BOY_85_REP_DEF with one parameter line per row in @BOY_85_REP_DEF_L. The constructor creates or
 * reloads the layout, fills the data source comboboxes and can act on a code it is given. Item,
 * menu and form-data events then lead to picking a report file, reading its parameters through the
 * Crystal engine, validation, import/export and duplication. When another window opens the form
 * through OpenForm, the target form, item, column and row are kept in user datasources. After a
 * successful add, the code held in BOY_141 is written back into that target and the form closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.IXVONIX;
using B1Print.Model;
using B1Print.View;
using Elderix.Utilities;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using Shared.Control;
using Shared.View;

namespace B1Print.View
{
	[B1Form(FormType, B1EventTypes.ET_ITEM_PRESSED, B1EventTypes.ET_FORM_DATA_LOAD, B1EventTypes.ET_FORM_DATA_ADD,
		B1EventTypes.ET_FORM_DATA_DELETE, B1EventTypes.ET_FORM_DATA_UPDATE, B1EventTypes.ET_VALIDATE,
		B1EventTypes.ET_CLICK, B1EventTypes.ET_COMBO_SELECT)]
	public class ReportDefinitionForm : ModuleFormAdapterEx
	{
		public const string FormType = "BOY_85_REP_DEF";
		/// <summary>
		/// Key of an extra combobox entry that acts as a "define new" command. It is not a real
		/// database information code, so HandleDatabaseSelect clears it again as soon as it is
		/// picked.
		/// </summary>
		private const string AddDatabaseInformationKey = "-2";

		public ReportDefinitionForm(string code) : base(Translation.CrystalReportDefinition, BoFormBorderStyle.fbs_Fixed,
			730, 350, "BOY_85_REPORTDEF")
		{
			// The layout must exist before anything below looks up combo boxes, edit texts or
			// buttons by their UIDs.
			DesignForm();

			using (Freeze())
			{
				AddEnviromentInformationToTitle();
				FilllReportDatasourceCombobox(this);
				MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, Button.Browse, Button.Edit,
					Button.RefreshParameters);
				// The code can be entered while adding or searching, but is locked once a record
				// is loaded in OK mode.
				MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, EditText.Code);
				SetCustomDataSourceValidValues();

				// With a code supplied, the code field is filled and the form's button "1" is
				// clicked, so the main button action runs against that code while the form is
				// still frozen.
				if (String.IsNullOrEmpty(code) == false)
				{
					EditTextCode.ValueAsString = code;
					B1ButtonAddFindOkButtonUid.Click();
				}
			}

			// Runs after the freeze is released so that the form redraws with all the changes made
			// above.
			Update();
		}

		private void HandleDatabaseSelect()
		{
			// Only the sentinel entry triggers anything; picking a real database entry is left to
			// the bound datasource.
			if (ComboboxCustomReportOptions.GetDataSourceValueAsString() == AddDatabaseInformationKey)
			{
				// The callback rebuilds the valid values once the new entry is defined there, so
				// it can be picked without reopening this form.
				new AdditionalDatabaseInformationForm(() =>
				{
					using (Freeze())
					{
						SetCustomDataSourceValidValues();
					}
				});

				// Clears the sentinel so that "-2" is never saved into U_BOY_CSOURCE.
				ComboboxCustomReportOptions.SetDatasourceValue(String.Empty);
			}
		}

		private void SetCustomDataSourceValidValues()
		{
			// ToDictionary needs every stored code to be unique. A stored code equal to "-2" would
			// make the Add below throw, because the key would already exist.
			Dictionary<string, string> customDatabases = AdditionalDatabaseInformationController.GetDatabaseInformations()
				.ToDictionary(x => x.Code, x => x.Name);
			customDatabases.Add(AddDatabaseInformationKey, Translation.DashDefineNew);
			// Codes are values and names are descriptions; with et_ValueDescription the combobox
			// shows both.
			ComboboxCustomReportOptions.SetValidValues(customDatabases, true);
			ComboboxCustomReportOptions.ExpandType = BoExpandType.et_ValueDescription;
		}

		public override void EventMenu(B1MenuEvent pVal)
		{
			base.EventMenu(pVal);

			switch (pVal.MenuUID)
			{
				case "1283":
					// The TypeEx check confines this handling to forms of this type. Before the
					// action runs, removal is only allowed when the controller says the code is
					// not in use; otherwise the event is cancelled and an error is shown.
					if (TypeEx == FormType && pVal.BeforeAction)
					{
						if (CrystalReportDefinitionController.IsAllowedToDelete(EditTextCode.ValueAsString))
						{
							pVal.BubbleEvent = Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedConfiguration);
						}
						else
						{
							pVal.BubbleEvent = false;
							Notification.StatusbarError(Translation.UnableToRemoveSinceItIsInUse);
						}
					}
					break;

				case "1282":
					if (TypeEx == FormType && pVal.BeforeAction == false)
					{
						// After the form switches through this menu, a fresh "CR-" code is
						// suggested. The duplicate menu 1287 is disabled because there is no
						// loaded record to copy yet.
						SetNewAutoCode();
						EnableMenu("1287", false);
					}
					break;

				case "1281":
					if (TypeEx == FormType && pVal.BeforeAction == false)
					{
						// Menu 1287 stays disabled until a record is loaded; EventFormData enables
						// it again after a successful load.
						EnableMenu("1287", false);
					}
					break;

				case "1287":
				{
					if (TypeEx == FormType && pVal.BeforeAction == false)
					{
						// The controller copies the loaded record into this form, including the
						// parameter matrix. The copy then gets a new code so that saving it does
						// not clash with the original.
						var reportDefinitionImportExportController = new ReportDefinitionImportExportController();
						reportDefinitionImportExportController.Duplicate(this, Matrix.Parameters.Uid);
						EnableMenu("1287", false);
						SetNewAutoCode();
					}
					break;
				}
			}
		}

		private void SetNewAutoCode()
		{
			// Takes the next free code with the "CR-" prefix for this form type. The same value
			// goes into BOY_141 so that it can be sent back to a calling window after the add.
			string code = SuggestNewMasterDataUdoController.GetNextCode(FormType, "CR-", null);
			UserDatasourceAddTargetReportAction.ValueAsString = code;
			EditTextCode.SetDatasourceValue(code);
		}

		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);

			// Both calls run for every item event, before the branches below.
			pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Parameters.Uid, Matrix.Parameters.Columns.Hash);
			pVal.SetupLogInstanceOpen(FormType, "BOY_85_REPORTDEF", this, SetupValidValues, null);

			if (pVal.IsValidate(EditText.Code))
			{
				// BOY_141 is only non-empty once SetNewAutoCode has run. Copying a code the user
				// changed by hand keeps the value sent back to the calling window equal to the
				// saved code.
				if (UserDatasourceAddTargetReportAction.ValueAsString != string.Empty)
				{
					UserDatasourceAddTargetReportAction.ValueAsString = EditTexts[pVal.ItemUID].ValueAsString;
				}
			}
			else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ES_AFTER_SUCCESS))
			{
				string targetItemUid = UserDatasourceAddTargetItemUid.ValueAsString;
				string targetFormUid = UserDatasourceAddTargetParentFormUid.ValueAsString;

				// Both target UIDs are set only when OpenForm opened this form. Without them, a
				// successful add in add mode simply prepares the next record with a new code.
				if (String.IsNullOrEmpty(targetItemUid) == false &&
					String.IsNullOrEmpty(targetFormUid) == false)
				{
					SendNewlyCreatedToWindowThatOpenedConfiguration(pVal, targetItemUid, targetFormUid);
				}
				else if (pVal.IsFormModeAdd)
				{
					SetNewAutoCode();
				}
			}
			else
			{
				// Saving is blocked here as well as in EventFormData, so invalid data stops at the
				// button press before any data event is raised.
				if (pVal.IsItemPressed("1", EventState.ES_BEFORE) &&
					(pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
				{
					pVal.BubbleEvent = ValidateForm();
				}

				if (pVal.IsItemPressed(Button.Browse))
				{
					SelectCrystalReportFile(ExecutionSource.Window);
				}

				else if (pVal.IsItemPressed(Button.Edit))
				{
					EditCrystalReport();
				}

				else if (pVal.IsItemPressed(Button.Export))
				{
					Export();
				}

				else if (pVal.IsItemPressed(Button.Import))
				{
					Import();
				}

				else if (pVal.IsItemPressed(Button.RefreshParameters))
				{
					RefreshParameters(ExecutionSource.Window);
					// RefreshParameters already switches the mode; the extra call leaves the form
					// in update mode after the button press as well.
					SwitchToUpdate();
				}

				else if (pVal.IsComboSelect(Combobox.ReportOptions))
				{
					EnableDisableCustomDataSource();
				}

				else if (pVal.IsComboSelect(Combobox.CustomReportOptions))
				{
					HandleDatabaseSelect();
				}
				
				else if (pVal.IsItemPressed(LinkButton.ReportOptions))
				{
					HandleReportOptionsLinkButton();
				}
			}
		}

		private void HandleReportOptionsLinkButton()
		{
			// The link button leads to the selected custom connection entry when custom connection
			// is chosen, and to the internal database information form for any other choice.
			if (ComboboxReportOptions.GetDataSourceValueAsInteger() == (int)ReportDatasource.CustomConnection)
			{
				new AdditionalDatabaseInformationForm(null).NavigateTo(ComboboxCustomReportOptions.GetDataSourceValueAsString());
			}
			else
			{
				DatabaseInformationInternalForm.OpenForm();
			}
		}

		private void EnableDisableCustomDataSource()
		{
			// The custom connection combobox is only usable when the report source is the custom
			// connection option.
			if (ComboboxReportOptions.GetDataSourceValueAsInteger() == (int)ReportDatasource.CustomConnection)
			{
				ComboboxCustomReportOptions.SetEnabledStatus(BoAutoFormMode.afm_All, true);
			}
			else
			{
				// Clear selection
				ComboboxCustomReportOptions.SetDatasourceValue(String.Empty);

				// Re-disable, because we cleared the combobox, causing 2 events being triggered. Resulting in the combobox becoming enabled!
				ComboboxCustomReportOptions.SetEnabledStatus(BoAutoFormMode.afm_All, false);
				// Re-enabled for find mode only, so the field stays available when searching for
				// records.
				ComboboxCustomReportOptions.SetEnabledStatus(BoAutoFormMode.afm_Find, true);
			}
		}

		/// <summary>
		/// Passed to SetupLogInstanceOpen as a callback. FilllReportDatasourceCombobox is static
		/// and takes a form, so it can fill a form instance other than this one.
		/// </summary>
		private void SetupValidValues(B1Form f)
		{
			FilllReportDatasourceCombobox(f);
		}

		private void Import()
		{
			switch (Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations,
				SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First))
			{
				// Importing one configuration asks for a single XML file; cancelling the file
				// dialog leaves the form unchanged.
				case MessageBoxButton.First:
					string filepath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.XmlFiles);

					if (string.IsNullOrEmpty(filepath) == false)
					{
						try
						{
							// Outside add mode the form is first switched through menu 1282, whose
							// handler also assigns a fresh code, so the import fills a new record
							// and not the loaded one.
							if (Mode != BoFormMode.fm_ADD_MODE)
							{
								B1MenuItem.ActivateMenuItem("1282");
							}

							var reportDefinitionImportExportController = new ReportDefinitionImportExportController();
							reportDefinitionImportExportController.ImportFromXml(filepath, this, Matrix.Parameters.Uid);
							Notification.StatusbarSuccess(SboTranslation.ImportComplete);
							// The usage counter only grows when the import finished without
							// throwing; any exception ends up as a status bar message.
							Module.Feedback.NumberOfCrystalDefinitionImports++;
						}
						catch (Exception ex)
						{
							Notification.StatusbarError(ex.Message);
						}
					}
					break;

				case MessageBoxButton.Second:
					// Switches this form to find mode before the separate import window opens.
					SwitchToFind();
					ReportDefinitionImportExportForm.OpenForm(ReportDefinitionImportExportForm.Panelevel.Import);
					break;

					// MessageBoxButton.Third is cancel
			}
		}

		private void Export()
		{
			// Exporting "this" configuration needs a loaded record, so the choice is only offered
			// in OK or update mode. In every other mode the export goes straight to the multiple
			// export window.
			if (Mode == BoFormMode.fm_OK_MODE || Mode == BoFormMode.fm_UPDATE_MODE)
			{
				switch (Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations,
					SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First))
				{
					case MessageBoxButton.First:
						// The suggested file name is "Code - Name" with every character that is
						// not allowed in file names replaced. For example, code "CR-1" and name
						// "A:B" give "CR-1 - A_B".
						string suggestedFilename =
							string.Format("{0} - {1}", EditTexts[EditText.Code].ValueAsString, EditTexts[EditText.Name].ValueAsString);

						foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
						{
							suggestedFilename = suggestedFilename.Replace(invalidFileNameChar, '_');
						}

						var saveFileDialog = new System.Windows.Forms.SaveFileDialog
						{
							RestoreDirectory = true,
							Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.XmlFiles),
							FileName = suggestedFilename
						};

						string filepath = SaveFileDialog.ChooseFile(saveFileDialog);

						if (string.IsNullOrEmpty(filepath) == false)
						{
							try
							{
								var reportDefinitionImportExportController = new ReportDefinitionImportExportController();
								reportDefinitionImportExportController.ExportToXml(this, filepath);
								Notification.StatusbarSuccess(SboTranslation.ExportComplete);
								Module.Feedback.NumberOfCrystalDefinitionExports++;
							}
							catch (Exception ex)
							{
								Notification.StatusbarError(ex.Message);
							}
						}
						break;

					case MessageBoxButton.Second:
						// When exporting multiple, we do not need to open a dialog for export filename, instead a folder browser will be the result
						ExportMultiple();
						break;

						// MessageBoxButton.Third is cancel
				}
			}
			else
			{
				ExportMultiple();
			}
		}

		private static void ExportMultiple()
		{
			// Sets up the add-on event filter before the import/export window opens.
			Addon.SetupEventFilter();
			ReportDefinitionImportExportForm.OpenForm(ReportDefinitionImportExportForm.Panelevel.Export);
		}

		private bool ValidateForm()
		{
			// All checks run even after one fails, so a single save attempt can report several
			// problems.
			bool result = true;

			bool missingName = string.IsNullOrEmpty(EditTextName.ValueAsString);
			bool missingReport = string.IsNullOrEmpty(EditTextReportFile.ValueAsString);
			// The stored path may contain a shared folder placeholder, so it is resolved before
			// the file check. An empty path counts as missing, and the "file does not exist" text
			// is then left out by the else below.
			bool reportFileDoesNotExist = File.Exists(ReportExecutionControllerHelper.ReplaceSharedFolder(EditTextReportFile.ValueAsString)) == false;

			if (missingName || missingReport || reportFileDoesNotExist)
			{
				result = false;
				string text = Translation.TheFollowingDataIsMissing + ": ";
				if (missingName) text += string.Format("[{0}] ", Translation.NameIsMissing);
				if (missingReport) text += string.Format("[{0}] ", Translation.ReportIsMissing);
				else if (reportFileDoesNotExist) text += string.Format("[{0}] ", Translation.ReportFileDoesNotExist);
				Notification.StatusbarError(text);
			}

			// A custom connection choice also needs a selected connection; a blank or whitespace
			// value fails.
			if (ComboboxReportOptions.GetDataSourceValueAsInteger() == (int)ReportDatasource.CustomConnection && 
				String.IsNullOrWhiteSpace(ComboboxCustomReportOptions.GetDataSourceValueAsString()))
			{
				result = false;
				Notification.StatusbarError(Translation.PleaseSelectACustomConnectionToUse);
			}

			return result;
		}

		public override void EventFormData(B1FormDataEvent pVal)
		{
			base.EventFormData(pVal);

			if (pVal.IsDataAdd() || pVal.IsDataUpdate())
			{
				if (pVal.BeforeAction)
				{
					// Add and update are checked before the action. On failure the save is
					// cancelled and a message box also appears, which covers saves started when
					// the form is closed.
					pVal.BubbleEvent = ValidateForm();

					if (pVal.BubbleEvent == false)
					{
						Notification.MessageBox(Translation.CouldNotSaveDuringCloseSinceDataIsNotValid);
						return;
					}
				}
			}

			if (pVal.IsDataUpdate() || pVal.IsDataDelete())
			{
				// After a successful update or delete, cached configurations and the event filter
				// are rebuilt so that other parts of the add-on see the change.
				if (pVal.ActionSuccess)
				{
					ReportConfigurationController.RefreshCachedConfigurations();
					Addon.SetupEventFilter();
				}
			}

			if (pVal.IsDataLoad() && pVal.ActionSuccess)
			{
				// After a record loads, the custom connection combobox follows the loaded source,
				// a duplicate becomes possible and the parameter rows are renumbered.
				EnableDisableCustomDataSource();
				EnableMenu("1287", true);
				Matrixes[Matrix.Parameters.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.NewRow);
			}
		}

		private void SelectCrystalReportFile(ExecutionSource executionSource)
		{
			// The file dialog starts in the shared folder from the base configuration.
			string absolutePath = BaseConfigurationController.GetBaseConfiguration().SharedFolder;

			var openFileDialog = new System.Windows.Forms.OpenFileDialog
			{
				InitialDirectory = absolutePath,
				Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.RPTFiles)
			};

			string filepath = OpenFileDialog.ChooseFile(openFileDialog);

			if (String.IsNullOrEmpty(filepath) == false)
			{
				// A newly picked file replaces the path and the parameter list is rebuilt from it
				// right away; a cancelled dialog changes nothing.
				EditTextReportFile.ValueAsString = filepath;
				RefreshParameters(executionSource);
				SwitchToUpdate();
			}
		}

		private void EditCrystalReport()
		{
			string filepath = EditTextReportFile.ValueAsString;

			if (string.IsNullOrEmpty(filepath) == false)
			{
				// Opens the stored path as it is, through the external launcher.
				ExternalLauncher.Run(filepath);
			}
			else
			{
				Notification.StatusbarError(Translation.ErrorNoFileSelected);
			}
		}

		#region Design Time

		private void DesignForm()
		{
			// If the layout was cached as XML by an earlier SaveToXML call, it is loaded from
			// there and nothing below runs.
			if (LoadedFromXml()) return;

			// These hold the calling window's target column, item and form UID, the target row and
			// the code to send back; see OpenForm and
			// SendNewlyCreatedToWindowThatOpenedConfiguration.
			UserDatasources.Add("BOY_92", BoDataType.dt_SHORT_TEXT, 20);
			UserDatasources.Add("BOY_91", BoDataType.dt_SHORT_TEXT, 20);
			UserDatasources.Add("BOY_90", BoDataType.dt_SHORT_TEXT, 100);
			UserDatasources.Add("BOY_93", BoDataType.dt_LONG_NUMBER);
			UserDatasources.Add("BOY_141", BoDataType.dt_SHORT_TEXT, 50);

			B1StaticText addStaticTextCode = StaticTexts.Add(StaticText.Code, SboTranslation.Code);
			B1StaticText addStaticTextName = StaticTexts.Add(StaticText.Name, SboTranslation.Name);
			B1StaticText addStaticTextParameters = StaticTexts.Add(StaticText.Parameters, SboTranslation.Parameters);
			B1StaticText addStaticTextRemarks = StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);
			B1StaticText addStaticTextReport = StaticTexts.Add(StaticText.ReportFile, SboTranslation.Report);
			B1StaticText staticTextReportOptions = StaticTexts.Add(StaticText.ReportOptions, Translation.ReportOptions);

			B1EditText addEditTextCode = EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_85_REP_DEF", "Code", 150);
			B1EditText addEditTextName = EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_85_REP_DEF", "Name");
			B1EditText addRemarksEditText = EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, "@BOY_85_REP_DEF",
				"U_BOY_REMARKS", 340, 28, true);
			B1EditText addReportEditText = EditTexts.Add(EditText.ReportFile, SboTranslation.Report, "@BOY_85_REP_DEF", "U_BOY_FILE", 400);
			B1ComboBox addReportOptionsComboBox = ComboBoxes.Add(Combobox.ReportOptions, true, "@BOY_85_REP_DEF", "U_BOY_SOURCE");
			B1ComboBox addCustomReportOptionsComboBox = ComboBoxes.Add(Combobox.CustomReportOptions, true, "@BOY_85_REP_DEF", "U_BOY_CSOURCE");

			// Only the parameter value column is editable; the name and data type remark come from
			// the report file through RefreshParameters.
			B1Matrix addParameterMatrix = Matrixes.Add(Matrix.Parameters.Uid, 580, 200);
			addParameterMatrix.Columns.AddEditText(Matrix.Parameters.Columns.Hash, "#", 25, false, true, "@BOY_85_REP_DEF_L", "LineId");
			addParameterMatrix.Columns.AddEditText(Matrix.Parameters.Columns.ParameterName, SboTranslation.Parameter, 210, false, true,
				"@BOY_85_REP_DEF_L", "U_BOY_PNAME");
			addParameterMatrix.Columns.AddEditText(Matrix.Parameters.Columns.ParameterValue, SboTranslation.Value, 200, true, true,
				"@BOY_85_REP_DEF_L", "U_BOY_PVALUE");
			addParameterMatrix.Columns.AddEditText(Matrix.Parameters.Columns.Remark, SboTranslation.Remarks, 125, false, true,
				"@BOY_85_REP_DEF_L", "U_BOY_REMARKS");

			B1Button addTextBrowse = Buttons.Add(Button.Browse, "...", 25, 14);
			B1Button addTextEdit = Buttons.Add(Button.Edit, Translation.Edit, 50, 14);
			B1Button addImportButton = Buttons.Add(Button.Import, SboTranslation.Import);
			B1Button addRefreshParameters = Buttons.Add(Button.RefreshParameters, Translation.RefreshParameters, 100, 14);
			B1Button addExportButton = Buttons.AddBottomRight(Button.Export, SboTranslation.Export);

			B1LinkedButton addCustomReportOptionsLinkButton =
				LinkedButtons.Add(LinkButton.ReportOptions, Combobox.ReportOptions, BoLinkedObject.lf_SystemInformation);

			// Only the code label has a fixed position; every other item is placed relative to
			// ones placed before it, so this order matters.
			addStaticTextCode.Move(5, 5);
			addEditTextCode.PlaceRightTo(addStaticTextCode);

			addStaticTextName.PlaceBelow(addStaticTextCode);
			addEditTextName.PlaceRightTo(addStaticTextName);

			addStaticTextReport.PlaceBelow(addStaticTextName);
			addReportEditText.PlaceRightTo(addStaticTextReport);
			addTextBrowse.PlaceRightTo(addReportEditText, 2);
			addTextEdit.PlaceRightTo(addTextBrowse, 2);
			addRefreshParameters.PlaceRightTo(addTextEdit, 2);

			addStaticTextRemarks.PlaceRightTo(addEditTextCode);
			addRemarksEditText.PlaceRightTo(addStaticTextRemarks);

			addStaticTextParameters.PlaceBelow(addStaticTextReport);
			addParameterMatrix.PlaceRightTo(addStaticTextParameters);

			// The report options row is pushed below the matrix by the matrix height, since the
			// matrix is placed to the right of the parameters label.
			staticTextReportOptions.PlaceBelow(addStaticTextParameters, addParameterMatrix.Height);
			addReportOptionsComboBox.PlaceRightTo(staticTextReportOptions);
			addImportButton.PlaceLeftTo(addExportButton);
			
			SetTabOrder(addEditTextCode, addEditTextName, addRemarksEditText, addReportEditText, addReportOptionsComboBox);

			addCustomReportOptionsLinkButton.PlaceLeftTo(addReportOptionsComboBox);

			addCustomReportOptionsComboBox.PlaceRightTo(addReportOptionsComboBox, 0);
			Buttons.AddHelpButton(addCustomReportOptionsComboBox.UniqueID);

			// Browsing between records goes by the code field.
			BrowseBy = addEditTextCode.UniqueID;

			AddSupportForHebrewLanguage();
			Buttons.AddOk();
			Buttons.AddCancel();

			// Stores the finished layout so that later instances take the early return in
			// LoadedFromXml.
			SaveToXML();
		}

		public static void OpenForm(string targetFormUid, string targetItem, string targetCol, int targetRow)
		{
			// Opens a new instance through the add-on menu and then works on whatever form is
			// active.
			B1MenuItem.ActivateMenuItem("BOY_85_REPORT_DEF");

			B1Form activeForm = B1Form.ActiveForm;
			// An active form whose type starts with "-" is replaced by its parent form found
			// through GetParentFormToSidebar, which is then selected.
			if (activeForm.TypeEx.StartsWith("-"))
			{
				activeForm = B1Form.GetParentFormToSidebar(activeForm.UniqueID);
				activeForm.Select();
			}

			// The form switches through menu 1282, whose handler assigns a new code, before the
			// calling window's target is stored.
			B1MenuItem.ActivateMenuItem("1282");

			using (activeForm.Freeze())
			{
				// With BOY_90 and BOY_91 filled, the ET_FORM_DATA_ADD success branch in EventItem
				// sends the new code back to this target. An empty column UID means the target is
				// a plain edit text.
				activeForm.UserDatasources["BOY_90"].ValueAsString = targetFormUid;
				activeForm.UserDatasources["BOY_91"].ValueAsString = targetItem;
				activeForm.UserDatasources["BOY_92"].ValueAsString = targetCol;
				activeForm.UserDatasources["BOY_93"].ValueAsInteger = targetRow;
			}

			activeForm.EditTexts[EditText.Name].Focus();
		}

		private static void FilllReportDatasourceCombobox(B1Form form)
		{
			B1ComboBox comboBox = form.ComboBoxes[Combobox.ReportOptions];
			comboBox.ExpandType = BoExpandType.et_ValueDescription;

			// The keys are the enum values written as invariant strings, which is the format of
			// U_BOY_SOURCE and of GetDataSourceValueAsInteger comparisons elsewhere in this form.
			Dictionary<string, string> values = new Dictionary<string, string>()
			{
				{ Convert.ToInt32(ReportDatasource.AsInReport).ToString(CultureInfo.InvariantCulture), Translation.AsInReport },
				{ Convert.ToInt32(ReportDatasource.ThisDatabase).ToString(CultureInfo.InvariantCulture), Translation.ThisDatabase }
			};

			// The compatible connection option is left out on HANA connections.
			if (Addon.IsHanaConnection == false)
			{
				values.Add(Convert.ToInt32(ReportDatasource.ThisDatabaseCompatibleConnection).ToString(CultureInfo.InvariantCulture), Translation.ThisDatabaseCompatibleConnection);
			}

			values.Add(Convert.ToInt32(ReportDatasource.CustomConnection).ToString(CultureInfo.InvariantCulture), Translation.CustomConnection);

			comboBox.SetValidValues(values);
		}

		#endregion
		#region Run Time

		private void RefreshParameters(ExecutionSource executionSource)
		{
			Notification.StatusbarWarning(Translation.UpdatingParametersPleaseWait);

			B1Matrix parameterMatrix = Matrixes[Matrix.Parameters.Uid];
			// Flushing first puts values edited in the matrix into the datasource, so they survive
			// the rebuild below.
			parameterMatrix.FlushToDataSource();

			B1DBDatasource datasourceMatrix = DBDatasources["@BOY_85_REP_DEF_L"];

			Dictionary<string, string> oldParameters = new Dictionary<string, string>();

			for (int index = 0; index < datasourceMatrix.Size; index++)
			{
				string parameterName = datasourceMatrix.GetValueAsString("U_BOY_PNAME", index);
				string parameterValue = datasourceMatrix.GetValueAsString("U_BOY_PVALUE", index);

				// If a name appears twice, the first row's value is kept.
				if (oldParameters.ContainsKey(parameterName) == false)
				{
					oldParameters.Add(parameterName, parameterValue);
				}
			}

			// All lines are removed; each parameter found in the report file becomes a new row,
			// with its old value restored by name.
			datasourceMatrix.Clear();
			bool isAnyRowInserted = false;
			var filepath = EditTexts[EditText.ReportFile].ValueAsString;

			if (filepath != string.Empty)
			{
				// This specific loop should only run for selection of report excists			
				try
				{
					var crystalReportEngine = new ReportDocument();
					// The shared folder placeholder in the stored path is resolved before the
					// Crystal engine loads the file.
					crystalReportEngine.Load(ReportExecutionControllerHelper.ReplaceSharedFolder(filepath));
					for (int index = 0; index < crystalReportEngine.ParameterFields.Count; index++)
					{
						string dataType = string.Empty;
						isAnyRowInserted = true;
						datasourceMatrix.InsertRecord();

						ParameterField parameter = crystalReportEngine.ParameterFields[index];
						string parameterName = parameter.Name;
						datasourceMatrix.SetValue("U_BOY_PNAME", datasourceMatrix.Size - 1, parameterName);

						// A previous value wins over every default. For example, old rows {A="1",
						// A="2", B="x"} give {A="1", B="x"}; a report with A, CardCode and C then
						// yields A="1", CardCode="DocKey@" and C empty.
						if (oldParameters.ContainsKey(parameterName))
						{
							datasourceMatrix.SetValue("U_BOY_PVALUE", datasourceMatrix.Size - 1, oldParameters[parameterName]);
						}
						else if (parameterName.ToUpperInvariant() == "DOCKEY@" ||
							parameterName.ToUpperInvariant() == "OBJECTID@" ||
							parameterName.ToUpperInvariant() == "$[CURRENT_LANGUAGE]" ||
							parameterName.ToUpperInvariant() == "$[CURRENT_PANE]" ||
							parameterName.ToUpperInvariant() == "$[ROW]" ||
							parameterName.ToUpperInvariant() == "$[XML_FOLDER]" ||
							parameterName.ToUpperInvariant() == "$[EXTENSION_FOLDER]" ||
							parameterName.ToUpperInvariant() == "$[EXCEL_FOLDER]" ||
							parameterName.ToUpperInvariant() == "$[BITMAP_FOLDER]" ||
							parameterName.ToUpperInvariant() == "$[WORD_FOLDER]" ||
							parameterName.ToUpperInvariant() == "$[ATTACHMENT_FOLDER]" ||
							parameterName.ToUpperInvariant() == "$[INSTALLATIONID]" ||
							parameterName.ToUpperInvariant() == "$[SYSTEMID]" ||
							parameterName.ToUpperInvariant() == "$[SERVERTIME]" ||
							parameterName.ToUpperInvariant() == "$[SERVERDATE]" ||
							parameterName.ToUpperInvariant() == "$[SERVERNAME]" ||
							parameterName.ToUpperInvariant() == "$[COMPANYNAME]" ||
							parameterName.ToUpperInvariant() == "$[LOCALIZATION]" ||
							parameterName.ToUpperInvariant() == "$[DATABASENAME]" ||
							parameterName.ToUpperInvariant() == "$[USERNAME]" ||
							parameterName.ToUpperInvariant() == "$[PERIOD]" ||
							parameterName.ToUpperInvariant() == "$[USER]" ||
							parameterName.ToUpperInvariant() == "$[OBJECTNAME]" ||
							parameterName.ToUpperInvariant() == "SCHEMA@" ||
							parameterName.ToUpperInvariant() == "$[BOY_TABLE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_TABLE_IDENTIFIER]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_AGE_BY]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_INCLUDE_RT]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_FROMDATE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_TODATE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_DUE_FROMDATE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_DUE_TODATE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_DOC_FROMDATE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_DOC_TODATE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_PAY_IN_FORM_KEY]" ||
							parameterName.ToUpperInvariant() == "$[BOY_AB_BRANCH]" ||
							parameterName.ToUpperInvariant() == "$[BOY_DUNNING_WIZARDID]" ||
							parameterName.ToUpperInvariant() == "$[BOY_DUNNING_CARDCODE]" ||
							parameterName.ToUpperInvariant() == "$[BOY_DUNNING_LETTERNUM]")
						{
							datasourceMatrix.SetValue("U_BOY_PVALUE", datasourceMatrix.Size - 1, parameterName);
						}
						else if ((parameterName.ToUpperInvariant() == "CARDCODE"))
						{
							// A new CARDCODE parameter, in any case, defaults to DocKey@.
							datasourceMatrix.SetValue("U_BOY_PVALUE", datasourceMatrix.Size - 1, "DocKey@");
						}

						// The remark holds the parameter's data type; kinds not listed here leave
						// it empty.
						switch (parameter.ParameterValueType)
						{
							case ParameterValueKind.NumberParameter:
								dataType = "Number";
								break;
							case ParameterValueKind.CurrencyParameter:
								dataType = "Currency";
								break;
							case ParameterValueKind.BooleanParameter:
								dataType = "Boolean";
								break;
							case ParameterValueKind.DateParameter:
								dataType = "Date";
								break;
							case ParameterValueKind.StringParameter:
								dataType = "String";
								break;
							case ParameterValueKind.DateTimeParameter:
								dataType = "DateTime";
								break;
							case ParameterValueKind.TimeParameter:
								dataType = "Time";
								break;
						}

						// A parameter with a report name belongs to a subreport, so a warning is
						// added to its remark.
						if (string.IsNullOrEmpty(parameter.ReportName) == false)
						{
							dataType += " | " + Translation.SubReportParameterWarning;
						}

						// The remark is shortened to 254 characters.
						datasourceMatrix.SetValue("U_BOY_REMARKS", datasourceMatrix.Size - 1, dataType.ShortenString(254));
					}
				}
				catch (Exception ex)
				{
					// Rows inserted before an exception remain. The message box is skipped when
					// the controller treats the error as a missing Crystal runtime.
					if (MissingCrystalReportRuntimeController.ErrorIsRegardingMissingCrystalRuntime(executionSource, ex) == false)
					{
						Notification.MessageBox(Translation.ErrorGettingParameters + " (" + ex.Message + ")");
					}
				}
			}

			// An empty path, a report without parameters or an early failure leaves no rows, so
			// one blank line is added and the matrix is never empty.
			if (isAnyRowInserted == false)
			{
				datasourceMatrix.InsertRecord();
				datasourceMatrix.SetValue("U_BOY_PVALUE", datasourceMatrix.Size - 1, String.Empty);
			}

			parameterMatrix.LoadFromDataSource();
			parameterMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.After_LoadFromDataSource);
			SwitchToUpdate();
			Notification.StatusbarSuccess(Translation.ParametersUpdatedSucessfully);
		}

		private void SendNewlyCreatedToWindowThatOpenedConfiguration(B1ItemEvent pVal, string addTargetItemUid, string addTargetFormUid)
		{
			string addTargetColUid = UserDatasources["BOY_92"].ValueAsString;
			int addTargetRow = UserDatasources["BOY_93"].ValueAsInteger;
			// Values come from the user datasources filled by OpenForm and SetNewAutoCode.
			string configurationUidCode = UserDatasources["BOY_141"].ValueAsString; // Yes, this is the configuration UID CODE

			try
			{
				B1Form form = B1Form.GetForm(addTargetFormUid);

				// No column UID means the code goes into an edit text; otherwise the item's type
				// decides between a matrix cell and a grid data table cell, and any other type is
				// left untouched.
				if (addTargetColUid == string.Empty)
				{
					form.EditTexts[addTargetItemUid].ValueAsString = configurationUidCode;
				}
				else
				{
					switch (form.Items[addTargetItemUid].Type)
					{
						case BoFormItemTypes.it_MATRIX:
							form.Matrixes[addTargetItemUid].Columns[addTargetColUid].SetValue(addTargetRow, configurationUidCode);
							break;

						case BoFormItemTypes.it_GRID:
							form.Grids[addTargetItemUid].DataTable.SetValue(addTargetColUid, addTargetRow, configurationUidCode);
							break;
					}
				}

				// The form closes only when writing back did not throw; on failure it stays open.
				Close();
			}
			catch
			{
				// Happens if user saves without opening via custom report
				if (pVal.IsFormModeAdd)
				{
					SetNewAutoCode();
				}
			}
		}

		#endregion

		#region Controls

		/// <summary>
		/// Each of these properties looks the item up again on every access, by the UIDs declared
		/// below.
		/// </summary>
		private B1ComboBox ComboboxCustomReportOptions
		{
			get { return ComboBoxes[Combobox.CustomReportOptions]; }
		}

		private B1EditText EditTextCode
		{
			get 
			{
				return EditTexts[EditText.Code];
			}
		}

		/// <summary>
		/// Button "1" is the form's main action button; the constructor clicks it and the item
		/// event handlers check its presses.
		/// </summary>
		private B1Button B1ButtonAddFindOkButtonUid
		{
			get { return Buttons["1"]; }
		}

		private B1UserDatasource UserDatasourceAddTargetReportAction
		{
			get { return UserDatasources["BOY_141"]; }
		}

		private B1UserDatasource UserDatasourceAddTargetItemUid
		{
			get { return UserDatasources["BOY_91"]; }
		}

		private B1UserDatasource UserDatasourceAddTargetParentFormUid
		{
			get { return UserDatasources["BOY_90"]; }
		}

		private B1EditText EditTextName
		{
			get { return EditTexts[EditText.Name]; }
		}

		private B1EditText EditTextReportFile
		{
			get { return EditTexts[EditText.ReportFile]; }
		}

		private B1ComboBox ComboboxReportOptions
		{
			get
			{
				return ComboBoxes[Combobox.ReportOptions];
			}
		}

		/// <summary>
		/// Item UIDs used when DesignForm creates the items and when events are matched against
		/// them.
		/// </summary>
		public struct EditText
		{
			public const string Code = "BOY_7";
			public const string Name = "BOY_8";
			public const string ReportFile = "BOY_9";
			public const string Remarks = "BOY_10";
		}

		public struct StaticText
		{
			public const string Code = "BOY_1";
			public const string Name = "BOY_2";
			public const string ReportFile = "BOY_3";
			public const string Parameters = "BOY_4";
			public const string Remarks = "BOY_5";
			public const string ReportOptions = "BOY_6";
		}

		public struct Button
		{
			public const string Browse = "BOY_12";
			public const string Edit = "BOY_13";
			public const string RefreshParameters = "BOY_15";
			public const string Import = "BOY_16";
			public const string Export = "BOY_17";
		}

		public struct Combobox
		{
			public const string ReportOptions = "BOY_11";
			public const string CustomReportOptions = "BOY_CB1";
		}

		struct LinkButton
		{
			public const string ReportOptions = "BOY_LB1";
		}

		/// <summary>
		/// UID names for the five user datasources that DesignForm creates and OpenForm fills.
		/// </summary>
		struct UserDatasource
		{
			public const string AddTargetParentFormUid = "BOY_90";
			public const string AddTargetItemUid = "BOY_91";
			public const string AddTargetColUid = "BOY_92";
			public const string AddTargetRow = "BOY_93";
			public const string AddTargetReportAction = "BOY_141";
		}

		struct Matrix
		{
			public struct Parameters
			{
				public const string Uid = "BOY_18";

				public struct Columns
				{
					public const string Hash = "BOY_21";
					public const string ParameterName = "BOY_19";
					public const string ParameterValue = "BOY_20";
					public const string Remark = "BOY_23";
				}
			}
		}

		#endregion
		
		public override void ShowHelp(HelpEventArgs e)
		{
			base.ShowHelp(e);
			// The topic is set after the base call, so this form's help topic replaces whatever
			// the base set.
			e.TopicId = "B1PrintReportDefinitions";
		}
	}
}
