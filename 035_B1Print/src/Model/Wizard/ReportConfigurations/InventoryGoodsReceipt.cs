/*
 * Binds the INVENTRY category and one type code to report definition CR-D015 and to the actions
 * RA-D032 and RA-D031. InventoryGoodsIssue uses the same three ids.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class InventoryGoodsReceipt : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "INVENTRY"; }
        }
        public override List<string> Type
        {
            // A new list is built on each read, so changing it leaves later reads untouched.
            get { return new List<string> { "00000033" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D015"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D032"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D031"; }
        }
    }
    
}
