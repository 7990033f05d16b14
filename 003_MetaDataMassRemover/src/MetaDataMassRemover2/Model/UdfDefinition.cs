/*
 * Holds one record of the "CUFD" table: the class attribute names that table, each property's
 * attribute names its column, and either constructor builds an instance.
 */
using SBO;

namespace MetaDataMassRemover2.Model
{
    [B1Table("CUFD")]
    public class UdfDefinition : IB1Object
    {
        [B1Field("TableID")]
        public string TableId
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the string keys, FieldId is an int, so it always holds a number and is zero
        /// unless set.
        /// </summary>
        [B1Field("FieldID")]
        public int FieldId
        {
            get;
            set;
        }

        [B1Field("AliasID")]
        public string AliasId
        {
            get;
            set;
        }

        [B1Field("Descr")]
        public string Description
        {
            get;
            set;
        }

        [B1Field("RelUDO")]
        public string RelatedUdo
        {
            get;
            set;
        }

        [B1Field("RField")]
        public int RelatedField
        {
            get;
            set;
        }

        [B1Field("RTable")]
        public string RelatedTable
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves every string property null and both int properties zero.
        /// </summary>
        public UdfDefinition ()
        {
        }

        /// <summary>
        /// Copies each argument into its property unchecked, so null or empty strings are stored as
        /// given.
        /// </summary>
        public UdfDefinition (string tableId, int fieldId, string aliasId, string description, string relatedUdo, int relatedField, string relatedTable)
        {
            TableId = tableId;
            FieldId = fieldId;
            AliasId = aliasId;
            Description = description;
            RelatedUdo = relatedUdo;
            RelatedField = relatedField;
            RelatedTable = relatedTable;
        }
    }
}
