using SBO.UI;

namespace B1Print.Control
{
    /// <summary>Learns, from an open custom window, which field of its table each bound item shows.</summary>
    public static class UiInformationFromFieldMapperController
    {
        /// <summary>
        /// Records every edit text, combo box and check box of the window that is bound to the custom
        /// table (named with or without its leading '@', brackets or quotes, as it is written in SQL).
        /// </summary>
        public static void MapForm(B1Form eventForm, string customTable)
        {
            string table = BareTableName(customTable);
            for (int i = 0; i < eventForm.Items.Count; i++)
            {
                var item = eventForm.Items[i].InnerItem;
                SAPbouiCOM.DataBind dataBind = null;
                var specific = item.Specific;
                if (specific is SAPbouiCOM.EditText) dataBind = ((SAPbouiCOM.EditText)specific).DataBind;
                else if (specific is SAPbouiCOM.ComboBox) dataBind = ((SAPbouiCOM.ComboBox)specific).DataBind;
                else if (specific is SAPbouiCOM.CheckBox) dataBind = ((SAPbouiCOM.CheckBox)specific).DataBind;

                if (dataBind != null && dataBind.DataBound && string.Equals(BareTableName(dataBind.TableName), table, System.StringComparison.OrdinalIgnoreCase))
                {
                    UiInformationFromFieldController.Store(eventForm.TypeEx, item.UniqueID, customTable, dataBind.Alias);
                }
            }
        }

        /// <summary>The table's name without brackets, quotes and leading '@': "[@PROJ]" gives "PROJ".</summary>
        internal static string BareTableName(string table)
        {
            return (table ?? string.Empty).Trim('[', ']', '"').TrimStart('@');
        }
    }
}
