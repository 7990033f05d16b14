// Written for the build: the part's import/export form (BOY_MANDATORY_IE) was missing. It follows
// the import/export forms of the other configuration parts (e.g. 034_FunctionButtons).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using MandatoryFields.Control;
using MandatoryFields.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ImportExportController = MandatoryFields.Control.ImportExportController;
using Translation = MandatoryFields.LRF.Translation;

namespace MandatoryFields.View
{
    /// <summary>
    /// Imports several configurations from the XML files of a folder, or exports several stored
    /// configurations to a folder. Pane 1 is the import view and pane 2 the export view.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// This form type is used three times: EventItem filters events by it, DesignForm loads or
        /// saves the design under it, and it is given to the base class as DefinedFormType.
        /// </summary>
        public const string FormType = "BOY_MANDATORY_IE";

        /// <summary>
        /// The enum values are also pane levels. OpenForm sets PaneLevel to the mode, Browse
        /// compares PaneLevel with ImportMultiple, and DesignForm puts the folder label and the
        /// Import or Export button on the matching pane.
        /// </summary>
        public enum ProcessModeEnum
        {
            ImportMultiple = 1,
            ExportMultiple = 2
        }

        /// <summary>
        /// Import and Export are both OK-type buttons on different panes, so only the one for the
        /// current mode is visible.
        /// </summary>
        struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        /// <summary>
        /// In the Include column, "Y" means ticked. Code is filled only in export mode and File
        /// only in import mode, and both columns are hidden; Import reads File and Export reads
        /// Code to find what each row stands for.
        /// </summary>
        struct DataTable
        {
            public struct Configurations
            {
                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string FormType = "BOY_6c";
                    public const string Description = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                }

                public const string Uid = "BOY_6";
            }
        }

        struct EditText
        {
            public const string Folder = "BOY_4";
        }

        struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        /// <summary>
        /// This data source holds the folder path shown in the disabled Folder edit text. Browse
        /// writes it, and Export reads it.
        /// </summary>
        struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        public ImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The base handler runs first, then events of other forms are dropped. Because the checks
        /// form an else-if chain, at most one action runs per press.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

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

        /// <summary>
        /// Collects the file paths of the ticked rows, asks for confirmation with their count, then
        /// reads every file and passes all configurations to ImportAll at once. Example: three rows
        /// with two ticked, one of them with an empty File, gives files.Count 1, and the prompt
        /// shows 1. On success the form closes; on any exception it stays open.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var dt = eventForm.DataTables[DataTable.Configurations.Uid];
            var files = new List<string>();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                // Only the exact value "Y" counts; "N", an empty value or anything else leaves the
                // row out.
                if (dt.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y") continue;
                var file = dt.GetValueAsString(DataTable.Configurations.Columns.File, i);
                if (!string.IsNullOrEmpty(file)) files.Add(file);
            }

            if (files.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
                return;
            }

            if (!Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, files.Count))) return;

            try
            {
                // ToList reads and parses every file before ImportAll is called. If any GetXmlData
                // call throws, ImportAll is never reached and the catch below reports the
                // exception.
                ImportExportController.ImportAll(files.Select(ImportExportController.GetXmlData).ToList());
                Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                eventForm.Close();
            }
            catch (Exception ex)
            {
                // Concatenating the exception uses its ToString, so the message box shows the
                // exception type, message and stack trace after the translated text.
                Notification.MessageBox(Translation.CouldNotImportConfiguration + ex);
            }
        }

        /// <summary>
        /// Export needs a folder first. It then maps each ticked row's Code to a configuration
        /// loaded from the store at the moment of the press, not to the list shown when the form
        /// opened.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            var folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var dt = eventForm.DataTables[DataTable.Configurations.Uid];
            var all = ConfigurationController.GetConfigurations();
            var selected = new List<MandatoryFieldConfiguration>();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y") continue;
                var code = dt.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                // Single throws if zero or several stored configurations have the code, for
                // example when one was deleted after the form opened. That exception is not caught
                // in this method.
                if (!string.IsNullOrEmpty(code)) selected.Add(all.Single(x => x.Code == code));
            }

            if (selected.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
                return;
            }

            // If the prompt is declined, the form stays open with its selection unchanged.
            // ExportAll and the closing below run without a try/catch.
            if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, selected.Count)))
            {
                ImportExportController.ExportAll(folder, selected);
                Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                eventForm.Close();
            }
        }

        /// <summary>
        /// Stores the chosen folder; on the import pane the grid is filled with the configuration
        /// files found there.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            // If the dialog is cancelled (null or empty result), the previous folder and grid
            // contents are kept.
            var folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (string.IsNullOrEmpty(folder)) return;

            // The folder is stored before the pane check, so export mode records it too. In export
            // mode the grid was already filled by OpenForm, so nothing else happens.
            eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;
            if (eventForm.PaneLevel != (int)ProcessModeEnum.ImportMultiple) return;

            try
            {
                // Freeze is called inside the try, so the finally block unfreezes the form even if
                // reading a file or the directory throws.
                eventForm.Freeze();
                var dt = eventForm.DataTables[DataTable.Configurations.Uid];
                // Clearing the rows first makes a new folder choice replace the list instead of
                // appending to it.
                dt.Rows.Clear();
                var existing = ConfigurationController.GetConfigurations();
                // Only *.xml files directly in the folder are searched, not subfolders, and each
                // one must pass IsMandatoryFieldConfigFile before it is read.
                foreach (var file in Directory.GetFiles(folder, "*.xml").Where(ImportExportController.IsMandatoryFieldConfigFile))
                {
                    var configuration = ImportExportController.GetXmlData(file);
                    // Rows.Add(1) appends a single row, so Count - 1 is the index of that new row.
                    dt.Rows.Add(1);
                    var row = dt.Rows.Count - 1;
                    // A file is flagged when a stored configuration has the same FormType, Users
                    // and UserSetting. For example, a file with form type "A", users "" and
                    // Include matches a stored rule with those same three values, and its row gets
                    // the remark. The row is still ticked, so the user has to untick it to skip
                    // it.
                    var alreadyExists = existing.Any(x => x.FormType == configuration.FormType && x.Users == configuration.Users && x.UserSetting == configuration.UserSetting);
                    dt.SetValue(DataTable.Configurations.Columns.Remarks, row, alreadyExists ? Shared.LRF.Translation.AConfigurationForThisFormtypeAndUsersAlreadyExists : string.Empty);
                    dt.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                    dt.SetValue(DataTable.Configurations.Columns.File, row, file);
                    dt.SetValue(DataTable.Configurations.Columns.Description, row, configuration.Description);
                    dt.SetValue(DataTable.Configurations.Columns.FormType, row, configuration.FormType);
                }
                // Columns are resized after filling so their widths fit the new contents.
                eventForm.Grids[Grid.Configurations].AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Sets Include to "Y" or "N" on every row, for the All and None buttons. On a grid with no
        /// rows it does nothing.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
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

        /// <summary>
        /// Opens the form on the pane of the mode; export lists every stored configuration. The
        /// folder dialog is shown at once.
        /// </summary>
        public static void OpenForm(ProcessModeEnum processMode)
        {
            // DesignForm returns either the form loaded from the saved XML design or a newly built
            // one. The captions and column settings below are applied in both cases.
            var eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                // The pane level equals the mode value: 1 for import and 2 for export. Only that
                // pane's folder label and action button are visible.
                eventForm.PaneLevel = (int)processMode;
                var dt = eventForm.DataTables[DataTable.Configurations.Uid];

                if (processMode == ProcessModeEnum.ExportMultiple)
                {
                    eventForm.Title = SboTranslation.Export;
                    var configurations = ConfigurationController.GetConfigurations();
                    // All rows are added in one call and then filled by index. With no stored
                    // configurations the grid stays empty and every row starts ticked.
                    dt.Rows.Add(configurations.Count);
                    for (var i = 0; i < configurations.Count; i++)
                    {
                        dt.SetValue(DataTable.Configurations.Columns.Code, i, configurations[i].Code);
                        dt.SetValue(DataTable.Configurations.Columns.Description, i, configurations[i].Description);
                        dt.SetValue(DataTable.Configurations.Columns.FormType, i, configurations[i].FormType);
                        dt.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else
                {
                    eventForm.Title = SboTranslation.Import;
                }

                var grid = eventForm.Grids[Grid.Configurations];
                grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;
                B1GridColumnEditText formType = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];
                // Form type, description and remarks are made read-only, while Include stays
                // editable so the user can tick or untick rows.
                formType.Editable = false;
                formType.TitleObject.Caption = SboTranslation.Formtype;
                B1GridColumnEditText description = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                description.Editable = false;
                description.TitleObject.Caption = SboTranslation.Description;
                B1GridColumnEditText remarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.ForeColorEx = Color.Red;
                if (processMode == ProcessModeEnum.ExportMultiple)
                {
                    // Remarks is hidden in export mode because only the import path through Browse
                    // fills it.
                    grid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;
                }
                // Code and File are hidden in both modes. They only carry the key that Import or
                // Export reads for each row.
                grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
                // Browse runs in the finally block after UnFreeze, so the folder dialog appears as
                // soon as the form opens. In import mode, cancelling it leaves the grid empty
                // until Browse is pressed.
                Browse(eventForm);
            }
        }

        /// <summary>
        /// If GetFromXml yields a form, it is returned as it is. Otherwise the form is built item
        /// by item, and SaveToXML is called at the end.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm != null) return eventForm;

            eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 842, 500, false);
            eventForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

            var stxConfigurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
            // Both folder labels go to the same spot on different panes. The edit text and the
            // Browse button are placed relative to the import label, which therefore also covers
            // the export pane.
            var stxFolderToExportTo = eventForm.StaticTexts.AddToPane((int)ProcessModeEnum.ExportMultiple, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
            var stxFolderToImportFrom = eventForm.StaticTexts.AddToPane((int)ProcessModeEnum.ImportMultiple, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

            var dtConfigurations = eventForm.DataTables.Add(DataTable.Configurations.Uid);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 50);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
            dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

            // The grid is bound to the data table, so the code above and below reads and writes
            // rows through the table. ms_None turns off row selection.
            B1Grid configurationsGrid = eventForm.Grids.Add(Grid.Configurations, dtConfigurations, 692, 400, BoMatrixSelect.ms_None);
            var btnBrowse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);
            eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel((int)ProcessModeEnum.ExportMultiple);
            eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel((int)ProcessModeEnum.ImportMultiple);
            eventForm.Buttons.AddCancel();
            var btnAll = eventForm.Buttons.Add(Button.All, SboTranslation.All);
            eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);
            B1EditText txtFolder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 652);
            // The folder edit text is disabled, so the path can only be set through the Browse
            // dialog.
            txtFolder.Enabled = false;

            stxFolderToImportFrom.Move(5, 5);
            stxFolderToExportTo.Move(5, 5);
            txtFolder.PlaceRightTo(stxFolderToImportFrom);
            btnBrowse.PlaceRightTo(txtFolder, 1);
            stxConfigurations.PlaceBelow(stxFolderToImportFrom, 5);
            configurationsGrid.PlaceRightTo(stxConfigurations);
            btnAll.PlaceLeftTo(Button.None);
            btnBrowse.LinkTo(txtFolder);

            eventForm.AddSupportForHebrewLanguage();
            // The design is saved only when the form was built here, not when it was loaded.
            eventForm.SaveToXML();
            return eventForm;
        }
    }
}
