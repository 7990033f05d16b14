namespace MetaDataMassRemover.Model
{
    /// <summary>
    /// A user-defined table as a list row; Delete marks it for removal.
    /// </summary>
    public class UdtViewModel
    {
        public UdtViewModel(bool delete, string tableName, string description, string usedInObject)
        {
            Delete = delete;
            TableName = tableName;
            Description = description;
            UsedInObject = usedInObject;
        }

        public bool Delete { get; set; }
        public string TableName { get; set; }
        public string Description { get; set; }
        public string UsedInObject { get; set; }
    }
}
