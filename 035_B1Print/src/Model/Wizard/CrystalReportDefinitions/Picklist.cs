/*
 * Supplies the Picklist Crystal Report definition: a fixed code CR-D006 and name, a remark built
 * from Name, Picklist.rpt or Picklist_HANA.rpt according to Addon.IsHanaConnection, and two
 * parameters.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class Picklist : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D006"; }
        }

        public string Name
        {
            get { return "Picklist"; }
        }

        public string Remarks
        {
            // Yields "Crystal Report Definition for Picklist".
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "Picklist.rpt" : "Picklist_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Returns Dockey@ and $[CURRENT_LANGUAGE] in a newly built list on every call,
                // with no HANA-only additions.
                return new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
            }
        }
    }
}
