/*
 * One row of the BOY_D1 form data table: group code, display name and active flag. Each is bound
 * by the column UID that PropertiesForm creates.
 */
using SBO;

namespace DefaultData.Model {

    [B1Data("BOY_D1")]
    public class PropertiesViewModel : IB1Object {

        #region Properties 

        [B1DataColumn("BOY_D1B")]
        public int GroupCode { get; private set; }

        [B1DataColumn("BOY_D1A")]
        public string Name { get; private set; }

        [B1DataColumn("BOY_D1C")]
        public bool Active { get; private set; }

        #endregion

        #region Constructors 

        public PropertiesViewModel(int groupCode, string name, bool active) {
            this.GroupCode = groupCode;
            this.Name = name;
            this.Active = active;
        }

        /// <summary>
        /// Parameterless constructor, leaving all three values at their defaults.
        /// </summary>
        public PropertiesViewModel() { }

        #endregion
    }
}
