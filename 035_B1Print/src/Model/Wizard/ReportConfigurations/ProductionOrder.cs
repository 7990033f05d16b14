/*
 * Binds the PROD category and one type code to report definition CR-D008 and to the email and save
 * actions RA-D018 and RA-D017. The show and print ids come from ReportConfigurationImpl.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class ProductionOrder : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "PROD"; }
        }
        public override List<string> Type
        {
            // A new list is built on each read, so changing it leaves later reads untouched.
            get { return new List<string> { "00000031" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D008"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D018"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D017"; }
        }
    }
    
}
