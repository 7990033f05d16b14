/*
 * Lists the items of a clicked form as grid rows so the user can set read-only rules, and saves
 * those rules back. OpenForm collects the candidate items and fills each row from any stored
 * configuration with the same form type and item uid. It keeps that form type in a user data
 * source. Pressing item 1 in update mode runs Update, which reads the rows back as ConfigViewModel
 * objects, saves them for that form type, and reapplies the read-only state to each open form of
 * that type. The Users column is edited through SelectUsers by double-click, right-click or menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elderix.Utilities;
using ReadOnly.Control;
using ReadOnly.Model;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;

namespace ReadOnly.View {
    public class ConfigurationForm : ModuleFormAdapter {
        public ConfigurationForm(AddonData addonData)
            : base(addonData) {
            // DefinedFormType ties this adapter to BOY_A2_CONF.
            DefinedFormType = FormType;
        }

        public const string FormType = "BOY_A2_CONF";

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            // Called for every item event, before the form type check, with this form's type and
            // grid id.
            pVal.DisableGridColumnSelect(FormType, Grids.ReadOnly, "RowsHeader");
            if (pVal.FormTypeEx == FormType) {
                // Saving happens before the press is processed, while the form is still in update
                // mode.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before)) {
                    Update(eventForm);
                } else if (pVal.IsDoubleClick(Grids.ReadOnly, EventState.Before) && pVal.ColUID == DataTable.ReadOnly.Column.Users && pVal.Row != -1) {
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_GRID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
            }
        }

        /// <summary>
        /// Saves the grid for the form type kept in the user data source. Then, for each open form
        /// of that type, it adds the dummy item and removes focus before DisableItems runs from
        /// both controllers.
        /// </summary>
        private static void Update(B1Form f) {
            Notification.StatusbarWarning(LRF.Translation.UpdatingConfiguration);
            // Rows with all three mode boxes cleared are left out of the list passed to
            // UpdateConfiguration.
            var configToUpdate = B1DataTable.ObjectGenerator<ConfigViewModel>.GetRecords(f.DataTables[DataTable.ReadOnly.Uid]).Where(x => x.AddMode || x.FindMode || x.OkMode).ToList();
            var formTypeToUpdate = f.UserDatasources[Userdatasource.ReadOnlyFormType].ValueAsString;
            ConfigurationController.UpdateConfiguration(configToUpdate, formTypeToUpdate);
            // Any exception while reapplying the state to open forms is discarded; by then the
            // configuration is already saved.
            try {
                foreach (var form in B1Form.GetFormsOfType(formTypeToUpdate)) {
                    HelperReadOnlyCheckController.AddDummyItem(form);
                    HelperReadOnlyCheckController.RemoveFocus(form);
                    ReadOnlyPost92CheckController.DisableItems(form);
                    ReadOnlyPre92CheckController.DisableItems(form);
                }
            } catch {
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm) {
            base.EventRightClick(pVal, eventForm);
            SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, Grids.ReadOnly, DataTable.ReadOnly.Column.Users);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            base.EventMenu(pVal, eventForm);
            SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_GRID, Grids.ReadOnly, DataTable.ReadOnly.Column.Users);
        }

        /// <summary>
        /// Shows a long status-bar message while candidate items are collected, then clears it. It
        /// then builds or loads the form and fills and formats the grid inside one freeze.
        /// </summary>
        public static void OpenForm(B1Form eventForm) {
            Notification.StatusbarWarning(LRF.Translation.CollectingDataPleaseWait, BoMessageTime.bmt_Long);
            // The collector gets the clicked form together with all stored configurations.
            IEnumerable<XmlItemInfo> items = CollectionController.GetPossibleReadOnlyEntries(eventForm, ConfigurationController.GetConfigurations());

            Notification.StatusbarClear();

            B1Form formToOpen = DesignForm();
            using (formToOpen.Freeze()) {
                formToOpen.AddEnviromentInformationToTitle();
                // Update later reads this value to know which form type the grid rows belong to.
                formToOpen.UserDatasources[Userdatasource.ReadOnlyFormType].ValueAsString = eventForm.TypeEx;
                string formType = eventForm.TypeEx;

                var rows = new List<B1DataTableRow>();
                foreach (var item in items) {
                    var cols = new List<B1DataTableColumn>();
                    var item1 = item;
                    // Takes the first stored configuration with the same form type and item uid.
                    // Without one, the row starts with all modes off, no users, user setting 0 and
                    // no category.
                    var config = ConfigurationController.GetConfigurations().FirstOrDefault(conf => conf.FormType == formType && conf.ItemUid == item1.UniqueId);
                    if (config != null) {
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Add, config.AddMode));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Ok, config.OkMode));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Find, config.FindMode));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Users, config.Users));
                        // UserSetting goes into the grid as its integer value, which matches the 0
                        // and 1 keys set in FormatGrid.
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.UserSetting, (int)config.UserSetting));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Category, config.Category));
                    } else {
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Add, false));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Ok, false));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Find, false));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Users, string.Empty));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.UserSetting, 0));
                        cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Category, string.Empty));
                    }
                    cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.ItemUid, item.UniqueId));

                    //Type describtion start
                    string description = item.Description;
                    // An empty description gets a translated placeholder. Buttons, button combos,
                    // edits, extended edits, tabs and combo boxes then get a type suffix, and
                    // other item types get none. The result is cut to 250 characters to fit the
                    // description column.
                    if (string.IsNullOrEmpty(description)) {
                        description = LRF.Translation.UnknownDescriptionSeeParentForm;
                    }
                    switch (item.Type) {
                        case BoFormItemTypes.it_BUTTON:
                        case BoFormItemTypes.it_BUTTON_COMBO:
                            description += " (Button)";
                            break;
                        case BoFormItemTypes.it_EDIT:
                        case BoFormItemTypes.it_EXTEDIT:
                            description += " (Edit)";
                            break;
                        case BoFormItemTypes.it_FOLDER:
                            description += " (Tab)";
                            break;
                        case BoFormItemTypes.it_COMBO_BOX:
                            description += " (Combo)";
                            break;
                    }
                    //Type describtion end

                    cols.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Description,
                                                   description.ShortenString(250)));
                    rows.Add(new B1DataTableRow(cols));
                }
                // Loads all rows in one call; FormatGrid then sets the captions, editability and
                // combo values.
                formToOpen.DataTables[DataTable.ReadOnly.Uid].LoadData(rows);
                FormatGrid(formToOpen);
            }
        }

        /// <summary>
        /// Loads the form from its saved XML when GetFromXml returns one. Otherwise it builds the
        /// form in code, 760 by 550 with a fixed border, and saves it to XML, so later calls skip
        /// the build.
        /// </summary>
        private static B1Form DesignForm() {
            B1Form f = B1Form.GetFromXml(FormType);
            if (f == null) {
                f = new B1Form(LRF.Translation.ReadOnlyConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 760, 550, true);
                // Holds the form type of the form being configured, up to 100 characters.
                f.UserDatasources.Add(Userdatasource.ReadOnlyFormType, BoDataType.dt_SHORT_TEXT, 100);
                var staticTextTip = f.StaticTexts.Add(StaticText.TipUser, LRF.Translation.TipDoubleClickUsersCellToChooseUsers, 300);
                staticTextTip.ForeColorEx = Color.Maroon;

                //Datatable for the grid start
                var dt = f.DataTables.Add(DataTable.ReadOnly.Uid);
                // These column ids are the ones ConfigViewModel names in its attributes. The three
                // mode flags and the user setting are one character wide.
                dt.Columns.Add(DataTable.ReadOnly.Column.ItemUid, BoFieldsType.ft_AlphaNumeric, 50);
                dt.Columns.Add(DataTable.ReadOnly.Column.Description, BoFieldsType.ft_AlphaNumeric, 250);
                dt.Columns.Add(DataTable.ReadOnly.Column.Add, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.ReadOnly.Column.Ok, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.ReadOnly.Column.Find, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.ReadOnly.Column.Users, BoFieldsType.ft_Text, 254);
                dt.Columns.Add(DataTable.ReadOnly.Column.UserSetting, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.ReadOnly.Column.Category, BoFieldsType.ft_AlphaNumeric, 50);
                //Datatable for the grid end

                var staticTextItems = f.StaticTexts.Add(StaticTexts.Items, LRF.Translation.Items, 100);
                // The grid is 710 by 450, bound to the data table above, and placed below the
                // Items label.
                var gItems = f.Grids.Add(Grids.ReadOnly, dt, 710, 450, BoMatrixSelect.ms_Auto);
                staticTextItems.Move(5, 5);
                gItems.PlaceBelow(staticTextItems);
                staticTextTip.PlaceRightTo("2");
                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }
            return f;
        }

        private struct Grids {
            public const string ReadOnly = "BOY_A2_03";
        }

        private struct StaticTexts {
            public const string Items = "BOY_A2_02";
        }

        private struct StaticText {
            public const string TipUser = "BOY_A2_05";
        }

        private struct Userdatasource {
            public const string ReadOnlyFormType = "BOY_A2_04";
        }

        /// <summary>
        /// Item uid and description are made read only. The three mode columns are set up as check
        /// boxes, and category and user setting as combo boxes that show descriptions rather than
        /// keys.
        /// </summary>
        private static void FormatGrid(B1Form form) {
            using (form.Freeze()) {
                B1Grid grid = form.Grids[Grids.ReadOnly];

                //Columns start
                var itemUid = grid.EditTextColumns[DataTable.ReadOnly.Column.ItemUid];
                itemUid.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.GuiItemUid;
                itemUid.Editable = false;

                var description = grid.EditTextColumns[DataTable.ReadOnly.Column.Description];
                description.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
                description.Editable = false;

                B1GridColumnCheckBox add = grid.CheckBoxColumns[DataTable.ReadOnly.Column.Add];
                add.TitleObject.Caption = LRF.Translation.AddMode;

                B1GridColumnCheckBox ok = grid.CheckBoxColumns[DataTable.ReadOnly.Column.Ok];
                ok.TitleObject.Caption = LRF.Translation.OkMode;

                B1GridColumnCheckBox find = grid.CheckBoxColumns[DataTable.ReadOnly.Column.Find];
                find.TitleObject.Caption = LRF.Translation.FindMode;

                B1GridColumnEditText users = grid.EditTextColumns[DataTable.ReadOnly.Column.Users];
                users.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Users;

                B1GridColumnComboBox category = grid.ComboBoxColumns[DataTable.ReadOnly.Column.Category];
                category.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Category;
                category.DisplayType = BoComboDisplayType.cdt_Description;
                // The category choices come from ConfigurationCategoriesController.
                category.SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                B1GridColumnComboBox userSetting = grid.ComboBoxColumns[DataTable.ReadOnly.Column.UserSetting];
                userSetting.TitleObject.Caption = LRF.Translation.UserSettings;
                userSetting.DisplayType = BoComboDisplayType.cdt_Description;
                // Key 0 is shown as include users and key 1 as exclude users, matching the integer
                // stored from Config.UserSetting.
                Dictionary<string, string> userSettingValues = new Dictionary<string, string> {
                        {"0", LRF.Translation.IncludeUsers},
                        {"1", LRF.Translation.ExcludeUsers}
                    };
                userSetting.SetValidValues(userSettingValues);
                //Columns end


                grid.AutoResizeColumns();
            }
        }

        /// <summary>
        /// After the base handler runs, help points to the MakeItemsReadOnlyConfiguration topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "MakeItemsReadOnlyConfiguration";
        }

        /// <summary>
        /// Ids of the grid's data table and its columns. ConfigViewModel uses the same strings in
        /// its attributes, so a change here must be made there as well.
        /// </summary>
        internal struct DataTable {
            public struct ReadOnly {
                public const string Uid = "BOY_A2_01";

                public struct Column {
                    public const string ItemUid = "BOY_A2_01a";
                    public const string Description = "BOY_A2_01b";
                    public const string Add = "BOY_A2_01c";
                    public const string Ok = "BOY_A2_01d";
                    public const string Find = "BOY_A2_01e";
                    public const string Users = "BOY_A2_01f";
                    public const string UserSetting = "BOY_A2_01g";
                    public const string Category = "BOY_A2_01h";
                }
            }
        }
    }
}
