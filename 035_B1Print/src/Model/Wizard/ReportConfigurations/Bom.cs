/*
 * Supplies the wizard's preset for Bom reports under category PROD, linked to report definition
 * CR-D007, email action RA-D016 and save action RA-D015 through WizardStructs.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class Bom : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "PROD"; }
        }

        public override List<string> Type
        {
            // Returns a fresh single-item list on every read.
            get { return new List<string> { "00000030" }; }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return WizardStructs.CrystalReportDefinitionCode.Bom; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return WizardStructs.ReportActionCode.BomEmail; }
        }

        public override string DependsOnReportActionSave
        {
            get { return WizardStructs.ReportActionCode.BomSave; }
        }
    }
}
