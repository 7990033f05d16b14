/*
 * Maps OITG rows: ItmsGrpNam becomes Name and ItmsTypCod becomes Code, for listing item
 * properties.
 */
using SBO;

namespace DefaultData.Model {
    [B1Table("OITG")]
    public class ItemProperties : IB1Object {

        #region Properties 

        [B1Field("ItmsGrpNam")]
        public string Name { get; set; }

        [B1Field("ItmsTypCod")]
        public int Code { get; set; }

        #endregion
    }
}
