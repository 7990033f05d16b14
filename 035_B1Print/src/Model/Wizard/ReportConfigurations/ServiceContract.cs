/*
 * Binds the SERVICE category and one type code to report definition CR-D012 and to the email and
 * save actions RA-D026 and RA-D025. The show and print ids come from ReportConfigurationImpl.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class ServiceContract : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "SERVICE"; }
        }
        public override List<string> Type
        {
            // A new list is built on each read, so changing it leaves later reads untouched.
            get { return new List<string> { "00000021" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D012"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D026"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D025"; }
        }
    }
    
}
