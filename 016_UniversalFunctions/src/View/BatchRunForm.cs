/*
 * Runs a saved batch configuration on demand. The menu entry BOY_41_UFBRUNNER opens a small form
 * whose combobox lists the batches that UniversalFunctionBatchController marks for showing in the
 * form. Pressing OK looks up the batch and its universal function. Depending on the function's
 * Function value, the batch either runs on a background thread through Runner or opens
 * BatchRunSelectionForm. Runner turns file handler results into success or failure statuses shown
 * in BatchRunnerResultForm, and the linked button opens BatchConfigurationForm for the selected
 * batch.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Elderix.Utilities.FileHandler.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileImporter;
using UniversalFunctions.Model;
using UI = SBO.UI;

namespace UniversalFunctions.View
    {
    /// <summary>
    /// One adapter serves every instance of the form; each handler receives the form that raised
    /// the event and ignores other form types.
    /// </summary>
    public class BatchRunForm : ModuleFormAdapter
        {
        public const string FormType = "BOY_41_BATCCRFROM";

        public BatchRunForm(AddonData addonData)
            : base(addonData)
            {
            // Setting DefinedFormType ties this adapter to FormType.
            DefinedFormType = FormType;
            }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
            {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
                {
                if (pVal.IsItemPressed(Button.Ok))
                    {
                    // The selected batch code comes from the user data source bound to the
                    // combobox; an empty value cancels the press.
                    string userDefinedBacthConfiguration = eventForm.UserDatasources[UserdataSources.UFBacthConfiguration].ValueAsString;

                    if (string.IsNullOrEmpty(userDefinedBacthConfiguration))
                        {
                        pVal.BubbleEvent = false;
                        Notification.StatusbarError(LRF.Translation.PleaseSelectAConfigurationToRun);
                        }

                    // Continues only if no check so far has cancelled the event.
                    if (pVal.BubbleEvent)
                        {
                        UniversalFunctionBatch configurationToRun = UniversalFunctionBatchController.GetConfiguration(userDefinedBacthConfiguration);
                        Model.Configuration configuration = UniversalFunctionController.GetConfiguration(configurationToRun.UniversalFunction);

                        // The universal function's Function value picks the path. Pane level 11
                        // starts a new thread, so the event handler returns without waiting for
                        // the run. Pane level 10 first opens a selection form, and any other value
                        // is reported as an error together with the batch code.
                        if (configuration.Function == Module.GetPaneLevelAsString(11))
                            {
                            Thread runBatchThread = new Thread(new Runner(configurationToRun).Run);
                            runBatchThread.Start();
                            }
                        else if (configuration.Function == Module.GetPaneLevelAsString(10))
                            {
                            BatchRunSelectionForm.OpenForm(configurationToRun);
                            }
                        else
                            {
                            Notification.StatusbarError(LRF.Translation.CouldNotRunTheConfiguration, configurationToRun.Code);
                            }
                        }
                    }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.ItemUID.StartsWith(LinkedButton.UFBatchConfiguration))
                    {
                    // The linked button's LinkTo names the combobox, and that combobox's bound
                    // value, the batch code, is used to open BatchConfigurationForm.
                    string comboboxUid = eventForm.LinkedButtons[pVal.ItemUID].InnerItem.LinkTo;
                    BatchConfigurationForm.OpenForm(eventForm.ComboBoxes[comboboxUid].GetDataSourceValueAsString());
                    }
                }
            }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
            {
            base.EventMenu(pVal, eventForm);

            string menu = pVal.MenuUID;
            switch (menu)
                {
                case "BOY_41_UFBRUNNER":
                    // The form is opened during the before-action phase of the menu event.
                    if (pVal.BeforeAction)
                        {
                        OpenForm();
                        }
                    break;
                }
            }

        /// <summary>
        /// Fills the combobox while the form is frozen, and UnFreeze in finally keeps the form from
        /// staying frozen if loading the values throws. Description-only expansion shows the
        /// descriptions of the valid values.
        /// </summary>
        public static void OpenForm()
            {
            B1Form universalFunctionBatch = DesignForm();
            try
            {
                universalFunctionBatch.Freeze();
                B1ComboBox comboboxUniversalFunctionBatch = universalFunctionBatch.ComboBoxes[Combobox.UFBatchConfiguration];
                comboboxUniversalFunctionBatch.ExpandType = BoExpandType.et_DescriptionOnly;
                comboboxUniversalFunctionBatch.SetValidValues(UniversalFunctionBatchController.GetAsValidValuesShouldShowInForm());
            }
            finally
            {
                universalFunctionBatch.UnFreeze();
            }
        }

        private static B1Form DesignForm()
            {
            // Reuses the saved layout when GetFromXml finds one. Otherwise it builds a 300 by 80
            // form, binds the combobox to a 100-character user data source and saves the layout.
            B1Form universalFunctionBatch = B1Form.GetFromXml(FormType);
            if (universalFunctionBatch == null)
                {
                universalFunctionBatch = new B1Form(LRF.Translation.UniversalFunctionBatchRunner, FormType, (BoFormBorderStyle)4, 300, 80, false);
                universalFunctionBatch.UserDatasources.Add(UserdataSources.UFBacthConfiguration, BoDataType.dt_SHORT_TEXT, 100);

                B1StaticText staticTextConfigurationToRun = universalFunctionBatch.StaticTexts.Add(StaticText.UFBacthConfiguration, LRF.Translation.ConfigurationToRun, 130);
                B1Item comboboxUFBatchConfiguration = universalFunctionBatch.ComboBoxes.Add(Combobox.UFBatchConfiguration, true, UserdataSources.UFBacthConfiguration, 130);

                staticTextConfigurationToRun.Move(5, 5);
                comboboxUFBatchConfiguration.PlaceRightTo(staticTextConfigurationToRun);

                B1LinkedButton linkedButtonSelectUFBatch = universalFunctionBatch.LinkedButtons.Add(LinkedButton.UFBatchConfiguration, Combobox.UFBatchConfiguration, BoLinkedObject.lf_None);
                comboboxUFBatchConfiguration.LinkToLinkButton(linkedButtonSelectUFBatch);

                // The OK button gets UID BOY_B1 from Button.Ok, which is the value EventItem tests
                // for.
                universalFunctionBatch.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                universalFunctionBatch.Buttons.AddCancel();

                universalFunctionBatch.AddSupportForHebrewLanguage();
                universalFunctionBatch.SaveToXML();
                }

            return universalFunctionBatch;
            }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
            {
            base.ShowHelp(eventForm, e);
            e.TopicId = "UniversalFunctionBatchRunner";
            }

        private struct Button
            {
            public const string Ok = "BOY_B1";
            }

        private struct Combobox
            {
            public const string UFBatchConfiguration = "BOY_CB1";
            }

        private struct LinkedButton
            {
            public const string UFBatchConfiguration = "BOY_LB1";
            }

        private struct StaticText
            {
            public const string UFBacthConfiguration = "BOY_S1";
            }

        private struct UserdataSources
            {
            public const string UFBacthConfiguration = "BOY_U1";
            }

        /// <summary>
        /// Carries one batch into a worker thread. Run catches every exception, because an
        /// unhandled exception on a plain Thread ends the whole process.
        /// </summary>
        private class Runner
            {
            private readonly UniversalFunctionBatch _configurationToRun;

            public Runner(UniversalFunctionBatch configurationToRun)
                {
                _configurationToRun = configurationToRun;
                }

            public void Run()
                {
                try
                    {
                    Notification.StatusbarWarning(UniversalFunctions.LRF.Translation.Running);

                    Function process = new Function();
                    // ActivateFunctionServer runs the batch's universal function with the batch's
                    // logging flag; its FileHandlerResultCollection supplies the entries turned
                    // into statuses below.
                    List<FileHandlerResultEntry> fileHandlerResultEntries = process.ActivateFunctionServer(_configurationToRun.UniversalFunction, _configurationToRun.LoggingEnabled).FileHandlerResultCollection;
                    List<UniversalFunctionGenerationStatus> universalFunctionGenerationStatuses = new List<UniversalFunctionGenerationStatus>();

                    foreach (FileHandlerResultEntry fileHandlerResultEntry in fileHandlerResultEntries)
                        {
                        // Success maps to a positive status, and Error and Failed map to a
                        // negative one, each keyed by TargetKey with the entry's text. Any other
                        // status is left out of the results.
                        switch (fileHandlerResultEntry.FileHandlerResultStatus)
                            {
                            case FileHandlerResultStatus.Success:
                                universalFunctionGenerationStatuses.Add(new UniversalFunctionGenerationStatus(fileHandlerResultEntry.TargetKey, true, fileHandlerResultEntry.ToString()));
                                break;
                            case FileHandlerResultStatus.Error:
                            case FileHandlerResultStatus.Failed:
                                universalFunctionGenerationStatuses.Add(new UniversalFunctionGenerationStatus(fileHandlerResultEntry.TargetKey, false, fileHandlerResultEntry.ToString()));
                                break;
                            }
                        }

                    // When there are no statuses, an empty warning replaces the Running message
                    // instead of opening the result form.
                    if (universalFunctionGenerationStatuses.Count > 0)
                        {
                        BatchRunnerResultForm.OpenForm(universalFunctionGenerationStatuses);
                        }
                    else
                        {
                        Notification.StatusbarWarning("");
                        }
                    }
                catch (Exception e)
                    {
                    // A failure anywhere in the run appears as a single failed status with an
                    // empty key and the exception text.
                    BatchRunnerResultForm.OpenForm(new List<UniversalFunctionGenerationStatus>
                                                   {
                                                       new UniversalFunctionGenerationStatus(string.Empty, false, "Error in run: " + e)
                                                   });
                    }
                }
            }
        }
    }
