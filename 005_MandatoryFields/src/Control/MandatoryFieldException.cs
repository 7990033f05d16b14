// Written for the build: the exception the check controller throws and catches was missing.
using System;

namespace MandatoryFields.Control
{
    /// <summary>
    /// A configured line could not be checked (missing item, column or data source).
    /// </summary>
    public class MandatoryFieldException : Exception
    {
        public MandatoryFieldException(string message) : base(message)
        {
        }
    }
}
