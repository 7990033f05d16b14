/*
 * Binds a property row to the columns of the form data table BOY_DT1, as the on-screen counterpart
 * of PropertySource.
 */
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;

using SBO;

namespace MasterDataManager.DataManagerSchedules.Model
{
    [B1Data("BOY_DT1")]
    public class PropertyViewModel : IB1Object
    {
        [B1DataColumn("BOY_DT1C")]
        public string Value { get; private set; }

        [B1DataColumn("BOY_DT1B")]
        public string Name { get; private set; }

        [B1DataColumn("BOY_DT1A")]
        public bool Active { get; private set; }

        /// <summary>
        /// The parameters run value, name, active, the reverse of PropertySource's constructor, so
        /// take care when converting between the two.
        /// </summary>
        public PropertyViewModel(string value, string name, bool active)
        {
            this.Value = value;
            this.Name = name;
            this.Active = active;
        }

        public PropertyViewModel()
        {
        }
    }
}
