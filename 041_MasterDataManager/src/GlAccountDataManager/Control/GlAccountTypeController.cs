/*
 * Builds the GL account types offered for selection, keyed by the integer value of three
 * BoAccountTypes members and mapped to translated labels.
 */
namespace MasterDataManager.GlAccountDataManager.Control
{
    using MasterDataManager.LRF;
    using SAPbobsCOM;
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public static class GlAccountTypeController
    {
        public static Dictionary<string, string> ValidValues()
        {
            Dictionary<string, string> strs = new Dictionary<string, string>();
            // Invariant culture keeps each key a plain digit string that does not depend on the
            // user's locale.
            strs.Add(Convert.ToInt32(BoAccountTypes.at_Revenues).ToString(CultureInfo.InvariantCulture), Translation.Sales);
            strs.Add(Convert.ToInt32(BoAccountTypes.at_Expenses).ToString(CultureInfo.InvariantCulture), Translation.Expenditure);
            strs.Add(Convert.ToInt32(BoAccountTypes.at_Other).ToString(CultureInfo.InvariantCulture), Translation.Other);
            return strs;
        }
    }
}
