/*
 * Exports selected mass delivery configurations to a folder, or imports them from XML files in a
 * folder, using one form whose pane level picks the mode. OpenForm sets the pane, fills the grid's
 * data table with every configuration marked for export in export mode, styles the grid and then
 * opens the folder chooser through Browse. In import mode Browse lists the folder's mass delivery
 * XML files in the same data table, and All and None set the Include column on every row. Import
 * and Export collect the rows marked "Y", ask for confirmation, hand them to
 * MassDeliveryImportExportController, close the form and increase a feedback counter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.QuariFen.Model;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    using B1Print.Control;
    using B1Print.Control.ImportExport;
    using B1Print.Control.UI;
    using B1Print.IXVONIX;
    using B1Print.Model;

    public class MassDeliveryImportExportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_MIEF";
        public MassDeliveryImportExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // All and None work in both panes, since they only touch the Include column.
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
        /// Only rows whose Include value is exactly "Y" and whose File is not empty are imported.
        /// With none selected only a warning is shown, and declining the prompt also leaves the
        /// form open and unchanged.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var grid = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];

            var xmlFilesToImport = new List<string>();
            for (int rowIndex = 0; rowIndex < grid.Rows.Count; rowIndex++)
            {
                var include = grid.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Include, rowIndex);

                if (include == "Y")
                {
                    var xmlFile = grid.GetValueAsString(DataTable.SearchCustomizationurations.Columns.File, rowIndex);

                    if (!string.IsNullOrEmpty(xmlFile))
                    {
                        xmlFilesToImport.Add(xmlFile);
                    }
                }
            }

            if (xmlFilesToImport.Count > 0)
            {
                if (Notification.Prompt(string.Format(Translation.ImportSelectedConfigurations, xmlFilesToImport.Count)))
                {
                    // The form closes and the import counter rises only after ImportAll returns;
                    // an exception from ImportAll skips both.
                    MassDeliveryImportExportController.ImportAll(xmlFilesToImport.ToArray());
                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();
                    Module.Feedback.NumberOfMultipleMassDeliveryImports++;
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private static void Export(B1Form eventForm)
        {
            // A folder is required, and only Browse can set it because the folder edit text is
            // disabled.
            var directory = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(directory))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var grid = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];
            // Codes from marked rows are matched against a freshly loaded configuration list. A
            // code with no match adds nothing, and every configuration with that code is added.
            var searchCustomizations = MassDeliveryController.GetConfigurationsList();
            var configurationsToExport = new List<MassDelivery>();
            for (int rowIndex = 0; rowIndex < grid.Rows.Count; rowIndex++)
            {
                if (grid.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Include, rowIndex) == "Y")
                {
                    var code = grid.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Code, rowIndex);

                    if (!string.IsNullOrEmpty(code))
                    {
                        configurationsToExport.AddRange(searchCustomizations.Where(searchCustomization => searchCustomization.Code == code));
                    }
                }
            }

            // The prompt counts matched configurations, not marked rows. With three marked rows of
            // which one matches no current configuration, it shows 2.
            if (configurationsToExport.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, configurationsToExport.Count)))
                {
                    MassDeliveryImportExportController.ExportAll(directory, configurationsToExport);
                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    eventForm.Close();
                    Module.Feedback.NumberOfMultipleMassDeliveryExports++;
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private static void Browse(B1Form eventForm)
        {
            // An empty result leaves both the stored folder and the grid unchanged.
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                // Only the import pane lists files. In the export pane the grid already holds the
                // configurations, so only the folder is stored.
                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    using (eventForm.Freeze())
                    {
                        // Only *.xml files directly in the folder are read, and IsMassDeliveryXml
                        // filters out the rest. The grid is cleared first, so a new folder
                        // replaces the previous list.
                        var filesInFolder = Directory.GetFiles(folder, "*.xml");

                        var grid = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];
                        grid.Rows.Clear();

                        var massDeliveryXmlsFilter = filesInFolder.Where(MassDeliveryImportExportController.IsMassDeliveryXml);
                        foreach (var file in massDeliveryXmlsFilter)
                        {
                            // Each accepted file gets one row with its path and the Name read by
                            // GetXmlData. Include is not set, so the row is not imported until it
                            // is marked.
                            grid.Rows.Add(1);
                            var rowIndex = grid.Rows.Count - 1;

                            var data = MassDeliveryImportExportController.GetXmlData(file);

                            grid.SetValue(DataTable.SearchCustomizationurations.Columns.File, rowIndex, file);
                            grid.SetValue(DataTable.SearchCustomizationurations.Columns.Name, rowIndex, data.Name);
                        }

                        eventForm.Grids[Grid.SearchCustomizationurations].AutoResizeColumns();
                    }
                }
            }
        }

        /// <summary>
        /// Writes "Y" or "N" into Include for every row, the same values Import and Export test
        /// for.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            using (eventForm.Freeze())
            {
                var gridDataTable = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];
                for (int i = 0; i < gridDataTable.Rows.Count; i++)
                {
                    gridDataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
        }

        /// <summary>
        /// panelevel should be Panelevel.Import or Panelevel.Export. Any other value sets neither
        /// title nor rows, but the grid is still styled and Browse still runs.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var form = DesignForm();

            using (form.Freeze())
            {
                form.PaneLevel = panelevel;

                var sourceDataTable = form.DataTables[DataTable.SearchCustomizationurations.Uid];

                B1Grid grid;
                if (panelevel == Panelevel.Export)
                {
                    form.Title = SboTranslation.Export;
                    var configurations = MassDeliveryController.GetConfigurationsList().ToList();

                    // Populate data table
                    sourceDataTable.Rows.Add(configurations.Count);
                    for (int i = 0; i < configurations.Count; i++)
                    {
                        var configuration = configurations[i];
                        sourceDataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Code, i, configuration.Code);
                        sourceDataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Name, i, configuration.Name);
                        sourceDataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    form.Title = SboTranslation.Import;
                }
                grid = form.Grids[Grid.SearchCustomizationurations];

                grid.CheckBoxColumns[DataTable.SearchCustomizationurations.Columns.Include].
                    TitleObject.Caption = SboTranslation.Include;
                var nameColumn = grid.EditTextColumns[DataTable.SearchCustomizationurations.Columns.Name];
                nameColumn.Editable = false;
                nameColumn.TitleObject.Caption = SboTranslation.Name;
                nameColumn.TitleObject.Sortable = true;
                var remarks = grid.EditTextColumns[DataTable.SearchCustomizationurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.TitleObject.Sortable = true;
                remarks.ForeColorEx = Color.Red;

                // Remarks stays visible only in the import pane. Code and File are always hidden,
                // since they only carry the keys that Export and Import read.
                if (panelevel == Panelevel.Export)
                {
                    grid.Columns[DataTable.SearchCustomizationurations.Columns.Remarks].Visible = false;
                }
                
                grid.Columns[DataTable.SearchCustomizationurations.Columns.Code].Visible = false;
                grid.Columns[DataTable.SearchCustomizationurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            }

            // Runs after the frozen block, so the folder chooser opens as soon as the form is set
            // up; in import mode it also fills the grid.
            Browse(form);
        }

        /// <summary>
        /// When a saved layout exists for FormType it is reused. Otherwise the form is built, laid
        /// out and stored with SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                // User datasources
                form.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                // Add static texts
                var configurationStaticText = form.StaticTexts.Add(StaticText.ConfigurationToWorkWith, SboTranslation.Configurations, 100);
                var folderToExportToStaticText = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                var folderToImportStaticText = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);
 
                // Configurations datatable
                var searchCustomizationsDataTable = form.DataTables.Add(DataTable.SearchCustomizationurations.Uid);
                searchCustomizationsDataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                searchCustomizationsDataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                searchCustomizationsDataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
                searchCustomizationsDataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.File, BoFieldsType.ft_Text, 254);
                searchCustomizationsDataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                var configurations = form.Grids.Add(
                    Grid.SearchCustomizationurations,
                    searchCustomizationsDataTable,
                    650,
                    400,
                    BoMatrixSelect.ms_None);

                // Buttons
                var fileChooserButton = form.Buttons.Add(Button.Browse, "...", height: 14, width: 20);

                // The literal pane numbers 2 and 1 match Panelevel.Export and Panelevel.Import, so
                // each pane shows only its own OK button.
                form.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(2);
                form.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(1);

                form.Buttons.AddCancel();

                var allButton = form.Buttons.Add(Button.All, SboTranslation.All);
                var noneButton = form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                var editTexts = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, width: 610);
                // Disabled so the folder can only be set through Browse, which writes the bound
                // user datasource.
                editTexts.Enabled = false;

                // Both folder labels sit at 5,5 because each belongs to a different pane. The
                // remaining items are placed relative to the import label.
                folderToImportStaticText.Move(5, 5);
                folderToExportToStaticText.Move(5, 5);
                editTexts.PlaceRightTo(folderToImportStaticText);
                fileChooserButton.PlaceRightTo(editTexts, 1);
                configurationStaticText.PlaceBelow(folderToImportStaticText, 5);
                configurations.PlaceRightTo(configurationStaticText);
                allButton.PlaceLeftTo(Button.None);

                fileChooserButton.LinkTo(editTexts);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "B1PrintMassDeliveryConfiguration";
        }

        #region UI Names
        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        private struct DataTable
        {
            public struct SearchCustomizationurations
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Name = "BOY_6c";
                    public const string File = "BOY_6d";
                    public const string Remarks = "BOY_6e";
                }
            }
        }

        private struct EditText
        {
            public const string Folder = "BOY_4";
        }

        private struct Grid
        {
            public const string SearchCustomizationurations = "BOY_5";
        }

        /// <summary>
        /// Public because callers of OpenForm pass one of these values, which also becomes the
        /// form's PaneLevel.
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
            public const string ConfigurationToWorkWith = "BOY_3";
        }

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }
        #endregion
    }
}
