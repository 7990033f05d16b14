using System;

namespace Elderix.MailChimpAPI
{
    /// <summary>
    /// Exception class for MailChimp calls
    /// </summary>
    public class MailChimpException : Exception
    {
        /// <summary>
        /// Create a new MailChimpException
        /// </summary>
        /// <param name="message">Exception message</param>
        public MailChimpException(string message) : base(message)
        { }
    }
}
