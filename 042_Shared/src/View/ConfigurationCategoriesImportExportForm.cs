/*
 * Runs a fixed-size dialog with an import pane and an export pane, each listing configuration
 * categories in a grid with include check boxes. OpenForm loads or builds the design, switches to
 * the requested pane, fills the grid with existing categories for export, sets up the grid columns
 * and then opens the folder browser at once. Browse stores the chosen folder in a user data source
 * and, on the import pane, refills the grid from the category XML files in that folder, flagging
 * codes that already exist. The Import and Export buttons collect the checked rows, confirm the
 * count with the user, hand the selection to ConfigurationCategoriesExportController and close the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using SAPbouiCOM;

namespace Shared.View
{
    public class ConfigurationCategoriesImportExportForm : ModuleFormAdapter
    {
        #region UI elements
        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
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
        /// In-memory table behind the grid, one row per category or file; Include and AssignNewCode
        /// hold "Y" or "N", and File holds the full path and stays hidden in the grid.
        /// </summary>
        private struct DataTable
        {
            public struct Configurations
            {
                public const string Uid = "BOY_6";
                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code =  "BOY_6b";
                    public const string Description = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                    public const string AssignNewCode = "BOY_6g";
                }
            }
        }

        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        /// <summary>
        /// Pane numbers passed to OpenForm and compared with the form's PaneLevel; items placed on
        /// a pane show only while that pane is active.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }
        #endregion

        public ConfigurationCategoriesImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public const string FormType = "BOY_B1UP_CONFEI";

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.All))
                    IncludeExcludeAll(eventForm, true);
                else if (pVal.IsItemPressed(Button.None))
                    IncludeExcludeAll(eventForm, false);
                else if (pVal.IsItemPressed(Button.Browse))
                    Browse(eventForm);
                else if (pVal.IsItemPressed(Button.Import))
                    Import(eventForm);
                else if (pVal.IsItemPressed(Button.Export))
                    Export(eventForm);
            }
        }

        /// <summary>
        /// Collects the checked rows into a map from file path to the AssignNewCode flag, skipping
        /// rows without a file; e.g. two checked rows, one marked for a new code, give two entries
        /// and the prompt shows 2.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
            var checkedFiles = new Dictionary<string, bool>();
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, row) == "Y")
                {
                    var file = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, row);
                    var assignNewCode = dataTable.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, row) == "Y";
                    if (!string.IsNullOrEmpty(file))
                        checkedFiles.Add(file, assignNewCode);
                }
            }

            // With nothing checked only a warning appears; a declined confirmation leaves the form
            // open with its selection intact.
            if (checkedFiles.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, checkedFiles.Count)))
                {
                    ConfigurationCategoriesExportController.ImportAll(checkedFiles);
                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);

                    eventForm.Close();
                }
            }
            else
                Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
        }

        /// <summary>
        /// Sets Include to "Y" or "N" on every row, including rows Browse left unchecked because
        /// their code already exists; freezing avoids a redraw for each row.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();

                var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];



                for (int row = 0; row < dataTable.Rows.Count; row++)
                {
                    dataTable.SetValue(DataTable.Configurations.Columns.Include, row, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void Export(B1Form eventForm)
        {
            // The folder is set only by Browse, since the text field is disabled; without one the
            // export stops with an error.
            var folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

            // Checked rows are matched by code against the current category list, so a row whose
            // code no longer exists adds nothing and is not counted.
            var configurationCategories = ConfigurationCategoriesController.GetCategories();
            var exportCategories = new List<Model.ConfigurationCategory>();
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, row) == "Y")
                {
                    var code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, row);
                    if (!string.IsNullOrEmpty(code))
                        exportCategories.AddRange(configurationCategories.Where(configurationCategory => configurationCategory.Code == code));
                }
            }

            if (exportCategories.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, exportCategories.Count)))
                {
                    // The company's multi-language setting is passed along with the folder and the
                    // selected categories.
                    ConfigurationCategoriesExportController.ExportAll(folder, exportCategories, SBO.Businesslogic.B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport);
                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);

                    eventForm.Close();
                }
            }
            else
                Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
        }

        /// <summary>
        /// A cancelled dialog returns an empty string and leaves both the folder and the grid
        /// unchanged.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            var folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                // On the export pane only the folder is stored; the grid keeps the categories that
                // OpenForm loaded.
                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    try
                    {
                        // Existing categories are read once before the loop so each file's code
                        // can be checked against them.
                        var configCategories = ConfigurationCategoriesController.GetCategories();
                        eventForm.Freeze();
                        var files = System.IO.Directory.GetFiles(folder, "*.xml");
                        var dt = eventForm.DataTables[DataTable.Configurations.Uid];
                        // The grid is cleared and rebuilt on every browse, so earlier selections
                        // are lost and files that fail the category check never appear.
                        dt.Rows.Clear();
                        // Only *.xml files directly in the folder, not in subfolders, that pass
                        // IsConfigurationCategory become rows.
                        foreach (string file in files.Where(ConfigurationCategoriesExportController.IsConfigurationCategory))
                        {
                            dt.Rows.Add();
                            var row = dt.Rows.Count - 1;
                            var configuration = ConfigurationCategoriesExportController.GetXmlData(file);
                            dt.SetValue(DataTable.Configurations.Columns.File, row, file);
                            dt.SetValue(DataTable.Configurations.Columns.Description, row, configuration.Description);
                            dt.SetValue(DataTable.Configurations.Columns.Code, row, configuration.Code);

                            // A code already in use gets Include "N", AssignNewCode "Y" and a
                            // remark, so importing it needs an explicit check; a new code starts
                            // included with AssignNewCode "N".
                            var exists = configCategories.Any(x => x.Code == configuration.Code);

                            if (exists)
                            {
                                dt.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                dt.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "Y");
                                dt.SetValue(DataTable.Configurations.Columns.Remarks, row, LRF.Translation.ConfigurationWithThisCodeAlreadyExist);
                            }
                            else
                            {
                                dt.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                                dt.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "N");
                            }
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
        /// Expects Panelevel.Import or Panelevel.Export; any other value sets that pane but leaves
        /// the grid unfilled and the title unset by this method.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                eventForm.PaneLevel = panelevel;

                var dataTableCategories = eventForm.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    eventForm.Title = SboTranslation.Export;
                    var configurationCategories = ConfigurationCategoriesController.GetCategories();
                    // Adds rows for the whole list in one call, then fills them by index in list
                    // order, all included by default; e.g. three categories fill rows 0 to 2.
                    dataTableCategories.Rows.Add(configurationCategories.Count);
                    var index = 0;
                    foreach (var configurationCategory in configurationCategories)
                    {
                        dataTableCategories.SetValue(DataTable.Configurations.Columns.Code, index, configurationCategory.Code);
                        dataTableCategories.SetValue(DataTable.Configurations.Columns.Description, index, configurationCategory.Description);
                        dataTableCategories.SetValue(DataTable.Configurations.Columns.Include, index, "Y");
                        index++;
                    }

                }
                else if (panelevel == Panelevel.Import)
                {
                    eventForm.Title = SboTranslation.Import;
                }

                var grid = eventForm.Grids[Grid.Configurations];

                var includeColumn = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                includeColumn.TitleObject.Caption = SboTranslation.Include;

                var descriptionColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                descriptionColumn.Editable = false;
                descriptionColumn.TitleObject.Caption = SboTranslation.Description;
                descriptionColumn.TitleObject.Sortable = true;

                var remarksColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarksColumn.Editable = false;
                remarksColumn.TitleObject.Caption = SboTranslation.Remarks;
                remarksColumn.TitleObject.Sortable = true;
                remarksColumn.ForeColorEx = System.Drawing.Color.Red;

                var assignNewCodeColumn = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                assignNewCodeColumn.TitleObject.Caption = "Assign new code";

                var codeColumn = grid.Columns[DataTable.Configurations.Columns.Code];
                codeColumn.TitleObject.Caption = SboTranslation.Code;
                codeColumn.Editable = false;
                descriptionColumn.TitleObject.Sortable = true;

                // Remarks and the assign-new-code flag are only set by the import browse, so the
                // export pane hides them and shows the code.
                if (panelevel == Panelevel.Export)
                {
                    remarksColumn.Visible = false;
                    assignNewCodeColumn.Visible = false;
                    codeColumn.Visible = true;
                }

                // The file path column is hidden on both panes; Import reads it from the data
                // table instead.
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
                // Browse runs in finally, after unfreezing, so the folder dialog opens right after
                // the form is set up, even when setup threw.
                Browse(eventForm);
            }
        }

        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                // Built only when no saved design exists, then saved to XML at the end so later
                // opens skip this block.
                eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                // Holds the chosen folder path, up to 254 characters, shared by Browse and Export.
                eventForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                var staticConfigurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations);
                // Both folder labels are later moved to (5, 5) on different panes, so only the
                // active pane's label shows there and the folder field placed beside the import
                // label lines up with either.
                var staticExportTo = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo);
                var staticImportFrom = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom);

                var dataTable = eventForm.DataTables.Add(DataTable.Configurations.Uid);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, BoFieldsType.ft_AlphaNumeric, 1); 

                var gridConfigurations = eventForm.Grids.Add(Grid.Configurations, dataTable, 650, 400, BoMatrixSelect.ms_None);

                var btnBrowse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

                // Each pane gets its own confirm button; Cancel and the All/None buttons appear on
                // both panes.
                eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
                eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
                eventForm.Buttons.AddCancel();

                var btnAll = eventForm.Buttons.Add(Button.All, SboTranslation.All);
                eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                // Disabled so the folder can only be set through the browse button.
                var textFolder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                textFolder.Enabled = false;

                staticImportFrom.Move(5, 5);
                staticExportTo.Move(5, 5);

                textFolder.PlaceRightTo(staticImportFrom);

                btnBrowse.PlaceRightTo(textFolder, 1);

                staticConfigurations.PlaceBelow(staticImportFrom, 5);

                gridConfigurations.PlaceRightTo(staticConfigurations);

                btnAll.PlaceLeftTo(Button.None);

                btnBrowse.LinkTo(textFolder);

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }

            return eventForm;
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The help topic follows the active pane; any other pane keeps the topic the base set.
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
