/*
 * Builds and runs a SAP Business One add-on form. The user picks a list of business partners,
 * merges a Word letter for the ones marked, and can record an activity for each of them.
 * DesignForm creates the layout once, or loads a saved XML layout, and OpenForm then fills its
 * data sources and combo boxes. EventItem sends each item event to one handler, and every handler
 * works on the shared Result data table and the form's user data sources. Partners reach the grid
 * from a saved selection through SelectBusinessPartnerSelection, or from outside through the
 * public PopulateGrid. Merge reads the marked rows and the chosen template or file, passes them to
 * MergeController, and then calls SaveActivities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using LetterMerge.Control;
using LetterMerge.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using BoStatusBarMessageType = SAPbouiCOM.BoStatusBarMessageType;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace LetterMerge.View
{
    /// <summary>
    /// View of Mass Letter Merger Form
    /// </summary>
    public class MassLetterMergeForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// Form type key. EventItem checks FormTypeEx against it, and DesignForm uses it to look up
        /// and save the XML layout.
        /// </summary>
        public const string FormType = "BOY_20_MLM";

        public MassLetterMergeForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #region Event Handling

        /// <summary>Handles item events.</summary>
        /// <param name="pVal">The event arguments.</param>
        /// <param name="eventForm">The event's form.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs before the form-type check, so it sees events from every form,
            // not only this one.
            base.EventItem(pVal, eventForm);

            // Each branch below returns after its handler, so at most one handler runs for each
            // event. The activity-title branch is last and needs no return.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsValidate(EditText.ReminderPeriod))
                {
                    ValidateReminderPeriod(pVal, eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.BrowseFile))
                {
                    SelectFile(eventForm);
                    return;
                }

                // Row -1 is the grid's column header. This branch runs before the action when the
                // user clicks the header of the Merge check box column, and it toggles every row.
                if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID == Grid.Result && pVal.ColUID == DataTable.Result.Coulmns.Merge && pVal.Row == -1)
                {
                    SelectAllNoneBusinessPartners(eventForm);
                    return;
                }

                // Merge runs in the after-action state, once the button press has been processed.
                if (pVal.IsItemPressed(Button.Merge, EventState.ebsAfter))
                {
                    Merge(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.AdvancedTemplate))
                {
                    BusinessPartnerSelectionForm.OpenForm(eventForm);
                    return;
                }

                // ItemChanged limits this to real changes, so picking the same selection again
                // does not reload the grid.
                if (pVal.IsComboSelect(ComboBox.BusinessPartnerSelection) && pVal.ItemChanged)
                {
                    SelectBusinessPartnerSelection(eventForm);
                    return;
                }

                // This runs before the action, so Checked still holds the state before the click.
                // Negating it gives the state the check box will have once the click goes through.
                if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID == Checkbox.SaveAsActivity && pVal.BeforeAction)
                {
                    // cb reminder sets values so only execute when user clicks, and not when setting programmatically.
                    DisableActivityControls(eventForm, !eventForm.CheckBoxes[Checkbox.SaveAsActivity].Checked);
                    return;
                }

                if (pVal.IsComboSelect(ComboBox.Type))
                {
                    SelectActivityType(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.BrowseTemplate))
                {
                    // open configuration form
                    ConfigurationForm.OpenForm();
                    return;
                }

                if (pVal.IsComboSelect(ComboBox.Activity))
                {
                    // title of activity changed
                    DisableReminder(eventForm);
                }
            }
        }

        /// <summary>Handles menu events.</summary>
        /// <param name="pVal">The event's arguments.</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Menu BOY_20_02 opens the form. It is handled before the action.
            switch (pVal.MenuUID)
            {
                case "BOY_20_02":
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        #endregion Event Handling

        #region Actions

        /// <summary>
        /// Designs this form.
        /// </summary>
        /// <returns>The designed form.</returns>
        private static B1Form DesignForm()
        {
            // GetFromXml returns null when no saved layout exists. Only then is the form built
            // item by item and stored with SaveToXML, so later opens skip this block.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(LRF.Translation.MassLetterMerge, FormType, BoFormBorderStyle.fbs_Fixed, 500, 620);
                // The configuration tables: @BOY_20_BFCFG holds one row per template, and
                // @BOY_20_BFCFGD holds the activity defaults that the check boxes, the reminder
                // fields and the Activity combo are bound to.
                form.DBDatasources.Add("@BOY_20_BFCFGD");
                form.DBDatasources.Add("@BOY_20_BFCFG");
                // User data sources hold values that are not stored in a table. The numbers are
                // field lengths, for example 254 characters for the file path and 1 character for
                // each option flag.
                form.UserDatasources.Add(UserDataSource.AssignedTo, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDataSource.BpSelection, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(UserDataSource.Subject, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDataSource.Template, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(UserDataSource.Type, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDataSource.TemplateOption, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.FileOption, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.File, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.Remarks, BoDataType.dt_SHORT_TEXT, 60);
                form.UserDatasources.Add(UserDataSource.Content, BoDataType.dt_LONG_TEXT);

                form.Buttons.AddOk(Button.Merge, LRF.Translation.Merge);
                var bRightBrowseFile = form.Buttons.Add(Button.BrowseFile, "...", 30, 14);
                var bRightBrowseTemplate = form.Buttons.Add(Button.BrowseTemplate, "...", 30, 14);
                var bCenterAdvanced = form.Buttons.Add(Button.AdvancedTemplate, SboTranslation.Advanced);
                form.Buttons.AddCancel();

                var stBPselection = form.StaticTexts.Add(StaticText.BPselection, LRF.Translation.BpSelection);
                var stType = form.StaticTexts.Add(StaticText.Activity, SboTranslation.Activity, 45);
                var stActivitySubject = form.StaticTexts.Add(StaticText.AssignedTo, LRF.Translation.AssignedTo, 55);
                var stRemarks = form.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 62);
                var stContent = form.StaticTexts.Add(StaticText.Content, LRF.Translation.Content, 45);
                var stActivity = form.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 45);
                var stActivityLinkedToTypes = form.StaticTexts.Add(StaticText.Subject, LRF.Translation.Subject, 45);

                var cbTemplates = form.ComboBoxes.Add(ComboBox.Template, true, UserDataSource.Template, 249);
                var cbBusinessPartnerSelection = form.ComboBoxes.Add(ComboBox.BusinessPartnerSelection, true, UserDataSource.BpSelection, 290);
                var cbLMT = form.ComboBoxes.Add(ComboBox.Activity, true, "@BOY_20_BFCFGD", "U_BOY_A", 80);
                var cbActivityAssignedTo = form.ComboBoxes.Add(ComboBox.AssignedTo, true, UserDataSource.AssignedTo, 80);
                var cbActivity = form.ComboBoxes.Add(ComboBox.Type, true, UserDataSource.Type, 80);
                var cbActivityLinkedToTypes = form.ComboBoxes.Add(ComboBox.Subject, true, UserDataSource.Subject, 80);
                var cbp = form.ComboBoxes.Add(ComboBox.ReminderType, true, "@BOY_20_BFCFGD", "U_BOY_REMT", 70);

                var txtFile = form.EditTexts.Add(EditText.File, string.Empty, UserDataSource.File, 249);
                var txtRemarks = form.EditTexts.Add(EditText.Remarks, string.Empty, UserDataSource.Remarks, 215);
                var txtContent = form.EditTexts.AddTextArea(EditText.Content, string.Empty, UserDataSource.Content, 215, 60, true);
                var txtReminder = form.EditTexts.Add(EditText.ReminderPeriod, LRF.Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REMP", 130);
                txtReminder.SuppressZeros = true;

                // rbFile is grouped with rbTemplate, so the two are exclusive. TemplateOption
                // holds "1" for Template and "2" for File, and Merge casts that value to
                // LetterMergeSource.
                var rbTemplate = form.OptionBtns.Add(OptionButtons.Template, SboTranslation.Template, UserDataSource.TemplateOption, string.Empty);
                var rbFile = form.OptionBtns.Add(OptionButtons.File, SboTranslation.File, UserDataSource.FileOption, OptionButtons.Template);

                // Both save options are bound to U_BOY_AMFT. ValOn and ValOff make the field hold
                // the numeric AttachmentType of the selected option.
                var rbSave = form.OptionBtns.Add(OptionButtons.SaveMerged, LRF.Translation.MergedDoc, "@BOY_20_BFCFGD", "U_BOY_AMFT", string.Empty);
                rbSave.ValOn = Convert.ToInt32(AttachmentType.MergedDocument).ToString();
                rbSave.ValOff = Convert.ToInt32(AttachmentType.Template).ToString();
                var rbSaveTemplate = form.OptionBtns.Add(OptionButtons.SaveTemplate, LRF.Translation.TemplateFile, "@BOY_20_BFCFGD", "U_BOY_AMFT", OptionButtons.SaveMerged);
                rbSaveTemplate.ValOff = Convert.ToInt32(AttachmentType.MergedDocument).ToString();
                rbSaveTemplate.ValOn = Convert.ToInt32(AttachmentType.Template).ToString();

                // Backing table for the result grid. Merge holds the one-character mark "Y" or
                // "N", and CardCode allows 15 characters.
                var mtxResult = form.DataTables.Add(DataTable.Result.Uid);
                mtxResult.Columns.Add(DataTable.Result.Coulmns.Merge, BoFieldsType.ft_AlphaNumeric, 1);
                mtxResult.Columns.Add(DataTable.Result.Coulmns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
                mtxResult.Columns.Add(DataTable.Result.Coulmns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
                mtxResult.Columns.Add(DataTable.Result.Coulmns.CardType, BoFieldsType.ft_AlphaNumeric, 20);
                // With ms_None the grid has no row selection. Partners are chosen only through the
                // Merge check box column.
                var grdResult = form.Grids.Add(Grid.Result, mtxResult, 470, 300, BoMatrixSelect.ms_None);

                // These check boxes are bound to fields of the detail configuration table, so they
                // open showing the stored defaults.
                var cbSaveAct = form.CheckBoxes.Add(Checkbox.SaveAsActivity, LRF.Translation.SaveAsActivity, "@BOY_20_BFCFGD", "U_BOY_SAA", 120);
                var cbAttachFile = form.CheckBoxes.Add(Checkbox.AttachMergeFile, LRF.Translation.AttachMergeFile, "@BOY_20_BFCFGD", "U_BOY_AMF", 120);
                var cbPersonal = form.CheckBoxes.Add(Checkbox.Personal, LRF.Translation.Personal, "@BOY_20_BFCFGD", "U_BOY_PER", 60);
                var cbClosed = form.CheckBoxes.Add(Checkbox.Closed, LRF.Translation.Closed, "@BOY_20_BFCFGD", "U_BOY_CLO", 60);
                var cbInactive = form.CheckBoxes.Add(Checkbox.Inactive, LRF.Translation.Inactive, "@BOY_20_BFCFGD", "U_BOY_IN", 60);
                var cbReminder = form.CheckBoxes.Add(Checkbox.Reminder, LRF.Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REM", 60);

                // Positioning / linking / tab order
                stBPselection.Move(10, 5);
                cbBusinessPartnerSelection.PlaceRightTo(stBPselection);
                bCenterAdvanced.PlaceRightTo(cbBusinessPartnerSelection, 7);
                bCenterAdvanced.Height = bCenterAdvanced.Height - 5;

                grdResult.Move(5, 25);
                rbTemplate.PlaceBelow(stBPselection, 315);
                cbTemplates.PlaceRightTo(rbTemplate, 100);
                bRightBrowseTemplate.PlaceRightTo(cbTemplates, 2);
                rbFile.PlaceBelow(rbTemplate, 10);
                txtFile.PlaceRightTo(rbFile, 100);
                bRightBrowseFile.PlaceRightTo(txtFile, 2);

                cbSaveAct.PlaceBelow(rbFile);
                cbSaveAct.PlaceBelow(txtFile, 5);
                cbAttachFile.PlaceBelow(cbSaveAct, 5);
                rbSave.PlaceRightTo(cbAttachFile, 5);
                rbSaveTemplate.PlaceRightTo(rbSave, 5);

                stType.PlaceBelow(cbAttachFile, 5);
                cbLMT.PlaceRightTo(stType, 20);
                stActivity.PlaceRightTo(cbLMT, 10);
                cbActivity.PlaceRightTo(stActivity, 0);
                stActivitySubject.PlaceBelow(stType, 5);
                cbActivityAssignedTo.PlaceBelow(cbLMT, 5);
                stActivityLinkedToTypes.PlaceBelow(stActivity, 5);
                cbActivityLinkedToTypes.PlaceBelow(cbActivity, 5);
                stRemarks.PlaceBelow(stActivitySubject, 5);
                txtRemarks.PlaceBelow(cbActivityAssignedTo, 5);
                stContent.PlaceBelow(stRemarks, 5);
                txtContent.PlaceBelow(txtRemarks, 5);
                cbPersonal.PlaceBelow(txtContent, 5);
                cbClosed.PlaceRightTo(cbPersonal);
                cbInactive.PlaceRightTo(cbClosed);
                cbReminder.PlaceBelow(stContent, 70);
                txtReminder.PlaceRightTo(cbReminder, 15);
                cbp.PlaceRightTo(txtReminder, 5);

                // Tab order runs through the input controls from the partner selection down to the
                // reminder type.
                form.SetTabOrder(cbBusinessPartnerSelection, cbTemplates, txtFile, cbLMT, cbActivity, cbActivityAssignedTo, cbActivityLinkedToTypes, txtRemarks, txtContent, txtReminder, cbp);

                stType.LinkTo(cbAttachFile);
                rbTemplate.LinkTo(cbTemplates);
                rbFile.LinkTo(txtFile);
                bRightBrowseFile.LinkTo(txtFile);
                cbLMT.LinkTo(stType);
                stActivity.LinkTo(stType);
                cbActivity.LinkTo(stActivity);
                cbActivityAssignedTo.LinkTo(stType);
                stActivityLinkedToTypes.LinkTo(stType);
                cbActivityLinkedToTypes.LinkTo(stActivityLinkedToTypes);
                txtRemarks.LinkTo(stType);
                txtContent.LinkTo(stType);
                cbClosed.LinkTo(stType);
                cbInactive.LinkTo(stType);
                cbPersonal.LinkTo(stType);
                bRightBrowseTemplate.LinkTo(cbTemplates);
                rbSave.LinkTo(cbAttachFile);
                rbSaveTemplate.LinkTo(rbSave);
                txtReminder.LinkTo(cbReminder);
                cbp.LinkTo(txtReminder);

                // FormatGrid runs here and again on every OpenForm. Its guard on the valid values
                // keeps the CardType list from being added twice.
                FormatGrid(form);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>Opens this form.</summary>
        private static void OpenForm()
        {
            ActivityDefaultController.GetConfiguration();

            var form = DesignForm();
            // The Freeze scope holds off redrawing until all data sources and combo boxes are
            // filled.
            using (form.Freeze())
            {
                var configData = form.DBDatasources["@BOY_20_BFCFG"];
                // Query loads every row of each configuration table. The template loop below and
                // GetFileFromTemplate rely on these loaded rows.
                configData.Query();
                var configDetailData = form.DBDatasources["@BOY_20_BFCFGD"];
                configDetailData.Query();

                FormatGrid(form);
                var businessPartnerSelections = BusinessPartnerSelectionController.Instance.GetBusinessPartnerSelectionsAsValidValues();
                // A blank entry goes first, so no selection is preselected. Choosing the blank
                // entry later clears the grid.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref businessPartnerSelections);
                form.ComboBoxes[ComboBox.BusinessPartnerSelection].SetValidValues(businessPartnerSelections);

                string defaultValue = string.Empty;
                var vv = new Dictionary<string, string>();
                // Populate comboboxes with valid values
                for (var i = 0; i < configData.Size; i++)
                {
                    var key = configData.GetValueAsString("Code", i);
                    var value = configData.GetValueAsString("U_BOY_DESC", i);
                    vv.Add(key, value);
                    if (configData.GetValueAsString("U_BOY_DEFA", i) == "Y")
                    {
                        defaultValue = key;
                    }
                }

                form.ComboBoxes[ComboBox.ReminderType].SetValidValues(SharedView.GetDurationTypeValidValues());
                form.ComboBoxes[ComboBox.Activity].SetValidValues(SharedView.GetActivityValidValues());
                form.ComboBoxes[ComboBox.Template].SetValidValues(vv);
                form.ComboBoxes[ComboBox.Type].SetValidValues(ValidValuesHelper.Common.ActivityTypes);
                form.ComboBoxes[ComboBox.AssignedTo].SetValidValues(ValidValuesHelper.Common.ActivityAssignedTo);

                // Set default selections
                form.UserDatasources[UserDataSource.TemplateOption].ValueAsString = "1";
                form.UserDatasources[UserDataSource.Template].ValueAsString = defaultValue;
                // Activities are assigned to the current user by default.
                form.UserDatasources[UserDataSource.AssignedTo].ValueAsInteger = UserInformation.CurrentUser.InternalKey;
                form.UserDatasources[UserDataSource.Type].ValueAsInteger = -1;

                // Fills the Subject combo for the Type just set. It must run after the Type value
                // is assigned.
                SelectActivityType(form);
                // The activity controls start enabled only when the stored save-as-activity flag
                // is "Y". The field is read without a row index.
                DisableActivityControls(form, configDetailData.GetValueAsString("U_BOY_SAA") == "Y");
                DisableReminder(form);
            }
            form.Update();
            // Focus starts on the file path field.
            form.EditTexts[EditText.File].Focus();
        }

        /// <summary>
        /// Rebuilds the Subject list from the selected Type on every Type change. A "-1" blank
        /// entry goes first and index 0 is selected, so any earlier subject is always reset.
        /// </summary>
        private static void SelectActivityType(B1Form eventForm)
        {
            string selectedActivityType = eventForm.ComboBoxes[ComboBox.Type].SelectedValue;
            var control = eventForm.ComboBoxes[ComboBox.Subject];
            control.Clear();
            var vv = ValidValuesHelper.Common.GetActivitySubjectLinkedToTypeAsValidValues(selectedActivityType);
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref vv);
            control.SetValidValues(vv);
            control.SelectByIndex(0);
        }

        private static void SelectFile(B1Form eventForm)
        {
            // The dialog is filtered to Word documents. A null or empty result leaves the form
            // unchanged.
            string file = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.WordDocument);

            if (!string.IsNullOrEmpty(file))
            {
                // set userdatasource and the option button according to this selection
                eventForm.UserDatasources[UserDataSource.File].ValueAsString = file;
                // Choosing a file switches the option to File ("2"), so Merge uses this path
                // instead of the template.
                eventForm.UserDatasources[UserDataSource.TemplateOption].ValueAsString = "2";
            }
        }

        /// <summary>
        /// Blocks leaving the reminder field when the period is negative. Zero and positive values
        /// pass.
        /// </summary>
        private static void ValidateReminderPeriod(SBO.UI.Events.B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                double period = eventForm.EditTexts[EditText.ReminderPeriod].ValueAsDouble;
                if (period < 0)
                {
                    eventForm.EditTexts[EditText.ReminderPeriod].Focus();
                    // Setting BubbleEvent to false cancels the validate event and keeps the cursor
                    // in the field.
                    pVal.BubbleEvent = false;
                }
            }
            catch
            {
                // When the value cannot be read as a number, the only action is this status bar
                // message; BubbleEvent is not changed.
                Notification.StatusbarError(LRF.Translation.IncorrectFormat);
            }
        }

        private static void DisableReminder(B1Form eventForm)
        {
            // The reminder controls show for every activity but a task ("T"), which takes no
            // reminder (see ActivityController.AddActivity).
            bool hide = eventForm.ComboBoxes[ComboBox.Activity].GetDataSourceValueAsString() != "T";
            SharedView.MassSetVisibility(eventForm, hide, Checkbox.Reminder, EditText.ReminderPeriod, ComboBox.ReminderType);
        }

        /// <summary>
        /// The enabled parameter switches all activity-related controls together, including the
        /// attachment and reminder options.
        /// </summary>
        private static void DisableActivityControls(B1Form eventForm, bool enabled)
        {
            if (!enabled)
            {
                // Before disabling, focus moves to the file field, so none of the controls about
                // to be disabled holds it.
                eventForm.EditTexts[EditText.File].Focus();
            }

            SharedView.MassSetEnabled(eventForm, enabled, ComboBox.Activity, ComboBox.Type, ComboBox.AssignedTo, ComboBox.Subject, EditText.Remarks, EditText.Content, Checkbox.AttachMergeFile, Checkbox.Inactive, Checkbox.Personal, Checkbox.Closed, Checkbox.Reminder, EditText.ReminderPeriod, ComboBox.ReminderType, OptionButtons.SaveMerged, OptionButtons.SaveTemplate);
            if (enabled)
            {
                // When the controls are enabled, focus goes to Remarks, the first free-text
                // activity field.
                eventForm.EditTexts[EditText.Remarks].Focus();
            }
        }

        /// <summary>
        /// Selects all or none of the business partners in the grid.
        /// </summary>
        private static void SelectAllNoneBusinessPartners(B1Form eventForm)
        {
            // Acts as a toggle. If any row is marked "Y", every row is set to "N"; otherwise every
            // row is set to "Y". For example, Y,N,N becomes N,N,N, and N,N,N becomes Y,Y,Y. An
            // empty table is left as it is.
            var dt = eventForm.DataTables[DataTable.Result.Uid];
            var anyMarked = false;
            // The scan stops at the first marked row.
            for (int i = 0; !anyMarked && i < dt.Rows.Count; i++)
            {
                anyMarked = dt.GetValueAsString(DataTable.Result.Coulmns.Merge, i) == "Y";
            }

            using (eventForm.Freeze())
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.SetValue(DataTable.Result.Coulmns.Merge, i, anyMarked ? "N" : "Y");
                }
            }
        }

        /// <summary>Formats the grid according to this designed required.</summary>
        /// <param name="eventForm">The event form.</param>
        private static void FormatGrid(B1Form eventForm)
        {
            // Sets widths and captions for the four result columns.
            var grdResult = eventForm.Grids[Grid.Result];
            grdResult.CheckBoxColumns[DataTable.Result.Coulmns.Merge].SetInfo(25, string.Empty);

            var cCardCode = grdResult.EditTextColumns[DataTable.Result.Coulmns.CardCode];
            cCardCode.SetInfo(false, 100, SboTranslation.BpCode);
            // The business partner object type on CardCode turns the code into a link to the
            // partner record.
            cCardCode.LinkedObjectType = ((int)BoObjectTypes.oBusinessPartners).ToString();

            grdResult.EditTextColumns[DataTable.Result.Coulmns.CardName].SetInfo(false, 255, SboTranslation.BpName);
            var cType = grdResult.ComboBoxColumns[DataTable.Result.Coulmns.CardType];
            cType.SetInfo(false, 60, SboTranslation.BpType);
            // cdt_Description shows Customer, Lead or Supplier instead of the stored code C, L or
            // S.
            cType.DisplayType = BoComboDisplayType.cdt_Description;

            // Valid values are added only once, because FormatGrid runs both at design time and on
            // every open.
            if (cType.ValidValues.Count == 0)
            {
                var vvBPtype = new Dictionary<string, string>();
                vvBPtype.Add("C", SboTranslation.Customer);
                vvBPtype.Add("L", SboTranslation.Lead);
                vvBPtype.Add("S", SboTranslation.Supplier);
                cType.SetValidValues(vvBPtype);
            }
            grdResult.AutoResizeColumns();
        }

        /// <summary>
        /// Populates the grid.
        /// </summary>
        public static void PopulateGrid(B1Form eventForm, IList<BusinessPartner> businessPartnerCollection, bool promptToAppend)
        {
            // Fills the result grid with the given partners and marks every new row "Y". When
            // promptToAppend is true and the grid already has rows, the user chooses between
            // adding the partners and overwriting the grid. An empty grid always overwrites
            // without a prompt.
            bool append = false;
            if (promptToAppend)
            {
                if (eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0)
                {
                    // append new bp's to current list?
                    append = Notification.Prompt(LRF.Translation.AddTheSelectedBusinessPartnersToTheSelection, SboTranslation.Add, SboTranslation.Overwrite, true);
                }
            }

            var dtResult = eventForm.DataTables[DataTable.Result.Uid];
            int resultRow;
            if (append)
            {
                // Appending writes from the current row count onward and first drops partners
                // whose CardCode is already in the grid.
                resultRow = dtResult.Rows.Count;
                businessPartnerCollection = RemoveExistingBusinesspartners(businessPartnerCollection, dtResult);
            }
            else
            {
                // clear result and populate grid
                resultRow = 0;
                dtResult.Rows.Clear();
            }

            int i = 1;
            using (eventForm.Freeze())
            {
                // All needed rows are added in one call and then filled in order from resultRow.
                dtResult.Rows.Add(businessPartnerCollection.Count);
                foreach (var businessPartner in businessPartnerCollection)
                {
                    // notify every 100 rows something is happening
                    if (i % 100 == 0)
                    {
                        Notification.StatusbarWarning(LRF.Translation.FillingGridWithBusinessPartners + " " + i + " " + LRF.Translation.Of + " " + businessPartnerCollection.Count);
                    }
                    ++i;


                    dtResult.SetValue(DataTable.Result.Coulmns.CardCode, resultRow, businessPartner.CardCode);
                    dtResult.SetValue(DataTable.Result.Coulmns.CardName, resultRow, businessPartner.CardName);
                    dtResult.SetValue(DataTable.Result.Coulmns.CardType, resultRow, businessPartner.CardType);
                    dtResult.SetValue(DataTable.Result.Coulmns.Merge, resultRow, "Y");
                    ++resultRow;
                }
            }
            Notification.Statusbar(LRF.Translation.DoneFillingGrid, BoStatusBarMessageType.smt_Success);
        }

        /// <summary>
        /// For each CardCode already in the grid, removes the first partner with that code from the
        /// collection. The collection is changed in place and then returned.
        /// </summary>
        private static IList<BusinessPartner> RemoveExistingBusinesspartners(IList<BusinessPartner> businessPartnerCollection, SBO.UI.FormItems.B1DataTable dt)
        {
            // remove all business partners already existing in the list from the result that needs to be inserted.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var cardCode = dt.GetValueAsString(DataTable.Result.Coulmns.CardCode, i);
                foreach(var bp in businessPartnerCollection.Where(businessPartner => businessPartner.CardCode == cardCode))
                {
                    // The break is required: removing an item while the Where query still
                    // enumerates the same list would invalidate the enumerator.
                    businessPartnerCollection.Remove(bp);
                    break;
                }
            }

            return businessPartnerCollection;
        }

        /// <summary>
        /// Reloads the selection list, with a blank entry first, the same way OpenForm builds it.
        /// It does not change the current grid contents.
        /// </summary>
        public static void RefreshBusinessPartnerSelection(B1Form eventForm)
        {
            var cb = eventForm.ComboBoxes[ComboBox.BusinessPartnerSelection];
            cb.Clear();
            var vv = BusinessPartnerSelectionController.Instance.GetBusinessPartnerSelectionsAsValidValues();
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref vv);
            cb.SetValidValues(vv);
        }

        /// <summary>
        /// A non-blank code runs that selection's TemplateSql and overwrites the grid without a
        /// prompt. A code that is not found leaves the grid unchanged. A blank choice clears the
        /// grid.
        /// </summary>
        private static void SelectBusinessPartnerSelection(B1Form eventForm)
        {
            var controller = BusinessPartnerSelectionController.Instance;

            string selectedBusinessPartnerSelection = eventForm.ComboBoxes[ComboBox.BusinessPartnerSelection].SelectedValue;
            var dtResult = eventForm.DataTables[DataTable.Result.Uid];
            if (selectedBusinessPartnerSelection != string.Empty)
            {
                var businessPartnerSelection = controller.BusinessPartnerSelections.GetByCode(selectedBusinessPartnerSelection);
                if (businessPartnerSelection != null)
                {
                    var businessPartnerCollection = BusinessPartnerSelectionController.GetBusinessPartnersFromSql(businessPartnerSelection.TemplateSql);
                    PopulateGrid(eventForm, businessPartnerCollection, false);
                }
            }
            else
            {
                dtResult.Rows.Clear();
            }
        }

        /// <summary>
        /// Performs the merge.
        /// </summary>
        private static void Merge(B1Form eventForm)
        {
            // Collects the CardCode of every row marked "Y" and merges only those. With no marked
            // rows it only shows a warning.
            Notification.StatusbarWarning(LRF.Translation.MergingPleaseWait);
            List<string> bpCodes = new List<string>();
            var dt = eventForm.DataTables[DataTable.Result.Uid];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.Result.Coulmns.Merge, i) == "Y")
                {
                    bpCodes.Add(dt.GetValueAsString(DataTable.Result.Coulmns.CardCode, i));
                }
            }

            if (bpCodes.Count > 0)
            {
                // The attachment type is 2 when the merged-document option is selected and 1
                // otherwise.
                var attachmentType = (AttachmentType)(eventForm.OptionBtns[OptionButtons.SaveMerged].Selected ? 2 : 1);
                // TemplateOption "1" or "2" is cast directly to LetterMergeSource.
                var sourceType = (LetterMergeSource)eventForm.UserDatasources[UserDataSource.TemplateOption].ValueAsInteger;
                string filePath = eventForm.UserDatasources[UserDataSource.File].ValueAsString;
                string template = eventForm.UserDatasources[UserDataSource.Template].ValueAsString;
                bool saveActivity = eventForm.CheckBoxes[Checkbox.SaveAsActivity].Checked;
                bool attachMergeFile = eventForm.CheckBoxes[Checkbox.AttachMergeFile].Checked;

                try
                {
                    Notification.StatusbarSuccess(LRF.Translation.MergingPleaseWait);
                    string sourceFilePath;
                    string targetFilePath;

                    // The template path is looked up even when a file is chosen. GetFilePaths
                    // receives both the file and the template path and decides the source and
                    // target paths from the attachment and source types.
                    MergeController.GetFilePaths(attachmentType, sourceType, filePath, GetFileFromTemplate(eventForm, template), out sourceFilePath, out targetFilePath);
                    MergeController.MassBusinessPartnerLetterMerge(bpCodes, attachmentType, sourceFilePath, targetFilePath);
                    // Activities are saved only when the merge call returns without an exception.
                    if (saveActivity)
                    {
                        SaveActivities(eventForm, bpCodes, attachMergeFile, attachmentType, sourceFilePath, targetFilePath);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the path lookup, the merge or the activity saving is
                    // logged and shown on the status bar. Nothing after the failing step runs.
                    Log.WriteDefaultLogEntry("Error in Mass Letter Merge: " + ex, LogEntryType.Error);
                    Notification.StatusbarError(ex.Message);
                }
            }
            else
            {
                Notification.StatusbarWarning(LRF.Translation.NoBusinessPartnersSelectedForMerge);
            }
        }

        /// <summary>
        /// Finds the configuration row whose Code matches and returns its U_BOY_PATH. The first
        /// match wins, and an empty string is returned when no row matches, for example when no
        /// template is chosen. It relies on the rows loaded by OpenForm.
        /// </summary>
        private static string GetFileFromTemplate(B1Form eventForm, string templateCode)
        {
            var configData = eventForm.DBDatasources["@BOY_20_BFCFG"];
            for (int i = 0; i < configData.Size; i++)
            {
                if (configData.GetValueAsString("Code", i) == templateCode)
                {
                    return configData.GetValueAsString("U_BOY_PATH", i);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Saves the activity.
        /// </summary>
        private static void SaveActivities(B1Form eventForm, IList<string> bpCodes, bool attachMergeFile, AttachmentType attachmentType, string sourceFilePath, string targetFilePath)
        {
            // One activity object is built from the form's current values with an empty BpCode.
            // The loop reuses it for every partner by changing only BpCode.
            LetterMergeActivity la = new LetterMergeActivity(string.Empty, Convert.ToInt32(eventForm.ComboBoxes[ComboBox.AssignedTo].SelectedValue),
                    eventForm.EditTexts[EditText.Remarks].ValueAsString, eventForm.EditTexts[EditText.Content].ValueAsString, eventForm.ComboBoxes[ComboBox.Activity].SelectedValue, Convert.ToInt32(eventForm.ComboBoxes[ComboBox.Type].SelectedValue), eventForm.ComboBoxes[ComboBox.Subject].SelectedValue,
                    eventForm.CheckBoxes[Checkbox.Closed].Checked, eventForm.CheckBoxes[Checkbox.Inactive].Checked, eventForm.CheckBoxes[Checkbox.Personal].Checked, 0, eventForm.CheckBoxes[Checkbox.Reminder].Checked, eventForm.EditTexts[EditText.ReminderPeriod].ValueAsDouble,
                    (BoDurations)eventForm.ComboBoxes[ComboBox.ReminderType].GetDataSourceValueAsInteger());

            int successAddedActivities = 0;
            int successAddedActivitiesFailed = 0;
            // The attachment is added once before any activity is created. If it fails, a message
            // is shown and the activities are still added.
            if (attachMergeFile)
            {
                if (!ActivityController.AddActivityAttachment(la, attachmentType, sourceFilePath, targetFilePath))
                {
                    Notification.MessageBox(LRF.Translation.ErrorAttachingFile + " " + GetLastError.ErrorNumberAndDescription);
                }
            }
            // Each partner gets its own activity. A failure shows a message box for that partner
            // and is counted, and the loop continues with the next one.
            for (int i = 0; i < bpCodes.Count; i++)
            {
                Notification.StatusbarWarning(LRF.Translation.AddingActivity + " " + (i + 1) + "/" + bpCodes.Count);
                la.BpCode = bpCodes[i];
                if (ActivityController.AddActivity(la))
                {
                    ++successAddedActivities;
                }
                else
                {
                    ++successAddedActivitiesFailed;
                    Notification.MessageBox(LRF.Translation.ErrorWhileAddingActivity + " " + GetLastError.ErrorNumberAndDescription);
                }
            }

            // Final summary. For three codes where only the second fails, it reports 1 not saved
            // and 2 saved.
            Notification.MessageBox(LRF.Translation.ActivitiesNotSaved + " " + successAddedActivitiesFailed + Environment.NewLine + LRF.Translation.ActivitiesSaved + ": " + successAddedActivities);
        }

        #endregion Actions

        #region Const

        /// <summary>
        /// Item ids for the form controls. The user data source ids further down repeat these ids
        /// with a "U" suffix.
        /// </summary>
        private struct Button
        {
            public const string AdvancedTemplate = "BOY_12";
            public const string BrowseFile = "BOY_11";
            public const string BrowseTemplate = "BOY_32";
            public const string Merge = "BOY_10";
        }

        private struct Checkbox
        {
            public const string AttachMergeFile = "BOY_17";
            public const string Closed = "BOY_15";
            public const string Inactive = "BOY_16";
            public const string Personal = "BOY_14";
            public const string Reminder = "BOY_29";
            public const string SaveAsActivity = "BOY_13";
        }

        private struct ComboBox
        {
            public const string Activity = "BOY_20";
            public const string AssignedTo = "BOY_22";
            public const string BusinessPartnerSelection = "BOY_19";
            public const string ReminderType = "BOY_31";
            public const string Subject = "BOY_23";
            public const string Template = "BOY_18";
            public const string Type = "BOY_21";
        }

        /// <summary>
        /// The result table id BOY_26 is separate from the grid id BOY_25 that displays it. The
        /// column names are used as keys in the grid and the data table.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_26";

                public struct Coulmns
                {
                    public const string CardCode = "CardCode";
                    public const string CardName = "CardName";
                    public const string CardType = "CardType";
                    public const string Merge = "Merge";
                }
            }
        }

        private struct EditText
        {
            public const string Content = "BOY_27";
            public const string File = "BOY_24";
            public const string Remarks = "BOY_28";
            public const string ReminderPeriod = "BOY_30";
        }

        private struct Grid
        {
            public const string Result = "BOY_25";
        }

        private struct OptionButtons
        {
            public const string File = "BOY_09";
            public const string SaveMerged = "BOY_34";
            public const string SaveTemplate = "BOY_33";
            public const string Template = "BOY_08";
        }

        private struct StaticText
        {
            public const string Activity = "BOY_02";
            public const string AssignedTo = "BOY_04";
            public const string BPselection = "BOY_01";
            public const string Content = "BOY_07";
            public const string Remarks = "BOY_06";
            public const string Subject = "BOY_05";
            public const string Type = "BOY_03";
        }

        /// <summary>
        /// Each id is its control's id plus "U": BOY_08U backs the Template option button BOY_08,
        /// and BOY_09U backs the File option button BOY_09.
        /// </summary>
        private struct UserDataSource
        {
            public const string AssignedTo = "BOY_22U";
            public const string BpSelection = "BOY_19U";
            public const string Content = "BOY_27U";
            public const string File = "BOY_24U";
            public const string FileOption = "BOY_09U";
            public const string Remarks = "BOY_28U";
            public const string Subject = "BOY_23U";
            public const string Template = "BOY_18U";
            public const string TemplateOption = "BOY_08U";
            public const string Type = "BOY_21U";
        }

        #endregion Const

        #region Documentation

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The help topic is set after the base call, so this form's topic replaces whatever
            // the base set.
            e.TopicId = "LetterMergeDailyUse";
        }

        #endregion Documentation
    }
}
