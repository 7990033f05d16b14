/*
 * Lets the user export stored report actions as XML files to a chosen folder, or import report
 * actions from the XML files in one, with the form's pane level selecting the mode. OpenForm gets
 * the form from DesignForm, fills the shared configurations data table (from the current report
 * actions in export mode), sets up the grid columns and then calls Browse. Browse asks for a
 * folder, stores it in the Folder user data source and, in import mode only, refills the table
 * from the matching XML files. EventItem sends button presses to IncludeExcludeAll, Browse, Import
 * or Export, which all work on the same data table. Import and Export take the rows marked "Y" in
 * Include, confirm through prompts, pass the work to ReportActionImportExportController, then
 * close the form and raise a feedback counter.
 */
namespace B1Print.View
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Elderix.Utilities;
    using B1Print.Control;
    using B1Print.Control.ImportExport;
    using B1Print.Model;
    using SBO.QuariFen;
    using Shared.Control;
    using SBO.QuariFen.Model;
    using Shared.Model;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SAPbouiCOM;
    
	/// <summary>
	/// Module form adapter for the form type "BOY_85_IE"; every handler below is static and gets
	/// its state only from the form's data table and user data source.
	/// </summary>
	public class ReportActionImportExportForm : ModuleFormAdapter
	{
        #region Constructors (1) 

        /// <summary>
        /// Sets DefinedFormType to FormType, the value EventItem also checks against
        /// pVal.FormTypeEx.
        /// </summary>
        public ReportActionImportExportForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = ReportActionImportExportForm.FormType;
        }

        #endregion Constructors 

        #region Methods (8) 

        // Public Methods (3) 

        public const string FormType = "BOY_85_IE";
        /// <summary>
        /// The base handler runs first, then only events of this form type are handled; the else-if
        /// chain runs at most one action per item event.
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
        /// panelevel is expected to be Panelevel.Import (1) or Panelevel.Export (2); any other
        /// value still becomes the pane level but gets no title and no rows. Browse is called after
        /// the freeze block ends, so the folder dialog opens straight away in both modes.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var form = DesignForm();
            using (form.Freeze())
            {
                form.PaneLevel = panelevel;
                var dataTable = form.DataTables[DataTable.Configurations.Uid];
                if (panelevel == Panelevel.Export)
                {
                    form.Title = SBO.QuariFen.LRF.SboTranslation.Export;
                    Dictionary<string, ReportAction> configurations = ReportActionController.GetReportActions();
                    // One row is added per report action up front, so index i addresses rows in
                    // dictionary order; for example, three actions fill rows 0, 1 and 2, each
                    // marked "Y" in Include.
                    dataTable.Rows.Add(configurations.Count);
                    var i = 0;
                    foreach (var configuration in configurations)
                    {
                        dataTable.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Key);
                        dataTable.SetValue(DataTable.Configurations.Columns.Name, i, configuration.Value.Name);
                        dataTable.SetValue(DataTable.Configurations.Columns.Type, i, ReportActionImportExportHelpers.GetTypeNameFromEnum(configuration.Value.Type));
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                        i++;
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    form.Title = SBO.QuariFen.LRF.SboTranslation.Import;
                }

                //Grid
                B1Grid grid = form.Grids[Grid.Configurations];
                // The column setup below is the same for both panes; only the block checking the
                // pane level changes visibility.
                grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;
                B1GridColumnEditText columnType = grid.EditTextColumns[DataTable.Configurations.Columns.Type];
                columnType.Editable = false;
                columnType.TitleObject.Caption = B1Print.IXVONIX.Translation.Type;
                columnType.TitleObject.Sortable = true;
                B1GridColumnEditText columnName = grid.EditTextColumns[DataTable.Configurations.Columns.Name];
                columnName.Editable = false;
                columnName.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
                columnName.TitleObject.Sortable = true;
                B1GridColumnEditText columnRemarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                columnRemarks.Editable = false;
                columnRemarks.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Remarks;
                columnRemarks.TitleObject.Sortable = true;
                columnRemarks.ForeColorEx = Color.Red;
                // The hidden AllreadyExist column holds the Y/N flag Browse sets per row; Import
                // reads it as the assign-new-code value passed to the controller.
                var columnAllreadyExists = grid.CheckBoxColumns[DataTable.Configurations.Columns.AllreadyExist];
                columnAllreadyExists.TitleObject.Caption = B1Print.IXVONIX.Translation.AssignNewCode;
                columnAllreadyExists.Visible = false;
                B1GridColumn columnCode = grid.Columns[DataTable.Configurations.Columns.Code];
                columnCode.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Code;
                columnCode.Editable = false;
                columnName.TitleObject.Sortable = true;
                var columnImportOption = grid.ComboBoxColumns[DataTable.Configurations.Columns.ImportOption];
                columnImportOption.TitleObject.Caption = Shared.LRF.Translation.ImportOption;
                columnImportOption.TitleObject.Sortable = true;
                // The combo's valid values come from ImportSettingController, and the grid shows
                // their descriptions rather than the stored values.
                columnImportOption.SetValidValues(new ImportSettingController().GetImportOverrideOptionAsValidValues());
                columnImportOption.DisplayType = BoComboDisplayType.cdt_Description;
                columnImportOption.ExpandType = BoExpandType.et_ValueDescription;

                // 2 is the value of Panelevel.Export; in export mode the remarks and import option
                // columns are hidden and the code column is shown.
                if (panelevel == 2)
                {
                    //export
                    columnRemarks.Visible = false;
                    columnImportOption.Visible = false;
                    columnCode.Visible = true;
                }

                // The File column holds the full path of each XML file found by Browse; it is
                // hidden in both modes but Import reads it.
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }

            Browse(form);
        }

        /// <summary>
        /// Sets the help topic after the base handler has run.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "ReportActions";
        }

        // Private Methods (5) 

        private static void Browse(B1Form eventForm)
        {
            // A canceled dialog or empty result leaves the folder value and the table unchanged.
            string filePath = FolderBrowserDialog.ChooseFolder(SBO.QuariFen.LRF.SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty(filePath))
            {
                // The folder is kept in the user data source because Export reads it from there;
                // in export mode storing it is all Browse does.
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = filePath;
                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    //Import
                    var existingConfigurations = ReportActionController.GetReportActions();
                    using (eventForm.Freeze())
                    {
                        // Only the top level of the chosen folder is searched, and each file then
                        // has to pass IsReportAction before it gets a row.
                        string[] files = Directory.GetFiles(filePath, "*.xml");
                        B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                        // Rows are cleared first, so browsing again replaces the list instead of
                        // adding to it.
                        dataTable.Rows.Clear();
                        // make sure all xml files in the chosen folder are of the current type before creating rows
                        // to help the end-user import the correct configurations
                        foreach (string file in files.Where(ReportActionImportExportController.IsReportAction))
                        {
                            // Rows are added one at a time, so the new row is always the last
                            // index; for example, after two accepted files the third goes into row
                            // 2.
                            dataTable.Rows.Add(1);
                            var rowNo = dataTable.Rows.Count - 1;

                            ReportAction configuration = ReportActionImportExportController.GetXmlData(file);

                            // Existing actions are matched on code alone here; the type only
                            // changes the remark below.
                            var configurationAllreadyExists = existingConfigurations.Any(con => con.Value.Code == configuration.Code);

                            dataTable.SetValue(DataTable.Configurations.Columns.File, rowNo, file);
                            dataTable.SetValue(DataTable.Configurations.Columns.Type, rowNo, ReportActionImportExportHelpers.GetTypeNameFromEnum(configuration.Type));
                            dataTable.SetValue(DataTable.Configurations.Columns.Name, rowNo, configuration.Name);
                            dataTable.SetValue(DataTable.Configurations.Columns.Code, rowNo, configuration.Code);
                            // Every imported row starts with AssignNewCode as its import option,
                            // whether or not its code exists.
                            dataTable.SetValue(DataTable.Configurations.Columns.ImportOption, rowNo, ImportSetting.AssignNewCode);

                            // A row whose code already exists starts unchecked and flagged "Y". It
                            // gets the override remark instead of the default one when an existing
                            // action has the same code and the same type. The remark is cut to 254
                            // characters to fit the Remarks column length set in DesignForm.
                            if (configurationAllreadyExists)
                            {
                                var remarks = B1Print.IXVONIX.Translation.ReportActionWithThisCodeAllreadyExistYouCanImportAnyway;
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, rowNo, "N");
                                dataTable.SetValue(DataTable.Configurations.Columns.AllreadyExist, rowNo, "Y");

                                if (existingConfigurations.Any(con => con.Value.Code == configuration.Code &&
                                                                      con.Value.Type == configuration.Type))
                                {
                                    remarks = B1Print.IXVONIX.Translation.ReportActionOverrideOption;
                                }

                                dataTable.SetValue(DataTable.Configurations.Columns.Remarks, rowNo, remarks.ShortenString(254));
                            }
                            else
                            {
                                // A row whose code is new starts included and flagged "N".
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, rowNo, "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.AllreadyExist, rowNo, "N");
                            }
                        }

                        eventForm.Grids[Grid.Configurations].AutoResizeColumns();
                    }
                }
            }
        }

        /// <summary>
        /// A folder must be set first. The export list is built from the report actions read again
        /// at this point, matched by the Code of each included row, so a row whose code no longer
        /// exists adds nothing and is left out of the count shown in the prompt.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            var folderPath = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folderPath))
            {
                Notification.StatusbarError(SBO.QuariFen.LRF.SboTranslation.NoFolderSelected);
            }
            else
            {
                var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                Dictionary<string, ReportAction> configurations = ReportActionController.GetReportActions();
                var selectedConfigurations = new List<ReportAction>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                    {
                        var code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                        if (!string.IsNullOrEmpty(code))
                        {
                            // Dictionary keys are unique, so each included code adds at most one
                            // report action.
                            selectedConfigurations.AddRange(
                                configurations.Where(
                                    reportAction => reportAction.Key == code)
                                .Select(
                                    reportAction => reportAction.Value));
                        }
                    }
                }

                if (selectedConfigurations.Count > 0)
                {
                    // Declining the prompt does nothing and leaves the form open with its
                    // selection.
                    if (Notification.Prompt(string.Format(SBO.QuariFen.LRF.SboTranslation.ExportSelectedXConfigurations, selectedConfigurations.Count)))
                    {
                        // The company's MultiLanguageSupport setting is passed on to the export.
                        ReportActionImportExportController.ExportAll(folderPath, selectedConfigurations, B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport);
                        Notification.StatusbarSuccess(SBO.QuariFen.LRF.SboTranslation.ExportComplete);
                        eventForm.Close();
                        Module.Feedback.NumberOfMultipleReportActionExports++;
                    }
                }
                else
                {
                    Notification.StatusbarWarning(B1Print.IXVONIX.Translation.NoConfigurationsSelected);
                }
            }
        }

        /// <summary>
        /// Included rows with a file path are sorted by import option: rows set to AssignNewCode go
        /// into newConfigurations, keyed by file path, with the AllreadyExist flag as the value.
        /// Any other option puts the path in configurationsToOverwrite. For example, an existing
        /// code left on AssignNewCode gives newConfigurations[path] = true.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
            var newConfigurations = new Dictionary<string, bool>();
            var configurationsToOverwrite = new List<string>();
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, row) == "Y")
                {
                    var file = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, row);

                    var assignNewCode = dataTable.GetValueAsString(DataTable.Configurations.Columns.AllreadyExist, row) == "Y";

                    if (!string.IsNullOrEmpty(file))
                    {
                        // The option is read as an integer and compared with the AssignNewCode
                        // enum value.
                        if (dataTable.GetValueAsInteger(DataTable.Configurations.Columns.ImportOption, row) == (int)ImportSetting.AssignNewCode)
                        {
                            // Dictionary.Add throws on a repeated key, and Browse gives each file
                            // path its own row.
                            newConfigurations.Add(file, assignNewCode);
                        }
                        else
                        {
                            configurationsToOverwrite.Add(file);
                        }
                    }
                }
            }

            if (newConfigurations.Count + configurationsToOverwrite.Count > 0)
            {
                // overwritePath stays null when no row is set to overwrite.
                string overwritePath = null;
                if (Notification.Prompt(string.Format(SBO.QuariFen.LRF.SboTranslation.ImportSelectedXConfigurations, newConfigurations.Count + configurationsToOverwrite.Count)))
                {   
                    var doImport = true;
                    if (configurationsToOverwrite.Count > 0)
                    {
                        // The overwrite path is the directory of the first overwrite file; every
                        // row comes from the one folder Browse searched.
                        overwritePath = System.IO.Path.GetDirectoryName(configurationsToOverwrite[0]);
                        // A second confirmation is asked only when something will be overwritten;
                        // declining it cancels the whole import, new configurations included.
                        doImport = Notification.Prompt(string.Format(Shared.LRF.Translation.AreYouSureYouWantToOverrideConfigurations, configurationsToOverwrite.Count));
                    }

                    if (doImport)
                    {
                        // Each selected file is read again here and paired with its path as a
                        // ReportActionObject. The bool from newConfigurations carries over as the
                        // value.
                        Dictionary<ReportActionObject, bool> newConfigurationsTuple =
                            newConfigurations.Select(
                                x =>
                                new
                                    KeyValuePair<ReportActionObject, bool>(
                                    new ReportActionObject(ReportActionImportExportController.GetXmlData(x.Key), x.Key), x.Value))
                                 .ToDictionary(x => x.Key, y => y.Value);

                        // Overwrite targets are keyed by file path, with the report action read
                        // from that file as the value.
                        Dictionary<string, ReportAction> overwriteConfigurations = configurationsToOverwrite.Select(
                             x =>
                             new
                                 KeyValuePair<string, ReportAction>(
                                 x,
                                 ReportActionImportExportController.GetXmlData(x)))
                                 .ToDictionary(x => x.Key, y => y.Value);

                        // A canceled import result leaves the form open and shows no status
                        // message.
                        ImportResult result = ReportActionImportExportController.ImportAll(newConfigurationsTuple, overwriteConfigurations, overwritePath);
                        if (!result.Canceled)
                        {
                            // The result form opens only when the import assigned new codes, so
                            // the user can see the mappings.
                            if (result.NewCodeMappings.Count > 0)
                            {
                                ImportResultForm.OpenForm(result, FormType, ImportResultType.ReportAction);
                            }

                            Notification.StatusbarSuccess(SBO.QuariFen.LRF.SboTranslation.ImportComplete);
                            eventForm.Close();
                            Module.Feedback.NumberOfMultipleReportActionImports++;
                        }
                    }
                }
            }
            else
            {
                //no configurations to import
                Notification.StatusbarWarning(B1Print.IXVONIX.Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Sets Include to "Y" or "N" on every row, whatever its AllreadyExist flag or import
        /// option, inside one freeze.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            using (eventForm.Freeze())
            {
                B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
        }

        /// <summary>
        /// Returns the form loaded from its saved XML definition when GetFromXml finds one;
        /// otherwise it builds the layout, saves it with SaveToXML and returns it, so later calls
        /// take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500);

                // The Folder user data source holds the chosen folder path as short text of up to
                // 254 characters.
                form.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                var staticConfigurations = form.StaticTexts.Add(StaticText.Configurations, SBO.QuariFen.LRF.SboTranslation.Configurations);
                var staticFolderToExportTo = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SBO.QuariFen.LRF.SboTranslation.FolderToExportTo);
                var staticFolderToImportFrom = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SBO.QuariFen.LRF.SboTranslation.FolderToImportFrom);

                // Include and AllreadyExist are one-character Y/N columns, and Remarks is 254
                // characters long, which is the limit Browse shortens its remarks to.
                var dataTable = form.DataTables.Add(DataTable.Configurations.Uid);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.AllreadyExist, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Configurations.Columns.ImportOption, BoFieldsType.ft_AlphaNumeric, 1);

                var grid = form.Grids.Add(Grid.Configurations, dataTable, 650, 400);

                var buttonBrowse = form.Buttons.Add(Button.Browse, "...", 20, 14);
                // The Export and Import buttons are each tied to their own pane, so only the one
                // for the current mode is shown.
                form.Buttons.AddOk(Button.Export, SBO.QuariFen.LRF.SboTranslation.Export).Panelevel(Panelevel.Export);
                form.Buttons.AddOk(Button.Import, SBO.QuariFen.LRF.SboTranslation.Import).Panelevel(Panelevel.Import);
                form.Buttons.AddCancel();
                var buttonAll = form.Buttons.Add(Button.All, SBO.QuariFen.LRF.SboTranslation.All);
                form.Buttons.AddBottomRight(Button.None, SBO.QuariFen.LRF.SboTranslation.None);

                // "BOY_4" is the same value as EditText.Folder. The text box is bound to the
                // Folder user data source and disabled, so the folder can only be set through
                // Browse.
                var textBoxFolder = form.EditTexts.Add("BOY_4", SBO.QuariFen.LRF.SboTranslation.Folder, Userdatasource.Folder, 610);
                textBoxFolder.Enabled = false;

                // Both folder labels go in the same place because only one of them is shown on a
                // given pane.
                staticFolderToImportFrom.Move(5, 5);
                staticFolderToExportTo.Move(5, 5);
                textBoxFolder.PlaceRightTo(staticFolderToImportFrom);
                buttonBrowse.PlaceRightTo(textBoxFolder, 1);

                // The configurations label and grid are placed relative to the import label, which
                // shares its position with the export label.
                staticConfigurations.PlaceBelow(staticFolderToImportFrom, 5);
                grid.PlaceRightTo(staticConfigurations);

                buttonAll.PlaceLeftTo(Button.None);

                buttonBrowse.LinkTo(textBoxFolder);

                form.AddSupportForHebrewLanguage(); //HEB

                form.SaveToXML();
            }

            return form;
        }

        #endregion Methods 

        #region Structs (3) 

        /// <summary>
        /// Item UIDs of the form's buttons, matched in EventItem to pick the action.
        /// </summary>
        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        /// <summary>
        /// UIDs of the configurations data table and its columns, used when DesignForm creates them
        /// and when the handlers read and write rows.
        /// </summary>
        private struct DataTable
        {
            public struct Configurations
            {
                #region Constants (1) 

                public const string Uid = "BOY_6";

                #endregion Constants 

                public struct Columns
                {
                    #region Constants (8) 

                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Type = "BOY_6c";
                    public const string Name = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                    public const string AllreadyExist = "BOY_6g";
                    public const string ImportOption = "BOY_6h";

                    #endregion Constants 
                }
            }
        }

        private struct EditText
        {
            public const string Folder = "BOY_4";
        }

        private struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        /// <summary>
        /// Public because callers of OpenForm pass these values to choose import or export mode.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        /// <summary>
        /// UIDs of the three labels, two of which belong to one pane each.
        /// </summary>
        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        /// <summary>
        /// UID of the user data source that holds the chosen folder between Browse and Export.
        /// </summary>
        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        #endregion Structs 

    }
}
