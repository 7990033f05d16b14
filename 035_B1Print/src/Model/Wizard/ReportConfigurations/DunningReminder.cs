/*
 * Binds the OTHER category and one type code to report definition CR-D003 and to the email and
 * save actions RA-D008 and RA-D007. The show and print ids come from ReportConfigurationImpl.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class DunningReminder : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "OTHER"; }
        }
        public override List<string> Type
        {
            // A new list is built on each read, so changing it leaves later reads untouched.
            get { return new List<string> { "00000028" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D003"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D008"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D007"; }
        }
    }
    
}
