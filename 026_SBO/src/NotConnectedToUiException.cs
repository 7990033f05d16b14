/*
 * Exception with a fixed message reporting that UI is not connected.
 */
using System;

namespace SBO
{    
    public class NotConnectedToUiException : Exception
    {
        public NotConnectedToUiException()
            : base("No connected to UI")
        {
        }
    }
}
