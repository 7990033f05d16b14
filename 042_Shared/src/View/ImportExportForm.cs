/*
 * Shows one grid of user group configurations, used either to export existing groups to a folder
 * or to import them from XML files in a folder, depending on the pane level passed to OpenForm.
 * OpenForm gets the form from DesignForm, sets its pane, title and grid columns, and then always
 * calls Browse so the user picks a folder straight away. On the import pane, Browse fills the grid
 * from the chosen folder's XML files. Button presses go through EventItem, and Import and Export
 * read the rows whose Include cell is "Y" from the shared data table. After a confirmation prompt,
 * they pass those rows to ImportExportController and close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.LRF;
using Shared.Model;
using static SAPbouiCOM.BoFormBorderStyle;
using static SAPbouiCOM.BoDataType;
using static SAPbouiCOM.BoMatrixSelect;
using static SAPbouiCOM.BoFieldsType;

namespace Shared.View
{
	/// <summary>
	/// Handles item and help events for forms whose type is FormType, and builds or reloads that
	/// form's layout.
	/// </summary>
	public class ImportExportForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_B1UP_UGIE";

		public ImportExportForm(AddonData addonData) : base(addonData)
		{
			DefinedFormType = FormType;
		}

		/// <summary>
		/// Base handling runs first, and events from other form types are ignored. Each press
		/// matches at most one button, because the checks are an else-if chain.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			if (pVal.FormTypeEx == FormType)
			{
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

		/// <summary>
		/// Builds a map from each included row's file path to its "assign new code" flag. Rows with
		/// an empty file path are skipped. For example, if 2 of 3 rows have Include "Y", the prompt
		/// shows 2.
		/// </summary>
		private static void Import(B1Form eventForm)
		{
			var data = eventForm.DataTables[DataTable.Configurations.Uid];
			var selected = new Dictionary<string, bool>();
			for (var row = 0; row < data.Rows.Count; row++)
			{
				if (data.GetValueAsString(DataTable.Configurations.Columns.Include, row) != "Y"
				) continue;
				var fileName = data.GetValueAsString(DataTable.Configurations.Columns.File, row);
				var assignNewCode = data.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, row) == "Y";
				if (!string.IsNullOrEmpty(fileName)) selected.Add(fileName, assignNewCode);
			}

			if (selected.Count > 0)
			{
				var result = Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, selected.Count));
				// If the user declines, nothing is imported and the form stays open.
				if (result)
				{
					ImportExportController.ImportAll(selected);
					Notification.StatusbarSuccess(SboTranslation.ImportComplete);
					eventForm.Close();
				}
			}
			else
			{
				Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
			}
		}

		/// <summary>
		/// Sets every row's Include cell to "Y" or "N". The form is unfrozen in finally so that an
		/// error in SetValue does not leave it frozen.
		/// </summary>
		private static void IncludeExcludeAll(B1Form eventForm, bool include)
		{
			try
			{
				eventForm.Freeze();
				var data = eventForm.DataTables[DataTable.Configurations.Uid];
				for (var row = 0; row < data.Rows.Count; row++)
				{
					data.SetValue(DataTable.Configurations.Columns.Include, row, include ? "Y" : "N");
				}
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		private static void Export(B1Form eventForm)
		{
			// The folder value is filled only by Browse, because the edit text is disabled in
			// DesignForm.
			var folderPath = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
			if (string.IsNullOrEmpty(folderPath))
			{
				Notification.StatusbarError(SboTranslation.NoFolderSelected);
				return;
			}

			var data = eventForm.DataTables[DataTable.Configurations.Uid];
			var usergroups = UserGroupController.GetUserGroups();
			var selected = new List<UserGroup>();
			for (var row = 0; row < data.Rows.Count; row++)
			{
				if (data.GetValueAsString(DataTable.Configurations.Columns.Include, row) != "Y"
				) continue;
				var code = data.GetValueAsString(DataTable.Configurations.Columns.Code, row);
				// Each included row adds every user group entry whose Key equals that row's code.
				if (!string.IsNullOrEmpty(code)) selected.AddRange(usergroups.Where(reportAction => 
					reportAction.Key == code).Select(reportAction => reportAction.Value));
			}

			if (selected.Count > 0)
			{
				var result = Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, selected.Count));
				if (result)
				{
					ImportExportController.ExportAll(folderPath, selected);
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
		/// Asks for a folder and returns with the stored folder unchanged if the dialog gives back
		/// an empty string. On the export pane, it only stores the path. On the import pane, it
		/// also clears the grid and rebuilds it from the folder.
		/// </summary>
		private static void Browse(B1Form eventForm)
		{
			var dialogueFolder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
			if (string.IsNullOrEmpty(dialogueFolder)) return;
			eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = dialogueFolder;
			if (eventForm.PaneLevel != Panelevel.Import) return;
			try
			{
				var usergroups = UserGroupController.GetUserGroups();
				eventForm.Freeze();
				var files = Directory.GetFiles(dialogueFolder, "*.xml");
				var data = eventForm.DataTables[DataTable.Configurations.Uid];
				data.Rows.Clear();
				var users = UserController.GetAllUsersLowerCase();

				// Only files that IsUsergroupConfiguration accepts become rows. Every other .xml
				// file in the folder is ignored.
				foreach (var file in files.Where(ImportExportController.IsUsergroupConfiguration))
				{
					data.Rows.Add(1);
					// After one row is appended, the new row's index is Count - 1.
					var row = data.Rows.Count - 1;
					var usergroup = ImportExportController.GetXmlData(file);
					data.SetValue(DataTable.Configurations.Columns.Name, row, usergroup.Name);
					data.SetValue(DataTable.Configurations.Columns.Code, row, usergroup.Code);
					data.SetValue(DataTable.Configurations.Columns.File, row, file);
					var remarks = string.Empty;
					var hasMissingUsers = false;
					// Any group line whose user code is not in the user list marks the whole row
					// as missing users.
					foreach (var line in usergroup.Lines)
						if (!users.Contains(line.UserCode))
						{
							hasMissingUsers = true;
						}

					if (hasMissingUsers)
					{
						remarks = Translation.OneOrMoreUsersAreMissing + ". ";
					}
					// A code that already exists makes the row excluded by default with
					// AssignNewCode set to "Y". When both problems apply, the remarks read as the
					// missing-users text, then ". ", then the already-exists text.
					if (usergroups.ContainsKey(usergroup.Code))
					{
						data.SetValue(DataTable.Configurations.Columns.Include, row, "N");
						data.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "Y");
						remarks += Translation.UsergroupWithThisCodeAllreadyExist;
					}
					else
					{
						data.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
						data.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "N");
					}
					// The remark is shortened to 254, the width of the Remarks column.
					data.SetValue(DataTable.Configurations.Columns.Remarks, row, remarks.ShortenString(254));
				}
				eventForm.Grids[Grid.Configurations].AutoResizeColumns();
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// panelevel is one of the Panelevel values: 1 for import, 2 for export. Any other value
		/// leaves the title unset and the grid empty before Browse runs.
		/// </summary>
		public static void OpenForm(int panelevel)
		{
			var eventForm = DesignForm();
			try
			{
				eventForm.Freeze();
				eventForm.PaneLevel = panelevel;
				var data = eventForm.DataTables[DataTable.Configurations.Uid];
				switch (panelevel)
				{
					case Panelevel.Export:
						eventForm.Title = SboTranslation.Export;
						var usergroups = UserGroupController.GetUserGroups();
						// All rows are created in one call, then filled by a running index in the
						// order the groups are enumerated. Every group starts out included.
						data.Rows.Add(usergroups.Count);
						var row = 0;
						foreach (var keyValue in usergroups)
						{
							data.SetValue(DataTable.Configurations.Columns.Code, row, keyValue.Key);
							data.SetValue(DataTable.Configurations.Columns.Name, row, keyValue.Value.Name);
							data.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
							row++;
						}
						break;
					case Panelevel.Import:
						eventForm.Title = SboTranslation.Import;
						break;
				}
				
				var grid = eventForm.Grids[Grid.Configurations];
				// Include and AssignNewCode are checkbox columns backed by the 1-character "Y"/"N"
				// data table columns.
				grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;

				var name = grid.EditTextColumns[DataTable.Configurations.Columns.Name];
				name.Editable = false;
				name.TitleObject.Caption = SboTranslation.Name;
				name.TitleObject.Sortable = true;

				var remarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
				remarks.Editable = false;
				remarks.TitleObject.Caption = SboTranslation.Remarks;
				remarks.TitleObject.Sortable = true;
				remarks.ForeColorEx = Color.Red;

				var newCode = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
				newCode.TitleObject.Caption = Translation.AssigNewCode;

				var code = grid.Columns[DataTable.Configurations.Columns.Code];
				code.TitleObject.Caption = SboTranslation.Code;
				code.Editable = false;
				name.TitleObject.Sortable = true;
				// In export mode, the import-only Remarks and Assign New Code columns are hidden.
				if (panelevel == Panelevel.Export) // Export
				{
					remarks.Visible = false;
					newCode.Visible = false;
					code.Visible = true;
				}

				// The File column stays hidden, but it keeps the full path that Import reads.
				grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
				grid.AutoResizeColumns();
			}
			finally
			{
				eventForm.UnFreeze();
				// Browse runs after UnFreeze, even if setup threw, so the folder dialog opens as
				// soon as the form appears.
				Browse(eventForm);
			}

		}

		/// <summary>
		/// GetFromXml is tried first. When it returns null, the whole layout is built in code and
		/// then saved with SaveToXML.
		/// </summary>
		private static B1Form DesignForm()
		{
			var eventForm = B1Form.GetFromXml(FormType);
			if(eventForm == null)
			{
				eventForm = new B1Form(string.Empty, FormType, fbs_Fixed, 800, 500, false);

				eventForm.UserDatasources.Add(Userdatasource.Folder, dt_SHORT_TEXT, 254);

				var configurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);

				// Each folder label belongs to one pane: 2 for export, 1 for import. Both are
				// moved to the same spot, since only one is shown at a time.
				var folderToExportTo = eventForm.StaticTexts.AddToPane(2, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
				var folderToImportFrom = eventForm.StaticTexts.AddToPane(1, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

				var configurationslist = eventForm.DataTables.Add(DataTable.Configurations.Uid);
				configurationslist.Columns.Add(DataTable.Configurations.Columns.Include, ft_AlphaNumeric, 1);
				configurationslist.Columns.Add(DataTable.Configurations.Columns.Code, ft_AlphaNumeric, 50);
				configurationslist.Columns.Add(DataTable.Configurations.Columns.Name, ft_AlphaNumeric, 100);
				configurationslist.Columns.Add(DataTable.Configurations.Columns.Remarks, ft_AlphaNumeric, 254);
				// The File column uses ft_Text so it can hold a full file path.
				configurationslist.Columns.Add(DataTable.Configurations.Columns.File, ft_Text, 254);
				configurationslist.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, ft_AlphaNumeric, 1);

				var configurationsgrid = eventForm.Grids.Add(Grid.Configurations, configurationslist, 650, 400, ms_None);

				var choosefolderbutton = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

				// Each OK button is tied to its pane, so only Export or Import is visible at any
				// one time.
				eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
				eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
				eventForm.Buttons.AddCancel();

				var all = eventForm.Buttons.Add(Button.All, SboTranslation.All);
				eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

				var folderpath = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
				// Disabled so the folder can only be set through the Browse dialog.
				folderpath.Enabled = false;

				folderToImportFrom.Move(5, 5);
				folderToExportTo.Move(5, 5);
				// Layout hangs off folderToImportFrom, which sits at the same position as
				// folderToExportTo, so both panes line up.
				folderpath.PlaceRightTo(folderToImportFrom);
				choosefolderbutton.PlaceRightTo(folderpath, 1);
				configurations.PlaceBelow(folderToImportFrom, 5);
				configurationsgrid.PlaceRightTo(configurations);
				all.PlaceLeftTo(Button.None);

				// Links the "..." button to the folder edit text.
				choosefolderbutton.LinkTo(folderpath);
				eventForm.AddSupportForHebrewLanguage();
				eventForm.SaveToXML();
			}
			
			return eventForm;
		}

		/// <summary>
		/// Chooses the help topic from the current pane. Any other pane keeps whatever topic the
		/// base call set.
		/// </summary>
		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			switch (eventForm.PaneLevel)
			{
				case Panelevel.Import:
					e.TopicId = "Import";
					break;
				case Panelevel.Export:
					e.TopicId = "Export";
					break;
			}
		}

		/// <summary>
		/// Item UIDs for the form's buttons, matched against pressed items in EventItem.
		/// </summary>
		private struct Button
		{
			public const string All = "BOY_15";
			public const string None = "BOY_16";
			public const string Import = "BOY_11";
			public const string Export = "BOY_12";
			public const string Browse = "BOY_13";
		}

		/// <summary>
		/// UIDs for the grid's data table and its columns. Include and AssignNewCode hold "Y" or
		/// "N".
		/// </summary>
		private struct DataTable
		{
			public struct Configurations
			{
				public const string Uid = "BOY_6";
				public struct Columns
				{
					public const string Include = "BOY_6a";
					public const string Code = "BOY_6b";
					public const string Name = "BOY_6c";
					public const string File = "BOY_6d";
					public const string Remarks = "BOY_6e";
					public const string AssignNewCode = "BOY_6f";
				}
			}
		}

		private struct EditText
		{
			public const string Folder = "BOY_4";
		}

		private struct Grid
		{
			public const string Configurations = "BOY_5";
		}

		/// <summary>
		/// Public so callers of OpenForm can pass a mode. The values match the pane numbers given
		/// to AddToPane in DesignForm.
		/// </summary>
		public struct Panelevel
		{
			public const int Import = 1;
			public const int Export = 2;
		}

		private struct StaticText { public const string FolderToImportFrom = "BOY_1"; public const string FolderToExportTo = "BOY_2"; public const string Configurations = "BOY_3"; }

		/// <summary>
		/// UID of the user data source that holds the chosen folder path, up to 254 characters.
		/// </summary>
		private struct Userdatasource
		{
			public const string Folder = "BOY_14";
		}
	}
}
