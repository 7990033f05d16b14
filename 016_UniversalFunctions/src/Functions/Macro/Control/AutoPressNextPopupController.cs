/*
 * Lets a macro queue automatic clicks for popups that open later. HandleCommand parses a command
 * and enqueues one pending instance. HandleEvent, fed with a popup form, dequeues the oldest live
 * instance and clicks that instance's item on the form. Both methods share one static queue that
 * is consumed first in, first out, one entry per event, so a command must run before the popup it
 * targets arrives; ResetEventCounter drops whatever is still pending.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Functions.Macro.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class AutoPressNextPopupController
    {
        /// <summary>
        /// Static and shared by every caller; entries stay until HandleEvent consumes them or
        /// ResetEventCounter clears them.
        /// </summary>
        private static readonly Queue<AutoPressNextPopupInstance> Queue = new Queue<AutoPressNextPopupInstance>();
        
        public static void HandleCommand(string arguments)
        {
            const string defaultTimeToWaitInSeconds = "5";
            string controlUid = string.Empty;
            string timeToWaitInSeconds = defaultTimeToWaitInSeconds;
            // Accepts "uid" or "uid|seconds"; with three or more parts neither case matches and
            // controlUid stays empty.
            string[] argumentSplit = arguments.Trim().Split('|');
            switch (argumentSplit.Length)
            {
                case 1:
                    controlUid = argumentSplit[0];
                    break;
                case 2:
                    controlUid = argumentSplit[0];
                    timeToWaitInSeconds = argumentSplit[1];
                    break;
            }

            string itemUid, originalValue, colUid, colType, row;
            DynamicItemData.GetItemColumnAndTypeByKeyword(controlUid, out originalValue, out itemUid,
                out colUid, out colType, out row);
            // Throws if the wait part is not an integer, e.g. "btn|abc"; "btn" alone waits the
            // default 5.
            int seconds = System.Convert.ToInt32(timeToWaitInSeconds);

            Queue.Enqueue(new AutoPressNextPopupInstance(seconds,itemUid));
        }

        public static void HandleEvent(B1Form eventForm)
        {
            if (Queue.Count > 0)
            {
                AutoPressNextPopupInstance popupInstance = Queue.Dequeue();

                // A timed-out entry is discarded and the recursion tries the next one, until a
                // live entry is used or the queue is empty.
                if (!popupInstance.IsTimedOut)
                {
                    string itemUidToPress = popupInstance.ItemUidToPress;
                    if (string.IsNullOrEmpty(itemUidToPress))
                    {
                        // An empty item uid falls back to the form's default button.
                        itemUidToPress = eventForm.DefButton;
                    }
                    if (string.IsNullOrEmpty(itemUidToPress))
                    {
                        Notification.StatusbarWarning(
                            LRF.Translation.CouldNotAutopressThisPopupSinceTheItemToPressWasNotDefinedAndThereIsNoDefaultItemPleaseProvideTheConfigurationWithTheItemUidYouWishToPress);
                        return;
                    }
                    eventForm.Items[itemUidToPress].Click();
                }
                else
                {
                    HandleEvent(eventForm);
                }
            }
        }

        public static void ResetEventCounter()
        {
            Queue.Clear();   
        }
    }
}
