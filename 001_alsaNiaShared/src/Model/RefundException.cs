/*
 * Exception for refund failures; the message is passed straight to the base Exception.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class RefundException:Exception
    {
        public RefundException(string message):base(message)
        {
            
        }
    }
}
