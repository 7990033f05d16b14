using System;

namespace SBO
{
    /// <summary>
    /// Base of the class attributes that bind a class to a table, object or data table (Uid).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public abstract class B1ClassIdentifier : Attribute
    {
        protected B1ClassIdentifier(B1ClassIdentifierType identifierType, string uid)
        {
            IdentifierType = identifierType;
            Uid = uid;
        }

        public B1ClassIdentifierType IdentifierType { get; private set; }

        /// <summary>The table, object or data table name, as written in the attribute.</summary>
        public string Uid { get; private set; }
    }
}
