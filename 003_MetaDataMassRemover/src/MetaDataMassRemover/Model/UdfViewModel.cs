/*
 * Holds one user-defined field's metadata for display; the constructor copies every argument
 * unchanged into a settable property, so Delete and the other values can still be changed after
 * the row is built.
 */
namespace MetaDataMassRemover.Model
{
    /// <summary>
    /// A user-defined field as a list row, labelled with the module of its table; Delete marks it
    /// for removal.
    /// </summary>
    public class UdfViewModel
    {
        /// <summary>
        /// Arguments map one-to-one, in the same order, to the properties below; nothing is checked
        /// or defaulted, so null strings stay null.
        /// </summary>
        public UdfViewModel(bool delete, string aliasId, string description, string tableId, int fieldId,
                            string relatedUdo, int relatedField, string relatedTable, string module)
        {
            Delete = delete;
            AliasId = aliasId;
            Description = description;
            TableId = tableId;
            FieldId = fieldId;
            RelatedUdo = relatedUdo;
            RelatedField = relatedField;
            RelatedTable = relatedTable;
            Module = module;
        }

        public bool Delete { get; set; }
        public string AliasId { get; set; }
        public string Description { get; set; }
        public string TableId { get; set; }
        public int FieldId { get; set; }
        public string RelatedUdo { get; set; }
        public int RelatedField { get; set; }
        public string RelatedTable { get; set; }
        public string Module { get; set; }
    }
}
