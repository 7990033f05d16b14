/*
 * Builds and runs a dialog that lets the user pick user-defined tables, user-defined fields and
 * user-defined objects and write the chosen ones to a folder. OpenForm loads each list from
 * MetadataManagerController into its own data table, one per folder pane, with every Include cell
 * set to "N". Clicking the include-Elderix checkbox clears all three tables and the controller
 * cache, then reloads them with the new setting. On Export, the rows marked "Y" are matched back
 * to the controller's full objects by their key columns, and MetadataImportExportController writes
 * them out. The Load and Get methods must use the same includeElderix value, because the Get
 * methods look rows up by key in the controller's lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.MetaDataManager.Control;
using MasterDataManager.MetaDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.MetaDataManager.View
{
    public class MetadataManagerExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// EventItem compares this value against each event's form type to ignore other forms'
        /// events, and DesignForm uses it to load or build the form.
        /// </summary>
        public const string FormType = "BOY_81_MDMFE";

        #region Struct
        
        private struct Button
        {
            public const string Export = "BOY_18_07";
        }

        private struct CheckBox
        {
            public const string IncludeElderix = "BOY_08";
        }

        /// <summary>
        /// Each nested struct pairs a data table uid with its column ids, and DesignForm binds each
        /// data table to one grid.
        /// </summary>
        private struct DataTable
        {
            public struct UdfFields
            {
                public const string Uid = "BOY_18_05";

                public struct Columns
                {
                    /// <summary>
                    /// Holds "Y" or "N"; GetUdfFields exports only rows whose value is exactly "Y".
                    /// </summary>
                    public const string Include = "BOY_18_05a";
                    /// <summary>
                    /// FormatUdfGrid shows this column as a combo box that displays the description
                    /// of the stored table id.
                    /// </summary>
                    public const string TableId = "BOY_18_05c";
                    public const string AliasId = "BOY_18_05d";
                    public const string Description = "BOY_18_05e";
                }
            }

            public struct UdfTables
            {
                public const string Uid = "BOY_18_04";

                public struct Columns
                {
                    public const string Include = "BOY_18_04a";
                    public const string TableName = "BOY_18_04b";
                    public const string Description = "BOY_18_04c";
                    public const string ObjectType = "BOY_18_04d";
                }
            }

            public struct Udo
            {
                public const string Uid = "BOY_18_06";

                public struct Columns
                {
                    public const string Include = "BOY_18_06a";
                    public const string Code = "BOY_18_06b";
                    public const string Name = "BOY_18_06c";
                    public const string TableName = "BOY_18_06d";
                }
            }
        }

        /// <summary>
        /// Folder item ids are this prefix, an underscore and a pane level, so the user-defined
        /// fields folder is "BOY_1_2".
        /// </summary>
        private struct Folders
        {
            public const string FolderPrefix = "BOY_1";
        }

        private struct Grid
        {
            public const string UdfTable = "BOY_81_01";
            public const string UdfField = "BOY_81_02";
            public const string Udo = "BOY_81_03";
        }

        /// <summary>
        /// These pane numbers are used three times: as the keys of the folders built in DesignForm,
        /// as the pane each grid is added to, and as the PaneLevel set when a folder is pressed.
        /// </summary>
        private struct Panelevels
        {
            public const int UdfTable = 1;
            public const int UdfField = 2;
            public const int Udo = 3;
        }

        private struct UserdataSource
        {
            public const string IncludeElderix = "BOY_09";
        }

        #endregion

        /// <summary>
        /// DefinedFormType ties this adapter to forms of FormType.
        /// </summary>
        public MetadataManagerExportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The base handler runs first for every event. After that, at most one branch acts,
        /// because each match returns at once.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Folder presses are handled before the action, so the pane switches to the
                // matching grid. For pane level 1 the item id is "BOY_1_1".
                if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, Panelevels.UdfTable), EventState.BeforeAction))
                {
                    eventForm.PaneLevel = Panelevels.UdfTable;
                    return;
                }


                if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, Panelevels.UdfField), EventState.BeforeAction))
                {
                    eventForm.PaneLevel = Panelevels.UdfField;
                    return;
                }

                
                if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, Panelevels.Udo), EventState.BeforeAction))
                {
                    eventForm.PaneLevel = Panelevels.Udo;
                    return;
                }


                // This call has no event state, unlike the folder checks above.
                if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                    return;
                }


                // A click on the checkbox goes through ReloadView, which may cancel the click.
                if (pVal.IsClick(CheckBox.IncludeElderix))
                {
                    ReloadView(pVal, eventForm);
                    return;
                }
            }
        }

        /// <summary>
        /// Asks the user first. If they agree, it flips the include-Elderix value in its own code
        /// and reloads all three grids with the new value. If they refuse, the click is cancelled.
        /// </summary>
        private static void ReloadView(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(LRF.Translation.ThisWillReloadTheDataAndClearAllSelectionsContinue))
            {
                // Holds the value from before this click; the branches below store the opposite
                // and keep it in the local, which the three loads then use.
                bool includeElderix = eventForm.UserDatasources[UserdataSource.IncludeElderix].ValueAsBoolean;

                if (includeElderix)
                {
                    includeElderix = false;
                    eventForm.CheckBoxes[CheckBox.IncludeElderix].SetDatasourceValue("N");
                }
                else
                {
                    includeElderix = true;
                    eventForm.CheckBoxes[CheckBox.IncludeElderix].SetDatasourceValue("Y");
                }

                // Freezing keeps the grids from redrawing while rows are cleared, reloaded and
                // formatted.
                eventForm.Freeze();

                // The Load methods add rows and write them from index 0. Without clearing, the old
                // rows would stay after the new ones. For example, 5 old rows plus 3 new ones
                // would leave 8, with the last 5 holding stale data.
                eventForm.DataTables[DataTable.UdfTables.Uid].Rows.Clear();
                eventForm.DataTables[DataTable.UdfFields.Uid].Rows.Clear();
                eventForm.DataTables[DataTable.Udo.Uid].Rows.Clear();

                // Clears the controller cache so the next loads query with the new includeElderix
                // value. The combo's valid values are cleared too, so FormatUdfGrid sees a count
                // of zero and fills them again.
                MetadataManagerController.ResetCache();
                eventForm.Grids[Grid.UdfField].ComboBoxColumns[DataTable.UdfFields.Columns.TableId].ValidValues.Clear();

                Notification.StatusbarWarning(LRF.Translation.LoadingUDFtables);
                // The loads run in the same order as in OpenForm, each preceded by a status-bar
                // message, and the final "Ready" message comes before formatting.
                LoadUdfTablesData(eventForm, includeElderix);

                Notification.StatusbarWarning(LRF.Translation.LoadingUDFFields);
                LoadUdfFields(eventForm, includeElderix);

                Notification.StatusbarWarning(LRF.Translation.LoadingUDOs);
                LoadUdoData(eventForm, includeElderix);

                Notification.StatusbarWarning(LRF.Translation.Ready);

                // Formatting is redone after the reload, and FormatUdfGrid fills the combo values
                // again because they were emptied above.
                FormatUdtGrid(eventForm);
                FormatUdfGrid(eventForm);
                FormatUdoGrid(eventForm);

                eventForm.UnFreeze();
            }
            else
            {
                // Setting BubbleEvent to false cancels the click, so the checkbox and the grids
                // stay as they were.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Does nothing beyond an error message when no folder is chosen. Otherwise it gathers the
        /// checked rows of each grid as full objects and hands them, with the folder path and the
        /// include-Elderix flag, to the export controller. Any exception is reported in the status
        /// bar, including its text.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            // Browse turns a null result into an empty string, so this check covers both a
            // cancelled dialog and an empty choice.
            string path = Browse();

            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    // The same include-Elderix value the grids were loaded with is used for the
                    // lookups, so the controller's lists contain the rows shown.
                    var includeElderix = eventForm.UserDatasources[UserdataSource.IncludeElderix].ValueAsBoolean;
                    // The counter rises once per attempt that has a folder, before any lookup, so
                    // attempts that later fail are counted too.
                    FeedbackController.UsageOfMetadataExport++;

                    // The steps are numbered out of 4; the fourth is the write in the export
                    // controller, after which success is reported.
                    Notification.StatusbarWarning("1/4 " + LRF.Translation.ExportingUDFtables);
                    List<UdfTable> udfTables = GetUdfTables(eventForm, includeElderix);

                    Notification.StatusbarWarning("2/4 " + LRF.Translation.ExportingUDFields);
                    List<UdfField> udfFields = GetUdfFields(eventForm, includeElderix);

                    Notification.StatusbarWarning("3/4 " + LRF.Translation.ExportingUDOs);
                    List<Udo> udos = GetUdos(eventForm, includeElderix);
                    
                    // Tables, fields and objects are passed together as one Metadata value.
                    MetadataImportExportController.Export(new Metadata(udfTables, udfFields, udos), path, includeElderix);

                    Notification.StatusbarSuccess("Export done");
                }
                catch (Exception ex)
                {
                    // The exception text goes into the status bar, and nothing is rethrown.
                    Notification.StatusbarError("Could not export: " + ex);
                }
            }
            else
            {
                Notification.StatusbarError("Please select a folder to export to");
            }
        }

        /// <summary>
        /// Walks the grid's rows. For each row marked "Y", it adds every controller table whose
        /// TableName equals that row's name. For example, with 3 rows where rows 0 and 2 are "Y",
        /// it looks up two names, and a name matched by two tables adds both.
        /// </summary>
        private static List<UdfTable> GetUdfTables(B1Form eventForm, bool includeElderix)
        {
            List<UdfTable> udfTablesToExport = new List<UdfTable>();
            B1DataTable udfTablesInGrid = eventForm.DataTables[DataTable.UdfTables.Uid];
            // Looks tables up in the full list, unlike LoadUdfTablesData, which shows only tables
            // with an empty UsedInObj.
            var udfTables = MetadataManagerController.GetAllUdfTables(includeElderix);

            for (int i = 0; i < udfTablesInGrid.Rows.Count; i++)
            {
                // Only the exact string "Y" counts; "N" and any other value are skipped.
                if (udfTablesInGrid.GetValueAsString(DataTable.UdfTables.Columns.Include, i) == "Y")
                {
                    var tableName = udfTablesInGrid.GetValueAsString(DataTable.UdfTables.Columns.TableName, i);
                    udfTablesToExport.AddRange(udfTables.Where(udfTable => udfTable.TableName == tableName));
                }
            }

            return udfTablesToExport;
        }

        /// <summary>
        /// A row marked "Y" selects the controller fields whose TableId and AliasId both equal that
        /// row's values. Fields are identified by that pair, since one alias can appear in several
        /// tables.
        /// </summary>
        private static List<UdfField> GetUdfFields(B1Form eventForm, bool includeElderix)
        {
            List<UdfField> udfFieldsToExport = new List<UdfField>();
            B1DataTable udfFieldsInGrid = eventForm.DataTables[DataTable.UdfFields.Uid];
            // Called with the same arguments as LoadUdfFields, so the grid rows and this list come
            // from one query shape.
            var udfFields = MetadataManagerController.GetAllUdfFields(false, includeElderix);

            for (int i = 0; i < udfFieldsInGrid.Rows.Count; i++)
            {
                if (udfFieldsInGrid.GetValueAsString(DataTable.UdfFields.Columns.Include, i) == "Y")
                {
                    var tableId = udfFieldsInGrid.GetValueAsString(DataTable.UdfFields.Columns.TableId, i);
                    var aliasId = udfFieldsInGrid.GetValueAsString(DataTable.UdfFields.Columns.AliasId, i);
                    udfFieldsToExport.AddRange(udfFields.Where(udfField => udfField.TableId == tableId && udfField.AliasId == aliasId));
                }
            }

            return udfFieldsToExport;
        }

        /// <summary>
        /// A row marked "Y" selects the controller objects whose Code, Name and TableName all equal
        /// that row's values. If no object matches, nothing is added for that row.
        /// </summary>
        private static List<Udo> GetUdos(B1Form eventForm, bool includeElderix)
        {
            List<Udo> udosToExport = new List<Udo>();
            B1DataTable udosInGrid = eventForm.DataTables[DataTable.Udo.Uid];
            var udos = MetadataManagerController.GetAllUdos(includeElderix);

            for (int i = 0; i < udosInGrid.Rows.Count; i++)
            {
                if (udosInGrid.GetValueAsString(DataTable.Udo.Columns.Include, i) == "Y")
                {
                    var code = udosInGrid.GetValueAsString(DataTable.Udo.Columns.Code, i);
                    var name = udosInGrid.GetValueAsString(DataTable.Udo.Columns.Name, i);
                    var tableName = udosInGrid.GetValueAsString(DataTable.Udo.Columns.TableName, i);
                    udosToExport.AddRange(udos.Where(udo => udo.Code == code && udo.Name == name && udo.TableName == tableName));
                }
            }

            return udosToExport;
        }

        /// <summary>
        /// Returns the chosen folder, or an empty string when the dialog yields null or empty, so
        /// callers never get null.
        /// </summary>
        private static string Browse()
        {
            string selectedFolder = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder(SBO.QuariFen.LRF.SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(selectedFolder))
            {
                return selectedFolder;
            }
            return string.Empty;
        }

        /// <summary>
        /// Loading is wrapped in try/finally so the form is always unfrozen, even if a load throws.
        /// The first pane is clicked so the form opens on the tables folder. The first load always
        /// leaves out Elderix metadata, which matches the unchecked checkbox.
        /// </summary>
        public static void OpenForm()
        {
            // DesignForm either reloads the saved form layout or builds it, so the rest runs the
            // same way in both cases.
            var eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                eventForm.AddEnviromentInformationToTitle();
                // Clicking the folder for pane level 1 switches to the tables grid through the
                // same event handling as a user click.
                eventForm.Folders[string.Format("{0}_{1}", Folders.FolderPrefix, Panelevels.UdfTable)].Click();

                // Resetting first makes the loads below query fresh data instead of lists cached
                // from an earlier opening.
                MetadataManagerController.ResetCache();

                Notification.StatusbarWarning(LRF.Translation.LoadingUDFtables);
                LoadUdfTablesData(eventForm, false);

                Notification.StatusbarWarning(LRF.Translation.LoadingUDFFields);
                LoadUdfFields(eventForm, false);

                Notification.StatusbarWarning(LRF.Translation.LoadingUDOs);
                LoadUdoData(eventForm, false);

                Notification.StatusbarWarning(LRF.Translation.Ready);

                FormatUdtGrid(eventForm);
                FormatUdfGrid(eventForm);
                FormatUdoGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Fills the tables grid with every controller table whose UsedInObj is null or empty. Each
        /// row gets Include "N", the name, the description and a readable object type.
        /// </summary>
        private static void LoadUdfTablesData(B1Form f, bool includeElderix)
        {
            var udfTables = MetadataManagerController.GetAllUdfTables(includeElderix).Where(u => String.IsNullOrEmpty(u.UsedInObj)).ToList();
            B1DataTable dataTable = f.DataTables[DataTable.UdfTables.Uid];

            // All rows are added in one call and then filled by index i, so the row count always
            // equals the filtered list's count. With an empty list, no rows are added.
            dataTable.Rows.Add(udfTables.Count);

            int i = 0;
            foreach (var table in udfTables)
            {
                // Every row starts unchecked, so nothing is exported until the user ticks it.
                dataTable.SetValue(DataTable.UdfTables.Columns.Include, i, "N");
                dataTable.SetValue(DataTable.UdfTables.Columns.TableName, i, table.TableName);
                dataTable.SetValue(DataTable.UdfTables.Columns.Description, i, table.Description);
                // The raw type is stored as text from GetHumanObjectType, which is meant for
                // display and is not used by GetUdfTables.
                dataTable.SetValue(DataTable.UdfTables.Columns.ObjectType, i, MetadataManagerController.GetHumanObjectType(table.Type));
                i++;
            }
        }

        /// <summary>
        /// Fills the fields grid with one row per field from the controller, all unchecked. The
        /// table id goes into the combo column, and FormatUdfGrid shows it as a description.
        /// </summary>
        private static void LoadUdfFields(B1Form f, bool includeElderix)
        {
            var udfFields = MetadataManagerController.GetAllUdfFields(false, includeElderix);
            B1DataTable dataTable = f.DataTables[DataTable.UdfFields.Uid];

            dataTable.Rows.Add(udfFields.Count);

            int i = 0;
            foreach (var field in udfFields)
            {
                dataTable.SetValue(DataTable.UdfFields.Columns.Include, i, "N");
                dataTable.SetValue(DataTable.UdfFields.Columns.TableId, i, field.TableId);
                dataTable.SetValue(DataTable.UdfFields.Columns.AliasId, i, field.AliasId);
                dataTable.SetValue(DataTable.UdfFields.Columns.Description, i, field.Description);
                i++;
            }
        }

        /// <summary>
        /// Fills the objects grid with one row per object from the controller, all unchecked, using
        /// the same add-then-fill-by-index pattern as the other loads.
        /// </summary>
        private static void LoadUdoData(B1Form f, bool includeElderix)
        {
            var udoData = MetadataManagerController.GetAllUdos(includeElderix);
            B1DataTable dataTable = f.DataTables[DataTable.Udo.Uid];

            dataTable.Rows.Add(udoData.Count);

            int i = 0;
            foreach (var udo in udoData)
            {
                dataTable.SetValue(DataTable.Udo.Columns.Include, i, "N");
                dataTable.SetValue(DataTable.Udo.Columns.Code, i, udo.Code);
                dataTable.SetValue(DataTable.Udo.Columns.Name, i, udo.Name);
                dataTable.SetValue(DataTable.Udo.Columns.TableName, i, udo.TableName);
                i++;
            }
        }

        /// <summary>
        /// Builds the whole layout in code only when GetFromXml returns null, then saves it to XML.
        /// Otherwise it returns the loaded form unchanged.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // The form is fixed at 580 by 600. The folders and grids below are sized to fit
                // inside it.
                form = new B1Form("Metadata Manager - Export", FormType, BoFormBorderStyle.fbs_Fixed, 580, 600);

                // The keys are the pane levels, so AddRangeEx can name each folder with the prefix
                // and the level, which EventItem and OpenForm rely on.
                var folders = new Dictionary<int, string>
                {
                    {Panelevels.UdfTable, LRF.Translation.UserDefinedTables},
                    {Panelevels.UdfField, LRF.Translation.UserDefinedFields},
                    {Panelevels.Udo, LRF.Translation.UserDefinedObject}
                };

                // The one-character data source holds "Y" or "N" for the include-Elderix checkbox,
                // and ReloadView and Export both read it through ValueAsBoolean.
                form.UserDatasources.Add(UserdataSource.IncludeElderix, BoDataType.dt_SHORT_TEXT, 1);
                // The folders are 550 by 500 at offset 5,5, leaving room for the 540 by 490 grids
                // placed at 10,30.
                form.Folders.AddRangeEx(Folders.FolderPrefix, folders, 550, 500, 5, 5);

                #region DataTables

                B1DataTable dataTableUdfTables = form.DataTables.Add(DataTable.UdfTables.Uid);
                // A width of 1 is enough for the "Y" or "N" stored in every Include column.
                dataTableUdfTables.Columns.Add(DataTable.UdfTables.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTableUdfTables.Columns.Add(DataTable.UdfTables.Columns.TableName, BoFieldsType.ft_AlphaNumeric, 19);
                dataTableUdfTables.Columns.Add(DataTable.UdfTables.Columns.Description, BoFieldsType.ft_AlphaNumeric, 30);
                dataTableUdfTables.Columns.Add(DataTable.UdfTables.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 30);

                B1DataTable dataTableUdfFields = form.DataTables.Add(DataTable.UdfFields.Uid);
                dataTableUdfFields.Columns.Add(DataTable.UdfFields.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTableUdfFields.Columns.Add(DataTable.UdfFields.Columns.TableId, BoFieldsType.ft_AlphaNumeric, 30);
                dataTableUdfFields.Columns.Add(DataTable.UdfFields.Columns.AliasId, BoFieldsType.ft_AlphaNumeric, 50);
                dataTableUdfFields.Columns.Add(DataTable.UdfFields.Columns.Description, BoFieldsType.ft_AlphaNumeric, 80);

                B1DataTable dataTableUdos = form.DataTables.Add(DataTable.Udo.Uid);
                dataTableUdos.Columns.Add(DataTable.Udo.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTableUdos.Columns.Add(DataTable.Udo.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
                dataTableUdos.Columns.Add(DataTable.Udo.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                dataTableUdos.Columns.Add(DataTable.Udo.Columns.TableName, BoFieldsType.ft_AlphaNumeric, 254);

                #endregion

                #region Grids

                // Each grid is bound to its data table and shown only on its own pane level, so
                // switching PaneLevel shows one grid at a time.
                form.Grids.AddToPane(Panelevels.UdfTable, Grid.UdfTable, dataTableUdfTables, 540, 490).Move(10, 30);
                form.Grids.AddToPane(Panelevels.UdfField, Grid.UdfField, dataTableUdfFields, 540, 490).Move(10, 30);
                form.Grids.AddToPane(Panelevels.Udo, Grid.Udo, dataTableUdos, 540, 490).Move(10, 30);

                #endregion

                #region Checkboxes

                // The checkbox is bound to the one-character user data source, which holds the
                // value that ReloadView flips and Export reads.
                var checkboxboyum = form.CheckBoxes.Add(CheckBox.IncludeElderix, LRF.Translation.IncludeElderixMetadata, UserdataSource.IncludeElderix, 150);

                #endregion

                #region Buttons

                // The OK-style button carries the Export id, and EventItem checks for that id to
                // start an export.
                form.Buttons.AddOk(Button.Export, SBO.QuariFen.LRF.SboTranslation.Export);
                form.Buttons.AddCancel();

                #endregion

                #region Positioning

                // The checkbox is placed to the right of item "2" with the given offset.
                checkboxboyum.PlaceRightTo("2", 280);

                #endregion

                form.AddSupportForHebrewLanguage();

                // Saving the layout lets later openings take the GetFromXml path and skip this
                // block.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Sets captions for the tables grid, turns on sorting, and makes every column except
        /// Include read-only, so only the checkbox can be changed. It then resizes the columns to
        /// fit their contents.
        /// </summary>
        private static void FormatUdtGrid(B1Form form)
        {
            try
            {
                form.Freeze();

                B1Grid grid = form.Grids[Grid.UdfTable];

                #region Include column

                // Include stays editable, since its "Y" or "N" is what the export reads.
                grid.CheckBoxColumns[DataTable.UdfTables.Columns.Include].TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;

                #endregion

                #region Table name column

                var tableName = grid.EditTextColumns[DataTable.UdfTables.Columns.TableName];
                tableName.TitleObject.Caption = LRF.Translation.TableName;
                tableName.TitleObject.Sortable = true;
                tableName.Editable = false;

                #endregion

                #region Description column

                var description = grid.EditTextColumns[DataTable.UdfTables.Columns.Description];
                description.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
                description.TitleObject.Sortable = true;
                description.Editable = false;

                #endregion

                #region ObjectType column

                var objectType = grid.EditTextColumns[DataTable.UdfTables.Columns.ObjectType];
                objectType.TitleObject.Caption = LRF.Translation.ObjectType;
                objectType.TitleObject.Sortable = true;
                objectType.Editable = false;

                #endregion

                // Resizing runs last, after captions are set, so the widths take the titles into
                // account.
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Formats the fields grid the same way as the tables grid. The table id column is a
        /// read-only combo box whose entries come from the controller.
        /// </summary>
        private static void FormatUdfGrid(B1Form form)
        {
            try
            {
                form.Freeze();

                B1Grid grid = form.Grids[Grid.UdfField];

                #region Include column

                grid.CheckBoxColumns[DataTable.UdfFields.Columns.Include].TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;

                #endregion

                #region TableId column

                var tableId = grid.ComboBoxColumns[DataTable.UdfFields.Columns.TableId];
                // With description display, the combo shows the table's description while the cell
                // keeps the table id that GetUdfFields matches on.
                tableId.DisplayType = BoComboDisplayType.cdt_Description;
                tableId.TitleObject.Caption = LRF.Translation.Table;
                tableId.TitleObject.Sortable = true;
                tableId.Editable = false;

                // Filling only when the list is empty keeps a repeated format from adding the same
                // entries twice.
                if (tableId.ValidValues.Count == 0)
                {
                    tableId.SetValidValues(MetadataManagerController.GetTableNameValidValues());
                }

                #endregion

                #region Alias column

                var alias = grid.EditTextColumns[DataTable.UdfFields.Columns.AliasId];
                alias.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Title;
                alias.TitleObject.Sortable = true;
                alias.Editable = false;

                #endregion

                #region Description column

                var description = grid.EditTextColumns[DataTable.UdfFields.Columns.Description];
                description.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
                description.TitleObject.Sortable = true;
                description.Editable = false;

                #endregion

                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Formats the objects grid: captions, sorting, read-only code, name and table name
        /// columns, an editable Include column, and auto-sized widths.
        /// </summary>
        private static void FormatUdoGrid(B1Form form)
        {
            try
            {
                form.Freeze();

                B1Grid grid = form.Grids[Grid.Udo];

                #region Include column

                grid.CheckBoxColumns[DataTable.Udo.Columns.Include].TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;

                #endregion

                #region Code column

                var code = grid.EditTextColumns[DataTable.Udo.Columns.Code];
                code.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Code;
                code.Editable = false;
                code.TitleObject.Sortable = true;

                #endregion

                #region Name column

                var name = grid.EditTextColumns[DataTable.Udo.Columns.Name];
                name.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Name;
                name.Editable = false;
                name.TitleObject.Sortable = true;

                #endregion

                #region TableName column

                var tableName = grid.EditTextColumns[DataTable.Udo.Columns.TableName];
                tableName.TitleObject.Caption = LRF.Translation.TableName;
                tableName.Editable = false;
                tableName.TitleObject.Sortable = true;

                #endregion
                
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// The base help runs first, then the topic is set so this form opens the export help
        /// topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "MetadataManagerExport";
        }
    }
}
