/*
 * An exception type whose only constructor takes no message.
 */
namespace alsaNia.Shared.Model
{
    using System;

    public class NoCreditCardConnectedException : Exception
    {
        public NoCreditCardConnectedException()
        {
        }
    }
}
