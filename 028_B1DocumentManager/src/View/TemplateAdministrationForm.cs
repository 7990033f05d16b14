/*
 * Runs the template administration form, where templates for one root type at a time are listed,
 * added, removed and marked as default. OpenForm checks the folder configuration, gets the form
 * from DesignForm, offers only the active root types in the combo box and loads the rows through
 * SetData. Edits change only two form data tables: Templates, which the grid shows, and
 * CodeToDelete, which queues the codes of removed stored rows. Nothing reaches the controller
 * until item "1" is pressed in update mode. UpdateTemplates then removes the queued codes and
 * saves every grid row, and on success the rows are reloaded.
 */
using B1DocumentManager.Control.Caches;
using System.Collections.Generic;
using System.IO;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.Dialogs;
using SBO.UI.FormItems;
using RootType = B1DocumentManager.Model.RootType;

namespace B1DocumentManager.View
{
    public class TemplateAdministrationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used to load the saved XML design, to ignore events from other forms and as the form
        /// argument for DisableGridColumnSelect.
        /// </summary>
        public const string FormType = "BOY_TEMPL";

        #region Constructors

        public TemplateAdministrationForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Constants

        /// <summary>
        /// These are the ids of the form's items, data sources and data tables. DesignForm creates
        /// the items under these ids and the event handlers look them up by the same constants, so
        /// both sides must agree.
        /// </summary>
        private struct EditText
        {
            public const string FilePath = "BOY_1";
        }

        private struct Grid
        {
            public const string TemplateGrid = "BOY_2";
        }

        private struct DataTable
        {
            public struct Templates
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    public const string Default = "BOY_3a";
                    public const string TemplateName = "BOY_3b";
                    public const string FilePath = "BOY_3c";
                    public const string Code = "BOY_3d";
                }
            }

            /// <summary>
            /// Holds the codes of stored templates removed from the grid until the next save,
            /// because removing the grid row alone would lose the code needed to delete the stored
            /// record.
            /// </summary>
            public struct CodeToDelete
            {
                public const string Uid = "BOY_13";

                public struct Columns
                {
                    public const string Code = "BOY_13a";
                }
            }
        }

        private struct Button
        {
            public const string SelectFile = "BOY_6";
            public const string AddFile = "BOY_7";
            public const string RemoveFile = "BOY_8";
            public const string SetAsDefault = "BOY_9";
        }

        private struct StaticText
        {
            public const string FilePath = "BOY_4";
            public const string RootType = "BOY_5";
        }

        private struct UserdataSource
        {
            public const string FilePath = "BOY_10";
            public const string RootType = "BOY_11";
        }

        private struct ComboBox
        {
            public const string RootType = "BOY_12";
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Asks for confirmation, then removes a row from the grid's data table and queues its code
        /// for deletion if it has one.
        /// </summary>
        private static void RemoveLine(B1Form eventForm)
        {
            B1Grid templateGrid = eventForm.Grids[Grid.TemplateGrid];

            if (templateGrid.Rows.SelectedRows.Count == 0)
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
                return;
            }
            
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                // Only the first selected row in row order is removed, even though the grid allows
                // several rows to be selected.
                int selectedRow = templateGrid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                // The grid row index is converted to the data table row index, and the converted
                // index is used both to read the code and to remove the row.
                int dataTableRowIndex = templateGrid.GetDataTableRowIndex(selectedRow);
               
                B1DataTable gridDataTable = templateGrid.DataTable;
                string code = gridDataTable.GetValueAsString(DataTable.Templates.Columns.Code, dataTableRowIndex);

                // Rows added since the last load have an empty code, because AddFileToDataTable
                // never sets one. They exist only in the grid, so they are dropped without queuing
                // a deletion.
                if (!string.IsNullOrEmpty(code))
                {
                    B1DataTable deleteCodeDataTable = eventForm.DataTables[DataTable.CodeToDelete.Uid];
                    deleteCodeDataTable.Rows.Add();
                    deleteCodeDataTable.SetValue(DataTable.CodeToDelete.Columns.Code, deleteCodeDataTable.Rows.Count - 1, code);
                }

                gridDataTable.Rows.Remove(dataTableRowIndex);
                
                // Switching out of OK mode lets item "1" save the change; in any other mode the
                // form mode is left as it is.
                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
        }

        /// <summary>
        /// Makes the selected row the only default. The Default checkbox column is not editable, so
        /// this is the only way the user can change the default.
        /// </summary>
        private static void SetDefaultTemplate(B1Form eventForm)
        {
            B1Grid templateGrid = eventForm.Grids[Grid.TemplateGrid];

            if (templateGrid.Rows.SelectedRows.Count == 0)
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
                return;
            }

            int selectedRow = templateGrid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
            B1DataTable gridDataTable = eventForm.DataTables[DataTable.Templates.Uid];
            int dataTableRowIndex = templateGrid.GetDataTableRowIndex(selectedRow);

            // Every row is rewritten. With three rows and the second selected, the Default column
            // becomes N, Y, N.
            for (int i = 0; i < gridDataTable.Rows.Count; i++)
            {
                gridDataTable.SetValue(DataTable.Templates.Columns.Default, i, i == dataTableRowIndex ? "Y" : "N");    
            }
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Saves the form's state in two steps and returns whether the second step succeeded;
        /// EventItem uses that value as BubbleEvent.
        /// </summary>
        private static bool UpdateTemplates(B1Form eventForm)
        {
            var codes = new List<string>();
            var codeToDeleteDataTable = eventForm.DataTables[DataTable.CodeToDelete.Uid];
            // Duplicate codes are skipped, so a code queued twice reaches RemoveTemplates once.
            for (int i = 0; i < codeToDeleteDataTable.Rows.Count; i++)
            {
                string code = codeToDeleteDataTable.GetValueAsString(DataTable.CodeToDelete.Columns.Code, i);
                if(!codes.Contains(code))
                    codes.Add(code);
            }
            TemplateConfigurationValidationResult removeValidationResult = TemplateAdministrationFormController.RemoveTemplates(codes);
            // The queue is cleared only when removal succeeds. After a failure the codes stay
            // queued and a message box is shown, but the method still saves the rows. The removal
            // result does not affect the return value.
            if (removeValidationResult.Success)
            {
                codeToDeleteDataTable.Rows.Clear();
            }
            else
            {
                Notification.MessageBox(string.Format(Translation.CouldNotRemoveTemplates, removeValidationResult.ErrorMessage));
            }

            var tempaltes = new List<TemplateConfiguration>();
            B1DataTable templatesDataTable = eventForm.DataTables[DataTable.Templates.Uid];
            // Every row gets the root type held in the combo box's data source. The EventItem
            // guard that blocks root changes in update mode keeps this equal to the type the rows
            // were loaded for.
            var rootType = (RootType)eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;
            for (int i = 0; i < templatesDataTable.Rows.Count; i++)
            {
                // New rows carry an empty code while stored rows keep theirs, so the controller
                // receives both kinds in one list.
                string code = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.Code, i);
                bool isDefaultTemplate = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.Default, i) == "Y";
                string templateName = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.TemplateName, i);
                string filePath = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.FilePath, i);
                var tempalteConfiguration = new TemplateConfiguration(code, isDefaultTemplate, templateName, filePath, rootType);
                tempaltes.Add(tempalteConfiguration);
            }

            TemplateConfigurationValidationResult updateValidationResult = TemplateAdministrationFormController.UpdateTemplates(tempaltes);
            if (!updateValidationResult.Success)
                Notification.StatusbarError(updateValidationResult.ErrorMessage);
            return updateValidationResult.Success;
        }

        /// <summary>
        /// Checks that a path is set and the file exists on disk, then appends the file as a new
        /// non-default row with no name and no code.
        /// </summary>
        private static void AddFileToDataTable(B1Form eventForm)
        {
            string filePath = eventForm.UserDatasources[UserdataSource.FilePath].ValueAsString;

            if (string.IsNullOrEmpty(filePath))
            {
                Notification.StatusbarError(Translation.NoFileSelected);
                return;
            }
            if (!File.Exists(filePath))
            {
                Notification.StatusbarError(string.Format(Translation.FileDoesNotExist, filePath));
                return;
            }

            B1DataTable templateDataTable = eventForm.DataTables[DataTable.Templates.Uid];

            templateDataTable.Rows.Add();
            int rowIndex = templateDataTable.Rows.Count - 1;
            templateDataTable.SetValue(DataTable.Templates.Columns.Default, rowIndex, "N");
            templateDataTable.SetValue(DataTable.Templates.Columns.FilePath, rowIndex, filePath);
            // Clicks the name cell of the new row so the template name can be entered, then
            // empties the path field for the next file.
            eventForm.Grids[Grid.TemplateGrid].Columns[DataTable.Templates.Columns.TemplateName].Click(rowIndex);
            eventForm.EditTexts[EditText.FilePath].SetDatasourceValue(string.Empty);


            // Unlike RemoveLine, this switches to update mode in every form mode.
            eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Shows a status bar error and stops when the folder configuration is invalid, before any
        /// form is created.
        /// </summary>
        public static void OpenForm()
        {
            FolderConfig configuration = FolderConfigurationController.GetConfiguration();
            ConfigurationValidationResult validationResult = FolderConfigurationController.IsConfigurationValid(configuration);
            if (!validationResult.Success)
            {
                Notification.StatusbarError(validationResult.ErrorMessage);
                return;
            }
            B1Form form = DesignForm();

            using (form.Freeze())
            {
                FormatGrid(form);

                var validValues = new Dictionary<string, string>();
                // Combo values are the integer value of RootType as text, which SetData and
                // UpdateTemplates read back with ValueAsInteger and cast to RootType. Only root
                // types switched on in the configuration are offered.
                if (configuration.BpActive)
                {
                    validValues.Add(((int)RootType.BusinessPartner).ToString(),  SboTranslation.BusinessPartner);
                }
                if (configuration.ItemsActive)
                {
                    validValues.Add(((int)RootType.Item).ToString(), SboTranslation.Items);
                }
                B1ComboBox comboBoxRootType = form.ComboBoxes[ComboBox.RootType];
                comboBoxRootType.ExpandType = BoExpandType.et_ValueDescription;
                comboBoxRootType.SetValidValues(validValues);
                // Selecting the first value fills the bound RootType data source before SetData
                // reads it.
                comboBoxRootType.SelectByIndex(0);

                SetData(form);

                form.Update();
                form.EditTexts[EditText.FilePath].Focus();
            }
        }

        /// <summary>
        /// Replaces all grid rows with the templates the controller returns for the root type in
        /// the combo box's data source. CodeToDelete is not touched, so codes queued earlier stay
        /// queued.
        /// </summary>
        private static void SetData(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                List<TemplateConfiguration> tempaltes = TemplateAdministrationFormController.GetTemplates(
                    (RootType)eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger);

                B1DataTable templateDataTable = eventForm.DataTables[DataTable.Templates.Uid];

                templateDataTable.Rows.Clear();

                // All rows are added in one call to match the template count and then filled by
                // index, so data table rows and list entries line up.
                templateDataTable.Rows.Add(tempaltes.Count);

                for (int i = 0; i < templateDataTable.Rows.Count; i++)
                {
                    templateDataTable.SetValue(DataTable.Templates.Columns.Default, i, tempaltes[i].IsDefaultTemplate ? "Y" : "N");
                    templateDataTable.SetValue(DataTable.Templates.Columns.TemplateName, i, tempaltes[i].TemplateName);
                    templateDataTable.SetValue(DataTable.Templates.Columns.FilePath, i, tempaltes[i].FilePath);
                    templateDataTable.SetValue(DataTable.Templates.Columns.Code, i, tempaltes[i].Code);
                }
            }
        }

        /// <summary>
        /// Default and FilePath are read-only, so only the name can be typed. Code is hidden but
        /// kept, because it identifies each stored template when saving and deleting.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            B1Grid templateGrid = form.Grids[Grid.TemplateGrid];
            B1GridColumnCheckBox defaultColumn = templateGrid.CheckBoxColumns[DataTable.Templates.Columns.Default];
            defaultColumn.TitleObject.Caption = SboTranslation.Default;
            defaultColumn.Width = 60;
            defaultColumn.Editable = false;
            B1GridColumnEditText templateNameColumn = templateGrid.EditTextColumns[DataTable.Templates.Columns.TemplateName];
            templateNameColumn.TitleObject.Caption = SboTranslation.Name;
            templateNameColumn.Width = 140;
            B1GridColumnEditText filePathColumn = templateGrid.EditTextColumns[DataTable.Templates.Columns.FilePath];
            filePathColumn.TitleObject.Caption = Translation.FilePath;
            // The path column takes the width left after the 60 and 140 of the other two visible
            // columns. With the 450-wide grid from DesignForm, that is 250.
            filePathColumn.Width = templateGrid.Width - 200;
            filePathColumn.Editable = false;

            B1GridColumnEditText codeColumn = templateGrid.EditTextColumns[DataTable.Templates.Columns.Code];
            codeColumn.Visible = false;
        }

        /// <summary>
        /// Returns the design saved under FormType if GetFromXml finds one. Otherwise it builds the
        /// form in code and saves it with SaveToXML, so later openings take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form != null)
                return form;

            form = new B1Form(Translation.TemplateAdministration, FormType, BoFormBorderStyle.fbs_Fixed, 600, 450, true);

            //Userdata sources
            form.UserDatasources.Add(UserdataSource.FilePath, BoDataType.dt_SHORT_TEXT, 254);
            form.UserDatasources.Add(UserdataSource.RootType, BoDataType.dt_SHORT_TEXT, 254);

            //DataTables
            B1DataTable templateDataTable = form.DataTables.Add(DataTable.Templates.Uid);
            // Default holds one character, Y or N. The Code column is 50 characters in both data
            // tables, so any stored code fits in the delete queue.
            templateDataTable.Columns.Add(DataTable.Templates.Columns.Default, BoFieldsType.ft_AlphaNumeric, 1);
            templateDataTable.Columns.Add(DataTable.Templates.Columns.TemplateName, BoFieldsType.ft_AlphaNumeric, 100);
            templateDataTable.Columns.Add(DataTable.Templates.Columns.FilePath, BoFieldsType.ft_AlphaNumeric, 254);
            templateDataTable.Columns.Add(DataTable.Templates.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);

            B1DataTable codeToDeleteDataTable = form.DataTables.Add(DataTable.CodeToDelete.Uid);
            codeToDeleteDataTable.Columns.Add(DataTable.CodeToDelete.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);


            //grids
            B1Grid templateGrid = form.Grids.Add(Grid.TemplateGrid, templateDataTable, 450, 300, BoMatrixSelect.ms_Extended);


            //Buttons
            form.Buttons.Add(Button.RemoveFile, Translation.RemoveFile, 95);
            form.Buttons.Add(Button.SetAsDefault, SboTranslation.SetAsDefault, 95);
            B1Button selectFileButton = form.Buttons.Add(Button.SelectFile, "...", 35);
            B1Button addFileButton = form.Buttons.Add(Button.AddFile, Translation.AddFile, 55);

            //StaticText
            B1StaticText filePathTypeStaticText = form.StaticTexts.Add(StaticText.FilePath, Translation.FilePath, 70);
            B1StaticText administerTemplatesForStaticText = form.StaticTexts.Add(StaticText.RootType, Translation.AdministerTemplatesFor, 120);

            //EditText
            B1EditText filePathEditText = form.EditTexts.Add(EditText.FilePath, Translation.FilePath, UserdataSource.FilePath, 250);

            //ComboBox
            B1ComboBox rootTypeCombobox = form.ComboBoxes.Add(ComboBox.RootType, true, UserdataSource.RootType, 100);
            // Choosing another root type must not put the form into update mode; the combo box
            // only reloads the rows.
            rootTypeCombobox.AffectsFormMode = false;

            administerTemplatesForStaticText.Move(5, 5);
            rootTypeCombobox.PlaceRightTo(administerTemplatesForStaticText);

            templateGrid.PlaceBelow(administerTemplatesForStaticText);
            templateGrid.PlaceRelatedButtons(10, Button.RemoveFile, Button.SetAsDefault);

            filePathTypeStaticText.PlaceBelow(templateGrid, 10);

            // Lays out the path label, edit text, select button and add button in one row below
            // the grid. The two buttons are then moved up by 2 and linked to the edit text.
            form.PlaceItems(4, false, 5, 1, StaticText.FilePath, EditText.FilePath, Button.SelectFile, Button.AddFile);
            addFileButton.Top -= 2;
            selectFileButton.Top -= 2;
            addFileButton.LinkTo(filePathEditText);
            selectFileButton.LinkTo(filePathEditText);

            form.AddSupportForHebrewLanguage();
            form.SaveToXML();

            return form;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The base handler and DisableGridColumnSelect run first; after that, events from other
        /// form types are ignored.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.TemplateGrid);


            if (pVal.FormTypeEx != FormType)
                return;

            // A root type selection in update mode is cancelled before it happens. This keeps
            // unsaved edits from being replaced by the rows of another root type, which the next
            // branch would load.
            if (pVal.EventType == BoEventTypes.et_COMBO_SELECT
                && pVal.ItemUID == ComboBox.RootType && pVal.BeforeAction && pVal.IsFormModeUpdate)
            {
                Notification.StatusbarError(Translation.ItIsNotPossibleToChangeTheRootTypeWhilstInUpdateMode);
                pVal.BubbleEvent = false;
                return;
            }else if(pVal.IsComboSelect(ComboBox.RootType))
            {
                SetData(eventForm);
            }
            else if (pVal.IsItemPressed(Button.SelectFile))
            {
                // An empty result leaves the path field unchanged.
                string path = OpenFileDialog.ChooseFile();
                if (!string.IsNullOrEmpty(path))
                {
                    eventForm.EditTexts[EditText.FilePath].SetDatasourceValue(path);
                }
            }
            else if (pVal.IsItemPressed(Button.AddFile))
            {
                AddFileToDataTable(eventForm);
            }
            else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                // This branch handles item "1" before action in update mode. A failed save sets
                // BubbleEvent to false, which cancels the standard handling of the press. A
                // successful save reloads the rows from the controller.
                pVal.BubbleEvent = UpdateTemplates(eventForm);

                if (pVal.BubbleEvent)
                {
                    SetData(eventForm);
                }
            }
            else if (pVal.IsItemPressed(Button.SetAsDefault))
            {
                SetDefaultTemplate(eventForm);
            }else if (pVal.IsItemPressed(Button.RemoveFile))
            {
                RemoveLine(eventForm);
            }


        }

        /// <summary>
        /// Opens the form once menu entry BOY_95_08 has been handled; the before-action pass is
        /// ignored.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            string menuUid = pVal.MenuUID;

            if (menuUid == "BOY_95_08" && !pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        #endregion
    }
}
