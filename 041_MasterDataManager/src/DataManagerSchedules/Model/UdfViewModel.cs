/*
 * Binds a UDF row to the columns of the form data table BOY_DT2, as the on-screen counterpart of
 * UdfSource.
 */
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;

using SBO;

namespace MasterDataManager.DataManagerSchedules.Model
{
    [B1Data("BOY_DT2")]
    public class UdfViewModel : IB1Object
    {
        [B1DataColumn("BOY_DT2J")]
        public string Value { get; private set; }

        [B1DataColumn("BOY_DT2B")]
        public string Alias { get; private set; }

        [B1DataColumn("BOY_DT2I")]
        public bool Active { get; private set; }

        /// <summary>
        /// Takes value before alias, whereas UdfSource takes alias first, so match arguments by
        /// name when converting.
        /// </summary>
        public UdfViewModel(string value, string alias, bool active)
        {
            this.Value = value;
            this.Alias = alias;
            this.Active = active;
        }

        public UdfViewModel()
        {
        }
    }
}
