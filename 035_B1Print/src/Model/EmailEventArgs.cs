/*
 * Event arguments carrying the EmailSendType of an email event, fixed at construction.
 */
using System;

namespace B1Print.Model
{
    public class EmailEventArgs : EventArgs
    {
        public EmailEventArgs(EmailSendType emailType)
        {
            EmailType = emailType;
        }

        public EmailSendType EmailType { get; private set; }
    }
}
