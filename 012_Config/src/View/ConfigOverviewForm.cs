/*
 * Shows an SAP Business One form that lists configuration entries in a grouped, read-only grid,
 * filtered by form type, category and user. The constructor builds the layout (or skips that when
 * the form comes from XML), fills the two combo boxes, seeds the three user data sources and then
 * calls RefreshView. RefreshView reads the filters only from those user data sources, asks
 * ConfigOverviewDataController for matching entries and rewrites the data table behind the grid.
 * EventItem reruns RefreshView whenever a filter changes, and it uses the hidden ObjectType and
 * Key columns of the clicked row to open the matching configuration window.
 */
namespace Config.View {
    using System.Collections.Generic;
    using Controller;
    using LRF;
    using Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.FormItems;
    using SBO.UI.Events;
    using Shared.Control;

    using SAPbouiCOM;
    using System;

    /// <summary>
    /// Every event type that EventItem branches on is listed here: item pressed, combo select, link
    /// pressed, validate and form resize.
    /// </summary>
    [B1Form(FormType, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_COMBO_SELECT, B1EventTypes.et_CLICK, B1EventTypes.et_MATRIX_LINK_PRESSED, B1EventTypes.et_VALIDATE, B1EventTypes.et_FORM_RESIZE)]
    public class ConfigOverviewForm : ModuleFormAdapterEx {
        #region Const 

        /// <summary>
        /// EventItem compares this value with pVal.FormTypeEx, so events from other forms do
        /// nothing beyond the base handling and the column-select call.
        /// </summary>
        public const string FormType = "BOY_B1UP_CONFIGOVER";

        private struct Button {
            public const string Ok = "BOY_B1";
            public const string Expand = "BOY_B2";
            public const string Collapse = "BOY_B3";
        }

        private struct Combobox {
            public const string Category = "BOY_CB1";
            public const string Users = "BOY_CB2";
        }

        /// <summary>
        /// The Key and ObjectType columns are hidden in the grid, but the link handler reads them
        /// to decide which window to open.
        /// </summary>
        private struct Datatable {
            public struct Result {
                public const string Uid = "BOY_D1";

                public struct Columns {
                    public const string Type = "BOY_D1a";
                    public const string Result = "BOY_D1b";
                    public const string ObjectType = "BOY_D1c";
                    public const string Key = "BOY_D1d";
                    public const string Note = "BOY_D1e";
                }
            }
        }

        private struct EditText {
            public const string FormTypes = "BOY_E1";
        }

        private struct Grid {
            public const string Result = "BOY_G1";
        }

        private struct StaticText {
            public const string FormTypes = "BOY_S2";
            public const string Category = "BOY_S3";
            public const string Users = "BOY_S4";
        }

        /// <summary>
        /// The edit text and both combo boxes are bound to these sources, and RefreshView reads the
        /// filter values from them rather than from the controls.
        /// </summary>
        private struct UserDataSources {
            public const string FormTypes = "BOY_U1";
            public const string Categories = "BOY_U2";
            public const string User = "BOY_U3";
        }
        #endregion

        public ConfigOverviewForm(string categoryCode, string formType)
            : base(Translation.ConfigurationOverview, BoFormBorderStyle.fbs_Fixed, 550, 460) {
            this.DesignForm();

            // All setup runs inside one freeze scope, which is disposed after the title has been
            // set.
            using (this.Freeze()) {
                this.FormatGrid();
                Dictionary<string, string> categoryDic = ConfigurationCategoriesController
                                                             .GetCategoriesAsValidValues();
                this.ComboBoxCategory.SetValidValues(categoryDic);

                Dictionary<string, string> usersDic = ValidValuesHelper.Common.Users;
                ValidValuesHelper.AddFixedValidValueInFront(
                    new KeyValuePair<string, string>("-1", SboTranslation.All),
                    ref usersDic);
                ComboBoxUsers.SetValidValues(usersDic);

                // A null category code is stored as an empty string.
                this.UserDatasourceCategories.ValueAsString = string.IsNullOrEmpty(categoryCode) ? string.Empty : categoryCode;
                this.UserDatasourceUser.ValueAsString = "-1";
                this.UserDatasourceFormtypes.ValueAsString = formType;

                // This must come after the three data sources are set, because RefreshView builds
                // its search model from them.
                this.RefreshView();
                this.AddEnviromentInformationToTitle();
            }

        }
        
        private void FormatGrid() {
            B1Grid grid = this.GridsResult;
            grid.Columns[Datatable.Result.Columns.Type].Title = SboTranslation.Type;
            // The Result column gets a blank title, so the group header row and the link arrow
            // carry the meaning.
            grid.Columns[Datatable.Result.Columns.Result].Title = string.Empty;

            // Setting a linked object type gives the column a link arrow, and clicking it raises
            // the link-pressed event. The window that actually opens is chosen in EventItem from
            // the hidden columns, not from this type.
            grid.EditTextColumns[Datatable.Result.Columns.Result].LinkedObjectType = "1";

            grid.Columns[Datatable.Result.Columns.Note].Title = SboTranslation.Note;
            
            grid.AutoResizeColumns();
        }
        
        private B1ComboBox ComboBoxCategory {
            get { return this.ComboBoxes[Combobox.Category]; }
        }
        
        private B1UserDatasource UserDatasourceFormtypes {
            get { return this.UserDatasources[UserDataSources.FormTypes]; }
        }

        private B1UserDatasource UserDatasourceUser {
            get { return this.UserDatasources[UserDataSources.User]; }
        }

        private B1UserDatasource UserDatasourceCategories {
            get { return this.UserDatasources[UserDataSources.Categories]; }
        }

        private B1ComboBox ComboBoxUsers {
            get { return this.ComboBoxes[Combobox.Users]; }
        }

        private void CollapseGridOn() {
            this.GridsResult.Rows.CollapseAll();
        }
        
        private void ExpandGridOn() {
            this.GridsResult.Rows.ExpandAll();
        }
        
        public override void EventItem(B1ItemEvent pVal) {
            base.EventItem(pVal);

            // This runs for every item event, before the form-type check.
            pVal.DisableGridColumnSelect(FormType, Grid.Result);

            if (pVal.FormTypeEx == FormType) {
                if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED) {
                    // Follow link:
                    B1DataTable table = this.DataTableResult;
                    // The grid is grouped by CollapseLevel, so grid row numbers can differ from
                    // data table rows. The grid row is converted before any value is read.
                    int rowNo = this.GridsResult.GetDataTableRowIndex(pVal.Row);
                    // BubbleEvent is cleared so the default link navigation does not run in place
                    // of the controller call.
                    pVal.BubbleEvent = false;
                    string objectType = table.GetValueAsString(Datatable.Result.Columns.ObjectType, rowNo);
                    string key = table.GetValueAsString(Datatable.Result.Columns.Key, rowNo);
                    ConfigOverviewDataController.OpenConfigurationWindowFromObjectTypeAndKey(objectType, key);
                } else {
                    if (pVal.IsItemPressed(Button.Expand)) {
                        this.ExpandGridOn();
                    } else if (pVal.IsItemPressed(Button.Collapse)) {
                        this.CollapseGridOn();
                    } else if (pVal.IsValidate(EditText.FormTypes)) {
                        // Each change to a filter reruns the whole query and rebuilds the grid.
                        this.RefreshView();
                    } else if (pVal.IsComboSelect(Combobox.Category)) {
                        this.RefreshView();
                    } else if (pVal.IsComboSelect(Combobox.Users)) {
                        this.RefreshView();
                    } else if (pVal.IsItemPressed(Button.Ok)) {
                        this.Close();
                    } else if (pVal.IsFormResized(this)) {
                        this.GridsResult.AutoResizeColumns();
                    }
                }
            }
        }

        private B1Grid GridsResult {
            get { return this.Grids[Grid.Result]; }
        }

        private B1DataTable DataTableResult {
            get { return this.DataTables[Datatable.Result.Uid]; }
        }

        /// <summary>
        /// Rebuilds the grid from the current filter values and leaves it grouped, expanded and
        /// disabled.
        /// </summary>
        private void RefreshView() {
            using (this.Freeze()) {
                string categories = this.UserDatasourceCategories.ValueAsString;
                string userCode = this.UserDatasourceUser.ValueAsString;
                string formTypesVvCode = this.UserDatasourceFormtypes.ValueAsString;
                var searchModel = new ConfigOverviewSearchModel(formTypesVvCode, categories, userCode);


                B1Grid grid = this.GridsResult;
                B1DataTable dataTable = grid.DataTable;

                // Grouping is switched off before the rows are cleared and refilled. It is turned
                // back on afterwards, so the grid regroups the new rows.
                grid.CollapseLevel = 0;
                dataTable.Rows.Clear();
                List<ConfigOverviewData> resultData = ConfigOverviewDataController.GetConfigOverviewData(searchModel);
                // Rows are added in one call for the result count, and the loop then fills them by
                // index in the order the controller returned them.
                dataTable.Rows.Add(resultData.Count);

                int rowIdx = 0;
                foreach (ConfigOverviewData currentData in resultData) {
                    dataTable.SetValue(Datatable.Result.Columns.Key, rowIdx, currentData.ObjectKey);
                    dataTable.SetValue(Datatable.Result.Columns.ObjectType, rowIdx, currentData.ObjectType);
                    dataTable.SetValue(Datatable.Result.Columns.Result, rowIdx, currentData.ResultString);
                    dataTable.SetValue(Datatable.Result.Columns.Type, rowIdx, currentData.TypeString);
                    // Only inactive entries get a note. For active ones the Note cell stays empty,
                    // because all rows were cleared and re-added above.
                    if (!currentData.Active) {
                        dataTable.SetValue(Datatable.Result.Columns.Note, rowIdx, SboTranslation.Inactive);
                    }
                    rowIdx++;
                }
                // Collapse level 1 groups rows by the first column, which is Type. For example,
                // results with types A, A and B show as two groups, one holding two rows and one
                // holding one.
                grid.CollapseLevel = 1;
                grid.AutoResizeColumns();
                // The grid is disabled again on every refresh, as well as in DesignForm.
                grid.Enabled = false;
                ExpandGridOn();
            }
        }

        private void DesignForm() {
            // When the form is loaded from XML, none of the controls, columns or data sources
            // below are created here. The layout that was saved by SaveToXML at the end of this
            // method is used instead.
            if (this.LoadedFromXml()) {
                return;
            }

            // The sizes 254, 50 and 25 cap the length of the form-type, category and user filter
            // values.
            this.UserDatasources.Add(UserDataSources.FormTypes, BoDataType.dt_LONG_TEXT, 254);
            this.UserDatasources.Add(UserDataSources.Categories, BoDataType.dt_LONG_TEXT, 50);
            this.UserDatasources.Add(UserDataSources.User, BoDataType.dt_LONG_TEXT, 25);

            // Static texts:
            var formTypeStaticText = this.StaticTexts.Add(StaticText.FormTypes, SboTranslation.Formtype, 70);
            var categoryStaticText = this.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 70);
            var usersStaticText = this.StaticTexts.Add(StaticText.Users, SboTranslation.User, 50);

            // Controls:
            var formTypeEdit = this.EditTexts.Add(EditText.FormTypes, SboTranslation.Formtype, UserDataSources.FormTypes, 70);
            var categoryCombo = this.ComboBoxes.Add(Combobox.Category, true, UserDataSources.Categories, 70);
            var userCombo = this.ComboBoxes.Add(Combobox.Users, true, UserDataSources.User, 104);

            var categoryAndSelectionData = this.DataTables.Add(Datatable.Result.Uid);
            categoryAndSelectionData.Columns.Add(Datatable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
            // The Result column is a text column with size -1, while Key is limited to 254
            // characters.
            categoryAndSelectionData.Columns.Add(Datatable.Result.Columns.Result, BoFieldsType.ft_Text, -1);
            categoryAndSelectionData.Columns.Add(Datatable.Result.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 100);
            categoryAndSelectionData.Columns.Add(Datatable.Result.Columns.Key, BoFieldsType.ft_Text, 254);
            categoryAndSelectionData.Columns.Add(Datatable.Result.Columns.Note, BoFieldsType.ft_AlphaNumeric, 254);

            var grid = this.Grids.Add(Grid.Result, categoryAndSelectionData, 525, 370);
            grid.Enabled = false;
            // These two columns stay hidden, but EventItem still needs them to follow a link.
            grid.Columns[Datatable.Result.Columns.Key].Visible = false;
            grid.Columns[Datatable.Result.Columns.ObjectType].Visible = false;

            // Collapse is placed first at the bottom right, because Expand is positioned relative
            // to it.
            this.Buttons.AddBottomRight(Button.Collapse,
                                               SboTranslation.Collapse);
            this.Buttons.Add(Button.Expand, SboTranslation.Expand)
                .PlaceLeftTo(Button.Collapse);

            // The filter row is laid out as a chain, with each control placed right of the one
            // before it. Reordering these calls shifts every later control.
            formTypeStaticText.Move(5, 5);
            formTypeEdit.PlaceRightTo(formTypeStaticText);
            categoryStaticText.PlaceRightTo(formTypeEdit);
            categoryCombo.PlaceRightTo(categoryStaticText);
            usersStaticText.PlaceRightTo(categoryCombo);
            userCombo.PlaceRightTo(usersStaticText);

            // The grid is anchored below the first label of the filter row.
            grid.PlaceBelow(formTypeStaticText);

            // The OK and Cancel buttons are added after the layout chain. Pressing OK closes the
            // form in EventItem.
            this.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            this.Buttons.AddCancel();
            AddSupportForHebrewLanguage();

            // Saving at the end stores the finished layout, including the Hebrew language support
            // added just before.
            base.SaveToXML();
        }

        public override void ShowHelp(HelpEventArgs e) {
            base.ShowHelp(e);
            // The topic id is set after the base call, so it replaces whatever topic the base set.
            e.TopicId = "ConfigurationCategories";
        }
    }
}
