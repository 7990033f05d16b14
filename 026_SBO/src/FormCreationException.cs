/*
 * Serializable exception holding only the message passed to its single constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SBO
{
    [Serializable]
    public class FormCreationException : Exception
    {
        public FormCreationException(string message)
            : base(message)
        {
        }
    }
}
