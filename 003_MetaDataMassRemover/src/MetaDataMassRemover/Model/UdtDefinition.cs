using SBO;

namespace MetaDataMassRemover.Model
{
    /// <summary>
    /// One row of the OUTB metadata table (user-defined tables).
    /// </summary>
    [B1Table("OUTB")]
    public class UdtDefinition : IB1Object
    {
        [B1Field("TableName")]
        public string TableName { get; set; }

        [B1Field("Descr")]
        public string Description { get; set; }

        [B1Field("UsedInObj")]
        public string UsedInObject { get; set; }
    }
}
