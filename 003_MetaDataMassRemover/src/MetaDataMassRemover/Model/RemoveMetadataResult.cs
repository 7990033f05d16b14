/*
 * Plain data holder for one removal outcome. The constructor fills all six properties, which stay
 * settable afterwards.
 */
namespace MetaDataMassRemover.Model
{
    /// <summary>
    /// The outcome of one removal: an empty Message means it succeeded.
    /// </summary>
    public class RemoveMetadataResult
    {
        /// <summary>
        /// Each argument goes into the property of the same name without checks, so null strings
        /// are stored as given.
        /// </summary>
        public RemoveMetadataResult(string id, string description, string type, string message, int fieldId, string tableName)
        {
            Id = id;
            Description = description;
            Type = type;
            Message = message;
            FieldId = fieldId;
            TableName = tableName;
        }

        public string Id { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public string Message { get; set; }
        public int FieldId { get; set; }
        public string TableName { get; set; }
    }
}
