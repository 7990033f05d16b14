/*
 * Supplies the wizard's preset for activity reports: category BP, one form type, and links to
 * report definition CR-D005, email action RA-D012 and save action RA-D011 through WizardStructs.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class Activity : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "BP"; }
        }

        public override List<string> Type
        {
            // Returns a fresh list on every read.
            get { return new List<string> { "00000023" }; }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return WizardStructs.CrystalReportDefinitionCode.Activity; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return WizardStructs.ReportActionCode.ActivityEmail; }
        }

        public override string DependsOnReportActionSave
        {
            get { return WizardStructs.ReportActionCode.ActivitySave; }
        }
    }
}
