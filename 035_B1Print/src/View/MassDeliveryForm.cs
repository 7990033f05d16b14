/*
 * Runs the form for mass printing and delivery: the user picks a delivery configuration and an
 * action, and the form prints, previews, emails or saves the matching records as a batch.
 * EventItem checks the inputs and calls HandleDocuments, which packs every user data source value
 * into an ExecuteMassDeliveryParams. ExecuteMassDelivery then sends custom configurations and
 * normal ones down separate paths. Each path builds or takes SQL and goes one of three ways: it
 * opens a variables form, opens a preview form, or reads the rows directly and hands them to a
 * WorkerClass on a new thread. While the worker runs, the IsCurrentlyExecuting data source holds
 * "Y", which blocks closing the form.
 */
namespace B1Print.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using B1Print.Control;
    using B1Print.Control.DI;
    using B1Print.IXVONIX;
    using B1Print.Model;

    using Shared.Function.InputVars.Controller;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.QuariFen.View;
    using SBO.Businesslogic;
    using SBO.DataAccess;
    using SBO.ID;
    using SBO.UI;
    using static SBO.UI.B1MenuItem;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using QueryParsingOptions = SBO.QueryParsingOptions;
    using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

    /// <summary>
    /// <inheritdoc cref="ModuleFormAdapter"/>
    /// </summary>
    public class MassDeliveryForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// The type of the form
        /// </summary>
        public const string FormType = "BOY_85_CDPRINT";

        #endregion

        #region Constructors

        /// <summary> 
        /// Initializes a new instance of the class. 
        /// </summary>
        /// <param name="addonData"> 
        /// AddonData. 
        /// </param> 
        public MassDeliveryForm(AddonData addonData)
            : base(addonData)
        {
            // Sets DefinedFormType to the same FormType string that EventItem and EventRightClick
            // compare against, so this adapter and its form share one type.
            this.DefinedFormType = FormType;
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Routes item events for this form type. Pressing OK validates the inputs and starts a
        /// run. Selecting a configuration re-lays out the form. A close attempt is refused while a
        /// batch is running.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, so shared behaviour applies before this form's own
            // checks; the base handler sees events from every form type, not just this one.
            base.EventItem(pVal, eventForm);
            // Events from other form types fall through untouched after the base call.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(MassDeliveryForm.Button.Ok))
                {
                    // Both the configuration combo and the action combo must have a data source
                    // value. An empty string from either one stops the run before any SQL is
                    // built.
                    if (string.IsNullOrEmpty(eventForm.ComboBoxes[MassDeliveryForm.ComboBox.SelectConfigurtion].GetDataSourceValueAsString()) ||
                        string.IsNullOrEmpty(eventForm.ComboBoxes[MassDeliveryForm.ComboBox.Action].GetDataSourceValueAsString()))
                    {
                        Notification.StatusbarError(Translation.PleaseSelectDocumentAndAction);
                        // Setting BubbleEvent to false cancels the OK press in SAP Business One,
                        // so the form stays open and nothing executes.
                        pVal.BubbleEvent = false;
                        return;
                    }

                    // Reached only when both combos are filled; HandleDocuments reads the rest of
                    // the filters itself.
                    MassDeliveryForm.HandleDocuments(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(MassDeliveryForm.ComboBox.SelectConfigurtion))
                {
                    // Re-runs on every configuration selection, so pane level, captions, report
                    // choices and range fields always match the chosen configuration.
                    MassDeliveryForm.HandlePaneChange(eventForm);
                }
                else
                {
                    // Only the before-action close event is checked, because only then can
                    // BubbleEvent still cancel it. The flag is "Y" only between the start of
                    // WorkerClass.Generer and its finally block.
                    if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction && eventForm.UserDatasources[MassDeliveryForm.UserdataSource.IsCurrentlyExecuting].ValueAsString == "Y")
                    {
                        Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                        pVal.BubbleEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handle the demand for changing the layout
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void HandlePaneChange(B1Form eventForm)
        {
            // Freezing the form batches the many visibility and value changes into one redraw; the
            // using block ends the freeze even if a lookup throws.
            using (eventForm.Freeze())
            {
                // These three flags start true and are turned off per configuration type below.
                // They decide which filter controls stay visible after the pane switch.
                var showCheckboxIncludeAlreadyHandled = true;
                var showCheckboxIncludeAlreadyPrinted = true;
                var showCheckBoxPreview = true;
                // The configuration is looked up by the key stored in the configuration data
                // source, which the combo selection has just set.
                var selectedConfiguration = MassDeliveryController.GetConfiguration(eventForm.UserDatasources[UserdataSource.SelectConfigurtion].ValueAsString);
                // The configuration type is turned into a form type string. All the branching
                // below compares that string, except the one branch that tests ConfigurationType
                // directly.
                var selectedConfigurationFormType = MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType);

                // The report configuration label and combo appear only when the configuration
                // allows a report choice; otherwise both are hidden, and HandleDocuments ignores
                // their value.
                if (selectedConfiguration.ShowReportSelection)
                {
                    eventForm.StaticTexts[StaticText.ReportConfiguration].Visible = true;
                    eventForm.ComboBoxes[ComboBox.ReportConfiguration].Visible = true;

                    var cbReportConfiguration = eventForm.ComboBoxes[ComboBox.ReportConfiguration];
                    // Clearing the list first stops entries from an earlier configuration's form
                    // type from piling up.
                    cbReportConfiguration.ValidValues.Clear();
                    // The previous selection is read before the list is rebuilt, so it can be
                    // restored if it is still offered.
                    var existingKey = eventForm.UserDatasources[UserdataSource.ReportConfiguration].ValueAsString;
                    // Only active report configurations for the form type are offered, keyed by
                    // their key as a string and shown by description.
                    var validValues = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(selectedConfigurationFormType).Where(x => x.Value.Active).ToDictionary(x => x.Key.ToString(), y => y.Value.Description);

                    // This check looks at all configurations for the form type, active or not. If
                    // any is marked Default, a "-1" entry labelled with the default selection text
                    // is put first in the list.
                    if (ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(selectedConfigurationFormType).Any(x => x.Value.Default))
                    {
                        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.DefaultBPSelection), ref validValues);
                    }

                    cbReportConfiguration.SetValidValues(validValues);
                    // Picks a value in order: the earlier key if it is still in the list;
                    // otherwise "-1" when a default exists; otherwise empty. For example, with
                    // earlier key "7", a list of "-1","3","5" and a default present, "-1" is
                    // chosen.
                    if (!string.IsNullOrEmpty(existingKey) && validValues.ContainsKey(existingKey))
                    {
                        cbReportConfiguration.SetDatasourceValue(existingKey);
                    }
                    else if (ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(selectedConfigurationFormType).Any(x => x.Value.Default))
                    {
                        // '-1 / no conlfig is chosen - means use the default configuration if avaliable.
                        cbReportConfiguration.SetDatasourceValue("-1");
                    }
                    else
                    {
                        // An empty value leaves no report configuration chosen, so HandleDocuments
                        // passes a null ReportConfiguration.
                        cbReportConfiguration.SetDatasourceValue(string.Empty);
                    }
                }
                else
                {
                    // Hiding both controls does not clear the stored value, but HandleDocuments
                    // reads it only when ShowReportSelection is true.
                    eventForm.StaticTexts[StaticText.ReportConfiguration].Visible = false;
                    eventForm.ComboBoxes[ComboBox.ReportConfiguration].Visible = false;
                }

                // Sales and purchase document types and the six listed form type strings share the
                // Documents pane (level 1). That pane holds the already-printed, open-only and
                // exclude-canceled checkboxes.
                if (SBO.ID.FormType.IsSalesOrPurchaseDocument(selectedConfigurationFormType) || selectedConfigurationFormType == "85" || selectedConfigurationFormType == "940" || selectedConfigurationFormType == "1250000940" || selectedConfigurationFormType == "720" || selectedConfigurationFormType == "721" || selectedConfigurationFormType == "65211")
                {
                    eventForm.PaneLevel = MassDeliveryForm.PaneLevel.Documents;

                    var cb = eventForm.CheckBoxes[CheckBox.OpenDocumentsOnly];
                    // The same checkbox is reused for "65211"; only its caption changes, to the
                    // released-only text. Its data source and meaning in the params stay the same.
                    if (selectedConfigurationFormType == "65211")
                    {
                        cb.Caption = Translation.ReleasedOnly;
                    }
                    else
                    {
                        cb.Caption = Translation.OpenOnly;
                    }
                }
                else if (selectedConfigurationFormType == "170" || selectedConfigurationFormType == "426")
                {
                    // "170" and "426" switch to the Payments pane (level 2). The three range flags
                    // stay true.
                    eventForm.PaneLevel = MassDeliveryForm.PaneLevel.Payments;
                }
                else if (selectedConfigurationFormType == "672")
                {
                    // For "672", "BOY_85_ACCTBAL" and the "00000036" configuration type, no pane
                    // is shown and both range flags are turned off. Preview stays available.
                    eventForm.PaneLevel = MassDeliveryForm.PaneLevel.None;
                    showCheckboxIncludeAlreadyHandled = false;
                    showCheckboxIncludeAlreadyPrinted = false;
                }
                else if (selectedConfigurationFormType == "BOY_85_ACCTBAL")
                {
                    eventForm.PaneLevel = MassDeliveryForm.PaneLevel.None;
                    showCheckboxIncludeAlreadyHandled = false;
                    showCheckboxIncludeAlreadyPrinted = false;
                }
                else if (selectedConfigurationFormType == "-1")
                {
                    // "-1" is the only branch that also turns off preview. The checkbox is hidden,
                    // and its value is forced to false further down, so this type always runs
                    // without a preview form.
                    eventForm.PaneLevel = MassDeliveryForm.PaneLevel.None;
                    showCheckboxIncludeAlreadyHandled = false;
                    showCheckboxIncludeAlreadyPrinted = false;
                    showCheckBoxPreview = false;
                }
                else if (selectedConfiguration.ConfigurationType == "00000036")
                {
                    // This branch tests ConfigurationType, not the derived form type, and is
                    // reached only if the form type matched none of the branches above.
                    eventForm.PaneLevel = MassDeliveryForm.PaneLevel.None;
                    showCheckboxIncludeAlreadyHandled = false;
                    showCheckboxIncludeAlreadyPrinted = false;
                }
                else
                {
                    // Any other form type falls back to no pane, with all three flags left true.
                    eventForm.PaneLevel = MassDeliveryForm.PaneLevel.None;
                }
                var postingDateFromLabel = eventForm.StaticTexts[StaticText.PostingDateFrom];
                var postingDateToLabel = eventForm.StaticTexts[StaticText.PostingDateTo];
                var internalNumberFromLabel = eventForm.StaticTexts[StaticText.InternalNumberFrom];
                var internalNumberToLabel = eventForm.StaticTexts[StaticText.InternalNumberTo];
                var postingDateFrom = eventForm.EditTexts[EditText.PostingDateFrom];
                var postingDateTo = eventForm.EditTexts[EditText.PostingDateTo];
                var internalNumberFrom = eventForm.EditTexts[EditText.InternalNumberFrom];
                var internalNumberTo = eventForm.EditTexts[EditText.InternalNumberTo];

                // The posting date and internal number range controls follow
                // showCheckboxIncludeAlreadyHandled. They are shown or hidden together as eight
                // items.
                postingDateFromLabel.Visible = showCheckboxIncludeAlreadyHandled;
                postingDateToLabel.Visible = showCheckboxIncludeAlreadyHandled;
                internalNumberFromLabel.Visible = showCheckboxIncludeAlreadyHandled;
                internalNumberToLabel.Visible = showCheckboxIncludeAlreadyHandled;
                postingDateFrom.Visible = showCheckboxIncludeAlreadyHandled;
                postingDateTo.Visible = showCheckboxIncludeAlreadyHandled;
                internalNumberFrom.Visible = showCheckboxIncludeAlreadyHandled;
                internalNumberTo.Visible = showCheckboxIncludeAlreadyHandled;

                // The range fields are cleared on every configuration change, so old bounds from
                // one type never carry over into a run of another.
                postingDateFrom.ValueAsString = string.Empty;
                postingDateTo.ValueAsString = string.Empty;
                internalNumberFrom.ValueAsString = string.Empty;
                internalNumberTo.ValueAsString = string.Empty;
                // The include-already-handled checkbox follows the
                // showCheckboxIncludeAlreadyPrinted flag.
                eventForm.CheckBoxes[CheckBox.IncludeAlreadyHandled].Visible = showCheckboxIncludeAlreadyPrinted;
                eventForm.CheckBoxes[CheckBox.Preview].Visible = showCheckBoxPreview;
                // A hidden preview checkbox is also forced to false, because HandleDocuments reads
                // the data source value whether the checkbox is visible or not.
                if (!showCheckBoxPreview)
                {
                    eventForm.UserDatasources[UserdataSource.Preview].ValueAsBoolean = false;
                }
            }
        }

        /// <summary>
        /// The handle documents.
        /// </summary>
        /// <param name="pVal">
        /// The eventargs
        /// </param>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        private static void HandleDocuments(B1ItemEvent pVal, B1Form eventForm)
        {
            // Action is stored as the integer value of a ReportEvent; OpenForm puts those integers
            // into the combo as strings, and the cast below turns the value back into the enum.
            var action = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.Action].ValueAsInteger;
            var configuration = eventForm.UserDatasources[UserdataSource.SelectConfigurtion].ValueAsString;
            var includeAlreadyHandled = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.IncludeAlreadyHandled].ValueAsBoolean;
            var includeDocumentsAlreadyPrinted = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.IncludDocumentsAlreadyPrinted].ValueAsBoolean;
            var onlyOpenDocuments = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.OpenDocumentsOnly].ValueAsBoolean;
            var excludeCanceled = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.ExcludeCanceled].ValueAsBoolean;
            // Range values are read here even when their controls are hidden. HandlePaneChange
            // blanks those fields whenever the configuration changes.
            var posingDateFrom = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.PostingDateFrom].ValueAsDateTime;
            var posingDateTo = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.PostingDateTo].ValueAsDateTime;
            var internalIdFrom = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.InternalNumberFrom].ValueAsInteger;
            var internalIdTo = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.InternalNumberTo].ValueAsInteger;
            var showPreview = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.Preview].ValueAsBoolean;

            // The configuration is looked up again from its key, only to check whether a report
            // choice applies.
            var massDelivery = MassDeliveryController.GetConfiguration(configuration);

            ReportConfiguration reportConfiguration = null;
            // The report configuration stays null unless report selection is enabled and a
            // non-empty key was chosen.
            if (massDelivery.ShowReportSelection)
            {
                var reportConfigurationToUse = eventForm.UserDatasources[MassDeliveryForm.UserdataSource.ReportConfiguration].ValueAsString;

                if (!string.IsNullOrEmpty(reportConfigurationToUse))
                {
                    // The key is matched by its string form. A key that matches no configuration,
                    // such as "-1" when no configuration has that key, yields the default pair,
                    // and its Value is null.
                    reportConfiguration = ReportConfigurationController.GetConfigurations().FirstOrDefault(x => x.Key.ToString() == reportConfigurationToUse).Value;
                }
            }

            // The fourth argument is passed as false for runs started from this form; the other
            // values map one to one from the data sources read above.
            var executeMassDeliveryParams = new ExecuteMassDeliveryParams(
                (ReportEvent)action,
                reportConfiguration,
                showPreview,
                false,
                configuration,
                includeAlreadyHandled,
                includeDocumentsAlreadyPrinted,
                internalIdFrom,
                internalIdTo,
                onlyOpenDocuments,
                excludeCanceled,
                posingDateFrom,
                posingDateTo);
            // Hands off to the shared entry point, which other callers can also use with their own
            // params.
            MassDeliveryForm.ExecuteMassDelivery(pVal, eventForm, executeMassDeliveryParams);
        }

        /// <summary>
        /// Method to execute mass delivery (depends on the allways available values)
        /// </summary>
        /// <param name="pVal">Eventhandler event arguments</param>
        /// <param name="eventForm">Form the event occured on</param>
        /// <param name="executeMassDeliveryParams">The input values for the mass delivery report</param>
        public static void ExecuteMassDelivery(B1ItemEvent pVal, B1Form eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams)
        {
            // SelectedDocument holds the configuration key. Its configuration type alone decides
            // between the custom path and the normal path.
            var selectedConfiguration = MassDeliveryController.GetConfiguration(executeMassDeliveryParams.SelectedDocument);
            // "00000036" is the one configuration type that runs the configuration's own SQL and
            // field mapping; HandlePaneChange hides the range filters for the same type.
            if (selectedConfiguration.ConfigurationType == "00000036")
            {
                MassDeliveryForm.HandeExecuteOfCustomMassDelivery(pVal, eventForm, executeMassDeliveryParams, selectedConfiguration);
            }
            else
            {
                MassDeliveryForm.HandleExecuteOfNormalMassDelivery(pVal, eventForm, executeMassDeliveryParams, selectedConfiguration);
            }
        }

        /// <summary>
        /// Handle the data from a customMassDeliveryConfiguration
        /// </summary>
        /// <param name="pVal">Eventhandler event arguments</param>
        /// <param name="eventForm">Form the event occured on</param>
        /// <param name="executeMassDeliveryParams">The input values for the mass delivery report</param>
        /// <param name="selectedConfiguration">The selectedConfiguration</param>
        private static void HandeExecuteOfCustomMassDelivery(B1ItemEvent pVal, B1Form eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams, MassDelivery selectedConfiguration)
        {
            // Refuses to run unless at least one custom report configuration is tied to this mass
            // delivery code. With an empty list, All returns true, so the error is shown.
            if (ReportConfigurationController.GetCustomReportConfigurations().All(x => x.Type.CustomMassDelivery.Code != selectedConfiguration.Code))
            {
                Notification.StatusbarError(Translation.ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration);
                pVal.BubbleEvent = false;
                return;
            }

            // The SQL comes directly from the configuration's stored CustomSql; none of the filter
            // values are built into it here.
            var sql = selectedConfiguration.CustomSql;

            // The first matching custom report configuration replaces any report configuration
            // already in the params, so the report combo's choice is not used on this path.
            var reportConfigurationWithCustomCall = ReportConfigurationController.GetCustomReportConfigurations().FirstOrDefault(x => x.Type.CustomMassDelivery.Code == selectedConfiguration.Code);
            executeMassDeliveryParams.ReportConfiguration = reportConfigurationWithCustomCall;

            // If the SQL still contains input variables, a variables form takes over with the
            // params and SQL. The final true marks the custom path, and nothing else runs here.
            if (InputVarController.DoesStringContainVars(sql))
            {
                new MassDeliveryVarsForm(eventForm.UniqueID, selectedConfiguration, executeMassDeliveryParams, sql, true);
                return;
            }

            // OpenPreviewForm chooses between the custom preview form and sending at once without
            // a preview.
            if (executeMassDeliveryParams.OpenPreviewForm)
            {
                MassDeliveryCustomPreviewForm.OpenForm(executeMassDeliveryParams.ReportEvent, selectedConfiguration, executeMassDeliveryParams, sql);
            }
            else
            {
                MassDeliveryForm.GenerateMailsNoPreviewForCustomMassDelivery(eventForm, executeMassDeliveryParams, selectedConfiguration, sql);
            }
        }

        /// <summary>
        /// Executes the sql and generate sending process
        /// </summary>
        /// <param name="eventForm">Mass delivery form</param>
        /// <param name="selectedConfiguration">The selected custom configuration</param>
        /// <param name="executeMassDeliveryParams">The input values for the mass delivery report</param>
        /// <param name="sql">The sql to execute for getting the data</param>
        public static void GenerateMailsNoPreviewForCustomMassDelivery(B1Form eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams, MassDelivery selectedConfiguration, string sql)
        {
            // Runs the custom SQL and turns each row into one ExternalFormPrintingData for the
            // worker. The record reader is closed once the rows are read.
            IDataLayerReader rs;
            try
            {
                // Variables are escaped by the query parsing options. A query that throws opens
                // the SQL error form with the configuration code and the SQL, then returns with no
                // worker started.
                rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.EscapeVars);
            }
            catch (Exception ex)
            {
                SqlErrorForm.OpenForm(new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, ex));
                return;
            }

            // A null reader is skipped silently, with neither a no-data warning nor a worker.
            if (rs != null)
            {
                List<string> columns = new List<string>();
                try
                {
                    // Column names are collected once, so each row lookup below can tell a real
                    // column from a fixed value.
                    for (var i = 0; i < rs.ColumnCount; i++)
                    {
                        columns.Add(rs.GetColumnName(i));
                    }

                    var externalPrintingDatas = new List<ExternalFormPrintingData>();
                    // One printing entry is created per returned row; duplicate rows produce
                    // duplicate entries.
                    foreach (var row in rs.Rows)
                    {
                        // Each configured field is either a column name or a fixed value;
                        // GetValueFromRsOrMassDeliveryFixedValue decides which for each field and
                        // row.
                        var docKeyUid = MassDeliveryForm.GetValueFromRsOrMassDeliveryFixedValue(row, columns, selectedConfiguration.CustomDocKeyDi);
                        var bpCode = MassDeliveryForm.GetValueFromRsOrMassDeliveryFixedValue(row, columns, selectedConfiguration.CustomBpCodeDi);
                        var contactPersonCode = MassDeliveryForm.GetValueFromRsOrMassDeliveryFixedValue(row, columns, selectedConfiguration.CustomContactCodeDi);
                        var langIdString = MassDeliveryForm.GetValueFromRsOrMassDeliveryFixedValue(row, columns, selectedConfiguration.CustomLangIdDi);

                        int? langIdToUse = null;
                        var langIdInt = 0;
                        // The language id is used only if it parses as an integer. For example,
                        // "3" gives 3, while "" or "EN" gives null, which leaves the language to
                        // the printing code.
                        if (int.TryParse(langIdString, out langIdInt))
                        {
                            langIdToUse = langIdInt;
                        }

                        // Custom rows are tagged CustomPrinting, so Generer uses the
                        // configuration's CustomFormType as the form type for each of them.
                        externalPrintingDatas.Add(new ExternalFormPrintingData(ExternalPrintSource.CustomPrinting, selectedConfiguration.CustomTable, bpCode, langIdToUse, new CustomPrintingData(docKeyUid, contactPersonCode, selectedConfiguration.CustomFormType, selectedConfiguration.CustomTable, selectedConfiguration.CustomDocKeyDi)));
                    }

                    // The worker starts only when there is at least one row; zero rows gives a
                    // no-data warning instead.
                    if (externalPrintingDatas.Count > 0)
                    {
                        // The batch runs on a separate thread, so this event handler returns at
                        // once. The worker receives the OK button and executing-flag IDs so it can
                        // lock and unlock the form.
                        Thread workerThread = new Thread(new MassDeliveryForm.WorkerClass(eventForm, externalPrintingDatas, executeMassDeliveryParams.ReportEvent, executeMassDeliveryParams.ReportConfiguration, MassDeliveryForm.Button.Ok, MassDeliveryForm.UserdataSource.IsCurrentlyExecuting).Generer);
                        workerThread.Start();
                    }
                    else
                    {
                        Notification.StatusbarWarning(SboTranslation.NoData);
                    }
                }
                finally
                {
                    // The reader is closed even if building the list throws, but only after all
                    // rows have been copied into the list the worker uses.
                    rs.Close();
                }
            }
        }

        /// <summary>
        /// Get the correct value from recordset or if the uid is not a column return the uid
        /// </summary>
        /// <param name="row">The row in the recordset</param>
        /// <param name="fieldsInRs">List of the fields in the recordset</param>
        /// <param name="uid">The uid to check if it is a column in the recordset or a fixed value</param>
        /// <returns>return the value from the recordsset or the uid</returns>
        private static string GetValueFromRsOrMassDeliveryFixedValue(IDataLayerReaderRow row, IEnumerable<string> fieldsInRs, string uid)
        {
            // The check is case-insensitive. For example, uid "DocEntry" with a column "DOCENTRY"
            // reads the row; uid "ORDR" with no such column returns "ORDR" itself as a fixed
            // value.
            if (!fieldsInRs.Any(x => x.ToUpperInvariant() == uid.ToUpperInvariant()))
            {
                return uid;
            }

            // The row is read with uid in its own casing, not with the matched column name's
            // casing.
            return row.GetValueAsString(uid);
        }

        /// <summary>
        /// Handle the data from a non customMassDeliveryConfiguration
        /// </summary>
        /// <param name="pVal">Eventhandler event arguments</param>
        /// <param name="eventForm">Form the event occured on</param>
        /// <param name="executeMassDeliveryParams">The input values for the mass delivery report</param>
        /// <param name="selectedConfiguration">The selectedConfiguration</param>
        private static void HandleExecuteOfNormalMassDelivery(B1ItemEvent pVal, B1Form eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams, MassDelivery selectedConfiguration)
        {
            // The configuration type is mapped to a form type, and a run is refused unless some
            // report configuration exists for that form type.
            if (!ReportConfigurationController.HasConfiguration(MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType)))
            {
                Notification.StatusbarError(Translation.ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration);
                pVal.BubbleEvent = false;
                return;
            }

            string sql;
            // The SQL is generated from the configuration and the filter params, with a separate
            // builder for HANA connections and for other databases.
            if (Addon.IsHanaConnection)
            {
                sql = MassDeliveryHelperController.GetSqlFromConfigurationHana(selectedConfiguration, executeMassDeliveryParams);
            }
            else
            {
                sql = MassDeliveryHelperController.GetSqlFromConfiguration(selectedConfiguration, executeMassDeliveryParams);
            }

            // Generated SQL that still holds input variables goes to the variables form with
            // false, marking the normal path. The preview or direct run continues from there.
            if (InputVarController.DoesStringContainVars(sql))
            {
                new MassDeliveryVarsForm(eventForm.UniqueID, selectedConfiguration, executeMassDeliveryParams, sql, false);
                return;
            }
            else
            {
                // The preview form receives the SQL to run; without a preview, the rows are read
                // and the batch starts at once.
                if (executeMassDeliveryParams.OpenPreviewForm)
                {
                    MassDeliveryPreviewForm.OpenForm(executeMassDeliveryParams.ReportEvent, selectedConfiguration, executeMassDeliveryParams, sql);
                }
                else
                {
                    MassDeliveryForm.GenerateMailsNoPreviewForNormalMassDelivery(eventForm, executeMassDeliveryParams, selectedConfiguration, sql);
                }
            }
        }

        /// <summary>
        /// Executes the sql and generate sending process
        /// </summary>
        /// <param name="eventForm">Mass delivery form</param>
        /// <param name="selectedConfiguration">The selected configuration</param>
        /// <param name="executeMassDeliveryParams">The input values for the mass delivery report</param>
        /// <param name="sql">The sql to execute for getting the data</param>
        public static void GenerateMailsNoPreviewForNormalMassDelivery(B1Form eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams, MassDelivery selectedConfiguration, string sql)
        {
            // rs starts as null so the outer finally can tell whether the query ever returned a
            // reader.
            IDataLayerReader rs = null;
            try
            {
                // The inner try catches only query failures. Its return still passes through the
                // outer finally, where rs is still null.
                try
                {
                    rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.EscapeVars);
                }
                catch (Exception ex)
                {
                    SqlErrorForm.OpenForm(new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, ex));
                    return;
                }

                // Unlike the custom path, rows are turned into printing entries by the helper,
                // which is given the include-already-handled flag and the action.
                var externalPrintingDatas = MassDeliveryHelperController.CreateExternalFormPrintingData(executeMassDeliveryParams.IncludDocumentAlreadyHandled, selectedConfiguration, rs, executeMassDeliveryParams.ReportEvent);

                // Same rule as the custom path: the worker starts only if at least one entry was
                // produced; otherwise a no-data warning is shown.
                if (externalPrintingDatas.Count > 0)
                {
                    Thread workerThread = new Thread(new MassDeliveryForm.WorkerClass(eventForm, externalPrintingDatas, executeMassDeliveryParams.ReportEvent, executeMassDeliveryParams.ReportConfiguration, MassDeliveryForm.Button.Ok, MassDeliveryForm.UserdataSource.IsCurrentlyExecuting).Generer);
                    workerThread.Start();
                }
                else
                {
                    Notification.StatusbarWarning(SboTranslation.NoData);
                }
            }
            finally
            {
                // The reader is closed after the entry list is built, whether or not the worker
                // was started or an exception was thrown.
                if (rs != null)
                {
                    rs.Close();
                }
            }
        }

        /// <summary>
        /// The EventMenu
        /// </summary>
        /// <param name="pVal">EventArgs</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Menu actions are acted on only after SAP Business One has handled them, which is
            // when BeforeAction is false.
            switch (pVal.MenuUID)
            {
                // Five menu UIDs all open a new mass delivery form.
                case "BOY_85_NO_CDP":
                case "BOY_85_NO_CDP1":
                case "BOY_85_NO_CDP2":
                case "BOY_85_NO_CDP3":
                case "BOY_85_NO_CDP4":
                    if (!pVal.BeforeAction)
                    {
                        MassDeliveryForm.OpenForm();
                    }

                    break;
                case "BOY_85_MASS_DEL_R":
                    if (!pVal.BeforeAction)
                    {
                        // Opens the configuration form for whatever configuration key is currently
                        // selected on this form. An empty key is passed as it stands.
                        MassDeliveryConfigurationForm.OpenForm(eventForm.UserDatasources[UserdataSource.SelectConfigurtion].ValueAsString);
                    }

                    break;
            }
        }

        /// <summary>
        /// The EventRightClick
        /// </summary>
        /// <param name="pVal">EventArgs</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            // Right-click events from other form types are ignored after the base call.
            if (eventForm.TypeEx != FormType)
            {
                return;
            }

            if (pVal.BeforeAction)
            {
                // Before the context menu shows, a configuration entry is added, but only for a
                // super user who is not in browser mode.
                if (Shared.Control.AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                {
                    // The added entry uses the same UID that EventMenu handles, so choosing it
                    // opens the configuration form.
                    TopmenuSections.Data.AddMenuItem(
                         "BOY_85_MASS_DEL_R",
                         Translation.MassDeliveryConfiguration,
                         this.AddonData.GetAddonResourceFolder() + "\\print_and_delivery_edit.bmp");
                }
            }
            else
            {
                // After the right-click, the entry is removed again whether or not it was added,
                // so it never stays in the menu beyond one right-click.
                B1MenuItem.RemoveMenuItem("BOY_85_MASS_DEL_R");
            }
        }

        /// <summary>
        /// The open form.
        /// </summary>
        public static void OpenForm()
        {
            // If personal Exchange credentials are still needed, no form is opened.
            if (PersonalExchangeCredentialsController.CredentialsIsNeeded())
            {
                return;
            }

            // DesignForm either reuses the saved XML layout or builds and saves one, so the layout
            // code below it runs only when no saved layout exists.
            var eventForm = MassDeliveryForm.DesignForm();

            // Defaults are set inside a freeze so the form is drawn once with preview on,
            // exclude-canceled on and report selection hidden.
            using (eventForm.Freeze())
            {
                //// Set Default Values in Form;            
                eventForm.UserDatasources[UserdataSource.Preview].ValueAsBoolean = true;

                // Load the data in the dataforms
                var configurations = MassDeliveryController.GetConfigurationsAsValidValuesUserSpecificAndShowInForm();

                // Only configurations returned for this user and marked to show in the form can be
                // selected.
                eventForm.ComboBoxes[ComboBox.SelectConfigurtion].SetValidValues(configurations);

                // Load default values into action
                var cbAction = eventForm.ComboBoxes[ComboBox.Action];

                // Each action's key is the integer value of its ReportEvent as a string.
                // HandleDocuments reads it back as an integer and casts it to ReportEvent. The
                // four entries here are the only actions this form offers.
                var actionValidValues = new Dictionary<string, string>
                {
                    { Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email },
                    { Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), Translation.PrintPreview },
                    { Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print },
                    { Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile }
                };

                cbAction.SetValidValues(actionValidValues);
                cbAction.ExpandType = BoExpandType.et_DescriptionOnly;
                // The default action from the base configuration is preselected by its integer
                // value.
                cbAction.SelectByValue((int)BaseConfigurationController.GetBaseConfiguration().DefaultMassDeliveryAction);

                // Exclude-canceled starts on. No configuration is preselected, so OK fails
                // validation until the user chooses one.
                eventForm.UserDatasources[UserdataSource.ExcludeCanceled].ValueAsBoolean = true;
                eventForm.StaticTexts[StaticText.ReportConfiguration].Visible = false;
                eventForm.ComboBoxes[ComboBox.ReportConfiguration].Visible = false;
            }
        }

        /// <summary>
        /// The design form.
        /// </summary>
        /// <returns>
        /// The <see cref="B1Form"/>.
        /// </returns>
        private static B1Form DesignForm()
        {
            // A saved XML layout for this form type is reused as it stands; everything inside the
            // null branch runs only when none is found.
            var xmlForm = B1Form.GetFromXml(FormType);
            if (xmlForm == null)
            {
                // The form is created sizable at 380 by 254.
                xmlForm = new B1Form(LRF.Translation.MassDelivery, FormType, BoFormBorderStyle.fbs_Sizable, 380, 254);
                // User data sources back every input. The Y/N flags and checkbox values are one
                // character long; the configuration key gets 50 characters and the report
                // configuration key 11.
                xmlForm.UserDatasources.Add(UserdataSource.SelectConfigurtion, BoDataType.dt_SHORT_TEXT, 50);
                xmlForm.UserDatasources.Add(UserdataSource.Action, BoDataType.dt_LONG_NUMBER, 11);
                xmlForm.UserDatasources.Add(UserdataSource.ReportConfiguration, BoDataType.dt_SHORT_TEXT, 11);

                // The executing flag has no control bound to it; it only stores "Y" or "N" for
                // EventItem and WorkerClass.
                xmlForm.UserDatasources.Add(UserdataSource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                xmlForm.UserDatasources.Add(UserdataSource.IncludeAlreadyHandled, BoDataType.dt_SHORT_TEXT, 1);
                xmlForm.UserDatasources.Add(UserdataSource.ExcludeCanceled, BoDataType.dt_SHORT_TEXT, 1);
                xmlForm.UserDatasources.Add(UserdataSource.Preview, BoDataType.dt_SHORT_TEXT, 1);
                xmlForm.UserDatasources.Add(UserdataSource.IncludDocumentsAlreadyPrinted, BoDataType.dt_SHORT_TEXT, 1);
                xmlForm.UserDatasources.Add(UserdataSource.OpenDocumentsOnly, BoDataType.dt_SHORT_TEXT, 1);
                xmlForm.UserDatasources.Add(UserdataSource.PostingDateFrom, BoDataType.dt_DATE);
                xmlForm.UserDatasources.Add(UserdataSource.PostingDateTo, BoDataType.dt_DATE);
                xmlForm.UserDatasources.Add(UserdataSource.InternalNumberFrom, BoDataType.dt_SHORT_NUMBER);
                xmlForm.UserDatasources.Add(UserdataSource.InternalNumberTo, BoDataType.dt_SHORT_NUMBER);

                // Labels, combos and checkboxes are created first and placed afterwards; the
                // numbers passed are widths.
                B1StaticText selectConfigurationLabel = xmlForm.StaticTexts.Add(StaticText.SelectConfigurtion, Translation.SelectDocument, 120);
                B1StaticText actionLabel = xmlForm.StaticTexts.Add(StaticText.Action, Translation.Action, 120);
                B1StaticText reportConfiguration = xmlForm.StaticTexts.Add(StaticText.ReportConfiguration, Translation.ReportConfiguration, 120);
                B1ComboBox cbSeclectConfiguration = xmlForm.ComboBoxes.Add(ComboBox.SelectConfigurtion, true, UserdataSource.SelectConfigurtion, 210);
                B1ComboBox cbAction = xmlForm.ComboBoxes.Add(MassDeliveryForm.ComboBox.Action, true, MassDeliveryForm.UserdataSource.Action, 210);
                B1CheckBox includeAlreadyHandled = xmlForm.CheckBoxes.Add(CheckBox.IncludeAlreadyHandled, Translation.IncludeDocumentsAlreadyHandledByB1PrintDelivery, UserdataSource.IncludeAlreadyHandled, 400);
                B1CheckBox cbPreview = xmlForm.CheckBoxes.Add(MassDeliveryForm.CheckBox.Preview, Translation.Preview, MassDeliveryForm.UserdataSource.Preview, 100);
                B1ComboBox cbReportConfiguration = xmlForm.ComboBoxes.Add(ComboBox.ReportConfiguration, true, UserdataSource.ReportConfiguration, 210);

                // Pane 1
                B1CheckBox includeAlreadPrinted = xmlForm.CheckBoxes.AddToPane(1, CheckBox.IncludDocumentsAlreadyPrinted, Translation.IncludeDocumentsAlreadyPrinted, UserdataSource.IncludDocumentsAlreadyPrinted, 400);
                // The already-printed, open-only and exclude-canceled checkboxes are added to pane
                // 1, so they show only on the Documents pane.
                B1CheckBox openDocumentsOnly = xmlForm.CheckBoxes.AddToPane(1, CheckBox.OpenDocumentsOnly, Translation.OpenOnly, UserdataSource.OpenDocumentsOnly, 400);
                // The already-printed checkbox is the only pane checkbox given Panelevel(1, 2);
                // the Payments pane uses pane level 2.
                includeAlreadPrinted.Panelevel(1, 2);

                B1CheckBox excludeCanceledDocuments = xmlForm.CheckBoxes.AddToPane(1, MassDeliveryForm.CheckBox.ExcludeCanceled, Translation.ExcludeCanceledAndCancelationMarketingDocuments, MassDeliveryForm.UserdataSource.ExcludeCanceled, 400);

                // Controls for placing posting date and internal No range
                B1StaticText postingDateFromLabel = xmlForm.StaticTexts.Add(StaticText.PostingDateFrom, Translation.PostingDateFrom, 120);

                // The two "To" labels are 20 wide because each sits between a from field and a to
                // field in the same row.
                B1StaticText postingDateToLabel = xmlForm.StaticTexts.Add(StaticText.PostingDateTo, SboTranslation.To, 20);
                B1StaticText internalNoFromLabel = xmlForm.StaticTexts.Add(StaticText.InternalNumberFrom, Translation.InternalNumberFrom, 120);

                B1StaticText internalNoToLabel = xmlForm.StaticTexts.Add(StaticText.InternalNumberTo, SboTranslation.To, 20);
                B1EditText postingDateFrom = xmlForm.EditTexts.Add(MassDeliveryForm.EditText.PostingDateFrom, Translation.PostingDateFrom, MassDeliveryForm.UserdataSource.PostingDateFrom);
                B1EditText postingDateTo = xmlForm.EditTexts.Add(MassDeliveryForm.EditText.PostingDateTo, SboTranslation.To, MassDeliveryForm.UserdataSource.PostingDateTo);
                B1EditText internalNoFrom = xmlForm.EditTexts.Add(MassDeliveryForm.EditText.InternalNumberFrom, Translation.InternalNumberFrom, MassDeliveryForm.UserdataSource.InternalNumberFrom);
                B1EditText internalNoTo = xmlForm.EditTexts.Add(MassDeliveryForm.EditText.InternalNumberTo, SboTranslation.To, MassDeliveryForm.UserdataSource.InternalNumberTo);
                // Controls for placing posting date and internal No range END

                // PlaceItemsOn Form
                selectConfigurationLabel.Move(5, 5);

                // Lays out the label and combo pairs for configuration, action and report
                // configuration in rows of two items, starting from the first label at 5,5.
                xmlForm.PlaceItems(2, true, selectConfigurationLabel, cbSeclectConfiguration, actionLabel, cbAction, reportConfiguration, cbReportConfiguration);

                // The OK button uses the Button.Ok UID that EventItem checks and the worker
                // disables.
                xmlForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);

                // Preview is placed above OK; the date and number ranges start 8 below the report
                // configuration label.
                cbPreview.PlaceAboveEx(Button.Ok);
                postingDateFromLabel.PlaceBelow(reportConfiguration, 8);

                // Places the eight range items in rows of four: a from label, a from field, a to
                // label and a to field for posting date, then for internal number.
                xmlForm.PlaceItems(4, true, postingDateFromLabel, postingDateFrom, postingDateToLabel, postingDateTo, internalNoFromLabel, internalNoFrom, internalNoToLabel, internalNoTo);

                // The checkboxes are stacked below the internal number row, so their position does
                // not depend on which pane is shown.
                includeAlreadyHandled.PlaceBelow(internalNoFromLabel, 8);
                includeAlreadPrinted.PlaceBelow(includeAlreadyHandled, 10);
                openDocumentsOnly.PlaceBelow(includeAlreadPrinted);
                excludeCanceledDocuments.PlaceBelow(openDocumentsOnly);

                xmlForm.Buttons.AddCancel();
                xmlForm.AddSupportForHebrewLanguage();
                // Saving to XML lets later OpenForm calls load this layout through GetFromXml and
                // skip the build.
                xmlForm.SaveToXML();
            }

            return xmlForm;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Sets "MassDelivery" as the help topic after the base handler runs, so this value is
            // the one used.
            e.TopicId = "MassDelivery";
        }
        #endregion

        #region Worker class

        /// <summary>
        /// Carries one batch run's inputs to a background thread. Generer processes every entry,
        /// sends the collected emails and SQL actions at the end, and always unlocks and closes the
        /// form.
        /// </summary>
        public class WorkerClass
        {
            /// <summary>
            /// The form is kept so the worker can lock its buttons, set the executing flag and
            /// close it when the run ends.
            /// </summary>
            private readonly B1Form _eventForm;

            /// <summary>
            /// The list is processed in order, one printing entry per record; its count sets the
            /// batch progress total.
            /// </summary>
            private readonly List<ExternalFormPrintingData> _externalPrintingDatate;

            private readonly ReportEvent _reportEvent;

            private readonly ReportConfiguration _reportConfiguration;

            /// <summary>
            /// These two strings are UIDs on the form: the OK button and the user data source that
            /// holds the executing flag.
            /// </summary>
            private readonly string _buttonOk;

            private readonly string _userdataSourceAlreadyExecuting;

            public WorkerClass(B1Form eventForm, List<ExternalFormPrintingData> externalPrintingDatate, ReportEvent reportEvent, ReportConfiguration reportConfiguration, string buttonOk, string userdataSourceAlreadyExecuting)
            {
                this._eventForm = eventForm;
                this._externalPrintingDatate = externalPrintingDatate;
                this._reportEvent = reportEvent;
                this._reportConfiguration = reportConfiguration;
                this._buttonOk = buttonOk;
                this._userdataSourceAlreadyExecuting = userdataSourceAlreadyExecuting;
            }

            /// <summary>
            /// Processes every printing entry in one batch, collecting errors, created emails, SQL
            /// actions and records to mark as printed. Emails and SQL are sent in a single step
            /// after the loop.
            /// </summary>
            public void Generer()
            {
                // The feedback counter goes up once per run, before any work, so failed runs are
                // counted too.
                Module.Feedback.MassDeliveryRuns++;

                var errors = new List<ExecutionError>();
                try
                {
                    // Disables OK and the button with UID "2" and sets the flag to "Y". EventItem
                    // then refuses to close the form until the finally block resets the flag.
                    this._eventForm.Buttons[this._buttonOk].Enabled = false;
                    this._eventForm.Buttons["2"].Enabled = false;
                    this._eventForm.UserDatasources[this._userdataSourceAlreadyExecuting].ValueAsString = "Y";
                    var diReportExecutionController = new DiReportExecutionController();
                    // The batch total is the entry count; each loop pass calls
                    // BatchIncrementCounter once, including entries that were not executed.
                    diReportExecutionController.BatchBegin(this._externalPrintingDatate.Count);
                    // The handler is attached after BatchBegin, so notifications from BatchBegin
                    // itself do not reach ShowNotificationFromExecution.
                    diReportExecutionController.Notify += Module.ShowNotificationFromExecution;

                    // The totals collect results only from executed entries; markAsPrinteds
                    // collects the records to flag after sending.
                    PostExecutionResult postExecutionResultTotal = new PostExecutionResult();
                    var markAsPrinteds = new List<MarkAsPrinted>();

                    foreach (var printingData in this._externalPrintingDatate)
                    {
                        PostExecutionResult postExecutionResult = new PostExecutionResult();
                        // Each entry gets its own GUID. The same GUID is passed to execution and
                        // stored with its MarkAsPrinted record, which links the two.
                        string guid = Guid.NewGuid().ToString();

                        ExecutionResult eR;
                        // The print source decides the form type string passed for execution: this
                        // form's type for documents, fixed strings for account balance and
                        // internal printing, and the configuration's own form type for custom
                        // rows.
                        switch (printingData.ExternalPrintSource)
                        {
                            case ExternalPrintSource.DocumentPrinting:
                                eR = diReportExecutionController.ReactToEventBatchRun(this._eventForm.TypeEx, this._reportEvent, printingData, this._reportConfiguration, postExecutionResult, guid, ExecutionSource.Window);

                                break;
                            case ExternalPrintSource.AccountBalancePrinting:
                                eR = diReportExecutionController.ReactToEventBatchRun("BOY_85_ACCTBAL", this._reportEvent, printingData, this._reportConfiguration, postExecutionResult, guid, ExecutionSource.Window);
                                break;
                            case ExternalPrintSource.InternalPrinting:
                                eR = diReportExecutionController.ReactToEventBatchRun("-1", this._reportEvent, printingData, this._reportConfiguration, postExecutionResult, guid, ExecutionSource.Window);
                                break;
                            case ExternalPrintSource.CustomPrinting:
                                eR = diReportExecutionController.ReactToEventBatchRun(printingData.CustomPrintingData.FormType, this._reportEvent, printingData, this._reportConfiguration, postExecutionResult, guid, ExecutionSource.Window);

                                break;
                            default:
                                // An unknown source throws, which skips the rest of the batch, the
                                // sending and BatchEnd. The catch below shows it, and finally
                                // still unlocks and closes the form.
                                throw new ArgumentException("Not supported ExternalPrintSource", nameof(ExternalPrintSource));
                        }

                        foreach (var error in eR.Errors)
                        {
                            // Each error is prefixed with the business partner code so the error
                            // list shows which record failed; for example, BP "C100" gives
                            // "<BusinessPartner>: C100 - <original text>".
                            error.Description = $"{SboTranslation.BusinessPartner}: {printingData.BpCardCode} - {error.Description}";
                            errors.Add(error);
                        }

                        // Emails and SQL actions are added only for executed entries.
                        // EventParameters is overwritten each time, so the last executed entry's
                        // parameters are used for the whole send.
                        if (eR.Executed)
                        {
                            postExecutionResultTotal.CreatedEmails.AddRange(postExecutionResult.CreatedEmails);
                            postExecutionResultTotal.SqlActions.AddRange(postExecutionResult.SqlActions);
                            postExecutionResultTotal.EventParameters = postExecutionResult.EventParameters;
                        }

                        // A record is marked as printed only if it executed and its result asks
                        // for marking, using the document's DocEntry and table.
                        if (eR.Executed && eR.MarkAsPrinted)
                        {
                            markAsPrinteds.Add(new MarkAsPrinted(printingData.DocumentData.DocEntry, printingData.Table, guid));
                        }

                        diReportExecutionController.BatchIncrementCounter();
                    }

                    var createdEmailController = new DiCreatedEmailController();
                    createdEmailController.Notify += Module.ShowNotificationFromExecution;

                    // Sends all created emails and runs the collected SQL actions and marks in one
                    // call after the loop. Errors raised there are added to the same list.
                    DiBatchExecutionHelper.SendEmailsAndExecuteSql(createdEmailController, markAsPrinteds, errors, postExecutionResultTotal, this._eventForm.TypeEx, ExecutionSource.Window, postExecutionResultTotal.EventParameters);

                    // BatchEnd and the completion message run even when some entries failed; those
                    // failures are listed in the error form.
                    diReportExecutionController.BatchEnd();
                    Notification.StatusbarSuccess(Translation.PrintingComplete);
                    // The error form opens only when at least one error was collected.
                    if (errors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(errors);
                    }
                }
                catch (Exception exception)
                {
                    // Any exception ends the batch early and is reported through Addon.ShowError
                    // instead of escaping the worker thread.
                    Addon.ShowError(exception);
                }
                finally
                {
                    // Always resets the flag to "N" and re-enables both buttons, then closes the
                    // form, so every run ends with the form closed whether it succeeded or failed.
                    this._eventForm.UserDatasources[this._userdataSourceAlreadyExecuting].ValueAsString = "N";
                    this._eventForm.Buttons[this._buttonOk].Enabled = true;
                    this._eventForm.Buttons["2"].Enabled = true;
                    this._eventForm.Close();
                }
            }
        }

        #endregion

        #region Struct

        /// <summary>
        /// CheckBox elements
        /// </summary>
        private struct CheckBox
        {
            /// <summary>
            /// Item UIDs of the checkboxes. Their values live in the separate UserdataSource
            /// entries they are bound to in DesignForm.
            /// </summary>
            public const string IncludeAlreadyHandled = "BOY_9";

            public const string Preview = "BOY_12";

            public const string IncludDocumentsAlreadyPrinted = "BOY_13";

            public const string OpenDocumentsOnly = "BOY_15";

            /// <summary>
            /// On pane 1 with the other document filters; OpenForm turns it on by default.
            /// </summary>
            public const string ExcludeCanceled = "BOY_CB1";
        }

        /// <summary>
        /// Combobox elements
        /// </summary>
        private struct ComboBox
        {
            /// <summary>
            /// Configuration selection
            /// </summary>
            public const string SelectConfigurtion = "BOY_2";

            /// <summary>
            /// Action selection
            /// </summary>
            public const string Action = "BOY_4";

            public const string ReportConfiguration = "BOY_30";
        }

        /// <summary>
        /// EditText elements
        /// </summary>
        private struct EditText
        {
            public const string PostingDateFrom = "BOY_25";

            public const string PostingDateTo = "BOY_26";

            public const string InternalNumberFrom = "BOY_27";

            public const string InternalNumberTo = "BOY_28";
        }

        /// <summary>
        /// Pane levels
        /// </summary>
        private struct PaneLevel
        {
            /// <summary>
            /// Pane levels set on the form; items added to pane 1 show only at that level, while
            /// pane 0 shows none of them.
            /// </summary>
            public const int None = 0;

            public const int Documents = 1;

            public const int Payments = 2;
        }

        /// <summary>
        /// Button elements
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// Ok button on the form
            /// </summary>
            public const string Ok = "BOY_7";
        }

        /// <summary>
        /// Static text elements
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// Select document static text
            /// </summary>
            public const string SelectConfigurtion = "BOY_1";

            /// <summary>
            /// Action static text
            /// </summary>
            public const string Action = "BOY_6";

            public const string PostingDateFrom = "BOY_17";

            public const string PostingDateTo = "BOY_18";

            public const string InternalNumberFrom = "BOY_19";

            public const string InternalNumberTo = "BOY_20";

            public const string ReportConfiguration = "BOY_29";
        }

        /// <summary>
        /// UserDataSource elements
        /// </summary>
        private struct UserdataSource
        {
            /// <summary>
            /// UIDs of the user data sources that hold every input; HandleDocuments reads all of
            /// them to build ExecuteMassDeliveryParams.
            /// </summary>
            public const string SelectConfigurtion = "BOY_3";

            public const string Action = "BOY_5";

            /// <summary>
            /// Holds "Y" while WorkerClass.Generer runs and "N" afterwards; it is checked on form
            /// close.
            /// </summary>
            public const string IsCurrentlyExecuting = "BOY_8";

            public const string IncludeAlreadyHandled = "BOY_10";

            public const string Preview = "BOY_11";

            public const string IncludDocumentsAlreadyPrinted = "BOY_14";

            public const string OpenDocumentsOnly = "BOY_16";

            public const string PostingDateFrom = "BOY_21";

            public const string PostingDateTo = "BOY_22";

            public const string InternalNumberFrom = "BOY_23";

            public const string InternalNumberTo = "BOY_24";

            public const string ReportConfiguration = "BOY_31";

            /// <summary>
            /// Backs the exclude-canceled checkbox and is set to true when the form opens.
            /// </summary>
            public const string ExcludeCanceled = "BOY_U1";
        }
        #endregion
    }
}
