using System;

namespace Elderix.Utilities
{
    /// <summary>
    /// Notifications a worker sends to whoever shows them (status bar, message box, log).
    /// </summary>
    public static class EventHelper
    {
        public enum NotificationType
        {
            Success = 1,
            Warning = 2,
            Error = 3,
            Clear = 4,
            ClearProgress = Clear,
            MessageBox = 5,
            Debug = 6,
            Info = 7
        }

        public delegate void NotifyDelegate(object sender, NotifyEventArgs e);

        /// <summary>A worker that raises notifications for its caller to show.</summary>
        public interface INotificationSender
        {
            event NotifyDelegate Notify;
        }

        public class NotifyEventArgs : EventArgs
        {
            public NotifyEventArgs(string message, NotificationType type)
            {
                Message = message;
                Type = type;
            }

            public string Message { get; private set; }

            public NotificationType Type { get; private set; }
        }
    }
}
