/*
 * Builds the gender choice list, keyed by the BoGenderTypes integer as a string. The "-999" entry
 * comes first and is labeled as leaving the field unchanged.
 */
using System;
using System.Collections.Generic;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public static class EmployeeGenderController
    {
        public static Dictionary<string, string> GetEmployeeGenderAsValidValues()
        {
            return new Dictionary<string, string>
                {
                    {(-999).ToString(), LRF.Translation.DoNotChangeThisField},
                    {Convert.ToInt32(SAPbobsCOM.BoGenderTypes.gt_Female).ToString(), LRF.Translation.Female},
                    {Convert.ToInt32(SAPbobsCOM.BoGenderTypes.gt_Male).ToString(), LRF.Translation.Male}
                };
        }
    }
}
