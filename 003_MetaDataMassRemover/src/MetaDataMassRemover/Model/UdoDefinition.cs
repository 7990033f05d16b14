using SAPbobsCOM;
using SBO;

namespace MetaDataMassRemover.Model
{
    /// <summary>
    /// One row of the OUDO metadata table (user-defined objects).
    /// </summary>
    [B1Table("OUDO")]
    public class UdoDefinition : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("TableName")]
        public string TableName { get; set; }

        [B1Field("TYPE")]
        public BoUDOObjType Type { get; set; }
    }
}
