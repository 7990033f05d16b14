/*
 * Lets the user pick a folder and either export chosen multi-button configurations to it or import
 * configuration XML files from it, with one form serving both jobs by pane level. OpenForm builds
 * or loads the form, sets the pane, pre-fills the grid with every configuration in SAP when
 * exporting, sets up the columns and then calls Browse. In the import pane Browse reads the
 * folder's XML files into the grid, marking rows that clash with existing codes or use unknown
 * universal functions. The grid's data table is the shared state: the All and None buttons set its
 * Include flags, and Import and Export act only on rows flagged "Y" before closing the form.
 */
using Elderix.Utilities;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using ConfigurationController = UniversalFunctions.Control.ConfigurationController;
using ImportResult = FunctionButtons.Control.ImportResult;

namespace FunctionButtons.View
{
    public class MultiButtonImportExportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_99_MBIE";

        public MultiButtonImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Each button press is routed to its handler; the base call comes first and events of
        /// other form types are ignored.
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
        /// Collects the file path and AssignNewCode flag of every included row that has a file,
        /// asks for confirmation with the count, parses each file and passes all of them to
        /// ImportAll. Example: three rows with two included, one of them flagged for a new code,
        /// give a dictionary of two entries and a prompt for 2 configurations. If any codes were
        /// renamed the result form is opened; on any exception a message box shows it and this form
        /// stays open.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
            Dictionary<string, bool> fileAndCodeNewCodeMappings = new Dictionary<string, bool>();

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Include holds "Y" or "N", the values written by Browse and IncludeExcludeAll.
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                    continue;
                string file = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, i);
                bool assignNewCode = dataTable.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, i) == "Y";
                if (!string.IsNullOrEmpty(file))
                {
                    // Keys are file paths from Directory.GetFiles, so each row adds a distinct
                    // key.
                    fileAndCodeNewCodeMappings.Add(file, assignNewCode);
                }
            }

            if (fileAndCodeNewCodeMappings.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, fileAndCodeNewCodeMappings.Count)))
                {
                    try
                    {
                        // Parsing happens inside the try, so a file that GetXmlData cannot read
                        // lands in the catch and ImportAll is not reached.
                        ImportResult result = MultiButtonImportExportController.ImportAll(fileAndCodeNewCodeMappings
                            .Select(x => new KeyValuePair<MultiButtonConfiguration, bool>(MultiButtonImportExportController.GetXmlData(x.Key), x.Value)).ToDictionary(x => x.Key, y => y.Value));

                        // The result form only opens when at least one code was reassigned.
                        if (result.NewCodeMappings.Count > 0)
                        {
                            ImportResultForm.OpenForm(result);
                        }
                        Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                        // Closing only after success lets the user correct the selection after a
                        // failure.
                        eventForm.Close();
                    }
                    catch (Exception ex)
                    {
                        Notification.MessageBox(Translation.CouldNotImportConfiguration + ex);
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Needs a folder first; the folder field is disabled, so it is only filled by Browse.
        /// Included rows are matched by Code against the configurations currently in SAP, then
        /// written out by ExportAll after a confirmation prompt.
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
            var configurations = MultiButtonController.GetConfigurations();
            List<MultiButtonConfiguration> toExport = new List<MultiButtonConfiguration>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                    continue;
                string code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                if (!string.IsNullOrEmpty(code))
                {
                    // Single throws if no configuration, or more than one, has exactly this code;
                    // the comparison is case-sensitive.
                    toExport.Add(configurations.Single(x => x.Code == code));
                }
            }

            if (toExport.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, toExport.Count)))
                {
                    MultiButtonImportExportController.ExportAll(folder, toExport);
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
        /// An empty result from the folder dialog leaves both the folder and the grid unchanged. In
        /// the export pane only the folder is stored; in the import pane the grid is rebuilt from
        /// the folder's XML files.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;
                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    // Reloads the universal function configurations so the missing-function check
                    // below uses current data.
                    ConfigurationController.Refresh();
                    var configurations = ConfigurationController.GetConfigurations();

                    try
                    {
                        eventForm.Freeze();
                        // Only the top directory is searched, and files that
                        // IsMultiButtonConfiguration rejects get no row.
                        string[] filePaths = Directory.GetFiles(folder, "*.xml");
                        B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                        // The table is cleared before filling, so picking a folder with no
                        // matching files leaves an empty grid.
                        dataTable.Rows.Clear();

                        var configurationsInSap = MultiButtonController.GetConfigurations();
                        foreach (string filePath in filePaths.Where(x => MultiButtonImportExportController.IsMultiButtonConfiguration(x)))
                        {
                            dataTable.Rows.Add(1);
                            // The row just added is the last one, so its index is Count minus one.
                            int row = dataTable.Rows.Count - 1;
                            var configuration = MultiButtonImportExportController.GetXmlData(filePath);
                            bool functionsAreMissing = false;
                            foreach (var line in configuration.Lines)
                            {
                                // A line with no universal function is skipped; otherwise the
                                // function name is looked up in its upper-invariant form and the
                                // first miss stops the scan.
                                if (!string.IsNullOrEmpty(line.UniversalFunction) && !configurations.ContainsKey(line.UniversalFunction.ToUpperInvariant()))
                                {
                                    functionsAreMissing = true;
                                    break;
                                }
                            }

                            // Codes are compared case-insensitively, so a file with code "abc"
                            // clashes with an existing "ABC". A clashing row starts unchecked with
                            // AssignNewCode set and a remark, so importing it needs an explicit
                            // tick and then gets a new code.
                            if (configurationsInSap.Any(x => x.Code.ToUpperInvariant() == configuration.Code.ToUpperInvariant()))
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "Y");
                                string remarks = Translation.MbAlreadyExistImportWithNewCode;
                                if (functionsAreMissing)
                                {
                                    remarks += Translation.OneOrMoreUniversalFunctionsAreMissing;
                                }
                                // Remarks are cut to 254 characters, the size of the Remarks
                                // column.
                                dataTable.SetValue(DataTable.Configurations.Columns.Remarks, row, remarks.ShortenString(254));
                            }

                            else
                            {
                                // A configuration with no code clash is included by default unless
                                // it needs a missing universal function, in which case it starts
                                // unchecked with a remark.
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, row, functionsAreMissing ? "N" : "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "N");
                                if (functionsAreMissing)
                                {
                                    dataTable.SetValue(DataTable.Configurations.Columns.Remarks, row, Translation.OneOrMoreUniversalFunctionsAreMissing.ShortenString(254));
                                }
                            }

                            // The full path goes into the hidden File column, which Import reads
                            // back to load the file.
                            dataTable.SetValue(DataTable.Configurations.Columns.File, row, filePath);
                            dataTable.SetValue(DataTable.Configurations.Columns.Code, row, configuration.Code);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, row, configuration.Name);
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
        /// Writes "Y" or "N" into every row's Include cell, the values Import and Export test for.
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

        #region Designform

        /// <summary>
        /// Expects Panelevel.Import or Panelevel.Export; any other value gets neither a title nor
        /// pre-filled rows. The column settings below are applied on every open, whether DesignForm
        /// built the form or loaded it from saved XML.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.PaneLevel = panelevel;
                B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    eventForm.Title = SboTranslation.Export;

                    //Fill the table with the configurations.
                    var configurations = MultiButtonController.GetConfigurations();
                    // In export mode every configuration in SAP gets a row and starts included.
                    dataTable.Rows.Add(configurations.Count);
                    for (int i = 0; i < configurations.Count; i++)
                    {
                        var configuration = configurations[i];
                        dataTable.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Code);
                        dataTable.SetValue(DataTable.Configurations.Columns.Description, i, configuration.Name);
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    eventForm.Title = SboTranslation.Import;
                }

                B1Grid grid = eventForm.Grids[Grid.Configurations];
                B1GridColumnCheckBox includeColumn = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                includeColumn.TitleObject.Caption = SboTranslation.Include;
                B1GridColumnEditText codeColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Code];
                codeColumn.Editable = false;
                codeColumn.TitleObject.Caption = SboTranslation.Code;
                codeColumn.TitleObject.Sortable = true;
                B1GridColumnEditText descriptionColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                descriptionColumn.Editable = false;
                descriptionColumn.TitleObject.Caption = SboTranslation.Description;
                descriptionColumn.TitleObject.Sortable = true;
                B1GridColumnEditText remarksColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarksColumn.Editable = false;
                remarksColumn.TitleObject.Caption = SboTranslation.Remarks;
                remarksColumn.TitleObject.Sortable = true;
                // Remarks are shown in red, as they only carry warnings from Browse.
                remarksColumn.ForeColorEx = Color.Red;
                B1GridColumnCheckBox newCodeColumn = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                newCodeColumn.TitleObject.Caption = Translation.AssignNewCode;
                // Remarks and the new-code flag only matter for import, so export hides them.
                if (panelevel == Panelevel.Export)
                {
                    remarksColumn.Visible = false;
                    newCodeColumn.Visible = false;
                }

                // The File column holds full paths for Import to read and is never shown.
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
                // Browse runs after UnFreeze so the folder dialog opens over an unfrozen form, and
                // being in finally it runs even if the setup above threw.
                Browse(eventForm);
            }
        }

        /// <summary>
        /// Builds the form once and saves it to XML; later calls load that copy. The title is left
        /// empty here because OpenForm sets it per pane.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(string.Empty, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 800, 500);

                // The folder value is bound to a disabled edit text, so Browse is the only way to
                // change it.
                eventForm.UserDatasources.Add(Userdatasource.Folder, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 254);

                B1StaticText configurationsLabel = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);

                B1StaticText exportLabel = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText importLabel = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                B1DataTable configurationsDataTable = eventForm.DataTables.Add(DataTable.Configurations.Uid);
                // Include and AssignNewCode are one character wide, enough for the "Y"/"N" flags.
                configurationsDataTable.Columns.Add(DataTable.Configurations.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                configurationsDataTable.Columns.Add(DataTable.Configurations.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                configurationsDataTable.Columns.Add(DataTable.Configurations.Columns.Description, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                configurationsDataTable.Columns.Add(DataTable.Configurations.Columns.File, SAPbouiCOM.BoFieldsType.ft_Text, 254);
                configurationsDataTable.Columns.Add(DataTable.Configurations.Columns.Remarks, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                configurationsDataTable.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                B1Grid configurationsGrid = eventForm.Grids.Add(Grid.Configurations, configurationsDataTable, 650, 400, SAPbouiCOM.BoMatrixSelect.ms_None);

                B1Button browseButton = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);
                // The export and import buttons each belong to one pane, so only the action
                // matching the current pane is visible.
                eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export)
                    .Panelevel(Panelevel.Export);
                eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import)
                    .Panelevel(Panelevel.Import);
                eventForm.Buttons.AddCancel();
                B1Button includeAllButton = eventForm.Buttons.Add(Button.All, SboTranslation.All);
                eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);
                B1EditText folderText = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                folderText.Enabled = false;

                //Layout
                importLabel.Move(5, 5);
                // Both folder labels sit at the same spot, one per pane, so the import label can
                // anchor the layout for both panes.
                exportLabel.Move(5, 5);
                folderText.PlaceRightTo(importLabel);
                browseButton.PlaceRightTo(folderText, 1);
                configurationsLabel.PlaceBelow(importLabel, 5);
                configurationsGrid.PlaceRightTo(configurationsLabel);
                // The All button is placed left of the None button, which sits at the bottom
                // right.
                includeAllButton.PlaceLeftTo(Button.None);
                browseButton.LinkTo(folderText);


                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        #region Grid

        /// <summary>
        /// Item UIDs shared by DesignForm, OpenForm and the event handlers.
        /// </summary>
        private struct Grid
        {
            public const string Configurations = "BOY_5";
        }


        #endregion

        #region DataTable

        private struct DataTable
        {
            #region Configurations

            public struct Configurations
            {
                public const string Uid = "BOY_6";
                #region Columns
                /// <summary>
                /// Column UIDs also serve as grid column keys, since the grid is bound to this
                /// table.
                /// </summary>
                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Description = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                    public const string AssignNewCode = "BOY_6g";
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region EditTexts

        private struct EditText
        {
            public const string Folder = "BOY_4";
        }
        #endregion

        #region Combos
        #endregion

        #region Checkboxes
        #endregion

        #region Radio buttons
        #endregion

        #region Buttons
        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }
        #endregion

        #region Staticcomponents

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }
        #endregion

        #region Userdatasources

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        /// <summary>
        /// Public because callers pass these values to OpenForm to pick import or export mode.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        #endregion
        #endregion

        #region Handlers

        #endregion

        #region Eventhandlers

        #endregion

        #region Validate
        #endregion

        #region CreateItems
        #endregion

        #region AddChooseFromList
        #endregion

        #region EnableMenus
        #endregion

        #region SetDefault

        #endregion

        #region FormDataEvent
        #endregion

        #region MenuEvent
        #endregion

        #region Helpers
        #endregion

        /// <summary>
        /// Picks the help topic by pane after the base call; any other pane value keeps the topic
        /// the base set.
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
