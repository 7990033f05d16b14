using SBO.DI;

namespace B1TimeTask.Model
{
    /// <summary>
    /// Interface for SAP objects that can be connected to a Time/Task
    /// </summary>
    public interface IConnectedObject
    {
        /// <summary>
        /// Id is a string so that objects of any type can supply their key.
        /// </summary>
        string Id { get; }
        string DisplayValue { get; }
        string ConnectedObjectType { get; }
        string CardCode { get; }
        string CardName { get; }
    }
}
