/*
 * Builds the choice list for the employee cost unit. Each key is a BoSalaryCostUnits value turned
 * into an integer string, and each value is its translated label.
 */
using System;
using System.Collections.Generic;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public static class EmployeeCostTypeController
    {
        public static Dictionary<string, string> GetEmployeCostTypeAsValidValues()
        {
            // The "-999" key is the do-not-change entry, which EmployeeOptionSetterFinance skips.
            // Any other key is cast straight back to BoSalaryCostUnits there.
            return new Dictionary<string, string>
                {
                    {(-999).ToString(), LRF.Translation.DoNotChangeThisField},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Hour).ToString(), LRF.Translation.Hour},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Day).ToString(), LRF.Translation.Day},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Week).ToString(), LRF.Translation.Week},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Month).ToString(), LRF.Translation.Month},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Year).ToString(), LRF.Translation.Year}
                };
        }
    }
}
