/*
 * Supplies the BOM Crystal Report definition under code CR-D007, with a fixed name, a remark
 * derived from Name, and a parameter list that is the same on every connection.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class Bom : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D007"; }
        }

        public string Name
        {
            get { return "BOM"; }
        }

        public string Remarks
        {
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            // Addon.IsHanaConnection is read on each access: true yields BOM_HANA.rpt and false
            // yields BOM.rpt.
            get { return (!Addon.IsHanaConnection) ? "BOM.rpt" : "BOM_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // A new list is created on every call, holding DocKey@ and $[CURRENT_LANGUAGE], so
                // callers may modify it without affecting later calls.
                return new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
            }
        }
    }
}
