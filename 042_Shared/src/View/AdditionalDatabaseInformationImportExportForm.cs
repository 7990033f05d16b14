/*
 * Runs a fixed-size SAP Business One form that moves additional database information records
 * between the company and XML files in a chosen folder, with pane level 1 for import and 2 for
 * export. OpenForm picks the pane, prepares the Configurations data table behind the grid, styles
 * its columns and then opens the folder chooser through Browse. On the import pane Browse rebuilds
 * the table from the XML files in the folder, while the export pane lists the stored records.
 * Button presses reach EventItem, and Import or Export read back the rows whose Include cell is
 * "Y", ask for confirmation, hand the work to AdditionalDatabaseImportExportController and close
 * the form on success.
 */
using Shared.Control;
using Shared.LRF;
using Shared.Model;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Shared.View
{
    /// <summary>
    /// Registers the form type with the item-pressed and validate events; the string must stay
    /// equal to FormType, which EventItem compares against before reacting.
    /// </summary>
    [B1Form("BOY_B1UP_DBINFO_IE",
            B1EventTypes.Item_Pressed,
            B1EventTypes.VALIDATE)]
    public class AdditionalDatabaseInformationImportExportForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_B1UP_DBINFO_IE";

        /// <summary>
        /// Passes an empty title, which OpenForm later replaces per pane, and a fixed border of
        /// 1000 by 500.
        /// </summary>
        public AdditionalDatabaseInformationImportExportForm()
            : base(string.Empty,
                   BoFormBorderStyle.fbs_Fixed,
                   1000,
                   500)
        {
            DesignForm();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            // Base handling runs first; the rest only reacts to events of this form type, and each
            // press reaches exactly one handler because the button checks are exclusive.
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

        private void Import()
        {
            var dialog = DataTables[DataTable.Configurations.Uid];

            // Included rows are split in two: a row with a file and import option 0 goes into
            // definitionsXml, keyed by file path and paired with its "already exists" flag, while
            // every other included row's file goes to newCodes.
            var definitionsXml = new Dictionary<string, bool>();
            var newCodes = new List<string>();
            for (int i = 0; i < dialog.Rows.Count; i++)
            {
                if (dialog.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    var assignNewCode = dialog.GetValueAsString(DataTable.Configurations.Columns.AllreadyExist, i) == "Y";
                    var filename = dialog.GetValueAsString(DataTable.Configurations.Columns.File, i);
                    if (!string.IsNullOrEmpty(filename) && dialog.GetValueAsInteger(DataTable.Configurations.Columns.ImportOption, i) == 0)
                    {
                        // Add throws if the same path appears twice; Browse writes one row per
                        // path returned by Directory.GetFiles.
                        definitionsXml.Add(filename, assignNewCode);
                    }
                    else
                    {
                        newCodes.Add(filename);
                    }
                }
            }

            // For example, three included rows of which two have option 0 give two dictionary
            // entries, one list entry and a count of 3 in the first prompt.
            int count = definitionsXml.Count + newCodes.Count;
            if (count > 0)
            {
                var importFolder = (string)null;
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, count)))
                {
                    bool overwriteDefinitions = true;
                    if (newCodes.Count > 0)
                    {
                        // The import folder is taken from the first file of the second group only,
                        // so it stays null when that group is empty.
                        importFolder = Path.GetDirectoryName(newCodes[0]);
                        // The second confirmation is asked only when the second group has entries;
                        // declining it cancels the whole import, while an empty group leaves
                        // overwriteDefinitions true.
                        overwriteDefinitions = Notification.Prompt(string.Format(Translation.AreYouSureYouWantToOverrideConfigurations, newCodes.Count));
                    }

                    if (overwriteDefinitions)
                    {
                        // Each file is parsed with GetXmlData at this point; the parsed objects
                        // become the dictionary keys and the "already exists" flags their values.
                        var definitions = definitionsXml
                            .Select(x => new KeyValuePair<AdditionalDatabaseInformation, bool>(AdditionalDatabaseImportExportController.GetXmlData(x.Key), x.Value))
                            .ToDictionary(x => x.Key, y => y.Value);

                        var newDefinitions = newCodes.ToArray()
                            .Select(AdditionalDatabaseImportExportController.GetXmlData)
                            .ToList();

                        var result = AdditionalDatabaseImportExportController.ImportAll(definitions, newDefinitions, importFolder);

                        // The result form opens only when the import reports code mappings; the
                        // success message and Close follow in both cases.
                        if (result.NewCodeMappings.Count > 0)
                        {
                            new AdditionalDatabaseInformationImportResultForm().OpenForm(result);
                        }

                        Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                        Close();
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private void Export()
        {
            // The folder comes from the user data source that only Browse writes, since the path
            // field is disabled.
            var folder = UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var dialog = DataTables[DataTable.Configurations.Uid];

            // Resets the controller cache before reading the records, as OpenForm and Browse also
            // do before their reads.
            AdditionalDatabaseInformationController.ResetCache();
            var definitions = AdditionalDatabaseInformationController.GetDatabaseInformations();
            var configurations = new List<AdditionalDatabaseInformation>();
            for (int i = 0; i < dialog.Rows.Count; i++)
            {
                if (dialog.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    var key = dialog.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                    if (!string.IsNullOrEmpty(key))
                    {
                        // The grid code is upper-cased before comparison, so only a record whose
                        // Code is stored in upper case matches; Single throws when no record or
                        // more than one record matches.
                        configurations.Add(definitions.Where(x => x.Code == key.ToUpperInvariant()).Select(x => x).Single());
                    }
                }
            }

            int count = configurations.Count;

            if (count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, count)))
                {
                    foreach (var plugin in configurations)
                    {
                        // Each selected object's password is replaced by its encrypted form before
                        // ExportAll writes the objects; the assignment changes the objects in the
                        // configurations list.
                        plugin.DatabasePassword = AdditionalDatabaseInformationController.Encrypt(plugin.DatabasePassword);
                    }

                    AdditionalDatabaseImportExportController.ExportAll(folder, configurations);

                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);

                    Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private void Browse()
        {
            var folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            // An empty or null result from the chooser leaves the stored folder and the grid
            // unchanged.
            if (!string.IsNullOrEmpty(folder))
            {
                UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                // Only the import pane refills the grid; on export the folder is just stored for
                // Export to read.
                if (PaneLevel == Panelevel.Import)
                {
                    AdditionalDatabaseInformationController.ResetCache();
                    var definitions = AdditionalDatabaseInformationController.GetDatabaseInformations();
                    // Freeze wraps the rebuild so the rows are redrawn once afterwards.
                    using (Freeze())
                    {
                        var files = Directory.GetFiles(folder, "*.xml");

                        var dialog = DataTables[DataTable.Configurations.Uid];

                        // Clearing first drops rows left from a previously chosen folder.
                        dialog.Rows.Clear();

                        // Only XML files accepted by IsAdditionalDatabaseInformation become rows,
                        // so any other XML file in the folder is skipped.
                        foreach (string file in files.Where(AdditionalDatabaseImportExportController.IsAdditionalDatabaseInformation))
                        {
                            // One row is appended per file, and its index is the new last row.
                            dialog.Rows.Add(1);
                            int i = dialog.Rows.Count - 1;
                            var configuration = AdditionalDatabaseImportExportController.GetXmlData(file);
                            // Existence is an exact Code comparison against the stored records,
                            // without the upper-casing that Export applies.
                            bool exist = definitions.Any(con => con.Code == configuration.Code);
                            dialog.SetValue(DataTable.Configurations.Columns.File, i, file);
                            dialog.SetValue(DataTable.Configurations.Columns.Description, i, configuration.Name);
                            dialog.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Code);
                            dialog.SetValue(DataTable.Configurations.Columns.ImportOption, i, ImportSetting.AddAsNewConfiguration);
                            // A file whose code already exists starts unticked, is flagged "Y" in
                            // the hidden exists column that Import passes on, and gets a remark
                            // cut to 254 characters, the width of the Remarks column.
                            if (exist)
                            {
                                string overwrittenremarks = Translation.DatabaseInformationWithThisCodeAlreadyExist;
                                dialog.SetValue(DataTable.Configurations.Columns.Include, i, "N");
                                dialog.SetValue(DataTable.Configurations.Columns.AllreadyExist, i, "Y");
                                dialog.SetValue(DataTable.Configurations.Columns.Remarks, i, StringHelper.ShortenString(overwrittenremarks, 254));
                            }
                            else
                            {
                                dialog.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                                dialog.SetValue(DataTable.Configurations.Columns.AllreadyExist, i, "N");
                            }
                        }

                        Grids[Grid.Configurations].AutoResizeColumns();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Include cell of every row to "Y" or "N"; with an empty table nothing changes.
        /// </summary>
        private void IncludeExcludeAll(bool include)
        {
            using (Freeze())
            {
                var dialog = DataTables[DataTable.Configurations.Uid];

                for (int i = 0; i < dialog.Rows.Count; i++)
                {
                    dialog.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
        }

        /// <summary>
        /// Expects Panelevel.Import or Panelevel.Export; any other value sets no title and adds no
        /// rows, but the columns are still styled and Browse still runs.
        /// </summary>
        public void OpenForm(int panelevel)
        {
            using (Freeze())
            {
                PaneLevel = panelevel;

                var dialog = DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    Title = SboTranslation.Export;
                    AdditionalDatabaseInformationController.ResetCache();
                    var definitions = AdditionalDatabaseInformationController.GetDatabaseInformations();
                    // Appends one row per stored record and fills indices 0 to Count-1, each
                    // ticked for inclusion, so Export starts with everything selected.
                    dialog.Rows.Add(definitions.Count);
                    for (int i = 0; i < definitions.Count; i++)
                    {
                        var plugin = definitions[i];
                        dialog.SetValue(DataTable.Configurations.Columns.Code, i, plugin.Code);
                        dialog.SetValue(DataTable.Configurations.Columns.Description, i, plugin.Name);
                        dialog.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    Title = SboTranslation.Import;
                }

                var grid = Grids[Grid.Configurations];
                ((IColumnTitle)grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject).Caption = SboTranslation.Include;
                var code = grid.EditTextColumns[DataTable.Configurations.Columns.Code];
                code.Editable = false;
                ((IColumnTitle)code.TitleObject).Caption = SboTranslation.Code;
                ((IColumnTitle)code.TitleObject).Sortable = true;
                var desc = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                desc.Editable = false;
                ((IColumnTitle)desc.TitleObject).Caption = SboTranslation.Description;
                ((IColumnTitle)desc.TitleObject).Sortable = true;
                var combo = grid.ComboBoxColumns[DataTable.Configurations.Columns.ImportOption];
                ((IColumnTitle)combo.TitleObject).Caption = Translation.ImportOption;
                ((IColumnTitle)combo.TitleObject).Sortable = true;
                combo.SetValidValues(new ImportSettingController().GetImportOverrideOptionAsValidValues());
                combo.DisplayType = BoComboDisplayType.cdt_Description;
                combo.ExpandType = BoExpandType.et_ValueDescription;
                var remark = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remark.Editable = false;
                ((IColumnTitle)remark.TitleObject).Caption = SboTranslation.Remarks;
                ((IColumnTitle)remark.TitleObject).Sortable = true;
                remark.ForeColorEx = Color.Red;
                // The exists column is hidden yet still read by Import, and the File column is
                // hidden while holding the path that Import parses.
                var exists = grid.CheckBoxColumns[DataTable.Configurations.Columns.AllreadyExist];
                ((IColumnTitle)exists.TitleObject).Caption = Translation.AssignNewCode;
                exists.Visible = false;
                // Remarks and the import option are only filled by Browse on the import pane, so
                // the export pane hides both.
                if (panelevel == Panelevel.Export)
                {
                    remark.Visible = false;
                    combo.Visible = false;
                }
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();

                // Opens the folder chooser straight away, so the user picks a folder as the form
                // appears; on the import pane this also fills the grid.
                Browse();
            }
        }

        private void DesignForm()
        {
            // If LoadedFromXml reports true, none of the items below are built; SaveToXML runs at
            // the end of this method once the layout has been built.
            if (LoadedFromXml())
            {
                return;
            }

            // Holds the folder path, up to 254 characters, and is bound to the disabled path
            // field.
            UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

            var confGrpLbl = StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
            var pnlExpLbl = StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
            var pnlImpLbl = StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

            var dialog = DataTables.Add(DataTable.Configurations.Uid);

            // Include and AllreadyExist are one-character "Y"/"N" flags, and ImportOption is a
            // one-character value that Import reads back as an integer and compares with 0.
            dialog.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dialog.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
            dialog.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
            dialog.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
            dialog.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
            dialog.Columns.Add(DataTable.Configurations.Columns.AllreadyExist, BoFieldsType.ft_AlphaNumeric, 1);
            dialog.Columns.Add(DataTable.Configurations.Columns.ImportOption, BoFieldsType.ft_AlphaNumeric, 1);

            var grid = Grids.Add(Grid.Configurations, dialog, 850, 400);

            var btnBrowse = Buttons.Add(Button.Browse, "...", 20, 14);
            // Export and Import each get an OK-style button shown only on their own pane.
            Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
            Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
            Buttons.AddCancel();
            var btnAll = Buttons.Add(Button.All, SboTranslation.All);
            Buttons.AddBottomRight(Button.None, SboTranslation.None);

            var wtxtPath = EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 810);
            wtxtPath.Enabled = false;

            // Both folder labels share one spot and each belongs to its own pane, so only one
            // shows, and the path field placed right of the import label lines up with either.
            pnlImpLbl.Move(5, 5);

            pnlExpLbl.Move(5, 5);

            wtxtPath.PlaceRightTo(pnlImpLbl);
            btnBrowse.PlaceRightTo(wtxtPath, 1);

            confGrpLbl.PlaceBelow(pnlImpLbl, 5);

            grid.PlaceRightTo(confGrpLbl);

            btnAll.PlaceLeftTo(Button.None);

            // Links the browse button to the path field it fills.
            btnBrowse.LinkTo(wtxtPath);

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);

            // Chooses the help topic from the current pane; any other pane value keeps the topic
            // set by the base call.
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

        /// <summary>
        /// Pane numbers passed to OpenForm and compared in Browse and ShowHelp.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        /// <summary>
        /// Unique IDs of the data table and its columns; DesignForm creates them and every lookup
        /// must use the same IDs.
        /// </summary>
        struct DataTable
        {
            public struct Configurations
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Description = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                    public const string AllreadyExist = "BOY_6g";
                    public const string ImportOption = "BOY_6h";
                }
            }
        }

        struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        struct EditText
        {
            public const string Folder = "BOY_4";
        }

        struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }
    }
}
