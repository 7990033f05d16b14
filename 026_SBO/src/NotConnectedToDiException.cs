/*
 * Exception with a fixed message reporting that DI is not connected.
 */
using System;

namespace SBO
{
    public class NotConnectedToDiException : Exception
    {
        public NotConnectedToDiException()
            : base("No connected to DI")
        {
        }
    }
}
