/*
 * Builds the marital status choice list, keyed by the BoMeritalStatuses integer as a string. The
 * "-999" do-not-change entry comes first.
 */
using System.Collections.Generic;
using System;
using SAPbobsCOM;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public static class EmployeeMaritalStatusController
    {
        public static Dictionary<string, string> GetEmployeeMaritalStatus()
        {
            // Adding the same key twice in this initializer throws ArgumentException, so the enum
            // integers must differ from -999 and from each other.
            return new Dictionary<string, string>
                {
                    {(-999).ToString(), LRF.Translation.DoNotChangeThisField},
                    {Convert.ToInt32(BoMeritalStatuses.mt_Single).ToString(), LRF.Translation.Single},
                    {Convert.ToInt32(BoMeritalStatuses.mt_Married).ToString(), LRF.Translation.Married},
                    {Convert.ToInt32(BoMeritalStatuses.mt_Divorced).ToString(), LRF.Translation.Divorced},
                    {Convert.ToInt32(BoMeritalStatuses.mt_Widowed).ToString(), LRF.Translation.Widowed}
                };
        }
    }
}
