/*
 * Builds and drives a form for changing many G/L accounts at once. The user finds accounts by
 * drawer, level and an optional SQL condition, ticks the ones to change, enters header, detail,
 * UDF and advanced property values, and runs the update. EventItem routes every item event of this
 * form type to static helpers, which share the form's user data sources and three data tables
 * (accounts, UDFs, advanced properties). GetSettings collects only the values flagged as changed,
 * and ExecuteUpdate passes them with the ticked accounts to a worker thread that calls
 * GlAccountUpdateController and shows the results. Saved search conditions are listed, added,
 * updated and removed through ConditionController; DesignForm loads or builds the layout and
 * OpenForm fills it each time the menu entry is chosen.
 */
namespace MasterDataManager.GlAccountDataManager.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MasterDataManager.GlAccountDataManager.Control;
    using MasterDataManager.GlAccountDataManager.Model;
    using MasterDataManager.SharedMasterData.Control;
    using MasterDataManager.SharedMasterData.Model;
    using MasterDataManager.SharedMasterData.View;
    using SAPbobsCOM;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.DI;
    using SBO.Feedback.Control;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItemCollections;
    using SBO.UI.FormItems;
    using BoDataType = SAPbouiCOM.BoDataType;
    using BoFieldsType = SAPbouiCOM.BoFieldsType;
    using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
    using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
    using Condition = MasterDataManager.SharedMasterData.Model.Condition;

    /// <summary>
    /// Module form adapter for the G/L account data manager. All state lives on the B1Form itself
    /// (user data sources, data tables, grids), so the helper methods are static and take the form
    /// as a parameter; no instance fields are kept between events.
    /// </summary>
    public class GlAccountDataManagerForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used in three roles: the menu UID that opens the form in EventMenu, the form type that
        /// EventItem filters on, and the key passed to B1Form.GetFromXml and the B1Form constructor
        /// in DesignForm.
        /// </summary>
        public const string FormType = "BOY_81_GLADM";

        /// <summary>
        /// Item UIDs of the buttons. EventItem compares pressed item UIDs against these and
        /// DesignForm creates the buttons with them, so a value changed here must stay unique
        /// within the form.
        /// </summary>
        private struct Button
        {
            public const string SaveCondition = "BOY_B1";
            public const string DeleteCondition = "BOY_B2";
            public const string Find = "BOY_B3";
            public const string Execute = "BOY_B4";
            public const string ResetSettings = "BOY_B5";
            public const string Import = "BOY_B6";
            public const string Export = "BOY_B7";
        }

        /// <summary>
        /// UIDs of the two check boxes; UseTransactions is bound to the user data source of the
        /// same name and is also disabled while the worker thread runs.
        /// </summary>
        private struct CheckBox
        {
            public const string UseTransactions = "BOY_CK1";
            public const string Project = "BOY_CK2";
        }

        /// <summary>
        /// UID of the choose-from-list that feeds the project edit text; SelectProject handles its
        /// result.
        /// </summary>
        private struct ChooseFromList
        {
            public const string Project = "BOY_CFL1";
        }

        /// <summary>
        /// Combo box UIDs. Each combo is bound in DesignForm to the matching entry in
        /// UserDataSource, and the handlers read the bound data source rather than the combo
        /// itself.
        /// </summary>
        private struct ComboBox
        {
            public const string Drawer = "BOY_CB1";
            public const string SavedConditions = "BOY_CB2";
            public const string Level = "BOY_CB3";
            public const string Confidential = "BOY_CB4";
            public const string AccountType = "BOY_CB5";
            public const string Dimension1 = "BOY_CB7";
            public const string Dimension2 = "BOY_CB8";
            public const string Dimension3 = "BOY_CB9";
            public const string Dimension4 = "BOY_CB10";
            public const string Dimension5 = "BOY_CB11";
            public const string Category = "BOY_CB12";
            public const string CategorySource = "BOY_CB13";
            public const string RelevantToBudget = "BOY_CB14";
        }

        /// <summary>
        /// UIDs of the three form data tables and their columns. The same column UIDs are used to
        /// build the tables in DesignForm, to format the grids, and to read values back in
        /// GetSelectedAccounts, GetChangedUdfs and GetChangedAdvancedProperties.
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Advanced table: one row per settable property; Change holds a Y/N flag, and
            /// ValidValuesString holds the pipe-joined enum names for enum-typed properties.
            /// </summary>
            public struct Advanced
            {
                public const string Uid = "BOY_DT3";
                public struct Columns
                {
                    public const string Change = "BOY_DT3A";
                    public const string Property = "BOY_DT3B";
                    public const string Value = "BOY_DT3C";
                    public const string ValidValuesString = "BOY_DT3D";
                    public const string Description = "BOY_DT3E";
                }
            }

            /// <summary>
            /// Accounts table: Select is the tick box, Account the plain account number that is
            /// read back, AccountFormatted the number shown to the user.
            /// </summary>
            public struct GlAccount
            {
                public const string Uid = "BOY_DT1";
                public struct Columns
                {
                    public const string Select = "BOY_DT1A";
                    public const string Account = "BOY_DT1B";
                    public const string Name = "BOY_DT1C";
                    public const string AccountFormatted = "BOY_DT1D";
                }
            }

            /// <summary>
            /// UDF table: the visible columns are Alias, Description, Value and Change; the others
            /// are hidden and carry the field metadata that GetChangedUdfs needs to rebuild each
            /// UdfHelper.Udf.
            /// </summary>
            public struct Udf
            {
                public const string Uid = "BOY_DT2";
                public struct Columns
                {
                    public const string Table = "BOY_DT2A";
                    public const string Id = "BOY_DT2B";
                    public const string Description = "BOY_DT2C";
                    public const string Alias = "BOY_DT2D";
                    public const string Type = "BOY_DT2E";
                    public const string EditType = "BOY_DT2F";
                    public const string SizeId = "BOY_DT2G";
                    public const string LinkedTable = "BOY_DT2H";
                    public const string Value = "BOY_DT2I";
                    public const string Change = "BOY_DT2J";
                }
            }
                                                   
        }

        /// <summary>
        /// Edit text UIDs; ConditionSql and ConditionName are bound to user data sources, and
        /// Project hosts the project choose-from-list.
        /// </summary>
        private struct EditText
        {
            public const string ConditionName = "BOY_E1";
            public const string ConditionSql = "BOY_E2";
            public const string Project = "BOY_E3";
        }

        /// <summary>
        /// Prefix of the folder UIDs. A folder UID is this prefix, an underscore and a pane number,
        /// so the Header folder is "BOY_F1_1" as OpenForm builds it.
        /// </summary>
        private struct Folder
        {
            public const string FolderPrefix = "BOY_F1";
        }

        private struct Grid
        {
            public const string GlAccount = "BOY_G1";
            public const string Udf = "BOY_G2";
            public const string Advanced = "BOY_G3";
        }

        /// <summary>
        /// Pane numbers used both to place items on a pane and as suffix of the folder UIDs. Header
        /// 1 through Advanced 4 get folders in DesignForm; ImportExport 5 is the pane that holds
        /// the import and export buttons.
        /// </summary>
        private struct PaneLevel
        {
            public const int Header = 1;
            public const int Details = 2;
            public const int Udf = 3;
            public const int Advanced = 4;
            public const int ImportExport = 5;
        }

        /// <summary>
        /// UIDs of the labels and tip texts; NoOfAccounts is the only one whose caption changes
        /// after creation, in DisplaySearchFeedback.
        /// </summary>
        private struct StaticText
        {
            public const string Drawer = "BOY_S1";
            public const string SavedConditions = "BOY_S2";
            public const string Level = "BOY_S3";
            public const string ConditionSql = "BOY_S4";
            public const string NoOfAccounts = "BOY_S5";
            public const string Confidential = "BOY_S6";
            public const string AccountType = "BOY_S7";
            public const string Project = "BOY_S8";
            public const string Dimension1 = "BOY_S9";
            public const string Dimension2 = "BOY_S10";
            public const string Dimension3 = "BOY_S11";
            public const string Dimension4 = "BOY_S12";
            public const string Dimension5 = "BOY_S13";
            public const string Category = "BOY_S14";
            public const string RelevantToBudget = "BOY_S15";
            public const string UdfTipUdfUseProperty = "BOY_S16";
            public const string UdfTipUdfUseSql = "BOY_S17";
            public const string AdvancedTipUdfUseProperty = "BOY_S18";
            public const string AdvancedTipUdfUseSql = "BOY_S19";
        }

        /// <summary>
        /// UIDs of the user data sources that hold the form's values. Handlers and settings readers
        /// go through these, so each combo, check box and edit text must stay bound to its entry
        /// here.
        /// </summary>
        private struct UserDataSource
        {
            public const string Drawer = "BOY_U1";
            public const string SavedCondition = "BOY_U2";
            public const string ConditionName = "BOY_U3";
            public const string Level = "BOY_U4";
            public const string ConditionSql = "BOY_U5";
            public const string Confidential = "BOY_U6";
            public const string AccountType = "BOY_U7";
            public const string Project = "BOY_U8";
            public const string Dimension1 = "BOY_U9";
            public const string Dimension2 = "BOY_U10";
            public const string Dimension3 = "BOY_U11";
            public const string Dimension4 = "BOY_U12";
            public const string Dimension5 = "BOY_U13";
            public const string Category = "BOY_U14";
            public const string CategorySource = "BOY_U15";
            public const string RelevantToBudget = "BOY_U16";
            public const string UseTransactions = "BOY_U17";
            public const string ProjectChange = "BOY_U18";
        }

        /// <summary>
        /// Passes the add-on data to the adapter and records the form type this adapter answers
        /// for.
        /// </summary>
        public GlAccountDataManagerForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Opens the form after the menu entry whose UID equals FormType has been handled by the
        /// application; the before-action pass is ignored.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:

                    if (!pVal.BeforeAction)
                    {
                        OpenForm();
                    }

                    break;
            }
        }

        /// <summary>
        /// Entry point for all item events. Events of other form types return right after the base
        /// call; for this form, folder pane switching runs on every event and then at most one
        /// branch of the else-if chain below handles the event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            // Switches the visible pane when one of the folders with the given prefix is clicked.
            pVal.HandleFolderPaneSwitch(eventForm, Folder.FolderPrefix);

            if (pVal.IsItemPressed(Button.Find))
            {
                FindAccount(eventForm);
            }
            else if (pVal.IsItemPressed(Button.SaveCondition))
            {
                AddOrUpdateCondition(eventForm);
            }
            else if (pVal.IsItemPressed(Button.DeleteCondition))
            {
                DeleteCondition(eventForm);
            }
            else if (pVal.IsComboSelect(ComboBox.Drawer))
            {
                string drawer = eventForm.UserDatasources[UserDataSource.Drawer].ValueAsString;

                if (!string.IsNullOrEmpty(drawer))
                {
                    PopulateLevelComboBox(eventForm, drawer);
                }
            }
            else if (pVal.IsComboSelect(ComboBox.CategorySource))
            {
                string source = eventForm.UserDatasources[UserDataSource.CategorySource].ValueAsString;

                if (string.IsNullOrEmpty(source))
                {
                    source = "X";
                }

                PopulateCategoryComboBox(eventForm, source);
            }
            else if (pVal.IsComboSelect(ComboBox.SavedConditions))
            {
                string condition      = eventForm.UserDatasources[UserDataSource.SavedCondition].ValueAsString;
                string conditionValue = ConditionController.GetCondition(condition).ConditionValue;
                string conditionName  = eventForm.ComboBoxes[ComboBox.SavedConditions].SelectedDescription;
                
                eventForm.UserDatasources[UserDataSource.ConditionSql].ValueAsString = conditionValue;
                eventForm.UserDatasources[UserDataSource.ConditionName].ValueAsString = conditionName;
            }
            else if (pVal.IsItemPressed(Button.Execute))
            {
                ExecuteUpdate(eventForm);
            }
            else if (pVal.IsItemPressed(Grid.GlAccount, DataTable.GlAccount.Columns.Select) && pVal.Row == -1) // Select all on column header
            {
                B1Grid            grid   = eventForm.Grids[pVal.ItemUID];
                SBO.UI.FormItems.B1DataTable dataTable = grid.DataTable;
                Module.HandleSelectAll(eventForm, pVal.ColUID, dataTable);
            }
            else if (pVal.IsItemPressed(Button.ResetSettings))
            {
                if (Notification.Prompt(LRF.Translation.ResetAllSelectedSettings + "?"))
                {
                    ResetAllSelectedSettings(eventForm);
                }
            }
            else if (pVal.IsValidate(Grid.Advanced, DataTable.Advanced.Columns.Value) && pVal.ItemChanged)
            {
                try
                {
                    eventForm.Freeze();
                    ValidateAndSetChangedOnAdvancedGrid(eventForm, pVal);
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
            else if (pVal.IsDoubleClick(Grid.Advanced, DataTable.Advanced.Columns.Value))
            {
                ChooseValue(eventForm, pVal);
            }
            else if (pVal.IsValidate(Grid.Udf, DataTable.Udf.Columns.Value) && pVal.ItemChanged)
            {
                try
                {
                    eventForm.Freeze();
                    SetChangedOnUdfGrid(eventForm, pVal);
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                GlAccountImportForm.OpenForm();
            }
            else if (pVal.IsChooseFromList(EditText.Project, ChooseFromList.Project))
            {
                SelectProject(eventForm, pVal);
            }
        }

        /// <summary>
        /// Takes the project code from the first selected object only and ticks the ProjectChange
        /// flag, so GetHeaderSettings reports that the project should be changed.
        /// </summary>
        private void SelectProject(B1Form eventForm, B1ItemEvent pVal)
        {
            eventForm.UserDatasources[UserDataSource.Project].ValueAsString = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
            eventForm.UserDatasources[UserDataSource.ProjectChange].ValueAsBoolean = true;
        }

        /// <summary>
        /// Reads the pipe-joined enum names of the clicked row and opens ChooseValidValueForm with
        /// them as both key and text. For "tYES|tNO" the dictionary is {tYES: tYES, tNO: tNO}. The
        /// form's unique ID, the advanced table UID, the Value and Change column UIDs and the row
        /// index are passed along; rows without valid values do nothing.
        /// </summary>
        private static void ChooseValue(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Grid            grid     = eventForm.Grids[Grid.Advanced];
            SBO.UI.FormItems.B1DataTable dataTable    = grid.DataTable;
            // Grid rows can differ from data table rows once the grid is sorted, so the row index
            // is translated before reading.
            int               rowIndex = grid.GetDataTableRowIndex(pVal.Row);

            string validValsStr = dataTable.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, rowIndex);
            if (!string.IsNullOrEmpty(validValsStr))
            {
                Dictionary<string, string> validVals = validValsStr.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries).ToDictionary(x => x, y => y);
                ChooseValidValueForm.OpenForm(eventForm.UniqueID, DataTable.Advanced.Uid, DataTable.Advanced.Columns.Value, DataTable.Advanced.Columns.Change, rowIndex, validVals);
            }
        }

        /// <summary>
        /// Sets Change to "N" when the UDF value is cleared and "Y" otherwise. GetChangedUdfs only
        /// picks rows flagged "Y", so clearing a value withdraws that UDF from the update.
        /// </summary>
        private static void SetChangedOnUdfGrid(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Grid            grid     = eventForm.Grids[Grid.Udf];
            SBO.UI.FormItems.B1DataTable dataTable    = grid.DataTable;
            int               rowIndex = grid.GetDataTableRowIndex(pVal.Row);

            if (string.IsNullOrEmpty(dataTable.GetValueAsString(DataTable.Udf.Columns.Value, rowIndex)))
            {
                dataTable.SetValue(DataTable.Udf.Columns.Change, rowIndex, "N");
            }
            else
            {
                dataTable.SetValue(DataTable.Udf.Columns.Change, rowIndex, "Y");
            }
        }

        /// <summary>
        /// Sets the Change flag of an edited advanced property. Clearing the value sets "N"; a new
        /// value sets "Y" unless the property has valid values and the text does not match them.
        /// </summary>
        private static void ValidateAndSetChangedOnAdvancedGrid(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Grid            grid     = eventForm.Grids[Grid.Advanced];
            SBO.UI.FormItems.B1DataTable dataTable    = grid.DataTable;
            int               rowIndex = grid.GetDataTableRowIndex(pVal.Row);
                                   
            string value = dataTable.GetValueAsString(DataTable.Advanced.Columns.Value, rowIndex);
            if (string.IsNullOrEmpty(value)) // Value removed
            {
                dataTable.SetValue(DataTable.Advanced.Columns.Change, rowIndex, "N");
            }
            else // Value changed
            {
                string validValuesString = dataTable.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, rowIndex);
                if (!string.IsNullOrEmpty(validValuesString))
                {
                    // Values starting with "SQL:" skip the valid-value check and are accepted as
                    // entered.
                    if (!value.StartsWith("SQL:"))
                    {
                        // Case-insensitive containment against the whole pipe-joined string:
                        // "tyes" passes against "tYES|tNO", while "maybe" fails.
                        if (!validValuesString.ToUpperInvariant().Contains(value.ToUpperInvariant()))
                        {
                            Notification.StatusbarError(LRF.Translation.ValueEnteredIsNotAValidValueForThisFieldErrorMessage,
                                                        validValuesString);
                            // Cancelling the event and returning leaves the Change flag as it was,
                            // and the status bar lists the allowed values.
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }
                }
                dataTable.SetValue(DataTable.Advanced.Columns.Change, rowIndex, "Y");
            }
        }

        /// <summary>
        /// Writes the result count into the label under the level combo, using the same XResults
        /// text that DesignForm starts with at 0.
        /// </summary>
        private static void DisplaySearchFeedback(B1Form eventForm, int noOfAccounts)
        {
            eventForm.StaticTexts[StaticText.NoOfAccounts].Caption = string.Format(LRF.Translation.XResults, noOfAccounts);
        }

        /// <summary>
        /// Removes the selected saved condition after confirmation. Nothing happens when no
        /// condition is selected or the prompt is declined; afterwards the fields are cleared and
        /// the condition list is reloaded.
        /// </summary>
        private static void DeleteCondition(B1Form eventForm)
        {
            string condition = eventForm.UserDatasources[UserDataSource.SavedCondition].ValueAsString;

            if (string.IsNullOrEmpty(condition))
            {
                return;
            }

            if (!Notification.Prompt(LRF.Translation.AreYouSureYouWishToRemoveTheSelectedCondition))
            {
                return;
            }

            ConditionController.RemoveCondition(ConditionController.GetCondition(condition));

            ClearConditionFields(eventForm);
            ClearAndFillSavedConditions(eventForm);
        }   

        /// <summary>
        /// Asks for confirmation with a singular or plural message (for 3 accounts the plural text
        /// is formatted with 3), gathers the settings, and starts the update on a separate thread
        /// so the event handler returns at once. No thread starts when nothing is ticked, the
        /// prompt is declined, or GetSettings returns null.
        /// </summary>
        private static void ExecuteUpdate(B1Form eventForm)
        {
            List<GlAccountGridObject> selectedAccounts = GetSelectedAccounts(eventForm);
            int                       noOfAccounts     = selectedAccounts.Count;

            if (noOfAccounts <= 0)
            {
                Notification.StatusbarError(LRF.Translation.NoItemsSelected);
                return;
            }

            string question;

            if (noOfAccounts == 1)
            {
                question = LRF.Translation.AreYouSureYouWishToUpdateTheSelectedGlAccount;
            }
            else
            {
                question = string.Format(LRF.Translation.AreYouSureYouWishToUpdateTheSelectedGlAccounts, noOfAccounts);
            }

            if (!Notification.Prompt(question))
            {
                return;
            }

            GlAccountSettings settings = GetSettings(eventForm);

            // GetSettings returns null only when the user declines a UDF value warning; in that
            // case nothing is updated.
            if (settings == null)
            {
                return;
            }

            // This catch covers creating and starting the thread; errors raised during the update
            // itself are handled inside WorkerClass.ExecuteUpdate.
            try
            {
                WorkerClass workerClass = new WorkerClass(eventForm, selectedAccounts, settings);
                var thread = new System.Threading.Thread(workerClass.ExecuteUpdate);
                thread.Start();
            }
            catch (Exception err)
            {
                Notification.MessageBox("Unexpected error: " + err);
            }
        }

        /// <summary>
        /// Carries the form, the ticked accounts and the settings into the worker thread. The
        /// values are captured when ExecuteUpdate starts, so later edits on the form do not affect
        /// a running update.
        /// </summary>
        private class WorkerClass
        {
            private readonly B1Form _eventForm;
            private readonly List<GlAccountGridObject> _selectedAccounts;
            private readonly GlAccountSettings _settings;

            public WorkerClass(B1Form eventForm, List<GlAccountGridObject> selectedAccounts, GlAccountSettings settings)
            {
                _eventForm = eventForm;
                _selectedAccounts = selectedAccounts;
                _settings = settings;
            }

            /// <summary>
            /// Thread body: disables the controls that could start another action, runs
            /// GlAccountUpdateController.UpdateAccounts, shows its result in UpdateResultForm and
            /// clears the status bar. Any exception is reported through Addon.ShowError.
            /// </summary>
            public void ExecuteUpdate()
            {
                try
                {
                    EnableOrDisableComponents(_eventForm, false);

                    UpdateResultForm.OpenForm(GlAccountUpdateController.UpdateAccounts(_settings, _selectedAccounts), "1");
                    Notification.StatusbarClear();
                }
                catch (Exception err)
                {
                    Addon.ShowError(err, errorSource: ErrorSource.AddonGeneral, errorCategory: SendErrorCategory.ProposeSendAlways);
                }
                finally
                {
                    if (B1Form.IsFormOpen(_eventForm.UniqueID, false))
                    {
                        EnableOrDisableComponents(_eventForm, true);
                    }
                }
            }

            /// <summary>
            /// Toggles the Find, condition, Execute and use-transactions controls plus the button
            /// with UID "2" together, so they are all off during an update and all on afterwards.
            /// </summary>
            private void EnableOrDisableComponents(B1Form eventForm, bool enable)
            {
                eventForm.Buttons[Button.Find].Enabled = enable;
                eventForm.Buttons[Button.SaveCondition].Enabled = enable;
                eventForm.Buttons[Button.DeleteCondition].Enabled = enable;
                eventForm.Buttons[Button.Execute].Enabled = enable;
                eventForm.Buttons["2"].Enabled = enable;
                eventForm.CheckBoxes[CheckBox.UseTransactions].Enabled = enable;
            }
        }

        /// <summary>
        /// Sets captions, sorting and editability of the accounts grid. Only the Select column
        /// stays editable; the plain Account column is hidden but still holds the number that
        /// GetSelectedAccounts reads back.
        /// </summary>
        private static void FormatGlAccountGrid(B1Form eventForm)
        {
            B1Grid                       grid                       = eventForm.Grids[Grid.GlAccount];
            B1GridColumnCheckBox         columnSelect               = grid.CheckBoxColumns[DataTable.GlAccount.Columns.Select];
            B1GridColumnEditText         columnAccount              = grid.EditTextColumns[DataTable.GlAccount.Columns.AccountFormatted];
            B1GridColumnEditText         columnAccountUnformatted   = grid.EditTextColumns[DataTable.GlAccount.Columns.Account];
            B1GridColumnEditText         columnName                 = grid.EditTextColumns[DataTable.GlAccount.Columns.Name];

            grid.RowHeaders.Width        = 0;

            columnSelect.TitleObject.Caption     = string.Empty;
            columnSelect.TitleObject.Sortable    = true;

            columnAccount.Editable               = false;
            columnAccount.TitleObject.Caption    = LRF.Translation.GlAccount;
            columnAccount.TitleObject.Sortable   = true;
            columnAccount.LinkedObjectType       = "1";

            columnAccountUnformatted.Editable    = false;
            columnAccountUnformatted.Visible     = false;
    
            columnName.Editable                  = false;
            columnName.TitleObject.Caption       = LRF.Translation.Name;
            columnName.TitleObject.Sortable      = true;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Refills the level combo for the given drawer and puts an entry with an empty key and the
        /// "All" text in front. Choosing it leaves the level empty, which FindAccount treats as a
        /// search on the whole drawer.
        /// </summary>
        private static void PopulateLevelComboBox(B1Form eventForm, string drawer)
        {
            eventForm.ComboBoxes[ComboBox.Level].Clear();

            B1ComboBox          levelComboBox = eventForm.ComboBoxes[ComboBox.Level];
            Dictionary<string, string> validValues   = GlAccountLevelController.GetLevels(drawer);
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SBO.QuariFen.LRF.SboTranslation.All), ref validValues);

            levelComboBox.SetValidValues(validValues);
        }

        /// <summary>
        /// Loads the drawer choices; OpenForm then selects the first one by index.
        /// </summary>
        private static void PopulateAcccountDrawer(B1Form eventForm)
        {
            eventForm.ComboBoxes[ComboBox.Drawer].SetValidValues(GlAccountDrawerController.GetDrawers());
        }

        /// <summary>
        /// Works out the search key from drawer and level, runs the account search with the
        /// condition SQL, and fills the grid. Drawer "D" with an empty level searches "D"; any
        /// level other than "ALL" (case-insensitive) is used as given; level "all" falls back to
        /// the drawer; with both empty the key stays empty.
        /// </summary>
        private static void FindAccount(B1Form eventForm)
        {
            string drawer = eventForm.ComboBoxes[ComboBox.Drawer].GetDataSourceValueAsString();
            string level  = eventForm.ComboBoxes[ComboBox.Level].GetDataSourceValueAsString();
            string sourceTypeLevel = string.Empty;
            string conditionSql    = eventForm.EditTexts[EditText.ConditionSql].GetDataSourceValueAsString();

            if (!string.IsNullOrEmpty(drawer) && string.IsNullOrEmpty(level))
            {
                sourceTypeLevel = drawer;
            }
            else if (!string.IsNullOrEmpty(level) && level.ToUpperInvariant() != "ALL")
            {
                sourceTypeLevel = level;
            }
            else if (!string.IsNullOrEmpty(level) && level.ToUpperInvariant() == "ALL")
            {
                sourceTypeLevel = drawer;
            }
            
            int noOfAccounts = 0;

            try
            {
                List<GlAccountGridObject> accountItems;
                // HANA connections use their own search method; all others use the default one,
                // with the same arguments.
                if (Addon.IsHanaConnection)
                {
                    accountItems = GlAccountSearchController.SearchGlAccountsByLevelForHana(sourceTypeLevel, conditionSql);
                }
                else
                {
                    accountItems = GlAccountSearchController.SearchGlAccountsByLevel(sourceTypeLevel, conditionSql); 
                }

                noOfAccounts = PopulateAccountGrid(eventForm, accountItems);
            }
            catch (Exception err)
            {
                Notification.MessageBox(LRF.Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + err.Message);
            }

            DisplaySearchFeedback(eventForm, noOfAccounts);
        }

        /// <summary>
        /// Replaces all grid rows with the found accounts and ticks every row, so a fresh search
        /// selects all results by default. Returns the count shown in the result label; an empty
        /// list leaves an empty grid and returns 0.
        /// </summary>
        private static int PopulateAccountGrid(B1Form eventForm, List<GlAccountGridObject> accountItems)
        {
            eventForm.Freeze();

            int                numberOfAccounts = accountItems.Count;
            SBO.UI.FormItems.B1DataTable dataTable     = eventForm.DataTables[DataTable.GlAccount.Uid];
            dataTable.Rows.Clear();
            dataTable.Rows.Add(numberOfAccounts);

            int rowIndex = 0;
            foreach (GlAccountGridObject item in accountItems)
            {
                dataTable.SetValue(DataTable.GlAccount.Columns.Select, rowIndex, true);
                dataTable.SetValue(DataTable.GlAccount.Columns.Account, rowIndex, item.Number);
                dataTable.SetValue(DataTable.GlAccount.Columns.AccountFormatted, rowIndex, item.NumberFormatted);
                dataTable.SetValue(DataTable.GlAccount.Columns.Name, rowIndex, item.Name);
                rowIndex++;
            }

            B1Grid grid = eventForm.Grids[Grid.GlAccount];
            grid.AutoResizeColumns();

            eventForm.UnFreeze();

            return numberOfAccounts;
        }

        /// <summary>
        /// Clears the category combo and refills it with the categories for the given source,
        /// passed to Module.PopulateComboBoxAsInteger; the form is unfrozen in finally.
        /// </summary>
        public static void PopulateCategoryComboBox(B1Form eventForm, string source)
        {
            try
            {
                eventForm.Freeze();

                eventForm.ComboBoxes[ComboBox.Category].Clear();

                Dictionary<string, string> validValues =
                    ValidValuesHelper.Common.GetGlAccountCategoryAsValidValues(source);
                
                Module.PopulateComboBoxAsInteger(eventForm, ComboBox.Category, validValues, true);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Hides the UDF metadata columns, titles the visible ones, and leaves only Change and
        /// Value editable, so the user can only tick a UDF or type its new value.
        /// </summary>
        private static void FormatUdfGrid(B1Form eventForm)
        {
            B1Grid                          grid               = eventForm.Grids[Grid.Udf];
            GridColumnCollection            columns            = grid.Columns;
            B1GridColumnCheckBox            columnChange      = grid.CheckBoxColumns[DataTable.Udf.Columns.Change];
            B1GridColumnEditText            columnAlias        = grid.EditTextColumns[DataTable.Udf.Columns.Alias];
            B1GridColumnEditText            columnValue        = grid.EditTextColumns[DataTable.Udf.Columns.Value];
            B1GridColumnEditText            columnDescription  = grid.EditTextColumns[DataTable.Udf.Columns.Description];
            columns[DataTable.Udf.Columns.Table].Visible = false;
            columns[DataTable.Udf.Columns.EditType].Visible = false;
            columns[DataTable.Udf.Columns.Id].Visible = false;
            columns[DataTable.Udf.Columns.LinkedTable].Visible = false;
            columns[DataTable.Udf.Columns.SizeId].Visible = false;
            columns[DataTable.Udf.Columns.Type].Visible = false;

            columnChange.TitleObject.Caption    = LRF.Translation.Change;

            columnAlias.TitleObject.Caption     = SBO.QuariFen.LRF.SboTranslation.Udf;
            columnAlias.TitleObject.Sortable    = true;
            columnAlias.Editable                = false;
            
            columnValue.TitleObject.Caption     = SBO.QuariFen.LRF.SboTranslation.Value;
            columnValue.TitleObject.Sortable    = true;
            
            columnDescription.TitleObject.Caption  = SBO.QuariFen.LRF.SboTranslation.Description;
            columnDescription.TitleObject.Sortable = true;
            columnDescription.Editable = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Adds one row per user-defined field of table OACT, copying its metadata into the hidden
        /// columns and starting each row with Change "N" and an empty value. Rows are added, not
        /// cleared first, so this runs once per newly opened form.
        /// </summary>
        private static void PopulateUdfGrid(B1Form eventForm)
        {
            List<UdfHelper.Udf> udfs      = UdfHelper.GetUdfsFromTable("OACT");
            SBO.UI.FormItems.B1DataTable dataTable = eventForm.DataTables[DataTable.Udf.Uid];

            dataTable.Rows.Add(udfs.Count);

            for (int index = 0; index < udfs.Count; index++)
            {
                dataTable.SetValue(DataTable.Udf.Columns.Table, index, udfs[index].Table);
                dataTable.SetValue(DataTable.Udf.Columns.Alias, index, udfs[index].Alias);
                dataTable.SetValue(DataTable.Udf.Columns.EditType, index, udfs[index].EditType);
                dataTable.SetValue(DataTable.Udf.Columns.Id, index, udfs[index].FieldId);
                dataTable.SetValue(DataTable.Udf.Columns.LinkedTable, index, udfs[index].LinkedTable);
                dataTable.SetValue(DataTable.Udf.Columns.Description, index, udfs[index].Description);
                dataTable.SetValue(DataTable.Udf.Columns.SizeId, index, udfs[index].SizeId);
                dataTable.SetValue(DataTable.Udf.Columns.Type, index, udfs[index].Type);
                dataTable.SetValue(DataTable.Udf.Columns.Change, index, "N");
                dataTable.SetValue(DataTable.Udf.Columns.Value, index, string.Empty);
            }

            FormatUdfGrid(eventForm);
        }

        /// <summary>
        /// Titles and sizes the advanced grid columns and hides the valid-values string; Property
        /// and Description are read-only so only Change and Value can be edited.
        /// </summary>
        private static void FormatAdvancedGrid(B1Form eventForm)
        {
            B1Grid                  grid              = eventForm.Grids[Grid.Advanced];
            B1GridColumnCheckBox    columnChange      = grid.CheckBoxColumns[DataTable.Advanced.Columns.Change];
            B1GridColumn            columnProperty    = grid.Columns[DataTable.Advanced.Columns.Property];
            B1GridColumn            columnValue       = grid.Columns[DataTable.Advanced.Columns.Value];
            B1GridColumn            columnDescription = grid.Columns[DataTable.Advanced.Columns.Description];

            columnChange.TitleObject.Sortable = true;
            columnChange.TitleObject.Caption = LRF.Translation.Change;
            columnChange.Width = 50;

            columnProperty.TitleObject.Sortable = true;
            columnProperty.TitleObject.Caption = LRF.Translation.Property;
            columnProperty.Editable = false;
            columnProperty.Width = 145;

            columnValue.TitleObject.Sortable = true;
            columnValue.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Value;
            columnValue.Width = 195;

            columnDescription.TitleObject.Sortable = true;
            columnDescription.Editable = false;
            columnDescription.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Type;
            columnDescription.Width = 95;

            grid.Columns[DataTable.Advanced.Columns.ValidValuesString].Visible = false;
        }

        /// <summary>
        /// Builds one row per property setter of IChartOfAccounts, found by reflection as methods
        /// named "set_…" and sorted by name. Remove(0, 4) strips the "set_" prefix, so "set_Name"
        /// becomes "Name". Every row starts with Change "N".
        /// </summary>
        private static void PopulateAdvancedGrid(B1Form eventForm)
        {
            SBO.UI.FormItems.B1DataTable dataTable = eventForm.DataTables[DataTable.Advanced.Uid];

            var properties = typeof(IChartOfAccounts).GetMethods().Where(x => x.Name.StartsWith("set_")).OrderBy(x => x.Name).ToArray();
            dataTable.Rows.Add(properties.Length);

            int rowIndex = 0;
            foreach (var propertyInfo in properties)
            {
                dataTable.SetValue(DataTable.Advanced.Columns.Change, rowIndex, "N");
                dataTable.SetValue(DataTable.Advanced.Columns.Property, rowIndex, propertyInfo.Name.Remove(0, 4));

                var parameters = propertyInfo.GetParameters();
                // Only setters with exactly one parameter get a type description; setters with
                // more parameters keep an empty description and no valid values.
                if (parameters.Length == 1)
                {
                    Type parameterType = parameters[0].ParameterType;

                    if (parameterType.IsEnum)
                    {
                        // Enum names are joined with "|" into the hidden column; ChooseValue
                        // splits them back and ValidateAndSetChangedOnAdvancedGrid checks typed
                        // values against them.
                        dataTable.SetValue(DataTable.Advanced.Columns.ValidValuesString, rowIndex, string.Join("|", Enum.GetNames(parameterType)));
                        dataTable.SetValue(DataTable.Advanced.Columns.Description, rowIndex, "Dbl. click to choose");
                    }
                    else if (parameterType == typeof(int))
                    {
                        dataTable.SetValue(DataTable.Advanced.Columns.Description, rowIndex, "Integer");
                    }
                    else if (parameterType == typeof(double))
                    {
                        dataTable.SetValue(DataTable.Advanced.Columns.Description, rowIndex, "Double (x.xx)");
                    }
                    else if (parameterType == typeof(DateTime))
                    {
                        dataTable.SetValue(DataTable.Advanced.Columns.Description, rowIndex, "Date (yyyy-MM-dd)");
                    }
                    else
                    {
                        dataTable.SetValue(DataTable.Advanced.Columns.Description, rowIndex, "String");
                    }
                    
                }
                rowIndex++;
            }

            FormatAdvancedGrid(eventForm);
        }

        /// <summary>
        /// Collects the settings for one update run from the header and details panes, the UDF grid
        /// and the advanced grid, plus the use-transactions flag. Returns null when the user
        /// declines a UDF warning, so callers must check for null before updating.
        /// </summary>
        public static GlAccountSettings GetSettings(B1Form eventForm)
        {
            GlAccountSettingsHeader settingsHeader = GetHeaderSettings(eventForm);
            GlAccountSettingsDetails settingsDetails = GetDetailsSettings(eventForm);
            ManagerSettingsUdf udf = GetChangedUdfs(eventForm);
            if (udf == null)
            {
                return null;
            }
            SettingsAdvanced settingsAdvanced = GetChangedAdvancedProperties(eventForm);

            bool useTransactions = eventForm.UserDatasources[UserDataSource.UseTransactions].ValueAsBoolean;

            return new GlAccountSettings(settingsHeader, settingsDetails, settingsAdvanced, udf, useTransactions);
        }

        /// <summary>
        /// Reads the category source, category and budget-relevance values from their user data
        /// sources.
        /// </summary>
        private static GlAccountSettingsDetails GetDetailsSettings(B1Form eventForm)
        {
            return new GlAccountSettingsDetails(
                eventForm.UserDatasources[UserDataSource.CategorySource].ValueAsString,
                eventForm.UserDatasources[UserDataSource.Category].ValueAsInteger,
                eventForm.UserDatasources[UserDataSource.RelevantToBudget].ValueAsInteger);
        }

        /// <summary>
        /// Reads the header pane values, including the project code together with its change flag,
        /// so an empty project can be told apart from an unchanged one.
        /// </summary>
        private static GlAccountSettingsHeader GetHeaderSettings(B1Form eventForm)
        {
            return new GlAccountSettingsHeader(
                eventForm.UserDatasources[UserDataSource.Confidential].ValueAsInteger, 
                eventForm.UserDatasources[UserDataSource.AccountType].ValueAsInteger,
                eventForm.UserDatasources[UserDataSource.Project].ValueAsString,
                eventForm.UserDatasources[UserDataSource.ProjectChange].ValueAsBoolean,
                eventForm.UserDatasources[UserDataSource.Dimension1].ValueAsString,
                eventForm.UserDatasources[UserDataSource.Dimension2].ValueAsString,
                eventForm.UserDatasources[UserDataSource.Dimension3].ValueAsString,
                eventForm.UserDatasources[UserDataSource.Dimension4].ValueAsString,
                eventForm.UserDatasources[UserDataSource.Dimension5].ValueAsString);
        }

        /// <summary>
        /// Returns only advanced rows flagged as changed, as property name and raw value text; an
        /// untouched grid yields an empty list.
        /// </summary>
        private static SettingsAdvanced GetChangedAdvancedProperties(B1Form eventForm)
        {
            List<AdvancedProperty>    advancedPropertyItems = new List<AdvancedProperty>();
            SBO.UI.FormItems.B1DataTable dataTable              = eventForm.DataTables[DataTable.Advanced.Uid];
            int                       numberOfAttributes    = dataTable.Rows.Count;
            for (int i = 0; i < numberOfAttributes; i++)
            {
                if (dataTable.GetValueAsBoolean(DataTable.Advanced.Columns.Change, i))
                {
                    string property = dataTable.GetValueAsString(DataTable.Advanced.Columns.Property, i);
                    string value = dataTable.GetValueAsString(DataTable.Advanced.Columns.Value, i);
                    advancedPropertyItems.Add(new AdvancedProperty(property, value));
                }
            }

            return new SettingsAdvanced(advancedPropertyItems);
        }

        /// <summary>
        /// Builds a Udf object for each UDF row flagged as changed, restoring its metadata from the
        /// hidden columns, then checks each value against the UDF's valid values if it has any.
        /// </summary>
        private static ManagerSettingsUdf GetChangedUdfs(B1Form eventForm)
        {
            List<UdfHelper.Udf> udfItems  = new List<UdfHelper.Udf>();
            SBO.UI.FormItems.B1DataTable dataTable     = eventForm.DataTables[DataTable.Udf.Uid];
            int           noOfUdfs      = dataTable.Rows.Count;

            for (int index = 0; index < noOfUdfs; index++)
            {
                if (dataTable.GetValueAsBoolean(DataTable.Udf.Columns.Change, index))
                {
                    string table       = dataTable.GetValueAsString(DataTable.Udf.Columns.Table, index);
                    int    fieldId     = dataTable.GetValueAsInteger(DataTable.Udf.Columns.Id, index);
                    string alias       = dataTable.GetValueAsString(DataTable.Udf.Columns.Alias, index);
                    string description = dataTable.GetValueAsString(DataTable.Udf.Columns.Description, index);
                    string type        = dataTable.GetValueAsString(DataTable.Udf.Columns.Type, index);
                    string editType    = dataTable.GetValueAsString(DataTable.Udf.Columns.EditType, index);
                    int    sizeId      = dataTable.GetValueAsInteger(DataTable.Udf.Columns.SizeId, index);
                    string linkedTable = dataTable.GetValueAsString(DataTable.Udf.Columns.LinkedTable, index);
                    string value       = dataTable.GetValueAsString(DataTable.Udf.Columns.Value, index);

                    udfItems.Add(new UdfHelper.Udf(table, fieldId, alias, description, type, editType, sizeId, linkedTable, true, value, string.Empty));
                }
            }

            ManagerSettingsUdf result = new ManagerSettingsUdf(udfItems);

            // Each changed UDF that has a list of valid values is checked against that list. An
            // unknown value prompts once per UDF. Declining stops further prompts and returns
            // null, so no update is run.
            foreach (UdfHelper.Udf udf in result.Udfs)
            {

                Dictionary<string, string> validValues = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);
                if (validValues.Count == 0)
                {
                    continue;
                }
                if (validValues.ContainsKey(udf.Value))
                {
                    continue;
                }

                if (!Notification.Prompt(string.Format(LRF.Translation.SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, udf.Alias, udf.Value)))
                {
                    return null;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the ticked rows of the accounts grid in data table order, using the hidden plain
        /// account number together with the formatted number and name; an empty list means nothing
        /// is ticked.
        /// </summary>
        public static List<GlAccountGridObject> GetSelectedAccounts(B1Form eventForm)
        {
            List<GlAccountGridObject> accounts = new List<GlAccountGridObject>();

            foreach (B1DataRow row in eventForm.DataTables[DataTable.GlAccount.Uid].Rows)
            {
                if (row.GetValueAsBoolean(DataTable.GlAccount.Columns.Select))
                {
                    string account = row.GetValueAsString(DataTable.GlAccount.Columns.Account);
                    string accountFormatted = row.GetValueAsString(DataTable.GlAccount.Columns.AccountFormatted);
                    string name = row.GetValueAsString(DataTable.GlAccount.Columns.Name);
                    accounts.Add(new GlAccountGridObject(account, accountFormatted, name));
                }
            }

            return accounts;
        }

        /// <summary>
        /// Adds an entry with an empty key and the bracketed "Remove value" text unless an empty
        /// key is already there. The passed dictionary itself is changed and returned, so OpenForm
        /// can wrap each dimension's rule list in one call.
        /// </summary>
        private static Dictionary<string, string> AddRemoveValueToValidValues(Dictionary<string, string> validValues)
        {
            if (!validValues.ContainsKey(string.Empty))
            {
                validValues.Add(string.Empty, string.Format("[{0}]", LRF.Translation.RemoveValue));
            }

            return validValues;
        }

        /// <summary>
        /// Saves the condition SQL under the typed name. Both SQL and name are required. If the
        /// name equals the selected condition's description, ignoring case, the selected condition
        /// is updated; otherwise a new condition is added. Example: selected "Assets", typed
        /// "ASSETS" updates it; typed "Assets 2" adds a new one.
        /// </summary>
        private static void AddOrUpdateCondition(B1Form eventForm)
        {
            string sqlString = eventForm.UserDatasources[UserDataSource.ConditionSql].ValueAsString;
            string conditionName = eventForm.UserDatasources[UserDataSource.ConditionName].ValueAsString;
            string selectedCondition = eventForm.UserDatasources[UserDataSource.SavedCondition].ValueAsString;
            string condition = eventForm.ComboBoxes[ComboBox.SavedConditions].SelectedDescription;

            if (string.IsNullOrEmpty(sqlString))
            {
                Notification.StatusbarWarning(LRF.Translation.NoSQLEntered);
                return;
            }

            if (string.IsNullOrEmpty(conditionName))
            {
                Notification.StatusbarWarning(LRF.Translation.NoNameEntered);
                return;
            }

            if (conditionName.ToUpperInvariant() == condition.ToUpperInvariant())
            {
                // The update keeps the selected condition's key and description and stores the
                // current SQL; the same "1" is passed here as when the list is loaded in
                // ClearAndFillSavedConditions.
                ConditionController.UpdateCondition(new Condition(selectedCondition, condition, "1", sqlString));
                Notification.StatusbarSuccess(LRF.Translation.ConditionUpdated);
                ClearConditionFields(eventForm);
                return;
            }
           

            // A new condition has no key yet and is added through the user table
            // "BOY_81_CONDITION".
            Condition newCondition = new Condition(null, conditionName, "1", sqlString);
            var userTable = new B1UserTable("BOY_81_CONDITION");

            ConditionController.AddCondition(ref userTable, newCondition);
            Notification.StatusbarSuccess(LRF.Translation.ConditionAdded);
            ClearConditionFields(eventForm);
        }

        /// <summary>
        /// Reloads the saved condition list and empties the SQL and name fields, so after a save or
        /// delete the next Save starts as a new condition.
        /// </summary>
        public static void ClearConditionFields(B1Form eventForm)
        {
            ClearAndFillSavedConditions(eventForm);
            eventForm.UserDatasources[UserDataSource.ConditionSql].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.ConditionName].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Clears the combo before loading it, so repeated calls do not duplicate entries.
        /// </summary>
        private static void ClearAndFillSavedConditions(B1Form eventForm)
        {
            eventForm.ComboBoxes[ComboBox.SavedConditions].Clear();
            eventForm.ComboBoxes[ComboBox.SavedConditions].SetValidValues(ConditionController.GetConditionsAsValidValues("1"));
        }

        /// <summary>
        /// Resets header, details, UDF and advanced values and unticks use-transactions under one
        /// freeze, released in finally; the account search and its ticks are left as they are.
        /// </summary>
        private static void ResetAllSelectedSettings(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                ResetHeaderSettings(eventForm);
                ResetDetailsSettings(eventForm);
                ResetUdfSettings(eventForm);
                ResetAdvancedSettings(eventForm);
                eventForm.CheckBoxes[CheckBox.UseTransactions].SetDatasourceValue("N");
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Puts the header combos back to -999 or "X" and clears the project with its change flag.
        /// </summary>
        private static void ResetHeaderSettings(B1Form eventForm)
        {
            ComboBoxCollection comboBoxes = eventForm.ComboBoxes;
            comboBoxes[ComboBox.Confidential].SetDatasourceValue(-999);
            comboBoxes[ComboBox.AccountType].SetDatasourceValue(-999);
            comboBoxes[ComboBox.Dimension1].SetDatasourceValue("X");
            comboBoxes[ComboBox.Dimension2].SetDatasourceValue("X");
            comboBoxes[ComboBox.Dimension3].SetDatasourceValue("X");
            comboBoxes[ComboBox.Dimension4].SetDatasourceValue("X");
            comboBoxes[ComboBox.Dimension5].SetDatasourceValue("X");
            eventForm.UserDatasources[UserDataSource.Project].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.ProjectChange].ValueAsBoolean = false;
        }

        /// <summary>
        /// Empties the category source and puts category and budget relevance back to -999.
        /// </summary>
        private static void ResetDetailsSettings(B1Form eventForm)
        {
            ComboBoxCollection comboBoxes = eventForm.ComboBoxes;
            comboBoxes[ComboBox.CategorySource].SetDatasourceValue(string.Empty);
            comboBoxes[ComboBox.Category].SetDatasourceValue(-999);
            comboBoxes[ComboBox.RelevantToBudget].SetDatasourceValue(-999);
        }

        /// <summary>
        /// Clears every advanced value and sets its flag to "N", so GetChangedAdvancedProperties
        /// returns nothing until the user edits again.
        /// </summary>
        private static void ResetAdvancedSettings(B1Form eventForm)
        {
            SBO.UI.FormItems.B1DataTable dataTable = eventForm.DataTables[DataTable.Advanced.Uid];
            int rows = dataTable.Rows.Count;

            for (int index = 0; index < rows; index++)
            {
                dataTable.SetValue(DataTable.Advanced.Columns.Change, index, "N");
                dataTable.SetValue(DataTable.Advanced.Columns.Value, index, string.Empty);
            }
        }

        /// <summary>
        /// Clears every UDF value and sets its flag to "N", so GetChangedUdfs returns nothing until
        /// the user edits again.
        /// </summary>
        private static void ResetUdfSettings(B1Form eventForm)
        {
            SBO.UI.FormItems.B1DataTable dataTable = eventForm.DataTables[DataTable.Udf.Uid];
            int rows = dataTable.Rows.Count;
            for (int index = 0; index < rows; index++)
            {
                dataTable.SetValue(DataTable.Udf.Columns.Change, index, "N");
                dataTable.SetValue(DataTable.Udf.Columns.Value, index, string.Empty);
            }
        }

        /// <summary>
        /// Gets the form from DesignForm and fills all lists and grids while frozen. The order
        /// matters: the drawer list must be loaded before its first entry is selected, and the
        /// category combo is set up empty before PopulateCategoryComboBox fills it for source "X".
        /// </summary>
        private static void OpenForm()
        {
            B1Form eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                // Drawer
                eventForm.ComboBoxes[ComboBox.Drawer].ExpandType = BoExpandType.et_ValueDescription;
                PopulateAcccountDrawer(eventForm);
                eventForm.ComboBoxes[ComboBox.Drawer].SelectByIndex(0);

                // Conditions
                eventForm.ComboBoxes[ComboBox.SavedConditions].ExpandType = BoExpandType.et_ValueDescription;
                ClearAndFillSavedConditions(eventForm);
                
                // Header
                Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, ComboBox.Confidential);
                Module.PopulateComboBoxAsInteger(eventForm, ComboBox.AccountType, GlAccountTypeController.ValidValues(), true);
                // Each dimension list gets the extra empty "Remove value" entry from
                // AddRemoveValueToValidValues, unlike the account type list.
                Module.PopulateComboBoxAsString(eventForm, ComboBox.Dimension1, AddRemoveValueToValidValues(ValidValuesHelper.Common.GetDistributionRuleForDimension(1)), false); // Dimension 1         
                Module.PopulateComboBoxAsString(eventForm, ComboBox.Dimension2, AddRemoveValueToValidValues(ValidValuesHelper.Common.GetDistributionRuleForDimension(2)), false); // Dimension 2
                Module.PopulateComboBoxAsString(eventForm, ComboBox.Dimension3, AddRemoveValueToValidValues(ValidValuesHelper.Common.GetDistributionRuleForDimension(3)), false); // Dimension 3
                Module.PopulateComboBoxAsString(eventForm, ComboBox.Dimension4, AddRemoveValueToValidValues(ValidValuesHelper.Common.GetDistributionRuleForDimension(4)), false); // Dimension 4
                Module.PopulateComboBoxAsString(eventForm, ComboBox.Dimension5, AddRemoveValueToValidValues(ValidValuesHelper.Common.GetDistributionRuleForDimension(5)), false); // Dimension 5

                // Details
                eventForm.ComboBoxes[ComboBox.CategorySource].SetValidValues(ValidValuesHelper.Common.GetGlAccountCategorySourceAsValidValues(true), true);
                eventForm.ComboBoxes[ComboBox.CategorySource].ExpandType = BoExpandType.et_ValueDescription;
                Module.PopulateComboBoxAsInteger(eventForm, ComboBox.Category, new Dictionary<string, string>(), true);
                PopulateCategoryComboBox(eventForm, "X");
                Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, ComboBox.RelevantToBudget);

                // Udf
                PopulateUdfGrid(eventForm);
                FormatGlAccountGrid(eventForm);

                // Advanced
                PopulateAdvancedGrid(eventForm);

                // Clicking the Header folder, UID "BOY_F1_1", makes the header pane the visible
                // one when the form opens.
                eventForm.Folders[Folder.FolderPrefix + "_" + PaneLevel.Header].Click();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form loaded from stored XML when GetFromXml finds one; otherwise builds the
        /// data tables, grids, data sources and controls, places them, sets the tab order and calls
        /// SaveToXML before returning.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm != null)
            {
                return eventForm;
            }

            eventForm = new B1Form(LRF.Translation.GlAccountDataManager, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 1000, 540, false);

            #region GL Accounts grid

            SBO.UI.FormItems.B1DataTable dtGlAccounts  = eventForm.DataTables.Add(DataTable.GlAccount.Uid);
            // The Select column holds a one-character Y/N value that backs the grid's check box
            // column.
            dtGlAccounts.Columns.Add(DataTable.GlAccount.Columns.Select, BoFieldsType.ft_AlphaNumeric, 1);
            dtGlAccounts.Columns.Add(DataTable.GlAccount.Columns.AccountFormatted, BoFieldsType.ft_Text, 254);
            dtGlAccounts.Columns.Add(DataTable.GlAccount.Columns.Account, BoFieldsType.ft_Text, 254);
            dtGlAccounts.Columns.Add(DataTable.GlAccount.Columns.Name, BoFieldsType.ft_Text, 254);

            B1Grid gridAccounts = eventForm.Grids.Add(Grid.GlAccount, dtGlAccounts, 0, 350, 420, BoMatrixSelect.ms_Auto);

            #endregion GL Accounts grid

            #region Udf grid

            SBO.UI.FormItems.B1DataTable dtUdf = eventForm.DataTables.Add(DataTable.Udf.Uid);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Alias, BoFieldsType.ft_AlphaNumeric, 20);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);
            // Value is free text up to 254 characters; the hidden metadata columns follow and are
            // only read back in GetChangedUdfs.
            dtUdf.Columns.Add(DataTable.Udf.Columns.Value, BoFieldsType.ft_Text, 254);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Table, BoFieldsType.ft_AlphaNumeric, 20);
            dtUdf.Columns.Add(DataTable.Udf.Columns.EditType, BoFieldsType.ft_AlphaNumeric, 20);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Id, BoFieldsType.ft_Integer, 11);
            dtUdf.Columns.Add(DataTable.Udf.Columns.LinkedTable, BoFieldsType.ft_AlphaNumeric, 20);
            dtUdf.Columns.Add(DataTable.Udf.Columns.SizeId, BoFieldsType.ft_Integer, 11);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Type, BoFieldsType.ft_AlphaNumeric, 20);

            B1Grid grid = eventForm.Grids.AddToPane(PaneLevel.Udf, Grid.Udf, dtUdf, 525, 360, BoMatrixSelect.ms_None);

            #endregion

            #region Advanced grid

            SBO.UI.FormItems.B1DataTable dtAdvanced = eventForm.DataTables.Add(DataTable.Advanced.Uid);
            dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);
            dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Property, BoFieldsType.ft_AlphaNumeric, 254);
            dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
            dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Value, BoFieldsType.ft_Text, 254);
            // The valid-values string is limited to 254 characters like the other text columns.
            dtAdvanced.Columns.Add(DataTable.Advanced.Columns.ValidValuesString, BoFieldsType.ft_Text, 254);

            B1Grid gridAdvanced = eventForm.Grids.AddToPane(PaneLevel.Advanced, Grid.Advanced, dtAdvanced, 525, 360, BoMatrixSelect.ms_None);

            #endregion

            // The project choose-from-list; SelectProject reads "PrjCode" from its selected
            // objects.
            eventForm.ChooseFromLists.Add(ChooseFromList.Project, "63");

            #region User data sources

            eventForm.UserDatasources.Add(UserDataSource.Drawer, BoDataType.dt_SHORT_TEXT, 30);
            eventForm.UserDatasources.Add(UserDataSource.SavedCondition, BoDataType.dt_SHORT_TEXT, 50);
            eventForm.UserDatasources.Add(UserDataSource.ConditionName, BoDataType.dt_SHORT_TEXT, 50);
            eventForm.UserDatasources.Add(UserDataSource.ConditionSql, BoDataType.dt_LONG_TEXT);
            eventForm.UserDatasources.Add(UserDataSource.Level, BoDataType.dt_SHORT_TEXT, 30);
            
            eventForm.UserDatasources.Add(UserDataSource.Confidential, BoDataType.dt_SHORT_NUMBER);
            eventForm.UserDatasources.Add(UserDataSource.AccountType, BoDataType.dt_SHORT_NUMBER);
            eventForm.UserDatasources.Add(UserDataSource.Project, BoDataType.dt_SHORT_TEXT, 30);
            eventForm.UserDatasources.Add(UserDataSource.Dimension1, BoDataType.dt_SHORT_TEXT, 8);
            eventForm.UserDatasources.Add(UserDataSource.Dimension2, BoDataType.dt_SHORT_TEXT, 8);
            eventForm.UserDatasources.Add(UserDataSource.Dimension3, BoDataType.dt_SHORT_TEXT, 8);
            eventForm.UserDatasources.Add(UserDataSource.Dimension4, BoDataType.dt_SHORT_TEXT, 8);
            eventForm.UserDatasources.Add(UserDataSource.Dimension5, BoDataType.dt_SHORT_TEXT, 8);

            eventForm.UserDatasources.Add(UserDataSource.Category, BoDataType.dt_SHORT_TEXT, 50);
            eventForm.UserDatasources.Add(UserDataSource.CategorySource, BoDataType.dt_SHORT_TEXT, 50);
            eventForm.UserDatasources.Add(UserDataSource.RelevantToBudget, BoDataType.dt_SHORT_NUMBER);

            // Both one-character sources back check boxes and are read as booleans in GetSettings
            // and GetHeaderSettings.
            eventForm.UserDatasources.Add(UserDataSource.UseTransactions, BoDataType.dt_SHORT_TEXT, 1);
            eventForm.UserDatasources.Add(UserDataSource.ProjectChange, BoDataType.dt_SHORT_TEXT, 1);

            #endregion

            #region Static texts

            B1StaticText staticTextDrawer             = eventForm.StaticTexts.Add(StaticText.Drawer, LRF.Translation.Drawer);
            B1StaticText staticTextSavedConditions    = eventForm.StaticTexts.Add(StaticText.SavedConditions, LRF.Translation.SavedConditions);
            B1StaticText staticTextLevel              = eventForm.StaticTexts.Add(StaticText.Level, LRF.Translation.Level);
            B1StaticText staticTextConditionSql       = eventForm.StaticTexts.Add(StaticText.ConditionSql, LRF.Translation.ConditionSql);
            B1StaticText staticTextNoOfAccounts       = eventForm.StaticTexts.Add(StaticText.NoOfAccounts, string.Format(LRF.Translation.XResults, 0), 200);

            B1StaticText staticTextConfidential       = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.Confidential, LRF.Translation.Confidential, 200);
            B1StaticText staticTextAccountType        = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.AccountType, LRF.Translation.AccountType, 200);
            B1StaticText staticTextProject            = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.Project, LRF.Translation.Project, 179);
            B1StaticText staticTextDimensionOne       = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.Dimension1, LRF.Translation.Dimension1, 200);
            B1StaticText staticTextDimensionTwo       = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.Dimension2, LRF.Translation.Dimension2, 200);
            B1StaticText staticTextDimensionThree     = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.Dimension3, LRF.Translation.Dimension3, 200);
            B1StaticText staticTextDimensionFour      = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.Dimension4, LRF.Translation.Dimension4, 200);
            B1StaticText staticTextDimensionFive      = eventForm.StaticTexts.AddToPane(PaneLevel.Header, StaticText.Dimension5, LRF.Translation.Dimension5, 200);
            
            B1StaticText staticTextCategory           = eventForm.StaticTexts.AddToPane(PaneLevel.Details, StaticText.Category, LRF.Translation.Category, 200);
            B1StaticText staticTextRelevantToBudget   = eventForm.StaticTexts.AddToPane(PaneLevel.Details, StaticText.RelevantToBudget, LRF.Translation.RelevantToBudget, 200);

            // The tips on the UDF and advanced panes are shown in maroon beneath their grids.
            B1StaticText staticTextUdfUsePropertyTip  = eventForm.StaticTexts.AddToPane(PaneLevel.Udf, StaticText.UdfTipUdfUseProperty, LRF.Translation.TipUseProperty, 525);
            staticTextUdfUsePropertyTip.ForeColorEx = System.Drawing.Color.Maroon;
            B1StaticText staticTextUdfUseSqlTip       = eventForm.StaticTexts.AddToPane(PaneLevel.Udf, StaticText.UdfTipUdfUseSql, LRF.Translation.TipUseSql, 525);
            staticTextUdfUseSqlTip.ForeColorEx      = System.Drawing.Color.Maroon;

            B1StaticText staticTextAdvancedUsePropertyTip = eventForm.StaticTexts.AddToPane(PaneLevel.Advanced, StaticText.AdvancedTipUdfUseProperty, LRF.Translation.TipUseProperty, 525);
            staticTextAdvancedUsePropertyTip.ForeColorEx = System.Drawing.Color.Maroon;
            B1StaticText staticTextAdvancedUseSqlTip = eventForm.StaticTexts.AddToPane(PaneLevel.Advanced, StaticText.AdvancedTipUdfUseSql, LRF.Translation.TipUseSql, 525);
            staticTextAdvancedUseSqlTip.ForeColorEx = System.Drawing.Color.Maroon;

            #endregion

            #region Combo boxes

            // Each combo is bound to its user data source here; the handlers read those sources
            // instead of the combos.
            B1ComboBox comboBoxDrawer = eventForm.ComboBoxes.Add(ComboBox.Drawer, true, UserDataSource.Drawer, 200);
            B1ComboBox comboBoxSavedConditions = eventForm.ComboBoxes.Add(ComboBox.SavedConditions, true, UserDataSource.SavedCondition, 200);
            B1ComboBox comboBoxLevel = eventForm.ComboBoxes.Add(ComboBox.Level, true, UserDataSource.Level, 200);

            B1ComboBox comboBoxConfidential = eventForm.ComboBoxes.AddToPane(PaneLevel.Header, ComboBox.Confidential, true, UserDataSource.Confidential, 250);
            B1ComboBox comboBoxAccountType = eventForm.ComboBoxes.AddToPane(PaneLevel.Header, ComboBox.AccountType, true, UserDataSource.AccountType, 250);
            B1ComboBox comboBoxDimensionOne = eventForm.ComboBoxes.AddToPane(PaneLevel.Header, ComboBox.Dimension1, true, UserDataSource.Dimension1, 250);
            B1ComboBox comboBoxDimensionTwo = eventForm.ComboBoxes.AddToPane(PaneLevel.Header, ComboBox.Dimension2, true, UserDataSource.Dimension2, 250);
            B1ComboBox comboBoxDimensionThree = eventForm.ComboBoxes.AddToPane(PaneLevel.Header, ComboBox.Dimension3, true, UserDataSource.Dimension3, 250);
            B1ComboBox comboBoxDimensionFour = eventForm.ComboBoxes.AddToPane(PaneLevel.Header, ComboBox.Dimension4, true, UserDataSource.Dimension4, 250);
            B1ComboBox comboBoxDimensionFive = eventForm.ComboBoxes.AddToPane(PaneLevel.Header, ComboBox.Dimension5, true, UserDataSource.Dimension5, 250);
        
            B1ComboBox comboBoxCategory = eventForm.ComboBoxes.AddToPane(PaneLevel.Details, ComboBox.Category, true, UserDataSource.Category, 250);
            B1ComboBox comboBoxCategorySource = eventForm.ComboBoxes.AddToPane(PaneLevel.Details, ComboBox.CategorySource, true, UserDataSource.CategorySource, 80);
            B1ComboBox comboBoxRelevantToBudget = eventForm.ComboBoxes.AddToPane(PaneLevel.Details, ComboBox.RelevantToBudget, true, UserDataSource.RelevantToBudget, 250);

            #endregion

            #region Edit texts

            B1EditText editTextConditionName = eventForm.EditTexts.Add(EditText.ConditionName, "EditTextSavedConditions", UserDataSource.ConditionName, 200);
            B1EditText editTextConditionSql = eventForm.EditTexts.Add(EditText.ConditionSql, "EditTextConditioinsSql", UserDataSource.ConditionSql, 401);

            B1EditText editTextProject     = eventForm.EditTexts.AddToPane(PaneLevel.Header, EditText.Project, SBO.QuariFen.LRF.SboTranslation.Project, UserDataSource.Project, 250);
            // Links the project edit text to its choose-from-list on the PrjCode field.
            editTextProject.SetChooseFromList(ChooseFromList.Project, "PrjCode");

            #endregion

            #region Buttons

            B1Button saveCondition = eventForm.Buttons.Add(Button.SaveCondition, LRF.Translation.SaveCondition, 80, 14);
            B1Button deleteCondition = eventForm.Buttons.Add(Button.DeleteCondition, LRF.Translation.DeleteCondition, 80, 14);
            B1Button find = eventForm.Buttons.Add(Button.Find, LRF.Translation.Find, 60, 30);
            B1Button execute = eventForm.Buttons.Add(Button.Execute, LRF.Translation.Execute);
            eventForm.Buttons.AddBottomRight(Button.ResetSettings, LRF.Translation.ResetAllSelectedSettings, 150);
            B1Button importFromFile = eventForm.Buttons.AddToPane(PaneLevel.ImportExport, Button.Import, LRF.Translation.Import, 250);
            B1Button exportFromFile = eventForm.Buttons.AddToPane(PaneLevel.ImportExport, Button.Export, LRF.Translation.Export, 250);

            #endregion

            #region Check boxes

            B1CheckBox useTransactions = eventForm.CheckBoxes.Add(CheckBox.UseTransactions, LRF.Translation.UseTransactionsRollbackIfOneOrMoreFails, UserDataSource.UseTransactions, 400);
            B1CheckBox projectChange   = eventForm.CheckBoxes.AddToPane(PaneLevel.Header, CheckBox.Project, string.Empty, UserDataSource.ProjectChange, 20);

            #endregion

            #region Tab

            Dictionary<int, string> folderNames = new Dictionary<int, string>();
            folderNames.Add(PaneLevel.Header, LRF.Translation.Header);
            folderNames.Add(PaneLevel.Details, LRF.Translation.Details);
            folderNames.Add(PaneLevel.Udf, LRF.Translation.UDF);
            folderNames.Add(PaneLevel.Advanced, LRF.Translation.Advanced);

            // Creates one folder per entry of folderNames and returns the rectangle that the pane
            // items are placed in below.
            B1Rectangle rectangle = eventForm.Folders.AddRangeEx(Folder.FolderPrefix, folderNames, 615, 398, 360, 40);

            #endregion

            #region Placement

            staticTextDrawer.Move(5, 5);
            // Lays out the search area in rows starting from the drawer label; the condition name,
            // save, delete and Find controls are then placed relative to these items.
            eventForm.PlaceItems(4, true, staticTextDrawer, comboBoxDrawer, staticTextSavedConditions, comboBoxSavedConditions, staticTextLevel, comboBoxLevel, staticTextConditionSql, editTextConditionSql);
            editTextConditionName.PlaceRightTo(comboBoxSavedConditions, 1);
            saveCondition.PlaceRightTo(editTextConditionName, 1);
            deleteCondition.PlaceBelow(saveCondition, 1);
            find.PlaceRightTo(saveCondition);
            staticTextNoOfAccounts.PlaceBelow(staticTextLevel);
            gridAccounts.PlaceBelow(staticTextNoOfAccounts);

            // Header pane items go in two columns; the project edit text is placed right of the
            // project change check box.
            rectangle.PlaceItems(2, true, staticTextConfidential, comboBoxConfidential, staticTextAccountType, comboBoxAccountType, staticTextProject, projectChange, staticTextDimensionOne, comboBoxDimensionOne, staticTextDimensionTwo, comboBoxDimensionTwo, staticTextDimensionThree, comboBoxDimensionThree, staticTextDimensionFour, comboBoxDimensionFour, staticTextDimensionFive, comboBoxDimensionFive);
            editTextProject.PlaceRightTo(projectChange, 1);

            rectangle.PlaceItems(2, true, staticTextCategory, comboBoxCategory, staticTextRelevantToBudget, comboBoxRelevantToBudget);
            comboBoxCategorySource.PlaceLeftTo(comboBoxCategory);

            rectangle.PlaceItems(1, false, importFromFile, exportFromFile);


            // Udf
            rectangle.PlaceItems(1, false, grid);
            staticTextUdfUsePropertyTip.PlaceBelow(grid);
            staticTextUdfUseSqlTip.PlaceBelow(staticTextUdfUsePropertyTip);

            // Advanced
            rectangle.PlaceItems(1, false, gridAdvanced);
            staticTextAdvancedUsePropertyTip.PlaceBelow(gridAdvanced);
            staticTextAdvancedUseSqlTip.PlaceBelow(staticTextAdvancedUsePropertyTip);

            // Execute and the use-transactions check box are placed on either side of the cancel
            // button.
            B1Button cancel = eventForm.Buttons.AddCancel();
            execute.PlaceLeftTo(cancel);
            useTransactions.PlaceRightTo(cancel);

            #endregion

            eventForm.SetTabOrder(comboBoxDrawer,
                                    comboBoxLevel,
                                    comboBoxSavedConditions,
                                    editTextConditionName,
                                    editTextConditionSql,
                                    comboBoxConfidential,
                                    comboBoxAccountType,
                                    editTextProject,
                                    comboBoxDimensionOne,
                                    comboBoxDimensionTwo,
                                    comboBoxDimensionThree,
                                    comboBoxDimensionFour,
                                    comboBoxDimensionFive,
                                    comboBoxCategorySource,
                                    comboBoxCategory,
                                    comboBoxRelevantToBudget);

            // Stores the built layout so later calls can load it through GetFromXml at the top of
            // this method.
            eventForm.SaveToXML();

            return eventForm;
        }

        /// <summary>
        /// Points the help request of this form to the shared master data managers topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "MasterDataManagers";
        }
    }
}
