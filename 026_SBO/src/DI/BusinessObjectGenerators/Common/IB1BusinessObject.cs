namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Marks a class whose properties, decorated with B1BusinessObjectProperty attributes, a
    /// generator writes into a DI business object and a validator checks.
    /// </summary>
    public interface IB1BusinessObject
    {
    }
}
