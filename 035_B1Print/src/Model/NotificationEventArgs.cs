using System;

namespace B1Print.Model
{
    /// <summary>
    /// Carries a notification text and its type to event subscribers; both are set once in the
    /// constructor.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of NotificationEventArgs
        /// </summary>
        /// <param name="message"></param>
        /// <param name="type"></param>
        public NotificationEventArgs(string message, NotificationType type)
        {
            Message = message;
            Type = type;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Message
        /// </summary>
        public String Message { get; private set; }

        /// <summary>
        /// Type
        /// </summary>
        public NotificationType Type { get; private set; }

        #endregion
    }
}
