/*
 * Describes the Account Balance Crystal Report to the wizard through the ICrystalReportDefinition
 * members: a fixed code CR-D002 and name, a remark built from the name, and a report file and
 * parameter list that both depend on Addon.IsHanaConnection. The flag is read on every property
 * access, so each answer follows the connection state at that moment.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class AccountBalance : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D002"; }
        }

        public string Name
        {
            get { return "Account Balance"; }
        }

        public string Remarks
        {
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            // A HANA connection picks AccountBalance_HANA.rpt; any other connection picks
            // AccountBalance.rpt.
            get { return (!Addon.IsHanaConnection) ? "AccountBalance.rpt" : "AccountBalance_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // On HANA only the CardCode entry is returned. Otherwise ten entries come back:
                // CardCode, then nine $[BOY_AB_...] placeholders whose second and third strings
                // are identical. A new list is built on every call, so a caller that edits it does
                // not change what the next call returns.
                if (Addon.IsHanaConnection)
                {
                    return new List<CrystalReportDefinitionParameter>()
                    {
                        new CrystalReportDefinitionParameter(string.Empty, "CardCode", "Dockey@")
                    };
                }
                return new List<CrystalReportDefinitionParameter>()
                {
                    new CrystalReportDefinitionParameter(string.Empty, "CardCode", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_FROMDATE]", "$[BOY_AB_FROMDATE]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_TODATE]", "$[BOY_AB_TODATE]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_DUE_FROMDATE]", "$[BOY_AB_DUE_FROMDATE]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_DUE_TODATE]", "$[BOY_AB_DUE_TODATE]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_DOC_FROMDATE]", "$[BOY_AB_DOC_FROMDATE]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_DOC_TODATE]", "$[BOY_AB_DOC_TODATE]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_AGE_BY]", "$[BOY_AB_AGE_BY]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_INCLUDE_RT]", "$[BOY_AB_INCLUDE_RT]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_AB_BRANCH]", "$[BOY_AB_BRANCH]")
                };
            }
        }
    }
}
