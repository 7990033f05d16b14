/*
 * Provides one sizable form with two pane levels, used to import universal function batch
 * configurations from XML files in a folder or to export stored ones into a folder. OpenForm sets
 * the pane, fills the grid with all stored configurations when exporting, and formats the columns.
 * It then calls Browse, which asks for a folder and, on the import pane, lists the batch XML files
 * found there with remarks about existing codes and missing universal functions. EventItem sends
 * the All, None, Browse, Import and Export buttons to their handlers. Import and Export take the
 * rows whose Include column is Y, ask the user to confirm, pass the selection to the import/export
 * controller and close the form.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Atrributes;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System.Linq;
using SBO.QuariFen.Model;
using SBO.UI.Dialogs;
using UniversalFunctions.Control;
using System.IO;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    [ModuleForm(FormType)]
    public class UfBatchImportExportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_BCIE";

        struct Buttons
        {
            public const string All = "BOY_B1";
            public const string None = "BOY_B2";
            public const string Import = "BOY_B3";
            public const string Export = "BOY_B4";
            public const string Browse = "BOY_B5";
        }

        struct StaticText
        {
            public const string FolderToImportFrom = "BOY_S1";
            public const string FolderToExportTo = "BOY_S2";
            public const string Configurations = "BOY_S3";
        }

        struct EditText
        {
            public const string Folder = "BOY_E1";
        }

        struct Grid
        {
            public const string Configurations = "BOY_G1";
        }

        struct DataTable
        {
            public struct Configurations
            {
                public const string Uid = "BOY_DT1";
                
                /// <summary>
                /// Include and AssignNewCode hold the one-character values Y or N. File holds the
                /// full path of an import file. Code and Description receive a batch's Code and
                /// Name.
                /// </summary>
                public struct Columns
                {
                    public const string Include = "BOY_DT1a";
                    public const string Code = "BOY_DT1b";
                    public const string Description = "BOY_DT1d";
                    public const string File = "BOY_DT1e";
                    public const string Remarks = "BOY_DT1f";
                    public const string AssignNewCode = "BOY_DT1g";
                }
            }
        }

        public struct UserDatasources
        {
            /// <summary>
            /// Holds the chosen folder path; it is bound to the disabled folder box, written by
            /// Browse and read by Export.
            /// </summary>
            public const string Folder = "BOY_UDS1";
        }

        /// <summary>
        /// The import controls sit on pane 1 and the export controls on pane 2; the current pane
        /// decides what Browse and ShowHelp do.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }


        public UfBatchImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events of other form types are ignored, and the else-if chain runs at most one
            // button action per event.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.All))
                    IncludeExcludeAll(eventForm, true);
                else if (pVal.IsItemPressed(Buttons.None))
                    IncludeExcludeAll(eventForm, false);
                else if (pVal.IsItemPressed(Buttons.Browse))
                    Browse(eventForm);
                else if (pVal.IsItemPressed(Buttons.Import))
                    Import(eventForm);
                else if (pVal.IsItemPressed(Buttons.Export))
                    Export(eventForm);
            }
        }

        private static void Import(B1Form eventForm)
        {
            var dt = eventForm.DataTables[DataTable.Configurations.Uid];

            // Maps each selected file path to its AssignNewCode flag; the paths come from one
            // Browse listing, one row per file.
            var includedItems = new System.Collections.Generic.Dictionary<string, bool>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only the exact value Y counts as ticked.
                if (dt.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    var file = dt.GetValueAsString(DataTable.Configurations.Columns.File, i);
                    var assignnewcode = dt.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, i) == "Y";
                    // Ticked rows with an empty File column are skipped.
                    if (!string.IsNullOrEmpty(file))
                        includedItems.Add(file, assignnewcode);
                }
            }


            if (includedItems.Count > 0)
            {
                // The prompt shows how many files are selected; declining leaves the form open and
                // imports nothing.
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, includedItems.Count)))
                {
                    // Each file is read again with GetXmlData and paired with its AssignNewCode
                    // flag, and ImportAll receives all the pairs in one call.
                    var result = UniversalFunctionBatchImportExportController.ImportAll(includedItems.Select(x => new System.Collections.Generic.KeyValuePair<UniversalFunctionBatch, bool>(UniversalFunctionBatchImportExportController.GetXmlData(x.Key), x.Value)).ToDictionary(x => x.Key, y => y.Value));

                    // The result form opens only when the import result holds code mappings;
                    // otherwise the status bar message is the only feedback.
                    if (result.NewCodeMappings.Count > 0)
                        ImportResultForm.OpenForm(result, FormType);

                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
	        }

        }

        private static void Export(B1Form eventForm)
        {
            var savePath = eventForm.UserDatasources[UserDatasources.Folder].ValueAsString;

            // With no folder chosen, Export stops with an error before it looks at the grid.
            if (string.IsNullOrEmpty(savePath))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var dt = eventForm.DataTables[DataTable.Configurations.Uid];

            // The stored list is loaded once and each ticked code is matched against it; Single
            // throws when a code has no match or more than one.
            var list = UniversalFunctionBatchController.GetConfigurations();

            var includedItems = new System.Collections.Generic.List<UniversalFunctionBatch>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    string code = dt.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                    if (!string.IsNullOrEmpty(code))
                    {
                        includedItems.Add(list.Where(x => x.Code == code).Single());
                    }
                }
            }

            if (includedItems.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, includedItems.Count)))
                {
                    UniversalFunctionBatchImportExportController.ExportAll(savePath, includedItems);

                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private static void Browse(B1Form eventForm)
        {
            // An empty result from the folder dialog leaves the form unchanged.
            var path = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty(path))
            {
                // The path is stored on both panes, but only the import pane goes on to list
                // files.
                eventForm.UserDatasources[UserDatasources.Folder].ValueAsString = path;

                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    // The stored configurations are refreshed and loaded before the listing so
                    // that file codes can be checked against them.
                    UniversalFunctionBatchController.Refresh();
                    var config = UniversalFunctionBatchController.GetConfigurations();

                    try
                    {
                        eventForm.Freeze();

                        // Only *.xml files directly inside the folder are read, and
                        // IsUfBatchXmlFile filters them further; clearing the rows first makes a
                        // second Browse replace the earlier list.
                        var files = Directory.GetFiles(path, "*.xml");
                        var dt = eventForm.DataTables[DataTable.Configurations.Uid];
                        dt.Rows.Clear();

                        foreach (string file in files.Where(UniversalFunctionBatchImportExportController.IsUfBatchXmlFile).ToArray())
                        {
                            dt.Rows.Add();
                            int row = dt.Rows.Count - 1;

                            var ufBatch = UniversalFunctionBatchImportExportController.GetXmlData(file);

                            // Example: with stored codes A and B, a file with code B is first
                            // marked Y while A is checked, then set to N with AssignNewCode Y and
                            // the remark when B matches; a file with code C ends as Y. String
                            // Equals makes the match case-sensitive.
                            foreach (UniversalFunctionBatch configurationInDb in config)
                            {
                                if (configurationInDb.Code.Equals(ufBatch.Code))
                                {
                                    dt.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                    dt.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "Y");
                                    dt.SetValue(DataTable.Configurations.Columns.Remarks, row, "Batch already exists");
                                    break;
                                }
                                dt.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                            }

                            // A batch naming a universal function that ExistUniversalFunction
                            // cannot find is excluded, and its remark is appended, joined by " - "
                            // to any existing-code remark.
                            if (!string.IsNullOrEmpty(ufBatch.UniversalFunction))
                            {
	                           if (!UniversalFunctionController.ExistUniversalFunction(ufBatch.UniversalFunction))
	                           {
                                   var existing = dt.GetValueAsString(DataTable.Configurations.Columns.Remarks, row);
                                   if (!string.IsNullOrEmpty(existing))
	                                   existing += " - ";
                                   dt.SetValue(DataTable.Configurations.Columns.Remarks, row, existing + Translation.OneOrMoreUniversalFunctionsAreMissing);
                                   dt.SetValue(DataTable.Configurations.Columns.Include, row, "N");    
	                           }
                            }
                            
                            // File is what Import later uses to read the batch again; Code and
                            // Description are only for display.
                            dt.SetValue(DataTable.Configurations.Columns.File, row, file);
                            dt.SetValue(DataTable.Configurations.Columns.Code, row, ufBatch.Code);
                            dt.SetValue(DataTable.Configurations.Columns.Description, row, ufBatch.Name);
                        }

                        eventForm.Grids[Grid.Configurations].AutoResizeColumns();
                    }
                    finally
                    {
                        // UnFreeze runs even if reading a file throws, which leaves the rows added
                        // so far in place.
                        eventForm.UnFreeze();
                    }

                }     
            }
        }

        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();

                var dt = eventForm.DataTables[DataTable.Configurations.Uid];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Every row is set, including rows Browse excluded for an existing code or a
                    // missing function, so All selects them again.
                    dt.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        public static void OpenForm(int panelevel)
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();

                // PaneLevel is set first, so the matching pane's controls show and Browse can
                // later tell which pane it is on.
                form.PaneLevel = panelevel;

                var dt = form.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    form.Title = SboTranslation.Export;

                    UniversalFunctionBatchController.Refresh();
                    var list = UniversalFunctionBatchController.GetConfigurations();

                    // All rows are added in one call and then filled by index, and every stored
                    // configuration starts ticked.
                    dt.Rows.Add(list.Count);

                    for (int i = 0; i < list.Count; i++)
                    {
                        var configuration = list[i];
                        dt.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Code);
                        dt.SetValue(DataTable.Configurations.Columns.Description, i, configuration.Name);
                        dt.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    form.Title = SboTranslation.Import;
                }


                var grid = form.Grids[Grid.Configurations];

                var include = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                include.TitleObject.Caption = SboTranslation.Include;

                // The text columns are made read-only; the two flag columns are left as they are,
                // so the user changes only the flags.
                var code = grid.EditTextColumns[DataTable.Configurations.Columns.Code];
                code.Editable = false;
                code.TitleObject.Caption = SboTranslation.Code;
                code.TitleObject.Sortable = true;
                var descriptiom = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                descriptiom.Editable = false;
                descriptiom.TitleObject.Caption = SboTranslation.Description;
                descriptiom.TitleObject.Sortable = true;
                var remarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.TitleObject.Sortable = true;
                // Remarks only ever receive the exclusion reasons written by Browse, and they are
                // drawn in red.
                remarks.ForeColorEx = System.Drawing.Color.Red;
                var checkbox = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                checkbox.TitleObject.Caption = Translation.AssignNewCode;

                // The export pane hides Remarks and AssignNewCode, which only the import listing
                // fills.
                if (panelevel == Panelevel.Export)
                {
                    remarks.Visible = false;
                    checkbox.Visible = false;
                }
                
                // File holds full paths for Import and is hidden on both panes.
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
                
                // Browse runs from the finally, after UnFreeze, so the folder dialog opens
                // straight after the form on both panes, even if formatting threw.
                Browse(form);
            }
        }

        static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // The form is built with an empty title; OpenForm sets Import or Export as the
                // title each time it opens the form.
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Sizable, 800, 500, false);
    
                // The folder path lives in this long-text data source, and the bound edit text is
                // disabled below, so only Browse sets the path.
                form.UserDatasources.Add(UserDatasources.Folder, BoDataType.dt_LONG_TEXT, 254);

                B1StaticText configurations = form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                // Both folder labels are moved to the same spot on different panes, so one shows
                // at a time; the folder box and browse button are placed against the import label.
                B1StaticText exportTo = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText importFrom = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);
                
                var dt = form.DataTables.Add(DataTable.Configurations.Uid);
                dt.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
                dt.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
                dt.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dt.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                dt.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, BoFieldsType.ft_AlphaNumeric, 1);
                // The grid allows no row selection; rows are chosen through the Include column.
                B1Grid configurationList = form.Grids.Add(Grid.Configurations, dt, 650, 400, BoMatrixSelect.ms_None);
                
                B1Button browse = form.Buttons.Add(Buttons.Browse, "...", 20, 14);
                // Export and Import are both added as OK-style buttons and then given their pane
                // level, so each pane shows one action button.
                B1Button export = form.Buttons.AddOk(Buttons.Export, SboTranslation.Export);
                export.Panelevel(Panelevel.Export);
                B1Button import = form.Buttons.AddOk(Buttons.Import, SboTranslation.Import);
                import.Panelevel(Panelevel.Import);
                form.Buttons.AddCancel();
                // All is placed left of None, which is added at the bottom right.
                B1Button all = form.Buttons.Add(Buttons.All, SboTranslation.All);
                form.Buttons.AddBottomRight(Buttons.None, SboTranslation.None);

                B1EditText folder = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, UserDatasources.Folder, 610);
                folder.Enabled = false;
                
                importFrom.Move(5, 5);
                exportTo.Move(5, 5);
                folder.PlaceRightTo(importFrom);
                browse.PlaceRightTo(folder, 1);
                configurations.PlaceBelow(importFrom, 5);
                configurationList.PlaceRightTo(configurations);
                all.PlaceLeftTo(Buttons.None);

                browse.LinkTo(folder);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // Pane values other than Import and Export keep the topic set by the base handler.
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
