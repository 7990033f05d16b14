/*
 * Abstract base for the providers' user table writers; it adds no behaviour, and AddRecord's
 * option defaults to UserTableAddOption.Default.
 */
namespace SBO.DataAccess
{
    /// <summary>Base of the providers' user table writers.</summary>
    public abstract class DataLayerUserTable : IDataLayerUserTable
    {
        public abstract string AddRecord(IB1Object @object, UserTableAddOption option = UserTableAddOption.Default);

        public abstract void AddRecordIfItDoesNotExist(IB1Object @object);

        public abstract void UpdateRecord(IB1Object @object);

        public abstract void RemoveRecord(IB1Object @object);
    }
}
