/*
 * Lets the user export stored button configurations to a folder or import configuration XML files
 * from one, using a single form with an import pane and an export pane. OpenForm picks the pane
 * and, when exporting, fills the grid's datatable with every stored configuration. It then sets up
 * the grid columns and ends, in a finally block, by calling Browse to ask for a folder. On the
 * import pane, Browse lists the folder's configuration files with remarks about duplicates and
 * missing universal functions. The Include column, set per row or by the All and None buttons,
 * decides which rows Import and Export process. The hidden Code and File columns carry the values
 * those methods act on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;
using Translation = FunctionButtons.LRF.Translation;
using ImportExportController = FunctionButtons.Control.ImportExportController;

namespace FunctionButtons.View
{
    public class ImportExportForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_99_IE";

        #endregion

        #region Nested type: Button

        struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }
        #endregion

        #region Nested type: DataTable

        struct DataTable
        {
            #region Nested type: Configurations

            public struct Configurations
            {
                #region Nested type: Columns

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

                #endregion

                public const string Uid = "BOY_6";
            }

            #endregion
        }
        #endregion

        #region Nested type: EditText

        struct EditText
        {
            public const string Folder = "BOY_4";
        }
        #endregion

        #region Nested type: Grid

        struct Grid
        {
            public const string Configurations = "BOY_5";
        }
        #endregion

        #region Nested type: Panelevel

        /// <summary>
        /// Public so callers can pass a pane level to OpenForm; DesignForm also assigns these
        /// values as the panes of the import and export items.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }
        #endregion

        #region Nested type: StaticText

        struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }
        #endregion

        #region Nested type: Userdatasource

        /// <summary>
        /// Holds the chosen folder; the disabled folder edit text is bound to it, and Export reads
        /// it.
        /// </summary>
        struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        #endregion

        public ImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events from other form types still reach the base handler but stop here.
            if (pVal.FormTypeEx != FormType) return;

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

        private static void Import(B1Form eventForm)
        {
            var dt = eventForm.DataTables[DataTable.Configurations.Uid];

            var functions = new List<string>();
            var forms = new List<string>();

            for (var i = 0; i < dt.Rows.Count; i++)
            {
                // Only rows ticked with "Y" count, and each ticked row with a file goes into
                // exactly one of the two lists.
                if (dt.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y") continue;

                var file = dt.GetValueAsString(DataTable.Configurations.Columns.File, i);

                // Rows whose ImportOption equals ImportSetting.Default go to functions, and any
                // other option goes to forms. For example, ticked a.xml (Default) and b.xml
                // (another option) plus an unticked c.xml give functions = [a.xml] and forms =
                // [b.xml], and the prompt below shows 2. Rows with an empty file are skipped by
                // both branches.
                if (!String.IsNullOrEmpty(file) && dt.GetValueAsInteger(DataTable.Configurations.Columns.ImportOption, i) == (int)ImportSetting.Default)
                    functions.Add(file);
                else if (!string.IsNullOrEmpty(file))
                    forms.Add(file);
            }

            // With nothing selected, the user gets a warning and the form stays open.
            if (functions.Count + forms.Count > 0)
            {
                string folder = null;
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, functions.Count + forms.Count)))
                {
                    // Stays true when no row uses a non-default option, so the second confirmation
                    // is asked only when forms has entries.
                    var shouldOverride = true;

                    if (forms.Count > 0)
                    {
                        // The directory of the first forms entry is passed to ImportAll, and it
                        // stays null when forms is empty. Browse lists files from a single folder,
                        // so all entries share this directory.
                        folder = Path.GetDirectoryName(forms[0]);
                        shouldOverride = Notification.Prompt(string.Format(Shared.LRF.Translation.AreYouSureYouWantToOverrideConfigurations, forms.Count));
                    }

                    if (shouldOverride)
                    {
                        try
                        {
                            // Select is deferred, so GetXmlData runs for each file while ImportAll
                            // enumerates, inside this try. A file that fails to load ends in the
                            // message box below rather than escaping the handler.
                            var functionConfigurations = functions.ToArray().Select(ImportExportController.GetXmlData);
                            var formConfigurations = forms.ToArray().Select(ImportExportController.GetXmlData);
                            ImportExportController.ImportAll(functionConfigurations, formConfigurations, folder);

                            Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                            // The form closes only after a successful import; on failure it stays
                            // open with its selection intact.
                            eventForm.Close();
                        }
                        catch (Exception ex)
                        {
                            // The exception's full string is appended to the translated message.
                            Notification.MessageBox(Translation.CouldNotImportConfiguration + ex);
                        }
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private static void Export(B1Form eventForm)
        {
            // Checked before the grid is read, so nothing is exported without a target folder.
            var folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var dt = eventForm.DataTables[DataTable.Configurations.Uid];
            var allFunctions = ConfigurationController.GetConfigurations();

            var functions = new List<Configuration>();

            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y") continue;

                // Rows with an empty code are skipped; Browse never writes a code, so rows listed
                // from a folder are never exported.
                var code = dt.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                if (!string.IsNullOrEmpty(code))
                    functions.Add(allFunctions.Where(x => x.Code == code).Single());
            }

            if (functions.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, functions.Count)))
                {
                    ImportExportController.ExportAll(folder, functions);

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
            var folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            // A cancelled or empty choice leaves both the folder and the grid untouched.
            if (!string.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                // On the export pane only the folder is stored; listing files applies to the
                // import pane alone.
                if (eventForm.PaneLevel != Panelevel.Import) return;

                // Refreshes the universal functions before reading them; the result is looked up
                // below by ContainsKey with upper-cased names.
                UniversalFunctions.Control.ConfigurationController.Refresh();
                var functions = UniversalFunctions.Control.ConfigurationController.GetConfigurations();

                try
                {
                    eventForm.Freeze();

                    // Only the folder's own .xml files are read, without subfolders, and only
                    // those that IsFunctionButtonConfiguration accepts become rows.
                    var files = Directory.GetFiles(folder, "*.xml");

                    var dt = eventForm.DataTables[DataTable.Configurations.Uid];
                    // Clearing first makes each browse replace the list instead of appending to
                    // it.
                    dt.Rows.Clear();

                    var existingFunctions = ConfigurationController.GetConfigurations();

                    foreach (var file in files.Where(ImportExportController.IsFunctionButtonConfiguration))
                    {
                        var alreadyExists = false;

                        dt.Rows.Add(1);
                        // Rows.Add(1) appends one row, so its index is the new count minus one.
                        var row = dt.Rows.Count - 1;

                        var configuration = ImportExportController.GetXmlData(file);

                        foreach (var function in existingFunctions)
                        {
                            // A stored configuration counts as the same when FormType, Users and
                            // UserSettings all match. This only adds a remark; the row stays
                            // ticked.
                            if (function.FormType == configuration.FormType && function.Users == configuration.Users && function.UserSettings == configuration.UserSettings)
                            {
                                alreadyExists = true;
                                break;
                            }
                        }

                        var functionsThatIsMissing = false;

                        foreach (var button in configuration.Buttons)
                        {
                            // A button with no universal function is ignored; otherwise its
                            // upper-cased name must be a key of the refreshed list. The first
                            // missing name stops the scan.
                            if (!string.IsNullOrEmpty(button.UniversalFunction) && !functions.ContainsKey(button.UniversalFunction.ToUpperInvariant()))
                            {
                                functionsThatIsMissing = true;
                                break;
                            }
                        }

                        //Remarks
                        string remarks = string.Empty;
                        // Both remarks can apply. The second is joined with a leading space, so a
                        // row with only the missing-function remark starts with a space.
                        if (alreadyExists) remarks += Shared.LRF.Translation.AConfigurationForThisFormtypeAndUsersAlreadyExists;
                        if (functionsThatIsMissing) remarks += " " + Translation.OneOrMoreUniversalFunctionsAreMissing;

                        // The remark is cut to 254 characters to fit the Remarks column, which
                        // DesignForm creates with size 254.
                        dt.SetValue(DataTable.Configurations.Columns.Remarks, row, remarks.ShortenString(254));
                        // Files that reference a missing universal function start unticked,
                        // although the user can still tick them.
                        dt.SetValue(DataTable.Configurations.Columns.Include, row, (functionsThatIsMissing ? "N" : "Y"));
                        dt.SetValue(DataTable.Configurations.Columns.File, row, file);
                        dt.SetValue(DataTable.Configurations.Columns.Description, row, configuration.Description);
                        dt.SetValue(DataTable.Configurations.Columns.FormType, row, configuration.FormType);
                        // Every listed file starts with the Default option, so Import puts it in
                        // the functions list unless the user picks another option in the combo.
                        dt.SetValue(DataTable.Configurations.Columns.ImportOption, row, ImportSetting.Default);
                    }

                    eventForm.Grids[Grid.Configurations].AutoResizeColumns();
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                // The form stays frozen while every row's Include is set to the same "Y" or "N"
                // that Import and Export test.
                eventForm.Freeze();

                var dt = eventForm.DataTables[DataTable.Configurations.Uid];

                for (var i = 0; i < dt.Rows.Count; i++)
                {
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
            var eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                // The pane level decides which pane-bound labels and buttons are shown, and so
                // which of the Import and Export buttons can be pressed.
                eventForm.PaneLevel = panelevel;

                var dt = eventForm.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    eventForm.Title = SboTranslation.Export;

                    var functions = ConfigurationController.GetConfigurations();

                    // Rows are added in one call to match the configuration count, then filled by
                    // index; each starts ticked.
                    dt.Rows.Add(functions.Count);

                    for (var i = 0; i < functions.Count; i++)
                    {
                        var function = functions[i];

                        dt.SetValue(DataTable.Configurations.Columns.Code, i, function.Code);
                        dt.SetValue(DataTable.Configurations.Columns.Description, i, function.Description);
                        dt.SetValue(DataTable.Configurations.Columns.FormType, i, function.FormType);
                        dt.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    eventForm.Title = SboTranslation.Import;
                }

                var grid = eventForm.Grids[Grid.Configurations];

                grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;

                // Form type, description and remarks are made read-only and sortable, so the user
                // edits only Include and ImportOption.
                B1GridColumnEditText formType = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];
                formType.Editable = false;
                formType.TitleObject.Caption = SboTranslation.Formtype;
                formType.TitleObject.Sortable = true;
                B1GridColumnEditText description = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                description.Editable = false;
                description.TitleObject.Caption = SboTranslation.Description;
                description.TitleObject.Sortable = true;

                B1GridColumnEditText remarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.TitleObject.Sortable = true;
                // Red text sets the remarks about duplicates or missing functions apart from the
                // other columns.
                remarks.ForeColorEx = Color.Red;

                var importOption = grid.ComboBoxColumns[DataTable.Configurations.Columns.ImportOption];
                importOption.TitleObject.Caption = Shared.LRF.Translation.ImportOption;
                importOption.TitleObject.Sortable = true;

                // The combo's choices come from ImportSettingController. The grid shows their
                // descriptions, while the datatable keeps the value that Import compares with
                // ImportSetting.Default.
                importOption.SetValidValues(new ImportSettingController().GetImportOverrideOptionAsValidValues());
                importOption.DisplayType = BoComboDisplayType.cdt_Description;
                importOption.ExpandType = BoExpandType.et_ValueDescription;

                // Remarks and the import option only matter for files being imported, so they are
                // hidden when exporting.
                if (panelevel == Panelevel.Export)
                {
                    grid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;
                    importOption.Visible = false;
                }

                // Code and File stay hidden on both panes; they only carry the values that Export
                // and Import act on.
                grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();

                // Called in the finally block, so the folder chooser opens after the form is
                // unfrozen, on either pane, even when the setup above throws.
                Browse(eventForm);
            }
        }

        private static B1Form DesignForm()
        {
            // Reuses a saved layout; the code below runs only when none exists, and it ends by
            // saving one.
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm != null) return eventForm;

            eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 842, 500, false);

            // Size 254 is the space for the folder path stored by Browse.
            eventForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

            //Layout
            var stxConfigurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
            var stxFolderToExportTo = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
            var stxFolderToImportFrom = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

            var dtConfigurations = eventForm.DataTables.Add(DataTable.Configurations.Uid);
            // Include and ImportOption are one-character columns; Include holds the "Y" or "N"
            // that every loop in this class compares.
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 50);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.ImportOption, BoFieldsType.ft_AlphaNumeric, 1);

            B1Grid configurationsGrid = eventForm.Grids.Add(Grid.Configurations, dtConfigurations, 692, 400, BoMatrixSelect.ms_None);

            var btnBrowse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

            // Each OK button belongs to its own pane, so only one of Export and Import is visible
            // at a time.
            eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
            eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
            eventForm.Buttons.AddCancel();

            var btnAllOk = eventForm.Buttons.Add(Button.All, SboTranslation.All);
            eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

            B1EditText txtFolder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 652);
            // Disabled so the folder can only be set through the browse button.
            txtFolder.Enabled = false;

            //Layout            
            stxFolderToImportFrom.Move(5,5);
            // Both folder labels sit at the same spot on different panes, so the edit text and
            // browse button placed against the import label line up on the export pane too.
            stxFolderToExportTo.Move(5,5);

            txtFolder.PlaceRightTo(stxFolderToImportFrom);
            btnBrowse.PlaceRightTo(txtFolder, 1);

            stxConfigurations.PlaceBelow(stxFolderToImportFrom, 5);
            configurationsGrid.PlaceRightTo(stxConfigurations);

            btnAllOk.PlaceLeftTo(Button.None);

            btnBrowse.LinkTo(txtFolder);

            eventForm.AddSupportForHebrewLanguage();

            eventForm.SaveToXML();

            return eventForm;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Pane levels other than import and export keep the topic set by the base call.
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
