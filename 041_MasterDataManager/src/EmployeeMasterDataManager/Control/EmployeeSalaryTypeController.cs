/*
 * Builds the salary unit choice list, keyed by the BoSalaryCostUnits integer as a string. The
 * "-999" do-not-change entry comes first.
 */
using System;
using System.Collections.Generic;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public static class EmployeeSalaryTypeController
    {
        public static Dictionary<string, string> GetEmployeeSalaryTypeAsValidValues()
        {
            // Unlike the cost unit list, this one also offers bi-weekly and semi-monthly units. A
            // chosen key is cast back to BoSalaryCostUnits in
            // EmployeeOptionSetterFinance.SetSalaryType.
            return new Dictionary<string, string>
                {
                    {(-999).ToString(), LRF.Translation.DoNotChangeThisField},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Hour).ToString(), LRF.Translation.Hour},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Day).ToString(), LRF.Translation.Day},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Week).ToString(), LRF.Translation.Week},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_BiWeek).ToString(), LRF.Translation.Biweekly},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Month).ToString(), LRF.Translation.Month},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_SemiMonth).ToString(), LRF.Translation.Semimonthly},
                    {Convert.ToInt32(SAPbobsCOM.BoSalaryCostUnits.scu_Year).ToString(), LRF.Translation.Year}
                };
        }
    }
}
