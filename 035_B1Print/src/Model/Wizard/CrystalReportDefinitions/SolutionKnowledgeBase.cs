/*
 * Supplies the Solution Knowledge Base Crystal Report definition under code CR-D013: a fixed name,
 * a remark built from Name, a file picked by Addon.IsHanaConnection, and two parameters that never
 * vary.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class SolutionKnowledgeBase : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D013"; }
        }

        public string Name
        {
            get { return "Solution Knowledge Base"; }
        }

        public string Remarks
        {
            // Gives "Crystal Report Definition for Solution Knowledge Base".
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            // True selects SolutionKnowledgeBase_HANA.rpt; false selects
            // SolutionKnowledgeBase.rpt.
            get { return (!Addon.IsHanaConnection) ? "SolutionKnowledgeBase.rpt" : "SolutionKnowledgeBase_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Returns Dockey@ and then $[CURRENT_LANGUAGE], in a new list on every call.
                return new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
            }
        }
    }
}
