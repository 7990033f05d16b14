using SBO.UI;

namespace B1Print.Control
{
    /// <summary>Learns, from an open custom window, which field of its table each bound item shows.</summary>
    public static class UiInformationFromFieldMapperController
    {
        /// <summary>
        /// Records every edit text, combo box and check box of the window that is bound to the custom
        /// table (with or without its leading '@').
        /// </summary>
        public static void MapForm(B1Form eventForm, string customTable)
        {
            string table = (customTable ?? string.Empty).TrimStart('@');
            for (int i = 0; i < eventForm.Items.Count; i++)
            {
                var item = eventForm.Items[i].InnerItem;
                SAPbouiCOM.DataBind dataBind = null;
                var specific = item.Specific;
                if (specific is SAPbouiCOM.EditText) dataBind = ((SAPbouiCOM.EditText)specific).DataBind;
                else if (specific is SAPbouiCOM.ComboBox) dataBind = ((SAPbouiCOM.ComboBox)specific).DataBind;
                else if (specific is SAPbouiCOM.CheckBox) dataBind = ((SAPbouiCOM.CheckBox)specific).DataBind;

                if (dataBind != null && dataBind.DataBound && string.Equals((dataBind.TableName ?? string.Empty).TrimStart('@'), table, System.StringComparison.OrdinalIgnoreCase))
                {
                    UiInformationFromFieldController.Store(eventForm.TypeEx, item.UniqueID, customTable, dataBind.Alias);
                }
            }
        }
    }
}
