/*
 * Binds the SALESOPP category and one type code to report definition CR-D009 and to the email and
 * save actions RA-D020 and RA-D019. The show and print ids come from ReportConfigurationImpl.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class SalesOpportunity : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "SALESOPP"; }
        }
        public override List<string> Type
        {
            // A new list is built on each read, so changing it leaves later reads untouched.
            get { return new List<string> { "00000024" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D009"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D020"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D019"; }
        }
    }
    
}
