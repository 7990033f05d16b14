namespace MetaDataMassRemover.Model
{
    /// <summary>
    /// A user-defined object as a list row with its type as text; Delete marks it for removal.
    /// </summary>
    public class UdoViewModel
    {
        public UdoViewModel(bool delete, string code, string name, string tableName, string type)
        {
            Delete = delete;
            Code = code;
            Name = name;
            TableName = tableName;
            Type = type;
        }

        public bool Delete { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string TableName { get; set; }
        public string Type { get; set; }
    }
}
