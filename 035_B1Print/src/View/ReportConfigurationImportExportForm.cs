/*
 * Shows a SAP Business One form that lists report configurations in a grid with an include
 * checkbox and either exports the ticked ones to a chosen folder or imports ticked XML files from
 * one. OpenForm gets the form from DesignForm, picks pane 1 (import) or 2 (export), fills the grid
 * with all stored configurations on the export pane, then calls Browse. Button presses reach
 * EventItem, which dispatches to All/None, Browse, Import or Export. Browse stores the folder in
 * the Folder user data source that Export later reads, and on the import pane reloads the grid
 * from matching XML files with remarks about missing dependencies. Import and Export both gather
 * rows whose Include value is Y, confirm with a prompt, pass the selection to
 * ReportConfigurationImportExportController and close the form.
 */
namespace B1Print.View
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Text;
	using B1Print.Control;
	using B1Print.Control.ImportExport;
	using B1Print.IXVONIX;
	using B1Print.Model;
	using SAPbouiCOM;
	using SBO.QuariFen;
	using SBO.QuariFen.LRF;
	using SBO.QuariFen.Model;
	using SBO.UI;
	using SBO.UI.Dialogs;
	using SBO.UI.Events;
	using SBO.UI.FormItems;

	/// <summary>
	/// Report Configuration Import/Export Form.
	/// </summary>
	/// <remarks>
	/// Uses the <see cref="ReportConfigurationImportExportController"/> for methods pertaining to the Import/Export of Report Configuration data.
	/// </remarks>
	public class ReportConfigurationImportExportForm : ModuleFormAdapter
	{
		/// <summary>
		/// The form type.
		/// </summary>
		public const string FormType = "BOY_85_REP_CONFIG_IE";

		#region Constructors and Destructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ReportConfigurationImportExportForm"/> class.
		/// </summary>
		public ReportConfigurationImportExportForm(AddonData addonData) : base(addonData)
		{
			// Ties this adapter to the same form type string that DesignForm uses to create the
			// form and that EventItem checks before acting.
			DefinedFormType = FormType;
		}
		#endregion

		#region Methods
		#region Override Methods
		/// <summary>
		/// Item event.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// The base handling runs first; the checks below then act only on events from this
			// form type.
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx == FormType)
			{
				// The branches are exclusive, so one event triggers at most one action.
				if (pVal.IsItemPressed(Button.All))
				{
					IncludeExcludeAll(eventForm, true);
				}
				else if (pVal.IsItemPressed(Button.None))
				{
					IncludeExcludeAll(eventForm, false);
				}
				else if (pVal.IsItemPressed(Button.Browse))
				{
					Browse(eventForm);
				}
				else if (pVal.IsItemPressed(Button.Import))
				{
					Import(eventForm);
				}
				else if (pVal.IsItemPressed(Button.Export))
				{
					Export(eventForm);
				}
			}
		}
		#endregion

		/// <summary>
		/// Reads the File column of each row whose Include is Y and skips empty paths. For example,
		/// with three rows, two ticked and one of those with no file, one path is collected and the
		/// prompt reports 1. If the user declines the prompt, nothing is imported and the form
		/// stays open.
		/// </summary>
		private static void Import(B1Form eventForm)
		{
			var configurations = eventForm.DataTables[DataTable.Configurations.Uid];

			var files = new List<string>();
			for (int index = 0; index < configurations.Rows.Count; index++)
			{
				if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, index) != Tokens.Y)
				{
					continue;
				}

				string file = configurations.GetValueAsString(DataTable.Configurations.Columns.File, index);
				if (!string.IsNullOrEmpty(file))
				{
					files.Add(file);
				}
			}

			if (files.Count > 0)
			{
				if (Notification.Prompt(String.Format(SboTranslation.ImportSelectedXConfigurations, files.Count)))
				{
					var reportConfigurationImportExportController = new ReportConfigurationImportExportController();
					reportConfigurationImportExportController.ImportAll(files);

					Notification.StatusbarSuccess(SboTranslation.ImportComplete);
					eventForm.Close();
					// Rises by one for each confirmed batch, however many files it held, and only
					// after the import has returned and the form is closed.
					Module.Feedback.NumberOfMultipleReportActionImports++;
				}
			}
			else
			{
				Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
			}
		}

		/// <summary>
		/// Sets Include to Y or N on every row. The freeze lasts for the using block, so the grid
		/// redraws once rather than once per row.
		/// </summary>
		private static void IncludeExcludeAll(B1Form eventForm, bool include)
		{
			using (eventForm.Freeze())
			{
				B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];
				for (int index = 0; index < configurations.Rows.Count; index++)
				{
					configurations.SetValue(DataTable.Configurations.Columns.Include, index, include ? Tokens.Y : Tokens.N);
				}
			}
		}

		/// <summary>
		/// Needs the folder that Browse stored in the Folder user data source. With no folder it
		/// shows an error and stops before reading the grid.
		/// </summary>
		private static void Export(B1Form eventForm)
		{
			string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
			if (string.IsNullOrEmpty(folder))
			{
				Notification.StatusbarError(SboTranslation.NoFolderSelected);
				return;
			}

			var configurations = eventForm.DataTables[DataTable.Configurations.Uid];
			// All stored configurations are loaded once, before the loop, and each ticked row is
			// matched against this list.
			var allConfigurations = ReportConfigurationController.GetConfigurations().Values.ToList();
			var configurationsToExport = new List<ReportConfiguration>();
			for (int index = 0; index < configurations.Rows.Count; index++)
			{
				if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, index) != Tokens.Y)
				{
					continue;
				}

				int code = configurations.GetValueAsInteger(DataTable.Configurations.Columns.Code, index);
				// The hidden Code column holds the DocEntry written by OpenForm. Single requires
				// exactly one stored configuration with that DocEntry, and throws otherwise.
				configurationsToExport.Add(allConfigurations.Single(x => x.DocEntry == code));
			}

			if (configurationsToExport.Count > 0)
			{
				if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, configurationsToExport.Count)))
				{
					var reportConfigurationImportExportController = new ReportConfigurationImportExportController();
					reportConfigurationImportExportController.ExportAll(folder, configurationsToExport);

					Notification.StatusbarSuccess(SboTranslation.ExportComplete);
					eventForm.Close();
				}
			}
			else
			{
				Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
			}
		}

		/// <summary>
		/// If the folder dialog returns null or empty, the stored folder and the grid are left
		/// unchanged. The folder is saved on both panes, but the grid is rebuilt only on the import
		/// pane.
		/// </summary>
		private static void Browse(B1Form eventForm)
		{
			string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
			if (string.IsNullOrEmpty(folder))
			{
				return;
			}

			eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;
			if (eventForm.PaneLevel != Panelevel.Import)
			{
				return;
			}

			using (eventForm.Freeze())
			{
				// Only the top level of the folder is searched, for files ending in .xml.
				var files = Directory.GetFiles(folder, "*.xml");

				B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
				// Clearing first means the grid lists only the newly chosen folder, and any
				// earlier include choices are lost.
				dataTable.Rows.Clear();

				// Files that ReportConfigurationImportExportController.IsReportConfigurationXml
				// rejects get no row at all.
				var validFiles = files.Where(ReportConfigurationImportExportController.IsReportConfigurationXml);
				foreach (var file in validFiles)
				{
					// One row is appended per file, so the new row's index is always the last one,
					// Rows.Count - 1.
					dataTable.Rows.Add(1);

					var index = dataTable.Rows.Count - 1;

					// Each file gets its own controller. GetXmlData fills the controller's Data,
					// which supplies the description here and is read by both validators below.
					var reportConfigurationImportExportController = new ReportConfigurationImportExportController();
					reportConfigurationImportExportController.GetXmlData(file);
					dataTable.SetValue(DataTable.Configurations.Columns.Include, index, Tokens.Y);
					dataTable.SetValue(DataTable.Configurations.Columns.Name, index, reportConfigurationImportExportController.Data.Description);
					dataTable.SetValue(DataTable.Configurations.Columns.File, index, file);

					string customCategoryError = ValidateIfCustomCategoryExists(reportConfigurationImportExportController);
					string dependencyError = ValidateIfCrystalDefinitionsAndReportActionsExist(reportConfigurationImportExportController);
					// The two messages are joined with a space, so a file with no problems still
					// gets a single space as its remarks.
					string remarks = string.Format("{0} {1}", customCategoryError, dependencyError);
					dataTable.SetValue(DataTable.Configurations.Columns.Remarks, index, remarks);
				}

				eventForm.Grids[Grid.Configurations].AutoResizeColumns();
			}
		}

		/// <summary>
		/// For each line in the loaded data, collects the Crystal report definition and up to ten
		/// button or action names, skipping empty ones. A name repeated within one line is checked
		/// only once. The lists are rebuilt for every line, so a missing name used on two lines is
		/// listed twice. The result starts with Translation.MissingReportActions, adds " (name)"
		/// for each missing action and closes with "]", then does the same for Crystal definitions.
		/// For example, Print and Email both set to A, with A missing, give the missing-actions
		/// text followed by " (A)]". If nothing is missing, it returns an empty string.
		/// </summary>
		private static string ValidateIfCrystalDefinitionsAndReportActionsExist(
			ReportConfigurationImportExportController reportConfigurationImportExportController)
		{
			var lines = reportConfigurationImportExportController.Data.Lines;
			var missingReportActions = new List<string>();
			var missingCrystalDefinitions = new List<string>();
			foreach (var dataLine in lines)
			{
				// Created anew for each line, so it holds at most this line's definition.
				var crystalReoprtDefinitionsToCheck = new List<string>();
				var crystalReportDefinition = dataLine.CrystalReportDefinition;
				if (!string.IsNullOrEmpty(crystalReportDefinition) && !crystalReoprtDefinitionsToCheck.Contains(crystalReportDefinition))
				{
					crystalReoprtDefinitionsToCheck.Add(crystalReportDefinition);
				}

				missingCrystalDefinitions.AddRange(crystalReoprtDefinitionsToCheck.Where(s => !CrystalReportDefinitionController.Exist(s)));

				var reportActionsToCheck = new List<string>();
				var printAction = dataLine.PrintButtonAction;
				var printPreviewAction = dataLine.PrintPreviewButtonAction;
				var draftButtonAction = dataLine.AddButtonAction;
				var emailAction = dataLine.EmailButtonAction;
				var pdfAction = dataLine.PdfButtonAction;
				var printingAction = dataLine.DocumentPrintingAction;
				var wordAction = dataLine.WordAction;
				var excelAction = dataLine.ExcelAction;
				var smsAction = dataLine.SmsAction;
				var faxAction = dataLine.FaxAction;

				// Names are checked in this order: print, preview, email, pdf, document printing,
				// word, excel, sms, fax, then the add button action. That order is the order they
				// appear in the message.
				if (!string.IsNullOrEmpty(printAction) && !reportActionsToCheck.Contains(printAction))
				{
					reportActionsToCheck.Add(printAction);
				}

				if (!string.IsNullOrEmpty(printPreviewAction) && !reportActionsToCheck.Contains(printPreviewAction))
				{
					reportActionsToCheck.Add(printPreviewAction);
				}

				if (!string.IsNullOrEmpty(emailAction) && !reportActionsToCheck.Contains(emailAction))
				{
					reportActionsToCheck.Add(emailAction);
				}

				if (!string.IsNullOrEmpty(pdfAction) && !reportActionsToCheck.Contains(pdfAction))
				{
					reportActionsToCheck.Add(pdfAction);
				}

				if (!string.IsNullOrEmpty(printingAction) && !reportActionsToCheck.Contains(printingAction))
				{
					reportActionsToCheck.Add(printingAction);
				}

				if (!string.IsNullOrEmpty(wordAction) && !reportActionsToCheck.Contains(wordAction))
				{
					reportActionsToCheck.Add(wordAction);
				}

				if (!string.IsNullOrEmpty(excelAction) && !reportActionsToCheck.Contains(excelAction))
				{
					reportActionsToCheck.Add(excelAction);
				}

				if (!string.IsNullOrEmpty(smsAction) && !reportActionsToCheck.Contains(smsAction))
				{
					reportActionsToCheck.Add(smsAction);
				}

				if (!string.IsNullOrEmpty(faxAction) && !reportActionsToCheck.Contains(faxAction))
				{
					reportActionsToCheck.Add(faxAction);
				}

				if (!string.IsNullOrEmpty(draftButtonAction) && !reportActionsToCheck.Contains(draftButtonAction))
				{
					reportActionsToCheck.Add(draftButtonAction);
				}
				
				missingReportActions.AddRange(reportActionsToCheck.Where(s => !ReportActionController.Exist(s)));
			}

			var dependencyMessage = new StringBuilder();
			if (missingReportActions.Count > 0)
			{
				dependencyMessage.Append(Translation.MissingReportActions);
				foreach (string missingReportAction in missingReportActions)
				{
					dependencyMessage.Append(" (" + missingReportAction + ")");
				}

				dependencyMessage.Append("]");
			}

			if (missingCrystalDefinitions.Count > 0)
			{
				dependencyMessage.Append(Translation.MissingCrystalReports);
				foreach (string missingReportAction in missingCrystalDefinitions)
				{
					dependencyMessage.Append(" (" + missingReportAction + ")");
				}

				dependencyMessage.Append("]");
			}

			return dependencyMessage.ToString();
		}
		/// <summary>
		/// Acts only when the imported category is "CUSTOM", compared without regard to case. It
		/// searches the existing custom configurations for one whose Type.Code equals the imported
		/// Type. If none matches, it returns "[text - (type)]". For any other category, or when a
		/// match is found, it returns an empty string.
		/// </summary>
		private static string ValidateIfCustomCategoryExists(
			ReportConfigurationImportExportController reportConfigurationImportExportController)
		{
			var customCategoryMessage = string.Empty;
			if (reportConfigurationImportExportController.Data.Category.ToUpperInvariant().Equals("CUSTOM"))
			{
				var customCategoryExists = false;
				var customCategories = ReportConfigurationController.GetCustomReportConfigurations();
				foreach (var reportConfiguration in customCategories)
				{
					if (reportConfiguration.Type.Code.Equals(reportConfigurationImportExportController.Data.Type))
					{
						customCategoryExists = true;
					}
				}

				if (!customCategoryExists)
				{
					customCategoryMessage =
						string.Format("[{0} - ({1})]", Translation.CustomCategoryNotFound,
							reportConfigurationImportExportController.Data.Type);
				}
			}

			return customCategoryMessage;
		}

		#region Custom Methods
		/// <summary>
		/// The panelevel argument is meant to be Panelevel.Import or Panelevel.Export. Any other
		/// value sets neither title and adds no rows. Code and File columns are hidden by default.
		/// The export pane shows Code, hides Remarks and ticks every configuration. The import pane
		/// stays empty until Browse fills it. On both panes, the folder dialog opens straight after
		/// the form is shown.
		/// </summary>
		public static void OpenForm(int panelevel)
		{
			var eventForm = DesignForm();
			using (eventForm.Freeze())
			{
				eventForm.PaneLevel = panelevel;

				var configurations = eventForm.Grids[Grid.Configurations];
				configurations.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Code].TitleObject.Caption = SboTranslation.Code;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Code].TitleObject.Sortable = true;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Code].Editable = false;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Code].Visible = false;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Name].Editable = false;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Name].TitleObject.Caption = SboTranslation.Description;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Name].TitleObject.Sortable = true;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Remarks].Editable = false;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Remarks].TitleObject.Caption = SboTranslation.Remarks;
				configurations.EditTextColumns[DataTable.Configurations.Columns.Remarks].TitleObject.Sortable = true;
				// Remarks only ever hold dependency problems, so the column is shown in red.
				configurations.EditTextColumns[DataTable.Configurations.Columns.Remarks].ForeColorEx = Color.Red;
				configurations.EditTextColumns[DataTable.Configurations.Columns.File].Visible = false;

				var configurationsTable = eventForm.DataTables[DataTable.Configurations.Uid];
				if (panelevel == Panelevel.Export)
				{
					eventForm.Title = SboTranslation.Export;

					var allConfigurations = ReportConfigurationController.GetConfigurations().Values.ToList();
					// All rows are added in one call, sized to the configuration count, and then
					// filled by index.
					configurationsTable.Rows.Add(allConfigurations.Count);
					for (int index = 0; index < allConfigurations.Count; index++)
					{
						var reportConfiguration = allConfigurations[index];
						configurationsTable.SetValue(DataTable.Configurations.Columns.Code, index, reportConfiguration.DocEntry);
						configurationsTable.SetValue(DataTable.Configurations.Columns.Name, index, reportConfiguration.Description);
						configurationsTable.SetValue(DataTable.Configurations.Columns.Include, index, Tokens.Y);
					}

					configurations.EditTextColumns[DataTable.Configurations.Columns.Remarks].Visible = false;
					configurations.EditTextColumns[DataTable.Configurations.Columns.Code].Visible = true;
				}
				else if (panelevel == Panelevel.Import)
				{
					eventForm.Title = SboTranslation.Import;
					configurations.EditTextColumns[DataTable.Configurations.Columns.Code].Visible = false;
				}

				configurations.AutoResizeColumns();
			}

			// Browse only after the form has been frozen from drawing and painting due to data changing
			Browse(eventForm);
		}

		/// <summary>
		/// When B1Form.GetFromXml returns null, the form is built in code as a fixed 800 by 500
		/// window and saved with SaveToXML. Otherwise, the returned form is used as it is.
		/// </summary>
		private static B1Form DesignForm()
		{
			var eventForm = B1Form.GetFromXml(FormType);
			if (eventForm == null)
			{
				eventForm = new B1Form(
					string.Empty,
					FormType,
					BoFormBorderStyle.fbs_Fixed,
					800,
					500,
					false);

				// Holds the selected folder path, up to 254 characters. Browse writes it and
				// Export reads it.
				eventForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

				var configurationsLabel = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);

				// Two labels are placed on different panes at the same spot (5,5), so each pane
				// shows its own caption in one place.
				var folderAssignmentLabel = eventForm.StaticTexts.AddToPane(
					Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);

				var folderAssignmentLabel2 = eventForm.StaticTexts.AddToPane(
					Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

				var configurationsTable = eventForm.DataTables.Add(DataTable.Configurations.Uid);
				// Include is one character, holding Tokens.Y or Tokens.N. Code is an integer
				// holding a DocEntry. File holds the full XML path used by Import.
				configurationsTable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
				configurationsTable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_Integer, 30);
				configurationsTable.Columns.Add(DataTable.Configurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
				configurationsTable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
				configurationsTable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);

				var configurations = eventForm.Grids.Add(Grid.Configurations, configurationsTable, 650, 400, BoMatrixSelect.ms_None);

				var browse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

				eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
				eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);

				eventForm.Buttons.AddCancel();

				var all = eventForm.Buttons.Add(Button.All, SboTranslation.All);
				eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

				var folder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
				// The folder box is read-only, so the path can only be set through Browse.
				folder.Enabled = false;

				folderAssignmentLabel2.Move(5, 5);
				folderAssignmentLabel.Move(5, 5);
				// The layout is anchored to the import label. Because both labels sit at the same
				// position, the controls line up on either pane.
				folder.PlaceRightTo(folderAssignmentLabel2);
				browse.PlaceRightTo(folder, 1);
				configurationsLabel.PlaceBelow(folderAssignmentLabel2, 5);
				configurations.PlaceRightTo(configurationsLabel);
				all.PlaceLeftTo(Button.None);
				browse.LinkTo(folder);

				eventForm.AddSupportForHebrewLanguage();
				eventForm.SaveToXML();
			}

			return eventForm;
		}
		#endregion Custom Methods
		#endregion Methods

		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			// The topic id is set after the base call, so this value is the one used.
			e.TopicId = "B1PrintReportConfiguration";
		}

		#region Nested Types
		/// <summary>
		/// Button id's.
		/// </summary>
		private struct Button
		{
			public const string All = "BOY_B1";
			public const string None = "BOY_B2";
			public const string Import = "BOY_B3";
			public const string Export = "BOY_B4";
			public const string Browse = "BOY_B5";
		}

		/// <summary>
		/// Data table id's.
		/// </summary>
		private struct DataTable
		{
			public struct Configurations
			{
				public const string Uid = "BOY_DT1";

				/// <summary>
				/// Column id's.
				/// </summary>
				public struct Columns
				{
					public const string Include = "BOY_DT1A";
					public const string Code = "BOY_DT1B";
					public const string Name = "BOY_DT1C";
					public const string Remarks = "BOY_DT1D";
					public const string File = "BOY_DT1E";
				}
			}
		}

		/// <summary>
		/// Edit text id's.
		/// </summary>
		private struct EditText
		{
			public const string Folder = "BOY_E1";
		}

		/// <summary>
		/// Grid id's.
		/// </summary>
		private struct Grid
		{
			public const string Configurations = "BOY_G1";
		}

		/// <summary>
		/// Pane level id's.
		/// </summary>
		public struct Panelevel
		{
			/// <summary>
			/// Passed to OpenForm as its panelevel argument and compared with the form's PaneLevel
			/// in Browse. The struct is public so that callers can pass these values.
			/// </summary>
			public const int Import = 1;
			public const int Export = 2;
		}

		/// <summary>
		/// Static text id's.
		/// </summary>
		private struct StaticText
		{
			public const string FolderToImportFrom = "BOY_S1";
			public const string FolderToExportTo = "BOY_S2";
			public const string Configurations = "BOY_S3";
		}

		/// <summary>
		/// User data source id's.
		/// </summary>
		private struct Userdatasource
		{
			public const string Folder = "BOY_UDS1";
		}
		#endregion Nested Types
	}
}
