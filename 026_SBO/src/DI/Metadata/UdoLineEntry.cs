namespace SBO.DI.Metadata
{
    /// <summary>
    /// Single row in UDO document.
    /// </summary>
    [B1Table("UDO1")]
    public class UdoLineEntry : IB1Object
    {
        /// <summary>
        /// UDO code.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Table name, where records are stored.
        /// </summary>
        [B1Field("TableName")]
        public string TableName { get; set; }

        /// <summary>
        /// Table name, where logged records are stored.
        /// </summary>
        [B1Field("LogName")]
        public string LogName { get; set; }
    }
}
