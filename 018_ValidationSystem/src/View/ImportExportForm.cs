/*
 * Builds and drives a dialog that either imports validation configurations from XML files in a
 * chosen folder or exports stored configurations to one, depending on the pane level it is opened
 * with. OpenForm gets the layout from DesignForm, fills the grid on the export pane and then calls
 * Browse, which asks for a folder and, on the import pane, lists the usable XML files found there.
 * EventItem sends each button press to Import, Export, Browse or IncludeExcludeAll. These methods
 * share two pieces of form state: the user data source that holds the folder path, and the grid's
 * data table, whose Include column holds "Y" or "N" for each row.
 */
namespace ValidationSystem.View
{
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
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using ValidationSystem.Control;
    using ValidationSystem.LRF;
    using ValidationSystem.Model;

    /// <summary>
    /// One class serves both directions; Panelevel picks which buttons, labels and columns are
    /// active.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Sets DefinedFormType to the same constant that EventItem checks and DesignForm uses as
        /// its XML layout key.
        /// </summary>
        public ImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public const string FormType = "BOY_40_IE";

        /// <summary>
        /// These values are the form's pane numbers.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        /// <summary>
        /// Holds the chosen folder path; the disabled folder edit text is bound to it, and Browse
        /// is the only code here that writes it.
        /// </summary>
        private struct UserDatasource
        {
            public const string Folder = "BOY_14";
        }
        
        private struct EditText
        {
            public const string Folder = "BOY_4";
        }
        
        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        /// <summary>
        /// UIDs of the grid's data table and its columns; Include holds "Y" or "N", File is filled
        /// only on the import pane and Code only on the export pane.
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
                }
            }
        }

        private struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        /// <summary>
        /// Base handling runs first, then events from other form types are ignored; each matched
        /// button returns at once, so a single event triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType) return;

            if (pVal.IsItemPressed(Button.All))
            {
                IncludeExcludeAll(eventForm, true);
                return;
            }

            if (pVal.IsItemPressed(Button.None))
            {
                IncludeExcludeAll(eventForm, false);
                return;
            }

            if (pVal.IsItemPressed(Button.Browse))
            {
                Browse(eventForm);
                return;
            }
            
            if (pVal.IsItemPressed(Button.Import))
            {
                Import(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.Export))
            {
                Export(eventForm);
                return;
            }
        }

        /// <summary>
        /// Collects the File path of every row whose Include is "Y" and whose path is non-empty.
        /// For example, with three rows where two are "Y" and one of those has no path, one file is
        /// selected. An empty selection only shows a warning and leaves the form open; a confirmed
        /// prompt imports and then closes the form.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];

            var selected = new List<string>();
            for (int rowIndex = 0; rowIndex < configurations.Rows.Count; rowIndex++)
            {
                if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, rowIndex) != "Y") continue;
                string file = configurations.GetValueAsString(DataTable.Configurations.Columns.File, rowIndex);
                if (string.IsNullOrEmpty(file)) continue;
                selected.Add(file);
            }

            if (selected.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, selected.Count)))
                {
                    // Select is lazy, so GetXmlData runs on each file only as ImportAll enumerates
                    // the sequence.
                    ImportExportController.ImportAll(selected.ToArray().Select(ImportExportController.GetXmlData));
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
        /// A folder is required before anything else is read, so pressing Export before browsing
        /// shows an error and returns.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            string folder = eventForm.UserDatasources[UserDatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

            // Reloads the stored configurations so that each grid row's Code can be mapped back to
            // its full object.
            ValidationConfigCollection configurations = ConfigurationController.GetConfigurations();
            
            var selected = new ValidationConfigCollection();
            for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
            {
                string value;
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, rowIndex) != "Y") continue;
                value = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, rowIndex);
                if (string.IsNullOrEmpty(value)) continue;
                // Code holds the DocEntry written by OpenForm and is compared as a string; Single
                // throws if no configuration, or more than one, has that DocEntry.
                selected.Add(configurations.Where(x => x.DocEntry.ToString() == value).Single());
            }

            if (selected.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, selected.Count)))
                {
                    ImportExportController.ExportAll(folder, selected);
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
        /// Lets the user pick a folder; an empty result, such as a cancelled dialog, leaves the
        /// path and the grid unchanged. The path is stored on both panes, but only the import pane
        /// rescans the folder and rebuilds the grid.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (string.IsNullOrEmpty(folder)) return;

            eventForm.UserDatasources[UserDatasource.Folder].ValueAsString = folder;

            if (eventForm.PaneLevel != Panelevel.Import) return;

            try
            {
                // Refreshes configuration data before the universal-function dictionary is read,
                // so the missing-function check below sees current data.
                ConfigurationController.Refresh();
                Dictionary<string, UniversalFunctions.Model.Configuration> universalFunctions = UniversalFunctions.Control.ConfigurationController.GetConfigurations();

                eventForm.Freeze();
                string[] files = Directory.GetFiles(folder, "*.xml");

                B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                // Clears earlier rows so that browsing again replaces the list instead of adding
                // to it.
                dataTable.Rows.Clear();
                // Adds one row for each XML file that IsB1ValidationConfig accepts; the full path
                // goes into the hidden File column for Import to read later.
                foreach (string file in files.Where(ImportExportController.IsB1ValidationConfig))
                {
                    dataTable.Rows.Add(1);
                    var newIndex = dataTable.Rows.Count - 1;
                    var configuration = ImportExportController.GetXmlData(file);
                    dataTable.SetValue(DataTable.Configurations.Columns.File, newIndex, file);
                    dataTable.SetValue(DataTable.Configurations.Columns.Description, newIndex, configuration.Name);
                    dataTable.SetValue(DataTable.Configurations.Columns.FormType, newIndex, configuration.Trigger.FormType);

                    // Set to true when any function named by the configuration is not a key of the
                    // universal-function dictionary; a true value turns the row's Include to "N"
                    // below.
                    bool includeIt = false;
                    if (!string.IsNullOrEmpty(configuration.NoCondition.UniversalFunction) &&
                        !universalFunctions.ContainsKey(configuration.NoCondition.UniversalFunction.ToUpperInvariant()))
                    {
                        includeIt = true;
                    }

                    if (!string.IsNullOrEmpty(configuration.SimpleCondition.UniversalFunction)
                        && !universalFunctions.ContainsKey(configuration.SimpleCondition.UniversalFunction))
                    {
                        includeIt = true;
                    }

                    // Every SQL condition result line is checked. For example, if two lines name
                    // functions and one of them is absent from the dictionary, the flag becomes
                    // true and the row starts unticked, with a remark.
                    foreach (ValidationConfigLine rule in configuration.SqlCondition.ConditionResults)
                    {
                        if (!string.IsNullOrEmpty(rule.UniversalFunction) &&
                            !universalFunctions.ContainsKey(rule.UniversalFunction))
                        {
                            includeIt = true;
                        }
                    }

                    if (includeIt)
                    {
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, newIndex, "N");
                        // The remark is shortened to 254 characters, the size given to the Remarks
                        // column in DesignForm.
                        dataTable.SetValue(DataTable.Configurations.Columns.Remarks, newIndex, Translation.OneOrMoreUniversalFunctionsAreMissing.ShortenString(254));
                    }
                    else
                    {
                        // Rows whose functions all exist, or that name none, start ticked for
                        // import.
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, newIndex, "Y");
                    }
                }

                // Resized after the rows are filled so the column widths fit the new contents.
                eventForm.Grids[Grid.Configurations].AutoResizeColumns();
            }
            finally
            {
                // Unfreezing in finally means a failure while reading the directory or parsing a
                // file does not leave the form frozen.
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Sets Include on every row to "Y" or "N"; freezing the form groups the per-row updates
        /// into a single redraw.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();
                B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];
                for (int rowIndex = 0; rowIndex < configurations.Rows.Count; rowIndex++)
                {
                    configurations.SetValue(DataTable.Configurations.Columns.Include, rowIndex, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Opens the dialog on the given pane. The export pane is filled right away from the stored
        /// configurations, each ticked by default; the import pane stays empty until Browse scans a
        /// folder. Column captions, editability and visibility are then set for the pane.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.PaneLevel = panelevel;
                B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];
                
                switch (panelevel)
                {
                    case Panelevel.Import:
                        eventForm.Title = SboTranslation.Import;
                        break;
                    case Panelevel.Export:
                        eventForm.Title = SboTranslation.Export;

                        ValidationConfigCollection configs = ConfigurationController.GetConfigurations();
                        // Adds all rows in one call; the loop below then fills them by index.
                        configurations.Rows.Add(configs.Count);

                        for (int rowIndex = 0; rowIndex < configs.Count; rowIndex++)
                        {
                            ValidationConfig config = configs[rowIndex];
                            // The DocEntry stored here is what Export later matches to pick
                            // configurations.
                            configurations.SetValue(DataTable.Configurations.Columns.Code, rowIndex, config.DocEntry);
                            configurations.SetValue(DataTable.Configurations.Columns.Description, rowIndex, config.Name);
                            configurations.SetValue(DataTable.Configurations.Columns.FormType, rowIndex, config.Trigger.FormType);
                            configurations.SetValue(DataTable.Configurations.Columns.Include, rowIndex, "Y");
                        }
                        break;
                }

                B1Grid grid = eventForm.Grids[Grid.Configurations];

                grid.CheckBoxColumns[DataTable.Configurations.Columns.Include]
                    .TitleObject.Caption = SboTranslation.Include;

                B1GridColumnEditText formTypeColumn = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];
                formTypeColumn.Editable = false;
                formTypeColumn.TitleObject.Caption = SboTranslation.Formtype;
                formTypeColumn.TitleObject.Sortable = true;

                B1GridColumnEditText descriptionColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                descriptionColumn.Editable = false;
                descriptionColumn.TitleObject.Caption = SboTranslation.Name;
                descriptionColumn.TitleObject.Sortable = true;

                B1GridColumnEditText remarksColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarksColumn.Editable = false;
                remarksColumn.TitleObject.Caption = SboTranslation.Remarks;
                remarksColumn.TitleObject.Sortable = true;

                // Remarks are shown in red because they are only written when universal functions
                // are missing.
                remarksColumn.ForeColorEx = Color.Red;

                // Remarks are only written by Browse on the import pane, so the column is hidden
                // on export.
                if (panelevel == Panelevel.Export) grid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;

                // Code is shown only on export, since import rows come from files and have no
                // stored number.
                if (panelevel == Panelevel.Export)
                {
                    B1GridColumn codeColumn = grid.Columns[DataTable.Configurations.Columns.Code];
                    codeColumn.Editable = false;
                    codeColumn.TitleObject.Sortable = true;
                    codeColumn.TitleObject.Caption = SboTranslation.Number;
                }
                else grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;

                // File is always hidden, but Import still reads it from the data table.
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
                // Browse is called from finally, after UnFreeze, so the folder dialog opens
                // straight away on both panes.
                Browse(eventForm);
            }
        }

        /// <summary>
        /// Loads the saved layout for FormType if there is one; otherwise builds the form in code
        /// and saves it as XML, so later calls reuse the saved design.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                eventForm.UserDatasources.Add(
                    UserDatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText configurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                
                B1StaticText folderToExportTo = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText folderToImportFrom = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                B1DataTable dt = eventForm.DataTables.Add(DataTable.Configurations.Uid);

                // A length of 1 is enough for the "Y" and "N" flags.
                dt.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);

                // Stores DocEntry numbers, which Export compares as strings.
                dt.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_ShortNumber, 254);
                dt.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
                dt.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
                dt.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dt.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                B1Grid grid = eventForm.Grids.Add(Grid.Configurations, dt, 650, 400, BoMatrixSelect.ms_None);

                B1Button button = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

                // Import and Export are each bound to their own pane, so only the button for the
                // current direction shows.
                eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
                eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
                eventForm.Buttons.AddCancel();

                B1Button allButton = eventForm.Buttons.Add(Button.All, SboTranslation.All);
                eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                // Bound to the Folder user data source and disabled, so the path can only change
                // through Browse.
                B1EditText folder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, UserDatasource.Folder, 610);
                folder.Enabled = false;

                // Both labels share one position; they belong to different panes, so only one of
                // them shows at a time.
                folderToImportFrom.Move(5, 5);
                folderToExportTo.Move(5, 5);

                folder.PlaceRightTo(folderToImportFrom);
                button.PlaceRightTo(folder, 1);

                // The grid and its caption are laid out relative to the import label, which sits
                // at the same spot as the export label.
                configurations.PlaceBelow(folderToImportFrom, 5);
                grid.PlaceRightTo(configurations);

                allButton.PlaceLeftTo(Button.None);
            
                // Links the browse button to the folder field, to which it is also placed
                // immediately to the right.
                button.LinkTo(folder);

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }

            return eventForm;
        }
        
        /// <summary>
        /// Sets the help topic from the current pane; other pane levels keep whatever the base call
        /// set.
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
