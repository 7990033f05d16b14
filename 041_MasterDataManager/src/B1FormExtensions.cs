// Written for the build: the tab user controls call Module's combo-box helpers as methods of the
// form (Form.PopulateComboBoxAsInteger(...)); these forward to them.
using System.Collections.Generic;
using SBO.UI;

namespace MasterDataManager
{
    internal static class B1FormExtensions
    {
        public static void PopulateComboBoxAsInteger(this B1Form f, string uid, Dictionary<string, string> dataToFillIn, bool onlyShowDescription = false)
        {
            Module.PopulateComboBoxAsInteger(f, uid, dataToFillIn, onlyShowDescription);
        }

        public static void PopulateComboBoxAsString(this B1Form f, string uid, Dictionary<string, string> dataToFillIn, bool onlyShowDescription = false)
        {
            Module.PopulateComboBoxAsString(f, uid, dataToFillIn, onlyShowDescription);
        }

        public static void PopulateComboBoxSpecialIgnoreYesNo(this B1Form f, string uid)
        {
            Module.PopulateComboBoxSpecialIgnoreYesNo(f, uid);
        }
    }
}
