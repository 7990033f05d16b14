/*
 * Maps one property line of a schedule, a row of @BOY_81_DMSP tied to its header by DocEntry and
 * numbered by LineId.
 */
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;

using SBO.DI;
using SBO;

namespace MasterDataManager.DataManagerSchedules.Model
{
    [B1Table("@BOY_81_DMSP")]
    public class PropertySource : IB1Object
    {
        [B1Field("DocEntry")]
        public int DocEntry { get; private set; }

        [B1Field("LineId")]
        public int LineId { get; private set; }

        [B1Field("U_BOY_ACT")]
        public bool Active { get; private set; }

        [B1Field("U_BOY_PROPN")]
        public string PropertyName { get; private set; }

        [B1Field("U_BOY_VAL")]
        public string Value { get; private set; }

        /// <summary>
        /// Sets only Active, PropertyName and Value, so DocEntry and LineId stay 0 on an instance
        /// built here.
        /// </summary>
        public PropertySource(bool active, string propertyName, string value)
        {
            this.Active = active;
            this.PropertyName = propertyName;
            this.Value = value;
        }

        /// <summary>
        /// Allows creation with no arguments, leaving every property at its default.
        /// </summary>
        public PropertySource()
        {
        }
    }
}
