/*
 * Exception with a fixed message saying no running SAP Business One client was found.
 */
using System;

namespace SBO
{
    public class NoApplicationException : Exception
    {
        public NoApplicationException()
            : base("No running client application of SAP Business One found") 
        {
        }
    }
}
