using SBO;

namespace MetaDataMassRemover.Model
{
    /// <summary>
    /// One column of a user-defined key (UKD1: table, key id and the column alias it covers).
    /// </summary>
    [B1Table("UKD1")]
    public class UdkDefinition : IB1Object
    {
        [B1Field("TableName")]
        public string TableName { get; set; }

        [B1Field("KeyId")]
        public int KeyId { get; set; }

        [B1Field("ColAlias")]
        public string ColAlias { get; set; }
    }
}
