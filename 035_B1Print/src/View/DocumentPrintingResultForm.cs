/*
 * Extends a standard form of type "191" with Select All and Select None buttons, and with a batch
 * run that passes the selected rows of matrix "3" to the report engine on a background thread.
 * Pressing item "1", or one of four menu entries, calls ExecuteDocumentPrinting. When report
 * configurations exist for the table's form type, it collects one ExternalFormPrintingData per
 * selected row, starts WorkerClass.Generer and cancels the standard action. The user data source
 * IsCurrentlyExecuting serves as the shared lock: it is set to Yes before the thread starts,
 * cleared by the worker when it ends, and checked before any new run or close.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using B1Print.Control;
using B1Print.Control.DI;
using B1Print.Model;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    /// <summary>
    /// Document Printing form.
    /// </summary>
    public class DocumentPrintingResultForm : ModuleFormAdapter
    {
        /// <summary>
        /// Item ids of the two buttons added by DesignForm; EventItem matches presses against them.
        /// </summary>
        internal struct Button
        {
            public const string SelectAll = "BOY_85_1";
            public const string SelectNone = "BOY_85_2";
        }

        /// <summary>
        /// Id of the one-character user data source that holds SboYesNo.Yes while a batch runs; the
        /// worker and every event handler read it.
        /// </summary>
        public struct Userdatasource
        {
            public const string IsCurrentlyExecuting = "BOY_85_3";
        }

        public DocumentPrintingResultForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Handles item events only for form type "191" and only outside browser access; in the
        /// else-if chain each event is handled by the first branch that matches.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (Addon.IsBrowserAccess())
                return;

            if (pVal.FormTypeEx == "191")
            {
                if (pVal.IsFormLoading())
                {
                    DesignForm(eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.et_BEFORE_ACTION))
                {
                    // Setting BubbleEvent to false cancels the standard action of item "1", so a
                    // second batch cannot start over a running one.
                    if (eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString == SboYesNo.Yes)
                    {
                        Notification.MessageBox(LRF.Translation.YouCannotStartAnotherBatchWhilePreviousIsRunning);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        // ExecuteDocumentPrinting returns false when it has taken over the run,
                        // which cancels the standard action, and true when no configuration
                        // exists, which lets the standard action proceed.
                        pVal.BubbleEvent = ExecuteDocumentPrinting(eventForm, ReportEvent.DocumentPrinting);
                    }
                }
                else if (pVal.IsItemPressed(Button.SelectAll))
                {
                    ToggleSelection(eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.SelectNone))
                {
                    ToggleSelection(eventForm, false);
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction && eventForm.Visible)
                {
                    if (eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString == SboYesNo.Yes)
                    {
                        Notification.MessageBox(LRF.Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                        pVal.BubbleEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each form load: adds the two buttons and the lock data source, which starts at
        /// No so the first run is allowed.
        /// </summary>
        private static void DesignForm(B1Form eventForm)
        {
            var selectedAll = eventForm.Buttons.Add(Button.SelectAll, SBO.QuariFen.LRF.SboTranslation.SelectAll);
            var selectNone = eventForm.Buttons.Add(Button.SelectNone, SBO.QuariFen.LRF.SboTranslation.SelectNone);

            eventForm.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
            eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = SboYesNo.No;

            // For Hebrew the buttons go to the left of item "2" instead of the right, 5 units
            // apart, which mirrors the layout.
            if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
            {
                selectedAll.PlaceRightTo("2", 5);
                selectNone.PlaceRightTo(selectedAll, 5);
                selectNone.LinkTo(selectedAll);
            }
            else
            {
                selectedAll.PlaceLeftTo("2", 5);
                selectNone.PlaceLeftTo(selectedAll, 5);
                selectNone.LinkTo(selectedAll);
            }
        }

        /// <summary>
        /// Maps four menu ids to report events; any other menu id passes through untouched.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (Addon.IsBrowserAccess())
                return;

            switch (pVal.MenuUID)
            {
                case "520":
                    HandleMenuClick(pVal, eventForm, ReportEvent.PrintButton);
                    break;
                case "519":
                    HandleMenuClick(pVal, eventForm, ReportEvent.PrintPreviewButton);
                    break;
                case "7176":
                    HandleMenuClick(pVal, eventForm, ReportEvent.PdfButton);
                    break;
                case "6657":
                    HandleMenuClick(pVal, eventForm, ReportEvent.EmailButton);
                    break;
            }
        }

        /// <summary>
        /// Applies the same lock check as the press on item "1"; the form type test is needed
        /// because EventMenu does not filter by form type.
        /// </summary>
        private static void HandleMenuClick(B1MenuEvent pVal, B1Form eventForm, ReportEvent eReportEvent)
        {
            if (eventForm.TypeEx == "191")
            {
                if (eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString == SboYesNo.Yes)
                {
                    Notification.MessageBox(LRF.Translation.YouCannotStartAnotherBatchWhilePreviousIsRunning);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    pVal.BubbleEvent = ExecuteDocumentPrinting(eventForm, eReportEvent);
                }
            }
        }

        /// <summary>
        /// Selecting all is done by a plain click on row 1 followed by a shift-click on the last
        /// visible row; with 12 visible rows this selects rows 1 to 12. Deselecting clears the
        /// whole matrix selection.
        /// </summary>
        private static void ToggleSelection(B1Form eventForm, bool select)
        {
            var dataMatrix = eventForm.Matrixes["3"];
            if (select == false)
            {
                dataMatrix.ClearSelections();
            }
            else
            {
                var cells = dataMatrix.Columns["0"].Cells;
                cells.Item(1).Click(SAPbouiCOM.BoCellClickType.ct_Regular, 0);
                cells.Item(dataMatrix.VisualRowCount).Click(SAPbouiCOM.BoCellClickType.ct_Regular, (int)SAPbouiCOM.BoModifiersEnum.mt_SHIFT);
            }
        }

        /// <summary>
        /// Walks the selected rows of matrix "3" in row order until GetNextSelectedRow returns -1,
        /// reading the card code from column "4", the doc entry from column "6" and the doc number
        /// from column "1". The form type comes from the table of the first DB data source. If that
        /// type has no configuration for the event, nothing is collected and true is returned.
        /// </summary>
        public static bool ExecuteDocumentPrinting(B1Form eventForm, ReportEvent reportEvent)
        {
            var selectedLines = new List<ExternalFormPrintingData>();
            var matrix = eventForm.Matrixes["3"];
            var rowIndex = matrix.GetNextSelectedRow(SAPbouiCOM.BoOrderType.ot_RowOrder);
            var tableName = eventForm.DBDatasources[0].TableName;
            var type = FormType.GetFromTable(tableName);
            if (ReportConfigurationController.HasConfigurations(type, reportEvent))
            {
                while (rowIndex != -1)
                {
                    var cardCode = matrix.Columns["4"].GetValueAsString(rowIndex);
                    var docEntry = matrix.Columns["6"].GetValueAsInteger(rowIndex);
                    var docNumber = matrix.Columns["1"].GetValueAsInteger(rowIndex);
                    int? language = null;
                    // Language stays null unless the company has multi-language support; then it
                    // is read from the document for sales and purchase types, and from the
                    // business partner otherwise.
                    if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                    {
                        language = FormType.IsSalesOrPurchaseDocument(type)
                            ? LanguageController.GetLanguageFromDocument(tableName, docEntry)
                            : LanguageController.GetLanguageFromBpCode(cardCode);
                    }
                    selectedLines.Add(new ExternalFormPrintingData(
                        ExternalPrintSource.DocumentPrinting, 
                        tableName, 
                        cardCode,
                        language, 
                        new DocumentData(docEntry, docNumber)));
                    rowIndex = matrix.GetNextSelectedRow(rowIndex, SAPbouiCOM.BoOrderType.ot_RowOrder);
                }

                // The lock is set here on the calling thread, before the worker starts, so a press
                // right after this one already sees Yes.
                eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = SboYesNo.Yes;
                var thread = new Thread(new WorkerClass(eventForm, selectedLines, reportEvent).Generer);
                thread.Start();
                // Returning false cancels the standard action, because the worker now produces the
                // output.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Holds the form, the selected lines and the event for use on the worker thread.
        /// </summary>
        private class WorkerClass
        {
            private readonly B1Form _eventForm;
            private readonly List<ExternalFormPrintingData> _selectedLines;
            private readonly ReportEvent _reportEvent;

            public WorkerClass(B1Form eventForm, List<ExternalFormPrintingData> selectedLines, ReportEvent reportEvent)
            {
                _eventForm = eventForm;
                _selectedLines = selectedLines;
                _reportEvent = reportEvent;
            }

            /// <summary>
            /// Runs each document through the report engine, then sends the gathered emails and SQL
            /// actions in one pass. Errors from every stage go into errors. The outer finally
            /// clears the lock and shows those errors, even when an exception ends the batch part
            /// way.
            /// </summary>
            public void Generer()
            {
                var errors = new List<ExecutionError>();

                try
                {
                    _eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = SboYesNo.Yes;
                    var execution = new DiReportExecutionController();
                    execution.Notify += Module.ShowNotificationFromExecution;
                    try
                    {
                        execution.BatchBegin(_selectedLines.Count);
                        var postExecutionResult = new PostExecutionResult();
                        var markAsPrintingData = new List<MarkAsPrinted>();
                        foreach (var documentToProcess in _selectedLines)
                        {
                            var outputResult = new PostExecutionResult();
                            // A fresh guid for each document is passed to its execution and stored
                            // with any MarkAsPrinted entry for that document.
                            var guid = Guid.NewGuid().ToString();
                            var result = execution.ReactToEventBatchRun(_eventForm.TypeEx, _reportEvent, documentToProcess, outputResult, guid, ExecutionSource.Window);
                            foreach (var error in result.Errors)
                            {
                                // Prefixes each error with the document number; for DocNum 1042
                                // and the description "X", the text becomes the translated
                                // Document label followed by ": 1042 - X".
                                error.Description = $"{SBO.QuariFen.LRF.SboTranslation.Document}: {documentToProcess.DocumentData.DocNum} - {error.Description}";
                                errors.Add(error);
                            }

                            // Emails and SQL actions build up across documents, but
                            // EventParameters is overwritten, so the parameters of the last
                            // executed document are the ones passed on.
                            if (result.Executed)
                            {
                                postExecutionResult.CreatedEmails.AddRange(outputResult.CreatedEmails);
                                postExecutionResult.SqlActions.AddRange(outputResult.SqlActions);
                                postExecutionResult.EventParameters = outputResult.EventParameters;
                            }

                            if (result.Executed && result.MarkAsPrinted)
                            {
                                markAsPrintingData.Add(new MarkAsPrinted(documentToProcess.DocumentData.DocEntry, documentToProcess.Table, guid));
                            }

                            // The counter advances for every document, executed or not, so
                            // progress reaches the count given to BatchBegin.
                            execution.BatchIncrementCounter(1);
                        }

                        var createEmailController = new DiCreatedEmailController();
                        createEmailController.Notify += Module.ShowNotificationFromExecution;
                        DiBatchExecutionHelper.SendEmailsAndExecuteSql(createEmailController, markAsPrintingData, errors, postExecutionResult, _eventForm.TypeEx, ExecutionSource.Window, postExecutionResult.EventParameters);

                        _eventForm.Matrixes["3"].ClearSelections();
                        Notification.StatusbarSuccess(LRF.Translation.PrintingComplete);
                    }
                    finally
                    {
                        // BatchEnd runs even when a document or the sending step throws, closing
                        // the batch begun above.
                        execution.BatchEnd();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is shown to the user instead of escaping the worker thread.
                    Addon.ShowError(ex);
                }
                finally
                {
                    _eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = SboYesNo.No;
                    if (errors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(errors);
                    }
                }
            }
        }
    }
}
