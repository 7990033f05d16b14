/*
 * Maps one UDF line of a schedule, a row of @BOY_81_DMSU linked to its header by DocEntry. Alias
 * is the key that RemoveUdfLines matches on.
 */
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;

using SBO.DI;
using SBO;

namespace MasterDataManager.DataManagerSchedules.Model
{
    [B1Table("@BOY_81_DMSU")]
    public class UdfSource : IB1Object
    {
        #region Properties

        [B1Field("DocEntry")]
        public int DocEntry { get; private set; }

        [B1Field("LineId")]
        public int LineId { get; private set; }

        /// <summary>
        /// Alias, Value and Active have public setters, unlike DocEntry and LineId and unlike
        /// PropertySource, so lines can be edited in place.
        /// </summary>
        [B1Field("U_BOY_ALIAS")]
        public string Alias { get; set; }

        [B1Field("U_BOY_VAL")]
        public string Value { get; set; }

        [B1Field("U_BOY_ACT")]
        public bool Active { get; set; }

        #endregion

        public UdfSource(string alias, string value, bool active)
        {
            this.Alias = alias;
            this.Value = value;
            this.Active = active;
        }

        public UdfSource()
        {
        }
    }
}
