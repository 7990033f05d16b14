/*
 * Reads each row of the configuration form's grid data table BOY_A2_01 back into an object. Its
 * column ids match ConfigurationForm.DataTable.ReadOnly.Column, except that the description column
 * BOY_A2_01b is not mapped, and the form type is not part of the row.
 */
using SBO;
using SBO.UI.FormItems;
using Shared.Model;

namespace ReadOnly.Model {
    [B1Data("BOY_A2_01")]
    public class ConfigViewModel : IB1Object {
        [B1DataColumn("BOY_A2_01a")]
        public string ItemUid { get; private set; }

        [B1DataColumn("BOY_A2_01c")]
        public bool AddMode { get; private set; }

        [B1DataColumn("BOY_A2_01d")]
        public bool OkMode { get; private set; }

        [B1DataColumn("BOY_A2_01e")]
        public bool FindMode { get; private set; }

        [B1DataColumn("BOY_A2_01f")]
        public string Users { get; private set; }

        [B1DataColumn("BOY_A2_01g")]
        public UserSetting UserSetting { get; private set; }

        [B1DataColumn("BOY_A2_01h")]
        public string Category { get; private set; }
    }
}
