namespace SBO.DataAccess
{
    /// <summary>Writes IB1Object rows to the user table named by the object's B1Table.</summary>
    public interface IDataLayerUserTable
    {
        /// <summary>Adds the row and returns its code.</summary>
        string AddRecord(IB1Object @object, UserTableAddOption option = UserTableAddOption.Default);

        void AddRecordIfItDoesNotExist(IB1Object @object);

        void UpdateRecord(IB1Object @object);

        void RemoveRecord(IB1Object @object);
    }
}
