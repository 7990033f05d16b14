/*
 * Intercepts key-down events on a fixed set of document and journal form types. When the pressed
 * character is 13, the item is not an extended edit, the form is not in find mode and the modifier
 * value is not 4096, it activates menu entry "5902" if that entry is enabled and stops the event.
 * HandleItemEvent passes every event to a journal branch and a document branch, and each branch is
 * gated by its own config flag. Minus-prefixed form types are redirected through the sidebar's
 * parent form before the same menu entry is activated. SetupEventFilter requests the key-down
 * events under the same two flags.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;

namespace Toolbox.Functions
{
    public class GoToLastLine : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// Lazily created single instance, built on the first read of Instance; Lazy&lt;T&gt; with
        /// its default mode creates it only once even under concurrent first access.
        /// </summary>
        private static readonly Lazy<GoToLastLine> Lazy = new Lazy<GoToLastLine>(() => new GoToLastLine());

        public static GoToLastLine Instance
        {
            get { return Lazy.Value; }
        }

        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain the handler.
        /// </summary>
        private GoToLastLine()
        {
        }

        #region IFunctionItemEvent Members

        /// <summary>
        /// Both flags are checked independently, so one event can be offered to both branches. The
        /// journal cases (392, 390 and their minus forms) and the document cases do not overlap, so
        /// at most one branch acts on a given event.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Model.Config config)
        {
            if (config.Financials.UseEnterGotoLastLine)
            {
                GoToLastLineOnJournalEntry(pVal, eventForm);
            }

            if (config.Documents.UseEnterGoToLastLine)
            {
                GoToLastLineOnDocuments(pVal, eventForm);
            }
        }

        /// <summary>
        /// Positive form types act on the form itself. Minus-prefixed form types act on the
        /// sidebar's parent form.
        /// </summary>
        private void GoToLastLineOnDocuments(B1ItemEvent pVal, B1Form eventForm)
        {
            switch (pVal.FormTypeEx)
            {
                case "65213":
                case "65214":
                case "720":
                case "721":
                case "149":
                case "60091":
                case "65300":
                case "65308":
                case "140":
                case "139":
                case "180":
                case "179":
                case "133":
                case "60090":
                case "60092":
                case "65309":
                case "65301":
                case "141":
                case "540000988":
                case "142":
                case "181":
                case "182":
                case "143":
                    // Only the before-action phase is handled, because clearing BubbleEvent there
                    // stops the default key handling. Item "BOY_97_4" is excluded only on document
                    // forms.
                    if (pVal.EventType == BoEventTypes.et_KEY_DOWN
                        && pVal.BeforeAction
                        && pVal.ItemUID != "BOY_97_4"
                        && pVal.CharPressed == 13
                        && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT
                        && !pVal.IsFormModeFind
                        && (int)pVal.Modifiers != 4096)
                    {
                        // Failures while looking up or activating the menu entry are reported to
                        // the status bar and the log instead of leaving the event handler.
                        try
                        {
                            var addRow = B1MenuItem.GetMenuItem("5902");

                            if (addRow.Enabled)
                            {
                                addRow.Activate();
                            }
                        }
                        catch (Exception ex)
                        {
                            string error = SboTranslation.CouldNotGoToLastLine + ": " + ex.Message;
                            Notification.StatusbarWarning(error);

                            Log.WriteDefaultLogEntry(error);
                        }

                        // This runs after the try/catch, so the key press is swallowed even when
                        // the menu entry was disabled or activation threw.
                        pVal.BubbleEvent = false;

                        // Returning here skips the break. There is nothing after the switch, so
                        // the effect is the same as the break.
                        return;
                    }

                    break;

                // UDFs
                case "-65213":
                case "-65214":
                case "-720":
                case "-721":
                case "-149":
                case "-60091":
                case "-65300":
                case "-65308":
                case "-140":
                case "-139":
                case "-180":
                case "-179":
                case "-133":
                case "-60090":
                case "-60092":
                case "-65309":
                case "-65301":
                case "-141":
                case "-540000988":
                case "-142":
                case "-181":
                case "-182":
                case "-143":
                    // These are the same conditions as the positive cases, but BubbleEvent is
                    // cleared only inside GoToLastLineFromUdfSidebar and only when its steps
                    // succeed.
                    if (pVal.EventType == BoEventTypes.et_KEY_DOWN
                        && pVal.BeforeAction
                        && pVal.ItemUID != "BOY_97_4"
                        && pVal.CharPressed == 13
                        && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT
                        && !pVal.IsFormModeFind
                        && (int)pVal.Modifiers != 4096)
                    {
                        GoToLastLineFromUdfSidebar(pVal, eventForm);
                    }

                    break;
            }
        }

        /// <summary>
        /// If no parent form is found, or the parent form has no enabled, visible plain edit item,
        /// the method returns without touching BubbleEvent, so the key press proceeds normally.
        /// </summary>
        private void GoToLastLineFromUdfSidebar(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Form parentForm = B1Form.GetParentFormToSidebar(eventForm.UniqueID);

            if (parentForm != null)
            {
                // The first matching item is taken in the order GetAllItems returns. Extended
                // edits are excluded because only it_EDIT qualifies.
                var item = XmlItemController.GetAllItems(parentForm)
                                            .FirstOrDefault(x => x.Type == BoFormItemTypes.it_EDIT &&
                                                                 x.Enabled &&
                                                                 x.Visible);
                
                if (item != null)
                {
                    try
                    {
                        // The parent form is frozen while it is selected and focused. The finally
                        // block unfreezes it whether or not a step throws.
                        parentForm.Freeze();
                        parentForm.Select();

                        // Focus is placed on the chosen item of the parent form before the menu
                        // entry is activated, so the activation follows the Select and Focus calls
                        // on that form.
                        parentForm.Items[item.UniqueId].Focus();

                        var addRow = B1MenuItem.GetMenuItem("5902");

                        if (addRow.Enabled)
                        {
                            addRow.Activate();
                        }

                        // If any earlier step throws, this line is skipped and the original key
                        // event continues to bubble.
                        pVal.BubbleEvent = false;
                    }
                    catch (Exception ex)
                    {
                        string error = "Unable to go to last line from UDF sidebar: " + ex.Message;
                        Notification.StatusbarWarning(error);

                        Log.WriteDefaultLogEntry(error);
                    }
                    finally
                    {
                        parentForm.UnFreeze();
                    }
                }
            }
        }

        /// <summary>
        /// This branch has no try/catch, so an exception from the menu lookup or activation
        /// propagates to the caller. Unlike the document branch, it applies no item exclusion.
        /// </summary>
        private void GoToLastLineOnJournalEntry(B1ItemEvent pVal, B1Form eventForm)
        {
            switch (pVal.FormTypeEx)
            {
                case "392":
                case "390":
                    if (pVal.EventType == BoEventTypes.et_KEY_DOWN
                        && pVal.BeforeAction
                        && pVal.CharPressed == 13
                        && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT
                        && !pVal.IsFormModeFind
                        && (int)pVal.Modifiers != 4096)
                    {
                        var addRow = B1MenuItem.GetMenuItem("5902");

                        if (addRow.Enabled)
                        {
                            addRow.Activate();
                        }

                        pVal.BubbleEvent = false;

                        return;
                    }

                    break;

                case "-392":
                case "-390":
                    if (pVal.EventType == BoEventTypes.et_KEY_DOWN
                        && pVal.BeforeAction
                        && pVal.CharPressed == 13
                        && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT
                        && !pVal.IsFormModeFind
                        && (int)pVal.Modifiers != 4096)
                    {
                        GoToLastLineFromUdfSidebar(pVal, eventForm);
                    }

                    break;
            }
        }

        /// <summary>
        /// Registration follows the same two config flags HandleItemEvent checks, so a disabled
        /// flag adds no key-down registration for its form types.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Model.Config config)
        {
            // This one list holds both plain and minus-prefixed form types. Some values appear
            // more than once.
            if (config.Documents.UseEnterGoToLastLine)
            {
                // KEY DOWN
                eventFilter.Add(BoEventTypes.et_KEY_DOWN, 
                                new[]
                                {
                                    "65213",
                                    "65214",
                                    "720",
                                    "721",
                                    "149",
                                    "60091",
                                    "65300",
                                    "65308",
                                    "140",
                                    "139",
                                    "180",
                                    "179",
                                    "133",
                                    "60090",
                                    "65300",
                                    "65308",
                                    "60092",
                                    "65309",
                                    "65301",
                                    "141",
                                    "540000988",
                                    "142",
                                    "181",
                                    "182",
                                    "143",
                                    "65301",
                                    "65309",
                                    "-149",
                                    "-60091",
                                    "-65300",
                                    "-65308",
                                    "-140",
                                    "-139",
                                    "-180",
                                    "-179",
                                    "-133",
                                    "-60090",
                                    "-65300",
                                    "-65308",
                                    "-60092",
                                    "-65309",
                                    "-65301",
                                    "-141",
                                    "-540000988",
                                    "-142",
                                    "-181",
                                    "-182",
                                    "-143",
                                    "-392",
                                    "-390",
                                    "-85",
                                    "-65213",
                                    "-65214",
                                    "-720",
                                    "-721",
                                    "-65301",
                                    "-65309"
                                });
            }

            // Only the plain journal form types are added under the financials flag.
            if (config.Financials.UseEnterGotoLastLine)
            {
                eventFilter.Add(BoEventTypes.et_KEY_DOWN, new[] { "392", "390" });
            }
        }

        #endregion
    }
}
