/*
 * Maps OCQG rows: the GroupName column becomes Name and GroupCode becomes Code.
 */
using SBO;

namespace DefaultData.Model {
    [B1Table("OCQG")]
    public class BpProperties : IB1Object {
        #region Properties 

        [B1Field("GroupName")]
        public string Name { get; set; }

        [B1Field("GroupCode")]
        public int Code { get; set; }

        #endregion
    }
}
