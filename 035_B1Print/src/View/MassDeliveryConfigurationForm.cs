/*
 * Defines and drives the add-on form used to edit one mass-delivery configuration, stored as a
 * record of the @BOY_85_CUSTOMPRINT user table. DesignForm either loads a saved XML layout or
 * builds all items on three panes and saves them. OpenForm then fills the document-type combo and
 * can fetch a given record or start a new one with a preset type. The event overrides route button
 * presses, combo changes, data loads and menu actions. A document-type change picks the visible
 * pane and rebuilds a read-only preview SQL. Saves, removals and exports share one refresh of the
 * delivery controller, the module cache and the event filter.
 */
using System;

namespace B1Print.View
{
    using System.Drawing;
    using System.Linq;
    using System.Text;

    using B1Print.Control;
    using B1Print.Control.ImportExport;
    using B1Print.IXVONIX;
    using B1Print.Model;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Shared;
    using Shared.Model;
    using Shared.View;

    /// <summary>
    /// Form adapter for the configuration screen. It keeps no instance state, so nearly every
    /// handler is static and works only on the B1Form it is given.
    /// </summary>
    public class MassDeliveryConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both as the key for the saved XML layout in DesignForm and as the filter in every
        /// event handler. Changing it leaves any layout saved under the old value unused.
        /// </summary>
        public const string FormType = "BOY_85_CDPC";

        public MassDeliveryConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = FormType;
        }

        /// <summary>
        /// Pane numbers of the form. Pane 1 holds the preview SQL, where condition, order-by and
        /// additional-column items. Pane 2 has no items of its own; only the two checkboxes set to
        /// panes 1 and 2 appear there. Pane 3 holds the custom SQL with its UI and DI field boxes.
        /// ReactToDocumentTypeChange chooses among them.
        /// </summary>
        private struct PaneLevels
        {
            public const int DefaultPanelevel = 1;

            public const int InternalPaneLevel = 2;

            public const int CustomPaneLevel = 3;
        }

        /// <summary>
        /// Item UIDs of this form's own buttons, matched in EventItem. The standard buttons "1" and
        /// "2" are referenced by literal instead.
        /// </summary>
        public struct Buttons
        {
            public const string Import = "BOY_15";

            public const string Export = "BOY_16";

            public const string SelectUsers = "BOY_17";

            public const string DidYouKnow = "BOY_26";

            public const string SqlVariables = "BOY_B1";

            public const string AdditionalColumnFormat = "BOY_B2";
        }

        /// <summary>
        /// Checkbox UIDs. Each one is bound in DesignForm to a U_BOY_ field of the configuration
        /// table.
        /// </summary>
        private struct Checkboxs
        {
            public const string ShowReportSelection = "BOY_24";

            public const string Active = "BOY_18";

            public const string ShowInForm = "BOY_23";

            public const string IgnoreDistinct = "BOY_CB1";
        }

        public struct Combobox
        {
            public const string DocumentType = "BOY_11";
        }

        /// <summary>
        /// Edit-text UIDs. The Ui and Di sets hold the same four kinds of field (BP code, contact
        /// code, language id, doc key) on the custom pane, once for each side. Sql is the only one
        /// bound to a user data source rather than the table.
        /// </summary>
        public struct EditText
        {
            public const string Code = "BOY_8";

            public const string Name = "BOY_9";

            public const string Remarks = "BOY_10";

            public const string SqlWhere = "BOY_12";

            public const string Sql = "BOY_13";

            public const string Users = "BOY_14";

            public const string CustomSql = "BOY_E1";

            public const string CustomBpCodeUi = "BOY_E8";

            public const string CustomFormType = "BOY_E4";

            public const string CustomTable = "BOY_E5";

            public const string CustomContactCodeUi = "BOY_E2";

            public const string CustomLanguageIdUi = "BOY_E3";

            public const string CustomDocKeyUi = "BOY_E6";

            public const string CustomContactCodeDi = "BOY_E10";

            public const string CustomLanguageIdDi = "BOY_E11";

            public const string CustomDocKeyDi = "BOY_E12";

            public const string CustomBpCodeDi = "BOY_E13";

            public const string OrderByCondition = "BOY_E9";

            public const string AdditionalColumns = "BOY_E14";

            public const string AdditionalColumnsFormat = "BOY_E15";
        }

        /// <summary>
        /// Label UIDs. DesignForm pairs each one with the edit text or box of the same name.
        /// </summary>
        private struct StaticText
        {
            public const string Code = "BOY_1";

            public const string Name = "BOY_2";

            public const string Remarks = "BOY_3";

            public const string DocumentType = "BOY_4";

            public const string SqlWhere = "BOY_5";

            public const string Sql = "BOY_6";

            public const string Users = "BOY_7";

            public const string DidYouKnow = "BOY_25";

            public const string CustomSql = "BOY_S1";

            public const string CustomFormType = "BOY_S4";

            public const string CustomTable = "BOY_S5";

            public const string CustomDocKeyUi = "BOY_S6";

            public const string CustomBpCodeUi = "BOY_S8";

            public const string CustomContactCodeUi = "BOY_S2";

            public const string CustomLanguageIdUi = "BOY_S3";

            public const string CustomDocKeyDi = "BOY_S10";

            public const string CustomBpCodeDi = "BOY_S11";

            public const string CustomContactCodeDi = "BOY_S12";

            public const string CustomLanguageIdDi = "BOY_S13";

            public const string UiItemInfo = "BOY_S14";

            public const string DiItemInfo = "BOY_S15";

            public const string AdditionalColumns = "BOY_S16";

            public const string OrderByCondition = "BOY_S9";
        }

        /// <summary>
        /// Option-button UIDs. Both buttons write to U_BOY_USRS: Include stores "0" and Exclude
        /// stores "1".
        /// </summary>
        private struct RadioButton
        {
            public const string UserInclude = "BOY_19";

            public const string UserExclude = "BOY_20";
        }

        /// <summary>
        /// Frames drawn on pane 3 behind the UI field group and the DI field group.
        /// </summary>
        public struct Rectangle
        {
            public const string UiItemInfo = "BOY_R1";

            public const string DiItemInfo = "BOY_R2";
        }

        /// <summary>
        /// User data source that holds the generated preview SQL. It is not part of the table, so
        /// the handlers clear it by hand whenever the form moves to another record or mode.
        /// </summary>
        private struct UserdataSource
        {
            public const string Sql = "BOY_22";
        }

        /// <summary>
        /// Central item-event router. It first runs base handling and the log-instance setup, which
        /// receives SetupValidValues and LogInstanceOpenAdditionalActions as callbacks. It then
        /// ignores events of other form types, and the else-if chain handles at most one branch per
        /// event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.SetupLogInstanceOpen(
                FormType,
                "BOY_85_CUSTOMPRINT",
                eventForm,
                SetupValidValues,
                LogInstanceOpenAdditionalActions);

            if (pVal.FormTypeEx == FormType)
            {
                #region Add/Update

                // Before the save runs in add mode, an empty Code gets the next code first, so
                // validation does not reject a record only because Code was left blank.
                // ValidateBeforeSave cancels the save by clearing BubbleEvent.
                if (pVal.IsItemPressed("1", EventState.BeforeAction))
                {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        if (pVal.IsFormModeAdd)
                        {
                            SetNewCode(eventForm);
                        }

                        ValidateBeforeSave(pVal, eventForm);
                    }
                }
                else if (pVal.IsItemPressed("1", EventState.AfterAction))
                {
                    // After a successful add the form stays in add mode. The next record therefore
                    // gets a fresh code, and the preview SQL of the record just saved is cleared.
                    if (pVal.IsFormModeAdd)
                    {
                        SetNewCode(eventForm);
                        eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;
                    }

                    // This refresh trio (controller, module cache, event filter) recurs in the
                    // same order after every change to the stored configurations, so the rest of
                    // the add-on works from the current table contents.
                    B1Print.Control.MassDeliveryController.Refresh();
                    B1Print.Module.RefreshCache();
                    Addon.SetupEventFilter();
                }

                #endregion

                #region Select users

                else if (pVal.IsItemPressed(Buttons.SelectUsers))
                {
                    // Opens the user picker with EditText.Users as the target item; the null and 0
                    // arguments are passed through unchanged.
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users, null, 0);
                }

                #endregion

                #region Did you know

                else if (pVal.IsItemPressed(Buttons.DidYouKnow))
                {
                    ExternalLauncher.Run("http://www.addon-vendor.example/Link/ELearning/B1PrintAndDelivery");
                }

                #endregion

                #region Export

                else if (pVal.IsItemPressed(Buttons.Export))
                {
                    Export(eventForm);
                }

                #endregion

                #region Import

                else if (pVal.IsItemPressed(Buttons.Import))
                {
                    Import(eventForm);
                }

                #endregion

                #region Combobox selected

                else if (pVal.IsComboSelect(Combobox.DocumentType, EventState.AfterAction))
                {
                    // Only the after-action combo event is used, so the pane switch reads the
                    // value that has just been selected.
                    ReactToDocumentTypeChange(eventForm);
                }

                #endregion

                #region SqlVariable wizard

                else if (pVal.IsItemPressed(Buttons.SqlVariables))
                {
                    // The variables wizard edits the SQL variable title and raw format of the
                    // current record. The branch below opens the wizard for the additional-columns
                    // format.
                    OpenSqlVariablesWizard(eventForm, pVal);
                }

                else if (pVal.IsItemPressed(Buttons.AdditionalColumnFormat))
                {
                    OpenAddtionalColumnsFormatWizard(eventForm, pVal);
                }

                #endregion
            }
        }

        /// <summary>
        /// Reads U_BOY_SQLVARTI and U_BOY_SQLVAR of the current record into an InputVariableFormat,
        /// then constructs the wizard with the form UID and UpdateSqlVars. The wizard object is not
        /// kept here, so its result comes back only through that callback.
        /// </summary>
        private static void OpenSqlVariablesWizard(B1Form eventForm, B1ItemEvent pVal)
        {
            var variablesTitle = eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"]
                .GetValueAsString("U_BOY_SQLVARTI");
            var inputVariableFormat = new InputVariableFormat(
                eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"].GetValueAsString(
                    "U_BOY_SQLVAR"),
                variablesTitle);
            var inputVarsWizardForm = new InputVarsWizardForm(
                Translation.MassDeliverySqlVariablesWizard,
                pVal.FormUID,
                inputVariableFormat,
                UpdateSqlVars);
        }

        /// <summary>
        /// Same pattern for additional columns. The wizard gets the stored format (U_BOY_ACOF) and
        /// the raw column list (U_BOY_ACOL), and writes back through UpdateAddtionalColumnsFormat.
        /// </summary>
        private static void OpenAddtionalColumnsFormatWizard(B1Form eventForm, B1ItemEvent pVal)
        {
            var additionalColumnsFormat = eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"].GetValueAsString("U_BOY_ACOF");
            var additionalColumnsAsText = eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"].GetValueAsString("U_BOY_ACOL");

            var form = new MassDeliveryConfigurationAdditionalColumnsFormatWizard(
                additionalColumnsFormat,
                additionalColumnsAsText,
                pVal.FormUID,
                UpdateAddtionalColumnsFormat);
        }

        /// <summary>
        /// Wizard callback. It stores the new format and switches the form to update mode, so the
        /// change is kept only once the user saves with item 1.
        /// </summary>
        private static void UpdateAddtionalColumnsFormat(B1Form form, string format)
        {
            form.DBDatasources["@BOY_85_CUSTOMPRINT"].SetValue("U_BOY_ACOF", format);
            form.SwitchToUpdate();
        }

        /// <summary>
        /// Wizard callback that writes the title and raw variable format back to the record. Like
        /// the format callback, it only marks the form as updated and leaves the save to the user.
        /// </summary>
        private static void UpdateSqlVars(B1Form form, InputVariableFormat inputVariableFormat)
        {
            form.DBDatasources["@BOY_85_CUSTOMPRINT"].SetValue("U_BOY_SQLVARTI", inputVariableFormat.Title);
            form.DBDatasources["@BOY_85_CUSTOMPRINT"].SetValue("U_BOY_SQLVAR", inputVariableFormat.VariablesRawFormat);
            form.SwitchToUpdate();
        }

        /// <summary>
        /// Callback for the log-instance open. It only aligns the visible pane with the document
        /// type already on the form.
        /// </summary>
        private void LogInstanceOpenAdditionalActions(B1Form eventForm, LogInstanceOpenEventArgs e)
        {
            ReactToDocumentTypeChange(eventForm);
        }

        /// <summary>
        /// Runs before item 1 acts in add or update mode. Code, Name and document type must all be
        /// filled. When the type is 00000036, the value that shows pane 3, the UI form type box on
        /// that pane is also required. The two checks run independently, so both errors can appear,
        /// and either one cancels the save.
        /// </summary>
        private static void ValidateBeforeSave(B1ItemEvent pVal, B1Form eventForm)
        {
            string documentTypeSelectedValue = eventForm.ComboBoxes[Combobox.DocumentType].GetDataSourceValueAsString();

            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString())
                || string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString())
                || string.IsNullOrEmpty(documentTypeSelectedValue))
            {
                Notification.StatusbarError(Translation.CodeNameAndDocumentTypeNeedToBeFilled);
                pVal.BubbleEvent = false;
            }

            if (documentTypeSelectedValue == "00000036"
                && string.IsNullOrEmpty(eventForm.EditTexts[EditText.CustomFormType].GetDataSourceValueAsString()))
            {
                Notification.StatusbarError(Translation.UIFormTypeIsRequired);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Data events for this form type. A successful update runs the refresh trio. A successful
        /// load switches to the loaded record's pane and re-enables menu 1287, which the 1281 and
        /// 1282 menu handlers disable.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataUpdate() && pVal.ActionSuccess)
                {
                    Control.MassDeliveryController.Refresh();
                    B1Print.Module.RefreshCache();
                    Addon.SetupEventFilter();
                }
                else if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    ReactToDocumentTypeChange(eventForm);
                    eventForm.EnableMenu("1287", true);
                }
            }
        }

        /// <summary>
        /// Maps the selected document type to a pane. 00000035 shows pane 2 without the SQL
        /// variables button, and 00000036 shows pane 3 with it. Any other value, including an empty
        /// one, shows pane 1 and rebuilds the preview SQL in the syntax of the connected database.
        /// For example, selecting 00000036 sets PaneLevel 3, so only the custom SQL and the UI/DI
        /// boxes are shown.
        /// </summary>
        private static void ReactToDocumentTypeChange(B1Form eventForm)
        {
            string selectedDocumentType = eventForm.ComboBoxes[Combobox.DocumentType].SelectedValue;

            switch (selectedDocumentType)
            {
                case "00000035":
                    eventForm.PaneLevel = PaneLevels.InternalPaneLevel;
                    eventForm.Buttons[Buttons.SqlVariables].Visible = false;
                    break;
                case "00000036":
                    eventForm.PaneLevel = PaneLevels.CustomPaneLevel;
                    eventForm.Buttons[Buttons.SqlVariables].Visible = true;
                    break;
                default:
                    eventForm.PaneLevel = PaneLevels.DefaultPanelevel;
                    eventForm.Buttons[Buttons.SqlVariables].Visible = true;

                    // HANA needs double-quoted identifiers, so it gets its own builder with the
                    // same column logic.
                    if (Addon.IsHanaConnection)
                    {
                        LoadAndShowSqlForDocumentTypeHana(eventForm, selectedDocumentType);       
                    }
                    else
                    {
                        LoadAndShowSqlForDocumentType(eventForm, selectedDocumentType);
                    }

                    break;
            }
        }

        /// <summary>
        /// Finds the configuration type whose Value equals the selection and passes its Key to the
        /// helper, which supplies the table and its field names. It then writes a SELECT DISTINCT
        /// over the non-empty fields into the preview data source. The text is only displayed and
        /// is never saved to the table.
        /// </summary>
        private static void LoadAndShowSqlForDocumentType(B1Form eventForm, string selectedDocumentType)
        {
            var tableAndField = Control.MassDeliveryHelperController.GetTableAndFieldFromFormType(
                Control.MassDeliveryHelperController.GetConfigurationTypes().FirstOrDefault(x => x.Value == selectedDocumentType).Key);

            // Example: with DocEntry field a, CardCode b and DocNum c on table t, the result is
            // "SELECT DISTINCT T0.a AS DocEntry, T0.b AS CardCode, T0.c AS DocNum FROM t T0".
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT DISTINCT ");
            if (!string.IsNullOrEmpty(tableAndField.DocEntry)) sb.AppendFormat("T0.{0} AS DocEntry, ", tableAndField.DocEntry);
            if (!string.IsNullOrEmpty(tableAndField.CardCode)) sb.AppendFormat("T0.{0} AS CardCode, ", tableAndField.CardCode);
            if (!string.IsNullOrEmpty(tableAndField.DocNum)) sb.AppendFormat("T0.{0} AS DocNum ", tableAndField.DocNum);
            if (!string.IsNullOrEmpty(tableAndField.ItemCode)) sb.AppendFormat("T0.{0} AS ItemCode ", tableAndField.ItemCode);
            // When the last column written ends in ", ", only the comma is removed and the space
            // before FROM is kept. With only DocEntry a set, "SELECT DISTINCT T0.a AS DocEntry, "
            // becomes "SELECT DISTINCT T0.a AS DocEntry ", and the FROM clause follows.
            if (sb.ToString().EndsWith(", ")) sb.Remove(sb.Length - 2, 1);

            sb.AppendFormat("FROM {0} T0", tableAndField.Table);
            eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = sb.ToString();
        }

        /// <summary>
        /// Same column choice as LoadAndShowSqlForDocumentType, but every identifier, table
        /// included, is wrapped in double quotes and no AS aliases are written.
        /// </summary>
        private static void LoadAndShowSqlForDocumentTypeHana(B1Form eventForm, string selectedDocumentType)
        {
            var tableAndField = Control.MassDeliveryHelperController.GetTableAndFieldFromFormType(
               Control.MassDeliveryHelperController.GetConfigurationTypes().FirstOrDefault(x => x.Value == selectedDocumentType).Key);

            var sb = new StringBuilder();
            sb.AppendFormat("SELECT DISTINCT ");
            if (!string.IsNullOrEmpty(tableAndField.DocEntry)) sb.AppendFormat("T0.\"{0}\", ", tableAndField.DocEntry);
            if (!string.IsNullOrEmpty(tableAndField.CardCode)) sb.AppendFormat("T0.\"{0}\", ", tableAndField.CardCode);
            if (!string.IsNullOrEmpty(tableAndField.DocNum)) sb.AppendFormat("T0.\"{0}\" ", tableAndField.DocNum);
            if (!string.IsNullOrEmpty(tableAndField.ItemCode)) sb.AppendFormat("T0.\"{0}\" ", tableAndField.ItemCode);
            // Example: with only DocEntry a and CardCode b, the builder holds SELECT DISTINCT
            // T0."a", T0."b", then the final comma is dropped and FROM "t" T0 is appended.
            if (sb.ToString().EndsWith(", ")) sb.Remove(sb.Length - 2, 1);

            sb.AppendFormat("FROM \"{0}\" T0", tableAndField.Table);
            eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = sb.ToString();
        }

        /// <summary>
        /// Asks whether to import one configuration or several. First (one, also the default) loads
        /// a single XML file into this form, Second opens the multi-import form, and Cancel does
        /// nothing.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var dialogResult = Notification.Prompt(
                SboTranslation.ImportOneOrMultipleConfigurations,
                SboTranslation.One,
                SboTranslation.Multiple,
                SboTranslation.Cancel,
                MessageBoxButton.First);

            switch (dialogResult)
            {
                case MessageBoxButton.First:
                    {
                        var path = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.XmlFiles);
                        if (!string.IsNullOrEmpty(path))
                        {
                            // Outside add mode, menu 1282 is activated before importing, so the
                            // imported values land in the state that menu produces rather than in
                            // the record on display.
                            if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                            {
                                B1MenuItem.ActivateMenuItem("1282");
                            }

                            // A file that fails IsMassDeliveryXml only produces a message. The
                            // feedback counter counts successful single imports only.
                            if (MassDeliveryImportExportController.IsMassDeliveryXml(path))
                            {
                                MassDeliveryImportExportController.Import(path, eventForm);
                                B1Print.Module.Feedback.NumberOfSingleMassDeliveryImports++;                                
                            }
                            else
                            {
                                Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.MassDeliveryConfiguration));
                            }
                            // Runs for valid and invalid files alike, so the pane always follows
                            // whatever document type the combo now holds.
                            ReactToDocumentTypeChange(eventForm);
                        }
                    }

                    break;
                case MessageBoxButton.Second:
                    MassDeliveryImportExportForm.OpenForm(MassDeliveryImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// A single-record export is offered only in OK or update mode, that is, while a stored
        /// record is shown. In any other mode the multi-export form opens directly.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var dialogResult = Notification.Prompt(
                    SboTranslation.ExportThisOrMultipleConfigurations,
                    SboTranslation.This,
                    SboTranslation.Multiple,
                    SboTranslation.Cancel,
                    MessageBoxButton.First);

                switch (dialogResult)
                {
                    case MessageBoxButton.First:
                        {
                            var fileName = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.XmlFiles);
                            // A cancelled save dialog gives an empty name, and then nothing is
                            // written or counted.
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                MassDeliveryImportExportController.Export(eventForm, fileName);
                                Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                                B1Print.Module.Feedback.NumberOfSingleMassDeliveryExports++;                                
                            }
                        }

                        break;
                    case MessageBoxButton.Second:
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
        /// Runs the refresh trio before opening the export form, so the list offered there reflects
        /// the latest stored configurations.
        /// </summary>
        private static void ExportMultiple()
        {
            Control.MassDeliveryController.Refresh();
            B1Print.Module.RefreshCache();
            Addon.SetupEventFilter();
            MassDeliveryImportExportForm.OpenForm(MassDeliveryImportExportForm.Panelevel.Export);
        }

        /// <summary>
        /// Menu router. BOY_85_NO_CDPCONFIG opens this form. The numbered cases act only when the
        /// form behind the event has this form type, and each one resets state tied to the record
        /// being left.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            string menuUID = pVal.MenuUID;
            
            switch(menuUID)
            {
                case "BOY_85_NO_CDPCONFIG":
                    // Opens only on the before-action, so one menu click creates one form.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();    
                    }
                    break;
                // Menu 1282 fills Code when empty, focuses it, disables menu 1287 until a record
                // is loaded, clears the preview SQL and refreshes. With no BeforeAction check,
                // this runs for the before and after events of the menu alike.
                case "1282":
                    if (eventForm.TypeEx == FormType)
                    {
                        SetNewCode(eventForm);
                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);

                        eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;
                        Control.MassDeliveryController.Refresh();
                        B1Print.Module.RefreshCache();
                        Addon.SetupEventFilter();
                    }

                    break;
                case "1281":
                    // Menu 1281 focuses Code and clears the preview SQL and menu 1287, but
                    // generates no code.
                    if (eventForm.TypeEx == FormType)
                    {
                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);
                        eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;
                    }

                    break;
                case "1283":
                    // Removal guard, run before the action. Removal is refused if any custom
                    // report configuration or any schedule uses this Code. Report configurations
                    // are checked first, so their message wins when both apply. Each later check
                    // is skipped once BubbleEvent is false, and the user must confirm last.
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        var selectedCode = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();
                        var scheduleInWhichIsUsed = CompanyScheduleController.GetSchedules()
                            .FirstOrDefault(x => x.MassDelivery == selectedCode);
                        
                        var reportConfigurationInWhichIsUsed = ReportConfigurationController.GetCustomReportConfigurations()
                            .FirstOrDefault(x => x.Type.CustomMassDelivery.Code == selectedCode);
                        
                        // Removal not allowed if the mass delivery is used in a report configuration
                        if (pVal.BubbleEvent && reportConfigurationInWhichIsUsed != null)
                        {
                            Notification.StatusbarError(string.Format(Translation.MassDeliveryInUse, reportConfigurationInWhichIsUsed.DocEntry));
                            pVal.BubbleEvent = false;
                        }

                        // Removal not allowed if the mass delivery was used in a schedule 
                        if (pVal.BubbleEvent && scheduleInWhichIsUsed != null)
                        {
                            Notification.StatusbarError(
                                string.Format(
                                    Translation.ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse,
                                    scheduleInWhichIsUsed.Name));
                            pVal.BubbleEvent = false;
                        }

                        // Confirm removal
                        if (pVal.BubbleEvent && !Notification.Prompt(Shared.LRF.Translation.AreYouSureYouWantToRemove))
                        {
                            pVal.BubbleEvent = false;
                        }
                        else
                        {
                            // Reached both when the user confirms and when an earlier check had
                            // already cleared BubbleEvent, because the cancel branch above needs
                            // BubbleEvent true to be taken.
                            eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;
                            Control.MassDeliveryController.Refresh();
                        }
                    }

                    // Refresh and setup ui events
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        // After the removal itself, the refresh trio runs so the rest of the
                        // add-on reads the table without the removed record.
                        Control.MassDeliveryController.Refresh();
                        B1Print.Module.RefreshCache();
                        Addon.SetupEventFilter();                        
                    }

                    break;
                case "1287":
                    // After menu 1287 acts, it disables itself and always replaces Code with a new
                    // one, unlike SetNewCode, so the resulting record does not keep the code that
                    // was on display.
                    if (eventForm.TypeEx == FormType
                        && !pVal.BeforeAction)
                    {
                        eventForm.EnableMenu("1287", false);
                        SetNewAutoCode(eventForm);
                    }

                    break;
            }
        }

        /// <summary>
        /// Asks the controller for the next code only when Code is empty; a code the user typed is
        /// kept.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            if (eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString() == string.Empty)
            {
                string code = Control.MassDeliveryController.GetNextCode();

                eventForm.EditTexts[EditText.Code].SetDatasourceValue(code);
            }
        }

        /// <summary>
        /// Unconditional form of SetNewCode, used where the displayed Code must be replaced.
        /// </summary>
        private static void SetNewAutoCode(B1Form eventForm)
        {
            string code = Control.MassDeliveryController.GetNextCode();

            eventForm.EditTexts[EditText.Code].SetDatasourceValue(code);
        }

        #region OpenForm

        /// <summary>
        /// Opens the form with no record to fetch and no preset type, leaving it on pane 1.
        /// </summary>
        public static void OpenForm()
        {
            OpenForm(null, null);
        }

        /// <summary>
        /// Opens the form and fetches the configuration with the given code.
        /// </summary>
        public static void OpenForm(string selectedConfiguration)
        {
            OpenForm(selectedConfiguration, null);
        }

        /// <summary>
        /// Gets the form from DesignForm and sets it up under a freeze. Code is disabled in OK mode
        /// and the preview SQL in every mode. With a configuration code, the code is typed into
        /// Code and item 1 is clicked to fetch it; the early return still disposes the freeze
        /// through using. With only a preset type, menu 1282 runs, the type is selected and focus
        /// moves to Name.
        /// </summary>
        public static void OpenForm(string selectedConfiguration, string defaultselectedTypeInAddMode)
        {
            var form = DesignForm();
            using (var freeze = form.Freeze())
            {
                form.AddEnviromentInformationToTitle();

                form.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                form.EditTexts[EditText.Sql].SetEnabledStatus(BoAutoFormMode.afm_All, false);
                SetupValidValues(form);
                form.PaneLevel = PaneLevels.DefaultPanelevel;

                // Find and open defined configuration
                if (!string.IsNullOrEmpty(selectedConfiguration))
                {
                    form.EditTexts[EditText.Code].ValueAsString = selectedConfiguration;
                    form.Buttons["1"].Click();
                    return;
                }

                // Open new form with defined document type preselected
                if (!string.IsNullOrEmpty(defaultselectedTypeInAddMode))
                {
                    B1MenuItem.ActivateMenuItem("1282");
                    form.ComboBoxes[Combobox.DocumentType].SelectByValue(defaultselectedTypeInAddMode);
                    form.EditTexts[EditText.Name].Focus();
                }
            }
        }

        /// <summary>
        /// Fills the document-type combo from the helper's valid values and shows each as value
        /// plus description. It is called on open and handed to the log-instance setup in
        /// EventItem.
        /// </summary>
        private static void SetupValidValues(B1Form f)
        {
            B1ComboBox documentTypeCombox = f.ComboBoxes[Combobox.DocumentType];
            documentTypeCombox.ExpandType = BoExpandType.et_ValueDescription;
            documentTypeCombox.SetValidValues(MassDeliveryHelperController.GetConfigurationTypesAsValidValues());
        }

        /// <summary>
        /// Tries the layout saved under FormType first. Only when GetFromXml returns null are the
        /// items created, placed and saved, so layout edits here take effect only where no saved
        /// layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            #region Design form

            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(
                    Translation.MassDeliveryConfiguration,
                    FormType,
                    BoFormBorderStyle.fbs_FixedNoTitle,
                    810,
                    435,
                    "BOY_85_CUSTOMPRINT",
                    true);

                // Long-text data source for the preview SQL, bound below to the Sql edit text on
                // pane 1 and never written to the table.
                form.UserDatasources.Add(UserdataSource.Sql, BoDataType.dt_LONG_TEXT);

                // Tab items
                B1StaticText codeStaticText = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
                B1StaticText nameStaticText = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);
                B1StaticText remarkstext = form.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);
                B1StaticText sqlWhereStatic = form.StaticTexts.AddToPane(PaneLevels.DefaultPanelevel, StaticText.SqlWhere, Translation.WhereCondition, 100);
                B1StaticText sqlStatic = form.StaticTexts.AddToPane(PaneLevels.DefaultPanelevel, StaticText.Sql, Translation.SQL, 100);
                B1StaticText orderByStatic = form.StaticTexts.AddToPane(PaneLevels.DefaultPanelevel, StaticText.OrderByCondition, Translation.OrderByCondition, 100);

                B1StaticText usersStatic = form.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 100);
                B1StaticText documentTypeText = form.StaticTexts.Add(StaticText.DocumentType, Translation.DocumentType, 100);
                B1StaticText didYouKnowText = form.StaticTexts.Add(StaticText.DidYouKnow, Translation.DidYouKnowThatYouCanRunTheseOnASchedule, 245);
                B1StaticText additionalColumnsText = form.StaticTexts.AddToPane(PaneLevels.DefaultPanelevel, StaticText.AdditionalColumns, Translation.AdditionalColumns, 100);
                didYouKnowText.ForeColorEx = Color.Maroon;

                B1EditText codeEdittext = form.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_85_CUSTOMPRINT", "Code", 150);
                B1EditText nameEdittext = form.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_85_CUSTOMPRINT", "Name", 150);
                B1EditText remarksEditText = form.EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, "@BOY_85_CUSTOMPRINT", "U_BOY_RMKS", 425, 29, false);
                B1CheckBox activeCheckbox = form.CheckBoxes.Add(Checkboxs.Active, SboTranslation.Active, "@BOY_85_CUSTOMPRINT", "U_BOY_ACTIVE", 95);
                B1CheckBox showAsOptionInMenu = form.CheckBoxes.Add(Checkboxs.ShowInForm, Translation.ShowAsAOptionInTheMassDeliveryForm, "@BOY_85_CUSTOMPRINT", "U_BOY_SHOWF", 225);
                // The two menu-related checkboxes are assigned to panes 1 and 2, so they are
                // hidden on the custom pane 3.
                showAsOptionInMenu.Panelevel(PaneLevels.DefaultPanelevel, PaneLevels.InternalPaneLevel);
                B1CheckBox showReportSelections = form.CheckBoxes.Add(Checkboxs.ShowReportSelection, Translation.AllowTheUserToSelectADifferentReportConfigurationWhenRunningMassDelivery, "@BOY_85_CUSTOMPRINT", "U_BOY_SHOWRS", 400);
                showReportSelections.Panelevel(PaneLevels.DefaultPanelevel, PaneLevels.InternalPaneLevel);
                B1EditText sqlWhereEditText = form.EditTexts.AddTextAreaToPane(PaneLevels.DefaultPanelevel, EditText.SqlWhere, SboTranslation.Sql, "@BOY_85_CUSTOMPRINT", "U_BOY_SQLCON", 665, 219, true);
                B1EditText sqlEdittext = form.EditTexts.AddToPane(PaneLevels.DefaultPanelevel, EditText.Sql, SboTranslation.Sql, UserdataSource.Sql, 665);
                B1EditText orderByEditText = form.EditTexts.AddToPane(PaneLevels.DefaultPanelevel, EditText.OrderByCondition, Translation.OrderByCondition, "@BOY_85_CUSTOMPRINT", "U_BOY_ORDERBY", 514);
                B1CheckBox rowHandlingCheckbox = form.CheckBoxes.AddToPane(PaneLevels.DefaultPanelevel, Checkboxs.IgnoreDistinct, Translation.IgnoreSqlDistinct, "@BOY_85_CUSTOMPRINT", "U_BOY_IGNOREDIS", 150);
                // Disabled here as well as through the afm_All status set in OpenForm.
                sqlEdittext.Enabled = false;

                B1EditText usersEditText = form.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_85_CUSTOMPRINT", "U_BOY_USR", 420);
                B1EditText additionalColumnsEditText = form.EditTexts.AddToPane(PaneLevels.DefaultPanelevel, EditText.AdditionalColumns, Translation.AdditionalColumns, "@BOY_85_CUSTOMPRINT", "U_BOY_ACOL", 514);

                B1ComboBox documentTypeCombox = form.ComboBoxes.Add(Combobox.DocumentType, true, "@BOY_85_CUSTOMPRINT", "U_BOY_DTYPE", 665);

                B1Button exportButton = form.Buttons.AddBottomRight(Buttons.Export, SboTranslation.Export);
                B1Button importButton = form.Buttons.Add(Buttons.Import, SboTranslation.Import);
                importButton.PlaceLeftTo(Buttons.Export);

                B1Button selectUsers = form.Buttons.Add(Buttons.SelectUsers, "..", 20, 14);
                B1Button didYouKnow = form.Buttons.Add(Buttons.DidYouKnow, "?", 14, 14);
                B1Button sqlVariables = form.Buttons.Add(Buttons.SqlVariables, Translation.SqlVariables, 100);
                B1Button additionalColumnFormatVariables = form.Buttons.AddToPane(PaneLevels.DefaultPanelevel, Buttons.AdditionalColumnFormat, Translation.FormatAdditionalColumns, 150, 14);

                // Both option buttons are bound to U_BOY_USRS, and the second is grouped with the
                // first through its last argument. The ValOn/ValOff lines below make Include store
                // "0" and Exclude store "1", so choosing Exclude writes "1" to the record.
                B1OptionBtn usersIncludeOption = form.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_85_CUSTOMPRINT", "U_BOY_USRS", string.Empty);
                B1OptionBtn usersExcludeOption = form.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_85_CUSTOMPRINT", "U_BOY_USRS", RadioButton.UserInclude);
                usersIncludeOption.Width = 90;
                usersExcludeOption.Width = 90;
                usersIncludeOption.ValOn = 0.ToString();
                usersIncludeOption.ValOff = 1.ToString();
                usersExcludeOption.ValOn = 1.ToString();
                usersExcludeOption.ValOff = 0.ToString();

                // Placement is relative: the Code label is anchored at 5,5, and everything else is
                // placed from it or from buttons "1" and "2". Changing the order of these calls
                // therefore moves items.
                codeStaticText.Move(5, 5);
                form.PlaceItems(2, true, codeStaticText, codeEdittext, nameStaticText, nameEdittext);
                usersStatic.PlaceBelow(nameStaticText, 10);
                form.PlaceItems(2, true, usersStatic, usersEditText, documentTypeText, documentTypeCombox, sqlStatic, sqlEdittext);

                remarkstext.PlaceRightTo(codeEdittext);
                remarksEditText.PlaceRightTo(remarkstext);
                sqlWhereStatic.PlaceBelow(sqlStatic);
                sqlWhereEditText.PlaceRightTo(sqlWhereStatic);
                selectUsers.PlaceRightTo(usersEditText, 1);
                usersIncludeOption.PlaceRightTo(selectUsers, 2);
                usersExcludeOption.PlaceRightTo(usersIncludeOption);

                sqlWhereStatic.LinkTo(sqlWhereEditText);
                // The checkbox row sits above button "1", and the order-by and additional-column
                // rows are stacked above it in turn.
                activeCheckbox.PlaceAboveEx("1", 10);
                showAsOptionInMenu.PlaceRightTo(activeCheckbox);
                showReportSelections.PlaceRightTo(showAsOptionInMenu);

                orderByStatic.PlaceAboveEx(activeCheckbox, 10);
                orderByEditText.PlaceRightTo(orderByStatic);
                rowHandlingCheckbox.PlaceRightTo(orderByEditText, 1);

                orderByStatic.LinkTo(orderByEditText);
                additionalColumnsText.PlaceAboveEx(orderByStatic);
                additionalColumnsEditText.PlaceRightTo(additionalColumnsText);
                additionalColumnFormatVariables.PlaceRightTo(additionalColumnsEditText, 1);

                // Partial tab order. It is set again with the full item list near the end of the
                // design.
                form.SetTabOrder(
                    codeEdittext,
                    nameEdittext,
                    remarksEditText,
                    usersEditText,
                    documentTypeCombox,
                    sqlWhereEditText);

                didYouKnowText.PlaceRightTo("2", 1);

                didYouKnow.PlaceRightTo(didYouKnowText);
                // Help button tied to the preview SQL box on pane 1.
                form.Buttons.AddHelpButtonToPane(PaneLevels.DefaultPanelevel, EditText.Sql, true);

                // Custom sql tab items
                B1StaticText customSqlStatic = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomSql, Translation.SQL, 100);
                B1EditText customSqlEdittext = form.EditTexts.AddTextAreaToPane(PaneLevels.CustomPaneLevel, EditText.CustomSql, SboTranslation.Sql, "@BOY_85_CUSTOMPRINT", "U_BOY_SQLCUSTOM", 665, 185, true);

                #region Ui item info

                // Frame for the UI group, 315 by 87. It is moved later to 120,282 so it surrounds
                // the group whose first label is placed at 125,287.
                var uiItemInformationRectangle = form.Rectangles.AddToPane(PaneLevels.CustomPaneLevel, Rectangle.UiItemInfo, 315, 87);
                B1StaticText uiInfoText = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.UiItemInfo, Translation.UiItemInfo, 100);
                uiInfoText.TextStyle = BoTextStyle.ts_BOLD;

                B1StaticText customFormTypeStaticText = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomFormType, Translation.FormType, 100);
                B1StaticText customBpCodeStaticTextUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomBpCodeUi, SboTranslation.BpCode, 100);
                B1StaticText customContactCodeStaticTextUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomContactCodeUi, Translation.ContactCode, 100);
                B1StaticText customLanguageCodeStaticTextUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomLanguageIdUi, Translation.LanguageId, 100);
                B1StaticText customDocKeyStaticTextUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomDocKeyUi, Translation.DocKey, 100);

                B1EditText customFormTypeEditText = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomFormType, Translation.FormType, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMFORMT", 160);
                B1EditText customBpCodeEdittextUi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeUi, Translation.CardCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCARD", 160);
                B1EditText customContactEdittextUi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeUi, Translation.ContactCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCONT", 160);
                B1EditText customLanguageEditText = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdUi, Translation.LanguageId, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMLANG", 160);
                B1EditText customDocKeyEditTextUi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyUi, Translation.DocKey, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMKEY", 160);

                customFormTypeStaticText.Move(125, 287);
                form.PlaceItems(
                    2,
                    true,
                    customFormTypeStaticText,
                    customFormTypeEditText,
                    customDocKeyStaticTextUi,
                    customDocKeyEditTextUi,
                    customBpCodeStaticTextUi,
                    customBpCodeEdittextUi,
                    customContactCodeStaticTextUi,
                    customContactEdittextUi,
                    customLanguageCodeStaticTextUi,
                    customLanguageEditText);
                #endregion

                #region Di item info
                // Matching frame for the DI group, moved later to 465,282.
                var diItemInformationRectangle = form.Rectangles.AddToPane(PaneLevels.CustomPaneLevel, Rectangle.DiItemInfo, 315, 87);
                B1StaticText diInfoText = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.DiItemInfo, Translation.DiFieldInfo, 100);
                diInfoText.TextStyle = BoTextStyle.ts_BOLD;

                B1StaticText customTableStaticText = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomTable, Translation.Table, 100);
                B1StaticText customBpCodeStatic = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomBpCodeDi, SboTranslation.BpCode, 100);
                B1StaticText customContactStatic = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomContactCodeDi, Translation.ContactCode, 100);
                B1StaticText customLanguageStatic = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomLanguageIdDi, Translation.LanguageId, 100);
                B1StaticText customDocStatic = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomDocKeyDi, Translation.DocKey, 100);

                B1EditText customTableEditText = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomTable, Translation.Table, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMTABLE", 160);
                B1EditText customBpCodeEdittext = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeDi, Translation.CardCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCARDDI", 160);
                B1EditText customContactEdittext = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeDi, Translation.ContactCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCONTDI", 160);
                B1EditText customLanguageEdittext = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdDi, Translation.LanguageId, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMLANGDI", 160);
                B1EditText customDocEdittext = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyDi, Translation.DocKey, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMKEYDI", 160);

                // The DI group starts 70 to the right of the UI form type box, so the two groups
                // stand side by side.
                customTableStaticText.PlaceRightTo(customFormTypeEditText, 70);

                form.PlaceItems(
                    2,
                    true,
                    customTableStaticText,
                    customTableEditText,
                    customDocStatic,
                    customDocEdittext,
                    customBpCodeStatic,
                    customBpCodeEdittext,
                    customContactStatic,
                    customContactEdittext,
                    customLanguageStatic,
                    customLanguageEdittext);
                #endregion

                // The custom SQL box sits below the document type label, where pane 1 shows its
                // own SQL items.
                customSqlStatic.PlaceBelow(documentTypeText);
                customSqlEdittext.PlaceRightTo(customSqlStatic);

                uiInfoText.PlaceAboveEx(customFormTypeStaticText, 5);
                diInfoText.PlaceAboveEx(customTableStaticText, 5);

                // The SQL variables button goes under the where-condition label;
                // ReactToDocumentTypeChange hides it for 00000035.
                sqlVariables.PlaceBelow(sqlWhereStatic);
                uiItemInformationRectangle.Move(120, 282);
                diItemInformationRectangle.Move(465, 282);                
                // Final tab order across all three panes, from the header fields through the pane
                // 1 boxes to the UI and then DI boxes of pane 3.
                form.SetTabOrder(codeEdittext, 
                    nameEdittext,
                    remarksEditText, 
                    usersEditText, 
                    documentTypeCombox, 
                    sqlEdittext, 
                    sqlWhereEditText, 
                    additionalColumnsEditText,
                    orderByEditText, 
                    customSqlEdittext, 
                    customFormTypeEditText, 
                    customDocKeyEditTextUi, 
                    customBpCodeEdittextUi, 
                    customContactEdittextUi, 
                    customLanguageEditText, 
                    customTableEditText, 
                    customDocEdittext, 
                    customBpCodeEdittext, 
                    customContactEdittext, 
                    customLanguageEdittext);
                
                // Help buttons for each custom-pane field. Only the SQL boxes and the
                // additional-column format button pass true as the last argument.
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomFormType, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomTable, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomSql, true);
                form.Buttons.AddHelpButtonToPane(PaneLevels.DefaultPanelevel, Buttons.AdditionalColumnFormat, true);

                // Sets Code as the browse item, so record navigation moves between stored
                // configurations by their code.
                form.BrowseBy = EditText.Code;
                form.AddSupportForHebrewLanguage();
                // Saves the finished layout, so later DesignForm calls find it through GetFromXml.
                form.SaveToXML();
            }
            #endregion
            return form;
        }

        /// <summary>
        /// Sets the help topic after base handling, so this form's topic is the one used.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "B1PrintMassDeliveryConfiguration";
        }

        #endregion
    }
}
