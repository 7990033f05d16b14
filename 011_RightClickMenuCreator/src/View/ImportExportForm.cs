/*
 * Lists right-click menu configurations in a grid so the user can export chosen ones to a folder
 * or import chosen XML files from a folder; the pane number given to the constructor picks the
 * mode. The constructor builds or reloads the layout, fills the grid from the stored
 * configurations when exporting, sets up the columns and then opens the folder dialog at once. On
 * the import pane, choosing a folder rebuilds the grid from the folder's XML files and flags rows
 * that clash with existing form types or use absent universal functions. Button presses on the
 * form are routed to handlers that read the Include, OverRide, Code and File columns of the one
 * shared data table and pass the result to ImportExportController.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using RightClickMenuCreator.Control;
using RightClickMenuCreator.LRF;
using RightClickMenuCreator.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;

namespace RightClickMenuCreator.View
{
    /// <summary>
    /// The form type and the item event type are given to the attribute, and EventItem still checks
    /// FormTypeEx against FormType before acting.
    /// </summary>
    [B1Form(FormType, new[] { B1EventTypes.Item })]
    public class ImportExportForm : ModuleFormAdapterEx
    {
        #region Constants

        public const string FormType = "BOY_I7_IE";

        // Item UIDs of the buttons; Import and Export are OK buttons, each placed on its own pane,
        // so only the one for the current mode shows.
        private struct Button
        {
            public const string All = "BOY_B1";
            public const string None = "BOY_B2";
            public const string Import = "BOY_B3";
            public const string Export = "BOY_B4";
            public const string Browse = "BOY_B5";
        }

        // Pane numbers passed to the constructor and compared with PaneLevel in Browse and
        // ShowHelp; public so callers can choose which mode to open.
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        private struct DataTable
        {
            /// <summary>
            /// Include and OverRide are one-character "Y"/"N" columns shown as checkboxes; Code
            /// holds a DocEntry in export mode and File a full path in import mode, and both are
            /// hidden.
            /// </summary>
            public struct Configurations
            {
                public const string Uid = "BOY_DB1";

                public struct Columns
                {
                    public const string Include = "BOY_DB1A";
                    public const string Code = "BOY_DB1B";
                    public const string FormType = "BOY_DB1C";
                    public const string Description = "BOY_DB1D";
                    public const string File = "BOY_DB1E";
                    public const string Remarks = "BOY_DB1F";
                    public const string OverRide = "BOY_DB1G";
                }
            }
        }
        
        private struct EditText
        {
            public const string Folder = "BOY_E1";
        }

        private struct Grid
        {
            public const string Configurations = "BOY_G1";
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_S1";
            public const string FolderToExportTo = "BOY_S2";
            public const string Configurations = "BOY_S3";
        }

        private struct Userdatasource
        {
            /// <summary>
            /// Holds the chosen folder path (up to 254 characters), bound to the disabled folder
            /// edit so it changes only through Browse.
            /// </summary>
            public const string Folder = "BOY_U1";
        }

        #endregion Constants

        #region Constructors

        // The base form starts with an empty title, a fixed border and an 800 by 500 size; the
        // title is set below from the pane.
        public ImportExportForm(int panelevel)
            : base(string.Empty, BoFormBorderStyle.fbs_Fixed, 800, 500, null)
        {
            // Must run before the lookups below, which find the data table and grid by UID.
            DesignForm();

            using (Freeze())
            {
                // Set before Browse is called at the end, because Browse only reads files when
                // PaneLevel is the import pane.
                PaneLevel = panelevel;

                var table = DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    Title = SboTranslation.Export;

                    var configurations = ConfigurationController.GetConfigurations();
                    // Adds all rows in one call and then fills them by index; every row starts
                    // with Include set to "Y", so an export takes everything unless the user
                    // unticks rows.
                    table.Rows.Add(configurations.Count);

                    for (int i = 0; i < configurations.Count; i++)
                    {
                        var configuration = configurations[i];

                        // The DocEntry stored here is what Export later converts back to an
                        // integer to find the configuration.
                        table.SetValue(DataTable.Configurations.Columns.Code, i, configuration.DocEntry);
                        table.SetValue(DataTable.Configurations.Columns.Description, i, configuration.Description);
                        table.SetValue(DataTable.Configurations.Columns.FormType, i, configuration.FormType);
                        table.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    // The import grid stays empty here; its rows come only from Browse.
                    Title = SboTranslation.Import;
                }

                var grid = Grids[Grid.Configurations];

                grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;

                var formtypeCol = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];
                // Only the Include and OverRide checkbox columns are left editable, so the user
                // can change the selection but not the data.
                formtypeCol.Editable = false;
                formtypeCol.TitleObject.Caption = SboTranslation.Formtype;
                formtypeCol.TitleObject.Sortable = true;

                var descriptionCol = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                descriptionCol.Editable = false;
                descriptionCol.TitleObject.Caption = SboTranslation.Description;
                descriptionCol.TitleObject.Sortable = true;

                var remarksCol = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarksCol.Editable = false;
                remarksCol.TitleObject.Caption = SboTranslation.Remarks;
                remarksCol.TitleObject.Sortable = true;
                remarksCol.ForeColorEx = System.Drawing.Color.Red;

                var overwriteCol = grid.CheckBoxColumns[DataTable.Configurations.Columns.OverRide];
                overwriteCol.TitleObject.Caption = SboTranslation.Overwrite;
                overwriteCol.TitleObject.Sortable = true;

                if (panelevel == Panelevel.Export)
                {
                    // Remarks are written only by Browse on the import pane, so the column is
                    // hidden for export.
                    grid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;
                }

                grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();

                // Opens the folder dialog straight away; if the user cancels, the folder stays
                // empty and, on the import pane, the grid stays empty until Browse is pressed.
                Browse();
            }
        }

        #endregion Constructors

        #region Methods

        #region UI

        // Returns early when LoadedFromXml reports true; otherwise builds every item and ends with
        // SaveToXML.
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

            var configurationsLabel = StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);

            var exportFolderLabel = StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
            var importFolderLabel = StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

            var table = DataTables.Add(DataTable.Configurations.Uid);
            table.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            table.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
            table.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 50);
            table.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
            table.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
            // Remarks is 254 wide, matching the limit ShortenString applies in Browse.
            table.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
            table.Columns.Add(DataTable.Configurations.Columns.OverRide, BoFieldsType.ft_AlphaNumeric, 1);

            // The grid is bound to the table just created, 650 by 400, with row selection turned
            // off.
            var configurationsGrid = Grids.Add(Grid.Configurations, table,   650, 400, BoMatrixSelect.ms_None);

            var browseButton = Buttons.Add(Button.Browse, "...", 20, 14);

            Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
            Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
            Buttons.AddCancel();
            var allbutton = Buttons.Add(Button.All, SboTranslation.All);
            Buttons.AddBottomRight(Button.None, SboTranslation.None);

            var folderEdit = EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
            folderEdit.Enabled = false;

            // Both folder labels get the same position because only one pane is shown at a time,
            // so the folder edit and browse button placed after the import label line up in either
            // mode.
            importFolderLabel.Move(5, 5);
            exportFolderLabel.Move(5, 5);
            folderEdit.PlaceRightTo(importFolderLabel);
            browseButton.PlaceRightTo(folderEdit, 1);

            configurationsLabel.PlaceBelow(importFolderLabel, 5);
            configurationsGrid.PlaceRightTo(configurationsLabel);
            allbutton.PlaceLeftTo(Button.None);
            
            browseButton.LinkTo(folderEdit);
            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        // Runs the base handler first, then handles at most one button per event, and only for
        // this form type.
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.All))
                {
                    IncludeExcludeAll(true);
                }
                else if (pVal.IsItemPressed(Button.None))
                {
                    IncludeExcludeAll(false);
                }
                else if (pVal.IsItemPressed(Button.Browse))
                {
                    Browse();
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import();
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export();
                }
            }
        }

        // Sets Include on every row to "Y" or "N"; OverRide values are left as they are.
        private void IncludeExcludeAll(bool include)
        {
            using (Freeze())
            {
                var configurations = DataTables[DataTable.Configurations.Uid];

                for (int i = 0; i < configurations.Rows.Count; i++)
                {
                    configurations.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
        }

        #endregion UI

        #region Browse

        // A cancelled dialog or empty result leaves the previous folder and grid rows untouched;
        // on the export pane only the folder is stored.
        private void Browse()
        {
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(folder))
            {
                UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                if (PaneLevel == Panelevel.Import)
                {
                    var existingConfigurations = ConfigurationController.GetConfigurations();

                    // The universal function list is refreshed before it is read, so the check
                    // below sees the current set.
                    UniversalFunctions.Control.ConfigurationController.Refresh();
                    var universalFunctions = UniversalFunctions.Control.ConfigurationController.GetConfigurations();

                    using (Freeze())
                    {
                        var files = Directory.GetFiles(folder, "*.xml");
                        var configurations = DataTables[DataTable.Configurations.Uid];
                        // Old rows are cleared so the grid shows only files from the newly chosen
                        // folder.
                        configurations.Rows.Clear();
                        
                        // Only XML files that IsFunctionButtonConfiguration accepts get a row;
                        // other files are skipped without a message.
                        foreach (var file in files.Where(f => ImportExportController.IsFunctionButtonConfiguration(f)))
                        {
                            configurations.Rows.Add(1);
                            // After adding one row, the new row's index is the count minus one.
                            var row = configurations.Rows.Count - 1;

                            var configuration = ImportExportController.GetXmlData(file);

                            // Check if the configuration uses any universal functions that doesn't exist
                            bool universalFunctionMissing = false;
                            foreach (var menu in configuration.Menues)
                            {
                                // The menu's function name is upper-cased before ContainsKey, and
                                // menus with no function name are skipped; the loop stops at the
                                // first missing one.
                                if (!string.IsNullOrEmpty(menu.UniversalFunction) && !universalFunctions.ContainsKey(menu.UniversalFunction.ToUpperInvariant()))
                                {
                                    universalFunctionMissing = true;
                                    break;
                                }
                            }

                            // Three outcomes: an existing form type gives Include "N" and a
                            // remark, extended when a function is also missing; only a missing
                            // function gives Include "N" with its own remark; otherwise Include is
                            // "Y". OverRide always starts at "N". For example, a file for an
                            // already configured form type with a missing function gets both
                            // messages joined by ". " and cut to 254 characters.
                            if (existingConfigurations.FirstOrDefault(x => x.FormType == configuration.FormType) != null)
                            {
                                configurations.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                configurations.SetValue(DataTable.Configurations.Columns.OverRide, row, "N");
                                string remarks = Translation.RightClickMenuConfigurationForThisFormTypeAlreadyExist;
                                if (universalFunctionMissing)
                                {
                                    remarks += ". " + Translation.OneOrMoreUniversalFunctionsAreMissing;
                                }
                                configurations.SetValue(DataTable.Configurations.Columns.Remarks, row, StringHelper.ShortenString(remarks, 254));
                            }
                            else if (universalFunctionMissing)
                            {
                                configurations.SetValue(DataTable.Configurations.Columns.Remarks, row, StringHelper.ShortenString(Translation.OneOrMoreUniversalFunctionsAreMissing, 254));
                                configurations.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                configurations.SetValue(DataTable.Configurations.Columns.OverRide, row, "N");
                            }
                            else
                            {
                                configurations.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                                configurations.SetValue(DataTable.Configurations.Columns.OverRide, row, "N");
                            }

                            // The full path is kept so Import can parse the file again.
                            configurations.SetValue(DataTable.Configurations.Columns.File, row, file);
                            configurations.SetValue(DataTable.Configurations.Columns.Description, row, configuration.Description);
                            configurations.SetValue(DataTable.Configurations.Columns.FormType, row, configuration.FormType);
                        }

                        Grids[Grid.Configurations].AutoResizeColumns();
                    }
                }
            }
        }

        #endregion Browse

        #region Import

        // Collects paths of included rows; an included row whose form type already exists and
        // whose OverRide is not "Y" is recorded as a warning instead. The clash is checked again
        // against configurations read now, not those read in Browse.
        private void Import()
        {
            var warnings = new List<string>();

            var existingConfigurations = ConfigurationController.GetConfigurations();
            var configurations = DataTables[DataTable.Configurations.Uid];

            var files = new List<string>();
            for (int i = 0; i < configurations.Rows.Count; i++)
            {
                if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    var formtype = configurations.GetValueAsString(DataTable.Configurations.Columns.FormType, i);

                    if (existingConfigurations.FirstOrDefault(x => x.FormType == formtype) != null && configurations.GetValueAsString(DataTable.Configurations.Columns.OverRide, i) != "Y")
                    {
                        warnings.Add(formtype);
                    }
                    else
                    {
                        var file = configurations.GetValueAsString(DataTable.Configurations.Columns.File, i);
                        if (!string.IsNullOrEmpty(file))
                        {
                            files.Add(file);
                        }
                    }
                }
            }

            // Any single warning stops the whole import. For example, with three rows ticked and
            // one clashing without override, nothing is imported and only the error is shown.
            if (warnings.Count > 0)
            {
                Notification.StatusbarError(Translation.OneOrMoreFormtypesWarning);
            }
            else if (files.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, files.Count)))
                {
                    try
                    {
                        // Each path is parsed again with GetXmlData and the results go to
                        // ImportAll together; on success the form closes.
                        ImportExportController.ImportAll(files.ToArray().Select(ImportExportController.GetXmlData));
                        Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                        Close();
                    }
                    catch (Exception e)
                    {
                        // On failure the exception text is appended to the message and the form
                        // stays open so the user can change the selection.
                        Notification.MessageBox(Translation.CouldNotImportConfiguration + e);
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        #endregion Import

        #region Export

        private void Export()
        {
            // Export requires a folder, which comes only from Browse, because the edit field is
            // disabled.
            var folder = UserDatasources[Userdatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var configurations = DataTables[DataTable.Configurations.Uid];
            var all = ConfigurationController.GetConfigurations();
            var selected = new List<Configuration>();

            for (int i = 0; i < configurations.Rows.Count; i++)
            {
                if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    var code = configurations.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                    if (!string.IsNullOrEmpty(code))
                    {
                        // Single needs exactly one configuration with this DocEntry in the list
                        // just reloaded; rows with an empty Code are skipped.
                        selected.Add(all.Single(x => x.DocEntry == Convert.ToInt32(code)));
                    }
                }
            }

            if (selected.Count > 0)
            {
                // The prompt shows the number of configurations; the export runs and the form
                // closes only if the user confirms.
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, selected.Count)))
                {
                    ImportExportController.ExportAll(folder, selected);
                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        #endregion Export

        // After the base handler, picks the help topic from the current pane; any other pane value
        // leaves the topic as the base set it.
        public override void ShowHelp(SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(e);

            switch (PaneLevel)
            {
                case Panelevel.Import:
                    e.TopicId = "Import";
                    break;
                case Panelevel.Export:
                    e.TopicId = "Export";
                    break;
            }
        }

        #endregion Methods
    }
}
