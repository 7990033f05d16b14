using System;

namespace SBO
{
    /// <summary>
    /// Marks a property whose type has B1Field properties of its own, filled from the same row
    /// as the object holding it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class B1SubObject : Attribute
    {
    }
}
