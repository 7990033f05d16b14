using B1DocumentManager.Control.Caches;
namespace B1DocumentManager.View
{
    using System;
    using System.Collections.Generic;
    using B1DocumentManager.Control;
    using B1DocumentManager.LRF;
    using B1DocumentManager.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.Events;
    using SAPbouiCOM;
    using SBO.UI.FormItems;

    /// <summary>
    /// Form for configuring categories
    /// </summary>
    public class CategoryConfigurationForm : ModuleFormAdapter
    {
        #region Attributes
        /// <summary>
        /// Form Type for CategoryConfiguration form.
        /// </summary>
        public const string FormType = "BOY_95_CCF";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryConfigurationForm" /> class.
        /// </summary>
        /// <param name="addonData">The add-on data.</param>
        public CategoryConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = FormType;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Event handler that gets called whenever an item event occures.
        /// </summary>
        /// <param name="pVal">Information about the event and item.</param>
        /// <param name="eventForm">The form from which the event was sent.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Applied to every event; stops column selection in the row number column for this
            // form type.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.AddCategory))
                {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.RemoveCategory))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.RootType, EventState.ES_BEFORE)) // Before
                {
                    // Runs before the combo change so unsaved edits can still be kept by
                    // cancelling the event.
                    CheckForUpdate(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.RootType, EventState.ES_AFTER)) // After
                {
                    // Runs after the change, so the user data source already holds the new root
                    // type when the lines are reloaded.
                    SetData(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ES_BEFORE))
                {
                    // Runs only before the main button action in update mode, so the event can be
                    // stopped if validation or saving fails.
                    Update(pVal, eventForm);
                }
                else if (pVal.IsValidate(Matrix.Lines.Uid, Matrix.Lines.Columns.FolderName))
                {
                    // Setting BubbleEvent to false in the handler keeps the invalid folder name
                    // from being accepted.
                    CheckForValidFolderName(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Checks for valid folder name.
        /// </summary>
        /// <param name="pVal">The <see cref="SBO.UI.Events.B1ItemEvent"/> instance containing the event data.</param>
        /// <param name="eventForm">The form from which the event was fired.</param>
        private static void CheckForValidFolderName(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            // pVal.Row is the row being validated, so only that cell's value is checked.
            string folderName = matrix.Columns[Matrix.Lines.Columns.FolderName].GetValueAsString(pVal.Row);

            if (!FileHandler.IsValidFolderName(folderName))
            {
                Notification.StatusbarError(Translation.InvalidFolderName + " " + folderName);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Checks for update.
        /// </summary>
        /// <param name="pVal">The <see cref="SBO.UI.Events.B1ItemEvent" /> instance containing the event data.</param>
        /// <param name="eventForm">The form from which the event was fired.</param>
        private static void CheckForUpdate(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                // Declining keeps the old root type and the unsaved lines.
                if (!Notification.Prompt(Translation.ContinueWithoutSavingData))
                {
                    pVal.BubbleEvent = false;
                }
                else
                {
                    // Pending removals belong to the old root type and would delete the wrong rows
                    // on a later save, so they are dropped with the other edits.
                    eventForm.DataTables[DataTable.CategorysToRemove.Uid].Rows.Clear();
                    // Back in OK mode the next combo change does not ask again, and the discarded
                    // edits are not saved.
                    eventForm.SwitchToOK();
                }
            }
        }

        /// <summary>
        /// Removes the line.
        /// </summary>
        /// <param name="pVal">The <see cref="SBO.UI.Events.B1ItemEvent" /> instance containing the event data.</param>
        /// <param name="eventForm">The form from which the event was fired.</param>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_95_CATC"];

            if (Notification.Prompt(Translation.AreYouSureYouWishToDeleteThisCategory))
            {
                string code = null;

                // Searching from 0 returns the first selected row, or -1 when no row is selected;
                // the matrix only allows single selection.
                int row = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

                if (row != -1)
                {
                    // Copies the row into the DB data source so its Code can be read; a new,
                    // unsaved line has an empty Code.
                    matrix.GetLineData(row);
                    code = dbds.GetValueAsString("Code");
                }

                if (!string.IsNullOrEmpty(code))
                {
                    DefaultConfig defaultConfig = DefaultConfigurationController.GetDefaultConfig();

                    // A category set as the default for items or business partners cannot be
                    // removed; the check only works for lines already saved, which have a Code.
                    if (defaultConfig.CategoyItem == code || defaultConfig.CategoryBusinessPartner == code)
                    {
                        Notification.StatusbarError(Translation.CannotRemoveSelectedSinceItIsTheDefaultCategory);
                        pVal.BubbleEvent = false;
                    }
                }

                // RemoveSelected runs only if the default check passed, and it shows the no-line
                // message itself when nothing is selected.
                if (pVal.BubbleEvent && matrix.Data.RemoveSelected(pVal, dbds, true, SboTranslation.NoLineSelected, false))
                {
                    // Only saved lines are queued for deletion in the database; an unsaved line
                    // just disappears from the matrix.
                    if (!string.IsNullOrEmpty(code))
                    {
                        B1DataTable datatable = eventForm.DataTables[DataTable.CategorysToRemove.Uid];
                        datatable.Rows.Add(1);
                        // The new code goes on the last row; nothing is deleted until Update
                        // commits.
                        datatable.SetValue(DataTable.CategorysToRemove.Columns.Code, datatable.Rows.Count - 1, code);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void SetData(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                // The combo is bound to this user data source, so after the change it holds the
                // chosen root type.
                int rootType = eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;

                // Loads only the categories whose U_BOY_TYPE matches the chosen root type, which
                // replaces what the data source held.
                eventForm.DBDatasources["@BOY_95_CATC"].Query(new B1Conditions("U_BOY_TYPE", rootType.ToString()));
                eventForm.Matrixes[Matrix.Lines.Uid].Clear();
                eventForm.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
            }
        }

        /// <summary>
        /// Updates the specified eventForm.
        /// </summary>
        /// <param name="pVal">The <see cref="SBO.UI.Events.B1ItemEvent" /> instance containing the event data.</param>
        /// <param name="eventForm">The form from which the event was fired.</param>
        private static void Update(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_95_CATC"];
            // Matrix edits must be moved to the data source before they are read and checked
            // below.
            matrix.FlushToDataSource();

            if (Validate(dbds, pVal))
            {
                List<Category> newCategorys = new List<Category>();
                List<Category> existingCategorys = new List<Category>();
                List<string> categorysToRemove = new List<string>();

                B1DataTable datatable = eventForm.DataTables[DataTable.CategorysToRemove.Uid];

                for (int i = 0; i < dbds.Size; i++)
                {
                    string code = dbds.GetValueAsString("Code", i);
                    string folderName = dbds.GetValueAsString("U_BOY_FNAME", i);
                    string description = dbds.GetValueAsString("U_BOY_DESC", i);
                    // Every line gets the root type selected in the combo, since the matrix only
                    // shows categories of that type.
                    RootType rootType = (RootType)eventForm.ComboBoxes[ComboBox.RootType].GetDataSourceValueAsInteger();

                    Category category = new Category(code, folderName, description, rootType);

                    // A line with a Code is already saved and is updated; a line without one is
                    // new. New lines with no folder name are skipped.
                    if (!string.IsNullOrEmpty(code))
                    {
                        existingCategorys.Add(category);
                    }
                    else if (!string.IsNullOrEmpty(folderName))
                    {
                        newCategorys.Add(category);
                    }
                }

                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    string code = datatable.GetValueAsString(DataTable.CategorysToRemove.Columns.Code, i);

                    if (!string.IsNullOrEmpty(code))
                    {
                        categorysToRemove.Add(code);
                    }
                }

                // Removal, update and insert share one transaction so a failure in any leaves the
                // database unchanged.
                Transactions.Start();

                try
                {
                    // Removals run first, so a folder name freed by a removed category can be used
                    // again in the same save.
                    CategoryController.RemoveCategorys(categorysToRemove);
                    CategoryController.UpdateCategorys(existingCategorys);
                    CategoryController.AddCategorys(newCategorys);

                    // The pending list is cleared inside the try so a failed save keeps it for the
                    // next attempt.
                    datatable.Rows.Clear();

                    Transactions.EndAndCommit();

                    // Reloads from the database so new lines show the codes they were given.
                    SetData(eventForm);
                }
                catch (Exception)
                {
                    Transactions.EndAndRollback();
                    // Stopping the event keeps the form in update mode with the user's edits; the
                    // exception is then thrown again to the caller.
                    pVal.BubbleEvent = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Validates the specified DBDS.
        /// </summary>
        /// <param name="dbds">The DBDS.</param>
        /// <param name="pVal">The <see cref="SBO.UI.Events.B1ItemEvent" /> instance containing the event data.</param>
        /// <returns>
        /// True if successfull. False if not.
        /// </returns>
        private static bool Validate(B1DBDatasource dbds, B1ItemEvent pVal)
        {
            bool isValid = true;

            for (int i = 0; i < dbds.Size; i++)
            {
                string description = dbds.GetValueAsString("U_BOY_DESC", i);
                string folderName = dbds.GetValueAsString("U_BOY_FNAME", i);

                // Fully empty lines are ignored; a line with only one of name and description
                // fails the check.
                if (!string.IsNullOrEmpty(description) || !string.IsNullOrEmpty(folderName))
                {
                    if (string.IsNullOrEmpty(description) || string.IsNullOrEmpty(folderName))
                    {
                        pVal.BubbleEvent = false;
                        isValid = false;
                        // The error is shown once per incomplete line, and the loop keeps going.
                        Notification.StatusbarError(Translation.OneOrMoreLinesIsMissingANameOrDescription);
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Adds the line.
        /// </summary>
        /// <param name="pVal">The <see cref="SBO.UI.Events.B1ItemEvent" /> instance containing the event data.</param>
        /// <param name="eventForm">The form from which the event was fired.</param>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_95_CATC"];
            // Adds a line to the matrix and puts focus in the folder name column.
            eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(pVal, dbds, true, Matrix.Lines.Columns.FolderName, false);
        }
        #endregion

        #region UI Preperation
        /// <summary>
        /// Opens the form.
        /// </summary>
        public static void OpenForm()
        {
            FolderConfig folderConfig = FolderConfigurationController.GetConfiguration();

            // The form opens only when the folder configuration passes validation; otherwise only
            // the error message is shown.
            ConfigurationValidationResult result = FolderConfigurationController.IsConfigurationValid(folderConfig);

            if (result.Success)
            {
                B1Form eventForm = DesignForm();

                using (eventForm.Freeze())
                {
                    eventForm.AddEnviromentInformationToTitle();

                    Dictionary<string, string> rootTypeValidValues = new Dictionary<string, string>();

                    // Only root types that are active in the folder configuration are offered;
                    // value 1 is business partners and 2 is items.
                    if (folderConfig.BpActive)
                    {
                        rootTypeValidValues.Add("1", SboTranslation.BusinessPartner);
                    }

                    if (folderConfig.ItemsActive)
                    {
                        rootTypeValidValues.Add("2", SboTranslation.Items);
                    }

                    B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.RootType];
                    comboBox.ExpandType = BoExpandType.et_ValueDescription;
                    comboBox.SetValidValues(rootTypeValidValues);
                    // Picks the first offered root type, so the data source has a value before
                    // SetData filters by it.
                    comboBox.SelectByIndex(0);

                    SetData(eventForm);
                    // Applies the frozen changes to the form in one step.
                    eventForm.Update();
                }
            }
            else
            {
                Notification.StatusbarError(result.ErrorMessage);
            }
        }

        /// <summary>
        /// Designs the form.
        /// </summary>
        /// <returns>Returns the new form.</returns>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.CategoryConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 560, 350, true);

                eventForm.DBDatasources.Add("@BOY_95_CATC");
                eventForm.UserDatasources.Add(UserdataSource.RootType, BoDataType.dt_SHORT_TEXT, 50);
                B1DataTable categoryToRemoveTable = eventForm.DataTables.Add(DataTable.CategorysToRemove.Uid);
                categoryToRemoveTable.Columns.Add(DataTable.CategorysToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);

                B1StaticText categoryForSelect = eventForm.StaticTexts.Add(StaticText.ComboboxLabel, Translation.AdministrateCategoryFor, 150);

                B1ComboBox rootType = eventForm.ComboBoxes.Add(ComboBox.RootType, true, UserdataSource.RootType, 150);
                // Switching the root type does not put the form in update mode; unsaved line edits
                // are handled by CheckForUpdate.
                rootType.AffectsFormMode = false;

                B1Matrix lines = eventForm.Matrixes.Add(Matrix.Lines.Uid, 453, 250, BoMatrixSelect.ms_Single);

                // Row number column with no data source binding; column selection in it is
                // disabled in EventItem.
                lines.Columns.AddEditText(Matrix.Lines.Columns.Hash, string.Empty, 20, false, true);

                // Hidden Code column bound to the table, so saved lines keep their code while
                // unsaved ones have none.
                lines.Columns.AddEditText(Matrix.Lines.Columns.Code, string.Empty, 20, false, false, "@BOY_95_CATC", "Code");

                lines.Columns.AddEditText(Matrix.Lines.Columns.FolderName, Translation.FolderName, 140, true, true, "@BOY_95_CATC", "U_BOY_FNAME");

                lines.Columns.AddEditText(Matrix.Lines.Columns.Description, SboTranslation.Description, 275, true, true, "@BOY_95_CATC", "U_BOY_DESC");

                B1Button add = eventForm.Buttons.Add(Buttons.AddCategory, SboTranslation.Add);
                B1Button remove = eventForm.Buttons.Add(Buttons.RemoveCategory, SboTranslation.Remove);

                categoryForSelect.Move(5, 5);

                rootType.PlaceRightTo(categoryForSelect);

                lines.PlaceBelow(categoryForSelect, 10);

                lines.PlaceRelatedButtons(add, remove);

                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }

            return eventForm;
        }
        #endregion

        #region SBO.QuariFen
        /// <summary>
        /// Handles the general menu event.
        /// </summary>
        /// <param name="pVal">Information about the event.</param>
        /// <param name="eventForm">The form from which the event was fired.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            string menuUid = pVal.MenuUID;

            // Acts before the menu's own action so the form opens from this menu entry.
            if (menuUid == "BOY_95_10" && pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        /// <summary>
        /// Shows the help.
        /// </summary>
        /// <param name="eventForm">The form from which the event was fired.</param>
        /// <param name="e">The <see cref="SBO.QuariFen.Model.HelpEventArgs" /> instance containing the event data.</param>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "B1DMCategoriesconfiguration";
        }
        #endregion

        #region Form, column and control names

        /// <summary>
        /// Button uids
        /// </summary>
        private struct Buttons
        {
            /// <summary>
            /// Add category button
            /// </summary>
            public const string AddCategory = "BOY_5";

            /// <summary>
            /// The remove category button
            /// </summary>
            public const string RemoveCategory = "BOY_6";
        }

        /// <summary>
        /// Combobox uids.
        /// </summary>
        private struct ComboBox
        {
            /// <summary>
            /// The root type data
            /// </summary>
            public const string RootType = "BOY_3";
        }

        /// <summary>
        /// Data table uids
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Datatable with categorys to remove.
            /// </summary>
            public struct CategorysToRemove
            {
                /// <summary>
                /// The UId of the datatable.
                /// </summary>
                public const string Uid = "BOY_7";

                /// <summary>
                /// The columns of the datatable.
                /// </summary>
                public struct Columns
                {
                    /// <summary>
                    /// The code.
                    /// </summary>
                    public const string Code = "BOY_8";
                }
            }
        }

        /// <summary>
        /// Matrix uids
        /// </summary>
        private struct Matrix
        {
            /// <summary>
            /// The matrix with all lines.
            /// </summary>
            public struct Lines
            {
                /// <summary>
                /// Uid of the matrix
                /// </summary>
                public const string Uid = "BOY_1";

                /// <summary>
                /// Columns in the matrix
                /// </summary>
                public struct Columns
                {
                    /// <summary>
                    /// Row count
                    /// </summary>
                    public const string Hash = "BOY_1a";

                    /// <summary>
                    /// The code
                    /// </summary>
                    public const string Code = "b";

                    /// <summary>
                    /// The description
                    /// </summary>
                    public const string Description = "BOY_1c";

                    /// <summary>
                    /// The folder name
                    /// </summary>
                    public const string FolderName = "BOY_1d";
                }
            }
        }

        /// <summary>
        /// Static texts uids
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// The combobox label
            /// </summary>
            public const string ComboboxLabel = "BOY_2";
        }

        /// <summary>
        /// Userdata source uids
        /// </summary>
        private struct UserdataSource
        {
            /// <summary>
            /// The root type
            /// </summary>
            public const string RootType = "BOY_4";
        }
        #endregion
    }
}
