/*
 * Watches item events of one wizard form type and, after the wizard finishes, runs report printing
 * and delivery for every OPKL record the current user created during that run. It acts only when
 * some report configuration for form type "85" has a line with an AddAction. On form load it adds
 * two user data sources that hold state across events. Just before the finish button is handled,
 * it records the user's highest existing AbsEntry and sets a run flag. On close it queries the
 * newer AbsEntries and hands them to WorkerClass on a separate thread. WorkerClass reports errors
 * collected during the batch in ExecutionErrorForm.
 */
namespace B1Print.View
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using B1Print.Control;
    using B1Print.Control.DI;
    using B1Print.IXVONIX;
    using B1Print.Model;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.DataAccess;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;

    public class PickListGenerationWizard : ModuleFormAdapter
    {
        public PickListGenerationWizard(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (Addon.IsBrowserAccess())
            {
                return;
            }

            // Every other form type is ignored; the configuration lookup below runs only for this
            // one.
            if (pVal.FormTypeEx != "1470000152")
            {
                return;
            }

            bool shouldHook = false;
            var configurations = ReportConfigurationController.GetConfigurations();
            // shouldHook becomes true if any line of any matching configuration has an AddAction;
            // otherwise the wizard is left untouched.
            foreach (var e in configurations.GetConfigurationsFromFormType("85").Values)
            {
                if (e.Lines.Any(line => line.AddAction != null))
                {
                    shouldHook = true;
                }
            }

            if (!shouldHook) 
                return;

            if (pVal.IsFormLoading()) 
            {
                // The data sources must exist before the finish and close handlers read or write
                // them, so they are added at load.
                DesignForm(eventForm);
                return;
            }

            if (pVal.IsFormClosing()) 
            {
                RunB1PrintAndDelivery(eventForm);
                return;
            }

            if (pVal.IsItemPressed("_wiz_finish_", EventState.Before)) 
            {
                // Save the last DocEntry, so that we know after where to compare.
                SaveLastDocEntryBeforeRunningGenerationWizard(eventForm);
            }
        }

        private void RunB1PrintAndDelivery(B1Form eventForm)
        {
            // The flag is set only in SaveLastDocEntryBeforeRunningGenerationWizard, so closing
            // the wizard without reaching the finish step does nothing here.
            if (eventForm.UserDatasources[UserdataSource.ShouldRun].ValueAsBoolean)
            {
                // Gather all created AbsEntrys.
                var lastDocEntry = eventForm.UserDatasources[UserdataSource.LastDocEntry].ValueAsInteger;
                var currentUserId = UserInformation.CurrentUser.InternalKey;

                // Selects only rows signed by the current user above the saved maximum; if the
                // maximum was 120 and the wizard created 121 and 122, the list is [121, 122].
                var command = new DataLayerCommand("SELECT AbsEntry FROM OPKL WHERE UserSign = @User AND AbsEntry > @AbsEntry");
                command.AddParameter("@User", currentUserId);
                command.AddParameter("@AbsEntry", lastDocEntry);
                var absEntries = DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfIntegers(command);

                var print = new WorkerClass(absEntries, ReportEvent.AddDocument);
                // Printing runs on its own thread, so the close event returns without waiting for
                // the batch.
                var thread = new Thread(print.Generate);
                thread.Start();
            }
        }

        private void SaveLastDocEntryBeforeRunningGenerationWizard(B1Form eventForm)
        {
            var currentUserId = UserInformation.CurrentUser.InternalKey;
            // Runs before the finish step creates anything, so the stored maximum marks where this
            // run's records begin.
            var command = new DataLayerCommand("SELECT MAX(AbsEntry) FROM OPKL WHERE UserSign = @User");
            command.AddParameter("@User", currentUserId);
            var lastDocEntry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            eventForm.UserDatasources[UserdataSource.LastDocEntry].ValueAsInteger = lastDocEntry;
            eventForm.UserDatasources[UserdataSource.ShouldRun].ValueAsBoolean = true;
        }

        public void DesignForm(B1Form f)
        {
            f.UserDatasources.Add(UserdataSource.LastDocEntry, BoDataType.dt_LONG_NUMBER);
            // Length 1 is enough for the boolean run flag.
            f.UserDatasources.Add(UserdataSource.ShouldRun, BoDataType.dt_SHORT_TEXT, 1);
        }

        private struct UserdataSource
        {
            public const string LastDocEntry = "BOY_85_1";
            public const string ShouldRun = "BOY_85_2";
        }

        private class WorkerClass
        {
            private readonly List<int> _absEntries;
            private readonly ReportEvent _reportEvent;

            public WorkerClass(List<int> absEntries, ReportEvent reportEvent)
            {
                this._absEntries = absEntries;
                this._reportEvent = reportEvent;
            }

            /// <summary>
            /// Runs one report execution per AbsEntry, collects all created emails, and sends them
            /// in a single call after the loop. Batch progress is counted per entry, and BatchEnd
            /// always runs. Errors are prefixed with a document label and the AbsEntry, for example
            /// "&lt;label&gt;: 121 - &lt;description&gt;". Any errors gathered up to that point are
            /// shown even when an exception stops the batch.
            /// </summary>
            public void Generate()
            {
                var executionErrors = new List<ExecutionError>();
                try
                {
                    var diReportExecutionController = new DiReportExecutionController();
                    diReportExecutionController.Notify += Module.ShowNotificationFromExecution;
                    try
                    {
                        diReportExecutionController.BatchBegin(this._absEntries.Count);
                        var postExecutionResult = new PostExecutionResult();
                        var formType = "1470000152";
                        foreach (var absEntry in this._absEntries)
                        {
                            // Each entry gets its own GUID and temporary result, so emails are
                            // merged only from executions that actually ran.
                            var guid = System.Guid.NewGuid().ToString();
                            var tempExecutionResult = new PostExecutionResult();

                            var printingData = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, "OPKL", string.Empty, null, new DocumentData(absEntry, absEntry));
                            var executionResult = diReportExecutionController.ReactToEventBatchRun(formType, this._reportEvent, printingData, tempExecutionResult, guid, ExecutionSource.Window);
                            if (executionResult.Executed)
                            {
                                postExecutionResult.CreatedEmails.AddRange(tempExecutionResult.CreatedEmails);
                                // EventParameters is overwritten on each executed entry, so the
                                // single SendEmails call uses the parameters of the last executed
                                // document.
                                postExecutionResult.EventParameters = tempExecutionResult.EventParameters;
                            }

                            foreach (var executionError in executionResult.Errors)
                            {
                                executionError.Description = string.Format("{0}: {1} - {2}", SBO.QuariFen.LRF.SboTranslation.Document, absEntry, executionError.Description);
                                executionErrors.Add(executionError);
                            }

                            // The counter advances for every entry, including those that did not
                            // execute or that produced errors, so progress reaches the count given
                            // to BatchBegin.
                            diReportExecutionController.BatchIncrementCounter(1);
                        }

                        var diCreatedEmailController = new DiCreatedEmailController();
                        diCreatedEmailController.Notify += Module.ShowNotificationFromExecution;
                        var errors = diCreatedEmailController.SendEmails(postExecutionResult.CreatedEmails, formType, ExecutionSource.Window, postExecutionResult.EventParameters);
                        // Only the values of the returned error pairs are added to the shared
                        // list.
                        executionErrors.AddRange(errors.Select(executionError => executionError.Value));
                        Notification.StatusbarSuccess(Translation.PrintingComplete);
                    }
                    finally
                    {
                        diReportExecutionController.BatchEnd();
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception ends the batch early, but the finally block below still shows
                    // the errors collected before it.
                    Addon.ShowError(ex);
                }
                finally
                {
                    if (executionErrors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(executionErrors);
                    }
                }
            }
        }
    }
}
