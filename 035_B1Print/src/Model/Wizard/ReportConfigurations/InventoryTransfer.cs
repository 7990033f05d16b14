/*
 * Binds the INVENTRY category and one type code to report definition CR-D014 and to the email and
 * save actions RA-D030 and RA-D029. The show and print ids come from ReportConfigurationImpl.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class InventoryTransfer : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "INVENTRY"; }
        }
        public override List<string> Type
        {
            // A new list is built on each read, so changing it leaves later reads untouched.
            get { return new List<string> { "00000032" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D014"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D030"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D029"; }
        }
    }
    
}
