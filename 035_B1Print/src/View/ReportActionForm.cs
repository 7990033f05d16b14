/*
 * Runs the SAP Business One form for report action records in @BOY_85_ACTION and its child tables
 * @BOY_85_ACTION_L01 to L10: create, edit, find, duplicate, delete, import and export. The item,
 * right-click, menu and form-data overrides each check the form type and then hand the work to
 * static helpers. The type combo stores a Panelevel number, and that number is also the pane
 * level, so picking a type shows that action's pane; DesignForm builds every pane only when no
 * saved layout is found. ValidateForm runs before add and update and returns false, with a status
 * bar message, to stop the save. The AddTarget user datasources carry a caller's form, item,
 * column and row from the four-argument OpenForm to the after-add branch, which writes the new
 * code back into the caller and closes this form.
 */
namespace B1Print.View

{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using B1Print.Control;
    using B1Print.Control.ImportExport;
    using B1Print.IXVONIX;
    using B1Print.Model;

    using Elderix.HtmlEditor;
    using Elderix.Utilities;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using SAPbobsCOM;

    using SAPbouiCOM;

    using Shared.Control;

    /// <summary>
    /// Report Action Form
    /// </summary>
    public class ReportActionForm : ModuleFormAdapter
    {
        #region FormType

        /// <summary>
        /// Report Action Form name
        /// </summary>
        public const string FormType = "BOY_85_REPORT_ACTION";

        #endregion

        #region Constructors

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="addonData">
        /// The addon data.
        /// </param>
        public ReportActionForm(AddonData addonData)
            : base(addonData)
        {
            // Subscribes to a static event, so each constructed instance adds its own handler. The
            // handler never uses instance state: it finds the target form only by the unique id
            // that the editor hands back with the text.
            HtmlEditor.SaveClicked += this.HtmlEditor_SaveClicked;
            this.DefinedFormType = FormType;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// HTML Editor save clicked
        /// </summary>
        /// <param name="e">
        /// The event args.
        /// </param>
        /// <param name="formUniqueId">
        /// The form unique id.
        /// </param>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        private void HtmlEditor_SaveClicked(EventArgs e, string formUniqueId, string text, string item)
        {
            B1Form eventForm;
            // The form is looked up by the unique id the editor received when it was opened. If
            // that form has been closed in the meantime, the edited text is dropped and no message
            // is shown.
            if (B1Form.IsFormOpen(formUniqueId, true, out eventForm))
            {
                // Texts of up to 255999 characters are written unchanged. A text of 256000
                // characters or more takes the else path: the status bar shows an error and only
                // the first 256000 characters are kept. For example, a 300000-character body keeps
                // characters 0 to 255999 and loses the remaining 44000. A text of exactly 256000
                // characters also takes this path; it keeps all of its text but still shows the
                // message.
                if (text.Length < 256000)
                {
                    eventForm.EditTexts[item].ValueAsString = text;
                }
                else
                {
                    Notification.StatusbarError("SAP cannot handle a string bigger than 256000, your text has been shortened");
                    eventForm.EditTexts[item].ValueAsString = text.Substring(0, 256000);
                }
            }
        }

        #endregion

        #region B1 event methods

        /// <summary>
        /// Called when [event item].
        /// </summary>
        /// <param name="pVal">
        /// The p val.
        /// </param>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter handler runs before any form-specific code, so shared behaviour has
            // already been applied when the branches below run.
            base.EventItem(pVal, eventForm);

            // Disable clicks on the line number columns of the matrixes
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Email.Recipients.Uid, Matrix.Email.Recipients.Columns.Hash);
            // The same column-click blocking is applied to the line-number column of the
            // sub-actions matrix and the condition results matrix. All three calls pass FormType,
            // which limits them to events from this form type.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.MultipleActions.SubActions.Uid, Matrix.MultipleActions.SubActions.Columns.Hash);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Conditional.ConditionResults.Uid, Matrix.Conditional.ConditionResults.Columns.Hash);

            // SetupValidValues and LogInstanceOpenAdditionalActions are passed in as callbacks
            // together with FormType and the log table name. The second callback shows the pane
            // for the stored type and recounts the additional attachments.
            pVal.SetupLogInstanceOpen(FormType, "BOY_85_REPORTACTION", eventForm, SetupValidValues, this.LogInstanceOpenAdditionalActions);

            // Every test below is part of one else-if chain, so a single event runs at most one
            // branch. Order matters where two tests could match the same event: the tab-key tests
            // for a matrix column come before the validate tests for the same column, and only the
            // first matching test runs.
            if (pVal.FormTypeEx == FormType)
            {
                // A validate event on the Code field copies the typed code into
                // AddTargetReportAction, but only while that datasource already holds a value.
                // SetNewAutoCode fills it, so it is non-empty once a code has been suggested. The
                // copy matters because SendNewlyCreatedToWindowThatOpenedConfiguration later
                // writes this stored value, not the field, back into the calling form.
                if (pVal.IsValidate(EditText.Code))
                {
                    if (eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString != string.Empty)
                    {
                        eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString = eventForm.EditTexts[pVal.ItemUID].ValueAsString;
                    }
                }
                else if (pVal.IsItemPressed("1", EventState.BeforeAction) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    // Before an add or update goes ahead, each child table from @BOY_85_ACTION_L01
                    // to @BOY_85_ACTION_L10 is passed to FixMissingDatasources. The three tables
                    // that have a matrix on this form (L01 sub-actions, L03 recipients, L04
                    // condition results) pass that matrix uid; the other seven pass null.
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L01", Matrix.MultipleActions.SubActions.Uid);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L02", null);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L03", Matrix.Email.Recipients.Uid);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L04", Matrix.Conditional.ConditionResults.Uid);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L05", null);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L06", null);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L07", null);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L08", null);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L09", null);
                    FixMissingDatasourcesController.FixMissingDatasources(
                        eventForm, "@BOY_85_ACTION_L10", null);

                    // ValidateForm collects every error and writes them to the status bar. When it
                    // returns false, BubbleEvent becomes false and the press does not go on to
                    // save the record. The same check runs again in EventFormData for data add and
                    // update events.
                    pVal.BubbleEvent = ValidateForm(eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.ActionSuccess))
                {
                    // Only a successful add is handled. A successful press in update mode also
                    // reaches this branch, but nothing inside it runs.
                    if (pVal.IsFormModeAdd)
                    {
                        // Both target uids are filled only by the four-argument OpenForm, which is
                        // used when another form asks for a new action. A form opened any other
                        // way has both empty and takes the else branch.
                        string addTargetItemUid = eventForm.UserDatasources[UserDatasources.AddTargetItemUid].ValueAsString;
                        string addTargetFormUid = eventForm.UserDatasources[UserDatasources.AddTargetParentFormUid].ValueAsString;

                        if (!string.IsNullOrEmpty(addTargetItemUid) && !string.IsNullOrEmpty(addTargetFormUid))
                        {
                            // Writes the new code into the caller's edit text, matrix cell or grid
                            // cell and closes this form. If the caller can no longer be reached,
                            // the method falls back to suggesting a new auto code instead.
                            SendNewlyCreatedToWindowThatOpenedConfiguration(
                                pVal, eventForm, addTargetItemUid, addTargetFormUid);
                        }
                        else if (pVal.IsFormModeAdd)
                        {
                            // Prepares the form, which is still in add mode, for the next record:
                            // a fresh suggested code, the show-report pane and an attachment
                            // caption reset to zero. Without this, the next add would start with
                            // the code that was just saved.
                            SetNewAutoCode(eventForm);

                            // refresh data view
                            eventForm.PaneLevel = Panelevel.ShowReport;

                            // The reset only changes the button caption to the zero count. The
                            // hidden attachment field itself is not read or cleared here.
                            ResetAdditionalAttachements(eventForm);
                        }
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.Type) && !pVal.IsFormModeFind)
                {
                    // A new type value shows the matching pane through ChangePanelevel. In find
                    // mode this branch is skipped, so picking a type as a search value does not
                    // switch the pane or write defaults.
                    ChangePanelevel(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Email.AddRecipient))
                {
                    // Recipient lines pass null as the column to focus. The sub-action and
                    // condition-result lines below pass their action or result column, so the
                    // cursor lands there after the line is added.
                    AddLine(pVal, eventForm.Matrixes[Matrix.Email.Recipients.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L03"], null);
                }
                else if (pVal.IsItemPressed(Button.Email.RemoveRecipient))
                {
                    // Removal asks for confirmation first and then works on the selected rows of
                    // the recipients matrix and the L03 datasource bound to it.
                    RemoveLine(pVal, eventForm.Matrixes[Matrix.Email.Recipients.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L03"]);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    // Both Export and Import first prompt whether to handle one record or several,
                    // except that export outside OK and update mode goes straight to the bulk
                    // form.
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.MultipleActions.AddSubAction))
                {
                    AddLine(pVal, eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L01"], Matrix.MultipleActions.SubActions.Columns.Action);
                }
                else if (pVal.IsItemPressed(Button.Conditional.AddLine))
                {
                    AddLine(pVal, eventForm.Matrixes[Matrix.Conditional.ConditionResults.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L04"], Matrix.Conditional.ConditionResults.Columns.ConditionResult);
                }
                else if (pVal.IsItemPressed(Button.MultipleActions.RemoveSubAction))
                {
                    RemoveLine(pVal, eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L01"]);
                }
                else if (pVal.IsItemPressed(Button.Conditional.RemoveLine))
                {
                    RemoveLine(pVal, eventForm.Matrixes[Matrix.Conditional.ConditionResults.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L04"]);
                }
                else if (pVal.IsItemPressed(Button.PrintReport.BrowsePrinter))
                {
                    // The printer chooser is given this form's unique id and the printer field
                    // uid. These are the two values it needs to write its choice back into that
                    // field.
                    SelectPrinterForm.OpenForm(eventForm.UniqueID, EditText.PrintReport.Printer);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.MultipleActions.SubActions.Uid, Matrix.MultipleActions.SubActions.Columns.Action))
                {
                    // A linked-button press in a sub-action row opens a new report action form
                    // through the one-argument OpenForm, using the code in that row.
                    OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.Conditional.ConditionResults.Uid, Matrix.Conditional.ConditionResults.Columns.ActionToExecute))
                {
                    // The same applies to the action-to-execute column of the condition results
                    // matrix: the linked button opens the action named in that row.
                    OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.IsItemPressed(RadioButton.Email.ClientOutlook) || pVal.IsItemPressed(RadioButton.Email.ClientSmtp))
                {
                    // Pressing either client option button only triggers a form update. The stored
                    // value comes from the buttons' binding to U_BOY_MAIL_DELI, not from any code
                    // in this branch.
                    eventForm.Update();
                }
                else if (pVal.ItemUID == Matrix.MultipleActions.SubActions.Uid 
                    && pVal.BeforeAction 
                    && pVal.ColUID == Matrix.MultipleActions.SubActions.Columns.Action 
                    && pVal.EventType == BoEventTypes.et_KEY_DOWN 
                    && pVal.CharPressed == 9 
                    && pVal.Row != 0)
                {
                    // This branch fires on a key-down before action, with character code 9, in the
                    // action column of a data row (Row not 0). It passes true, so even an empty
                    // cell is checked and can open the chooser. The validate branch that follows
                    // passes false and ignores empty cells.
                    CheckAndOpenCustomReportActionChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsValidate(Matrix.MultipleActions.SubActions.Uid, new[] { Matrix.MultipleActions.SubActions.Columns.Action }))
                {
                    // On validate, a non-empty code that matches no existing action opens the
                    // chooser and cancels the event.
                    CheckAndOpenCustomReportActionChooseFromListIfNeeded(pVal, eventForm, false);
                }
                else if (pVal.ItemUID == Matrix.Conditional.ConditionResults.Uid
                    && pVal.BeforeAction
                    && pVal.ColUID == Matrix.Conditional.ConditionResults.Columns.ActionToExecute
                    && pVal.EventType == BoEventTypes.et_KEY_DOWN
                    && pVal.CharPressed == 9
                    && pVal.Row != 0)
                {
                    // Same tab-key handling as above, applied to the action-to-execute column of
                    // the condition results matrix.
                    CheckAndOpenCustomReportActionChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsValidate(Matrix.Conditional.ConditionResults.Uid, new[] { Matrix.Conditional.ConditionResults.Columns.ActionToExecute }))
                {
                    CheckAndOpenCustomReportActionChooseFromListIfNeeded(pVal, eventForm, false);
                }
                else if (pVal.IsItemPressed(Button.Email.ClientManageSmtp))
                {
                    // The client and server manage buttons open the same configuration form and
                    // pass only this form's unique id. The public UpdateSmtpData and
                    // UpdateExchangeData methods reload both combos of a kind when they are
                    // called.
                    SmtpConfigurationForm.OpenForm(eventForm.UniqueID);
                }
                else if (pVal.IsItemPressed(Button.Email.ServerManageSmtp))
                {
                    SmtpConfigurationForm.OpenForm(eventForm.UniqueID);
                }
                else if (pVal.IsItemPressed(Button.Email.ClientManageExchange))
                {
                    ExchangeConfigurationForm.OpenForm(eventForm.UniqueID);
                }
                else if (pVal.IsItemPressed(Button.Email.ServerManageExchange))
                {
                    ExchangeConfigurationForm.OpenForm(eventForm.UniqueID);
                }
                else if (pVal.IsItemPressed(Button.Email.AdditionalAttachments))
                {
                    // Hands the current attachment list and its three flags to a separate form.
                    // UpdateAdditionalAttachments further down is the method that writes such
                    // values back into this form.
                    OpenAdditionalAttachmentsForm(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.Conditional.SqlConditionCommon) && pVal.ItemChanged)
                {
                    // The template handling runs only when ItemChanged is set on the combo select
                    // event.
                    SelectCommonSql(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.CreateActivity.Type) && pVal.ItemChanged)
                {
                    // A new activity type reloads the subjects linked to that type and sets the
                    // subject to the blank -1 entry. The old subject may not belong to the new
                    // type.
                    this.UpdateCreateActivityRelatedSubject(eventForm, true);
                }
                else if (pVal.IsComboSelect(ComboBox.CreateActivity.UserType) && pVal.ItemChanged)
                {
                    // Switching the user type rebuilds the assigned-to list from users or from
                    // active employees and picks that list's default entry.
                    UpdateAssignedToBasedOnUserTypeSelection(eventForm, true);
                }
                else if (pVal.IsComboSelect(ComboBox.Email.ClientOutlookDraftOption) && pVal.ItemChanged)
                {
                    // Choosing the draft option or a configuration also selects the matching
                    // client delivery option. The option buttons are bound to U_BOY_MAIL_DELI, and
                    // their ValOn values are the same EmailDeliveryMethod numbers that
                    // SetClientDeliveryMethod writes there.
                    SetClientDeliveryMethod(eventForm, EmailDeliveryMethod.Outlook);
                }
                else if (pVal.IsComboSelect(ComboBox.Email.ClientSmtpConfig) && pVal.ItemChanged)
                {
                    SetClientDeliveryMethod(eventForm, EmailDeliveryMethod.Smtp);
                }
                else if (pVal.IsComboSelect(ComboBox.Email.ClientExchangeConfig) && pVal.ItemChanged)
                {
                    SetClientDeliveryMethod(eventForm, EmailDeliveryMethod.Exchange);
                }
                else if (pVal.IsComboSelect(ComboBox.Email.ServerSmtpConfig) && pVal.ItemChanged)
                {
                    // The server-side combos do the same for U_BOY_MAIL_DELIS, the field the
                    // server option buttons are bound to.
                    SetServerDeliveryMethod(eventForm, EmailDeliveryMethod.Smtp);
                }
                else if (pVal.IsComboSelect(ComboBox.Email.ServerExchangeConfig) && pVal.ItemChanged)
                {
                    SetServerDeliveryMethod(eventForm, EmailDeliveryMethod.Exchange);
                }
                else if (pVal.IsComboSelect(ComboBox.Email.GroupType) && pVal.ItemChanged)
                {
                    // Choosing a grouping type ticks the group-emails checkbox. That checkbox is
                    // bound to U_BOY_MAIL_GROUP in DesignFormEmailItems, so a type chosen here is
                    // not left inactive by an unticked box.
                    eventForm.DBDatasources["@BOY_85_ACTION"].SetValue("U_BOY_MAIL_GROUP", true);
                }
            }
        }

        #endregion

        #region B1 event methods helper methods

        /// <summary>
        /// The log instance open additional actions.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void LogInstanceOpenAdditionalActions(B1Form eventForm, LogInstanceOpenEventArgs e)
        {
            // Runs as the callback passed to SetupLogInstanceOpen. It shows the pane for the
            // stored type, which also applies ChangePanelevel's defaults in add or update mode,
            // and recounts the attachments from the hidden field.
            ChangePanelevel(eventForm);
            SetAdditionalAttachmentText(eventForm);
        }

        /// <summary>
        /// Setups the valid values.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void SetupValidValues(B1Form eventForm)
        {
            // The type keys are the Panelevel numbers. The datasource value of this combo can
            // therefore be used directly as the pane level in ChangePanelevel and cast to
            // ReportActionType in ShowHelp.
            AddActionTypes(eventForm.ComboBoxes[ComboBox.Type]);

            B1ComboBox showViewerTypes = eventForm.ComboBoxes[ComboBox.Show.ViewerType];
            // Most combos here get description-only expansion, so only the description half of
            // each key and description pair is displayed while the key is what the datasource
            // holds.
            showViewerTypes.ExpandType = BoExpandType.et_DescriptionOnly;
            showViewerTypes.SetValidValues(ValidValuesController.GetShowViewerTypesValidValues());

            B1ComboBox printFileExportComboBox = eventForm.ComboBoxes[ComboBox.Save.FileType];
            printFileExportComboBox.ExpandType = BoExpandType.et_DescriptionOnly;
            // The save-file, internal-message and create-activity attachment lists pass false to
            // GetFileExportTypesValidValues. The email attachment list passes true, and
            // ValidateFormEmailReport compares its stored value against ReportExportType.NoType.
            printFileExportComboBox.SetValidValues(ValidValuesController.GetFileExportTypesValidValues(false));

            B1ComboBox emailAttachmentTypeComboBox = eventForm.ComboBoxes[ComboBox.Email.AttachmentType];
            emailAttachmentTypeComboBox.ExpandType = BoExpandType.et_DescriptionOnly;
            emailAttachmentTypeComboBox.SetValidValues(ValidValuesController.GetFileExportTypesValidValues(true));

            B1ComboBox clientOutlookDraftOption = eventForm.ComboBoxes[ComboBox.Email.ClientOutlookDraftOption];
            clientOutlookDraftOption.ExpandType = BoExpandType.et_DescriptionOnly;
            clientOutlookDraftOption.SetValidValues(ValidValuesController.GetDraftOptionValidValues());

            B1Matrix matrix = eventForm.Matrixes[Matrix.Email.Recipients.Uid];
            // Only the email category column is filled here. The to/cc/bcc and email-to-use
            // columns of the same matrix get their values when the form is designed in
            // DesignFormEmailItems.
            matrix.Columns[Matrix.Email.Recipients.Columns.EmailCategory].SetValidValues(ValidValuesController.GetEmailCategoriesAsValidValues());
            matrix.Columns[Matrix.Email.Recipients.Columns.EmailToUse].ExpandType = BoExpandType.et_DescriptionOnly;

            B1ComboBox serverOutlookSmtpConfig = eventForm.ComboBoxes[ComboBox.Email.ClientSmtpConfig];
            serverOutlookSmtpConfig.ExpandType = BoExpandType.et_DescriptionOnly;
            // The client and server SMTP combos load the same list of configurations. UpdateSmtp
            // later rebuilds them with the same controller call and keeps the current selection
            // where it still exists.
            serverOutlookSmtpConfig.SetValidValues(SmtpConfigurationController.GetStmpConfigurationsAsValidValues());

            B1ComboBox serverSmtpConfig = eventForm.ComboBoxes[ComboBox.Email.ServerSmtpConfig];
            serverSmtpConfig.ExpandType = BoExpandType.et_DescriptionOnly;
            serverSmtpConfig.SetValidValues(SmtpConfigurationController.GetStmpConfigurationsAsValidValues());

            B1ComboBox clientExchangeConfig = eventForm.ComboBoxes[ComboBox.Email.ClientExchangeConfig];
            clientExchangeConfig.ExpandType = BoExpandType.et_DescriptionOnly;
            // The two Exchange combos are filled in the same way from
            // ExchangeConfigurationController; UpdateExchange is their counterpart for later
            // rebuilds.
            clientExchangeConfig.SetValidValues(ExchangeConfigurationController.GetExchangeConfigurationsAsValidValues());

            B1ComboBox serverExchangeConfig = eventForm.ComboBoxes[ComboBox.Email.ServerExchangeConfig];
            serverExchangeConfig.ExpandType = BoExpandType.et_DescriptionOnly;
            serverExchangeConfig.SetValidValues(ExchangeConfigurationController.GetExchangeConfigurationsAsValidValues());

            B1ComboBox emailBodyFormat = eventForm.ComboBoxes[ComboBox.Email.BodyFormat];
            emailBodyFormat.ExpandType = BoExpandType.et_DescriptionOnly;
            // Keys are enum values written as integers with InvariantCulture, so the key text does
            // not depend on the user's regional settings. Every enum-based list built in this
            // method uses the same pattern.
            emailBodyFormat.SetValidValues(new Dictionary<string, string>
                                               {
                                                   { Convert.ToInt32(EmailBodyFormat.PlainText).ToString(CultureInfo.InvariantCulture), Translation.PlainText },
                                                   { Convert.ToInt32(EmailBodyFormat.Html).ToString(CultureInfo.InvariantCulture), Translation.Html },
                                               });

            B1ComboBox groupType = eventForm.ComboBoxes[ComboBox.Email.GroupType];
            groupType.ExpandType = BoExpandType.et_DescriptionOnly;
            groupType.SetValidValues(new Dictionary<string, string>
                                         {
                                             { Convert.ToInt32(GroupType.DocLevel).ToString(CultureInfo.InvariantCulture), Translation.DocumentLevel },
                                             { Convert.ToInt32(GroupType.BpLevel).ToString(CultureInfo.InvariantCulture), Translation.BusinessPartnerLevel },
                                             { Convert.ToInt32(GroupType.BpLevelWithConsolidation).ToString(CultureInfo.InvariantCulture), Translation.BusinessPartnerLevel + " (" + Translation.WithConsolidation + ")" },
                                         });


            B1ComboBox internalMessagePriority = eventForm.ComboBoxes[ComboBox.InternalMessage.Priority];
            // Priority keys are SAPbobsCOM BoMsgPriorities values written as integers. ExpandType
            // is set after the values for this combo, unlike most other combos here.
            internalMessagePriority.SetValidValues(new Dictionary<string, string>
                                                       {
                                                           { Convert.ToInt32(BoMsgPriorities.pr_Low).ToString(CultureInfo.InvariantCulture), Translation.Low },
                                                           { Convert.ToInt32(BoMsgPriorities.pr_Normal).ToString(CultureInfo.InvariantCulture), Translation.Normal },
                                                           { Convert.ToInt32(BoMsgPriorities.pr_High).ToString(CultureInfo.InvariantCulture), Translation.High },
                                                       });
            internalMessagePriority.ExpandType = BoExpandType.et_DescriptionOnly;

            B1ComboBox internalMessageAttachTypeCombo = eventForm.ComboBoxes[ComboBox.InternalMessage.AttachReportType];
            internalMessageAttachTypeCombo.ExpandType = BoExpandType.et_DescriptionOnly;
            internalMessageAttachTypeCombo.SetValidValues(ValidValuesController.GetFileExportTypesValidValues(false));

            B1ComboBox activity = eventForm.ComboBoxes[ComboBox.CreateActivity.Activity];
            // Activity kinds map SAPbobsCOM BoActivities values to translated captions. The key
            // stored in the record is therefore the integer of one of these six enum members.
            activity.SetValidValues(new Dictionary<string, string>
                                        {
                                            { Convert.ToInt32(BoActivities.cn_Conversation).ToString(CultureInfo.InvariantCulture), Translation.PhoneCall },
                                            { Convert.ToInt32(BoActivities.cn_Meeting).ToString(CultureInfo.InvariantCulture), Translation.Meeting },
                                            { Convert.ToInt32(BoActivities.cn_Task).ToString(CultureInfo.InvariantCulture), Translation.Task },
                                            { Convert.ToInt32(BoActivities.cn_Note).ToString(CultureInfo.InvariantCulture), Translation.Note },
                                            { Convert.ToInt32(BoActivities.cn_Campaign).ToString(CultureInfo.InvariantCulture), Translation.Campaign },
                                            { Convert.ToInt32(BoActivities.cn_Other).ToString(CultureInfo.InvariantCulture), Translation.Other },
                                        });
            activity.ExpandType = BoExpandType.et_DescriptionOnly;

            B1ComboBox contactPersonCombobox = eventForm.ComboBoxes[ComboBox.CreateActivity.ContactPerson];
            // Contact person choices are the three CreateActivityContactPersonType values. The
            // None caption comes from SboTranslation, the other two from Translation.
            contactPersonCombobox.SetValidValues(new Dictionary<string, string>
                                                     {
                                                         { Convert.ToInt32(CreateActivityContactPersonType.DefaultContactPerson).ToString(CultureInfo.InvariantCulture), Translation.BpDefaultContactPerson },
                                                         { Convert.ToInt32(CreateActivityContactPersonType.DocumentSelectedContactPerson).ToString(CultureInfo.InvariantCulture), Translation.SelectedContactPerson },
                                                         { Convert.ToInt32(CreateActivityContactPersonType.None).ToString(CultureInfo.InvariantCulture), SboTranslation.None }
                                                     });
            contactPersonCombobox.ExpandType = BoExpandType.et_DescriptionOnly;

            B1ComboBox actionType = eventForm.ComboBoxes[ComboBox.CreateActivity.Type];
            actionType.ExpandType = BoExpandType.et_DescriptionOnly;
            // Activity types come ready-made from ValidValuesHelper.Common.ActivityTypes. The
            // subject combo below depends on which of them is selected.
            actionType.SetValidValues(ValidValuesHelper.Common.ActivityTypes);

            B1ComboBox subjectCombobox = eventForm.ComboBoxes[ComboBox.CreateActivity.Subject];
            subjectCombobox.ExpandType = BoExpandType.et_DescriptionOnly;
            // The first subject list is built for type -1, with a blank -1 entry added in front.
            // UpdateCreateActivityRelatedSubject replaces it as soon as a real type is chosen or a
            // record is loaded on the create-activity pane.
            Dictionary<string, string> subjectValidValues = ValidValuesHelper.Common.GetActivitySubjectLinkedToTypeAsValidValues("-1");
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref subjectValidValues);
            subjectCombobox.SetValidValues(subjectValidValues);

            B1ComboBox createActivityUserTypeCombo = eventForm.ComboBoxes[ComboBox.CreateActivity.UserType];
            createActivityUserTypeCombo.ExpandType = BoExpandType.et_DescriptionOnly;
            createActivityUserTypeCombo.SetValidValues(new Dictionary<string, string>
                                                           {
                                                               { Convert.ToInt32(CreateActivityUserType.User).ToString(CultureInfo.InvariantCulture), Translation.User },
                                                               { Convert.ToInt32(CreateActivityUserType.Employee).ToString(CultureInfo.InvariantCulture), Translation.Employee },
                                                           });

            B1ComboBox assignedToCombo = eventForm.ComboBoxes[ComboBox.CreateActivity.AssignedTo];
            assignedToCombo.ExpandType = BoExpandType.et_DescriptionOnly;
            Dictionary<string, string> usersValidValues =
                ValidValuesHelper.Common.GetUsersEx(
                    UserValidValueKeyOption.UserCodeOnly,
                    UserValidValueValueOption.UserNameOnly);
            // The assigned-to list starts as users keyed by user code, with -1 in front for the
            // user that triggers the action. UpdateAssignedToBasedOnUserTypeSelection swaps in
            // employees when that user type is chosen.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.UserThatTriggerTheReportAction), ref usersValidValues);
            assignedToCombo.SetValidValues(usersValidValues);

            B1ComboBox createActivityreportTypeCombo = eventForm.ComboBoxes[ComboBox.CreateActivity.AttachReportType];
            createActivityreportTypeCombo.ExpandType = BoExpandType.et_DescriptionOnly;
            createActivityreportTypeCombo.SetValidValues(ValidValuesController.GetFileExportTypesValidValues(false));

            B1ComboBox reminderTypeCombo = eventForm.ComboBoxes[ComboBox.CreateActivity.ReminderType];
            reminderTypeCombo.ExpandType = BoExpandType.et_DescriptionOnly;
            // Reminder units and duration units both use the same three BoDurations entries:
            // minutes, hours and days.
            reminderTypeCombo.SetValidValues(
                new Dictionary<string, string>
                    {
                        { Convert.ToInt32(BoDurations.du_Minuts).ToString(CultureInfo.InvariantCulture), Translation.Minutes },
                        { Convert.ToInt32(BoDurations.du_Hours).ToString(CultureInfo.InvariantCulture), Translation.Hours },
                        { Convert.ToInt32(BoDurations.du_Days).ToString(CultureInfo.InvariantCulture), Translation.Days }
                    });

            B1ComboBox durationTypeCombo = eventForm.ComboBoxes[ComboBox.CreateActivity.DurationType];
            durationTypeCombo.SetValidValues(
                new Dictionary<string, string>
                    {
                        { Convert.ToInt32(BoDurations.du_Minuts).ToString(CultureInfo.InvariantCulture), Translation.Minutes },
                        { Convert.ToInt32(BoDurations.du_Hours).ToString(CultureInfo.InvariantCulture), Translation.Hours },
                        { Convert.ToInt32(BoDurations.du_Days).ToString(CultureInfo.InvariantCulture), Translation.Days }
                    });
            durationTypeCombo.ExpandType = BoExpandType.et_DescriptionOnly;

            // The conditional SQL template combo is filled last, by its own helper, which also
            // sets its expansion and visibility.
            FillConditionalCommonSql(eventForm);
        }

        /// <summary>
        /// Writes the EmailDeliveryMethod number, as an invariant-culture integer, into
        /// U_BOY_MAIL_DELI. This is the field the three client option buttons are bound to. For
        /// example, EmailDeliveryMethod.Smtp writes the same text that ClientSmtp has as ValOn, so
        /// that button becomes the selected one.
        /// </summary>
        private static void SetClientDeliveryMethod(B1Form eventForm, EmailDeliveryMethod emailDeliveryMethod)
        {
            eventForm.DBDatasources["@BOY_85_ACTION"].SetValue("U_BOY_MAIL_DELI", Convert.ToInt32(emailDeliveryMethod).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same as SetClientDeliveryMethod but writes U_BOY_MAIL_DELIS, the field shared by the
        /// server option buttons.
        /// </summary>
        private static void SetServerDeliveryMethod(B1Form eventForm, EmailDeliveryMethod emailDeliveryMethod)
        {
            eventForm.DBDatasources["@BOY_85_ACTION"].SetValue("U_BOY_MAIL_DELIS", Convert.ToInt32(emailDeliveryMethod).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The open additional attachments form.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void OpenAdditionalAttachmentsForm(B1Form eventForm)
        {
            // The three flags are read from the record datasource and the list from the hidden
            // additional-attachments field. The dialog therefore shows the values currently on the
            // form, saved or not.
            B1DBDatasource datasource = eventForm.DBDatasources["@BOY_85_ACTION"];
            bool ignoreMissingAdditionalAttachments = datasource.GetValueAsBoolean("U_BOY_IGNORE_MISAT");
            string zipName = datasource.GetValueAsString("U_BOY_MAIL_CAAZN");
            bool compressAdditionalAttachments = datasource.GetValueAsBoolean("U_BOY_CADDATT");

            AdditionalAttachmentsForm.OpenForm(
                eventForm.UniqueID, 
                eventForm.EditTexts[EditText.Email.AdditionalAttachments].GetDataSourceValueAsString(), 
                ignoreMissingAdditionalAttachments, 
                compressAdditionalAttachments,
                zipName);
        }

        /// <summary>
        /// The update create activity related subject.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <param name="reset">
        /// The reset.
        /// </param>
        private void UpdateCreateActivityRelatedSubject(B1Form eventForm, bool reset)
        {
            // SelectedValue is the key of the current activity type. The subjects linked to it are
            // loaded, and a blank -1 entry is added in front so that -1 is always a valid choice.
            string selectedType = eventForm.ComboBoxes[ComboBox.CreateActivity.Type].SelectedValue;

            B1ComboBox subjectCombobox = eventForm.ComboBoxes[ComboBox.CreateActivity.Subject];
            Dictionary<string, string> subjectValidValues =
                ValidValuesHelper.Common.GetActivitySubjectLinkedToTypeAsValidValues(selectedType);
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref subjectValidValues);
            subjectCombobox.SetValidValues(subjectValidValues, true);
            // reset is true when the user changes the type, which clears the subject to -1. After
            // a data load it is false, so the stored subject stays selected if it is still in the
            // new list.
            if (reset)
            {
                subjectCombobox.SetDatasourceValue("-1");
            }
        }

        /// <summary>
        /// The update create activity assigned to valid values.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <param name="setDefaultValue">
        /// The set default value.
        /// </param>
        private static void UpdateAssignedToBasedOnUserTypeSelection(B1Form eventForm, bool setDefaultValue)
        {
            B1ComboBox userTypeCombobox = eventForm.ComboBoxes[ComboBox.CreateActivity.UserType];
            // The selected key is converted with Convert.ToInt32. An empty or non-numeric
            // selection throws FormatException here, so the user-type combo must hold one of its
            // integer keys when this runs.
            CreateActivityUserType userType = (CreateActivityUserType)Convert.ToInt32(userTypeCombobox.SelectedValue);

            B1ComboBox assignedToCombo = eventForm.ComboBoxes[ComboBox.CreateActivity.AssignedTo];
            // A user type other than User or Employee matches no case and leaves the assigned-to
            // list untouched.
            switch (userType)
            {
                case CreateActivityUserType.User:
                    Dictionary<string, string> usersValidValues =
                        ValidValuesHelper.Common.GetUsersEx(
                            UserValidValueKeyOption.UserCodeOnly,
                            UserValidValueValueOption.UserNameOnly);
                    ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.UserThatTriggerTheReportAction), ref usersValidValues);
                    assignedToCombo.SetValidValues(usersValidValues, true);
                    if (setDefaultValue)
                    {
                        // -1 is the front entry for the user that triggers the report action. It
                        // is chosen as the default for the user list.
                        assignedToCombo.SetDatasourceValue("-1");
                    }

                    break;
                case CreateActivityUserType.Employee:
                    Dictionary<string, string> employeeValidValues =
                        ValidValuesHelper.Common.GetEmployees(
                            EmployeeValidValueOption.FirstNameAndLastNameOnly, 
                            false, 
                            AdvancedEmployeeFilterOptions.OnlyActive);
                    // If there are no active employees, the user type is set back to User and the
                    // method returns at once. The assigned-to combo then keeps whatever list it
                    // had before this call.
                    if (employeeValidValues.Count == 0)
                    {
                        userTypeCombobox.SetDatasourceValue(Convert.ToInt32(CreateActivityUserType.User).ToString(CultureInfo.InvariantCulture));
                        return;
                    }

                    assignedToCombo.SetValidValues(employeeValidValues, true);
                    if (setDefaultValue)
                    {
                        // The employee list has no fixed front entry, so the default is simply the
                        // first employee returned.
                        assignedToCombo.SelectByIndex(0);
                    }

                    break;
            }
        }

        /// <summary>
        /// The select common sql.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void SelectCommonSql(B1Form eventForm)
        {
            // The current SQL is read first so that a non-empty condition is replaced only after
            // the user confirms.
            string sql = eventForm.EditTexts[EditText.Conditional.SqlCondition].ValueAsString;
            // A zero template selection does nothing. With no existing SQL, the template is
            // written at once without a prompt.
            if (eventForm.UserDatasources[UserDatasources.Conditional.CommonSqlStructures].ValueAsInteger != 0)
            {
                if (!string.IsNullOrEmpty(sql))
                {
                    if (Notification.Prompt("Replace current SQL?"))
                    {
                        SelectCommonSqlValue(eventForm);
                    }
                    else
                    {
                        // If the user keeps the existing SQL, the combo goes back to None. It then
                        // no longer shows a template that was never applied.
                        eventForm.UserDatasources[UserDatasources.Conditional.CommonSqlStructures].ValueAsInteger = Convert.ToInt32(SqlStructures.None);
                    }
                }
                else
                {
                    SelectCommonSqlValue(eventForm);
                }
            }
        }

        /// <summary>
        /// The select common sql value.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void SelectCommonSqlValue(B1Form eventForm)
        {
            // The template combo is bound to a user datasource, not to the record. The chosen
            // number is therefore read only here and is never saved with the action.
            SqlStructures selectedStructure =
                (SqlStructures)eventForm.UserDatasources[UserDatasources.Conditional.CommonSqlStructures].ValueAsInteger;

            B1EditText sqlConditionTextbox = eventForm.EditTexts[EditText.Conditional.SqlCondition];
            // None, and any value not listed below, leaves the SQL field unchanged.
            switch (selectedStructure)
            {
                case SqlStructures.If:
                    // With Environment.NewLine between the parts, the If template fills the field
                    // with four lines: IF(<Boolean_expression>), BEGIN, SELECT '<Action>' FOR
                    // BROWSE and END. The angle-bracket parts are placeholders for the user to
                    // replace.
                    sqlConditionTextbox.ValueAsString =
                        string.Format(
                            "IF(<Boolean_expression>){0}BEGIN{0}SELECT '<Action>' FOR BROWSE{0}END",
                            Environment.NewLine);
                    break;
                case SqlStructures.IfElse:
                    // The IfElse template adds an ELSE block with a second BEGIN and END, so each
                    // branch selects its own quoted placeholder, '<Action1>' or '<Action2>'.
                    sqlConditionTextbox.ValueAsString =
                        string.Format(
                            "IF(<Boolean_expression>){0}BEGIN{0}SELECT '<Action1>' FOR BROWSE{0}END{0}ELSE{0}BEGIN{0}SELECT '<Action2>' FOR BROWSE{0}END",
                            Environment.NewLine);
                    break;
                case SqlStructures.CaseSimple:
                    // The simple CASE form compares one field, <FieldToTest>, against three
                    // values. Each WHEN returns a quoted placeholder.
                    sqlConditionTextbox.ValueAsString =
                        string.Format(
                            "SELECT CASE <FieldToTest>{0}WHEN <Value1> THEN '<Action1>'{0}WHEN <Value2> THEN '<Action2>'{0}WHEN <Value3> THEN '<Action3>'{0}END FOR BROWSE",
                            Environment.NewLine);
                    break;
                case SqlStructures.CaseAdvanced:
                    // The advanced CASE form has a separate boolean expression in each WHEN
                    // instead of one tested field.
                    sqlConditionTextbox.ValueAsString =
                        string.Format(
                            "SELECT CASE{0}WHEN <Boolean_expression> THEN '<Action1>'{0}WHEN <Boolean_expression> THEN '<Action2>'{0}WHEN <Boolean_expression> THEN '<Action3>'{0}END FOR BROWSE",
                            Environment.NewLine);
                    break;
            }
        }

        #endregion

        #region B1 Menu and Data events methods

        /// <summary>
        /// Called when [event right click].
        /// </summary>
        /// <param name="pVal">
        /// The p val.
        /// </param>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            // The base handler runs first; everything below only reacts to right-clicks on this
            // form type.
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                // The import-language entry exists only between the two phases of one right-click.
                // It is added in the before-action phase and removed in the after-action phase,
                // and the menu handler also removes it before it imports.
                if (pVal.BeforeAction)
                {
                    // The entry is offered only for a loaded record, in OK or update mode, while
                    // the save or email pane is showing. ImportLanguageFile reads the record's
                    // code and type.
                    if ((eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE) &&
                        (eventForm.PaneLevel == Panelevel.SaveReport || eventForm.PaneLevel == Panelevel.EmailReport))
                    {
                        B1MenuItem.TopmenuSections.Data.AddMenuItem(
                            MenuItem.ImportLanguageFile, 
                            Translation.ImportLanguageDataFile, 
                            string.Empty);
                    }
                }
                else
                {
                    // The entry is removed in every after-action phase, whether or not it was
                    // added before.
                    B1MenuItem.RemoveMenuItem(MenuItem.ImportLanguageFile);
                }
            }
        }
        
        private static void CheckAndOpenCustomReportActionChooseFromListIfNeeded(B1ItemEvent pVal, B1Form eventForm, bool reactOnEmptyValue)
        {
            // The value comes from the matrix cell when the event carries a column uid. Otherwise
            // it comes from the edit text with the event's item uid.
            string reportAction = pVal.ColUID != string.Empty
                                                       ? eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row)
                                                       : eventForm.EditTexts[pVal.ItemUID].ValueAsString;

            // An empty value is checked only when reactOnEmptyValue is true, which is the case for
            // the tab-key branches and not the validate branches.
            if (reportAction != string.Empty || reactOnEmptyValue)
            {
                // GetReportActions is a dictionary keyed by action code. A code that is not in it,
                // including an empty one, opens the chooser pre-filled with the typed text and the
                // event's form, item, column and row, and the current event is cancelled.
                if (!ReportActionController.GetReportActions().ContainsKey(reportAction))
                {
                    CustomReportActionChooseFromList.OpenForm(reportAction, pVal.FormUID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    pVal.BubbleEvent = false;
                }
                else if (eventForm.Mode == BoFormMode.fm_ADD_MODE && 
                    eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString().ToUpperInvariant() == reportAction.ToUpperInvariant())
                {
                    // In add mode, if the chosen existing action has the same code as this form,
                    // ignoring case, the code field is cleared and a new code is suggested. The
                    // record being added then does not keep a code that already belongs to a saved
                    // action.
                    eventForm.EditTexts[EditText.Code].SetDatasourceValue(string.Empty);
                    SetNewAutoCode(eventForm);
                }
            }
        }

        private static void Import(B1Form eventForm)
        {
            // The prompt offers one, multiple or cancel, with the first button as the default.
            // Cancel, or any other answer, matches no case and does nothing.
            MessageBoxButton import = Notification.Prompt(
                SboTranslation.ImportOneOrMultipleConfigurations,
                    SboTranslation.One,
                    SboTranslation.Multiple,
                    SboTranslation.Cancel,
                    MessageBoxButton.MessageBoxButton_1);
            switch (import)
            {
                case MessageBoxButton.MessageBoxButton_1:
                    // Only XML documents are offered. A null or empty result means the dialog was
                    // closed without a file.
                    string fileToImport = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.XmlDocuments);

                    if (!string.IsNullOrEmpty(fileToImport))
                    {
                        // Outside add mode, menu 1282 is activated first. The EventMenu case for
                        // that menu runs after the action in add mode and suggests a code and
                        // resets the pane, and only then is the file read into the form.
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        // IsReportAction checks the file before any data is touched. A file that
                        // fails the check only produces a message box naming the expected kind.
                        if (ReportActionImportExportController.IsReportAction(fileToImport))
                        {
                            ReportActionImportExportController.ImportFromXml(
                                fileToImport,
                                eventForm,
                                Matrix.Email.Recipients.Uid,
                                Matrix.MultipleActions.SubActions.Uid,
                                Matrix.Conditional.ConditionResults.Uid);

                            // After the import, the items that are not filled by plain bindings
                            // are refreshed under one freeze: the attachment caption, the
                            // internal-message user grid and the assigned-to list. The last one
                            // gets false so the imported assignee is kept.
                            using (eventForm.Freeze())
                            {
                                SetAdditionalAttachmentText(eventForm);
                                PopulateInternalMessageUsers(eventForm);
                                UpdateAssignedToBasedOnUserTypeSelection(eventForm, false);
                            }

                            // Only successful single imports increase the feedback counter; an
                            // invalid file or a closed dialog does not.
                            Module.Feedback.NumberOfSingleReportActionImports++;
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.ReportAction));
                        }
                    }

                    break;
                case MessageBoxButton.MessageBoxButton_2:
                    // For bulk import, the form is switched to find mode before the separate
                    // import/export form opens on its import pane.
                    eventForm.SwitchToFind();
                    ReportActionImportExportForm.OpenForm(ReportActionImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// The import language file.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void ImportLanguageFile(B1Form eventForm)
        {
            string fileToImport = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.XmlDocuments);

            if (!string.IsNullOrEmpty(fileToImport))
            {
                // Code and type are read from the record datasource. The language file is
                // therefore linked to the record loaded when the menu entry was chosen, and the
                // type is cast to ReportActionType for the importer.
                B1DBDatasource datasource = eventForm.DBDatasources["@BOY_85_ACTION"];
                string reportActionCode = datasource.GetValueAsString("Code");
                ReportActionType reportActionType = (ReportActionType)datasource.GetValueAsInteger("U_BOY_TYPE");

                try
                {
                    ReportActionLanguageImportExport.ImportReportActionLanguageFile(
                        reportActionCode, 
                        fileToImport, 
                        reportActionType);

                    // The counter is increased only if the import call returned without throwing.
                    Module.Feedback.NumberOfLanguageImports++;
                }
                catch (Exception e)
                {
                    // Any exception from the import is shown as a status bar error, so it does not
                    // escape from the menu event.
                    Notification.StatusbarError(e.Message);
                }
            }
        }

        private static void Export(B1Form eventForm)
        {
            // Only a loaded record, in OK or update mode, can be exported on its own. In add or
            // find mode there is no single record to offer, so the bulk export form opens
            // directly.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                MessageBoxButton export =
                   Notification.Prompt(
                       SboTranslation.ExportThisOrMultipleConfigurations,
                       SboTranslation.This, 
                       SboTranslation.Multiple, 
                       SboTranslation.Cancel,
                       MessageBoxButton.MessageBoxButton_1);
                switch (export)
                {
                    case MessageBoxButton.MessageBoxButton_1:
                        // The suggested file name is "Code - Name", with every character that
                        // Path.GetInvalidFileNameChars lists replaced by an underscore. For
                        // example, code RA-7 and name A/B become "RA-7 - A_B" on Windows, where
                        // '/' is invalid in file names.
                        string defaultFileName = string.Format("{0} - {1}", eventForm.EditTexts[EditText.Code].ValueAsString, eventForm.EditTexts[EditText.Name].ValueAsString);
                        foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
                        {
                            defaultFileName = defaultFileName.Replace(invalidFileNameChar, '_');
                        }

                        System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
                                                            {
                                                                RestoreDirectory = true,
                                                                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.XmlDocuments),
                                                                FileName = defaultFileName,
                                                            };
                        // A null or empty path means the save dialog was cancelled; nothing is
                        // exported and no counter changes.
                        string saveFileLocation = SaveFileDialog.ChooseFile(saveFileDialog);

                        if (!string.IsNullOrEmpty(saveFileLocation))
                        {
                            // Exports the form's current content to the chosen path and passes
                            // along the company's MultiLanguageSupport setting.
                            ReportActionImportExportController.Export(
                                eventForm,
                                saveFileLocation,
                                B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);

                            Module.Feedback.NumberOfSingleReportActionExports++;
                        }

                        break;
                    case MessageBoxButton.MessageBoxButton_2:
                        // Choosing multiple opens the same bulk export form used outside OK and
                        // update mode; cancel does nothing.
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// The export multiple.
        /// </summary>
        private static void ExportMultiple()
        {
            // Opens the shared import/export form on its export pane. This form passes nothing
            // else to it.
            ReportActionImportExportForm.OpenForm(ReportActionImportExportForm.Panelevel.Export);
        }

        private static bool ValidateForm(B1Form eventForm)
        {
            // All problems are collected before anything is reported, so one status bar message
            // lists every missing part instead of stopping at the first.
            bool formIsValid = true;

            bool nameIsMissing = string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString());
            bool typeErrors = false;
            string returnErrorMessage = string.Empty;

            // The type is the combo's datasource value cast to ReportActionType. A value not
            // listed in the switch reaches default and throws ArgumentOutOfRangeException, which
            // this method does not catch.
            ReportActionType reportActionType =
                (ReportActionType)eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsInteger();

            switch (reportActionType)
            {
                // The print type never fails validation. Empty copy and page fields are filled
                // with defaults instead. For example, a print action with all three fields empty
                // gets 1 copy and pages 1 to 9999 before the save goes ahead.
                case ReportActionType.PrintReport:
                    B1DBDatasource reportActionDatasource =
                        eventForm.DBDatasources["@BOY_85_ACTION"]; 

                    if (string.IsNullOrEmpty(reportActionDatasource.GetValueAsString("U_BOY_PRINT_COPY_EX")))
                    {
                        reportActionDatasource.SetValue("U_BOY_PRINT_COPY_EX", "1");
                    }
                    
                    if (string.IsNullOrEmpty(reportActionDatasource.GetValueAsString("U_BOY_PRINT_FROM")))
                    {
                        reportActionDatasource.SetValue("U_BOY_PRINT_FROM", "1");
                    }

                    if (string.IsNullOrEmpty(reportActionDatasource.GetValueAsString("U_BOY_PRINT_TO")))
                    {
                        reportActionDatasource.SetValue("U_BOY_PRINT_TO", "9999");
                    }

                    break;
                case ReportActionType.SqlAction:
                    // The SQL action needs a non-empty statement in its datasource-bound field.
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.SqlAction.Sql].GetDataSourceValueAsString()))
                    {
                        typeErrors = true;
                        returnErrorMessage += string.Format("[{0}] ", Translation.SQLIsMissing);
                    }

                    break;
                case ReportActionType.SaveReport:
                    // The save action needs a non-empty file template. The file type is not
                    // checked.
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Save.FileTemplate].GetDataSourceValueAsString()))
                    {
                        typeErrors = true;
                        returnErrorMessage += string.Format("[{0}] ", Translation.FileTemplateIsMissing);
                    }

                    break;
                case ReportActionType.EmailReport:
                    // The four sub-validators below append bracketed messages to the shared string
                    // and return true when they found something.
                    typeErrors = ValidateFormEmailReport(eventForm, ref returnErrorMessage);
                    break;
                case ReportActionType.MultipleActions:
                    typeErrors = ValidateFormMultipleActions(eventForm, ref returnErrorMessage);
                    break;
                case ReportActionType.CreateActivity:
                    typeErrors = ValidateFormCreateActivity(eventForm, ref returnErrorMessage);
                    break;
                case ReportActionType.ConditionalAction:
                    typeErrors = ValidateFormConditionalAction(eventForm, ref returnErrorMessage);
                    break;
                case ReportActionType.InternalMessage:
                    typeErrors = ValidateFormInternalMessage(eventForm, ref returnErrorMessage);
                    break;
                // The show-report type has nothing to check beyond the common name check.
                case ReportActionType.ShowReport:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (nameIsMissing || typeErrors)
            {
                formIsValid = false;
                // The message is the ErrorDuringValidation text followed by bracketed parts. For
                // example, when the name and the SQL are both missing it reads
                // "<ErrorDuringValidation> [<NameIsMissing>] [<SQLIsMissing>] ", with each
                // placeholder replaced by its translation.
                string debugMessage = Translation.ErrorDuringValidation + " ";
                if (nameIsMissing)
                {
                    debugMessage += string.Format("[{0}] ", Translation.NameIsMissing);
                }

                if (typeErrors)
                {
                    debugMessage += returnErrorMessage;
                }

                Notification.StatusbarError(debugMessage);
            }

            return formIsValid;
        }

        private static bool ValidateFormCreateActivity(B1Form eventForm, ref string typeErrors)
        {
            // When attach-document is ticked, only the attachment template name is checked.
            // Otherwise the duration is checked first and the days-from-now value only if the
            // duration is not negative, so at most one of those two messages is added.
            bool errorFound = false;
            if (eventForm.CheckBoxes[CheckBox.CreateActivity.AttachDocument].Checked)
            {
                if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.CreateActivity.AttachReportTemplate].ValueAsString))
                {
                    typeErrors += string.Format("[{0}] ", Translation.PleaseProvideANameForTheAttachment);
                    errorFound = true;
                }
            }
            else
            {
                // For example, a duration of -0.5 fails, while 0 passes. Days from now is read as
                // an integer, so -1 fails and 0 passes.
                if (eventForm.EditTexts[EditText.CreateActivity.Duration].ValueAsDouble < 0)
                {
                    typeErrors += string.Format("[{0}] ", Translation.DurationCannotBeNegative);
                    errorFound = true;
                }
                else if (eventForm.EditTexts[EditText.CreateActivity.DaysFromNow].ValueAsInteger < 0)
                {
                    typeErrors += string.Format("[{0}] ", Translation.ActivitCannotStartOnThePast);
                    errorFound = true;
                }
            }

            return errorFound;
        }

        private static bool ValidateFormConditionalAction(B1Form eventForm, ref string typeErrors)
        {
            // An empty condition matrix adds an error. The row loop then checks rows in order and
            // stops at the first faulty row, so at most one row-level message is added.
            bool hasError = false;
            B1Matrix matrix = eventForm.Matrixes[Matrix.Conditional.ConditionResults.Uid];

            if (matrix.RowCount == 0)
            {
                typeErrors += string.Format("[{0}] ", Translation.AtLeastTwoSubActionsAreNeeded);
                hasError = true;
            }

            for (int i = 1;
                i <= matrix.RowCount;
                i++)
            {
                // Matrix rows are numbered from 1, so the loop runs from 1 to RowCount inclusive.
                string action = matrix.Columns[Matrix.Conditional.ConditionResults.Columns.ActionToExecute].GetValueAsString(i);

                if (string.IsNullOrEmpty(action))
                {
                    typeErrors += string.Format("[{0}] ", Translation.AllLinesNeedAnAction);
                    hasError = true;
                    break;
                }

                // Each row also needs a condition result. A row missing both values reports only
                // the missing action, because that test comes first and breaks the loop.
                if (string.IsNullOrEmpty(matrix.Columns[Matrix.Conditional.ConditionResults.Columns.ConditionResult].GetValueAsString(i)))
                {
                    typeErrors += string.Format("[{0}] ", Translation.AllLinesNeedAConditionResult);
                    hasError = true;
                    break;
                }

                Dictionary<string, ReportAction> reportActions = ReportActionController.GetReportActions();
                // The action must exist among the saved report actions. An unknown code stops the
                // loop with a single message.
                if (!reportActions.ContainsKey(action))
                {
                    typeErrors += string.Format("[{0}] ", Translation.OneOrMoreActionsDoesNotExists);
                    hasError = true;
                    break;
                }
                // A row whose action is itself a conditional action is refused. A conditional
                // action therefore cannot directly contain another conditional action.
                if (reportActions[action].Type == ReportActionType.ConditionalAction)
                {
                    typeErrors += string.Format("[{0}] ", Translation.ItIsNotAllowedToHaveSameTypeSubActionAsParentAction);
                    hasError = true;
                    break;
                }
            }

            return hasError;
        }

        private static bool ValidateFormInternalMessage(B1Form eventForm, ref string typeErrors)
        {
            // The check also writes data. The ticked user codes in the grid are joined with ';'
            // and stored in U_BOY_IM_USERS, which is how the grid selection gets into the record
            // before it is saved.
            using (eventForm.Freeze())
            {
                IEnumerable<string> users = 
                    from x in eventForm.DataTables[DataTable.InternalMessage.Uid].Rows 
                    where x.GetValueAsBoolean(DataTable.InternalMessage.Columns.Include) 
                    select x.GetValueAsString(DataTable.InternalMessage.Columns.Username);
                // For example, ticked rows for users A and C give "A;C". With nothing ticked the
                // string is empty, which is stored and also reported as an error.
                string userstring = string.Join(";", users.ToArray());

                eventForm.DBDatasources["@BOY_85_ACTION"].SetValue(
                    "U_BOY_IM_USERS", userstring);
                
                bool formInvalid = false;
                if (string.IsNullOrEmpty(userstring))
                {
                    typeErrors += string.Format("[{0}] ", Translation.YouNeedToSelectAtleastOneUser);
                    formInvalid = true;
                }

                if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.InternalMessage.Subject].ValueAsString))
                {
                    typeErrors += string.Format("[{0}] ", Translation.NoSubjectProvided);
                    formInvalid = true;
                }

                // When the internal link is ticked, both the link title and the link description
                // must be filled. One combined message covers either gap.
                if (eventForm.CheckBoxes[CheckBox.InternalMessage.AddInternalLink].Checked)
                {
                    string linkTitle = eventForm.EditTexts[EditText.InternalMessage.LinkTitle].ValueAsString;
                    string linkDescription = eventForm.EditTexts[EditText.InternalMessage.LinkDescription].ValueAsString;

                    if (string.IsNullOrEmpty(linkTitle) || string.IsNullOrEmpty(linkDescription))
                    {
                        typeErrors += string.Format("[{0}] ", Translation.PleaseProvideALinkTitleAndALinkDescription);
                        formInvalid = true;
                    }
                }

                // When the report is attached, a template name is required, using the same message
                // as the create-activity check.
                if (eventForm.CheckBoxes[CheckBox.InternalMessage.AttachDocument].Checked)
                {
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.InternalMessage.AttachReportTemplate].ValueAsString))
                    {
                        typeErrors += string.Format("[{0}] ", Translation.PleaseProvideANameForTheAttachment);
                        formInvalid = true;
                    }
                }

                // The freeze is released when the using block ends on this return.
                return formInvalid;
            }
        }

        private static bool ValidateFormMultipleActions(B1Form eventForm, ref string typeErrors)
        {
            bool hasError = false;
            B1Matrix matrix = eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid];

            // An empty sub-action matrix adds an error. The rows are then checked in order,
            // stopping at the first faulty row.
            if (matrix.RowCount == 0)
            {
                typeErrors += string.Format("[{0}] ", Translation.AtLeastTwoSubActionsAreNeeded);
                hasError = true;
            }

            for (int i = 1;
                i <= matrix.RowCount;
                i++)
            {
                string action = matrix.Columns[Matrix.MultipleActions.SubActions.Columns.Action].GetValueAsString(i);

                // A row without an action code stops the loop with a single message.
                if (string.IsNullOrEmpty(action))
                {
                    typeErrors += string.Format("[{0}] ", Translation.AllLinesNeedAnAction);
                    hasError = true;
                    break;
                }

                Dictionary<string, ReportAction> reportActions = ReportActionController.GetReportActions();
                // Each code must be a saved report action. An unknown code stops the loop.
                if (!reportActions.ContainsKey(action))
                {
                    typeErrors += string.Format("[{0}] ", Translation.OneOrMoreActionsDoesNotExists);
                    hasError = true;
                    break;
                }

                // A sub-action that is itself a multiple-actions action is refused, so this type
                // cannot directly contain another of its own kind.
                if (reportActions[action].Type == ReportActionType.MultipleActions)
                {
                    typeErrors += string.Format("[{0}] ", Translation.ItIsNotAllowedToHaveSameTypeSubActionAsParentAction);
                    hasError = true;
                    break;
                }
            }

            return hasError;
        }

        private static bool ValidateFormEmailReport(B1Form eventForm, ref string typeErrors)
        {
            // Subject
            bool emailReportFormHasErrors = false;
            // Subject and body are each required. Both are read from their datasources, so their
            // current values on the form are what is checked.
            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Email.Subject].GetDataSourceValueAsString()))
            {
                emailReportFormHasErrors = true;
                typeErrors += string.Format("[{0}] ", Translation.SubjectIsMissing);
            }

            // Body
            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Email.Body].GetDataSourceValueAsString()))
            {
                emailReportFormHasErrors = true;
                typeErrors += string.Format("[{0}] ", Translation.BodyIsMissing);
            }

            // attachment File Name
            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Email.AttachmentTemplate].GetDataSourceValueAsString()) &&
                eventForm.ComboBoxes[ComboBox.Email.AttachmentType].GetDataSourceValueAsInteger() != (int)ReportExportType.NoType)
            {
                // A missing attachment template counts only when the attachment type is something
                // other than ReportExportType.NoType. With NoType no file name is needed.
                emailReportFormHasErrors = true;
                typeErrors += string.Format("[{0}] ", Translation.AttachmentTemplateIsMissing);
            }

            // recipients
            B1Matrix recipientMatrix = eventForm.Matrixes[Matrix.Email.Recipients.Uid];
            // An empty recipient matrix is an error, and the row checks below still run, over zero
            // rows.
            if (recipientMatrix.RowCount == 0)
            {
                emailReportFormHasErrors = true;
                typeErrors += string.Format("[{0}] ", Translation.AtLeastOneRecipientIsNeeded);
            }

            // Every recipient row is checked with no early exit, so the same message can be
            // appended once for each faulty row.
            for (int i = 1; i <= recipientMatrix.RowCount; i++)
            {
                // Only direct recipients and BP email-category recipients need an extra value. The
                // other email-to-use kinds, the consolidated category ones included, are not
                // checked here.
                RecipientEmailType recipientType = (RecipientEmailType)recipientMatrix.Columns[Matrix.Email.Recipients.Columns.EmailToUse].GetValueAsInteger(i);
                if (recipientType == RecipientEmailType.Direct)
                {
                    // email not specified
                    if (recipientMatrix.Columns[Matrix.Email.Recipients.Columns.DirectEmail].GetValueAsString(i) == string.Empty)
                    {
                        emailReportFormHasErrors = true;
                        typeErrors += string.Format("[{0}] ", Translation.AtLeastOneDirectEmailrecipientsAreMissingAnEmail);
                    }
                }
                else if (recipientType == RecipientEmailType.BpEmailCategory)
                {
                    // category not specified
                    if (recipientMatrix.Columns[Matrix.Email.Recipients.Columns.EmailCategory].GetValueAsString(i) == string.Empty)
                    {
                        emailReportFormHasErrors = true;
                        typeErrors += string.Format("[{0}] ", Translation.AtLeastOneEmailCategoryIsMissingASelection);
                    }
                }
            }

            // email client type smtp
            if (eventForm.OptionBtns[RadioButton.Email.ClientSmtp].Selected)
            {
                // check smtp configuration
                string smptConfigCode = eventForm.ComboBoxes[ComboBox.Email.ClientSmtpConfig].GetDataSourceValueAsString();
                // For the selected client SMTP option, the configuration code must be non-empty
                // and must still resolve. A null result from GetSmtpConfigurationFromCode means
                // the stored code has no configuration behind it.
                if (string.IsNullOrEmpty(smptConfigCode))
                {
                    // configuration missing
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.SmtpConfigIsMissing);
                }
                else if (SmtpConfigurationController.GetSmtpConfigurationFromCode(smptConfigCode) == null)
                {
                    // configuration not found in db
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.SmtpConfigWasNotFound);
                }
            }

            // email server type smtp
            if (eventForm.OptionBtns[RadioButton.Email.ServerSmtp].Selected)
            {
                // check smtp configuration
                string smptConfigCode = eventForm.ComboBoxes[ComboBox.Email.ServerSmtpConfig].GetDataSourceValueAsString();
                // The server SMTP option is checked the same way against its own combo. Client and
                // server can both fail, and each adds its own message.
                if (string.IsNullOrEmpty(smptConfigCode))
                {
                    // configuration missing
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.SmtpConfigIsMissing);
                }
                else if (SmtpConfigurationController.GetSmtpConfigurationFromCode(smptConfigCode) == null)
                {
                    // configuration not found in db
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.SmtpConfigWasNotFound);
                }
            }

            // email client type exchange
            if (eventForm.OptionBtns[RadioButton.Email.ClientExchange].Selected)
            {
                // check exchange configuration
                string exchangeConfigCode = eventForm.ComboBoxes[ComboBox.Email.ClientExchangeConfig].GetDataSourceValueAsString();
                // The client Exchange option follows the same two steps: a code must be set, and
                // ExchangeConfigurationController must find it.
                if (string.IsNullOrEmpty(exchangeConfigCode))
                {
                    // configuration missing
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigIsMissing);
                }
                else if (ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfigCode) == null)
                {
                    // configuration not found in db
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigWasNotFound);
                }
            }

            // email server type exchange
            if (eventForm.OptionBtns[RadioButton.Email.ServerExchange].Selected)
            {
                // check exchange configuration
                string exchangeConfigCode = eventForm.ComboBoxes[ComboBox.Email.ServerExchangeConfig].GetDataSourceValueAsString();
                // The server Exchange check is the last of the four independent delivery checks.
                // Each runs only when its own option button is selected.
                if (string.IsNullOrEmpty(exchangeConfigCode))
                {
                    // configuration missing
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigIsMissing);
                }
                else if (ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfigCode) == null)
                {
                    // configuration not found in db
                    emailReportFormHasErrors = true;
                    typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigWasNotFound);
                }
            }

            return emailReportFormHasErrors;
        }


        /// <summary>
        /// Called when [event menu].
        /// </summary>
        /// <param name="pVal">
        /// The p val.
        /// </param>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first. The cases below check the form type themselves, except
            // the FormType case, which matches this form's own menu uid.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // The form's own menu uses the form type string as its uid. In the before-action
                // phase it builds and opens the form; the four-argument OpenForm reaches this case
                // by activating that menu.
                case FormType:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }

                    break;
                case "1282":
                    // Runs after menu 1282, and only when this form is in add mode at that point.
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_ADD_MODE)
                    {
                        // A suggested code and a zero attachment caption are set before the pane
                        // is reset and the code field gets focus.
                        SetNewAutoCode(eventForm);
                        ResetAdditionalAttachements(eventForm);

                        // refresh data view
                        eventForm.PaneLevel = Panelevel.ShowReport;

                        // update so adding a existing configuration, 
                        // wont bypass a validation on code before ok is pressed as eventForm.EditTexts["128"].SetDatasourceValue() can be overwritten behind my back
                        eventForm.EditTexts[EditText.Code].Focus();
                        // Menu 1287 is disabled here and re-enabled by EventFormData only after a
                        // record loads successfully, so it is available only while a loaded record
                        // is shown.
                        eventForm.EnableMenu("1287", false);
                    }
                    
                    break;
                case "1281":
                    // After menu 1281 leaves this form in find mode, the pane goes to 0.
                    // ChangePanelevel never sets that level, because it ignores type 0, so no
                    // action pane is shown while searching.
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_FIND_MODE)
                    {
                        // refresh data view
                        eventForm.PaneLevel = 0;
                        // The caption returns to zero because no record is loaded in find mode.
                        ResetAdditionalAttachements(eventForm);

                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);
                    }

                    break;
                case "1283":
                    // Before menu 1283 acts, IsAllowedToDelete is asked about the current code. A
                    // code in use blocks the menu with a status bar error; otherwise the user must
                    // confirm.
                    if (eventForm.TypeEx == FormType && pVal.BeforeAction)
                    {
                        if (ReportActionController.IsAllowedToDelete(eventForm.EditTexts[EditText.Code].ValueAsString))
                        {
                            if (!Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedConfiguration))
                            {
                                pVal.BubbleEvent = false;
                            }
                            else
                            {
                                // Only a confirmed removal clears the pane and the attachment
                                // caption. A declined prompt cancels the event and leaves the form
                                // unchanged.
                                eventForm.PaneLevel = 0;
                                ResetAdditionalAttachements(eventForm);
                            }
                        }
                        else
                        {
                            pVal.BubbleEvent = false;
                            Notification.StatusbarError(Translation.UnableToRemoveSinceItIsInUse);
                        }
                    }

                    break;
                case "1287":
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // After menu 1287, the attachment caption is recounted first if the email
                        // pane is showing. The three matrix uids are then passed to Duplicate.
                        if (eventForm.PaneLevel == Panelevel.EmailReport)
                        {
                            SetAdditionalAttachmentText(eventForm);
                        }

                        ReportActionImportExportController.Duplicate(
                            eventForm,
                            Matrix.Email.Recipients.Uid,
                            Matrix.MultipleActions.SubActions.Uid,
                            Matrix.Conditional.ConditionResults.Uid);

                        // The internal-message user grid is rebuilt from the duplicated user list,
                        // but only while that pane is showing.
                        if (eventForm.PaneLevel == Panelevel.InternalMessage)
                        {
                            using (eventForm.Freeze())
                            {
                                PopulateInternalMessageUsers(eventForm);
                            }
                        }

                        eventForm.EnableMenu("1287", false);
                        // The duplicate gets a new suggested code at the end, and menu 1287 is
                        // disabled again until the next load.
                        SetNewAutoCode(eventForm);
                    }

                    break;
                case MenuItem.ImportLanguageFile:
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // The temporary menu entry is removed before the import starts, so it does
                        // not stay in the menu while the file dialog is open or if the import
                        // fails.
                        B1MenuItem.RemoveMenuItem(MenuItem.ImportLanguageFile);
                        ImportLanguageFile(eventForm);
                    }

                    break;
            }
        }

        /// <summary>
        /// The reset additional attachements.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void ResetAdditionalAttachements(B1Form eventForm)
        {
            // Sets the caption to the zero count without reading the hidden list. It is used after
            // add, find and delete; SetAdditionalAttachmentText recounts the real list after a
            // load.
            eventForm.Buttons[Button.Email.AdditionalAttachments].Caption = "0 " + Translation.AdditionalAttachments;
        }

        /// <summary>
        /// Called when [event form data].
        /// </summary>
        /// <param name="pVal">
        /// The p val.
        /// </param>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Data add and update events in the before-action phase are validated here as well
                // as on the item 1 press. A failed check also shows the
                // CouldNotSaveDuringCloseSinceDataIsNotValid message box.
                if ((pVal.IsDataAdd() || pVal.IsDataUpdate()) && pVal.BeforeAction)
                {
                    pVal.BubbleEvent = ValidateForm(eventForm);
                    if (!pVal.BubbleEvent)
                    {
                        Notification.MessageBox(Translation.CouldNotSaveDuringCloseSinceDataIsNotValid);
                    }
                }
                else if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    // After a successful load, the items that plain bindings do not fill are
                    // rebuilt: the pane for the loaded type, the attachment count, the duplicate
                    // menu and the matrix row numbers.
                    ChangePanelevel(eventForm);
                    SetAdditionalAttachmentText(eventForm);
                    eventForm.EnableMenu("1287", true);

                    eventForm.Matrixes[Matrix.Email.Recipients.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.rh_ItemManipulation);
                    eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.rh_ItemManipulation);
                    eventForm.Matrixes[Matrix.Conditional.ConditionResults.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.rh_ItemManipulation);

                    // Only the pane that is showing gets its lists refreshed. The user grid is
                    // filled for internal messages, and the subject and assignee lists for create
                    // activity.
                    if (eventForm.PaneLevel == Panelevel.InternalMessage)
                    {
                        PopulateInternalMessageUsers(eventForm);
                    }
                    else if (eventForm.PaneLevel == Panelevel.CreateActivity)
                    {
                        // Both calls pass false, so the loaded subject and assignee stay selected
                        // instead of being reset to the defaults.
                        this.UpdateCreateActivityRelatedSubject(eventForm, false);
                        UpdateAssignedToBasedOnUserTypeSelection(eventForm, false);
                    }
                }
                else if (pVal.ActionSuccess)
                {
                    // Only successful updates and deletes refresh the cached configurations and
                    // re-run SetupEventFilter; successful adds do not pass this test.
                    if (pVal.IsDataUpdate() || pVal.IsDataDelete())
                    {
                        ReportConfigurationController.RefreshCachedConfigurations();
                        Addon.SetupEventFilter();
                    }
                }
            }
        }

        /// <summary>
        /// The set additional attachment text.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void SetAdditionalAttachmentText(B1Form eventForm)
        {
            // The hidden field holds the attachment list separated by ';'. Empty parts are not
            // counted, so "a.pdf;;b.pdf;" gives the caption "2 " followed by the
            // AdditionalAttachments text, and an empty field gives "0 ".
            string value = eventForm.EditTexts[EditText.Email.AdditionalAttachments].GetDataSourceValueAsString();
            eventForm.Buttons[Button.Email.AdditionalAttachments].Caption = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Length + " " + Translation.AdditionalAttachments;
        }

        /// <summary>
        /// The change panelevel.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void ChangePanelevel(B1Form eventForm)
        {
            // The type's datasource value is the Panelevel number itself, so it is used as the
            // pane level without mapping. A value of 0, meaning no type chosen, leaves the current
            // pane.
            int actionType = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsInteger();
            if (actionType != 0)
            {
                // Freezing the form keeps the pane switch and the default changes below from being
                // redrawn one by one.
                using (eventForm.Freeze())
                {
                    eventForm.PaneLevel = actionType;

                    // Defaults are written only in add or update mode. In OK or find mode only the
                    // pane changes, so a loaded record's values are not altered just by showing
                    // it.
                    if (eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        B1CheckBox markAsPrintedCheckbox = eventForm.CheckBoxes[CheckBox.MarkAsPrinted];
                        // AffectsFormMode is turned off while the default is written, so the
                        // change made by code does not on its own mark the form as modified. It is
                        // turned back on after the branch.
                        markAsPrintedCheckbox.AffectsFormMode = false;
                        markAsPrintedCheckbox.Visible = true;
                        
                        // Email, show and SQL actions default the mark-as-printed box to
                        // unchecked. Print and save default it to checked. Multiple actions
                        // unchecks and hides it.
                        if (actionType == Panelevel.EmailReport)
                        {
                            markAsPrintedCheckbox.SetDatasourceValue(false);
                        }
                        else if (actionType == Panelevel.MultipleActions)
                        {
                            markAsPrintedCheckbox.SetDatasourceValue(false);
                            markAsPrintedCheckbox.Visible = false;
                        }
                        else if (actionType == Panelevel.PrintReport)
                        {
                            markAsPrintedCheckbox.SetDatasourceValue(true);
                        }
                        else if (actionType == Panelevel.SaveReport)
                        {
                            markAsPrintedCheckbox.SetDatasourceValue(true);
                        }
                        else if (actionType == Panelevel.ShowReport)
                        {
                            markAsPrintedCheckbox.SetDatasourceValue(false);
                        }
                        else if (actionType == Panelevel.CreateActivity)
                        {
                            // Create activity keeps the checkbox value and instead rebuilds the
                            // assigned-to list with its default. Conditional and internal-message
                            // types also keep the checkbox value.
                            UpdateAssignedToBasedOnUserTypeSelection(eventForm, true);
                        }
                        else if (actionType == Panelevel.SqlAction)
                        {
                            markAsPrintedCheckbox.SetDatasourceValue(false);
                        }

                        markAsPrintedCheckbox.AffectsFormMode = true;

                        // The internal-message user grid is filled after the checkbox handling,
                        // still inside the freeze and only in add or update mode.
                        if (actionType == Panelevel.InternalMessage)
                        {
                            PopulateInternalMessageUsers(eventForm);
                        }
                    }
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The open form.
        /// </summary>
        /// <param name="targetFormUid">
        /// The target form uid.
        /// </param>
        /// <param name="targetItem">
        /// The target item.
        /// </param>
        /// <param name="targetCol">
        /// The target col.
        /// </param>
        /// <param name="targetRow">
        /// The target row.
        /// </param>
        public static void OpenForm(string targetFormUid, string targetItem, string targetCol, int targetRow)
        {
            // Activating the form's own menu runs EventMenu, which calls the parameterless
            // OpenForm. That is how the new form comes to be the active form read below.
            B1MenuItem.ActivateMenuItem(FormType);
            B1Form activeForm;

            activeForm = B1Form.ActiveForm;

            if (activeForm.TypeEx.StartsWith("-")) // if attached to the side pane
            {
                // In that case the parent form is fetched and selected, so the menu activation and
                // datasource writes below act on it.
                activeForm = B1Form.GetParentFormToSidebar(activeForm.UniqueID);
                activeForm.Select();
            }

            // Menu 1282 is activated on the new form, so its add-mode case suggests a code before
            // the target values are stored.
            B1MenuItem.ActivateMenuItem("1282");

            using (activeForm.Freeze())
            {
                // The after-add branch of EventItem reads these four values. The code is sent back
                // only when both the parent form uid and the item uid are non-empty; an empty
                // column uid means the target is an edit text.
                activeForm.UserDatasources[UserDatasources.AddTargetParentFormUid].ValueAsString = targetFormUid;
                activeForm.UserDatasources[UserDatasources.AddTargetItemUid].ValueAsString = targetItem;
                activeForm.UserDatasources[UserDatasources.AddTargetColUid].ValueAsString = targetCol;
                activeForm.UserDatasources[UserDatasources.AddTargetRow].ValueAsInteger = targetRow;
            }

            // The code is already suggested, so focus goes to the name field.
            activeForm.EditTexts[EditText.Name].Focus();
        }

        /// <summary>
        /// Open form
        /// </summary>
        /// <param name="code">
        /// The Code.
        /// </param>
        public static void OpenForm(string code = null)
        {
            // DesignForm either loads the saved layout or builds it from scratch. Everything up to
            // the final Update runs under one freeze.
            B1Form eventForm = DesignForm();
            using (eventForm.Freeze())
            {
                // Adds environment information to the form's title.
                eventForm.AddEnviromentInformationToTitle();

                // Set up valid values
                SetupValidValues(eventForm);

                // Set up other settings
                eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid].EnableArrowKey = true;

                // Each MassSetEnabledStatus call sets the enabled flag of the listed items to
                // false for the given auto form mode. In add mode this covers the printer browse
                // button and the add and remove buttons of the recipient and sub-action matrices.
                eventForm.MassSetEnabledStatus(
                    BoAutoFormMode.afm_Add,
                    false,
                    Button.PrintReport.BrowsePrinter,
                    Button.Email.AddRecipient,
                    Button.Email.RemoveRecipient,
                    Button.MultipleActions.AddSubAction,
                    Button.MultipleActions.RemoveSubAction);
                // The printer field gets the same treatment for OK mode; in find mode both the
                // printer and the code field are covered.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, EditText.PrintReport.Printer);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, EditText.PrintReport.Printer, EditText.Code);

                // The translation tip is only shown in find mode
                B1StaticText translationTipLabel = eventForm.StaticTexts[StaticText.Email.TranslationTip];
                // All modes are hidden first, then find mode is shown, so the later call overrides
                // the broader one for find mode only.
                translationTipLabel.SetVisibility(BoAutoFormMode.afm_All, false);
                translationTipLabel.SetVisibility(BoAutoFormMode.afm_Find, true);

                // With a code given, the code field is filled and item 1 is clicked while the form
                // is still frozen. The standard button then acts on that code without further
                // input.
                if (!string.IsNullOrEmpty(code))
                {
                    eventForm.EditTexts[EditText.Code].ValueAsString = code;
                    eventForm.Buttons["1"].Click();
                }
            }

            // A single update after the freeze has been released.
            eventForm.Update();
        }
        #endregion

        /// <summary>
        /// The populate internal message users.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void PopulateInternalMessageUsers(B1Form eventForm)
        {
            // U_BOY_IM_USERS holds the ';'-joined user codes that ValidateFormInternalMessage
            // writes. The saved selection is parsed here back into ticks on the grid.
            string values = eventForm.DBDatasources["@BOY_85_ACTION"].GetValueAsString("U_BOY_IM_USERS");

            B1DataTable datatable = eventForm.DataTables[DataTable.InternalMessage.Uid];
            // The grid is rebuilt from scratch. It is cleared, then one row is added for each user
            // GetUsersEx returns, and the rows are filled by index from 0.
            datatable.Rows.Clear();

            List<string> users = UserController.GetUsersFromStringWithUsers(values);
            Dictionary<string, string> allUsers = ValidValuesHelper.Common.GetUsersEx(
                UserValidValueKeyOption.UserCode,
                UserValidValueValueOption.UserNameOnly);

            // Rows.Add with a count creates all the rows at once. The loop index i must stay in
            // step with the dictionary's order, so each row gets the key and name of the same
            // user.
            datatable.Rows.Add(allUsers.Count);
            int i = 0;
            foreach (KeyValuePair<string, string> user in allUsers)
            {
                datatable.SetValue(DataTable.InternalMessage.Columns.Username, i, user.Key);
                datatable.SetValue(DataTable.InternalMessage.Columns.Name, i, user.Value);
                // List.Contains compares case-sensitively. The user code is lowercased before the
                // test, so a user is ticked only if the parsed list holds the lowercase form of
                // that code.
                datatable.SetValue(DataTable.InternalMessage.Columns.Include, i, users.Contains(user.Key.ToLowerInvariant()));
                i++;
            }

            // Columns are resized to fit the newly filled values.
            eventForm.Grids[Grid.InternalMessageUsers].AutoResizeColumns();
        }

        #region designform

        /// <summary>
        /// Fill Conditional CommonSql
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void FillConditionalCommonSql(B1Form f)
        {
            // The template combo is bound to the CommonSqlStructures user datasource, not to the
            // record. Its keys are SqlStructures values written as integers.
            B1ComboBox conditionalCommonSql = f.ComboBoxes[ComboBox.Conditional.SqlConditionCommon];
            conditionalCommonSql.ExpandType = BoExpandType.et_DescriptionOnly;
            conditionalCommonSql.SetVisibility(BoAutoFormMode.afm_Add, false);
            conditionalCommonSql.SetValidValues(
                new Dictionary<string, string>
                    {
                        { Convert.ToInt32(SqlStructures.None).ToString(CultureInfo.InvariantCulture), string.Empty },
                        { Convert.ToInt32(SqlStructures.If).ToString(CultureInfo.InvariantCulture), "IF" },
                        { Convert.ToInt32(SqlStructures.IfElse).ToString(CultureInfo.InvariantCulture), "IF / ELSE" },
                        { Convert.ToInt32(SqlStructures.CaseSimple).ToString(CultureInfo.InvariantCulture), "SELECT CASE (Style 1)" },
                        { Convert.ToInt32(SqlStructures.CaseAdvanced).ToString(CultureInfo.InvariantCulture), "SELECT CASE (Style 2)" }
                    });
        }

        /// <summary>
        /// Add action types
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        private static void AddActionTypes(B1ComboBox type)
        {
            // Keys are the Panelevel numbers written with InvariantCulture. The stored type is
            // therefore the same number the form uses as its pane level.
            type.ExpandType = BoExpandType.et_DescriptionOnly;
            type.SetValidValues(new Dictionary<string, string>
            {
                { Panelevel.ShowReport.ToString(CultureInfo.InvariantCulture), Translation.ShowReport },
                { Panelevel.SaveReport.ToString(CultureInfo.InvariantCulture), Translation.SaveReport },
                { Panelevel.PrintReport.ToString(CultureInfo.InvariantCulture), Translation.PrintReport },
                { Panelevel.EmailReport.ToString(CultureInfo.InvariantCulture), Translation.EmailReport },
                { Panelevel.CreateActivity.ToString(CultureInfo.InvariantCulture), Translation.CreateActivity },
                { Panelevel.InternalMessage.ToString(CultureInfo.InvariantCulture), Translation.CreateInternalMessage },
                { Panelevel.ConditionalAction.ToString(CultureInfo.InvariantCulture), Translation.ConditionalAction },
                { Panelevel.SqlAction.ToString(CultureInfo.InvariantCulture), Translation.SQLAction },
                { Panelevel.MultipleActions.ToString(CultureInfo.InvariantCulture), Translation.MultipleActions }
            });
        }
        
        /// <summary>
        /// The design form.
        /// </summary>
        /// <returns>
        /// The SBO.UI.B1Form.
        /// </returns>
        private static B1Form DesignForm()
        {
            // The layout is built only when B1Form.GetFromXml(FormType) returns null. That build
            // path ends with SaveToXML under the same form type.
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(
                    Translation.ReportAction,
                    FormType,
                    BoFormBorderStyle.fbs_Sizable,
                    645,
                    475,
                    "BOY_85_REPORTACTION",
                    true);

                // Designer form
                eventForm.UserDatasources.Add(UserDatasources.AddTargetColUid, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetItemUid, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetRow, BoDataType.dt_SHORT_NUMBER);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetReportAction, BoDataType.dt_SHORT_TEXT, 50);

                // Common
                DesignFormCommonItems(eventForm);

                // Show
                DesignFormShowItems(eventForm);

                // Email
                DesignFormEmailItems(eventForm);

                // Save file
                DesignFormSaveItems(eventForm);

                // Print
                DesignFormPrintItems(eventForm);

                // Multiple Actions
                DesignFormMultipleActionsItems(eventForm);

                // SQL Action
                DesignFormSqlActionItems(eventForm);

                // Conditional Action
                DesignFormConditionalItems(eventForm);

                // Create activity
                DesignFormCreateActivityItems(eventForm);

                // Internal message
                DesignFormInternalMessageItems(eventForm);

                // Tab order
                eventForm.SetTabOrder(
                    EditText.Code,
                    EditText.Name,
                    ComboBox.Type,
                    EditText.Remarks,
                    // Email
                    EditText.Email.Subject,
                    EditText.Email.Body,
                    EditText.Email.AttachmentTemplate,
                    ComboBox.Email.AttachmentType,
                    ComboBox.Email.ClientOutlookDraftOption,
                    ComboBox.Email.ClientSmtpConfig,
                    ComboBox.Email.ServerSmtpConfig,
                    // Save file
                    ComboBox.Save.FileType,
                    EditText.Save.FileTemplate,
                    // Print
                    EditText.PrintReport.Printer,
                    EditText.PrintReport.NumberOfCopies,
                    // SQL Action
                    EditText.SqlAction.Sql,
                    // Conditional Action
                    ComboBox.Conditional.SqlConditionCommon,
                    EditText.Conditional.SqlCondition,
                    // Create Activity
                    ComboBox.CreateActivity.Activity,
                    ComboBox.CreateActivity.ContactPerson,
                    ComboBox.CreateActivity.Type,
                    ComboBox.CreateActivity.Subject,
                    EditText.CreateActivity.Remarks,
                    EditText.CreateActivity.Content,
                    ComboBox.CreateActivity.UserType,
                    ComboBox.CreateActivity.AssignedTo,
                    EditText.CreateActivity.AttachReportTemplate,
                    ComboBox.CreateActivity.AttachReportType,
                    EditText.CreateActivity.ReminderPeriod,
                    ComboBox.CreateActivity.ReminderType,
                    // Internal Message
                    ComboBox.InternalMessage.Priority,
                    EditText.InternalMessage.Subject,
                    EditText.InternalMessage.Message,
                    EditText.InternalMessage.LinkTitle,
                    EditText.InternalMessage.LinkDescription,
                    EditText.InternalMessage.AttachReportTemplate,
                    ComboBox.InternalMessage.AttachReportType);

                // Code is the browse field, so moving between records goes by the report action
                // code.
                eventForm.BrowseBy = EditText.Code;
                eventForm.AddSupportForHebrewLanguage();
                // SaveToXML runs only on the build path, after every pane has been placed and the
                // tab order has been set.
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        #region Various panels

        /// <summary>
        /// The design form internal message items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormInternalMessageItems(B1Form f)
        {
            // Every item of this pane is added with Panelevel.InternalMessage as its pane, so it
            // belongs to the internal-message type only.
            B1StaticText messageLabel = f.StaticTexts.AddToPane(Panelevel.InternalMessage, StaticText.InternalMessage.Message, Translation.Message, width: 100);
            B1StaticText priorityLabel = f.StaticTexts.AddToPane(Panelevel.InternalMessage, StaticText.InternalMessage.Priority, Translation.Priority, width: 100);
            B1StaticText subjectLabel = f.StaticTexts.AddToPane(Panelevel.InternalMessage, StaticText.InternalMessage.Subject, Translation.Subject, width: 100);
            B1StaticText usersToSendToLabel = f.StaticTexts.AddToPane(Panelevel.InternalMessage, StaticText.InternalMessage.UsersToSendTo, Translation.UsersToSendTo, width: 100);

            // Template, link description, link title, message and subject are bound to U_BOY_IM_
            // fields of the action record. Only the user grid below is not bound to the record.
            B1EditText attachmentTemplate = f.EditTexts.AddToPane(Panelevel.InternalMessage, EditText.InternalMessage.AttachReportTemplate, SboTranslation.Template, "@BOY_85_ACTION", "U_BOY_IM_ARTEM", width: 305);
            B1EditText linkDescription = f.EditTexts.AddToPane(Panelevel.InternalMessage, EditText.InternalMessage.LinkDescription, Translation.LinkDescription, "@BOY_85_ACTION", "U_BOY_IM_ILD", width: 500);
            B1EditText linkTitle = f.EditTexts.AddToPane(Panelevel.InternalMessage, EditText.InternalMessage.LinkTitle, Translation.LinkTitle, "@BOY_85_ACTION", "U_BOY_IM_ILT", width: 500);
            B1EditText message = f.EditTexts.AddTextAreaToPane(Panelevel.InternalMessage, EditText.InternalMessage.Message, Translation.Message, "@BOY_85_ACTION", "U_BOY_IM_MES", 500, 55, true);
            B1EditText subject = f.EditTexts.AddToPane(Panelevel.InternalMessage, EditText.InternalMessage.Subject, Translation.Subject, "@BOY_85_ACTION", "U_BOY_IM_SUB", 500);

            B1ComboBox attachmentType = f.ComboBoxes.AddToPane(Panelevel.InternalMessage, ComboBox.InternalMessage.AttachReportType, true, "@BOY_85_ACTION", "U_BOY_IM_ART", width: 60);
            B1ComboBox priority = f.ComboBoxes.AddToPane(Panelevel.InternalMessage, ComboBox.InternalMessage.Priority, true, "@BOY_85_ACTION", "U_BOY_IM_PRI", width: 500);

            B1CheckBox linkMessage = f.CheckBoxes.AddToPane(Panelevel.InternalMessage, CheckBox.InternalMessage.AddInternalLink, Translation.AddInternalLink, "@BOY_85_ACTION", "U_BOY_IM_AIL", 100);
            B1CheckBox attachMessage = f.CheckBoxes.AddToPane(Panelevel.InternalMessage, CheckBox.InternalMessage.AttachDocument, Translation.AttachDocument, "@BOY_85_ACTION", "U_BOY_IM_AR", width: 120);
            
            // The user grid is backed by a form data table. Include is a one-character column
            // shown as a checkbox, and the selection reaches the record only through
            // ValidateFormInternalMessage.
            B1DataTable internalMessageUsers = f.DataTables.Add(DataTable.InternalMessage.Uid);
            internalMessageUsers.Columns.Add(DataTable.InternalMessage.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            internalMessageUsers.Columns.Add(DataTable.InternalMessage.Columns.Username, BoFieldsType.ft_AlphaNumeric, 254);
            internalMessageUsers.Columns.Add(DataTable.InternalMessage.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);

            B1Grid recipients = f.Grids.AddToPane(Panelevel.InternalMessage, Grid.InternalMessageUsers, internalMessageUsers, 500, 200, BoMatrixSelect.ms_None);

            // Like every pane, this one starts 10 below the type label, the last item of the
            // common block.
            usersToSendToLabel.PlaceBelow(StaticText.Type, 10);
            recipients.PlaceRightTo(usersToSendToLabel);

            B1GridColumnCheckBox recipientsInclueColumn =
                recipients.CheckBoxColumns[DataTable.InternalMessage.Columns.Include];
            recipientsInclueColumn.TitleObject.Caption = SboTranslation.Include;
            recipientsInclueColumn.TitleObject.Sortable = true;

            B1GridColumn recipientsUsernameColumn =
                recipients.Columns[DataTable.InternalMessage.Columns.Username];
            recipientsUsernameColumn.TitleObject.Caption = SboTranslation.User;
            recipientsUsernameColumn.TitleObject.Sortable = true;
            // The user code and name columns are read-only, so only the Include column can be
            // changed.
            recipientsUsernameColumn.Editable = false;

            B1GridColumn recipientsNameColumn =
                recipients.Columns[DataTable.InternalMessage.Columns.Name];
            recipientsNameColumn.TitleObject.Caption = SboTranslation.Name;
            recipientsNameColumn.TitleObject.Sortable = true;
            recipientsNameColumn.Editable = false;

            // The priority row sits 190 below the users label, which leaves room for the grid of
            // 200 height placed beside that label.
            priorityLabel.PlaceBelow(usersToSendToLabel, 190);
            priority.PlaceRightTo(priorityLabel);

            subjectLabel.PlaceBelow(priorityLabel);
            subject.PlaceRightTo(subjectLabel);

            messageLabel.PlaceBelow(subjectLabel);
            message.PlaceRightTo(messageLabel);

            // The link checkbox sits 45 below the message label to clear the 55-high message area
            // placed beside it.
            linkMessage.PlaceBelow(messageLabel, 45);
            linkTitle.PlaceRightTo(linkMessage);
            linkDescription.PlaceBelow(linkTitle);

            attachMessage.PlaceBelow(linkDescription);
            attachmentTemplate.PlaceRightTo(attachMessage);
            // The attachment type combo sits directly right of the template field, with a spacing
            // of 1.
            attachmentType.PlaceRightTo(attachmentTemplate, 1);
        }
        
        /// <summary>
        /// The design form create activity items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormCreateActivityItems(B1Form f)
        {
            // Labels and fields below all use Panelevel.CreateActivity as their pane, and every
            // field is bound to a U_BOY_CA_ column of the action record.
            B1StaticText activityTypeLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.Activity, SboTranslation.Activity, width: 100);
            B1StaticText assignedToLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.AssignedTo, Translation.AssignedTo, width: 100);
            B1StaticText contactPersonLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.ContactPerson, SboTranslation.ContactPerson, width: 100);
            B1StaticText contentLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.Content, Translation.Content, width: 100);
            B1StaticText remarksLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.Remarks, SboTranslation.Remarks, width: 100);
            B1StaticText subjectLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.Subject, Translation.Subject, width: 100);
            B1StaticText typeLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.Type, SboTranslation.Type, width: 100);
            B1StaticText startTimeLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.StartTime, Translation.StartTime, width: 120);
            B1StaticText daysLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.DaysFromTriggerDate, Translation.DaysFromTriggerDate, width: 120);
            B1StaticText durationLabel = f.StaticTexts.AddToPane(Panelevel.CreateActivity, StaticText.CreateActivity.Duration, Translation.Duration, width: 120);

            B1EditText attachReportEditText = f.EditTexts.AddToPane(Panelevel.CreateActivity, EditText.CreateActivity.AttachReportTemplate, Translation.Template, "@BOY_85_ACTION", "U_BOY_CA_ARTEM", width: 209);
            B1EditText contentEditText = f.EditTexts.AddTextAreaToPane(Panelevel.CreateActivity, EditText.CreateActivity.Content, Translation.Content, "@BOY_85_ACTION", "U_BOY_CA_CON", 500, 210, true);
            B1EditText remarksEditText = f.EditTexts.AddToPane(Panelevel.CreateActivity, EditText.CreateActivity.Remarks, SboTranslation.Remarks, "@BOY_85_ACTION", "U_BOY_CA_RMKS", 500);
            B1EditText reminderPeriodEditText = f.EditTexts.AddToPane(Panelevel.CreateActivity, EditText.CreateActivity.ReminderPeriod, Translation.ReminderPeriod, "@BOY_85_ACTION", "U_BOY_CA_REP", 30);
            // SuppressZeros is set on the reminder period here and on the duration below.
            reminderPeriodEditText.SuppressZeros = true;
            B1EditText daysFromNowEditText = f.EditTexts.AddToPane(Panelevel.CreateActivity, EditText.CreateActivity.DaysFromNow, Translation.DaysFromNow, "@BOY_85_ACTION", "U_BOY_CA_DFN", 30);
            B1EditText startTimeEditText = f.EditTexts.AddToPane(Panelevel.CreateActivity, EditText.CreateActivity.Time, SboTranslation.Time, "@BOY_85_ACTION", "U_BOY_CA_TIME", 55);
            B1EditText durationEditText = f.EditTexts.AddToPane(Panelevel.CreateActivity, EditText.CreateActivity.Duration, SboTranslation.Time, "@BOY_85_ACTION", "U_BOY_CA_DUR", 30);
            durationEditText.SuppressZeros = true;

            B1ComboBox activityTypeCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.Activity, true, "@BOY_85_ACTION", "U_BOY_CA_ACT", 185);
            B1ComboBox assignedToCombobox = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.AssignedTo, true, "@BOY_85_ACTION", "U_BOY_CA_ASS", 424);
            B1ComboBox createActivityUserTypeCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.UserType, true, "@BOY_85_ACTION", "U_BOY_CA_UT", 75);
            B1ComboBox attachReportArtypeCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.AttachReportType, true, "@BOY_85_ACTION", "U_BOY_CA_ART", 60);
            B1ComboBox contactPersonCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.ContactPerson, true, "@BOY_85_ACTION", "U_BOY_CA_CNCT", 185);
            B1ComboBox reminderDurationTypeCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.ReminderType, true, "@BOY_85_ACTION", "U_BOY_CA_RET", 60);
            B1ComboBox durationTypeCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.DurationType, true, "@BOY_85_ACTION", "U_BOY_CA_DURT", 60);
            B1ComboBox subjectCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.Subject, true, "@BOY_85_ACTION", "U_BOY_CA_SUB", 185);
            B1ComboBox typeCombo = f.ComboBoxes.AddToPane(Panelevel.CreateActivity, ComboBox.CreateActivity.Type, true, "@BOY_85_ACTION", "U_BOY_CA_ACTT", 185);

            B1CheckBox attachMessage = f.CheckBoxes.AddToPane(Panelevel.CreateActivity, CheckBox.CreateActivity.AttachDocument, Translation.AttachDocument, "@BOY_85_ACTION", "U_BOY_CA_AR", 120);
            B1CheckBox closed = f.CheckBoxes.AddToPane(Panelevel.CreateActivity, CheckBox.CreateActivity.Closed, Translation.Closed, "@BOY_85_ACTION", "U_BOY_CA_CLO");
            B1CheckBox inactive = f.CheckBoxes.AddToPane(Panelevel.CreateActivity, CheckBox.CreateActivity.Inactive, Translation.Inactive, "@BOY_85_ACTION", "U_BOY_CA_INC");
            B1CheckBox linkMessage = f.CheckBoxes.AddToPane(Panelevel.CreateActivity, CheckBox.CreateActivity.LinkDocument, Translation.LinkDocument, "@BOY_85_ACTION", "U_BOY_CA_LD", 120);
            B1CheckBox personal = f.CheckBoxes.AddToPane(Panelevel.CreateActivity, CheckBox.CreateActivity.Personal, Translation.Personal, "@BOY_85_ACTION", "U_BOY_CA_PER");
            B1CheckBox reminder = f.CheckBoxes.AddToPane(Panelevel.CreateActivity, CheckBox.CreateActivity.Reminder, Translation.Reminder, "@BOY_85_ACTION", "U_BOY_CA_RE", 120);

            // The pane starts 10 below the type label. The first four label and combo pairs are
            // then laid out by PlaceItems.
            activityTypeLabel.PlaceBelow(StaticText.Type, 10);
            f.PlaceItems(4, true, activityTypeLabel, activityTypeCombo, typeLabel, typeCombo, contactPersonLabel, contactPersonCombo, subjectLabel, subjectCombo);

            remarksLabel.PlaceBelow(contactPersonLabel);
            // Remarks, content and the assigned-to label with the user-type combo are laid out
            // using item heights, because the content field is a 210-high text area.
            f.PlaceItemsTakingItemHeightIntoAccount(2, true, remarksLabel, remarksEditText, contentLabel, contentEditText, assignedToLabel, createActivityUserTypeCombo);
            // The assigned-to combo sits right of the user-type combo, so the two read as one row.
            assignedToCombobox.PlaceRightTo(createActivityUserTypeCombo, 1);
            closed.PlaceBelow(createActivityUserTypeCombo);
            inactive.PlaceBelow(closed);
            personal.PlaceBelow(inactive);
            
            attachMessage.PlaceRightTo(closed);
            linkMessage.PlaceBelow(attachMessage);
            attachReportEditText.PlaceRightTo(attachMessage);
            attachReportArtypeCombo.PlaceRightTo(attachReportEditText, 1);

            // Start time, duration and reminder rows are stacked under the link checkbox, each
            // with its unit or time field to the right.
            startTimeLabel.PlaceBelow(linkMessage);
            daysFromNowEditText.PlaceRightTo(startTimeLabel);
            daysLabel.PlaceRightTo(daysFromNowEditText, 2);
            startTimeEditText.PlaceRightTo(daysLabel, 2);
            durationLabel.PlaceBelow(startTimeLabel);
            durationEditText.PlaceRightTo(durationLabel);
            durationTypeCombo.PlaceRightTo(durationEditText, 2);
            reminder.PlaceBelow(durationLabel);
            reminderPeriodEditText.PlaceRightTo(reminder);
            reminderDurationTypeCombo.PlaceRightTo(reminderPeriodEditText, 2);
        }

        /// <summary>
        /// The design form common items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormCommonItems(B1Form f)
        {
            B1StaticText codeLabel = f.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
            B1StaticText nameLabel = f.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);
            B1StaticText remarksLabel = f.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);
            B1StaticText typeLabel = f.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 100);

            // Code and Name are bound to the Code and Name columns of @BOY_85_ACTION. ValidateForm
            // checks the name, and BrowseBy uses the code.
            B1EditText codeEditText = f.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_85_ACTION", "Code", 150);
            B1EditText nameEditText = f.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_85_ACTION", "Name", 150);
            B1EditText remarksEditText = f.EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, "@BOY_85_ACTION", "U_BOY_REMARKS", 260, 30, true);

            // The type combo is bound to U_BOY_TYPE. Its value drives the pane, the defaults in
            // ChangePanelevel and the checks in ValidateForm.
            B1ComboBox typeCombo = f.ComboBoxes.Add(ComboBox.Type, true, "@BOY_85_ACTION", "U_BOY_TYPE", 150);

            // The mark-as-printed box is a common item, not tied to a pane, so it shows for every
            // type unless ChangePanelevel hides it.
            B1CheckBox markAsPrinted = f.CheckBoxes.Add(CheckBox.MarkAsPrinted, Translation.MarkDocumentsAsPrinted, "@BOY_85_ACTION", "U_BOY_MARKASPRINT", 200);

            B1Button exportButton = f.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            B1Button importButton = f.Buttons.Add(Button.Import, SboTranslation.Import);

            codeLabel.Move(5, 5);
            f.PlaceItems(2, true, codeLabel, codeEditText, nameLabel, nameEditText, typeLabel, typeCombo);
            // Remarks sit right of the code field, and the mark-as-printed box goes 17 below the
            // remarks label.
            remarksLabel.PlaceRightTo(codeEditText);
            remarksEditText.PlaceRightTo(remarksLabel);
            markAsPrinted.PlaceBelow(remarksLabel, spacing: 17);

            // Export is placed at the bottom right, and import to its left.
            importButton.PlaceLeftTo(exportButton);
        }

        /// <summary>
        /// The design form multiple actions items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormMultipleActionsItems(B1Form f)
        {
            B1StaticText subActionsLabel = f.StaticTexts.AddToPane(Panelevel.MultipleActions, StaticText.MultipleActions.SubActions, Translation.SubActions, width: 100);

            B1Button addSubAction = f.Buttons.AddToPane(Panelevel.MultipleActions, Button.MultipleActions.AddSubAction, SboTranslation.Add);
            B1Button removeSubAction = f.Buttons.AddToPane(Panelevel.MultipleActions, Button.MultipleActions.RemoveSubAction, SboTranslation.Remove);

            B1Matrix subActions = f.Matrixes.AddToPane(Panelevel.MultipleActions, Matrix.MultipleActions.SubActions.Uid, 420, 280, BoMatrixSelect.ms_Auto);
            // The # column shows the LineId of @BOY_85_ACTION_L01, the table that
            // FixMissingDatasources and AddLine use for this matrix.
            subActions.Columns.AddEditText(Matrix.MultipleActions.SubActions.Columns.Hash, "#", 25, false, true, "@BOY_85_ACTION_L01", "LineId");
            // The action column is a linked button bound to U_BOY_SUBACTION. EventItem opens the
            // named action on its press and checks typed codes on tab and validate.
            subActions.Columns.AddLinkedButton(Matrix.MultipleActions.SubActions.Columns.Action, Translation.Action, 376, true, true, "@BOY_85_ACTION_L01", "U_BOY_SUBACTION");

            subActionsLabel.PlaceBelow(StaticText.Type, 10);
            subActions.PlaceRightTo(subActionsLabel);
            // The add and remove buttons are placed next to the matrix, and EventItem handles
            // their presses.
            subActions.PlaceRelatedButtons(addSubAction, removeSubAction);
        }

        /// <summary>
        /// The design form print items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormPrintItems(B1Form f)
        {
            B1StaticText printerLabel = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.Printer, SboTranslation.Printer, width: 100);
            B1StaticText numberOfCopiesLabel = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.NumberOfCopies, SboTranslation.NumberOfCopies, width: 100);
            B1StaticText printFromLabel = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.PrintFromPage, Translation.FromPage, width: 100);
            B1StaticText printToLabel = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.PrintToPage, Translation.ToPage, width: 100);
            // The printer tip is drawn in maroon to stand out from normal labels.
            B1StaticText mayCauseOutOfPaperInThePrinter = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.DefaultPrinterTip, caption: Translation.TipIfNoPrinterIsSelectedTheDefaultPrinterWillBeUsed, width: 400);
            mayCauseOutOfPaperInThePrinter.ForeColorEx = Color.Maroon;
              
            // The printer field is bound to U_BOY_PRINT_NAME. The browse button's chooser writes
            // into it by uid.
            B1EditText printer = f.EditTexts.AddToPane(Panelevel.PrintReport, EditText.PrintReport.Printer, SboTranslation.Printer, "@BOY_85_ACTION", "U_BOY_PRINT_NAME", 474);
            // Copies, from page and to page are bound to the three fields that ValidateForm fills
            // with 1, 1 and 9999 when they are empty.
            B1EditText numberOfCopiesEdittext = f.EditTexts.AddToPane(Panelevel.PrintReport, EditText.PrintReport.NumberOfCopies, SboTranslation.NumberOfCopies, "@BOY_85_ACTION", "U_BOY_PRINT_COPY_EX", 500);
            B1EditText printFromEdittext = f.EditTexts.AddToPane(Panelevel.PrintReport, EditText.PrintReport.PrintFromPage, Translation.FromPage, "@BOY_85_ACTION", "U_BOY_PRINT_FROM", 185);
            B1EditText printToEdittext = f.EditTexts.AddToPane(Panelevel.PrintReport, EditText.PrintReport.PrintToPage, Translation.ToPage, "@BOY_85_ACTION", "U_BOY_PRINT_TO", 185);

            B1Button browseButton = f.Buttons.AddToPane(Panelevel.PrintReport, Button.PrintReport.BrowsePrinter, "...", 25, 14);

            B1CheckBox usePrinterDialog = f.CheckBoxes.AddToPane(Panelevel.PrintReport, CheckBox.Print.UsePrinterDialog, Translation.UsePrinterDialog, "@BOY_85_ACTION", "U_BOY_PRINT_DIALOG", 300);
            
            printerLabel.PlaceBelow(StaticText.Type, 10);
            printer.PlaceRightTo(printerLabel);
            browseButton.PlaceRightTo(printer, 1);
            mayCauseOutOfPaperInThePrinter.PlaceBelow(printer);
            numberOfCopiesLabel.PlaceBelow(printerLabel, spacing: 20);
            numberOfCopiesEdittext.PlaceRightTo(numberOfCopiesLabel);
            printFromLabel.PlaceBelow(numberOfCopiesLabel);
            printFromEdittext.PlaceRightTo(printFromLabel);
            printToLabel.PlaceRightTo(printFromEdittext);
            printToEdittext.PlaceRightTo(printToLabel);
            usePrinterDialog.PlaceBelow(printFromLabel, spacing: 2);
        }

        /// <summary>
        /// Fill the item for the conditional panes
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormConditionalItems(B1Form f)
        {
            // The user datasource for the template combo is created here, on the build path,
            // before the combo that binds to it.
            f.UserDatasources.Add(UserDatasources.Conditional.CommonSqlStructures, BoDataType.dt_LONG_NUMBER);

            B1StaticText conditionalLabel = f.StaticTexts.AddToPane(Panelevel.ConditionalAction, StaticText.Conditional.SqlCondition, Translation.SqlCondition, width: 100);
            B1StaticText commonStructuresLabel = f.StaticTexts.AddToPane(Panelevel.ConditionalAction, StaticText.Conditional.SqlConditionCommon, Translation.CommonSqlStructures, width: 125);

            B1EditText conditionalEditText = f.EditTexts.AddTextAreaToPane(Panelevel.ConditionalAction, EditText.Conditional.SqlCondition, Translation.SqlCondition, "@BOY_85_ACTION", "U_BOY_CONDI_SQL", 500, 230, true);
            // The combo binds to the user datasource, not the record, so SelectCommonSqlValue
            // reads its value only as a one-time choice.
            B1ComboBox commonConditionalStructures = f.ComboBoxes.AddToPane(Panelevel.ConditionalAction, ComboBox.Conditional.SqlConditionCommon, true, UserDatasources.Conditional.CommonSqlStructures, width: 151);

            // The condition results matrix is bound to @BOY_85_ACTION_L04: LineId, U_BOY_RESULT
            // and U_BOY_ACTION.
            B1Matrix conditionResults = f.Matrixes.AddToPane(Panelevel.ConditionalAction, Matrix.Conditional.ConditionResults.Uid, 410, 100, BoMatrixSelect.ms_Auto);
            conditionResults.Columns.AddEditText(Matrix.Conditional.ConditionResults.Columns.Hash, "#", 25, false, true, "@BOY_85_ACTION_L04", "LineId");
            conditionResults.Columns.AddEditText(Matrix.Conditional.ConditionResults.Columns.ConditionResult, Translation.ConditionalResult, 183, true, true, "@BOY_85_ACTION_L04", "U_BOY_RESULT");
            conditionResults.Columns.AddLinkedButton(Matrix.Conditional.ConditionResults.Columns.ActionToExecute, Translation.ActionToExecute, 183, true, true, "@BOY_85_ACTION_L04", "U_BOY_ACTION");

            B1Button addLine = f.Buttons.AddToPane(Panelevel.ConditionalAction, Button.Conditional.AddLine, SboTranslation.AddWithShortcut);
            B1Button removeLine = f.Buttons.AddToPane(Panelevel.ConditionalAction, Button.Conditional.RemoveLine, SboTranslation.RemoveWithShortcut);

            commonStructuresLabel.PlaceBelow(StaticText.Type, 10);
            // After being placed below the type label, the template label is moved 324 to the
            // right so it sits above the right end of the SQL area.
            commonStructuresLabel.Move(324, 0);
            commonConditionalStructures.PlaceRightTo(commonStructuresLabel);
            conditionalLabel.PlaceBelow(StaticText.Type, 25);
            conditionalEditText.PlaceRightTo(conditionalLabel);
            conditionResults.PlaceBelow(conditionalEditText);
            // The add and remove buttons are placed next to the matrix with a spacing of 5.
            conditionResults.PlaceRelatedButtons(5, addLine, removeLine);
        }

        /// <summary>
        /// The design form save items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormSaveItems(B1Form f)
        {
            B1StaticText fileTypeLabel = f.StaticTexts.AddToPane(Panelevel.SaveReport, StaticText.Save.FileType, Translation.FileType, width: 100);
            B1StaticText fileNameLabel = f.StaticTexts.AddToPane(Panelevel.SaveReport, StaticText.Save.FileTemplate, Translation.FileTemplate, width: 100);

            B1EditText fileName = f.EditTexts.AddToPane(Panelevel.SaveReport, EditText.Save.FileTemplate, Translation.FileTemplate, "@BOY_85_ACTION", "U_BOY_SAVE_FILE", 500);

            B1ComboBox fileTypeCombo = f.ComboBoxes.AddToPane(Panelevel.SaveReport, ComboBox.Save.FileType, true, "@BOY_85_ACTION", "U_BOY_SAVE_TYPE", 500);
                 
            B1CheckBox openAfterGeneration = f.CheckBoxes.AddToPane(Panelevel.SaveReport, CheckBox.Save.OpenFileAfterGeneration, Translation.OpenFileAfterGeneration, "@BOY_85_ACTION", "U_BOY_SAVE_OPEN", 250);

            fileTypeLabel.PlaceBelow(StaticText.Type, 10);
            // File type and file template are laid out as two label and field rows. The
            // open-after-generation box goes below the template field.
            f.PlaceItems(2, true, fileTypeLabel, fileTypeCombo, fileNameLabel, fileName);
            openAfterGeneration.PlaceBelow(fileName);

            // A help button is added on the save pane for the file template field.
            f.Buttons.AddHelpButtonToPane(Panelevel.SaveReport, EditText.Save.FileTemplate, true);
        }

        /// <summary>
        /// The design form sql action items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormSqlActionItems(B1Form f)
        {
            B1StaticText sqlActionLabel = f.StaticTexts.AddToPane(Panelevel.SqlAction, StaticText.SqlAction.Sql, SboTranslation.Sql, width: 100);
            // The SQL text area is bound to U_BOY_PRINT_SQL, the field ValidateForm requires for
            // the SQL action type.
            B1EditText sqlEditText = f.EditTexts.AddTextAreaToPane(Panelevel.SqlAction, EditText.SqlAction.Sql, SboTranslation.SelectAll, "@BOY_85_ACTION", "U_BOY_PRINT_SQL", 500, 315, true);

            sqlActionLabel.PlaceBelow(StaticText.Type, 10);
            sqlEditText.PlaceRightTo(sqlActionLabel);
        }

        /// <summary>
        /// The design form email items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormEmailItems(B1Form f)
        {
            #region labels

            B1StaticText attachmentFileNameLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.AttachmentTemplate, Translation.AttachmentTemplate, width: 100);
            B1StaticText attachmentTypeLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.AttachmentType, Translation.AttachmentType, width: 80);
            B1StaticText bodyLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.Body, Translation.Body, width: 100);
            B1StaticText clientDeliverMethod = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.ClientDeliveryMethod, Translation.ClientDeliveryMethod, width: 120);
            B1StaticText serverDeliveryMethod = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.ServerDeliveryMethod, Translation.ServerDeliveryMethod, width: 120);
            B1StaticText recipientsLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.Recipients, Translation.Recipients, width: 100);
            B1StaticText subjectLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.Subject, Translation.Subject, width: 100);
            B1StaticText translationTip = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.TranslationTip, caption: Translation.TipIfMultiLanguageSupportIsActivateItIsPossibleToTranslate, width: 335);
            B1StaticText translationTip2 = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.TranslationTip2, caption: Translation.SubjectBodyAndAttachmentByPressingTheSmallGlobeInTheField, width: 335);
            translationTip.ForeColorEx = Color.Maroon;
            translationTip2.ForeColorEx = Color.Maroon;

            #endregion

            #region editboxes

            B1EditText attachmentFileName = f.EditTexts.AddToPane(Panelevel.EmailReport, EditText.Email.AttachmentTemplate, Translation.AttachmentTemplate, "@BOY_85_ACTION", "U_BOY_MAIL_ATTFILE", 180);
            B1EditText body = f.EditTexts.AddTextAreaToPane(Panelevel.EmailReport, EditText.Email.Body, Translation.Body, "@BOY_85_ACTION", "U_BOY_MAIL_BODY", 500, 100, true);
            B1EditText subject = f.EditTexts.AddToPane(Panelevel.EmailReport, EditText.Email.Subject, Translation.Subject, "@BOY_85_ACTION", "U_BOY_MAIL_SUBJECT", 500);
            // This field holds the ';'-separated attachment list bound to U_BOY_MAIL_ADDATT. It is
            // moved off screen below, and the button caption shows only the count.
            B1EditText additionalAttachments = f.EditTexts.AddToPane(Panelevel.EmailReport, EditText.Email.AdditionalAttachments, string.Empty, "@BOY_85_ACTION", "U_BOY_MAIL_ADDATT", 380);

            B1ComboBox attachmentTypeCombo = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.AttachmentType, true, "@BOY_85_ACTION", "U_BOY_MAIL_ATTTYPE", 90);
            B1ComboBox clientSmtpConfigCombo = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.ClientSmtpConfig, true, "@BOY_85_ACTION", "U_BOY_SMTP_CONFIG", 120);
            B1ComboBox serverSmtpConfigCombo = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.ServerSmtpConfig, true, "@BOY_85_ACTION", "U_BOY_SMTP_CONFIGS", 110);
            // The body format combo is bound to U_BOY_MAIL_BODYFOR and holds the EmailBodyFormat
            // values set in SetupValidValues.
            B1ComboBox clientAllowEditCombo = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.BodyFormat, true, "@BOY_85_ACTION", "U_BOY_MAIL_BODYFOR", 55);
            B1ComboBox clientEmailGroupByCombo = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.GroupType, true, "@BOY_85_ACTION", "U_BOY_MAIL_GROUPTYPE", 175);
            B1ComboBox clientOutlookDraftOption = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.ClientOutlookDraftOption, true, "@BOY_85_ACTION", "U_BOY_MAIL_ODRAFT", 120);
            B1ComboBox clientExchangeConfig = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.ClientExchangeConfig, true, "@BOY_85_ACTION", "U_BOY_EXCH_CONFIG", 120);
            B1ComboBox serverExchangeConfig = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.ServerExchangeConfig, true, "@BOY_85_ACTION", "U_BOY_EXCG_CONFIG", 110);

            B1CheckBox groupEmails = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.GroupEmails, Translation.GroupEmails, "@BOY_85_ACTION", "U_BOY_MAIL_GROUP", 100);
            B1CheckBox clientSmtpSaveAsAFile = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.PreviewEmail, "Preview Email", "@BOY_85_ACTION", "U_BOY_PREV_EMAIL", 100);

            B1CheckBox saveAsDraftServer = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.ServerOutlookDraft, Translation.Outlook + ": " + Translation.SaveAsDraft, "@BOY_85_ACTION", "U_BOY_MAIL_ODRAFTS", 130);

            B1CheckBox saveAsDraftClientExchange = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.ClientExchangeDraft, Translation.Exchange + ": " + Translation.SaveAsDraft, "@BOY_85_ACTION", "U_BOY_EXCC_DRAFT", 130);
            B1CheckBox personalExchange = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.UsePersonalExchange, "Use Personal Exchange", "@BOY_85_ACTION", "U_BOY_PER_EXC", 130);
            B1CheckBox saveAsDraftServerExchange = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.ExchangeDraftServer, Translation.Exchange + ": " + Translation.SaveAsDraft, "@BOY_85_ACTION", "U_BOY_EXCG_DRAFTS", 130);

            // The three client option buttons share U_BOY_MAIL_DELI. ClientOutlook passes an empty
            // group target, and the other two name it, so all three form one group.
            B1OptionBtn clientOutlook = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ClientOutlook, Translation.Outlook, "@BOY_85_ACTION", "U_BOY_MAIL_DELI", string.Empty);
            B1OptionBtn clientSmtp = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ClientSmtp, Translation.Smtp, "@BOY_85_ACTION", "U_BOY_MAIL_DELI", RadioButton.Email.ClientOutlook);
            B1OptionBtn clientExchange = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ClientExchange, Translation.Exchange, "@BOY_85_ACTION", "U_BOY_MAIL_DELI", RadioButton.Email.ClientOutlook);
            clientOutlook.ValOff = Guid.NewGuid().ToString();
            clientOutlook.ValOn = Guid.NewGuid().ToString();
            clientSmtp.ValOff = Guid.NewGuid().ToString();
            clientSmtp.ValOn = Guid.NewGuid().ToString();
            clientExchange.ValOff = Guid.NewGuid().ToString();
            clientExchange.ValOn = Guid.NewGuid().ToString();

            // ValOn of each button is its own EmailDeliveryMethod number as an invariant-culture
            // string. SetClientDeliveryMethod writes exactly these strings, which selects the
            // matching button.
            clientOutlook.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString(CultureInfo.InvariantCulture);
            clientOutlook.ValOn = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString(CultureInfo.InvariantCulture);
            clientSmtp.ValOff = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString(CultureInfo.InvariantCulture);
            clientSmtp.ValOn = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString(CultureInfo.InvariantCulture);
            clientExchange.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString(CultureInfo.InvariantCulture);
            clientExchange.ValOn = Convert.ToInt32(EmailDeliveryMethod.Exchange).ToString(CultureInfo.InvariantCulture);

            clientSmtp.Width = 60;
            clientOutlook.Width = 60;
            clientExchange.Width = 65;

            // The server buttons form a second group on U_BOY_MAIL_DELIS, with ServerOutlook as
            // the button the other two name.
            B1OptionBtn serverOutlook = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ServerOutlook, Translation.Outlook, "@BOY_85_ACTION", "U_BOY_MAIL_DELIS", string.Empty);
            B1OptionBtn serverSmtp = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ServerSmtp, Translation.Smtp, "@BOY_85_ACTION", "U_BOY_MAIL_DELIS", RadioButton.Email.ServerOutlook);
            B1OptionBtn serverExchange = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ServerExchange, Translation.Exchange, "@BOY_85_ACTION", "U_BOY_MAIL_DELIS", RadioButton.Email.ServerOutlook);
            serverOutlook.ValOff = Guid.NewGuid().ToString();
            serverOutlook.ValOn = Guid.NewGuid().ToString();
            serverSmtp.ValOff = Guid.NewGuid().ToString();
            serverSmtp.ValOn = Guid.NewGuid().ToString();
            serverExchange.ValOff = Guid.NewGuid().ToString();
            serverExchange.ValOn = Guid.NewGuid().ToString();

            // The server ValOn values follow the same EmailDeliveryMethod mapping as the client
            // ones, so SetServerDeliveryMethod selects the matching server button.
            serverOutlook.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString(CultureInfo.InvariantCulture);
            serverOutlook.ValOn = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString(CultureInfo.InvariantCulture);
            serverSmtp.ValOff = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString(CultureInfo.InvariantCulture);
            serverSmtp.ValOn = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString(CultureInfo.InvariantCulture);
            serverExchange.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString(CultureInfo.InvariantCulture);
            serverExchange.ValOn = Convert.ToInt32(EmailDeliveryMethod.Exchange).ToString(CultureInfo.InvariantCulture);

            serverSmtp.Width = 60;
            serverOutlook.Width = 60;
            serverExchange.Width = 65;

            B1Button addRecipient = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.AddRecipient, SboTranslation.Add);
            B1Button removeRecipient = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.RemoveRecipient, SboTranslation.Remove);
            // The starting caption is the same "0 " text that ResetAdditionalAttachements writes.
            B1Button additionalAttachementsButton = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.AdditionalAttachments, "0 " + Translation.AdditionalAttachments, width: 125);

            // The recipients matrix is bound to @BOY_85_ACTION_L03, which EventItem uses to add
            // and remove lines.
            B1Matrix recipientsMatrix = f.Matrixes.AddToPane(Panelevel.EmailReport, Matrix.Email.Recipients.Uid, 420, 100, BoMatrixSelect.ms_Auto);
            recipientsMatrix.Columns.AddEditText(Matrix.Email.Recipients.Columns.Hash, "#", 25, false, true, "@BOY_85_ACTION_L03", "LineId");
            B1Column emailToCcBcc = recipientsMatrix.Columns.AddComboBox(
                Matrix.Email.Recipients.Columns.ToCcBcc,
                Translation.EmailToCcBcc,
                75,
                true,
                true,
                "@BOY_85_ACTION_L03",
                "U_BOY_TO_CC_BCC");
            // The to/cc/bcc keys are RecipientType values written as integers, bound to
            // U_BOY_TO_CC_BCC.
            emailToCcBcc.SetValidValues(new Dictionary<string, string> { { Convert.ToInt32(RecipientType.To).ToString(), Translation.EmailTo }, { Convert.ToInt32(RecipientType.Cc).ToString(), Translation.EmailCc }, { Convert.ToInt32(RecipientType.Bcc).ToString(), Translation.EmailBcc } });

            B1Column emailTypeCombo = recipientsMatrix.Columns.AddComboBox(
                Matrix.Email.Recipients.Columns.EmailToUse,
                Translation.EmailToUse,
                150,
                true,
                true,
                "@BOY_85_ACTION_L03",
                "U_BOY_EMAILTYPE");
            // These keys are the RecipientEmailType values that ValidateFormEmailReport casts back
            // when it reads each row. Direct needs the direct-email column, and BpEmailCategory
            // needs the category column.
            emailTypeCombo.SetValidValues(new Dictionary<string, string>
                                              {
                                                  { Convert.ToInt32(RecipientEmailType.BpDefaultContactPerson).ToString(), Translation.BpDefaultContactPerson },
                                                  { Convert.ToInt32(RecipientEmailType.BpHeader).ToString(), Translation.BpHeader },
                                                  { Convert.ToInt32(RecipientEmailType.SelectedContactPerson).ToString(), Translation.SelectedContactPerson },
                                                  { Convert.ToInt32(RecipientEmailType.BpEmailCategory).ToString(), Translation.EmailCategory },
                                                  { Convert.ToInt32(RecipientEmailType.BpConsolidateHeader).ToString(), Translation.ConsolidationBpHeader },
                                                  { Convert.ToInt32(RecipientEmailType.BpConsolidateDeaultContactPerson).ToString(), Translation.ConsolidationBpDefaultContactperson },
                                                  { Convert.ToInt32(RecipientEmailType.BpConsolidateEmailCategory).ToString(), Translation.ConsolidationBpEmailCategory },
                                                  { Convert.ToInt32(RecipientEmailType.BpConsolidateHeaderWithFallBack).ToString(), Translation.ConsolidationBpHeader + " (" + Translation.WithFallback + ")" },
                                                  { Convert.ToInt32(RecipientEmailType.BpConsolidateDeaultContactPersonWithFallBack).ToString(), Translation.ConsolidationBpDefaultContactperson + " (" + Translation.WithFallback + ")" },
                                                  { Convert.ToInt32(RecipientEmailType.BpConsolidateEmailCategoryWithFallBack).ToString(), Translation.ConsolidationBpEmailCategory + " (" + Translation.WithFallback + ")" },
                                                  { Convert.ToInt32(RecipientEmailType.Direct).ToString(), Translation.DirectEmail }
                                              });

            recipientsMatrix.Columns.AddEditText(
                Matrix.Email.Recipients.Columns.DirectEmail,
                Translation.DirectEmail,
                75,
                true,
                true,
                "@BOY_85_ACTION_L03",
                "U_BOY_DIRECTMAILEX");

            recipientsMatrix.Columns.AddComboBox(
                Matrix.Email.Recipients.Columns.EmailCategory,
                Translation.EmailCategory,
                77,
                true,
                true,
                "@BOY_85_ACTION_L03",
                "U_BOY_EMAILCAT");

            // The four small manage buttons open the SMTP or Exchange configuration forms from
            // EventItem.
            B1Button smtpManageClient = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ClientManageSmtp, "..", 14, 14);
            B1Button smtpManageServer = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ServerManageSmtp, "..", 14, 14);
            B1Button exchangeManageClient = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ClientManageExchange, "..", 14, 14);
            B1Button exchangeManageServer = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ServerManageExchange, "..", 14, 14);

            // The client and server rectangles frame the two groups of delivery options.
            B1Rectangle rectangleClient = f.Rectangles.AddToPane(Panelevel.EmailReport, Rectangles.Email.Client, width: 220, height: 80);
            B1Rectangle rectangleServer = f.Rectangles.AddToPane(Panelevel.EmailReport, Rectangles.Email.Server, width: 220, height: 80);

            #endregion

            // setting the top
            additionalAttachments.MoveOffScreen();

            // The email pane starts 10 below the type label, with subject and body as two label
            // and field rows.
            subjectLabel.PlaceBelow(StaticText.Type, 10);
            f.PlaceItems(2, true, subjectLabel, subject, bodyLabel, body);
            // The body format combo sits left of the body area, with a spacing of 1.
            clientAllowEditCombo.PlaceLeftTo(body, 1);

            // attachment file name and type
            attachmentFileNameLabel.PlaceBelow(bodyLabel, body.Height - 13);
            // The attachment row sits below the body label by the body's height minus 13, so it
            // follows the text area rather than its label.
            attachmentFileName.PlaceRightTo(attachmentFileNameLabel);
            attachmentTypeLabel.PlaceRightTo(attachmentFileName, 5);
            attachmentTypeCombo.PlaceRightTo(attachmentTypeLabel);
            additionalAttachementsButton.PlaceRightTo(attachmentTypeCombo, 5);

            // recipients matrix
            recipientsLabel.PlaceBelow(attachmentFileNameLabel, 10);
            recipientsMatrix.PlaceRightTo(recipientsLabel);
            recipientsMatrix.PlaceRelatedButtons(addRecipient, removeRecipient);
            clientSmtpSaveAsAFile.PlaceBelow(recipientsLabel);

            // client delivery method
            clientDeliverMethod.PlaceBelow(recipientsMatrix, 0);
            // The client options are stacked under their label. Each one has its configuration
            // combo or draft option to the right, and the SMTP and Exchange rows also have a
            // manage button.
            clientOutlook.PlaceBelow(clientDeliverMethod, 5);
            clientOutlook.Move(3, 0);
            clientOutlookDraftOption.PlaceRightTo(clientOutlook);
            clientSmtp.PlaceBelow(clientOutlook);
            clientSmtpConfigCombo.PlaceRightTo(clientSmtp);
            smtpManageClient.PlaceRightTo(clientSmtpConfigCombo, 1);
            clientExchange.PlaceBelow(clientSmtp);
            clientExchangeConfig.PlaceRightTo(clientExchange, 10);
            exchangeManageClient.PlaceRightTo(clientExchangeConfig, 1);
            saveAsDraftClientExchange.PlaceBelow(clientExchangeConfig);
            personalExchange.PlaceBelow(saveAsDraftClientExchange, 0);

            // Client rectangle
            rectangleClient.PlaceBelow(clientDeliverMethod, 0);
            // The client rectangle starts below the label and is shifted 1 to the left.
            rectangleClient.Left += -1;

            // server delivery method
            serverDeliveryMethod.PlaceRightTo(clientDeliverMethod, 115);
            // The server group starts 115 right of the client label, and its SMTP button row is
            // stacked like the client one.
            serverSmtp.PlaceBelow(serverDeliveryMethod, 5);
            serverSmtp.Move(3, 0);
            serverSmtpConfigCombo.PlaceRightTo(serverSmtp);
            smtpManageServer.PlaceRightTo(serverSmtpConfigCombo, 1);

            serverExchange.PlaceBelow(serverSmtp);
            serverExchangeConfig.PlaceRightTo(serverExchange, 10);
            exchangeManageServer.PlaceRightTo(serverExchangeConfig, 1);
            saveAsDraftServerExchange.PlaceBelow(serverExchangeConfig);

            // Server rectangle
            rectangleServer.PlaceBelow(serverDeliveryMethod, 0);
            // The server rectangle is shifted 1 to the left, like the client rectangle.
            rectangleServer.Left += -1;

            // grouping of emails
            groupEmails.PlaceAboveEx("1", 4);
            // The group-emails box sits 4 above item "1". The group-type combo is placed right of
            // it.
            groupEmails.LinkTo(clientEmailGroupByCombo);
            clientEmailGroupByCombo.PlaceRightTo(groupEmails);

            // translation tips
            translationTip.PlaceRightTo("2");
            // The two translation tips are placed next to item "2"; the first is raised by 5 and
            // the second goes directly below it.
            translationTip.Move(0, -5);
            translationTip2.PlaceBelow(translationTip, 0);

            #region hidden for now
            // ServerOutlook stays on the form as the button the other server options are grouped
            // with, but it is moved off screen along with the server draft checkbox.
            serverOutlook.MoveOffScreen();
            saveAsDraftServer.MoveOffScreen();
            #endregion

            // Help buttons are added for the attachment template field and the group-type combo.
            f.Buttons.AddHelpButtonToPane(Panelevel.EmailReport, EditText.Email.AttachmentTemplate, true);
            f.Buttons.AddHelpButtonToPane(Panelevel.EmailReport, ComboBox.Email.GroupType, false);
        }

        /// <summary>
        /// The design form show items.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        private static void DesignFormShowItems(B1Form f)
        {
            // The show pane has a single combo, bound to U_BOY_SHOW_VIEWER and filled in
            // SetupValidValues.
            B1StaticText viewerTypeLabel = f.StaticTexts.AddToPane(Panelevel.ShowReport, StaticText.ShowReport.ViewerType, Translation.ViewerType, width: 100);

            B1ComboBox viewerTypeCombo = f.ComboBoxes.AddToPane(Panelevel.ShowReport, ComboBox.Show.ViewerType, true, "@BOY_85_ACTION", "U_BOY_SHOW_VIEWER", width: 500);

            viewerTypeLabel.PlaceBelow(StaticText.Type, 10);
            viewerTypeCombo.PlaceRightTo(viewerTypeLabel);
        }

        #endregion

        #endregion

        #region Matrix Line helpers

        /// <summary>
        /// Add a line to matrix
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="matrix"></param>
        /// <param name="datasource"></param>
        /// <param name="columnToFocus"></param>
        private static void AddLine(B1ItemEvent pVal, B1Matrix matrix, B1DBDatasource datasource, string columnToFocus)
        {
            // Adds a row to the matrix and its datasource, switches the form to update mode and
            // selects the given column. A null column selects nothing.
            matrix.Data.Add(
                pVal, 
                datasource,
                switchToUpdateMode: true,
                columnToSelect: columnToFocus);
        }

        /// <summary>
        /// Remove selected or ask for row to delete
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="matrix"></param>
        /// <param name="datasource"></param>
        private static void RemoveLine(B1ItemEvent pVal, B1Matrix matrix, B1DBDatasource datasource)
        {
            // Asks first. Only on yes are the selected rows removed, with the form switched to
            // update mode, and a warning is shown when no row is selected.
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                matrix.Data.RemoveSelected(
                    pVal, 
                    datasource,
                    switchToUpdateMode: true,
                    warningIfNoRowsSelected: SboTranslation.NoLineSelected);
            }
        }
        #endregion   
     
        #region Various helper methods

        /// <summary>
        /// The set new auto code.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void SetNewAutoCode(B1Form eventForm)
        {
            // The next code is built with the "RA-" prefix for the BOY_85_ACTION object.
            string suggestedCode = SuggestNewMasterDataUdoController.GetNextCode("BOY_85_ACTION", "RA-", null);

            // The suggestion is also stored in AddTargetReportAction. That datasource is the value
            // sent back to a calling form, and its being non-empty lets the Code-validate branch
            // in EventItem copy a typed code over it.
            eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString = suggestedCode;
            eventForm.EditTexts[EditText.Code].SetDatasourceValue(suggestedCode);
        }

        /// <summary>
        /// Sends the newly created code, name back to line in another form where the open form was initiated at
        /// </summary>
        /// <param name="pVal">
        /// The p val.
        /// </param>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <param name="addTargetItemUid">
        /// The target item.
        /// </param>
        /// <param name="addTargetFormUid">
        /// The target form.
        /// </param>
        private static void SendNewlyCreatedToWindowThatOpenedConfiguration(
            B1ItemEvent pVal, 
            B1Form eventForm, 
            string addTargetItemUid,
            string addTargetFormUid)
        {
            // The column uid, row and code are read before the caller is contacted. All three were
            // stored by the four-argument OpenForm or by SetNewAutoCode and the Code-validate
            // branch.
            string addTargetColUid = eventForm.UserDatasources[UserDatasources.AddTargetColUid].ValueAsString;
            int addTargetRow = eventForm.UserDatasources[UserDatasources.AddTargetRow].ValueAsInteger;
            string addTargetReportAction = eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString;

            try
            {
                B1Form activeForm = B1Form.GetForm(addTargetFormUid);

                // An empty column uid means the caller's item is an edit text.
                if (addTargetColUid == string.Empty)
                {
                    // edit text
                    activeForm.EditTexts[addTargetItemUid].ValueAsString = addTargetReportAction;
                }
                else
                {
                    // is a matrix or a grid
                    SAPbouiCOM.BoFormItemTypes type = activeForm.Items[addTargetItemUid].Type;
                    // With a column uid, the caller's item type decides the path: a matrix cell is
                    // set by column and row, a grid cell through its data table. Any other item
                    // type is left unchanged, but this form still closes.
                    switch (type)
                    {
                        case BoFormItemTypes.it_MATRIX:
                            activeForm.Matrixes[addTargetItemUid].Columns[addTargetColUid].SetValue(addTargetRow, addTargetReportAction);
                            break;
                        case BoFormItemTypes.it_GRID:
                            activeForm.Grids[addTargetItemUid].DataTable.SetValue(addTargetColUid, addTargetRow, addTargetReportAction);
                            break;
                    }
                }

                // Closing is inside the try block, so a failure while closing also goes to the
                // catch.
                eventForm.Close();
            }
            catch
            {
                // window defined to add new configuration to is not open, normal case is to set the autocode
                if (pVal.IsFormModeAdd)
                {
                    SetNewAutoCode(eventForm);
                }
            }
        }

        /// <summary>
        /// Rebuilds both SMTP configuration combos and keeps each current selection where it still
        /// exists.
        /// </summary>
        public static void UpdateSmtpData(B1Form eventForm)
        {
            B1ComboBox clientComboBox = eventForm.ComboBoxes[ComboBox.Email.ClientSmtpConfig];
            UpdateSmtp(eventForm, clientComboBox);

            B1ComboBox serverComboBox = eventForm.ComboBoxes[ComboBox.Email.ServerSmtpConfig];
            UpdateSmtp(eventForm, serverComboBox);
        }

        private static void UpdateSmtp(B1Form eventForm, B1ComboBox comboBox)
        {
            // The stored code is read before the combo is cleared, because the clear and rebuild
            // remove the old entries.
            string selectedValue = comboBox.GetDataSourceValueAsString();
            comboBox.Clear();
            comboBox.SetValidValues(SmtpConfigurationController.GetStmpConfigurationsAsValidValues());

            try
            {
                // Any exception from SelectByValue or from the update afterwards ends in the
                // catch, which clears the stored code.
                comboBox.SelectByValue(selectedValue);
                eventForm.Update();
            }
            catch
            {
                // Previously selected configuration has been deleted
                comboBox.SetDatasourceValue(string.Empty);
            }
        }

        /// <summary>
        /// Rebuilds both Exchange configuration combos in the same way as UpdateSmtpData.
        /// </summary>
        public static void UpdateExchangeData(B1Form eventForm)
        {
            B1ComboBox clientComboBox = eventForm.ComboBoxes[ComboBox.Email.ClientExchangeConfig];
            UpdateExchange(eventForm, clientComboBox);

            B1ComboBox serverComboBox = eventForm.ComboBoxes[ComboBox.Email.ServerExchangeConfig];
            UpdateExchange(eventForm, serverComboBox);
        }

        private static void UpdateExchange(B1Form eventForm, B1ComboBox comboBox)
        {
            // Same order as UpdateSmtp: read the code, clear, reload, then try to select the old
            // code again.
            string selectedValue = comboBox.GetDataSourceValueAsString();
            comboBox.Clear();
            comboBox.SetValidValues(ExchangeConfigurationController.GetExchangeConfigurationsAsValidValues());

            try
            {
                comboBox.SelectByValue(selectedValue);
                eventForm.Update();
            }
            catch
            {
                // Previously selected configuration has been deleted
                comboBox.SetDatasourceValue(string.Empty);
            }
        }

        /// <summary>
        /// Writes the results of the attachments form into this form: the three flags into the
        /// record, the list into the hidden field, then the caption recount.
        /// </summary>
        public static void UpdateAdditionalAttachments(
            B1Form eventForm, 
            string additionalAttachments, 
            bool ignoreMissingAdditionalAttachments, 
            bool compressAdditionalAttachments,
            string zipName)
        {
            B1DBDatasource reportActionDatasource =
                eventForm.DBDatasources["@BOY_85_ACTION"];

            reportActionDatasource.SetValue(
                "U_BOY_IGNORE_MISAT",
                ignoreMissingAdditionalAttachments);

            reportActionDatasource.SetValue(
                "U_BOY_CADDATT",
                compressAdditionalAttachments);

            reportActionDatasource.SetValue(
                "U_BOY_MAIL_CAAZN",
                zipName);

            eventForm.EditTexts[EditText.Email.AdditionalAttachments].SetDatasourceValue(additionalAttachments);
            SetAdditionalAttachmentText(eventForm);

            // A loaded record in OK mode is switched to update mode, so the changed attachment
            // data is saved with the next press of item 1. Add and update mode are left as they
            // are.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        #endregion

        private static void ShowEditor(B1Form eventForm, string item)
        {
            int hei = eventForm.Height;
            int wid = eventForm.Width;

            try
            {
                Shared.Module.HtmlEditorOpenCount++;
                string originalText = eventForm.EditTexts[item].ValueAsString;

                int marginLeft = Connection.SboApplication.Desktop.Left + eventForm.Left + 5;
                int marginTop = Connection.SboApplication.Desktop.Top + eventForm.Top + 65;
                int width = wid;
                int height = hei + 5;
                OpenEditor.OpenEditorInThread(
                    originalText,
                    eventForm.UniqueID,
                    item,
                    x: marginLeft,
                    y: marginTop,
                    width: width,
                    height: height);
            }
            catch (Exception e)
            {
                Addon.ShowError(e);
            }
        }

        /// <summary>
        /// The pane level is the ReportActionType number, so the visible pane chooses the help
        /// topic. Pane 0 and any other unlisted level fall back to the general ReportActions topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            switch ((ReportActionType)eventForm.PaneLevel)
            {
                case ReportActionType.ShowReport:
                    e.TopicId = "ShowAction";
                    break;
                case ReportActionType.PrintReport:
                    e.TopicId = "PrintAction";
                    break;
                case ReportActionType.SaveReport:
                    e.TopicId = "SaveAction";
                    break;
                case ReportActionType.EmailReport:
                    e.TopicId = "EmailAction";
                    break;
                case ReportActionType.MultipleActions:
                    e.TopicId = "MultipleAction";
                    break;
                case ReportActionType.SqlAction:
                    e.TopicId = "SqlAction";
                    break;
                case ReportActionType.CreateActivity:
                    e.TopicId = "CreateActivityAction";
                    break;
                case ReportActionType.ConditionalAction:
                    e.TopicId = "ConditionalAction";
                    break;
                case ReportActionType.InternalMessage:
                    e.TopicId = "CreateInternalMessageAction";
                    break;
                default:
                    e.TopicId = "ReportActions";
                    break;
            }
        }

        #region Form structures

        /// <summary>
        /// Button id
        /// </summary>
        public struct Button
        {
            /// <summary>
            /// The import.
            /// </summary>
            public const string Import = "BOY_42";

            /// <summary>
            /// The export.
            /// </summary>
            public const string Export = "BOY_43";

            /// <summary>
            /// Buttons of the conditional pane, handled by the add and remove line branches in
            /// EventItem. Each constant must match the uid used when the item was created in
            /// DesignFormConditionalItems.
            /// </summary>
            public struct Conditional
            {
                /// <summary>
                /// The conditional add line.
                /// </summary>
                public const string AddLine = "BOY_B3";

                /// <summary>
                /// The conditional remove line.
                /// </summary>
                public const string RemoveLine = "BOY_B4";
            }

            /// <summary>
            /// Email pane buttons. The two manage pairs open SMTP or Exchange configurations;
            /// AdditionalAttachments has a caption that shows the attachment count.
            /// </summary>
            public struct Email
            {
                /// <summary>
                /// The client manage exchange.
                /// </summary>
                public const string ClientManageExchange = "BOY_B1";

                /// <summary>
                /// The server manage exchange.
                /// </summary>
                public const string ServerManageExchange = "BOY_B2";

                public const string AddRecipient = "BOY_44";

                public const string RemoveRecipient = "BOY_45";

                public const string ClientManageSmtp = "BOY_143";

                public const string ServerManageSmtp = "BOY_156";

                public const string AdditionalAttachments = "BOY_148";
            }

            /// <summary>
            /// Add and remove buttons for the sub-actions matrix of the multiple-actions pane.
            /// </summary>
            public struct MultipleActions
            {
                /// <summary>
                /// The add sub action.
                /// </summary>
                public const string AddSubAction = "BOY_47";

                /// <summary>
                /// The remove sub action.
                /// </summary>
                public const string RemoveSubAction = "BOY_48";
            }

            /// <summary>
            /// The browse button next to the printer field.
            /// </summary>
            public struct PrintReport
            {
                /// <summary>
                /// The print browse printer.
                /// </summary>
                public const string BrowsePrinter = "BOY_46";
            }
        }

        /// <summary>
        /// The check box.
        /// </summary>
        private struct CheckBox
        {
            /// <summary>
            /// The common checkbox bound to U_BOY_MARKASPRINT. ChangePanelevel sets its default per
            /// type and hides it for multiple actions.
            /// </summary>
            public const string MarkAsPrinted = "BOY_146";

            /// <summary>
            /// Create-activity checkboxes. AttachDocument decides which of the two
            /// ValidateFormCreateActivity branches runs.
            /// </summary>
            public struct CreateActivity
            {
                /// <summary>
                /// The link document.
                /// </summary>
                public const string LinkDocument = "BOY_CK1";

                /// <summary>
                /// The attach document.
                /// </summary>
                public const string AttachDocument = "BOY_CK2";

                /// <summary>
                /// The reminder.
                /// </summary>
                public const string Reminder = "BOY_CK3";

                /// <summary>
                /// The closed.
                /// </summary>
                public const string Closed = "BOY_CK4";

                /// <summary>
                /// The personal.
                /// </summary>
                public const string Personal = "BOY_CK5";

                /// <summary>
                /// The inactive.
                /// </summary>
                public const string Inactive = "BOY_CK6";
            }

            /// <summary>
            /// Email pane checkboxes; GroupEmails is ticked in code when a group type is chosen.
            /// </summary>
            public struct Email
            {
                /// <summary>
                /// The save as draft client exchange.
                /// </summary>
                public const string ClientExchangeDraft = "BOY_CH1";

                /// <summary>
                /// The exchange draft server.
                /// </summary>
                public const string ExchangeDraftServer = "BOY_CH2";

                /// <summary>
                /// The group emails.
                /// </summary>
                public const string GroupEmails = "BOY_51";

                /// <summary>
                /// The server save as draft.
                /// </summary>
                public const string ServerOutlookDraft = "BOY_157";

                public const string PreviewEmail = "BOY_CH3";

                /// <summary>
                /// The use personal exchange.
                /// </summary>
                public const string UsePersonalExchange = "BOY_CH4";
            }

            /// <summary>
            /// Internal-message checkboxes. Each one, when ticked, makes
            /// ValidateFormInternalMessage require its related fields.
            /// </summary>
            public struct InternalMessage
            {
                /// <summary>
                /// The add internal link.
                /// </summary>
                public const string AddInternalLink = "BOY_CK7";

                /// <summary>
                /// The attach document.
                /// </summary>
                public const string AttachDocument = "BOY_CK8";
            }

            public struct Print
            {
                /// <summary>
                /// The use printer dialog.
                /// </summary>
                public const string UsePrinterDialog = "BOY_144";
            }

            public struct Save
            {
                /// <summary>
                /// The open file after generation.
                /// </summary>
                public const string OpenFileAfterGeneration = "BOY_53";
            }
        }

        /// <summary>
        /// The combobox.
        /// </summary>
        public struct ComboBox
        {
            /// <summary>
            /// The type.
            /// </summary>
            public const string Type = "BOY_38";

            /// <summary>
            /// The template combo of the conditional pane. Its values come from
            /// FillConditionalCommonSql.
            /// </summary>
            public struct Conditional
            {
                /// <summary>
                /// The common sql structures.
                /// </summary>
                public const string SqlConditionCommon = "BOY_CB1";
            }

            /// <summary>
            /// Create-activity combos; Type drives Subject, and UserType drives AssignedTo.
            /// </summary>
            public struct CreateActivity
            {
                /// <summary>
                /// Activity type
                /// </summary>
                public const string Activity = "BOY_CB2";

                /// <summary>
                /// Contact person type
                /// </summary>
                public const string ContactPerson = "BOY_CB3";

                /// <summary>
                /// Type
                /// </summary>
                public const string Type = "BOY_CB4";

                /// <summary>
                /// Subject
                /// </summary>
                public const string Subject = "BOY_CB5";

                /// <summary>
                /// Reminder type
                /// </summary>
                public const string ReminderType = "BOY_CB6";

                /// <summary>
                /// Attached report type
                /// </summary>
                public const string AttachReportType = "BOY_CB7";

                /// <summary>
                /// Assigned to
                /// </summary>
                public const string AssignedTo = "BOY_CB8";

                public const string UserType = "BOY_CB12";

                public const string DurationType = "BOY_CB13";
            }

            /// <summary>
            /// Email pane combos. The configuration combos also select their delivery option when
            /// changed, through SetClientDeliveryMethod and SetServerDeliveryMethod.
            /// </summary>
            public struct Email
            {
                /// <summary>
                /// The client exchange configuration.
                /// </summary>
                public const string ClientExchangeConfig = "BOY_C1";

                /// <summary>
                /// The server exchange configuration.
                /// </summary>
                public const string ServerExchangeConfig = "BOY_C2";

                public const string AttachmentType = "BOY_39";

                public const string ClientSmtpConfig = "BOY_30";

                public const string ServerSmtpConfig = "BOY_155";

                public const string BodyFormat = "BOY_64";

                public const string GroupType = "151";

                public const string ClientOutlookDraftOption = "BOY_40";
            }

            /// <summary>
            /// Internal-message combos for priority and the attachment export type.
            /// </summary>
            public struct InternalMessage
            {
                public const string Priority = "BOY_CB9";

                public const string AttachReportType = "BOY_CB10";
            }

            public struct Save
            {
                /// <summary>
                /// The file type.
                /// </summary>
                public const string FileType = "BOY_41";
            }

            public struct Show
            {
                /// <summary>
                /// The viewer type.
                /// </summary>
                public const string ViewerType = "BOY_164";
            }
        }

        /// <summary>
        /// Data table and column uids for the internal-message user grid. Include is the checkbox
        /// column that ValidateFormInternalMessage reads.
        /// </summary>
        private struct DataTable
        {
            public struct InternalMessage
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string Include = "BOY_DT1b";

                    public const string Username = "BOY_DT1c";

                    public const string Name = "BOY_DT1d";
                }
            }
        }

        /// <summary>
        /// The edittext.
        /// </summary>
        public struct EditText
        {
            /// <summary>
            /// The code.
            /// </summary>
            public const string Code = "BOY_24";

            /// <summary>
            /// The name.
            /// </summary>
            public const string Name = "BOY_25";

            /// <summary>
            /// The remarks.
            /// </summary>
            public const string Remarks = "BOY_26";

            /// <summary>
            /// The SQL text area of the conditional pane, which SelectCommonSqlValue overwrites
            /// with a template.
            /// </summary>
            public struct Conditional
            {
                /// <summary>
                /// The sql condition.
                /// </summary>
                public const string SqlCondition = "BOY_E1";
            }

            /// <summary>
            /// Create-activity edit texts. Duration and DaysFromNow are the two values checked for
            /// being negative.
            /// </summary>
            public struct CreateActivity
            {
                /// <summary>
                /// Remarks
                /// </summary>
                public const string Remarks = "BOY_E2";

                /// <summary>
                /// Content
                /// </summary>
                public const string Content = "BOY_E3";

                /// <summary>
                /// Attach report template
                /// </summary>
                public const string AttachReportTemplate = "BOY_E4";

                /// <summary>
                /// Reminder
                /// </summary>
                public const string ReminderPeriod = "BOY_E10";

                /// <summary>
                /// The days from now.
                /// </summary>
                public const string DaysFromNow = "BOY_E11";

                /// <summary>
                /// The time.
                /// </summary>
                public const string Time = "BOY_E12";

                /// <summary>
                /// The duration.
                /// </summary>
                public const string Duration = "BOY_E13";
            }

            /// <summary>
            /// Email pane edit texts. AdditionalAttachments is the hidden list field, counted for
            /// the button caption.
            /// </summary>
            public struct Email
            {
                /// <summary>
                /// The attachment file name.
                /// </summary>
                public const string AttachmentTemplate = "BOY_27";

                public const string Subject = "BOY_28";

                public const string Body = "BOY_29";

                public const string AdditionalAttachments = "BOY_147";
            }

            /// <summary>
            /// Internal-message edit texts checked by ValidateFormInternalMessage.
            /// </summary>
            public struct InternalMessage
            {
                public const string Subject = "BOY_E5";

                public const string Message = "BOY_E6";

                public const string LinkTitle = "BOY_E7";

                public const string LinkDescription = "BOY_E8";

                public const string AttachReportTemplate = "BOY_E9";
            }

            /// <summary>
            /// Print pane edit texts whose bound fields get defaults in ValidateForm when empty.
            /// </summary>
            public struct PrintReport
            {
                /// <summary>
                /// The printer.
                /// </summary>
                public const string Printer = "BOY_36";

                /// <summary>
                /// The number of copies.
                /// </summary>
                public const string NumberOfCopies = "BOY_37";

                /// <summary>
                /// The first report page to print.
                /// </summary>
                public const string PrintFromPage = "BOY_E14";

                /// <summary>
                /// The last report page to print.
                /// </summary>
                public const string PrintToPage = "BOY_E15";
            }

            public struct Save
            {
                /// <summary>
                /// The save file - filename.
                /// </summary>
                public const string FileTemplate = "BOY_35";
            }

            public struct SqlAction
            {
                /// <summary>
                /// Executed sql
                /// </summary>
                public const string Sql = "BOY_162";
            }
        }

        /// <summary>
        /// Uid of the grid that shows the internal-message users.
        /// </summary>
        private struct Grid
        {
            public const string InternalMessageUsers = "BOY_G1";
        }

        /// <summary>
        /// The matrix.
        /// </summary>
        public struct Matrix
        {
            public struct Conditional
            {
                /// <summary>
                /// The conditional action matrix.
                /// </summary>
                public struct ConditionResults
                {
                    /// <summary>
                    /// The matrix.
                    /// </summary>
                    public const string Uid = "BOY_M1";

                    public struct Columns
                    {
                        /// <summary>
                        /// The line number.
                        /// </summary>
                        public const string Hash = "BOY_M1a";

                        /// <summary>
                        /// the result of the condition
                        /// </summary>
                        public const string ConditionResult = "BOY_M1b";

                        /// <summary>
                        /// the action to execute if condition results in the "result"
                        /// </summary>
                        public const string ActionToExecute = "BOY_M1c";
                    }
                }
            }

            public struct Email
            {
                public struct Recipients
                {
                    public const string Uid = "BOY_56";

                    public struct Columns
                    {
                        /// <summary>
                        /// Line number
                        /// </summary>
                        public const string Hash = "BOY_57";

                        /// <summary>
                        /// To, Cc or Bcc
                        /// </summary>
                        public const string ToCcBcc = "BOY_58";

                        /// <summary>
                        /// The email to use.
                        /// </summary>
                        public const string EmailToUse = "BOY_59";

                        /// <summary>
                        /// The direct email.
                        /// </summary>
                        public const string DirectEmail = "BOY_60";

                        /// <summary>
                        /// The email category.
                        /// </summary>
                        public const string EmailCategory = "BOY_142";
                    }
                }
            }

            public struct MultipleActions
            {
                public struct SubActions
                {
                    public const string Uid = "BOY_61";

                    public struct Columns
                    {
                        public const string Hash = "BOY_62";

                        public const string Action = "BOY_63";
                    }
                }
            }
        }

        /// <summary>
        /// Uid of the temporary right-click menu entry for importing a language file. It is added
        /// and removed in EventRightClick and handled in EventMenu.
        /// </summary>
        private struct MenuItem
        {
            public const string ImportLanguageFile = "BOY_145";
        }

        /// <summary>
        /// The option button.
        /// </summary>
        private struct RadioButton
        {
            /// <summary>
            /// Client buttons share U_BOY_MAIL_DELI, with ClientOutlook as the button the others
            /// name. Server buttons share U_BOY_MAIL_DELIS, with ServerOutlook in that role.
            /// </summary>
            public struct Email
            {
                public const string ClientOutlook = "BOY_54";

                public const string ClientSmtp = "BOY_55";

                public const string ClientExchange = "BOY_R1";

                public const string ServerOutlook = "BOY_158";

                public const string ServerSmtp = "BOY_159";

                public const string ServerExchange = "BOY_R2";
            }
        }

        /// <summary>
        /// The Rectangles.
        /// </summary>
        private struct Rectangles
        {
            /// <summary>
            /// The rectangles that frame the client and server delivery groups.
            /// </summary>
            public struct Email
            {
                public const string Client = "BOY_160";

                public const string Server = "BOY_161";
            }
        }

        /// <summary>
        /// The statictext.
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// The code.
            /// </summary>
            public const string Code = "BOY_1";

            /// <summary>
            /// The name.
            /// </summary>
            public const string Name = "BOY_2";

            /// <summary>
            /// The type.
            /// </summary>
            public const string Type = "BOY_3";

            /// <summary>
            /// The remarks.
            /// </summary>
            public const string Remarks = "BOY_4";

            public struct Conditional
            {
                /// <summary>
                /// The sql condition.
                /// </summary>
                public const string SqlCondition = "BOY_S1";

                /// <summary>
                /// The common sql structures.
                /// </summary>
                public const string SqlConditionCommon = "BOY_S2";
            }

            public struct CreateActivity
            {
                /// <summary>
                /// The activity type.
                /// </summary>
                public const string Activity = "BOY_S3";

                /// <summary>
                /// The contact person type.
                /// </summary>
                public const string ContactPerson = "BOY_S4";

                /// <summary>
                /// The type.
                /// </summary>
                public const string Type = "BOY_S5";

                /// <summary>
                /// Subject
                /// </summary>
                public const string Subject = "BOY_S6";

                /// <summary>
                /// The remarks.
                /// </summary>
                public const string Remarks = "BOY_S7";

                /// <summary>
                /// The content.
                /// </summary>
                public const string Content = "BOY_S8";

                public const string AssignedTo = "BOY_S15";

                public const string StartTime = "BOY_S16";

                public const string DaysFromTriggerDate = "BOY_S18";

                public const string Duration = "BOY_S17";
            }

            public struct Email
            {
                /// <summary>
                /// The attachment type.
                /// </summary>
                public const string AttachmentType = "BOY_5";

                /// <summary>
                /// The attachment filename.
                /// </summary>
                public const string AttachmentTemplate = "BOY_6";

                /// <summary>
                /// The subject.
                /// </summary>
                public const string Subject = "BOY_7";

                /// <summary>
                /// The body.
                /// </summary>
                public const string Body = "BOY_8";

                /// <summary>
                /// The client delivery method.
                /// </summary>
                public const string ClientDeliveryMethod = "BOY_9";

                public const string ServerDeliveryMethod = "BOY_154";

                /// <summary>
                /// The email recipients.
                /// </summary>
                public const string Recipients = "BOY_16";

                public const string TranslationTip = "BOY_152";

                public const string TranslationTip2 = "BOY_153";
            }

            public struct InternalMessage
            {
                public const string UsersToSendTo = "BOY_S9";

                public const string Priority = "BOY_S10";

                public const string Subject = "BOY_S11";

                public const string Message = "BOY_S12";
            }

            public struct MultipleActions
            {
                public const string SubActions = "BOY_19";
            }

            public struct PrintReport
            {
                /// <summary>
                /// The printer.
                /// </summary>
                public const string Printer = "BOY_21";

                /// <summary>
                /// The number of copies.
                /// </summary>
                public const string NumberOfCopies = "BOY_22";

                public const string PrintFromPage = "BOY_S19";

                public const string PrintToPage = "BOY_S20";

                public const string DefaultPrinterTip = "BOY_151";
            }

            public struct Save
            {
                /// <summary>
                /// The file type.
                /// </summary>
                public const string FileType = "BOY_17";

                /// <summary>
                /// The file name.
                /// </summary>
                public const string FileTemplate = "BOY_18";
            }

            public struct ShowReport
            {
                /// <summary>
                /// The viewer type.
                /// </summary>
                public const string ViewerType = "BOY_23";
            }

            public struct SqlAction
            {
                /// <summary>
                /// Executed sql
                /// </summary>
                public const string Sql = "BOY_163";
            }
        }

        /// <summary>
        /// Form-level values kept outside the record. They carry the caller's target and the code
        /// to send back between OpenForm, the Code-validate branch and the after-add branch.
        /// </summary>
        private struct UserDatasources
        {
            /// <summary>
            /// The parent form uid.
            /// </summary>
            public const string AddTargetParentFormUid = "BOY_90";

            /// <summary>
            /// The target item uid.
            /// </summary>
            public const string AddTargetItemUid = "BOY_91";

            public const string AddTargetColUid = "BOY_92";

            public const string AddTargetRow = "BOY_93";

            /// <summary>
            /// Holds the suggested or typed code that is sent back to a calling form; it is also
            /// the non-empty marker the Code-validate branch tests.
            /// </summary>
            public const string AddTargetReportAction = "BOY_141";

            /// <summary>
            /// User datasource for the SQL template combo; its value is never saved with the
            /// record.
            /// </summary>
            public struct Conditional
            {
                public const string CommonSqlStructures = "BOY_U1";
            }
        }

        /// <summary>
        /// The panelevel.
        /// </summary>
        public struct Panelevel
        {
            /// <summary>
            /// Each pane level is the integer of the matching ReportActionType. The type combo
            /// value, the pane level and the cast in ShowHelp therefore all refer to the same
            /// number.
            /// </summary>
            public static readonly int ShowReport = Convert.ToInt32(ReportActionType.ShowReport);

            public static readonly int PrintReport = Convert.ToInt32(ReportActionType.PrintReport);

            public static readonly int EmailReport = Convert.ToInt32(ReportActionType.EmailReport);

            public static readonly int SaveReport = Convert.ToInt32(ReportActionType.SaveReport);

            public static readonly int SqlAction = Convert.ToInt32(ReportActionType.SqlAction);

            public static readonly int MultipleActions = Convert.ToInt32(ReportActionType.MultipleActions);

            public static readonly int CreateActivity = Convert.ToInt32(ReportActionType.CreateActivity);

            public static readonly int ConditionalAction = Convert.ToInt32(ReportActionType.ConditionalAction);

            public static readonly int InternalMessage = Convert.ToInt32(ReportActionType.InternalMessage);
        }

        #endregion
    }
}
