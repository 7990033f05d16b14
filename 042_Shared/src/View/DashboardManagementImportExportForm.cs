/*
 * Shows a checklist grid of dashboards for bulk import or export, and picks the mode once in the
 * constructor through the pane level. In export mode the grid fills at once with every dashboard
 * from DashboardController, sorted by title and all ticked. In import mode the grid stays empty
 * until Browse scans a folder for dashboard XML files. The chosen folder lives in a user data
 * source: Browse writes it and Export reads it, while Import uses the file path kept in a hidden
 * grid column. Both actions collect the ticked rows, ask for confirmation showing the count, pass
 * the list to DashboardImportExportController and close the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.LRF;
using Shared.Model;

namespace Shared.View
{
    /// <summary>
    /// Binds the class to its form type and to item-pressed events, the only event kind EventItem
    /// handles.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ET_ITEM_PRESSED)]
    public class DashboardManagementImportExportForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_E7_DEVIMEX";

        /// <summary>
        /// Pane levels that split the form into an import variant and an export variant; DesignForm
        /// attaches the folder labels and the action buttons to one of them.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        private struct Grid
        {
            public const string Configurations = "G5";
        }

        private struct Button
        {
            public const string All = "B1";
            public const string None = "B2";
            public const string Import = "B3";
            public const string Export = "B4";
            public const string Browse = "B5";
        }

        /// <summary>
        /// Uids of the grid's data table and its five columns; DesignForm creates the columns in
        /// the order Include, File, Title, Image, Code.
        /// </summary>
        private struct DataTable
        {
            public struct Data
            {
                public const string Uid = "DT6";

                public struct Columns
                {
                    public const string Include = "DT6a";
                    public const string Code = "DT6b";
                    public const string File = "DT6c";
                    public const string Title = "DT6d";
                    public const string Image = "DT6e";
                }
            }
        }

        private struct UserDatasource
        {
            public const string Folder = "U1";
        }

        private struct EditText
        {
            public const string Folder = "E4";
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "S1";
            public const string FolderToExportTo = "S2";
            public const string Configurations = "S3";
        }

        /// <summary>
        /// Builds the items, then sets the pane level and fills the grid while the form is frozen.
        /// isImport picks the pane: true gives an empty import grid, and false loads every existing
        /// dashboard for export.
        /// </summary>
        public DashboardManagementImportExportForm(bool isImport)
            : base(string.Empty,
                   BoFormBorderStyle.fbs_Fixed, 800, 600, null)
        {
            // DesignForm must run first, because the data table and grid read below are created
            // there or restored from the saved layout.
            DesignForm();

            using (Freeze())
            {
                var paneLevel = isImport ? Panelevel.Import : Panelevel.Export;
                PaneLevel = paneLevel;

                var dataTable = DataTabeData;

                if (paneLevel == Panelevel.Export)
                {
                    Title = SboTranslation.Export;

                    // All rows are added in one call for the whole count and then filled by index,
                    // so row i holds the i-th dashboard in title order; for example, three
                    // dashboards fill rows 0 to 2.
                    var dashboards = DashboardController.Instance.GetAll().OrderBy(x => x.Title).ToList();
                    dataTable.Rows.Add(dashboards.Count);

                    for (var i = 0; i < dashboards.Count; i++)
                    {
                        var dashboard = dashboards[i];

                        dataTable.SetValue(DataTable.Data.Columns.Code, i, dashboard.Code);
                        dataTable.SetValue(DataTable.Data.Columns.Title, i, dashboard.Title);
                        dataTable.SetValue(DataTable.Data.Columns.Image, i, dashboard.ImagePath);
                        // Every dashboard starts ticked for export; the All and None buttons
                        // change this later.
                        dataTable.SetValue(DataTable.Data.Columns.Include, i, true);
                    }
                }
                else if (paneLevel == Panelevel.Import)
                {
                    Title = SboTranslation.Import;
                }

                // Formatting runs for both panes, so the import grid already has its captions and
                // hidden columns before Browse fills it.
                FormatGrid();
            }
        }

        private B1DataTable DataTabeData {get { return DataTables[DataTable.Data.Uid]; }}

        private B1Grid GridData { get { return Grids[Grid.Configurations]; } }

        /// <summary>
        /// Hides Code and File, which only carry the key or path the actions read, and makes Title
        /// and Image read-only but sortable, so Include is left as the only editable column.
        /// </summary>
        private void FormatGrid()
        {
            var grid = GridData;

            grid.CheckBoxColumns[DataTable.Data.Columns.Include].TitleObject.Caption = SboTranslation.Include;

            grid.EditTextColumns[DataTable.Data.Columns.Code].Visible = false;
            
            var titleColumn = grid.EditTextColumns[DataTable.Data.Columns.Title];

            titleColumn.Editable = false;
            titleColumn.TitleObject.Caption = Translation.Title;
            titleColumn.TitleObject.Sortable = true;

            var imageColumn = grid.EditTextColumns[DataTable.Data.Columns.Image];

            imageColumn.Editable = false;
            imageColumn.TitleObject.Caption = Translation.Image;
            imageColumn.TitleObject.Sortable = true;

            grid.Columns[DataTable.Data.Columns.File].Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Routes each button press to its handler; the Import and Export buttons are each placed
        /// on only one pane.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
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
            else if(pVal.IsItemPressed(Button.Export))
            {
                Export();
            }
        }

        /// <summary>
        /// Collects the file paths from the hidden File column of ticked rows, so there is only
        /// work here after Browse has filled the grid from a folder.
        /// </summary>
        private void Import()
        {
            var list = new List<string>();

            foreach (var dataRow in DataTabeData.Rows)
            {
                if (dataRow.GetValueAsBoolean(DataTable.Data.Columns.Include))
                {
                    list.Add(dataRow.GetValueAsString(DataTable.Data.Columns.File));
                }
            }

            // An empty selection shows a warning and leaves the form open; declining the prompt
            // also leaves it open, with the selection kept.
            if (list.Count > 0)
            {
                // The prompt shows the count; for example, two ticked rows give the message
                // formatted with 2.
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, list.Count)))
                {
                    var controller = new DashboardImportExportController();
                    controller.Import(list);

                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);

                    Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.PleaseMakeASelection);
            }
        }

        /// <summary>
        /// Unlike Import, this needs a folder first and sends dashboard codes rather than paths;
        /// the folder comes from the user data source that Browse sets, because the folder edit
        /// text is disabled.
        /// </summary>
        private void Export()
        {
            var folder = UserDatasources[UserDatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var list = new List<string>();

            foreach (var dataRow in DataTabeData.Rows)
            {
                if (dataRow.GetValueAsBoolean(DataTable.Data.Columns.Include))
                {
                    list.Add(dataRow.GetValueAsString(DataTable.Data.Columns.Code));
                }
            }

            if (list.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, list.Count)))
                {
                    var controller = new DashboardImportExportController();
                    controller.Export(folder, list);

                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);

                    Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.PleaseMakeASelection);
            }
        }

        /// <summary>
        /// Stores the picked folder for both panes, but only the import pane rescans it; a
        /// cancelled dialog returns an empty value and changes nothing.
        /// </summary>
        private void Browse()
        {
            var yourFolder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(yourFolder))
            {
                UserDatasources[UserDatasource.Folder].ValueAsString = yourFolder;

                if (PaneLevel == Panelevel.Import)
                {
                    var controller = new DashboardImportExportController();

                    using (Freeze())
                    {
                        // Only *.xml files directly in the folder are scanned, and the
                        // controller's check drops those that are not dashboard files before any
                        // row is created.
                        var allXmlFiles = Directory.GetFiles(yourFolder, "*.xml");
                        var allDevexpressXmlFiles = allXmlFiles.Where(controller.IsDevexpressDashboard).ToList();

                        var dataTable = DataTabeData;

                        // Old rows are cleared so that a second browse replaces the list instead
                        // of adding to it; a folder with no matching files leaves the grid empty.
                        dataTable.Rows.Clear();

                        dataTable.Rows.Add(allDevexpressXmlFiles.Count);

                        var i =  0;

                        foreach (var xmlFile in allDevexpressXmlFiles)
                        {
                            // Each file is parsed again here for its code, title and image; the
                            // path goes into the hidden File column that Import reads later.
                            var dashboard = controller.GetXmlData(xmlFile);

                            dataTable.SetValue(DataTable.Data.Columns.Code, i, dashboard.Code);
                            dataTable.SetValue(DataTable.Data.Columns.File, i, xmlFile);
                            dataTable.SetValue(DataTable.Data.Columns.Title, i, dashboard.Title);
                            dataTable.SetValue(DataTable.Data.Columns.Image, i, dashboard.ImagePath);

                            i++;
                        }

                        GridData.AutoResizeColumns();
                    }
                }
            }
        }

        /// <summary>
        /// Ticks or unticks every row in one frozen pass, writing Y or N into the one-character
        /// Include column.
        /// </summary>
        private void IncludeExcludeAll(bool include)
        {
            using (Freeze())
            {
                var dataTable = DataTabeData;

                for (var i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.SetValue(DataTable.Data.Columns.Include, i, include ? "Y" : "N");
                }
            }
        }


        /// <summary>
        /// Returns at once when the layout was restored from saved XML; otherwise it builds every
        /// item and stores the result with SaveToXML for later openings.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            // Holds the folder path, up to 254 characters, and is bound to the folder edit text
            // below.
            UserDatasources.Add(UserDatasource.Folder, BoDataType.dt_LONG_TEXT, 254);

            var staticTextConfigurations = StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations);

            var staticTextFolderToExportTo = StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo);

            var staticTextFolderToImportFrom = StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom);

            var dataTable = DataTables.Add(DataTable.Data.Uid);

            dataTable.Columns.Add(DataTable.Data.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dataTable.Columns.Add(DataTable.Data.Columns.File, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DataTable.Data.Columns.Title, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DataTable.Data.Columns.Image, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DataTable.Data.Columns.Code, BoFieldsType.ft_AlphaNumeric, 254);

            // The grid is bound to the data table, so SetValue calls on the table show up in the
            // grid.
            var gridConfigurations = Grids.Add(Grid.Configurations, dataTable, 639, 460, BoMatrixSelect.ms_None);

            var buttonBrowse = Buttons.Add(Button.Browse, "...", 20, 14);

            Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);

            Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);

            var buttonAll = Buttons.Add(Button.All, SboTranslation.All);

            Buttons.AddBottomRight(Button.None, SboTranslation.None);

            Buttons.AddCancel();

            var editTextFolderToImportFrom = EditTexts.Add(EditText.Folder, SboTranslation.Folder, UserDatasource.Folder, 600);

            // Disabled so the path can only be set through Browse.
            editTextFolderToImportFrom.Enabled = false;

            // Both folder labels share one position; they belong to different panes, so only one
            // shows at a time, and the shared edit text and Browse button sit to the right of
            // either.
            staticTextFolderToImportFrom.Move(5, 5);

            staticTextFolderToExportTo.Move(5, 5);

            editTextFolderToImportFrom.PlaceRightTo(staticTextFolderToImportFrom);

            buttonBrowse.PlaceRightTo(editTextFolderToImportFrom, 1);
            staticTextConfigurations.PlaceBelow(staticTextFolderToImportFrom, 5);
            gridConfigurations.PlaceRightTo(staticTextConfigurations);
            buttonAll.PlaceLeftTo(Button.None);

            buttonBrowse.LinkTo(editTextFolderToImportFrom);

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        /// <summary>
        /// Sets the help topic after the base call, so this topic is the one left in e.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "DashboardWidget";
        }
    }
}
