/*
 * Shows and edits the keyword configurations for one root type (business partner or item,
 * whichever the folder configuration enables) in a grid, and saves them through KeywordController.
 * OpenForm validates the folder configuration, gets or builds the form in DesignForm, formats the
 * grid, fills the root-type combo and loads rows with SetData. In EventItem, choosing a root type
 * reloads the grid, while pressing item "1" in update mode validates and saves before reloading.
 * Clearing a row's keyword type blanks that row and deletes its stored keyword. A right-click on a
 * stored row puts its code in a user data source and adds a delete menu entry, which EventMenu
 * handles by prompting, deleting and reloading.
 */
using B1DocumentManager.Control.Caches;
using System.Collections.Generic;
using B1DocumentManager.Control;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    /// <summary>
    /// This is the form where the user defines the keywords.
    /// </summary>
    public class KeywordForm : ModuleFormAdapter
    {
        #region Constants and Enums

        /// <summary>
        /// EventItem and EventRightClick compare incoming events against this value, and DesignForm
        /// uses it as the key for the saved XML layout.
        /// </summary>
        public const string FormType = "BOY_95_KEYS";

        private struct Grid
        {
            public const string KeywordsGrid = "BOY_1";
        }

        /// <summary>
        /// The column UIDs are shared by the data table built in DesignForm and the grid columns
        /// formatted in FormatGrid, so a renamed column must change in both places at once.
        /// </summary>
        private struct DataTable
        {
            public const string Uid = "BOY_2";

            public struct Columns
            {
                public const string Keyword = "BOY_2a";
                public const string KeywordType = "BOY_2b";
                public const string Description = "BOY_2c";
                public const string DefaultValue = "BOY_2d";
                public const string ValidValues = "BOY_2e";
                /// <summary>
                /// Holds the stored keyword's code; it is empty for rows the user has just typed
                /// in. FormatGrid hides it, and ClearRow and the right-click handler use an empty
                /// code to mean nothing is stored yet.
                /// </summary>
                public const string Code = "BOY_2g";
                /// <summary>
                /// Holds "Y" or "N" as text; UpdateKeywords treats only an exact "Y" as a favorite.
                /// </summary>
                public const string Favorite = "BOY_2h";
            }
        }

        private struct UserdataSource
        {
            /// <summary>
            /// Bound to the root-type combo, so it holds the selected root type's integer value as
            /// text, which SetData and UpdateKeywords read back with ValueAsInteger.
            /// </summary>
            public const string RootType = "BOY_7";
            /// <summary>
            /// Carries the right-clicked row's code from AddRightClickMenuEntries to
            /// DeleteKeywordConfiguration, which runs later from the menu event.
            /// </summary>
            public const string KeywordCodeToBeDeleted = "BOY_8";
        }

        private struct StaticText
        {
            public const string ComboboxLabel = "BOY_5";
        }

        private struct ComboBox
        {
            public const string RootType = "BOY_6";
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KeywordForm"/> class.
        /// </summary>
        public KeywordForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Main Form Overrides

        /// <summary>
        /// Specifies the user's actions made on menu items.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Both menus act only before the action; "BOY_95_04" is the entry that
            // AddRightClickMenuEntries adds to the Edit menu.
            if (pVal.BeforeAction)
            {
                if (pVal.MenuUID == "BOY_95_02")
                {
                    OpenForm();
                }

                if (pVal.MenuUID == "BOY_95_04")
                {
                    DeleteKeywordConfiguration(eventForm);
                    // The grid is reloaded even when the prompt was declined, which simply shows
                    // the stored keywords again.
                    SetData(eventForm);
                }
            }
        }

        /// <summary>
        /// Opens this form.
        /// </summary>
        public static void OpenForm()
        {
            FolderConfig folderConfig = FolderConfigurationController.GetConfiguration();

            // An invalid configuration stops here with a status bar error, and no form is opened.
            ConfigurationValidationResult res = FolderConfigurationController.IsConfigurationValid(folderConfig);

            if (res.Success)
            {
                B1Form form = DesignForm();
                // All setup runs inside one freeze, so the form only redraws when the using block
                // ends.
                using (form.Freeze())
                {
                    form.AddEnviromentInformationToTitle();

                    FormatGrid(form);

                    // Keys are the integer value of RootType as a string, which is the form in
                    // which the bound user data source is later read by ValueAsInteger. Only
                    // enabled root types are offered.
                    Dictionary<string, string> validValues = new Dictionary<string, string>();
                    if (folderConfig.BpActive)
                    {
                        validValues.Add(((int) RootType.BusinessPartner).ToString(),
                                        SboTranslation.BusinessPartner);
                    }

                    if (folderConfig.ItemsActive)
                    {
                        validValues.Add(((int) RootType.Item).ToString(),
                                        SboTranslation.Items);
                    }

                    B1ComboBox comboBox = form.ComboBoxes[ComboBox.RootType];
                    comboBox.ExpandType = BoExpandType.et_ValueDescription;
                    comboBox.SetValidValues(validValues);
                    // Selecting the first entry writes the RootType user data source before
                    // SetData reads it; with both types active, index 0 is business partner.
                    comboBox.SelectByIndex(0);

                    SetData(form);

                    form.Update();
                }
            }
            else
            {
                Notification.StatusbarError(res.ErrorMessage);
            }
        }

        /// <summary>
        /// Specifies the UI's actions made on items.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, Grid.KeywordsGrid, "RowsHeader");
            if (pVal.FormTypeEx == FormType) // Managing Keywords
            {
                // In update mode the grid holds unsaved edits, and SetData clears all rows, so a
                // root-type change is cancelled before it happens rather than discarding the
                // edits. This check must come before the plain combo-select branch below.
                if (pVal.EventType == BoEventTypes.et_COMBO_SELECT &&
                    pVal.ItemUID == ComboBox.RootType &&
                    pVal.BeforeAction &&
                    pVal.IsFormModeUpdate)
                {
                    Notification.MessageBox(LRF.Translation.ItIsNotPossibleToChangeTheRootTypeWhilstInUpdateMode);
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsComboSelect(ComboBox.RootType))
                {
                    SetData(eventForm);
                }
                else if (pVal.IsItemPressed("1") && pVal.IsFormModeUpdate)
                {
                    // On a failed validation BubbleEvent becomes false, which cancels the press
                    // and leaves the edits in place for correction. The grid is reloaded only
                    // after a successful save.
                    pVal.BubbleEvent = UpdateKeywords(eventForm);
                    if (pVal.BubbleEvent)
                    {
                        SetData(eventForm);
                    }
                }
                else if (pVal.IsComboSelect(Grid.KeywordsGrid, DataTable.Columns.KeywordType))
                {
                    // The grid row number is translated to the data table index before any value
                    // is read.
                    int index = eventForm.Grids[Grid.KeywordsGrid].GetDataTableRowIndex(pVal.Row);

                    string keywordType = eventForm.DataTables[DataTable.Uid]
                                                  .GetValueAsString(DataTable.Columns.KeywordType, index);

                    // An empty keyword type marks the row as unused, matching UpdateKeywords,
                    // which skips such rows.
                    if (string.IsNullOrEmpty(keywordType))
                    {
                        ClearRow(eventForm.DataTables[DataTable.Uid], index);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the data of a row.
        /// </summary>
        /// <param name="dataTable">Data table containing the data.</param>
        /// <param name="index">Row to be cleared.</param>
        private static void ClearRow(B1DataTable dataTable, int index)
        {
            // Blanks the editable fields and resets Favorite to "N", the same encoding that
            // SetData writes.
            dataTable.SetValue(DataTable.Columns.Keyword, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.Description, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.DefaultValue, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.ValidValues, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.Favorite, index, "N");

            // A stored keyword is deleted at once through the controller, without the confirmation
            // prompt used by the menu path.
            string code = dataTable.GetValueAsString(DataTable.Columns.Code, index);
            if (!string.IsNullOrEmpty(code))
            {
                KeywordController.DeleteKeyword(code);
            }
        }

        /// <summary>
        /// Specifies the user's actions made on right click.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // The delete entry is offered only in OK mode, meaning there are no unsaved edits, and
            // only on a real row; row -1 is excluded.
            if (eventForm.TypeEx == FormType &&
                pVal.ItemUid == Grid.KeywordsGrid &&
                eventForm.Mode == BoFormMode.fm_OK_MODE &&
                pVal.Row != -1)
            {
                AddRightClickMenuEntries(pVal, eventForm);
            }
        }

        /// <summary>
        /// Deletes a keyword configuration.
        /// </summary>
        private static void DeleteKeywordConfiguration(B1Form eventForm)
        {
            // If the prompt is declined, or no code was stored by the right-click handler, nothing
            // is deleted.
            if (Notification.Prompt(LRF.Translation.AreYouSureYouWantToDeleteThisKeyword))
            {
                string keywordCodeToBeDeleted = eventForm.UserDatasources[UserdataSource.KeywordCodeToBeDeleted]
                                                         .ValueAsString;
                if (!string.IsNullOrEmpty(keywordCodeToBeDeleted))
                {
                    KeywordController.DeleteKeyword(keywordCodeToBeDeleted);
                }
            }
        }

        /// <summary>
        /// Adds the right click menu entries.
        /// </summary>
        private static void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Before the menu opens, the entry is added only for rows that have a stored code.
            // After the action, the entry is removed and the stored code is cleared, so the Edit
            // menu does not keep the entry.
            if (pVal.BeforeAction)
            {
                int index = eventForm.Grids[Grid.KeywordsGrid].GetDataTableRowIndex(pVal.Row);

                string code = eventForm.DataTables[DataTable.Uid].GetValueAsString(DataTable.Columns.Code, index);

                if (!string.IsNullOrEmpty(code))
                {
                    eventForm.UserDatasources[UserdataSource.KeywordCodeToBeDeleted].ValueAsString = code;
                    B1MenuItem.TopmenuSections.Edit.AddMenuItem(
                        "BOY_95_04",
                        LRF.Translation.DeleteKeyword);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_95_04");
                eventForm.UserDatasources[UserdataSource.KeywordCodeToBeDeleted].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Updates the keyword configurations.
        /// </summary>
        private static bool UpdateKeywords(B1Form eventForm)
        {
            // Builds one configuration per row with a keyword type, all under the currently
            // selected root type. For example, ten rows of which three have a type yield three
            // configurations. Rows with a stored code carry it along, and new rows carry an empty
            // code.
            List<KeywordConfiguration> keywords = new List<KeywordConfiguration>();

            B1DataTable dataTable = eventForm.DataTables[DataTable.Uid];

            RootType rootType = (RootType) eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (!string.IsNullOrEmpty(dataTable.GetValueAsString(DataTable.Columns.KeywordType, i)))
                {
                    string code = dataTable.GetValueAsString(DataTable.Columns.Code, i);
                    string keyword = dataTable.GetValueAsString(DataTable.Columns.Keyword, i);
                    string defaultValue = dataTable.GetValueAsString(DataTable.Columns.DefaultValue, i);
                    string description = dataTable.GetValueAsString(DataTable.Columns.Description, i);
                    string validValues = dataTable.GetValueAsString(DataTable.Columns.ValidValues, i);
                    // Any value other than exactly "Y", including empty, counts as not a favorite.
                    bool favorite = dataTable.GetValueAsString(DataTable.Columns.Favorite, i) == "Y";

                    // The type column stores the integer value of KeywordType, as written by
                    // SetData, so it is cast back to the enum here.
                    KeywordType keywordType =
                        (KeywordType) dataTable.GetValueAsInteger(DataTable.Columns.KeywordType, i);

                    KeywordConfiguration keyword1 = new KeywordConfiguration(
                        keyword,
                        description,
                        keywordType,
                        defaultValue,
                        validValues,
                        code,
                        rootType,
                        favorite);
                    keywords.Add(keyword1);
                }
            }

            // On success, the keywords returned by the validation result are saved, not the local
            // list. On failure, a message box shows the error and the method returns false.
            KeywordValidationResult validationResult = KeywordController.Validate(keywords);

            if (validationResult.Success)
            {
                KeywordController.UpdateKeywordConfigurations(validationResult.Keywords);
            }
            else
            {
                Notification.MessageBox(validationResult.ErrorMessage);
            }

            return validationResult.Success;
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        private static void SetData(B1Form eventForm)
        {
            // Discards every row, including unsaved edits, and reloads the keywords stored for the
            // root type currently held in the user data source.
            using (eventForm.Freeze())
            {
                List<KeywordConfiguration> keywords =
                    KeywordController.GetKeywords(
                        (RootType) eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger, true);
                B1DataTable dataTable = eventForm.DataTables[DataTable.Uid];
                dataTable.Rows.Clear();
                // At least ten empty rows, and never fewer than the stored keywords, are added
                // before the stored keywords are written, so the first rows hold the stored
                // keywords and the rest stay blank for new entries. The loop writes rows 0 to
                // keywords.Count - 1, which all exist.
                dataTable.Rows.Add(keywords.Count > 10 ? keywords.Count : 10);

                for (int i = 0; i < keywords.Count; i++)
                {
                    dataTable.SetValue(DataTable.Columns.Code, i, keywords[i].Code);
                    dataTable.SetValue(DataTable.Columns.DefaultValue, i, keywords[i].DefaultValue);
                    dataTable.SetValue(DataTable.Columns.Description, i, keywords[i].Description);
                    dataTable.SetValue(DataTable.Columns.Keyword, i, keywords[i].Keyword);
                    // The type is written as its integer value so that it matches the valid values
                    // set on the combo column in FormatGrid.
                    dataTable.SetValue(DataTable.Columns.KeywordType, i, (int) keywords[i].Type);
                    dataTable.SetValue(
                        DataTable.Columns.Favorite,
                        i,
                        keywords[i].Favorite ? "Y" : "N");
                    dataTable.SetValue(DataTable.Columns.ValidValues, i, keywords[i].ValidValues);
                }
            }
        }

        /// <summary>
        /// Formats the grid.
        /// </summary>
        /// <param name="form">Form containing the grid.</param>
        private static void FormatGrid(B1Form form)
        {
            // Sets the column captions, turns the type column into a combo of the valid keyword
            // types, hides the code column and sizes the columns to fit.
            using (form.Freeze())
            {
                B1Grid grid = form.Grids[Grid.KeywordsGrid];

                grid.EditTextColumns[DataTable.Columns.Keyword].TitleObject.Caption = LRF.Translation.Keyword;
                grid.EditTextColumns[DataTable.Columns.Description].TitleObject.Caption =
                    SboTranslation.Description;

                B1GridColumnComboBox comboBox = grid.ComboBoxColumns[DataTable.Columns.KeywordType];
                comboBox.TitleObject.Caption = LRF.Translation.KeywordType;
                comboBox.SetValidValues(KeywordController.GetValidKeywordTypes());
                // The combo shows each type's description instead of the stored integer value.
                comboBox.DisplayType = BoComboDisplayType.cdt_Description;

                grid.EditTextColumns[DataTable.Columns.DefaultValue].TitleObject.Caption =
                    LRF.Translation.DefaultValue;

                grid.EditTextColumns[DataTable.Columns.ValidValues].TitleObject.Caption =
                    SboTranslation.ValidValues;

                // The column is hidden but kept, because updates and deletions rely on its value.
                grid.EditTextColumns[DataTable.Columns.Code].Visible = false;

                grid.CheckBoxColumns[DataTable.Columns.Favorite].TitleObject.Caption = LRF.Translation.Favorite;

                grid.AutoResizeColumns();
            }
        }

        /// <summary>
        /// Creates and returns the form
        /// </summary>
        private static B1Form DesignForm()
        {
            // A layout saved earlier by SaveToXML is reused. Only when none exists is the form
            // built below and then saved.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.AdministerKeywords, FormType,
                                         BoFormBorderStyle.fbs_FixedNoTitle,
                                         730, 300, true);

                // The user data sources are created before the combo, which binds to RootType.
                form.UserDatasources.Add(UserdataSource.RootType, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(UserdataSource.KeywordCodeToBeDeleted, BoDataType.dt_SHORT_TEXT, 50);

                B1StaticText staticText = form.StaticTexts.Add(StaticText.ComboboxLabel,
                                                               LRF.Translation.AdministerKeywordsFor,
                                                               150);

                B1ComboBox comboBox = form.ComboBoxes.Add(ComboBox.RootType, true,
                                                          UserdataSource.RootType, 150);
                // Switching root type does not put the form into update mode, so the update-mode
                // check in EventItem reacts to grid edits and not to this combo.
                comboBox.AffectsFormMode = false;

                B1DataTable dataTable = form.DataTables.Add(DataTable.Uid);
                // Column widths limit the input: keyword 5 characters, description 100, default
                // value 254, favorite 1 character for "Y" or "N". Valid values use the unsized
                // text type.
                dataTable.Columns.Add(DataTable.Columns.KeywordType, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Columns.Keyword, BoFieldsType.ft_AlphaNumeric, 5);
                dataTable.Columns.Add(DataTable.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Columns.DefaultValue, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Columns.ValidValues, BoFieldsType.ft_Text);
                dataTable.Columns.Add(DataTable.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Columns.Favorite, BoFieldsType.ft_AlphaNumeric, 1);

                // The 700 by 190 grid fits inside the 730 by 300 form and is bound directly to the
                // data table, so edits land in its rows.
                B1Grid grid = form.Grids.Add(Grid.KeywordsGrid, dataTable,
                                             700,
                                             190,
                                             BoMatrixSelect.ms_Single);

                // The layout is anchored on the label: the combo goes to its right and the grid 10
                // units below it.
                staticText.Move(5, 5);

                comboBox.PlaceRightTo(staticText);

                grid.PlaceBelow(staticText, 10);

                form.AddSupportForHebrewLanguage();

                // Saving the layout makes later calls to GetFromXml return this form, so the build
                // branch is skipped.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Defines the main help topic to be opened in response to a help event.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The base handler runs first, and the topic id is then set for this form's help.
            e.TopicId = "B1DMKeywordsConfiguration";
        }

        #endregion
    }
}
