/*
 * Lets users define the extra buttons that are added to other forms, one configuration per form
 * type. Header fields are bound to the @BOY_BUTTONS_EX datasource and one matrix line per button
 * to @BOY_BUTTONSL. EventItem, EventMenu, EventFormData and EventRightClick route B1 events to the
 * private handlers; DesignForm builds the layout and OpenForm opens it. Matrix edits must be
 * flushed to @BOY_BUTTONSL before that datasource is read or rewritten. After a successful add,
 * update or delete, the configuration cache and the add-on's event filter are rebuilt. The only
 * static state written here is TargetData, set just before a choose-from-list opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.Model;
using SAPbouiCOM;
using Shared;
using Shared.Control;
using Shared.Model;
using Elderix.Utilities;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Businesslogic.FormInfo;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ImportExportController = FunctionButtons.Control.ImportExportController;

namespace FunctionButtons.View
{
    /// <summary>
    /// Event adapter for the configuration form. Every override calls its base handler first and
    /// then acts only on events whose form type is FormType, except the SelectUsers calls, which
    /// get FormType and do that filtering themselves.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Serves as the form type of the created form, as the filter in every event handler, and
        /// as the key under which DesignForm loads and saves the form XML.
        /// </summary>
        public const string FormType = "BOY_BUTTON_CONFIG";

        /// <summary>
        /// Item UIDs of the form's buttons. Import, Export and SelectUsers are handled in
        /// EventItem; AddLine, RemoveLine, MoveUp and MoveDown act on the lines matrix.
        /// </summary>
        private struct Button
        {
            public const string Import = "BOY_35";
            public const string Export = "BOY_36";
            public const string SelectUsers = "BOY_57";
            public const string AddLine = "BOY_B1";
            public const string RemoveLine = "BOY_B2";
            public const string MoveUp = "BOY_B3";
            public const string MoveDown = "BOY_B4";
        }

        private struct Checkbox
        {
            public const string Active = "BOY_56";
        }

        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_40";
            public const string MultiButton = "BOY_CFL1";
        }

        private struct ComboBox
        {
            public const string Category = "BOY_CB1";
        }

        /// <summary>
        /// The only public UID group in this class; the other groups are private.
        /// </summary>
        public struct EditText
        {
            public const string Code = "BOY_18";
            public const string Description = "BOY_19";
            public const string FormWidth = "BOY_20";
            public const string ButtonWidth = "BOY_21";
            public const string FormHeight = "BOY_34";
            public const string Users = "BOY_54";
            public const string FormType = "BOY_55";
        }

        private struct Matrix
        {
            public struct Lines
            {
                public const string Uid = "BOY_M1";

                public struct Columns
                {
                    public const string Hash = "BOY_M1x";
                    public const string Caption = "BOY_M1a";
                    public const string ButtonUid = "BOY_M1b";
                    public const string ActiveInOkMode = "BOY_M1c";
                    public const string ActiveInAddMode = "BOY_M1d";
                    public const string ActiveInFindMode = "BOY_M1e";
                    public const string Function = "BOY_M1f";
                    public const string FormattedSearchTarget = "BOY_M1g";
                    public const string FormattedSearchTargetColumn = "BOY_M1h";
                    public const string FormattedSearchTargetIdentifier = "BOY_M1i";
                    public const string Arguments = "BOY_M1j";
                    public const string UniversalFunction = "BOY_M1k";
                    public const string MultiButton = "BOY_M1mb";
                    public const string Category = "BOY_M1o";
                }
            }
        }

        private struct RadioButton
        {
            public const string UserInclude = "BOY_52";
            public const string UserExclude = "BOY_53";
        }

        private struct StaticText
        {
            public const string Buttons = "BOY_S1";
            public const string Code = "BOY_1";
            public const string Description = "BOY_2";
            public const string Category = "BOY_S2";
            public const string FormWidth = "BOY_3";
            public const string ButtonWidth = "BOY_5";
            public const string FormHeight = "BOY_33";
            public const string FormTypeEx = "BOY_50";
            public const string Users = "BOY_51";
        }

        #endregion Constants

        #region Constructor

        /// <summary>
        /// Registers FormType as the adapter's DefinedFormType on the base class.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion Constructor

        #region Event Handling Methods

        #region EventItem

        /// <summary>
        /// Routes item events. The two calls at the top run for every event before the form type
        /// check, and SetupDefaultValues is passed as the callback to SetupLogInstanceOpen. The
        /// rest is an if chain: OK and Import each have guards that may return, and the else-if
        /// chain below runs at most one handler per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Passes the form type, matrix and "#" column so the helper can disable selecting that
            // column on this form's lines matrix.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);
            pVal.SetupLogInstanceOpen(FormType, "BOY_BUTTON_UDO_EX", eventForm, SetupDefaultValues);

            if (pVal.FormTypeEx == FormType)
            {
                // "1" is the standard OK/Add/Update button. Before the press takes effect in add
                // or update mode, the configuration is validated and the press can be cancelled
                // there.
                if (pVal.IsItemPressed("1", EventState.ebeHasNotHappened))
                {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        ValidateConfiguration(pVal, eventForm);
                        return;
                    }
                }

                // After the press has happened, AddUpdateConfiguration prepares the form for
                // another entry when it is in add mode.
                if (pVal.IsItemPressed("1", EventState.ebeHasHappened))
                {
                    AddUpdateConfiguration(pVal, eventForm);
                    return;
                }

                // This condition heads the else-if chain. Any event that matches it skips every
                // branch below, even when the form is not in update mode. So Import(eventForm)
                // only runs for an Import press this condition does not match.
                if (pVal.IsItemPressed(Button.Import, EventState.ebeHasNotHappened))
                {
                    if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        Notification.StatusbarError(LRF.Translation.YouCantImportWhileBeingInUpdateMode);
                        // Cancels the press, so importing is refused while the current
                        // configuration has unsaved changes.
                        pVal.BubbleEvent = false;

                        return;
                    }
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SelectUsers))
                {
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users, null, 0);
                }
                else if (pVal.BeforeAction && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate) && pVal.ItemUID == EditText.FormType && pVal.EventType == BoEventTypes.et_LOST_FOCUS && !pVal.InnerEvent && pVal.ItemChanged)
                {
                    SetFormTypeInformation(eventForm);
                }
                else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction, ChooseFromList.UniversalFunction))
                {
                    ChooseUniversalFunction(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.MultiButton, ChooseFromList.MultiButton))
                {
                    ChooseMultiButton(pVal, eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction))
                {
                    // The linked-button arrow in a line opens the universal function configuration
                    // for the code stored in that row's cell.
                    UniversalFunctions.View.ConfigurationForm.OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.Lines.Uid, Matrix.Lines.Columns.MultiButton))
                {
                    MultiButtonForm.OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction, ChooseFromList.UniversalFunction, EventState.ebeHasNotHappened))
                {
                    // Before the choose-from-list window opens, records the form, matrix, column
                    // and row it was opened from in a static property. The value stays there until
                    // the next such event replaces it.
                    HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.MultiButton, ChooseFromList.MultiButton, EventState.ebeHasNotHappened))
                {
                    HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.IsItemPressed(Button.AddLine))
                {
                    AddLine(pVal.IsFormModeOK, eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveLine))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.LostFocus(Matrix.Lines.Uid, Matrix.Lines.Columns.Caption))
                {
                    // Leaving a caption cell may append an empty line, so there is normally a
                    // blank line at the end for the next button.
                    AutoAddLineIfNeeded(pVal, eventForm);
                }
                else if (pVal.IsValidate(Matrix.Lines.Uid, Matrix.Lines.Columns.ButtonUid))
                {
                    ValidateButtonUid(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoveUp))
                {
                    MoveEntryUp(eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoveDown))
                {
                    MoveEntryDown(eventForm);
                }
            }
        }

        /// <summary>
        /// Moves the selected line one place down by swapping it with the next line in the
        /// datasource. RowIndex is 1-based, so the last line has RowIndex equal to VisualRowCount.
        /// </summary>
        private void MoveEntryDown(B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];

            B1MatrixRow selectedRow = matrix.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            if (selectedRow.RowIndex == matrix.VisualRowCount)
            {
                Notification.StatusbarWarning("Row is already last");
                return;
            }

            // With modifier 1 and row 3 selected, MoveUpOrDown swaps datasource offsets 3 and 2,
            // which are visual rows 4 and 3.
            MoveUpOrDown(eventForm, matrix, selectedRow, 1);

            // Selects the row the entry now sits in, so repeated clicks keep moving the same
            // entry.
            matrix.Rows.SelectedRows.Add(selectedRow.RowIndex + 1);
        }

        /// <summary>
        /// Mirror of MoveEntryDown. The first line (RowIndex 1) cannot move up, and the swap uses
        /// modifier -1.
        /// </summary>
        private void MoveEntryUp(B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];

            B1MatrixRow selectedRow = matrix.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            if (selectedRow.RowIndex == 1)
            {
                Notification.StatusbarWarning("Row is already the first");
                return;
            }

            // With row 3 selected this swaps datasource offsets 1 and 2, which are visual rows 2
            // and 3; row 2 is then selected.
            MoveUpOrDown(eventForm, matrix, selectedRow, -1);

            matrix.Rows.SelectedRows.Add(selectedRow.RowIndex - 1);
        }

        /// <summary>
        /// Swaps two adjacent lines through the datasource, not through the matrix cells.
        /// entryTwoIndex is the selected line's zero-based offset and entryOneIndex is its
        /// neighbour (modifier is +1 or -1). The form stays frozen until the using block ends.
        /// </summary>
        private static void MoveUpOrDown(B1Form eventForm, B1Matrix matrix, B1MatrixRow selectedRow, int modifier)
        {
            using (eventForm.Freeze())
            {
                // Writes pending matrix edits into @BOY_BUTTONSL first. Without this, the swap
                // would use the last loaded values and lose what the user just typed.
                matrix.FlushToDataSource();

                int entryOneIndex = selectedRow.RowIndex + modifier - 1;
                int entryTwoIndex = selectedRow.RowIndex - 1;

                B1DBDatasource datasource = eventForm.DBDatasources["@BOY_BUTTONSL"];

                // Both records are read into objects before either offset is overwritten. Reading
                // after the first FillFromObject would copy the same line into both places.
                ConfigurationButton entryOne = B1DBDatasource.ObjectGenerator<ConfigurationButton>.GetRecord(datasource, entryOneIndex);
                ConfigurationButton entryTwo = B1DBDatasource.ObjectGenerator<ConfigurationButton>.GetRecord(datasource, entryTwoIndex);

                // Each line is written to the other's offset. For selected row 3 moving up: the
                // record from offset 1 goes to offset 2, and the record from offset 2 goes to
                // offset 1.
                datasource.Offset = entryTwoIndex;
                datasource.FillFromObject(entryOne);

                datasource.Offset = entryOneIndex;
                datasource.FillFromObject(entryTwo);

                matrix.LoadFromDataSource();

                // Reordering changes data without a typed edit, so the form is switched to update
                // mode explicitly and the new order can be saved.
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Validates a typed button UID. Every row except the edited one is compared by its value
        /// in the ButtonUid column, and the event is cancelled on a failure.
        /// </summary>
        private void ValidateButtonUid(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            B1Column itemUidColumn = matrix.Columns[Matrix.Lines.Columns.ButtonUid];

            List<string> itemUid =
                matrix.Rows.Where(x => x.RowIndex != pVal.Row)
                    .Select(row => row.GetValueAsString(Matrix.Lines.Columns.ButtonUid))
                    .ToList();

            string value = itemUidColumn.GetValueAsString(pVal.Row);

            // The prefix check comes first: a value without the "BOY_99" prefix, an empty one
            // included, reports only the prefix error even if it is also a duplicate.
            if (!value.StartsWith("BOY_99"))
            {
                Notification.StatusbarError(LRF.Translation.ButtonUidNeedToStartWithBoy99AsPrefix);
                pVal.BubbleEvent = false;
            }
            else if (itemUid.Contains(value))
            {
                Notification.StatusbarError("This button id is already in use. Please choose another");
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Configures the lines matrix after the form is built or reopened. It enables arrow-key
        /// navigation and fills the function combo. The same category list is loaded into both the
        /// line column and the header combo, so header and lines offer identical choices.
        /// </summary>
        private static void SetupDefaultValues(B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];

            matrix.EnableArrowKey = true;
            AddFunctionTypes(matrix);
            Dictionary<string, string> categories = ConfigurationCategoriesController.GetCategoriesAsValidValues();
            matrix.Columns[Matrix.Lines.Columns.Category].SetValidValues(categories);
            eventForm.ComboBoxes[ComboBox.Category].SetValidValues(categories);
        }

        /// <summary>
        /// Appends a line, without moving focus, when the caption just left is not blank and the
        /// last row's caption is not blank either. Example with 3 rows: leaving row 3 with caption
        /// "Print" adds row 4. Leaving row 2 while row 3 is still empty adds nothing.
        /// </summary>
        private void AutoAddLineIfNeeded(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];

            B1Column captionColumn = matrix.Columns[Matrix.Lines.Columns.Caption];

            string thisRowValue = captionColumn.GetValueAsString(pVal.Row);

            string lastRowValue = captionColumn.GetValueAsString(matrix.VisualRowCount);

            if (!string.IsNullOrWhiteSpace(thisRowValue) && !string.IsNullOrWhiteSpace(lastRowValue))
            {
                AddLine(pVal.IsFormModeOK, eventForm, false);
            }
        }

        /// <summary>
        /// Runs before OK in add or update mode. It builds a Configuration from the datasources,
        /// shows any validation entries in a dialog, and cancels the save through BubbleEvent when
        /// they exist.
        /// </summary>
        private static void ValidateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            Configuration configuration = GetConfiguration(eventForm);

            ValidationResult result = ConfigurationController.ValidateConfiguration(configuration);

            bool bubbleEvent = true;

            if (result.HasEntries)
            {
                ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.Dialog, result);
                bubbleEvent = false;
            }

            if (bubbleEvent && eventForm.Mode == BoFormMode.fm_ADD_MODE)
            {
                // Only in add mode with an empty Users field. If other configurations count as the
                // same (count above 0), the user is asked to confirm; the prompt is not shown
                // otherwise because of short-circuit evaluation. Declining cancels the add.
                if ((configuration.Users == string.Empty) && (ConfigurationController.GetNumberOfTheSameConfigurations(configuration) > 0) && (!Notification.Prompt(LRF.Translation.SameConfigurationWarning)))
                {
                    bubbleEvent = false;
                }

                if (bubbleEvent)
                {
                    // The code is assigned only when the add will go ahead, right before B1 stores
                    // the record.
                    SetNewCode(eventForm);
                }
            }

            pVal.BubbleEvent = bubbleEvent;
        }

        private static void AddLine(bool isFormModeOk, B1Form eventForm, bool focusOnNewLine = true)
        {
            using (eventForm.Freeze())
            {
                B1DBDatasource datasource = eventForm.DBDatasources["@BOY_BUTTONSL"];
                B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];

                int keyNumber = matrix.Data.Add(isFormModeOk, datasource, true);

                // The query is deferred. Rows are read when GetNextSuggestedItemUid enumerates it,
                // which happens after the line was added.
                var existingItemUids = matrix.Rows.Select(x => x.GetValueAsString(Matrix.Lines.Columns.ButtonUid));

                string newItemUid = NewButtonUidController.GetNextSuggestedItemUid(existingItemUids);

                datasource.SetValue("U_KUID", keyNumber, newItemUid);

                // Reloads the matrix so the UID written to the datasource shows in the new row.
                matrix.LoadFromDataSource();

                if (focusOnNewLine)
                {
                    // RowCount is the last row, the one just added; typing can start in its
                    // caption cell.
                    matrix.Columns[Matrix.Lines.Columns.Caption].Focus(matrix.RowCount);
                }
            }
        }

        private void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                try
                {
                    eventForm.Freeze();

                    B1DBDatasource dbDatasourceRoot = eventForm.DBDatasources["@BOY_BUTTONSL"];

                    eventForm.Matrixes[Matrix.Lines.Uid].Data.RemoveSelected(pVal, dbDatasourceRoot, true, SboTranslation.NoLineSelected);
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Applies a universal function chosen from the list. GetLineData copies the row into the
        /// datasource's current record, two fields are set, and SetLineData writes that record back
        /// to the same row.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            string code = pVal.SelectedObjects.GetValueAsString("Code");

            B1Matrix ltmMatrix = eventForm.Matrixes[pVal.ItemUID];
            ltmMatrix.GetLineData(pVal.Row);

            B1DBDatasource datasourceLines = eventForm.DBDatasources["@BOY_BUTTONSL"];
            datasourceLines.SetValue("U_BOY_KU", code);
            // "036" is the UniversalFunction entry in AddFunctionTypes, so choosing a universal
            // function also sets the line's function type.
            datasourceLines.SetValue("U_BOY_KF", "036");

            ltmMatrix.SetLineData(pVal.Row);

            // A value set through the datasource does not by itself leave OK mode; switching to
            // update mode lets the change be saved.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Same steps as ChooseUniversalFunction, for a multi-button. The code goes to U_BOY_MB,
        /// and the function becomes "042", the MultiButton entry in AddFunctionTypes.
        /// </summary>
        private static void ChooseMultiButton(B1ItemEvent pVal, B1Form eventForm)
        {
            string code = pVal.SelectedObjects.GetValueAsString("Code");

            B1Matrix matrix = eventForm.Matrixes[pVal.ItemUID];
            matrix.GetLineData(pVal.Row);

            B1DBDatasource datasourceLines = eventForm.DBDatasources["@BOY_BUTTONSL"];
            datasourceLines.SetValue("U_BOY_MB", code);
            datasourceLines.SetValue("U_BOY_KF", "042");

            matrix.SetLineData(pVal.Row);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Runs after OK has been processed. It acts only in add mode, where it sets the next code
        /// for another entry and puts focus on the form type field.
        /// </summary>
        private static void AddUpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormModeAdd)
            {
                try
                {
                    eventForm.Freeze();

                    SetNewCode(eventForm);

                    eventForm.Items[EditText.FormType].Focus();

                    eventForm.Update();
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        private static Configuration GetConfiguration(B1Form eventForm)
        {
            B1DBDatasource datasource = eventForm.DBDatasources["@BOY_BUTTONS_EX"];

            string code = datasource.GetValueAsString("Code");
            string formType = datasource.GetValueAsString("U_BOY_FTEX");
            int width = datasource.GetValueAsInteger("U_BOY_WDT");
            int height = datasource.GetValueAsInteger("U_BOY_HGT");
            int buttonWidth = datasource.GetValueAsInteger("U_BOY_BWDT");
            string users = datasource.GetValueAsString("U_BOY_USR");
            // U_BOY_USRS holds the integer that the option buttons write through ValOn in
            // DesignForm, cast back to UserSetting.
            UserSetting userSetting = (UserSetting)datasource.GetValueAsInteger("U_BOY_USRS");
            // Only "Y" counts as active; an empty or any other value gives false.
            bool active = datasource.GetValueAsString("U_BOY_ISAC") == "Y";
            string description = datasource.GetValueAsString("U_BOY_DCR");
            string category = datasource.GetValueAsString("U_BOY_CATEGORY");

            List<ConfigurationButton> buttons = new List<ConfigurationButton>();

            eventForm.Matrixes[Matrix.Lines.Uid].FlushToDataSource();

            B1DBDatasource dbDatasource = eventForm.DBDatasources["@BOY_BUTTONSL"];

            // Offsets run from 0 to Size - 1, and buttons keep the order of the datasource, which
            // is the order shown in the matrix.
            for (int i = 0; i < dbDatasource.Size; i++)
            {
                string currentButton = dbDatasource.GetValueAsString("U_BOY_K", i);
                string currentButtonUid = dbDatasource.GetValueAsString("U_KUID", i);


                bool buttonOkMode = dbDatasource.GetValueAsBoolean("U_BOY_KO", i);
                bool buttonAddMode = dbDatasource.GetValueAsBoolean("U_BOY_KT", i);
                bool buttonFindMode = dbDatasource.GetValueAsBoolean("U_BOY_KS", i);
                string function = dbDatasource.GetValueAsString("U_BOY_KF", i);
                string target = dbDatasource.GetValueAsString("U_BOY_KG", i);
                string targetColumn = dbDatasource.GetValueAsString("U_BOY_KC", i);
                string targetIdentifier = dbDatasource.GetValueAsString("U_BOY_KI", i);
                string macroMapping = dbDatasource.GetValueAsString("U_BOY_KM", i);
                string universalFunction = dbDatasource.GetValueAsString("U_BOY_KU", i);
                string multiButton = dbDatasource.GetValueAsString("U_BOY_MB", i);
                string buttonCategory = dbDatasource.GetValueAsString("U_BOY_CATEGORY", i);

                buttons.Add(new ConfigurationButton(currentButtonUid,
                    currentButton,
                    buttonOkMode,
                    buttonAddMode,
                    buttonFindMode,
                    function,
                    target,
                    targetColumn,
                    targetIdentifier,
                    macroMapping,
                    universalFunction,
                    multiButton,
                    buttonCategory));
            }

            return new Configuration(code,
                formType,
                width,
                height,
                buttonWidth,
                users,
                userSetting,
                buttons,
                active,
                description,
                category);
        }

        #endregion EventItem

        #region EventMenu

        /// <summary>
        /// Handles menu commands. SelectUsers gets every menu event first. 1281, 1282, 1283 and
        /// 1287 are the standard Find, Add, Remove and Duplicate menus. Each case checks before- or
        /// after-action itself, and most also check that the form is this form type.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_EDIT, EditText.Users, null);

            switch (pVal.MenuUID)
            {
                case "BOY_BUTTONS_CONFIG":
                    if (pVal.BeforeAction)
                    {
                        // Opens the form empty, without loading a configuration.
                        OpenForm(String.Empty);
                    }
                    break;
                // After switching to add mode, the new record gets its code and focus goes to the
                // form type field. Duplicate stays disabled until a record is loaded (see
                // EventFormData).
                case "1282":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        try
                        {
                            eventForm.Freeze();
                            SetNewCode(eventForm);
                            eventForm.Items[EditText.FormType].Focus();
                            eventForm.EnableMenu("1287", false);
                            eventForm.Update();
                        }
                        finally
                        {
                            eventForm.UnFreeze();
                        }
                    }
                    break;
                case "1281":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        eventForm.Items[EditText.FormType].Focus();
                        eventForm.EnableMenu("1287", false);
                    }
                    break;
                case "1283":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        // Removing asks for confirmation; declining cancels the remove.
                        if (Notification.Prompt(LRF.Translation.AreYouSureThatYouWantToRemoveThisButtonConfiguration) == false)
                        {
                            pVal.BubbleEvent = false;
                        }
                    }                    
                    break;
                case "1287":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        try
                        {
                            // The current configuration is copied before the standard duplicate
                            // runs. It then gets a new code so it is stored as a separate record.
                            // Any exception is shown in a message box instead of propagating.
                            ImportExportController.Duplicate(eventForm, Matrix.Lines.Uid);

                            SetNewCode(eventForm);

                            eventForm.EnableMenu("1287", false);
                        }
                        catch (Exception e)
                        {
                            Notification.MessageBox(@"Error while duplicating data (" + e.Message + ")");
                        }
                    }
                    break;
                case "BOY_BUTTONS_ADD":
                    if (pVal.BeforeAction)
                    {
                        // The menu item is removed before use, so it appears only for the menu it
                        // was added to. eventForm here is the form the menu was used on, and it
                        // becomes the parent form.
                        B1MenuItem.RemoveMenuItem("BOY_BUTTONS_ADD");
                        AddfunctionButtonsOnTheFly(eventForm, UserInformation.CurrentUser.Username);
                    }
                    break;
                case "BOY_BUTTONS_EXALL":
                    if (!pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_BUTTONS_EXALL");
                        // Runs after the action. The item added in EventRightClick is removed and
                        // the multiple-export form opens.
                        ExportMultiple();
                    }
                    break;
            }
        }

        #endregion EventMenu

        #region EventFormData

        /// <summary>
        /// After a successful load, enables Duplicate and renumbers the row headers. After a
        /// successful add, update or delete, reloads configurations through
        /// ConfigurationController.Refresh and rebuilds the add-on's event filter, so changes take
        /// effect without a restart.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    eventForm.EnableMenu("1287", true);

                    eventForm.Matrixes[Matrix.Lines.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Default);
                }
                else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.ActionSuccess)
                    {
                        ConfigurationController.Refresh();
                        SBO.QuariFen.Addon.SetupEventFilter();
                    }
                }
            }
        }
        #endregion EventFormData

        #region EventRightClick

        /// <summary>
        /// Offers "Export all" in the context menu only before the action of a right-click in OK
        /// mode. Any other right-click event on this form removes that item again.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_BUTTONS_EXALL", SboTranslation.ExportAll);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_BUTTONS_EXALL");
                }
            }

            SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, EditText.Users, null);
        }

        #endregion EventRightClick

        #endregion Event Handling Methods

        #region Static Methods

        #region Asset Management

        /// <summary>
        /// Returns the form built from the XML saved under FormType, or builds it in code and saves
        /// it as XML. Layout changes below therefore take effect only when no saved XML exists.
        /// Items are placed relative to one another, starting at the code label at (5, 5).
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // A fixed-border form of 857 by 420 bound to the object "BOY_BUTTON_UDO_EX". Its
                // header fields bind to @BOY_BUTTONS_EX and its matrix columns to @BOY_BUTTONSL.
                form = new B1Form(LRF.Translation.ButtonsConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 857, 420, "BOY_BUTTON_UDO_EX", true);

                form.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS");
                form.ChooseFromLists.Add(ChooseFromList.MultiButton, "BOY_99_MBC");

                B1StaticText stxtCode = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code);
                B1StaticText stxtDescription = form.StaticTexts.Add(StaticText.Description, SboTranslation.Description);

                B1StaticText stxtCategory = form.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 105);

                B1StaticText stxtFormWidth = form.StaticTexts.Add(StaticText.FormWidth, SboTranslation.FormWidth);
                B1StaticText stxtButtonWidth = form.StaticTexts.Add(StaticText.ButtonWidth, LRF.Translation.ButtonWidth);

                B1StaticText stxtFormHeight = form.StaticTexts.Add(StaticText.FormHeight, SboTranslation.FormHeight);

                B1StaticText stxtFormType = form.StaticTexts.Add(StaticText.FormTypeEx, SboTranslation.Formtype);

                B1StaticText stxtUsers = form.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 105);

                B1StaticText stxtButtons = form.StaticTexts.Add(StaticText.Buttons, LRF.Translation.Buttons);

                B1EditText etxtCode = form.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_BUTTONS_EX", "Code", 150);
                B1EditText etxtFormType = form.EditTexts.Add(EditText.FormType, SboTranslation.Formtype, "@BOY_BUTTONS_EX", "U_BOY_FTEX", 150);
                B1EditText etxtDescription = form.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_BUTTONS_EX", "U_BOY_DCR", 150);

                B1ComboBox cbxCategory = form.ComboBoxes.Add(ComboBox.Category, true, "@BOY_BUTTONS_EX", "U_BOY_CATEGORY", 200);

                B1EditText etxtFormWidth = form.EditTexts.Add(EditText.FormWidth, SboTranslation.FormWidth, "@BOY_BUTTONS_EX", "U_BOY_WDT", 40);
                B1EditText etxtFormHeight = form.EditTexts.Add(EditText.FormHeight, SboTranslation.FormHeight, "@BOY_BUTTONS_EX", "U_BOY_HGT", 40);
                B1EditText etxtButtonWidth = form.EditTexts.Add(EditText.ButtonWidth, LRF.Translation.ButtonWidth, "@BOY_BUTTONS_EX", "U_BOY_BWDT", 40);
                B1EditText etxtUsers = form.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_BUTTONS_EX", "U_BOY_USR", 180);

                // Both option buttons are bound to U_BOY_USRS. The exclude button is grouped with
                // the include button (last argument), so only one can be on. ValOn stores the
                // UserSetting integer that GetConfiguration casts back.
                B1OptionBtn optUserInclude = form.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_BUTTONS_EX", "U_BOY_USRS", string.Empty);
                B1OptionBtn optUserExclude = form.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_BUTTONS_EX", "U_BOY_USRS", RadioButton.UserInclude);
                optUserInclude.Width = 90;
                optUserExclude.Width = 110;
                optUserInclude.ValOn = ((int)Shared.Model.UserSetting.Include).ToString();
                optUserInclude.ValOff = "X";
                optUserExclude.ValOn = ((int)Shared.Model.UserSetting.Exclude).ToString();
                optUserExclude.ValOff = "X";

                B1CheckBox chkActive = form.CheckBoxes.Add(Checkbox.Active, SboTranslation.Active, "@BOY_BUTTONS_EX", "U_BOY_ISAC", 50);

                stxtCode.Move(5, 5);

                stxtFormType.PlaceBelow(stxtCode);
                etxtFormType.PlaceRightTo(stxtFormType);

                stxtDescription.PlaceBelow(stxtFormType);
                etxtDescription.PlaceRightTo(stxtDescription);

                etxtCode.PlaceRightTo(stxtCode);

                stxtFormWidth.PlaceRightTo(etxtCode);
                etxtFormWidth.PlaceRightTo(stxtFormWidth);

                stxtFormHeight.PlaceBelow(stxtFormWidth);
                etxtFormHeight.PlaceRightTo(stxtFormHeight);

                stxtButtonWidth.PlaceBelow(stxtFormHeight);
                etxtButtonWidth.PlaceRightTo(stxtButtonWidth);

                stxtUsers.PlaceRightTo(etxtFormWidth);
                etxtUsers.PlaceRightTo(stxtUsers);

                optUserInclude.PlaceBelow(etxtUsers);
                optUserExclude.PlaceRightTo(optUserInclude);

                stxtCategory.PlaceBelow(stxtUsers, 15);
                cbxCategory.PlaceRightTo(stxtCategory);

                // Single-row selection, so MoveEntryUp and MoveEntryDown act on the one selected
                // row.
                B1Matrix matrix = form.Matrixes.Add(Matrix.Lines.Uid, 652, 290, BoMatrixSelect.ms_Single);

                matrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, "#", 25, false, true, "@BOY_BUTTONSL", "LineId");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Caption, LRF.Translation.Caption, 150, true, true, "@BOY_BUTTONSL", "U_BOY_K");
                ((IColumn)matrix.Columns.AddComboBox(Matrix.Lines.Columns.Function, LRF.Translation.Function, 150, true, true, "@BOY_BUTTONSL", "U_BOY_KF").InnerColumn).ExpandType = BoExpandType.et_DescriptionOnly;
                matrix.Columns.AddLinkedButton(Matrix.Lines.Columns.UniversalFunction, Shared.LRF.Translation.UniversalFunction, 95, true, true, "@BOY_BUTTONSL", "U_BOY_KU").SetChooseFromList(ChooseFromList.UniversalFunction, "Code");
                matrix.Columns.AddLinkedButton(Matrix.Lines.Columns.MultiButton, LRF.Translation.MultiButton, 70, true, true, "@BOY_BUTTONSL", "U_BOY_MB").SetChooseFromList(ChooseFromList.MultiButton, "Code");
                matrix.Columns.AddCheckBox(Matrix.Lines.Columns.ActiveInAddMode, SboTranslation.Add, 50, true, true, "@BOY_BUTTONSL", "U_BOY_KT");
                matrix.Columns.AddCheckBox(Matrix.Lines.Columns.ActiveInFindMode, SboTranslation.Find, 50, true, true, "@BOY_BUTTONSL", "U_BOY_KS");
                matrix.Columns.AddCheckBox(Matrix.Lines.Columns.ActiveInOkMode, SboTranslation.Ok, 50, true, true, "@BOY_BUTTONSL", "U_BOY_KO");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Arguments, SboTranslation.Arguments, 100, true, true, "@BOY_BUTTONSL", "U_BOY_KM");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.FormattedSearchTarget, LRF.Translation.FmsTarget, 100, true, true, "@BOY_BUTTONSL", "U_BOY_KG");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.FormattedSearchTargetColumn, LRF.Translation.FmsTargetColumn, 100, true, true, "@BOY_BUTTONSL", "U_BOY_KC");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.FormattedSearchTargetIdentifier, LRF.Translation.FmsTargetIndentifier, 100, true, true, "@BOY_BUTTONSL", "U_BOY_KI");
                matrix.Columns.AddComboBox(Matrix.Lines.Columns.Category, SboTranslation.Category, 60, true, true, "@BOY_BUTTONSL", "U_BOY_CATEGORY");
                // The button UID column is bound to U_KUID, the field AddLine fills with a
                // suggested UID and ValidateButtonUid checks.
                matrix.Columns.AddEditText(Matrix.Lines.Columns.ButtonUid, LRF.Translation.ItemUid, 60, true, true, "@BOY_BUTTONSL", "U_KUID");

                B1Button btnImport = form.Buttons.Add(Button.Import, SboTranslation.Import);
                B1Button btnExport = form.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);

                B1Button btnSelectUsers = form.Buttons.Add(Button.SelectUsers, "...", 20, 14);

                B1Button btnAddLine = form.Buttons.Add(Button.AddLine, LRF.Translation.AddWithShortcut);
                B1Button btnRemoveLine = form.Buttons.Add(Button.RemoveLine, LRF.Translation.RemoveWithShortcut);

                btnImport.PlaceLeftTo(btnExport);
                btnSelectUsers.PlaceRightTo(etxtUsers, 1);
                stxtButtons.PlaceBelow(stxtDescription, 5);
                matrix.PlaceBelow(etxtDescription, 5);
                B1Button btnMoveUp = form.Buttons.Add(Button.MoveUp, LRF.Translation.MoveUp, 18);
                btnMoveUp.Type = BoButtonTypes.bt_Image;
                btnMoveUp.Image = "ButtonUp";
                btnMoveUp.Description = LRF.Translation.MoveUp;
                B1Button btnMoveDown = form.Buttons.Add(Button.MoveDown, LRF.Translation.MoveDown, 18);
                btnMoveDown.Type = BoButtonTypes.bt_Image;
                btnMoveDown.Image = "ButtonDown";
                btnMoveDown.Description = LRF.Translation.MoveDown;
                matrix.PlaceRelatedButtons(3, btnAddLine, btnRemoveLine);
                btnMoveUp.PlaceBelow(btnRemoveLine, 30);
                btnMoveDown.PlaceBelow(btnMoveUp);
                chkActive.PlaceAboveEx("1", 5);

                etxtUsers.LinkTo(stxtUsers);
                
                cbxCategory.LinkTo(stxtCategory);
                btnSelectUsers.LinkTo(etxtUsers);
                optUserExclude.LinkTo(etxtUsers);
                optUserInclude.LinkTo(etxtUsers);

                // Browsing by the code field enables record navigation and find by code.
                form.BrowseBy = EditText.Code;

                form.Buttons.AddHelpButton(EditText.ButtonWidth, true);
                form.Buttons.AddHelpButton(EditText.FormHeight, true);
                form.Buttons.AddHelpButton(EditText.FormWidth, true);

                // Tab moves through the header fields in this order, ending at the category combo.
                form.SetTabOrder(etxtCode, etxtFormType, etxtDescription, etxtFormWidth, etxtFormHeight, etxtButtonWidth, etxtUsers, cbxCategory);

                form.AddSupportForHebrewLanguage();
                // Stores the layout under FormType, so later calls get it from GetFromXml.
                form.SaveToXML();
            }

            return form;
        }

        #endregion

        /// <summary>
        /// Opens the form; with a non-empty code, it loads that configuration. The code field is
        /// disabled in OK and Add mode because SetNewCode fills it. Users, add-line and remove-line
        /// are disabled in find mode. The form is unfrozen even if setup throws.
        /// </summary>
        public static B1Form OpenForm(string code)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();

                form.AddEnviromentInformationToTitle();
                SetupDefaultValues(form);

                form.Buttons[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Buttons[Button.AddLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Buttons[Button.RemoveLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);

                B1Item itemCode = form.Items[EditText.Code];              
                itemCode.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                itemCode.SetEnabledStatus(BoAutoFormMode.afm_Add, false);

                form.EditTexts[EditText.FormType].Focus();

                if (!string.IsNullOrEmpty(code))
                {
                    // Find mode, the code value and a press of "1" search for and load the record
                    // with that code.
                    form.SwitchToFind();
                    form.EditTexts[EditText.Code].Value = code;
                    form.Buttons["1"].Click();
                }
            }
            finally
            {
                form.UnFreeze();
            }

            return form;
        }

        /// <summary>
        /// Fills the function combo with the supported function types, keyed by code. The combo
        /// shows only descriptions. "036" and "042" are also set by the two choose-from-list
        /// handlers.
        /// </summary>
        private static void AddFunctionTypes(B1Matrix matrix)
        {
            B1Column column = matrix.Columns[Matrix.Lines.Columns.Function];
            column.ExpandType = BoExpandType.et_DescriptionOnly;

            Dictionary<string, string> dictionary = new Dictionary<string, string>
                                                        {
                                                            {"000", LRF.Translation.FormattedSearch},
                                                            {"025", LRF.Translation.UserDefinedMenu},
                                                            {"038", LRF.Translation.UserQuery},
                                                            {"033", SboTranslation.Opportunity},
                                                            {"043", SboTranslation.BlanketAgreement},
                                                            {"001", SboTranslation.Quotation},
                                                            {"002", SboTranslation.Order},
                                                            {"003", Shared.LRF.Translation.DeliveryOrGoodsReceiptPo},
                                                            {"012", SboTranslation.Return},
                                                            {"044", SboTranslation.DownPayment},
                                                            {"004", SboTranslation.Invoice},
                                                            {"005", SboTranslation.CreditNote},
                                                            {"041", SboTranslation.Activity},
                                                            {"006", SboTranslation.IncomingPayment},
                                                            {"007", SboTranslation.OutgoingPayment},
                                                            {"039", SboTranslation.ServiceCall},
                                                            {"009", Shared.LRF.Translation.PostingPeriods},
                                                            {"011", SboTranslation.Reconciliation},
                                                            {"018", SboTranslation.GoodsReceipt},
                                                            {"019", SboTranslation.GoodsIssue},
                                                            {"040", SboTranslation.InventoryTransfer},
                                                            {"024", Shared.LRF.Translation.LastPricesReport},
                                                            {"026", SboTranslation.SpecialPrices},
                                                            {"027", SboTranslation.DiscountGroups},
                                                            {"028", SboTranslation.Aging}, 
                                                            {"034", LRF.Translation.DataLauncher},
                                                            {"035", LRF.Translation.ExternalLauncher},
                                                            {"036", Shared.LRF.Translation.UniversalFunction},
                                                            {"042", LRF.Translation.MultiButton},
                                                            {"037", Shared.LRF.Translation.DoNothingB1ValidationSystem}
                                                        };
            column.SetValidValues(dictionary);
        }

        /// <summary>
        /// Looks up the description of the form type just typed and writes it into the description
        /// field through the datasource. An empty form type leaves the description untouched. The
        /// form is unfrozen even if the lookup throws.
        /// </summary>
        private static void SetFormTypeInformation(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                string formType = eventForm.Items[EditText.FormType].ItemValue;

                if (formType != string.Empty)
                {
                    TypeAndDescription info = new TypeAndDescription(formType);
                    eventForm.DBDatasources["@BOY_BUTTONS_EX"].SetValue("U_BOY_DCR", info.Description);
                    eventForm.Update();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Puts the next code from the controller into the header's Code field. The add flows call
        /// this before saving (ValidateConfiguration) and when preparing a new record (add menu,
        /// after-add, duplicate).
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            eventForm.DBDatasources["@BOY_BUTTONS_EX"].SetValue("Code", ConfigurationController.GetNextCode());
        }

        /// <summary>
        /// Imports one XML file into this form, or opens the import/export form for several.
        /// Cancel, the third answer, has no case and does nothing.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            switch (Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel))
            {
                case MessageBoxButton.First:
                    string fileToImport = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.xml);

                    if (!string.IsNullOrEmpty(fileToImport))
                    {
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            // Activating the add menu also runs this adapter's "1282" handling,
                            // which assigns a new code, so imported data becomes a new
                            // configuration.
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        // The file is checked before import, and a file that is not a function
                        // button configuration only produces a message.
                        if (ImportExportController.IsFunctionButtonConfiguration(fileToImport))
                        {
                            ImportExportController.Import(fileToImport, eventForm, Matrix.Lines.Uid);
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, LRF.Translation.FunctionbuttonsConfiguration));
                        }
                    }
                    break;
                // The form is put in find mode and the import/export form is opened with argument
                // 1.
                case MessageBoxButton.Second:
                    eventForm.SwitchToFind();
                    ImportExportForm.OpenForm(1);
                    break;
            }
        }

        /// <summary>
        /// In OK or update mode, asks whether to export this configuration or several. In any other
        /// mode it goes straight to exporting several.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            switch (eventForm.Mode)
            {
                case BoFormMode.fm_UPDATE_MODE:
                case BoFormMode.fm_OK_MODE:
                    switch (Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel))
                    {
                        case MessageBoxButton.First:
                            // Suggests "<form type> - <description>" and replaces every character
                            // invalid in a file name with '_'. Example: form type 139 and
                            // description "Sales: Order" give "139 - Sales_ Order".
                            string suggestedFileName = eventForm.EditTexts[EditText.FormType].ValueAsString + @" - " + eventForm.EditTexts[EditText.Description].ValueAsString;

                            foreach (char invalidFileNameChar in System.IO.Path.GetInvalidFileNameChars())
                            {
                                suggestedFileName = suggestedFileName.Replace(invalidFileNameChar, '_');
                            }

                            string fileToSave = SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog
                                                                              {
                                                                                  RestoreDirectory = true,
                                                                                  Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.xml),
                                                                                  FileName = suggestedFileName
                                                                              });

                            // An empty result means the dialog was cancelled, and nothing is
                            // exported.
                            if (!string.IsNullOrEmpty(fileToSave))
                            {
                                ImportExportController.Export(eventForm, fileToSave);
                                Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                            }
                            break;
                        case MessageBoxButton.Second:
                            ExportMultiple();
                            break;
                    }
                    break;
                default:
                    ExportMultiple();
                    break;
            }
        }

        /// <summary>
        /// Reloads the configurations before opening the import/export form with argument 2, so the
        /// list includes recent saves.
        /// </summary>
        private static void ExportMultiple()
        {
            ConfigurationController.Refresh();
            ImportExportForm.OpenForm(2);
        }

        /// <summary>
        /// Opens the configuration form for the parent form's type and the given user. It loads the
        /// matching configuration if the controller finds one, or otherwise starts a new one
        /// pre-filled from the parent form. The form is frozen during this.
        /// </summary>
        private void AddfunctionButtonsOnTheFly(B1Form parentForm, string user)
        {
            Configuration configurationMatching = ConfigurationController.GetConfigByFromType(parentForm.TypeEx, user);

            string codeToUse = string.Empty;

            if (configurationMatching != null)
            {
                codeToUse = configurationMatching.Code;
            }

            B1Form configForm = OpenForm(string.Empty);
            try
            {
                configForm.Freeze();

                // A match with an empty code is treated like no match.
                if (codeToUse != string.Empty)
                {
                    AddOnTheFlyToExistingConfiguration(configForm, codeToUse);
                }
                else
                {
                    AddOnTheFlyToNewConfiguration(parentForm, configForm);
                }
            }
            finally
            {
                configForm.UnFreeze();
            }
        }

        /// <summary>
        /// Starts a new configuration for parentForm: add mode, form type, description cut to 50
        /// characters, sizes when they can be found, and one empty button line.
        /// </summary>
        private static void AddOnTheFlyToNewConfiguration(B1Form parentForm, B1Form configForm)
        {
            B1MenuItem.ActivateMenuItem("1282");

            string formType = parentForm.TypeEx;
            TypeAndDescription info = new TypeAndDescription(formType);

            configForm.EditTexts[EditText.FormType].ValueAsString = formType;
            configForm.EditTexts[EditText.Description].ValueAsString = info.Description.ShortenString(50);

            // When the type lookup has no description, the parent form's title is used, also cut
            // to 50 characters.
            if (string.IsNullOrEmpty(info.Description))
            {
                configForm.EditTexts[EditText.Description].ValueAsString = parentForm.Title.ShortenString(50);
            }

            // System forms get no size. For others, the parent's current size is copied when its
            // type supports external events or it has no border. Otherwise the stored size from
            // the lookup is used when it is non-zero, and the parent's size only when it has a
            // fixed border and is not minimized.
            if (!parentForm.IsSystem)
            {
                if (ExternalEventController.IsFormTypeSupportedForExternalEvents(formType) || parentForm.BorderStyle == BoFormBorderStyle.fbs_None)
                {
                    configForm.EditTexts[EditText.FormWidth].ValueAsInteger = parentForm.Width;
                    configForm.EditTexts[EditText.FormHeight].ValueAsInteger = parentForm.Height;
                }
                else
                {
                    if (info.Width != 0)
                    {
                        configForm.EditTexts[EditText.FormWidth].ValueAsInteger = info.Width;
                    }
                    else if (parentForm.BorderStyle == BoFormBorderStyle.fbs_Fixed && parentForm.State != BoFormStateEnum.fs_Minimized)
                    {
                        configForm.EditTexts[EditText.FormWidth].ValueAsInteger = parentForm.Width;
                    }

                    if (info.Height != 0)
                    {
                        configForm.EditTexts[EditText.FormHeight].ValueAsInteger = info.Height;
                    }
                    else if (parentForm.BorderStyle == BoFormBorderStyle.fbs_Fixed && !(parentForm.State == BoFormStateEnum.fs_Minimized))
                    {
                        configForm.EditTexts[EditText.FormHeight].ValueAsInteger = parentForm.Height;
                    }
                }
            }

            // false is passed as isFormModeOk, since the form is in add mode after the add menu.
            AddLine(false, configForm);
        }

        /// <summary>
        /// Loads the configuration with the given code and puts focus on the last line's caption,
        /// so the user can continue there.
        /// </summary>
        private static void AddOnTheFlyToExistingConfiguration(B1Form configForm, string codeToUse)
        {
            configForm.SwitchToFind();
            configForm.EditTexts[EditText.Code].ValueAsString = codeToUse;
            // The form is now in find mode, so this click loads the configuration with that code.
            configForm.Buttons["1"].Click();

            B1Matrix matrix = configForm.Matrixes[Matrix.Lines.Uid];

            // Skips focusing when the configuration has no lines.
            if (matrix.VisualRowCount > 0)
            {
                matrix.Columns[Matrix.Lines.Columns.Caption].Focus(matrix.VisualRowCount);
            }
        }

        /// <summary>
        /// Sets the help topic for this form after the base handler has run.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "FunctionButtonsConfiguration";
        }
        #endregion Static Methods
    }
}
