/*
 * Supplies the wizard's preset for account balance reports: category OTHER, one form type, and the
 * codes it depends on, report definition CR-D002, email action RA-D006 and save action RA-D005.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class AccountBalance : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "OTHER"; }
        }

        public override List<string> Type
        {
            // A new list is built on each read, so a caller changing it affects no later read.
            get { return new List<string> { "00000018" }; }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return WizardStructs.CrystalReportDefinitionCode.AccountBalance; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return WizardStructs.ReportActionCode.AccountBalanceEmail; }
        }

        public override string DependsOnReportActionSave
        {
            get { return WizardStructs.ReportActionCode.AccountBalanceSave; }
        }
    }
}
