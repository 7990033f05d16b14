/*
 * Stores a uid string and a timeout in seconds, and records the local clock at construction so
 * IsTimedOut can later tell whether that much time has passed.
 */
using System;

namespace UniversalFunctions.Functions.Macro.Model
{
    public class AutoPressNextPopupInstance
    {
        private readonly DateTime _timestamp;

        public AutoPressNextPopupInstance(int timeoutInSeconds, string itemUidToPress)
        {
            _timestamp = DateTime.Now;
            TimeoutInSeconds = timeoutInSeconds;
            ItemUidToPress = itemUidToPress;
        }

        private int TimeoutInSeconds { get; set; }
        public string ItemUidToPress { get; private set; }

        public bool IsTimedOut
        {
            // The test is strictly greater: with a timeout of 5, the instance counts as timed out
            // only after more than 5 seconds.
            get { return (DateTime.Now - _timestamp).TotalSeconds > TimeoutInSeconds; }
        }
    }
}
