/*
 * A dialog that either exports selected search customizations to a folder or imports them from XML
 * files in a folder, with the pane level choosing the mode. OpenForm builds the form, sets the
 * pane, fills the grid's data table for export, formats the grid, and finally calls Browse to ask
 * for a folder; on the import pane Browse also lists the folder's customization files. Every
 * handler works on the same data table, whose Include column ("Y" or "N") marks the rows to act
 * on. Export looks rows up by Code, while Import reads their File paths. A successful import
 * closes the form and reloads the parent form's toolbar.
 */
namespace B1Search.View
{
    using B1Search.Control;
    using B1Search.LRF;
    using B1Search.Model;
    using Elderix.Utilities;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using UniversalFunctions.Control;
    using ConfigurationController = UniversalFunctions.Control.ConfigurationController;
    using ImportExportController = B1Search.Control.ImportExportController;

    /// <summary>
    /// The form type passed here is the same string as the FormType constant below.
    /// </summary>
    [B1Form("BOY_63_IEF", B1EventTypes.FormLoad)]
    public class ImportExportForm : ModuleFormAdapterEx
    {
        #region Constants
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

        public const string FormType = "BOY_63_IEF";

        private struct Grid
        {
            public const string SearchCustomizationurations = "BOY_5";
        }

        /// <summary>
        /// Pane numbers used by OpenForm, AddToPane, the button pane settings and ShowHelp; 1 shows
        /// the import items and 2 the export items.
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
        #endregion Constants

        /// <summary>
        /// Unique id of the form that opened this dialog, looked up after an import so that its
        /// toolbar can be reloaded.
        /// </summary>
        private readonly string _parentFormUniqueId;

        public ImportExportForm(string parentFormUniqueId)
            : base(string.Empty, BoFormBorderStyle.fbs_Fixed, 800, 500, null)
        {
            _parentFormUniqueId = parentFormUniqueId;

            // Builds the items and the data table before OpenForm sets the pane level and fills
            // rows.
            DesignForm();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            // The base handler runs first; then at most one of the buttons below is acted on,
            // since the checks are chained with else.
            base.EventItem(pVal);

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

        private void Import()
        {
            // Collects the paths of rows marked "Y" that have a file; e.g. three rows, two marked
            // "Y" and one of those with an empty File, give one path, and the prompt reports 1.
            List<string> files = new List<string>();

            for (int i = 0; i < DataTableSearchCustomization.Rows.Count; i++)
            {
                if (DataTableSearchCustomization.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Include, i) != "Y")
                    continue;

                string file = DataTableSearchCustomization.GetValueAsString(DataTable.SearchCustomizationurations.Columns.File, i);

                if (string.IsNullOrEmpty(file))
                    continue;

                files.Add(file);
            }

            // Nothing is imported and only a warning is shown when no row qualifies.
            if (files.Count > 0)
            {
                if (Notification.Prompt(string.Format(Translation.ImportSelectedConfigurations, files.Count)))
                {
                    // Runs only after the user confirms the prompt.
                    ImportExportController.ImportAll(files.ToArray());
                    
                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);

                    // The dialog is closed before the parent is looked up, so the reload is the
                    // last step.
                    Close();

                    // GetFormInstance may return null, which the null-conditional call below
                    // guards against; the toolbar is then simply not reloaded.
                    SearchCustomizationForm searchCustomizationForm = GetFormInstance<SearchCustomizationForm>(_parentFormUniqueId);
                    
                    searchCustomizationForm?.ReloadToolbarForm();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private B1DataTable DataTableSearchCustomization
        {
            get { return DataTables[DataTable.SearchCustomizationurations.Uid]; }
        }

        private void Export()
        {
            // The folder comes from the user data source that Browse fills; the edit text showing
            // it is disabled, so Browse is the only way to set it here.
            string folder = UserdatasourceFolder.ValueAsString;

            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);

                return;
            }

            B1DataTable dataTable = DataTableSearchCustomization;
            // All configurations are loaded once, and each included row is then matched against
            // this list by Code.
            List<SearchCustomization> searchCustomizations = SearchCustomizationController.Instance.GetConfigurationsList().ToList();
            List<SearchCustomization> filteredSearchCustomizations = new List<SearchCustomization>();

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Include, i) != "Y")
                    continue;

                string code = dataTable.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Code, i);
                
                if(string.IsNullOrEmpty(code))
                    continue;

                // Adds every configuration whose Code equals the row's code; a code with no match
                // adds nothing, so the count shown in the prompt can be below the number of ticked
                // rows.
                filteredSearchCustomizations.AddRange(searchCustomizations.Where(searchCustomization => searchCustomization.Code == code));
            }

            if (filteredSearchCustomizations.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, filteredSearchCustomizations.Count)))
                {
                    ImportExportController.ExportAll(folder, filteredSearchCustomizations);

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
            // An empty result leaves the folder and grid unchanged.
            string newpath = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (string.IsNullOrEmpty(newpath))
                return;

            UserDatasources[Userdatasource.Folder].ValueAsString = newpath;

            // On the export pane only the folder is stored; the file listing below is for import.
            if (PaneLevel != Panelevel.Import)
                return;

            // Configurations are refreshed before reading so that the lookup below checks against
            // current data.
            ConfigurationController.Refresh();

            var configurations = ConfigurationController.GetConfigurations();

            // All row changes and the column resize happen inside the Freeze scope, which is
            // disposed at the end of the block.
            using (Freeze())
            {
                // Only *.xml files directly in the chosen folder are listed, not those in
                // subfolders, and they are then filtered by IsSearchCustomization.
                string[] files = Directory.GetFiles(newpath, "*.xml");

                // Earlier rows are removed, so browsing again replaces the list rather than
                // appending to it.
                DataTableSearchCustomization.Rows.Clear();

                foreach (string file in files.Where(ImportExportController.IsSearchCustomization))
                {
                    DataTableSearchCustomization.Rows.Add(1);

                    // One row was just added, so the last index is the new row.
                    int rowIndex = DataTableSearchCustomization.Rows.Count - 1;

                    SearchCustomization searchCustomization = ImportExportController.GetXmlData(file);

                    // The key is upper-cased before the lookup, so a customization naming "abc"
                    // matches only if the configurations hold "ABC"; when there is no match, a
                    // remark is written, cut to 254 characters to fit the Remarks column.
                    if (!string.IsNullOrEmpty(searchCustomization.UniversalFunction) && !configurations.ContainsKey(searchCustomization.UniversalFunction.ToUpperInvariant()))
                    {
                        DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.Remarks, rowIndex, Translation.UniversalFunctionIsMissing.ShortenString(254));
                    }

                    // Same test as above: a customization that names a missing universal function
                    // starts unticked ("N"), while one with no function or a found function starts
                    // ticked ("Y").
                    DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.Include, rowIndex, !string.IsNullOrEmpty(searchCustomization.UniversalFunction) && !configurations.ContainsKey(searchCustomization.UniversalFunction.ToUpperInvariant()) ? "N" : "Y");
                    DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.File, rowIndex, file);
                    DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.Name, rowIndex, searchCustomization.Name);
                }

                GridSearchCustomizationurations.AutoResizeColumns();
            }
        }

        /// <summary>
        /// Sets every row's Include flag to "Y" or "N", used by the All and None buttons.
        /// </summary>
        private void IncludeExcludeAll(bool include)
        {
            using (Freeze())
            {
                for (int i = 0; i < DataTableSearchCustomization.Rows.Count; i++)
                {
                    DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
        }

        /// <summary>
        /// The pane level must be Panelevel.Import or Panelevel.Export; any other value leaves the
        /// grid empty and keeps the default title.
        /// </summary>
        public static void OpenForm(int panelevel, string parentFormUniqueId)
        {
            ImportExportForm form = new ImportExportForm(parentFormUniqueId);

            try
            {
                using (form.Freeze())
                {
                    form.PaneLevel = panelevel;

                    if (panelevel == Panelevel.Export)
                    {
                        form.FillDataTable();
                    }
                    else if (panelevel == Panelevel.Import)
                    {
                        form.Title = SboTranslation.Import;
                    }

                    // FormatGrid runs after PaneLevel is set because it hides the Remarks column
                    // on the export pane.
                    form.FormatGrid();
                }
            }
            finally
            {
                // Browse runs in finally, so the folder chooser opens even if filling or
                // formatting throws; on the import pane this is what loads the rows.
                form.Browse();
            }
        }

        private void FillDataTable()
        {
            Title = SboTranslation.Export;

            // Default searches are left out, so they never appear for export.
            var searchCustomizations = SearchCustomizationController.Instance.GetConfigurationsList().Where(s => !SearchCustomizationController.IsDefaultSearch(s.Code)).ToList();

            // All rows are added in one call and then filled by index; every row starts ticked,
            // and File and Remarks stay empty on this pane.
            DataTableSearchCustomization.Rows.Add(searchCustomizations.Count);

            for (int i = 0; i < searchCustomizations.Count; i++)
            {
                SearchCustomization searchCustomization = searchCustomizations[i];

                DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.Code, i, searchCustomization.Code);
                DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.Name, i, searchCustomization.Name);
                DataTableSearchCustomization.SetValue(DataTable.SearchCustomizationurations.Columns.Include, i, "Y");
            }
        }

        private void FormatGrid()
        {
            // Grid columns are looked up by the data table column ids, so they must match the ids
            // added in DesignForm.
            GridSearchCustomizationurations.CheckBoxColumns[DataTable.SearchCustomizationurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;

            B1GridColumnEditText nameColumn = GridSearchCustomizationurations.EditTextColumns[DataTable.SearchCustomizationurations.Columns.Name];
            
            nameColumn.Editable = false;
            nameColumn.TitleObject.Caption = Translation.Name;
            nameColumn.TitleObject.Sortable = true;

            B1GridColumnEditText remarkColumn = GridSearchCustomizationurations.EditTextColumns[DataTable.SearchCustomizationurations.Columns.Remarks];
            
            remarkColumn.Editable = false;
            remarkColumn.TitleObject.Caption = SboTranslation.Remarks;
            remarkColumn.TitleObject.Sortable = true;
            // Remarks only ever hold the missing universal function warning, shown in red.
            remarkColumn.ForeColorEx = Color.Red;

            if (PaneLevel == Panelevel.Export)
            {
                GridSearchCustomizationurations.Columns[DataTable.SearchCustomizationurations.Columns.Remarks].Visible = false;
            }

            // Code and File feed Export and Import but are always hidden from the user.
            GridSearchCustomizationurations.Columns[DataTable.SearchCustomizationurations.Columns.Code].Visible = false;
            GridSearchCustomizationurations.Columns[DataTable.SearchCustomizationurations.Columns.File].Visible = false;
            GridSearchCustomizationurations.AutoResizeColumns();
        }

        private void DesignForm()
        {
            // When LoadedFromXml returns true, none of the items below are added again; otherwise
            // they are built here and SaveToXML is called at the end.
            if (LoadedFromXml())
                return;

            // 254 characters hold the chosen folder path.
            UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

            B1StaticText configurationToWorkWith = StaticTexts.Add(StaticText.ConfigurationToWorkWith, SboTranslation.Configurations, 100);

            // Pane level: Export
            B1StaticText lblFolderExport = StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);

            // Pane level: Import
            B1StaticText lblFolderImport = StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

            B1DataTable dataTable = DataTables.Add(DataTable.SearchCustomizationurations.Uid);

            // Include holds a single character, "Y" or "N", and is shown as a check box column by
            // FormatGrid.
            dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
            dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
            // File and Remarks take up to 254 characters; Browse shortens the remark to this
            // length.
            dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.File, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

            B1Grid grdSearchCustomizations = Grids.Add(Grid.SearchCustomizationurations, dataTable, width: 650, height: 400);

            B1Button btnBrowse = Buttons.Add(Button.Browse, "...", 20, 14);
            B1Button btnExport = Buttons.AddOk(Button.Export, SboTranslation.Export);
            btnExport.Panelevel(Panelevel.Export);
            B1Button btnImport = Buttons.AddOk(Button.Import, SboTranslation.Import);
            btnImport.Panelevel(Panelevel.Import);
            B1Button btnCancel = Buttons.AddCancel();
            B1Button btnAll = Buttons.Add(Button.All, SboTranslation.All);
            B1Button btnNone = Buttons.AddBottomRight(Button.None, SboTranslation.None);

            B1EditText editFolder = EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
            editFolder.Enabled = false;

            // Both folder labels share one position; only the label for the current pane is shown.
            lblFolderImport.Move(5, 5);
            lblFolderExport.Move(5, 5);

            // The folder edit text and browse button are placed against the import label, which
            // sits where the export label does.
            editFolder.PlaceRightTo(lblFolderImport);
            btnBrowse.PlaceRightTo(editFolder, 1);

            configurationToWorkWith.PlaceBelow(lblFolderImport, 5);

            grdSearchCustomizations.PlaceRightTo(configurationToWorkWith);

            // All is placed left of None, which is anchored bottom right.
            btnAll.PlaceLeftTo(Button.None);

            btnBrowse.LinkTo(editFolder);

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        private B1UserDatasource UserdatasourceFolder
        {
            get { return UserDatasources[Userdatasource.Folder]; }
        }

        private B1Grid GridSearchCustomizationurations
        {
            get { return Grids[Grid.SearchCustomizationurations]; }
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);

            // Picks the help topic by pane; any other pane keeps whatever the base call set.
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
    }
}
