/*
 * Moves universal function configurations between the system and XML files in a folder, using one
 * form with two panes: pane 1 imports and pane 2 exports. OpenForm builds or reloads the layout
 * through DesignForm. It fills the grid with every stored configuration for export, or leaves it
 * empty for import, and then opens the folder chooser through Browse, which on the import pane
 * scans the folder's XML files into rows. EventItem routes button presses to Browse, Import,
 * Export or IncludeExcludeAll, which all work on the same configurations data table, where an
 * Include value of "Y" marks a chosen row. Import and Export each ask for confirmation, pass the
 * chosen rows to ImportExportController and close the form once done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using Shared.Control;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Model;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using Elderix.Utilities;

namespace UniversalFunctions.View
{
    /// <summary>
    /// Form adapter whose static handlers receive the event form and keep all per-form state in its
    /// data table and user datasource, not in instance fields.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves both as the filter in EventItem and as the key for the saved layout in
        /// DesignForm; ImportResultForm also compares a stored sender type against it.
        /// </summary>
        public const string FormType = "BOY_41_IE";

        private struct Button
        {
            public const string All         = "BOY_15";
            public const string None        = "BOY_16";
            public const string Import      = "BOY_11";
            public const string Export      = "BOY_12";
            public const string Browse      = "BOY_13";
        }

        /// <summary>
        /// Unique ids of the data table behind the grid and of its columns; the column types and
        /// sizes are set in DesignForm.
        /// </summary>
        private struct DataTable
        {
            internal struct Configurations
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Include             = "BOY_6a";
                    public const string Code                = "BOY_6b";
                    public const string Description         = "BOY_6d";
                    public const string File                = "BOY_6e";
                    public const string Remarks             = "BOY_6f";
                    /// <summary>
                    /// Holds "Y" when a configuration with the file's code already exists; Import
                    /// passes it on as the renumber flag, and its grid column is hidden.
                    /// </summary>
                    public const string AllreadyExist       = "BOY_6g";
                    /// <summary>
                    /// Holds the ImportSetting chosen per row; Import sends rows with value 0 to
                    /// the new-import list and rows with any other value to the override list.
                    /// </summary>
                    public const string ImportOption        = "BOY_6h";
                }
            }
        }

        private struct EditText
        {
            public const string Folder  = "BOY_4";
        }

        private struct Grid
        {
            public const string Configurations  = "BOY_5";
        }

        /// <summary>
        /// Pane numbers used for PaneLevel and for pane-bound items; ShowHelp switches on the same
        /// values as the literals 1 and 2.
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
        /// Holds the chosen folder path (short text, 254 characters) that is shown in the disabled
        /// folder edit text and read by Export.
        /// </summary>
        private struct Userdatasource
        {
            public const string Folder  = "BOY_14";
        }

        #region Constructor

        public ImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion Constructor

        #region Event Handling

        /// <summary>
        /// Runs the base handling first and then reacts only to events of this form type; at most
        /// one button branch runs per event.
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

        #endregion Event Handling

        #region Import

        /// <summary>
        /// Splits the ticked rows into two groups: a row with a non-empty file path and
        /// ImportOption 0 goes into the new-import map, and any other ticked row goes into the
        /// override list. For example, three ticked rows with two set to option 0 and one set to
        /// another option give a count of 3 in the first prompt and 1 in the override prompt.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable configurationsTable = eventForm.DataTables[DataTable.Configurations.Uid];

            // Key is the file path and the value is the AllreadyExist flag, which ImportAll
            // receives as the renumber choice for that configuration.
            Dictionary<string, bool> filePathToRenumberFunction = new Dictionary<string, bool>();
            List<string> importedFileNames = new List<string>();
  
            for (int i = 0; i < configurationsTable.Rows.Count; i++)
            {
                if (configurationsTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    string filePath = configurationsTable.GetValueAsString(DataTable.Configurations.Columns.File, i);
                    bool renumberFunction = configurationsTable.GetValueAsString(DataTable.Configurations.Columns.AllreadyExist, i) == "Y";

                    if (!String.IsNullOrEmpty(filePath) && configurationsTable.GetValueAsInteger(DataTable.Configurations.Columns.ImportOption, i) == 0)
                    {
                        filePathToRenumberFunction.Add(filePath, renumberFunction);
                    }
                    else
                    {
                        importedFileNames.Add(filePath);
                    }
                }
            }

            // Counts both lists together, so a selection made only of override rows still goes on
            // to the prompts.
            if (filePathToRenumberFunction.Count + importedFileNames.Count > 0)
            {
                // Stays null unless there are override rows, so ImportAll gets a directory only
                // for overrides.
                string directory = null;

                if (Notification.Prompt(String.Format(SboTranslation.ImportSelectedXConfigurations, filePathToRenumberFunction.Count + importedFileNames.Count)))
                { 
                    bool proceed = true;

                    if (importedFileNames.Count > 0) // overwrite one or more configurations
                    {
                        // Rows are filled by Browse from a single folder, so the directory of the
                        // first override file stands for the whole selection.
                        directory = Path.GetDirectoryName(importedFileNames[0]);
                        proceed = Notification.Prompt(String.Format(Shared.LRF.Translation.AreYouSureYouWantToOverrideConfigurations, importedFileNames.Count));
                    }

                    // Declining either prompt returns without importing and leaves the form open
                    // with its selection.
                    if (proceed)
                    {
                        // Each new-import file is parsed with GetXmlData and becomes the
                        // dictionary key, with its renumber flag as the value; the Select only
                        // repeats the pairs unchanged before ToDictionary.
                        Dictionary<Configuration, bool> configurations =
                            filePathToRenumberFunction.Select(x => new KeyValuePair<string, bool>(x.Key, x.Value)).
                                ToDictionary(x => UniversalFunctions.Control.ImportExportController.GetXmlData(x.Key), x => x.Value);

                        List<Configuration> override_changes =
                            importedFileNames.ToArray().Select(UniversalFunctions.Control.ImportExportController.GetXmlData).ToList();
                        
                        // ImportAll gets the parsed new configurations with their flags, the
                        // parsed override configurations and the directory, and returns the
                        // old-to-new code mappings.
                        ImportResult result = UniversalFunctions.Control.ImportExportController.ImportAll(configurations, override_changes, directory);

                        // The result form opens only when codes were reassigned; passing this
                        // FormType lets it open ConfigurationForm for a linked new code.
                        if (result.NewCodeMappings.Count > 0)
                        {
                            ImportResultForm.OpenForm(result, FormType);
                        }
                        
                        Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                        
                        eventForm.Close();
                    }
                } 
            }
            else
            {
                Notification.StatusbarWarning(UniversalFunctions.LRF.Translation.NoConfigurationsSelected);
            }
        }

        #endregion Import

        #region Export

        /// <summary>
        /// Reads the target folder, which only Browse sets; with no folder it reports an error and
        /// exports nothing.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            string directory = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (String.IsNullOrEmpty(directory))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
            }
            else
            {
                B1DataTable configurationsTable = eventForm.DataTables[DataTable.Configurations.Uid];
                // Refreshes before looking up codes so the export uses the currently stored
                // configurations rather than the ones listed when the form opened.
                ConfigurationController.Refresh();
                Dictionary<string, Configuration> configurations = ConfigurationController.GetConfigurations();

                List<Configuration> selectedConfigurations = new List<Configuration>();

                for (int i = 0; i < configurationsTable.Rows.Count; i++)
                {
                    if (configurationsTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                    {
                        string code = configurationsTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                        if (!String.IsNullOrEmpty(code))
                        {
                            // Compares dictionary keys with the upper-cased grid code, so keys are
                            // expected in upper case; Single requires exactly one match and throws
                            // InvalidOperationException otherwise.
                            selectedConfigurations.Add(
                                configurations.Where(x => x.Key == code.ToUpperInvariant()).Select(x => x.Value).Single());
                        }
                    }
                }

                // Ticked rows with an empty code are skipped, so this count can be lower than the
                // number of ticks.
                if (selectedConfigurations.Count > 0)
                {
                    if (Notification.Prompt(String.Format(SboTranslation.ExportSelectedXConfigurations, selectedConfigurations.Count)))
                    {
                        UniversalFunctions.Control.ImportExportController.ExportAll(directory, selectedConfigurations);

                        Notification.StatusbarSuccess(SboTranslation.ExportComplete);

                        eventForm.Close();
                    }
                }
                else
                {
                    Notification.StatusbarWarning(UniversalFunctions.LRF.Translation.NoConfigurationsSelected);
                }
            }
        }

        #endregion Export

        #region Browse

        /// <summary>
        /// An empty result from the chooser leaves the form unchanged. Otherwise the folder is
        /// stored on both panes, but the grid is only rebuilt on the import pane.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string directory = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!String.IsNullOrEmpty(directory))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = directory;

                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    try
                    {
                        // The fresh list of stored configurations is used below to flag files
                        // whose code already exists.
                        ConfigurationController.Refresh();
                        Dictionary<string, Configuration> configurations = ConfigurationController.GetConfigurations();

                        // Freezes inside the try so that the finally unfreezes the form even when
                        // reading a file or parsing XML throws.
                        eventForm.Freeze();

                        // Only *.xml files directly in the folder are listed, and the loop keeps
                        // only those IsUniversalFunction accepts.
                        string[] files = Directory.GetFiles(directory, "*.xml");

                        B1DataTable configurationsTable = eventForm.DataTables[DataTable.Configurations.Uid];
                        // Clears the old rows so that choosing another folder replaces the list
                        // instead of adding to it.
                        configurationsTable.Rows.Clear();

                        foreach (string filePath in files.Where(UniversalFunctions.Control.ImportExportController.IsUniversalFunction))
                        {
                            // Adds one row per file and addresses it as the last row.
                            configurationsTable.Rows.Add(1);

                            int rowIndex = configurationsTable.Rows.Count - 1;
                            Configuration configuration = UniversalFunctions.Control.ImportExportController.GetXmlData(filePath);

                            // A code match unticks the row, sets AllreadyExist to "Y" and writes a
                            // remark. If the Function also matches, the remark is swapped for the
                            // stronger one below; for example, an existing code with a different
                            // Function keeps the first remark.
                            bool codeAllreadyExist = configurations.Any(con => con.Value.Code == configuration.Code);

                            configurationsTable.SetValue(DataTable.Configurations.Columns.File, rowIndex, filePath);
                            configurationsTable.SetValue(DataTable.Configurations.Columns.Description, rowIndex, configuration.Name);
                            configurationsTable.SetValue(DataTable.Configurations.Columns.Code, rowIndex, configuration.Code);
                            // Every scanned row starts with the default import option, whatever
                            // its existing-code state.
                            configurationsTable.SetValue(DataTable.Configurations.Columns.ImportOption, rowIndex, ImportSetting.Default);

                            if (codeAllreadyExist)
                            {
                                string remarks = UniversalFunctions.LRF.Translation.UfWithThisCodeAllreadyExistYouCanImportAnyway;
                                configurationsTable.SetValue(DataTable.Configurations.Columns.Include, rowIndex, "N");
                                configurationsTable.SetValue(DataTable.Configurations.Columns.AllreadyExist, rowIndex, "Y");

                                if (configurations.Any(con => con.Value.Code == configuration.Code &&
                                                              con.Value.Function == configuration.Function))
                                {
                                    remarks = UniversalFunctions.LRF.Translation.ThereAllreadyExistAUfWithThisCodeAndFunction;
                                }

                                // Cut to 254 characters to fit the Remarks column width.
                                configurationsTable.SetValue(DataTable.Configurations.Columns.Remarks, rowIndex, remarks.ShortenString(254));
                            }
                            else
                            {
                                configurationsTable.SetValue(DataTable.Configurations.Columns.Include, rowIndex, "Y");
                                configurationsTable.SetValue(DataTable.Configurations.Columns.AllreadyExist, rowIndex, "N");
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

        #endregion Browse

        #region Include/Exclude All

        /// <summary>
        /// Sets only the Include column of every row to "Y" or "N" and leaves the other columns
        /// unchanged; the freeze avoids a redraw per row.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable configurationsTable = eventForm.DataTables[DataTable.Configurations.Uid];

                for (int i = 0; i < configurationsTable.Rows.Count; i++)
                {
                    configurationsTable.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        #endregion Include/Exclude All

        /// <summary>
        /// Shows the requested pane and fills the grid for export: one ticked row per stored
        /// configuration. The import pane stays empty until a folder is chosen.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();

                form.PaneLevel = panelevel;
                B1DataTable dataTable = form.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    form.Title = SboTranslation.Export;

                    ConfigurationController.Refresh();

                    List<Configuration> configurations = ConfigurationController.GetConfigurations().Values.ToList();

                    // Adds all rows in one call and then fills them by index, in the order of the
                    // configuration dictionary's values.
                    dataTable.Rows.Add(configurations.Count);

                    for (int i = 0; i < configurations.Count; i++)
                    {
                        Configuration configuration = configurations[i];

                        dataTable.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Code);
                        dataTable.SetValue(DataTable.Configurations.Columns.Description, i, configuration.Name);
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    form.Title = SboTranslation.Import;
                }

                B1Grid configurationsGrid = form.Grids[Grid.Configurations];
                // Captions, editability and sorting are set on each open, after the data is in
                // place.
                configurationsGrid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;

                B1GridColumnEditText codeColumn = configurationsGrid.EditTextColumns[DataTable.Configurations.Columns.Code];
                codeColumn.Editable = false;
                codeColumn.TitleObject.Caption = SboTranslation.Code;
                codeColumn.TitleObject.Sortable = true;

                B1GridColumnEditText descriptionColumn = configurationsGrid.EditTextColumns[DataTable.Configurations.Columns.Description];
                descriptionColumn.Editable = false;
                descriptionColumn.TitleObject.Caption = SboTranslation.Description;
                descriptionColumn.TitleObject.Sortable = true;

                B1GridColumnEditText remarkColumn = configurationsGrid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarkColumn.Editable = false;
                remarkColumn.TitleObject.Caption = SboTranslation.Remarks;
                remarkColumn.TitleObject.Sortable = true;
                // Shows remarks, which warn about existing codes, in red.
                remarkColumn.ForeColorEx = System.Drawing.Color.Red;

                B1GridColumnComboBox importOptionColumn = configurationsGrid.ComboBoxColumns[DataTable.Configurations.Columns.ImportOption];
                importOptionColumn.TitleObject.Caption = Shared.LRF.Translation.ImportOption;
                importOptionColumn.TitleObject.Sortable = true;
                // The combo's values come from ImportSettingController and display as
                // descriptions, while the stored cell value is the setting itself.
                importOptionColumn.SetValidValues(new ImportSettingController().GetImportOverrideOptionAsValidValues());
                importOptionColumn.DisplayType = BoComboDisplayType.cdt_Description;
                importOptionColumn.ExpandType = BoExpandType.et_ValueDescription;

                B1GridColumnCheckBox renumberCheckBoxColumn = configurationsGrid.CheckBoxColumns[DataTable.Configurations.Columns.AllreadyExist];

                renumberCheckBoxColumn.TitleObject.Caption =
                    UniversalFunctions.LRF.Translation.AssignNewCode;

                // Hides the existing-code flag from the user, while Import still reads it from the
                // data table.
                renumberCheckBoxColumn.Visible = false;

                // Remarks and import options only matter for import, so both are hidden on the
                // export pane.
                if (panelevel == Panelevel.Export)
                {
                    remarkColumn.Visible = false;
                    importOptionColumn.Visible = false;
                }

                // Hides the file path, which stays in the data table for Import to read.
                configurationsGrid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                configurationsGrid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
                // Called from the finally so the folder chooser opens as soon as the form is
                // shown, including when setup threw; on the import pane a chosen folder fills the
                // grid right away.
                Browse(form);
            }
        }

        /// <summary>
        /// Returns the form from its saved XML layout when one exists. Otherwise it builds the
        /// layout in code and saves it with SaveToXML, so later opens take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Fixed-border form sized 1000 by 500 with an empty title; OpenForm sets the title
                // for the chosen pane.
                form = new B1Form(String.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 1000, 500, false);

                form.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                #region StaticText

                B1StaticText configurationsHeader = form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                B1StaticText selectFolderToExportTo = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText selectFolderToImportFrom = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                #endregion //StaticText
                
                #region DataTable

                B1DataTable configurationsTable = form.DataTables.Add(DataTable.Configurations.Uid);

                // Include and AllreadyExist hold single-character "Y"/"N" flags, and ImportOption
                // holds a single-character setting.
                configurationsTable.Columns.Add(DataTable.Configurations.Columns.Include,          BoFieldsType.ft_AlphaNumeric, 1);
                configurationsTable.Columns.Add(DataTable.Configurations.Columns.Code,             BoFieldsType.ft_AlphaNumeric, 50);
                configurationsTable.Columns.Add(DataTable.Configurations.Columns.Description,      BoFieldsType.ft_AlphaNumeric, 100);
                configurationsTable.Columns.Add(DataTable.Configurations.Columns.File,             BoFieldsType.ft_Text, 254);
                configurationsTable.Columns.Add(DataTable.Configurations.Columns.Remarks,          BoFieldsType.ft_AlphaNumeric, 254);
                configurationsTable.Columns.Add(DataTable.Configurations.Columns.AllreadyExist,    BoFieldsType.ft_AlphaNumeric, 1);
                configurationsTable.Columns.Add(DataTable.Configurations.Columns.ImportOption,     BoFieldsType.ft_AlphaNumeric, 1);

                #endregion DataTable

                #region Grid

                // An 850 by 400 grid bound to the configurations table, with row selection turned
                // off.
                B1Grid configurationsGrid = form.Grids.Add(Grid.Configurations, configurationsTable, 850, 400, BoMatrixSelect.ms_None);

                #endregion Grid

                #region Buttons

                B1Item chooseFolderButton           = form.Buttons.Add(Button.Browse, "...", 20, 14);

                // Export and Import are each bound to their own pane, so only the button matching
                // the open pane is visible.
                form.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
                form.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);

                form.Buttons.AddCancel();

                B1Button includeAllButton           = form.Buttons.Add(Button.All, SboTranslation.All);
                form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                #endregion

                #region EditText

                B1EditText folderEditText = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 810);
                // Disabled so the path can only be set through the Browse button.
                folderEditText.Enabled = false;

                #endregion EditText

                #region Placing and Linking

                // Both folder labels sit in the same place because only one pane is visible at a
                // time; the edit text and header are positioned against the import label and serve
                // both panes.
                selectFolderToImportFrom.Move(5, 5);
                selectFolderToExportTo.Move(5, 5);
                folderEditText.PlaceRightTo(selectFolderToImportFrom);
                chooseFolderButton.PlaceRightTo(folderEditText, 1);
                configurationsHeader.PlaceBelow(selectFolderToImportFrom, 5);

                configurationsGrid.PlaceRightTo(configurationsHeader);

                includeAllButton.PlaceLeftTo(Button.None);

                chooseFolderButton.LinkTo(folderEditText);

                #endregion Placing and Linking
                
                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Sets the help topic by pane, where 1 is import and 2 is export; any other pane keeps
        /// what the base call set.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            switch (eventForm.PaneLevel)
            {
                case 1:
                    e.TopicId = "Import";
                    break;
                case 2:
                    e.TopicId = "Export";
                    break;
            }
        }
    }
}
