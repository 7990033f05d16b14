/*
 * Runs one dialog that moves item-placement configurations between the database and XML files in a
 * folder, in an import or an export variant chosen by pane level. OpenForm loads or builds the
 * layout via DesignForm, fills the grid's data table with stored configurations for export, styles
 * the columns and then calls Browse; on the import pane Browse refills the table from the chosen
 * folder. EventItem routes button presses to Import, Export, Browse and IncludeExcludeAll, which
 * all work on the same data table and its Include column. Import and Export confirm with the user,
 * pass the ticked rows to ImportExportController and close the form on success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using ItemPlacementTool.Control;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using ConfigurationController = ItemPlacementTool.Control.ConfigurationController;
using ImportExportController = ItemPlacementTool.Control.ImportExportController;

namespace ItemPlacementTool.View
{
	public class ImportExportForm : ModuleFormAdapter
	{
		/// <summary>
		/// Matched in EventItem so events from other forms are ignored, and used by DesignForm to
		/// load or create the layout.
		/// </summary>
		public const string FormType = "BOY_IPT_IE";

		/// <summary>
		/// Button item ids, created in DesignForm and matched in EventItem.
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
		/// Ids of the grid's data table and its columns, the common key by which every method here
		/// reads and writes cells.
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
					public const string FormType = "BOY_6c";
					public const string Description = "BOY_6d";
					public const string File = "BOY_6e";
					public const string Remarks = "BOY_6f";
					public const string ImportOption = "BOY_6g";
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
		/// Pane numbers passed to OpenForm.
		/// </summary>
		public struct Panelevel
		{
			public const int Import = 1;
			public const int Export = 2;
		}

		private struct StaticText
		{
			public const string FolderToImportFrom = "BOY_1";
			public const string FolderToExportTo = "BOY_2";
			public const string Configurations = "BOY_3";
		}

		/// <summary>
		/// Holds the folder path; the folder edit text is bound to it and disabled, so only Browse
		/// sets it.
		/// </summary>
		private struct Userdatasource
		{
			public const string Folder = "BOY_14";
		}

		public ImportExportForm(AddonData addonData)
			: base(addonData)
		{
			DefinedFormType = FormType;
		}

		/// <summary>
		/// The base handler runs first, and the buttons are checked only for events of this form
		/// type.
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
				else if (pVal.IsItemPressed(Button.Import))
				{
					Import(eventForm);
				}
				else if (pVal.IsItemPressed(Button.Export))
				{
					Export(eventForm);
				}
				else if (pVal.IsItemPressed(Button.Browse))
				{
					Browse(eventForm);
				}
			}
		}

		/// <summary>
		/// Splits ticked rows that have a file into new and override lists: an ImportOption read as
		/// integer 0 means new, anything else means override. Example: ticked rows with options 0,
		/// 0 and another value give 2 new and 1 override, so the first prompt shows 3 and the
		/// second shows 1.
		/// </summary>
		private static void Import(B1Form eventForm)
		{
			B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
			List<string> newFiles = new List<string>();
			List<string> overrideFiles = new List<string>();
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				// The double negation keeps exactly the rows whose Include cell is "Y".
				if (!(dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y"))
				{
					string file = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, i);
					if (!string.IsNullOrEmpty(file) && dataTable.GetValueAsInteger(DataTable.Configurations.Columns.ImportOption, i) == 0)
					{
						newFiles.Add(file);
					}
					else if (!string.IsNullOrEmpty(file))
					{
						overrideFiles.Add(file);
					}
				}
			}
			if (newFiles.Count + overrideFiles.Count > 0)
			{
				// Stays empty unless overrides exist; it then holds the first override file's
				// directory for ImportAll.
				string directoryName = string.Empty;
				if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, newFiles.Count + overrideFiles.Count)))
				{
					bool importConfirmed = true;
					// Declining this second prompt cancels the whole import, new files included.
					if (overrideFiles.Count > 0)
					{
						directoryName = Path.GetDirectoryName(overrideFiles[0]);
						importConfirmed = Notification.Prompt(string.Format(Shared.LRF.Translation.AreYouSureYouWantToOverrideConfigurations, overrideFiles.Count));
					}
					if (importConfirmed)
					{
						try
						{
							// These queries are deferred: GetXmlData reads the files only when
							// ImportAll enumerates them, still inside the try, so read errors
							// reach the catch; every further enumeration reads the files again.
							IEnumerable<IptConfiguration> newConfigurations = from x in newFiles.ToArray() select ImportExportController.GetXmlData(x);
							IEnumerable<IptConfiguration> overrideConfigurations = from x in overrideFiles.ToArray() select ImportExportController.GetXmlData(x);
							ImportExportController.ImportAll(newConfigurations, overrideConfigurations, directoryName);
							Notification.StatusbarSuccess(SboTranslation.ImportComplete);
							eventForm.Close();
						}
						catch (Exception ex)
						{
							// The exception's ToString, stack trace included, is appended to the
							// message, and the form stays open.
							Notification.MessageBox(LRF.Translation.CouldNotImportConfiguration + ex);
						}
					}
				}
			}
			else
			{
				Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
			}
		}

		/// <summary>
		/// Needs a folder first; each ticked row's hidden Code is matched against the stored
		/// configurations before a single confirmation and ExportAll.
		/// </summary>
		private static void Export(B1Form eventForm)
		{
			string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
			if (string.IsNullOrEmpty(folder))
			{
				Notification.StatusbarError(SboTranslation.NoFolderSelected);
				return;
			}
			B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
			List<IptConfiguration> configurations = ConfigurationController.Instance.GetConfigurations();
			List<IptConfiguration> selectedConfigurations = new List<IptConfiguration>();
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				string code;
				if (!(dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y"))
				{
					code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);
					if (!string.IsNullOrEmpty(code))
					{
						// Single throws InvalidOperationException unless exactly one stored
						// configuration has this Code.
						selectedConfigurations.Add(configurations.Where((IptConfiguration x) => x.Code == code).Single());
					}
				}
			}
			if (selectedConfigurations.Count > 0)
			{
				if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, selectedConfigurations.Count)))
				{
					ImportExportController.ExportAll(folder, selectedConfigurations);
					Notification.StatusbarSuccess(SboTranslation.ExportComplete);
					eventForm.Close();
				}
			}
			else
			{
				Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
			}
		}

		/// <summary>
		/// Stores a chosen folder; an empty result leaves everything unchanged. On the import pane
		/// the table is rebuilt from the folder's files. Exceptions pass through, and the finally
		/// only unfreezes the form.
		/// </summary>
		private static void Browse(B1Form eventForm)
		{
			string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
			if (!string.IsNullOrEmpty(folder))
			{
				eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;
				if (eventForm.PaneLevel == Panelevel.Import)
				{
					try
					{
						// This fully qualified controller is a different class from the aliased
						// one: it refreshes and lists universal-function configurations, later
						// looked up by upper-cased code, while the aliased one lists stored
						// item-placement configurations.
						UniversalFunctions.Control.ConfigurationController.Refresh();
						Dictionary<string, Configuration> configurations = UniversalFunctions.Control.ConfigurationController.GetConfigurations();
						eventForm.Freeze();
						// Only the folder itself is searched, and only files that
						// IsItemPlacementTool accepts get a row. Rows are added one at a time, so
						// the new row is always the last index.
						string[] files = Directory.GetFiles(folder, "*.xml");
						B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
						dataTable.Rows.Clear();
						ConfigFormTypeCollection existingConfigurations = ConfigurationController.Instance.GetConfigurations();
						foreach (string file in from x in files
							where ImportExportController.IsItemPlacementTool(x)
							select x)
						{
							bool alreadyExists = false;
							dataTable.Rows.Add(1);
							int row = dataTable.Rows.Count - 1;

							IptConfiguration xmlData;
							xmlData = ImportExportController.GetXmlData(file);
							foreach (IptConfiguration existingConfiguration in existingConfigurations)
							{
								// A stored configuration with the same FormType, Users and
								// UserSetting counts as already present; this only adds a remark
								// and does not untick the row.
								if (existingConfiguration.FormType == xmlData.FormType && existingConfiguration.Users == xmlData.Users && existingConfiguration.UserSetting == xmlData.UserSetting)
								{
									alreadyExists = true;
									break;
								}
							}
							dataTable.SetValue(DataTable.Configurations.Columns.File, row, file);
							dataTable.SetValue(DataTable.Configurations.Columns.Description, row, xmlData.Description);
							dataTable.SetValue(DataTable.Configurations.Columns.FormType, row, xmlData.FormType);
							string remarks = string.Empty;
							if (alreadyExists)
							{
								remarks += Shared.LRF.Translation.AConfigurationForThisFormtypeAndUsersAlreadyExists;
							}
							// A universal function that the file names but the refreshed list
							// lacks adds a remark and unticks the row; a file naming none is
							// ticked. A duplicate with a missing function gets both remarks,
							// separated by a space, and "N".
							if (!string.IsNullOrEmpty(xmlData.UniversalFunction) && !configurations.ContainsKey(xmlData.UniversalFunction.ToUpperInvariant()))
							{
								remarks = remarks + " " + LRF.Translation.UniversalFunctionIsMissing;
								dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "N");
							}
							else
							{
								dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
							}
							// Cut to 254 characters, the Remarks column length set in DesignForm.
							dataTable.SetValue(DataTable.Configurations.Columns.Remarks, row, remarks.ShortenString(254));
							// Every row starts with the same import option, which Import later
							// reads to choose between new and override.
							dataTable.SetValue(DataTable.Configurations.Columns.ImportOption, row, Shared.Model.ImportSetting.UsePendingImportSetting);
						}
						eventForm.Grids[Grid.Configurations].AutoResizeColumns();
					}
					finally
					{
						eventForm.UnFreeze();
					}
				}
			}
		}

		/// <summary>
		/// Sets every Include cell to "Y" or "N" while the form is frozen, and unfreezes even if a
		/// write fails.
		/// </summary>
		private static void IncludeExcludeAll(B1Form eventForm, bool include)
		{
			try
			{
				eventForm.Freeze();
				B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					dataTable.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
				}
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// The export pane lists every stored configuration, ticked, filled by row index, and keeps
		/// Code in the hidden column that Export matches on; the import pane starts empty. The
		/// finally unfreezes and then calls Browse, so a folder dialog follows even when setup
		/// throws.
		/// </summary>
		public static void OpenForm(int panelevel)
		{
			B1Form b1Form = DesignForm();
			try
			{
				b1Form.Freeze();
				b1Form.PaneLevel = panelevel;
				B1DataTable dataTable = b1Form.DataTables[DataTable.Configurations.Uid];
				if (panelevel == Panelevel.Export)
				{
					b1Form.Title = SboTranslation.Export;
					ConfigFormTypeCollection configurations = ConfigurationController.Instance.GetConfigurations();
					dataTable.Rows.Add(configurations.Count);
					for (int i = 0; i < configurations.Count; i++)
					{
						IptConfiguration iptConfiguration = configurations[i];
						dataTable.SetValue(DataTable.Configurations.Columns.Code, i, iptConfiguration.Code);
						dataTable.SetValue(DataTable.Configurations.Columns.Description, i, iptConfiguration.Description);
						dataTable.SetValue(DataTable.Configurations.Columns.FormType, i, iptConfiguration.FormType);
						dataTable.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
					}
				}
				else if (panelevel == Panelevel.Import)
				{
					b1Form.Title = SboTranslation.Import;
				}
				B1Grid grid = b1Form.Grids[Grid.Configurations];
				grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;
				B1GridColumnEditText formTypeColumn = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];
				formTypeColumn.Editable = false;
				formTypeColumn.TitleObject.Caption = SboTranslation.Formtype;
				formTypeColumn.TitleObject.Sortable = true;
				B1GridColumnEditText descriptionColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
				descriptionColumn.Editable = false;
				descriptionColumn.TitleObject.Caption = SboTranslation.Description;
				descriptionColumn.TitleObject.Sortable = true;
				B1GridColumnEditText remarksColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
				remarksColumn.Editable = false;
				remarksColumn.TitleObject.Caption = SboTranslation.Remarks;
				remarksColumn.TitleObject.Sortable = true;
				remarksColumn.ForeColorEx = Color.Red;
				B1GridColumnComboBox importOptionColumn = grid.ComboBoxColumns[DataTable.Configurations.Columns.ImportOption];
				importOptionColumn.TitleObject.Caption = Shared.LRF.Translation.ImportOption;
				importOptionColumn.TitleObject.Sortable = true;
				importOptionColumn.SetValidValues(new Shared.Control.ImportSettingController().GetImportOverrideOptionAsValidValues());
				importOptionColumn.DisplayType = BoComboDisplayType.cdt_Description;
				importOptionColumn.ExpandType = BoExpandType.et_ValueDescription;
				// Remarks and import option are filled only by Browse for import, so the export
				// pane hides them; Code and File below stay hidden on both panes.
				if (panelevel == Panelevel.Export)
				{
					remarksColumn.Visible = false;
					importOptionColumn.Visible = false;
				}
				grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
				grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
				grid.AutoResizeColumns();
			}
			finally
			{
				b1Form.UnFreeze();
				Browse(b1Form);
			}
		}

		/// <summary>
		/// Uses the form that GetFromXml returns when there is one; only otherwise is the layout
		/// built here, ending with SaveToXML.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form b1Form = B1Form.GetFromXml(FormType);
			if (b1Form == null)
			{
				b1Form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500);
				b1Form.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);
				B1StaticText configurationsText = b1Form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
				B1StaticText folderToExportToText = b1Form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
				B1StaticText folderToImportFromText = b1Form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);
				B1DataTable dataTable = b1Form.DataTables.Add(DataTable.Configurations.Uid);
				// Include and ImportOption hold one character each, File and Remarks up to 254.
				dataTable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
				dataTable.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
				dataTable.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 50);
				dataTable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
				dataTable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
				dataTable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
				dataTable.Columns.Add(DataTable.Configurations.Columns.ImportOption, BoFieldsType.ft_AlphaNumeric, 1);
				B1Grid grid = b1Form.Grids.Add(Grid.Configurations, dataTable, 650, 400);
				B1Item browse = b1Form.Buttons.Add(Button.Browse, "...", 20, 14);
				// Each OK button and folder label belongs to one pane, so only the set for the
				// current pane shows.
				b1Form.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
				b1Form.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
				b1Form.Buttons.AddCancel();
				B1Button all = b1Form.Buttons.Add(Button.All, SboTranslation.All);
				b1Form.Buttons.AddBottomRight(Button.None, SboTranslation.None);
				B1EditText folder = b1Form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
				folder.Enabled = false;
				// Both labels sit at 5,5 on their own panes, so items placed relative to the
				// import label line up on either pane.
				folderToImportFromText.Move(5, 5);
				folderToExportToText.Move(5, 5);
				folder.PlaceRightTo(folderToImportFromText);
				browse.PlaceRightTo(folder, 1);
				configurationsText.PlaceBelow(folderToImportFromText, 5);
				grid.PlaceRightTo(configurationsText);
				all.PlaceLeftTo(Button.None);
				browse.LinkTo(folder);
				b1Form.AddSupportForHebrewLanguage();
				b1Form.SaveToXML();
			}
			return b1Form;
		}

		/// <summary>
		/// Other pane values leave the topic the base handler set.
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
	}
}
