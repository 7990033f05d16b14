/*
 * Supplies the Service Contract Crystal Report definition under code CR-D012, with its remark
 * formatted from Name and its report file switched by Addon.IsHanaConnection.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class ServiceContract : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D012"; }
        }

        public string Name
        {
            get { return "Service Contract"; }
        }

        public string Remarks
        {
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            // Reads the flag on every call: true gives ServiceContract_HANA.rpt and false gives
            // ServiceContract.rpt.
            get { return (!Addon.IsHanaConnection) ? "ServiceContract.rpt" : "ServiceContract_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Returns the same two entries on all connections, Dockey@ and then
                // $[CURRENT_LANGUAGE], in a fresh list.
                return new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
            }
        }
    }
}
