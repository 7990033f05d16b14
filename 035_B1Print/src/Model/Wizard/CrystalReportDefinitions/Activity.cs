/*
 * Supplies the Activity Crystal Report definition: a fixed code CR-D005 and name, a remark
 * formatted from Name, a file name chosen by Addon.IsHanaConnection, and two parameters.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class Activity : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D005"; }
        }

        public string Name
        {
            get { return "Activity"; }
        }

        public string Remarks
        {
            // Yields "Crystal Report Definition for Activity", so renaming Name changes this text
            // as well.
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "Activity.rpt" : "Activity_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Builds a fresh two-entry list on every call, DocKey@ then $[CURRENT_LANGUAGE],
                // and the list is the same on every connection.
                return new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
            }
        }
    }
}
