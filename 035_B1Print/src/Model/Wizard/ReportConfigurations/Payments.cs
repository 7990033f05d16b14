/*
 * Binds the BANKING category to report definition CR-D004 and to the email and save actions
 * RA-D010 and RA-D009. The show and print ids come from ReportConfigurationImpl.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class Payments : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "BANKING"; }
        }
        public override List<string> Type
        {
            // Two type codes share this one definition and action pair, and a new list is built on
            // each read.
            get { return new List<string> { "00000025", "00000026" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D004"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D010"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D009"; }
        }
    }
    
}
