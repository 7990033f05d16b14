namespace SBO.DI.BusinessObjectGenerators.Common
{
    using System.Reflection;

    /// <summary>
    /// One decorated property of a business object class together with the field it maps to.
    /// </summary>
    internal interface IB1BusinessObjectPropertyMap
    {
        PropertyInfo PropertyInfo { get; }

        B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; }

        string UdfUid { get; }

        B1ValueType ValueType { get; }

        int TypeAsInteger { get; }

        bool Validate { get; }
    }
}
