using System;

namespace SBO
{
    /// <summary>
    /// Base of the property attributes that bind a property to a column (Uid).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public abstract class B1PropertyIdentifier : Attribute
    {
        protected B1PropertyIdentifier(B1PropertyIdentifierType identifierType, string uid)
        {
            IdentifierType = identifierType;
            Uid = uid;
        }

        public B1PropertyIdentifierType IdentifierType { get; private set; }

        /// <summary>The column the property is bound to.</summary>
        public string Uid { get; private set; }

        /// <summary>
        /// When the property holds this value, writers leave the column untouched. Null means
        /// every value is written.
        /// </summary>
        public object DoNotSetIfThisValue { get; set; }
    }
}
