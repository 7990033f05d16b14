/*
 * Extends the dunning wizard form, type "60014", when a report configuration exists for it, and
 * only outside browser access. DesignForm adds an "execute and" option with an action combo on the
 * last wizard pane. It also replaces the status column of the wizard list with a combo of more
 * detailed codes, which SetupMatrixStatus fills from each row's ODWZ data. When a wizard is run
 * with that option, HandleExecuteAction runs the chosen report action for its lines. This happens
 * at once if the wizard is already executed, or otherwise when the form closes, and _catchClose
 * carries that choice between events. The menu and right-click handlers run report actions for the
 * business partner selected in matrix "67".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using B1Print.Control;
using B1Print.Control.DI;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    /// <summary>
    /// Result of GetCardCodeFromMatrixSelectedLine: the card code found at or above the selected
    /// row, and the number read from column "2" of the selected row, or -1 when no row is selected.
    /// </summary>
    public class SelectedLineData
    {
        public string CardCode { get; private set; }
        public int LetterNum { get; private set; }

        public SelectedLineData(string cardCode, int letterNum)
        {
            CardCode = cardCode;
            LetterNum = letterNum;
        }
    }

    public class DunningWizardForm : ModuleFormAdapter
    {
        /// <summary>
        /// Id of the wizard's Next button; EventItem checks it together with the pane level
        /// reached.
        /// </summary>
        internal struct Button
        {
            public const string NextButton = "80";
        }

        /// <summary>
        /// Option button ids; ExecuteAndDoAction is added by DesignForm, and the others are
        /// existing items of the wizard form.
        /// </summary>
        internal struct OptionBtns
        {
            public const string ExecuteOnlyPrintLaterAndExit = "230000096";
            public const string PrintDunningLettersAndExit = "77";
            public const string EmailDunningLettersAndExit = "242000001";
            public const string SaveRecommendationReportAsDraft = "76";
            public const string SaveSelectionParaterAndExit = "75";
            public const string ExecuteAndDoAction = "BOY_3";
        }

        private struct Combobox
        {
            public const string Action = "BOY_1";
        }

        /// <summary>
        /// Combo value for no action; HandleExecuteAction returns at once when the action data
        /// source holds it.
        /// </summary>
        private const string DoNothing = "-1";

        /// <summary>
        /// Status codes as stored by the wizard, plus the add-on codes written to the status column
        /// in their place; DesignForm lists each of them as a valid value of that column.
        /// </summary>
        private const string SapSavedParameters = "S";
        private const string SapRecommended = "R";
        private const string SapPartiallyExecuted = "T";
        private const string ElderixPartiallyExecuted = "BOY_OT";
        private const string ElderixExecuted = "BOY_OE";
        private const string SapExecutedAndPrinted = "E";

        /// <summary>
        /// Ids of the user data sources added by DesignForm. Action holds the selected ReportEvent
        /// number as text, and RecommendedServiceInvoicesShown records that pane 6 was left with
        /// Next.
        /// </summary>
        private struct Userdatasource
        {
            public const string Action = "BOY_2";
            public const string ExecuteAndDoAction = "BOY_4";
            public const string DunningStatus = "BOY_6";
            public const string RecommendedServiceInvoicesShown = "BOY_7";
        }

        /// <summary>
        /// Set when the execute-and option is chosen for a wizard not yet executed, so that the
        /// next form-closed event runs the action; cleared before that run and by DesignForm.
        /// </summary>
        private bool _catchClose;

        public DunningWizardForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Acts only when a configuration exists and the form type is "60014". In the else-if chain
        /// each event goes to the first matching branch, so the order of branches decides which
        /// handler runs.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (Addon.IsBrowserAccess())
                return;

            var typeEx = pVal.FormTypeEx;
            if (ReportConfigurationController.HasConfiguration(typeEx) && typeEx == "60014")
            {
                if (pVal.IsFormLoading())
                {
                    DesignForm(eventForm);
                }
                else if (pVal.IsItemPressed(OptionBtns.ExecuteAndDoAction, EventState.et_AFTER_ACTION))
                {
                    // After the execute-and option is picked, one of the off-screen wizard options
                    // is selected too: printing for an executed wizard, or executing only for a
                    // wizard not yet executed.
                    if (AllreadyExecuted(eventForm))
                    {
                        eventForm.OptionBtns[OptionBtns.PrintDunningLettersAndExit].Selected = true;
                    }
                    else
                    {
                        eventForm.OptionBtns[OptionBtns.ExecuteOnlyPrintLaterAndExit].Selected = true;
                    }
                }
                else if (pVal.IsItemPressed(OptionBtns.SaveRecommendationReportAsDraft))
                {
                    // Picked "Save recommended parameters and exit"
                    eventForm.UserDatasources[Userdatasource.ExecuteAndDoAction].ValueAsBoolean = false;
                }
                else if (pVal.IsItemPressed(OptionBtns.SaveSelectionParaterAndExit))
                {
                    // Picked "Save selection parameters and exit"
                    eventForm.UserDatasources[Userdatasource.ExecuteAndDoAction].ValueAsBoolean = false;
                }
                else if (pVal.IsItemPressed("12", EventState.et_BEFORE_ACTION) && !HasFinalStep(eventForm))
                {
                    // Item "12" is intercepted only when HasFinalStep is false; item "1320000158"
                    // below is intercepted before action in every case.
                    ShouldRunNowOrWaitForClose(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1320000158", EventState.et_BEFORE_ACTION))
                {
                    ShouldRunNowOrWaitForClose(pVal, eventForm);
                }
                else if (pVal.IsFormClosed() && _catchClose)
                {
                    // The flag is cleared before the run, so this close triggers the action only
                    // once.
                    _catchClose = false;
                    HandleExecuteAction(eventForm);
                }
                else if (pVal.IsItemPressed(Button.NextButton, EventState.et_AFTER_ACTION) && eventForm.PaneLevel == 6)
                {
                    // On pane 6 the option buttons are reset, and the data source records that
                    // this pane was shown, which HasFinalStep later reads.
                    SetupOptionBtns(eventForm);
                    eventForm.UserDatasources[Userdatasource.RecommendedServiceInvoicesShown].ValueAsBoolean = true;
                }
                else if (pVal.IsItemPressed(Button.NextButton, EventState.et_AFTER_ACTION) && eventForm.PaneLevel == 7 && SboVersion.IsDunningWizardAutomaticPostingSupported())
                {
                    // Pane 7 is checked only where automatic posting is supported; there the
                    // options are reset without setting that flag.
                    SetupOptionBtns(eventForm);
                }
                else if (pVal.IsItemPressed(Button.NextButton, EventState.et_AFTER_ACTION) && eventForm.PaneLevel == 1)
                {
                    // Status codes are rewritten whenever pane 1 is reached, either by Next or by
                    // item "13".
                    SetupMatrixStatus(eventForm);
                }
                else if (pVal.IsItemPressed(@"13", EventState.et_AFTER_ACTION) && eventForm.PaneLevel == 1)
                {
                    SetupMatrixStatus(eventForm);
                }
            }
        }

        /// <summary>
        /// Acts only when the execute-and option is selected. For an executed wizard the action
        /// runs now, the pressed item's standard action is cancelled, and the form is closed with
        /// _catchClose off so the close does not run the action again. Otherwise only _catchClose
        /// is set, and the action waits for the form-closed event.
        /// </summary>
        private void ShouldRunNowOrWaitForClose(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].Selected)
            {
                if (AllreadyExecuted(eventForm))
                {
                    HandleExecuteAction(eventForm);
                    pVal.BubbleEvent = false;
                    _catchClose = false;
                    eventForm.Close();
                }
                else
                {
                    _catchClose = true;
                }
            }
        }

        /// <summary>
        /// True only when pane 6 was left with Next and the wizard passes AllreadyExecuted while
        /// its stored status is SapPartiallyExecuted.
        /// </summary>
        private static bool HasFinalStep(B1Form eventForm)
        {
            var setting = eventForm.UserDatasources[Userdatasource.RecommendedServiceInvoicesShown].ValueAsBoolean;
            var isWizardPartialExecuted = false;
            if (AllreadyExecuted(eventForm))
            {
                var wizardId = DunningWizardController.GetWizardId(eventForm);
                if (DunningWizardController.GetStatusFromWizardByWizardId(wizardId) == SapPartiallyExecuted)
                {
                    isWizardPartialExecuted = true;
                }
            }
            return setting && isWizardPartialExecuted;
        }

        /// <summary>
        /// Looks up the stored status of the wizard found by GetWizardId and compares it with
        /// SapExecutedAndPrinted and with "O".
        /// </summary>
        private static bool AllreadyExecuted(B1Form eventForm)
        {
            // Dunning wizards has been executed
            var wizardId = DunningWizardController.GetWizardId(eventForm);
            return wizardId != 0 && DunningWizardController.GetStatusFromWizardByWizardId(wizardId) == SapExecutedAndPrinted || DunningWizardController.GetStatusFromWizardByWizardId(wizardId) == "O";
        }

        /// <summary>
        /// Freezing suppresses redraw while several items change. The off-screen wizard option that
        /// matches the execution state is selected first. The execute-and controls are then enabled
        /// only if matrix "67" has rows, and in that case the execute-and option is turned on
        /// through its data source.
        /// </summary>
        private static void SetupOptionBtns(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                if (AllreadyExecuted(eventForm))
                {
                    eventForm.OptionBtns[OptionBtns.PrintDunningLettersAndExit].Selected = true;
                }
                else
                {
                    eventForm.OptionBtns[OptionBtns.ExecuteOnlyPrintLaterAndExit].Selected = true;
                }

                if (eventForm.Matrixes["67"].RowCount == 0)
                {
                    eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].Enabled = false;
                    eventForm.ComboBoxes[Combobox.Action].Enabled = false;
                }
                else
                {
                    eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].Enabled = true;
                    eventForm.ComboBoxes[Combobox.Action].Enabled = true;
                    // Always execute
                    eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].SetDatasourceValue(true);
                }

            }
        }

        private static void SetupMatrixStatus(B1Form eventForm)
        {
            // the matrix always shows the status of the dunning wizard, as it it was saved in SBO.
            // We want to overshadow that with some more detailed information.
            using (eventForm.Freeze())
            {
                // GetLineData copies the current row into the ODWZ data source, so Status and
                // U_BOY_85_DSTATUS are read again for each row of matrix "10".
                var main = eventForm.DBDatasources["ODWZ"];
                foreach (var row in eventForm.Matrixes["10"].Rows)
                {
                    row.GetLineData();
                    var status = main.GetValueAsString("Status");
                    var sboAction = main.GetValueAsString("U_BOY_85_DSTATUS");


                    // "T" becomes ElderixPartiallyExecuted, and "R" and "S" are kept as they are.
                    // Any other status becomes ElderixExecuted when the stored action is empty or
                    // equals SboYesNo.No, and otherwise becomes "BOY_" plus status plus action.
                    // For example, status "E" with stored action "5" gives "BOY_E5", which matches
                    // a "BOY_E" value from DesignForm when 5 is one of the listed ReportEvent
                    // numbers.
                    switch (status)
                    {
                        case SapPartiallyExecuted:
                            row.SetValue(Matrix.Columns.DunningStatus, ElderixPartiallyExecuted);
                            break;
                        case SapRecommended:
                        case SapSavedParameters:
                            row.SetValue(Matrix.Columns.DunningStatus, status);
                            break;
                        default:
                            if (string.IsNullOrEmpty(sboAction) || sboAction == SboYesNo.No)
                            {
                                row.SetValue(Matrix.Columns.DunningStatus, ElderixExecuted);
                            }
                            else
                            {
                                row.SetValue(Matrix.Columns.DunningStatus, $"BOY_{status}{sboAction}");
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only before action and only for the configured dunning wizard. The four standard
        /// menu ids pass a null configuration, while the prefixed ids come from the right-click
        /// menu and carry the DocEntry of a report configuration.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (Addon.IsBrowserAccess())
                return;

            if (ReportConfigurationController.HasConfiguration(eventForm.TypeEx)
                && eventForm.TypeEx == "60014"
                && pVal.BeforeAction)
            {
                switch (pVal.MenuUID)
                {
                    case "520":
                        HandleMenuClick(pVal, eventForm, ReportEvent.PrintButton, null);
                        break;
                    case "519":
                        HandleMenuClick(pVal, eventForm, ReportEvent.PrintPreviewButton, null);
                        break;
                    case "7176":
                        HandleMenuClick(pVal, eventForm, ReportEvent.PdfButton, null);
                        break;
                    case "6657":
                        HandleMenuClick(pVal, eventForm, ReportEvent.EmailButton, null);
                        break;
                }

                if (pVal.MenuUID.StartsWith("BOY_85_REPPREVIEW_"))
                {
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPREVIEW_", ReportEvent.PrintPreviewButton);
                }
                else if (pVal.MenuUID.StartsWith("BOY_85_REPPRINT_"))
                {
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPRINT_", ReportEvent.PrintButton);
                }
                else if (pVal.MenuUID.StartsWith("BOY_85_REPEMAIL_"))
                {
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPEMAIL_", ReportEvent.EmailButton);
                }
                else if (pVal.MenuUID.StartsWith("BOY_85_REPPDF_"))
                {
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPDF_", ReportEvent.PdfButton);
                }
            }
        }

        /// <summary>
        /// Strips the prefix and converts the rest to a DocEntry, so "BOY_85_REPPRINT_12" yields
        /// 12. A zero entry, or one that has no configuration, does nothing and leaves the menu
        /// event to bubble.
        /// </summary>
        private static void RightClickReactToEvent(B1MenuEvent pVal, B1Form eventForm, string prefix, ReportEvent reportEvent)
        {
            var docEntry = Convert.ToInt32(pVal.MenuUID.Replace(prefix, string.Empty));
            if (docEntry != 0)
            {
                var report = ReportConfigurationController.GetConfigurations().GetByDocEntry(docEntry);
                if (report != null)
                {
                    HandleMenuClick(pVal, eventForm, reportEvent, report);
                }
            }
        }

        /// <summary>
        /// On matrix "67" the report menu items are added before the right-click, and only when the
        /// clicked line resolves to a card code; after the right-click the header item is removed.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (Addon.IsBrowserAccess())
                return;

            if (ReportConfigurationController.HasConfiguration(eventForm.TypeEx) && eventForm.TypeEx == "60014" && pVal.ItemUid == "67")
            {
                if (pVal.BeforeAction)
                {
                    if (!string.IsNullOrEmpty(GetCardCodeFromMatrixSelectedLine(eventForm).CardCode))
                    {
                        Module.AddRightClickMenuItems(eventForm);
                    }
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
                }

            }
        }

        /// <summary>
        /// Needs a card code from the selected line. The action runs only for a wizard with a
        /// non-zero id whose status is not SapSavedParameters: it takes the wizard's lines for the
        /// selection and cancels the standard menu action. Otherwise a warning is shown and the
        /// menu action proceeds.
        /// </summary>
        private static void HandleMenuClick(B1MenuEvent pVal, B1Form eventForm, ReportEvent eReportEvent, ReportConfiguration overriddenConfigurationToUse)
        {
            var selection = GetCardCodeFromMatrixSelectedLine(eventForm);
            if (!string.IsNullOrEmpty(selection.CardCode))
            {
                var wizardId = DunningWizardController.GetWizardId(eventForm);
                if (wizardId != 0 && DunningWizardController.GetStatusFromWizardByWizardId(wizardId) != SapSavedParameters)
                {
                    var selectedLines = DunningWizardController.GetDunningWizardLines(wizardId, selection);
                    var errors = DunningWizardController.ExecuteAction(eventForm, selectedLines, eReportEvent,overriddenConfigurationToUse);
                    // The null-conditional treats a null result the same as a result with no
                    // errors.
                    if (errors?.Errors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(errors.Errors);
                    }
                    pVal.BubbleEvent = false;
                }
                else
                {
                    Notification.StatusbarWarning(Translation.B1PrintDeliveryCannotHandleDunningWizardsThatAreNotExecutedYet);
                }
            }
        }

        /// <summary>
        /// Walks upward from the selected row of matrix "67", loading each row's data, until a
        /// non-empty card code is found or row 1 has been passed. With row 5 selected and a card
        /// code only on row 3, rows 5, 4 and 3 are read and row 3's code is returned; if no row
        /// above has one, the code stays null.
        /// </summary>
        private static SelectedLineData GetCardCodeFromMatrixSelectedLine(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["67"];
            var rowIndex = matrix.GetNextSelectedRow();
            string cardCode = null;
            var docNumber = -1;
            if (rowIndex != -1)
            {
                docNumber = matrix.Columns["2"].GetValueAsInteger(rowIndex);
                var cardCodeColumn = matrix.Columns["18"];

                // Search up until one is found with a value
                while (rowIndex >= 1 && string.IsNullOrEmpty(cardCode))
                {
                    matrix.GetLineData(rowIndex);
                    cardCode = cardCodeColumn.GetDataSourceValueAsString();
                    rowIndex--;
                }
            }

            return new SelectedLineData(cardCode, docNumber);
        }

        /// <summary>
        /// Runs the batch for the whole wizard, passing null as the selection, unless the combo
        /// holds DoNothing or the stored status is SapPartiallyExecuted. The combo value is the
        /// ReportEvent number as text and is converted back with Convert.ToInt32; each run
        /// increments the feedback counter.
        /// </summary>
        private static void HandleExecuteAction(B1Form eventForm)
        {
            if (eventForm.UserDatasources[Userdatasource.Action].ValueAsString == DoNothing)
                return;

            var wizardId = DunningWizardController.GetWizardId(eventForm);
            if (DunningWizardController.GetStatusFromWizardByWizardId(wizardId) != SapPartiallyExecuted)
            {
                Module.Feedback.DunningWizardRuns++;
                var lines = DunningWizardController.GetDunningWizardLines(wizardId, null);
                var action = (ReportEvent)Convert.ToInt32(eventForm.UserDatasources[Userdatasource.Action].ValueAsString);
                DunningWizardController.ExecuteBatchAction(eventForm, wizardId, lines, action);
            }
        }

        private void DesignForm(B1Form eventForm)
        {
            // Resets the close flag for each newly loaded form.
            _catchClose = false;

            using (eventForm.Freeze())
            {
                // Add userdatasources
                eventForm.UserDatasources.Add(Userdatasource.Action, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);
                // ExecuteAndDoAction and RecommendedServiceInvoicesShown are one-character flags
                // read through ValueAsBoolean; DunningStatus backs the new matrix column.
                eventForm.UserDatasources.Add(Userdatasource.ExecuteAndDoAction, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.DunningStatus, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 11);
                eventForm.UserDatasources.Add(Userdatasource.RecommendedServiceInvoicesShown, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

                // The two wizard options are moved off screen but are still used: SetupOptionBtns
                // and the execute-and handler select them in code.
                eventForm.OptionBtns[OptionBtns.ExecuteOnlyPrintLaterAndExit].MoveOffScreen();

                eventForm.OptionBtns[OptionBtns.PrintDunningLettersAndExit].MoveOffScreen();

                if (SboVersion.IsEmailDunningLetterSupported())
                {
                    // Where email dunning letters are supported, their option is moved to -1000,
                    // -1000, out of view.
                    eventForm.OptionBtns[OptionBtns.EmailDunningLettersAndExit].Move(-1000, -1000);
                }

                
                /* 
                * Add stuff to next page, to be faithfull against SAP, it must be added to the last wizard pane
                * This must be done after hiding unusable functions. The position is dependable on them being visible or not
                */
                var pane = 6;
                // The controls go on the last wizard pane: 7 when automatic posting is supported,
                // otherwise 6. EventItem checks the same pane numbers.
                if (SboVersion.IsDunningWizardAutomaticPostingSupported())
                {
                    pane = 7; 
                }

                var executeAndDoAction = eventForm.OptionBtns.AddToPane(pane, OptionBtns.ExecuteAndDoAction, Translation.Execute_and, Userdatasource.ExecuteAndDoAction, string.Empty);
                var dunningAction = eventForm.ComboBoxes.AddToPane(pane, Combobox.Action, true, Userdatasource.Action,220);
                dunningAction.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                // Combo keys are the ReportEvent values written as invariant-culture numbers, plus
                // DoNothing, so HandleExecuteAction can convert the selected value back to a
                // ReportEvent.
                var actions = new Dictionary<string, string>
                {
                    {
                        DoNothing,
                        Translation.DoNothing
                    },
                    {
                        Convert.ToInt32(ReportEvent.EmailButton).ToString(CultureInfo.InvariantCulture),
                        SBO.QuariFen.LRF.SboTranslation.Email
                    },
                    {
                        Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(CultureInfo.InvariantCulture),
                        Translation.PrintPreview
                    },
                    {
                        Convert.ToInt32(ReportEvent.PrintButton).ToString(CultureInfo.InvariantCulture),
                        SBO.QuariFen.LRF.SboTranslation.Print
                    },
                    {
                        Convert.ToInt32(ReportEvent.PdfButton).ToString(CultureInfo.InvariantCulture),
                        Translation.SaveAsFile
                    }
                };
                dunningAction.SetValidValues(actions);
                // The combo starts on the default action taken from the base configuration.
                dunningAction.SelectByValue((int)BaseConfigurationController.GetBaseConfiguration().DefaultDunningWizardyAction);

                executeAndDoAction.PlaceBelow(eventForm.Items["76"]);
                dunningAction.PlaceRightTo(executeAndDoAction);
                
                // Matrix with status
                var matrix10 = eventForm.Matrixes["10"];
                matrix10.Columns["4"].Visible = false; // Hide old status
                // The original status column is hidden, and a combo column bound to DunningStatus
                // takes its place; its valid values cover every code SetupMatrixStatus writes.
                var newColumn = matrix10.Columns.AddComboBox(Matrix.Columns.DunningStatus, Translation.Status, 300,
                    false, true, Userdatasource.DunningStatus);
                // The "BOY_O" and "BOY_E" prefixes map to the same texts, so codes built from
                // status "O" or "E" with the same action are shown alike.
                var statuses = new Dictionary<string, string>
                {
                    {
                        SapSavedParameters,
                        Translation.SavedParameters
                    },
                    {
                        SapRecommended,
                        Translation.RecommendedWizard
                    },
                    {
                        SapExecutedAndPrinted,
                        Translation.ExecutedAndPrintedWizard
                    },
                    {
                        ElderixExecuted,
                        Translation.Executed
                    },
                    {
                        ElderixPartiallyExecuted,
                        Translation.PartiallyExecuted
                    },
                    {
                        "BOY_O" + Convert.ToInt32(ReportEvent.EmailButton),
                        Translation.ExecutedAndEmailed
                    },
                    {
                        "BOY_O" + Convert.ToInt32(ReportEvent.PrintPreviewButton),
                        Translation.ExecutedAndPrintPreviewed
                    },
                    {
                        "BOY_O" + Convert.ToInt32(ReportEvent.PrintButton),
                        Translation.ExecutedAndPrinted
                    },
                    {
                        "BOY_O" + Convert.ToInt32(ReportEvent.PdfButton),
                        Translation.ExecutedAndSaved
                    },
                    {
                        "BOY_E" + Convert.ToInt32(ReportEvent.EmailButton),
                        Translation.ExecutedAndEmailed
                    },
                    {
                        "BOY_E" + Convert.ToInt32(ReportEvent.PrintPreviewButton),
                        Translation.ExecutedAndPrintPreviewed
                    },
                    {
                        "BOY_E" + Convert.ToInt32(ReportEvent.PrintButton),
                        Translation.ExecutedAndPrinted
                    },
                    {
                        "BOY_E" + Convert.ToInt32(ReportEvent.PdfButton),
                        Translation.ExecutedAndSaved
                    }
                };
                newColumn.SetValidValues(statuses);
            }
        }

        /// <summary>
        /// Id of the added status column, used by DesignForm and SetupMatrixStatus.
        /// </summary>
        private struct Matrix
        {
            public struct Columns
            {
                public const string DunningStatus = "BOY_5";
            }
        }
    }
}
