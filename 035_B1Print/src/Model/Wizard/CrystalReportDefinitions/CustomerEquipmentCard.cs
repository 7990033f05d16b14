/*
 * Supplies the Customer Equipment Card Crystal Report definition under code CR-D011. Only the
 * report file name changes with Addon.IsHanaConnection; the code, name, remark and both parameters
 * stay fixed.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class CustomerEquipmentCard : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D011"; }
        }

        public string Name
        {
            get { return "Customer Equipment Card"; }
        }

        public string Remarks
        {
            // Expands to "Crystal Report Definition for Customer Equipment Card".
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "CustomerEquipmentCard.rpt" : "CustomerEquipmentCard_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // In the first entry the second string is spelled Dockey@ and matches the third
                // exactly, unlike the DocKey@ definitions. The second entry carries
                // $[CURRENT_LANGUAGE]. A new list is built on each call.
                return new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
            }
        }
    }
}
