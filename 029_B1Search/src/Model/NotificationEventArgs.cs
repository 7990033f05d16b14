/*
 * Event arguments that carry a notification message and its NotificationType, both fixed at
 * construction and read-only outside the class.
 */
using System;

namespace B1Search.Model
{
	public class NotificationEventArgs : EventArgs
	{
		#region Construnctors

		public NotificationEventArgs(string message, NotificationType type)
		{
			Message = message;
			Type = type;
		}
		#endregion

		#region Public Properties

		public string Message { get; private set; }

		public NotificationType Type { get; private set; }
		#endregion
	}
}
