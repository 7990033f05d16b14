/*
 * Exception with a fixed message saying a null menu was passed.
 */
using System;

namespace SBO
{
    public class MenuNullException : Exception
    {
        public MenuNullException()
            : base("Menu with value null sent along") 
        {
        }
    }
}
